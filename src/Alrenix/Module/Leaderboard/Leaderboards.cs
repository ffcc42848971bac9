using System.Collections.Generic;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.Leaderboard
{
    /// <summary>
    /// Opens the game-services leaderboards: signs the local user in when needed, reports the
    /// local TopScore and shows the first board.
    /// </summary>
    public class Leaderboards : Singleton<Leaderboards>
    {
        public List<LeaderboardData> leaderboards;

        public void TryOpenLeaderboard()
        {
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                Open();
            }
            else
            {
                // Nothing is shown when sign-in fails; the next press tries again.
                NPBinding.GameServices.LocalUser.Authenticate((success, error) =>
                {
                    if (success)
                        Open();
                    else
                        Debug.Log("Leaderboard sign-in failed: " + error);
                });
            }
        }

        void Open()
        {
            foreach (LeaderboardData leaderboard in leaderboards)
                leaderboard.IsCreated = true;

            LoadScore();
            ShowLeaderboard();
        }

        /// <summary>
        /// Reports the local best score to every board, so the board shows it.
        /// </summary>
        public void LoadScore()
        {
            int topScore = Singleton<StatManager>.Instance.GetStatValue("TopScore").GetValue<int>();

            foreach (LeaderboardData leaderboard in leaderboards)
                NPBinding.GameServices.ReportScoreWithGlobalID(leaderboard.id, topScore, null);
        }

        public void ShowLeaderboard()
        {
            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboards[0].id, null);
        }
    }
}
