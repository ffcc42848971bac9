/*
 * Declares one string constant, OnRewardEarned, holding "Reward".
 */
namespace Alrenix.Framework.Rewards
{
    public class RewardEvent
    {
        public const string OnRewardEarned = "Reward";
    }
}
