/*
 * Reward type that unlocks a random character from the category whose index is stored in the
 * reward's intValue. The reward is available only while that category has at least one eligible
 * locked character. Granting it passes false, so the unlock machine animation is skipped.
 */
using Alrenix.Framework.Rewards;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Character
{
    public class CharacterCategoryRewardType : RewardType
    {
        private CharacterSettings cs;

        public override string GetRewardType
        {
            get
            {
                return "CharacterCategory";
            }
        }

        public override RewardType.TypeFlags Flags
        {
            get
            {
                return RewardType.TypeFlags.UsesSpecialEditor | RewardType.TypeFlags.AllowRandom | RewardType.TypeFlags.ShowAsEnum;
            }
        }

        public override bool IsRewardAvailable(Reward reward)
        {
            return Singleton<CharacterManager>.Instance.GetEligibleUnlocksForCategory(reward.intValue) > 0;
        }

        public override void GrantReward(Reward reward)
        {
            Singleton<CharacterManager>.Instance.UnlockRandomCharacter(reward.intValue, false);
        }
    }
}
