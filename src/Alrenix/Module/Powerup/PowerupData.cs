using UnityEngine;

namespace Alrenix.Module.Powerup
{
    /// <summary>
    /// One purchasable powerup in the settings list. Its index in the list is its id.
    /// </summary>
    [System.Serializable]
    public class PowerupData
    {
        /// <summary>
        /// LangMgr words for the panel.
        /// </summary>
        public string name = string.Empty;
        public string description = string.Empty;

        public PowerupType type;
        /// <summary>
        /// Root carries a Powerup subclass; unused by Spawn_Frequency powerups.
        /// </summary>
        public GameObject prefab;

        public string pickupEvent;
        public string expireEvent;

        /// <summary>
        /// tiers[i].price buys tier i+1; tiers[tier-1].value is the effect of the bought tier.
        /// </summary>
        public PowerupTier[] tiers;
    }
}
