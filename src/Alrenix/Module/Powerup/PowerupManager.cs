using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Saving;

namespace Alrenix.Module.Powerup
{
    /// <summary>
    /// Keeps the bought tier of every powerup, saved under "PowerupTier"+index, and hands
    /// WorldCreator a bought powerup every few platforms.
    /// </summary>
    public class PowerupManager : Singleton<PowerupManager>
    {
        public PowerupSettings powerupSettings;

        /// <summary>
        /// True while a powerup is on the course or running; no other one spawns until it is
        /// cleared.
        /// </summary>
        [HideInInspector]
        public bool powerupActive;

        int[] unlockedTiers;
        int platformCount;
        float spawnInterval;

        protected override void AwakeSingleton()
        {
            // Loaded once; the manager outlives the scene reloads. Tier 0 means not bought.
            unlockedTiers = new int[powerupSettings.GetPowerupsAmount()];
            for (int i = 0; i < unlockedTiers.Length; i++)
            {
                unlockedTiers[i] = SaveManager.Load<int>("PowerupTier" + i);
            }
        }

        /// <summary>
        /// Called by every WorldCreator.Init: the new course starts counting from zero.
        /// </summary>
        public void StartIfNeeded()
        {
            powerupActive = false;
            platformCount = 0;
            DrawSpawnInterval();
        }

        void DrawSpawnInterval()
        {
            spawnInterval = Random.Range(powerupSettings.minInterval, powerupSettings.maxInterval);

            // A bought Spawn_Frequency tier shortens the interval by its value.
            for (int i = 0; i < unlockedTiers.Length; i++)
            {
                PowerupData data = powerupSettings.GetPowerupData(i);
                if (data.type == PowerupType.Spawn_Frequency && unlockedTiers[i] > 0)
                {
                    spawnInterval -= data.tiers[unlockedTiers[i] - 1].value;
                }
            }
        }

        public void AddPowerupSpawnPlatformCount()
        {
            platformCount++;
        }

        /// <summary>
        /// Returns a new bought Pickup powerup, tagged "Powerup" with its data set, once the
        /// interval is reached and no powerup is active; otherwise null.
        /// </summary>
        public GameObject GetReadyPowerup()
        {
            if (powerupActive || platformCount < spawnInterval)
            {
                return null;
            }

            List<int> bought = new List<int>();
            for (int i = 0; i < unlockedTiers.Length; i++)
            {
                if (powerupSettings.GetPowerupData(i).type == PowerupType.Pickup && unlockedTiers[i] > 0)
                {
                    bought.Add(i);
                }
            }

            if (bought.Count == 0)
            {
                return null;
            }

            int id = bought[Random.Range(0, bought.Count)];
            PowerupData data = powerupSettings.GetPowerupData(id);
            GameObject powerup = Instantiate(data.prefab);
            powerup.tag = "Powerup";
            powerup.GetComponent<Powerup>().SetData(data, id, unlockedTiers[id]);

            powerupActive = true;
            platformCount = 0;
            DrawSpawnInterval();
            return powerup;
        }

        public int GetUnlockedTier(int id)
        {
            return unlockedTiers[id];
        }

        public void UnlockNextTier(int id)
        {
            unlockedTiers[id]++;
            SaveManager.Save<int>(unlockedTiers[id], "PowerupTier" + id);
        }

        /// <summary>
        /// The highest price of a next tier, or 0 when every powerup is maxed.
        /// </summary>
        public int GetMostExpensivePowerup()
        {
            int mostExpensive = 0;
            for (int i = 0; i < unlockedTiers.Length; i++)
            {
                PowerupTier[] tiers = powerupSettings.GetPowerupData(i).tiers;
                if (unlockedTiers[i] < tiers.Length && tiers[unlockedTiers[i]].price > mostExpensive)
                {
                    mostExpensive = tiers[unlockedTiers[i]].price;
                }
            }
            return mostExpensive;
        }
    }
}
