// Stand-in for the VoxelBusters game services: signs the local user in at once and keeps reported
// scores in memory; showing a leaderboard prints its scores.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = true;
            Console.WriteLine("[GameServices] local user signed in");
            if (onCompletion != null)
            {
                onCompletion(true, null);
            }
        }
    }

    public class GameServices
    {
        public readonly LocalUser LocalUser = new LocalUser();
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public void ReportScoreWithGlobalID(string leaderboardId, long score, Action<bool, string> onCompletion)
        {
            if (!scores.ContainsKey(leaderboardId))
            {
                scores[leaderboardId] = new List<long>();
            }
            scores[leaderboardId].Add(score);
            if (onCompletion != null)
            {
                onCompletion(true, null);
            }
        }

        public long[] GetScores(string leaderboardId)
        {
            return scores.ContainsKey(leaderboardId) ? scores[leaderboardId].ToArray() : new long[0];
        }

        public void ShowLeaderboardUIWithGlobalID(string leaderboardId, Action<string> onCompletion)
        {
            List<long> sorted = new List<long>(GetScores(leaderboardId));
            sorted.Sort((a, b) => b.CompareTo(a));
            Console.WriteLine("[Leaderboard] " + leaderboardId + ": " + string.Join(", ", sorted));
            if (onCompletion != null)
            {
                onCompletion(null);
            }
        }
    }
}
