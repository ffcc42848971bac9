/*
 * Tests SaveManager's static front over interchangeable save controllers. The default
 * EasySaveController keeps typed values and arrays. A PlayerPrefsSaveController swapped in with
 * SetSaveController keeps only ints, floats and strings, and throws NotImplementedException for
 * arrays. SaveManager's state is static, so each test that swaps controllers or stops saving
 * restores an EasySaveController in a finally block. The constructor resets state before every
 * test.
 */
using System;
using Alrenix.Framework.Saving;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SaveManagerTests
    {
        public SaveManagerTests()
        {
            TestSupport.Fresh();
        }

        [Fact]
        public void EasySaveKeepsTypedValuesAndArraysAndMissingKeysLoadEmpty()
        {
            DateTime date = new DateTime(2024, 2, 29, 13, 5, 0);
            SaveManager.Save(7, "Int");
            SaveManager.Save(true, "Bool");
            SaveManager.Save(date, "Date");
            SaveManager.SaveArray(new[] { 1.5f, 2f }, "Floats");

            Assert.Equal(7, SaveManager.Load<int>("Int"));
            Assert.True(SaveManager.Load<bool>("Bool"));
            Assert.Equal(date, SaveManager.Load<DateTime>("Date"));
            Assert.Equal(new[] { 1.5f, 2f }, SaveManager.LoadArray<float>("Floats"));
            // Missing keys give the type default or null instead of throwing, and deleting a
            // missing key is accepted too.
            Assert.Equal(0, SaveManager.Load<int>("Missing"));
            Assert.Null(SaveManager.LoadArray<int>("Missing"));
            Assert.Null(SaveManager.LoadObject("Missing"));

            SaveManager.Delete("Int");
            SaveManager.Delete("Missing");
            Assert.False(SaveManager.Exists("Int"));
            Assert.True(SaveManager.Exists("Bool"));
            // DeleteAll clears every key, including ones this test never deleted.
            SaveManager.DeleteAll();
            Assert.False(SaveManager.Exists("Bool"));
        }

        [Fact]
        public void PlayerPrefsKeepIntFloatStringOnlyAndGuessLoadedObjects()
        {
            PlayerPrefsSaveController prefs = new PlayerPrefsSaveController();
            SaveManager.SetSaveController<PlayerPrefsSaveController>(prefs);
            try
            {
                SaveManager.Save(5, "I");
                SaveManager.Save(0.25f, "F");
                SaveManager.Save("s", "S");
                // A bool is not kept by this controller: Exists is false and Load gives false.
                SaveManager.Save(true, "B");
                SaveManager.Save(0, "Zero");

                Assert.Equal(5, SaveManager.Load<int>("I"));
                Assert.Equal(0.25f, SaveManager.Load<float>("F"));
                Assert.False(SaveManager.Exists("B"));
                Assert.False(SaveManager.Load<bool>("B"));
                // LoadObject has no type to go by, so it returns whichever int, string or float
                // the key holds.
                Assert.Equal(5, SaveManager.LoadObject("I"));
                Assert.Equal("s", SaveManager.LoadObject("S"));
                Assert.Equal(0.25f, SaveManager.LoadObject("F"));
                // A stored 0 comes back as null, so zero can't be told from missing this way.
                Assert.Null(SaveManager.LoadObject("Zero"));
                Assert.Throws<NotImplementedException>(() => SaveManager.SaveArray(new[] { 1 }, "A"));
                Assert.Throws<NotImplementedException>(() => SaveManager.LoadArray<int>("A"));

                SaveManager.Delete("I");
                Assert.False(SaveManager.Exists("I"));
                // The values live in PlayerPrefs itself, which DeleteAll empties.
                Assert.True(PlayerPrefs.HasKey("S"));
                SaveManager.DeleteAll();
                Assert.False(PlayerPrefs.HasKey("S"));
            }
            finally
            {
                SaveManager.SetSaveController<EasySaveController>(new EasySaveController());
            }
        }

        [Fact]
        public void DeleteAndStopSavingWipesAndDropsLaterSaves()
        {
            EasySaveController easySave = new EasySaveController();
            SaveManager.Save(1, "Kept");
            try
            {
                // After this, the existing 'Kept' key is gone and the later Save writes nothing. A
                // separate controller instance checks the store directly.
                SaveManager.DeleteAndStopSaving();
                SaveManager.Save(2, "After");

                Assert.False(easySave.Exists("Kept"));
                Assert.False(easySave.Exists("After"));
            }
            finally
            {
                // The private static flag is cleared by reflection and the controller restored, so
                // later tests can save again.
                TestSupport.Set(typeof(SaveManager), "stopSaving", false);
                SaveManager.SetSaveController<EasySaveController>(easySave);
            }
        }
    }
}
