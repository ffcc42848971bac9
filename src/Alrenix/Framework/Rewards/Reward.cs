/*
 * A Reward asset describes one grantable reward: a reward type name, and either a fixed intValue
 * or a min/max range with optional rounding. GetValue picks the actual amount, and GetValueString
 * formats it for display according to flags looked up from the type name. GrantReward records the
 * reward as LastReward, raises a game event and hands the reward to a new instance of the matching
 * RewardType subclass.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;


namespace Alrenix.Framework.Rewards
{
    [CreateAssetMenu(fileName = "Reward1", menuName = "Alrenix Template/Reward")]
    public class Reward : ScriptableObject
    {
        [SerializeField]
        public RewardType rewardType = new RewardType();
        public int rewardEventInt;
        public string name;
        [SerializeField]
        public bool isFixed;
        [SerializeField]
        public bool isOrdered;
        [SerializeField]
        public int intValue;
        [SerializeField]
        public int minValue;
        [SerializeField]
        public int maxValue;
        /// <summary>
        /// Step used for random draws and for range display; 0 means no rounding.
        /// </summary>
        [SerializeField]
        public int roundTo;
        [SerializeField]
        public bool boolValue;
        public System.Collections.Generic.List<int> intListValue;

        /// <summary>
        /// Static and shared by all rewards; holds whichever reward was granted most recently.
        /// </summary>
        public static Reward LastReward;

        /// <summary>
        /// Gets the value of this reward.
        /// </summary>
        /// <returns>The value.</returns>
        public int GetValue()
        {
            int reward = intValue;

            if (!isFixed)
            {
                reward = RandomRewardValue(minValue, maxValue, roundTo);
            }

            return reward;
        }

        public string GetRewardType()
        {
            return rewardType.RewardTypeString;
        }

        /// <summary>
        /// Returns a string representation of this reward.
        /// </summary>
        /// <returns>The value string.</returns>
        public string GetValueString()
        {
            RewardType.TypeFlags flag = RewardType.GetFlags(rewardType.RewardTypeString);

            if ((flag & RewardType.TypeFlags.ShowNothing) != 0)
                return string.Empty;
            else if ((flag & RewardType.TypeFlags.ShowAsTime) != 0)
            {
                // intValue is read as seconds: 3725 shows as 1:02:05 and 125 as 2:05.
                System.TimeSpan time = new System.TimeSpan(0, 0, intValue);

                if (time.Hours > 0)
                    return string.Format("{0:0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                else
                    return string.Format("{0:0}:{1:00}", time.Minutes, time.Seconds);
            }
            else if ((flag & RewardType.TypeFlags.ShowAsEnum) != 0)
            {
                // Indexes the labels with intValue; when enumString is null, the code falls
                // through to the numeric formats.
                if (rewardType.enumString != null)
                    return rewardType.enumString[intValue];
            }

            // This check reads the serialized flag field, which RewardType.SetFlags fills, not the
            // flags looked up above. Ranges print rounded bounds, so 57 and 123 with roundTo 10
            // show as 50-120.
            if (isFixed || (rewardType.flag & RewardType.TypeFlags.AllowRanges) == 0)
                return intValue.ToString();
            else
                return RoundValue(minValue) + "-" + RoundValue(maxValue);
        }


        /// <summary>
        /// Unity's integer Random.Range excludes max, so max itself is never returned. With
        /// rounding, the bounds are scaled to multiples of roundTo: min 15, max 55 and roundTo 10
        /// give roundedMin 2 and roundedMax 5, so the result is 20, 30 or 40.
        /// </summary>
        int RandomRewardValue(int min, int max, int roundTo)
        {
            //No rounding
            if (roundTo == 0)
                return Random.Range(min, max);

            //Find the rounded bounaries
            int roundedMin = Mathf.RoundToInt((float)min / (float)roundTo + 0.5f);
            int roundedMax = Mathf.RoundToInt((float)max / (float)roundTo - 0.5f);

            //Generate the rounded value and scale back to original rounding
            return Random.Range(roundedMin, roundedMax) * roundTo;
        }

        int GetValueFromRange()
        {
            // Adds 1 because the integer Random.Range excludes its upper bound; this makes
            // maxValue reachable.
            return Random.Range(minValue, maxValue + 1);
        }

        int RoundValue(int value)
        {
            int roundedValue = value;

            if (roundTo > 0)
            {
                // Integer division truncates, so 57 with roundTo 10 becomes 50; negative values
                // truncate toward zero.
                value = roundedValue = value / roundTo;
                roundedValue *= roundTo;
                value = roundedValue;
            }

            return roundedValue;
        }

        /// <summary>
        /// Gets an array of all reward type strings.
        /// </summary>
        /// <returns>The reward type strings.</returns>
        public static string[] GetRewardTypeStrings()
        {
            return RewardType.GetRewardTypes();
        }

        /// <summary>
        /// Grants this reward.
        /// </summary>
        public void GrantReward()
        {
            LastReward = this;

            // The event carries intValue, not a value from GetValue, so a ranged reward reports
            // its fixed field.
            SingletonClass<GameEventManager>.Instance.Notify("RewardTotal" + rewardType.RewardTypeString, new GameEventArgs(intValue, Stat.RewardCode));
            // A new RewardType instance is built from the name on every grant; if no subclass
            // matches, GetTypeFromName returns null and Activator.CreateInstance throws.
            RewardType.GetRewardTypeFromName(GetRewardType()).GrantReward(this);
        }
    }
}
