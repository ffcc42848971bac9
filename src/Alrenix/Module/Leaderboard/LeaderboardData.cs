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
}
