/*
 * Tests PowerupManager against one shared PowerupSettings holding three entries, with min and max
 * interval both set to 10 so spawn timing is exact. Tier levels persist through SaveManager under
 * 'PowerupTier' plus the entry index. A manager is started with StartIfNeeded only after its
 * settings are assigned. Spawning is driven by platform counts: calls to
 * AddPowerupSpawnPlatformCount build toward the interval, and GetReadyPowerup returns a spawned
 * pickup only when one is due.
 */
using Alrenix.Framework.Saving;
using Alrenix.Module.Powerup;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PowerupManagerTests
    {
        // 0: a pickup with two tiers, 1: spawn frequency (interval -2), 2: a pickup with one tier.
        PowerupSettings settings = ScriptableObject.CreateInstance<PowerupSettings>();

        public PowerupManagerTests()
        {
            TestSupport.Fresh();
            GameObject prefab = new GameObject("Magnet");
            prefab.AddComponent<Powerup>();
            Engine.MakePrefab(prefab);
            settings.minInterval = settings.maxInterval = 10;
            // Each PowerupTier is (price, value): entry 0 costs 100, then 200, and yields 5, then
            // 8, as the tests below bear out.
            settings.AddPowerup(new PowerupData { type = PowerupType.Pickup, prefab = prefab, expireEvent = TestSupport.Unique("Expire"), tiers = new[] { new PowerupTier(100, 5), new PowerupTier(200, 8) } });
            settings.AddPowerup(new PowerupData { type = PowerupType.Spawn_Frequency, tiers = new[] { new PowerupTier(50, 2) } });
            settings.AddPowerup(new PowerupData { type = PowerupType.Pickup, prefab = prefab, tiers = new[] { new PowerupTier(300, 1) } });
        }

        PowerupManager NewManager()
        {
            PowerupManager manager = TestSupport.Make<PowerupManager>(m => m.powerupSettings = settings);
            manager.StartIfNeeded();
            return manager;
        }

        static void Platforms(PowerupManager manager, int count)
        {
            for (int i = 0; i < count; i++)
                manager.AddPowerupSpawnPlatformCount();
        }

        [Fact]
        public void TiersLoadSaveAndPriceTheNextPurchase()
        {
            SaveManager.Save(1, "PowerupTier0");
            PowerupManager manager = NewManager();

            // Tier 1 is loaded from save for entry 0, so the next prices are 200, 50 and 300 and
            // the most expensive is 300. Buying entry 2 leaves 200 as the top.
            Assert.Equal(1, manager.GetUnlockedTier(0));
            Assert.Equal(300, manager.GetMostExpensivePowerup());
            manager.UnlockNextTier(2);
            Assert.Equal(200, manager.GetMostExpensivePowerup());
            manager.UnlockNextTier(0);
            manager.UnlockNextTier(1);

            // With every entry at its last tier there is nothing left to buy, which reads as 0.
            Assert.Equal(0, manager.GetMostExpensivePowerup());
            // Each UnlockNextTier writes the new tier straight to save under the entry's key.
            Assert.Equal(2, SaveManager.Load<int>("PowerupTier0"));
            Assert.Equal(1, SaveManager.Load<int>("PowerupTier2"));
        }

        [Fact]
        public void OnlyBoughtPickupsSpawnOncePerIntervalWhileNoneIsActive()
        {
            PowerupManager manager = NewManager();
            Platforms(manager, 10);
            // With no tier bought, no pickup spawns even after a full interval of platforms.
            Assert.Null(manager.GetReadyPowerup());

            manager.UnlockNextTier(0);
            manager.UnlockNextTier(0);
            // StartIfNeeded runs again after buying. Nine platforms are then still one short of
            // the interval of 10.
            manager.StartIfNeeded();
            Platforms(manager, 9);
            Assert.Null(manager.GetReadyPowerup());
            Platforms(manager, 1);
            GameObject spawned = manager.GetReadyPowerup();

            Assert.Equal("Powerup", spawned.tag);
            Assert.True(manager.powerupActive);
            // Value 8 is tier 2 of entry 0; entry 2 was never bought, so it is not chosen.
            Assert.Equal(8f, spawned.GetComponent<Powerup>().GetValue());
            Platforms(manager, 10);
            // While the pickup is active no second one spawns, however many platforms pass.
            Assert.Null(manager.GetReadyPowerup());

            spawned.GetComponent<Powerup>().Disable();
            Assert.False(manager.powerupActive);
            // Disabling the pickup clears powerupActive, and the platforms counted meanwhile make
            // one ready at once.
            Assert.NotNull(manager.GetReadyPowerup());
        }

        [Fact]
        public void SpawnFrequencyTierShortensTheInterval()
        {
            SaveManager.Save(1, "PowerupTier1");
            SaveManager.Save(1, "PowerupTier2");
            PowerupManager manager = NewManager();

            // The spawn-frequency tier shortens the interval, so 8 platforms are enough. The only
            // bought pickup is entry 2, whose single tier has value 1.
            Platforms(manager, 8);

            Assert.Equal(1f, manager.GetReadyPowerup().GetComponent<Powerup>().GetValue());
        }
    }
}
