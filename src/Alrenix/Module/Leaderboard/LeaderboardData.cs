using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Alrenix.Module.Leaderboard
{
    /// <summary>
    /// Whether a leaderboard shows raw values or percentages.
    /// </summary>
    public enum LeaderboardValue
    {
        Absolute,
        Percentage
    }

    public enum LeaderboardType
    {
        Statistic,
        Progress,
    }

    /// <summary>
    /// One game-services leaderboard, by its global ID. IsCreated is set once the local user has
    /// signed in and the board is in use, for the rest of the session.
    /// </summary>
    [System.Serializable]
    public class LeaderboardData
    {
        public string id;

        [System.NonSerialized]
        public bool IsCreated;
    }
}
