/*
 * Reward type for currency, identified by the name "Currency" and flagged with
 * TypeFlags.AllowRanges.
 */
using UnityEngine;
using Alrenix.Framework.Rewards;

namespace Alrenix.Framework.Inventory.Currency {
    public class CurrencyRewardType : RewardType
    {

        public override string GetRewardType
        {
            get
            {
                return "Currency";
            }
        }

        public override TypeFlags Flags
        {
            get
            {
                // Only AllowRanges is set; no other flag is combined with it.
                return TypeFlags.AllowRanges;
            }
        }

    }

}
