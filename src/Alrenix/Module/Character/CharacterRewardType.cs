/*
 * Reward type that unlocks one character from the list of IDs in the reward's intListValue.
 * IsRewardAvailable is true while any listed ID is still locked.
 */
using Alrenix.Framework.Rewards;
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.Character
{
    public class CharacterRewardType : RewardType
    {
        public override string GetRewardType
        {
            get
            {
                return "Character";
            }
        }

        public override RewardType.TypeFlags Flags
        {
            get
            {
                return RewardType.TypeFlags.UsesSpecialEditor | RewardType.TypeFlags.AllowRandom | RewardType.TypeFlags.ShowNothing;
            }
        }

        public override void GrantReward(Reward reward)
        {
            var list = reward.intListValue;

            if (!reward.isOrdered)
            {
                // For the list [3, 5, 8] with 3 already unlocked, the ordered case unlocks 5,
                // while after a shuffle 8 may come first.
                list = ListHelper<int>.ShuffleList(reward.intListValue);
            }

            foreach (int id in list)
            {
                // Each ID indexes CharactersUnlocked directly, so every listed ID must lie within
                // that array's length.
                if (!Singleton<CharacterManager>.Instance.CharactersUnlocked[id])
                {
                    // Only the first locked ID found is unlocked, so one grant unlocks at most one
                    // character.
                    Singleton<CharacterManager>.Instance.UnlockSpecific(id);
                    break;
                }
            }
        }

        public override bool IsRewardAvailable(Reward reward)
        {
            // Logs every listed ID before the availability check runs.
            foreach (int id in reward.intListValue)
            {
                Debug.Log("reward.intListValues:" + id);
            }
            foreach (int id in reward.intListValue)
            {
                if (!Singleton<CharacterManager>.Instance.CharactersUnlocked[id])
                {
                    Debug.Log("Reward is available, character:" + id + " is available for unlock");
                    return true;
                }
            }

            return false;
        }
    }
}
