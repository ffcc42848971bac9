/*
 * Defines a ScriptableObject asset that holds an ordered list of PowerupData along with display
 * strings and spawn, unlock and progress settings. PowerupScreen reads the list by index through
 * GetPowerupsAmount and GetPowerupData. PowerupTier is a serializable pair of a price and a value.
 */
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Powerup
{
    /// <summary>
    /// Makes the asset available from the editor's Create menu.
    /// </summary>
    [CreateAssetMenu(fileName = "Powerup Settings1", menuName = "Powerup Settings")]
    public class PowerupSettings : ScriptableObject
    {
        [SerializeField]
        public StatsData statsData;
        [SerializeField]
        public EventData eventData;

        [Header("Powerup Descriptions")]
        public string lockedDescription;
        public string maxedDescription;

        [Header("Spawning")]
        public string tag;
        public int tagIndex;
        public float minInterval;
        public float maxInterval;

        [Header("Unlock Powerups")]
        public string statistic;
        public int value;

        [Header("Progress Settings")]
        public bool isIncludedInProgress;
        public int progressSortPriority;

        [SerializeField]
        public List<PowerupData> powerups = new List<PowerupData>();

        public void AddPowerup(PowerupData newPowerup)
        {
            powerups.Add(newPowerup);
        }

        /// <summary>
        /// Returns the PowerupData of the powerup at the given index
        /// </summary>
        public PowerupData GetPowerupData(int index)
        {
            // The List indexer throws ArgumentOutOfRangeException for any index outside 0 to Count
            // minus 1.
            return powerups[index];
        }

        /// <summary>
        /// Returns the amount of currently contained Powerups in the Settings Object
        /// </summary>
        public int GetPowerupsAmount()
        {
            return powerups.Count;

        }
    }

    /// <summary>
    /// Serializable so that tier entries appear in and are saved from inspector lists.
    /// </summary>
    [System.Serializable]
    public class PowerupTier
    {
        public int price;
        public float value;

        public PowerupTier(int price, float value)
        {
            this.price = price;
            this.value = value;
        }
    }
}
