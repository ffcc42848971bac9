// Stand-in for the VoxelBusters game services: signs the local user in at once and keeps the best
// reported score of each board in memory; showing a leaderboard prints it.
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
        // Only the local player plays here, so each board keeps that player's best reported score.
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public void ReportScoreWithGlobalID(string leaderboardId, long score, Action<bool, string> onCompletion)
        {
            long old;
            if (!best.TryGetValue(leaderboardId, out old) || score > old)
            {
                best[leaderboardId] = score;
            }
            if (onCompletion != null)
            {
                onCompletion(true, null);
            }
        }

        public void ShowLeaderboardUIWithGlobalID(string leaderboardId, Action<string> onCompletion)
        {
            long score;
            Console.WriteLine("[Leaderboard] " + leaderboardId + ": " + (best.TryGetValue(leaderboardId, out score) ? score.ToString() : "no scores"));
            if (onCompletion != null)
            {
                onCompletion(null);
            }
        }
    }
}
