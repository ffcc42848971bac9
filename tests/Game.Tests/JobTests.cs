using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alrenix.Framework.Events;
using Alrenix.Framework.Inventory.Price;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Challenge;
using Alrenix.Module.Character;
using Alrenix.Module.IAP;
using Alrenix.Module.Powerup;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Game.Tests
{
    // One test per player-facing job, run through the host's scenes, player loop and input.
    [Collection("Game")]
    public class JobTests
    {
        // What the stand-ins printed during this test (dialogs, store links, share sheets, leaderboards, ads).
        static StringWriter printed;

        // Starts the game as the host does, after clearing what earlier tests left in process-wide statics, and
        // runs to the menu.
        internal static void StartGame(bool autoPlay = false)
        {
            TestSupport.Fresh();
            TestSupport.Set(typeof(SingletonClass<GameEventManager>), "instance", null);
            TestSupport.Set(typeof(SaveManager), "saveController", new EasySaveController());
            TestSupport.Set(typeof(SaveManager), "stopSaving", false);
            TestSupport.Set(typeof(PriceManager), "PriceItems", new List<PriceItem>());
            TestSupport.Set(typeof(BillingManager), "products", new Dictionary<string, BillingProduct>());
            TestSupport.Set(typeof(ChallengeManager), "views", new List<ChallengeView>());
            foreach (string e in new[] { "DidFinishRequestForBillingProductsEvent", "DidFinishProductPurchaseEvent", "DidFinishRestoringPurchasesEvent" })
                TestSupport.Set(typeof(Billing), e, null);
            NPBinding.Billing.ClearPaidForTest();
            SettingsMenu.IsActive = CharacterSelect.IsActive = ChallengeCompletedAnimationStages.IsActive = false;
            Ads._.adsEnabled = true;
            Ads._.OnRewardAction = Ads._.OnNoRewardAction = null;
            Console.SetOut(printed = new StringWriter());
            Scenes.Register(autoPlay);
            SceneManager.LoadScene(0);
            Engine.RunFrame();
            Engine.RunSeconds(6);
        }

        static GameObject Find(string name)
        {
            return Engine.AllObjects().First(g => g.name == name);
        }

        static string Shown(string name)
        {
            return Find(name).GetComponent<Text>().text;
        }

        static int StatInt(string name)
        {
            return StatManager.Instance.GetStatFromName(name).value.GetValue<int>();
        }

        static void Tap()
        {
            Engine.PressMouseButton(0);
            Engine.RunFrame();
        }

        static void Press(KeyCode key)
        {
            Engine.PressKey(key);
            Engine.RunFrame();
        }

        static void Click(string name)
        {
            Assert.True(Program.Click(name), name);
            Engine.RunFrame();
        }

        [Fact]
        public void FirstLaunchGivesStartingCoinsAndRecordsTheVersion()
        {
            StartGame();

            Assert.Equal(SceneManager.GetActiveScene().name, "Game");
            Assert.Equal(75, StatInt("TotalCurrency"));
            Assert.Equal("75", Shown("MenuCurrency"));
            Assert.Equal(Version.CurrentVersion, SaveManager.Load<int>("FloorIsLava_VersionID"));
            Assert.True(Find("MainMenu").activeSelf);
        }

        [Fact]
        public void Probe()
        {
            StartGame();
            Click("PlayButton");
            for (int i = 0; i < 40; i++)
            {
                Tap();
                Engine.RunSeconds(0.5f);
                File.AppendAllText("/tmp/jt/p.txt", "\n" + PlayerController._.transform.position + " score " + ScoreController._.score + " hearts " + PlayerController._.hearts + " dead " + PlayerController._.dead + " grounded " + PlayerController._.grounded);
            }
            File.AppendAllText("/tmp/jt/p.txt", "\n" + string.Join("\n", Engine.Exceptions.Select(e => e.ToString()).Take(3)));
        }
    }
}
