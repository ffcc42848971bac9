/*
 * Plays the game end to end on the test engine and checks each player-facing job against stats,
 * saves, singletons and on-screen text. StartGame first clears the process-wide state an earlier
 * game left behind, then loads the first scene and runs six seconds so the menu is up; every test
 * here calls it first. Tap, Press and Click inject one input and run one frame, so its effects are
 * there for the next assertion. TapFor and UntilReloaded drive whole runs in game time. Find and
 * Shown look objects up by name, and the helpers are internal so the menu tests can share them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        internal static StringWriter printed;

        // Starts the game as the host does, after clearing what earlier tests left in process-wide statics, and
        // runs to the menu.
        internal static void StartGame(bool autoPlay = false, string saveFolder = null)
        {
            // Clears the dialog and best scores an earlier test left on NPBinding, so later checks
            // of OpenDialog and leaderboard output see only this game's.
            TestSupport.Set(NPBinding.UI, "<OpenDialog>k__BackingField", null);
            TestSupport.Set(NPBinding.GameServices, "best", new Dictionary<string, long>());
            // Fresh runs before the save folder is set, so a given saveFolder is the one this game
            // reads; tests pass the previous folder to start again over earlier saves.
            TestSupport.Fresh();
            if (saveFolder != null) Engine.SetPersistentDataPath(saveFolder);
            // A fixed seed makes the course and random picks repeat from test to test.
            UnityEngine.Random.InitState(7);
            // Clearing the event singleton, save state, price list, products and challenge views
            // keeps an earlier game's registrations out of this one.
            TestSupport.Set(typeof(SingletonClass<GameEventManager>), "instance", null);
            TestSupport.Set(typeof(SaveManager), "saveController", new EasySaveController());
            TestSupport.Set(typeof(SaveManager), "stopSaving", false);
            TestSupport.Set(typeof(PriceManager), "PriceItems", new List<PriceItem>());
            TestSupport.Set(typeof(BillingManager), "products", new Dictionary<string, BillingProduct>());
            TestSupport.Set(typeof(ChallengeManager), "views", new List<ChallengeView>());
            // Handlers that earlier games attached to these billing events would otherwise answer
            // this game's store results too.
            foreach (string e in new[] { "DidFinishRequestForBillingProductsEvent", "DidFinishProductPurchaseEvent", "DidFinishRestoringPurchasesEvent" })
                TestSupport.Set(typeof(Billing), e, null);
            // Only payments the test marks afterward count as paid.
            NPBinding.Billing.ClearPaidForTest();
            SettingsMenu.IsActive = CharacterSelect.IsActive = ChallengeCompletedAnimationStages.IsActive = false;
            Ads._.adsEnabled = true;
            Ads._.OnRewardAction = Ads._.OnNoRewardAction = null;
            // Console output from here on goes to printed, where tests look for dialog, store,
            // share and leaderboard lines.
            Console.SetOut(printed = new StringWriter());
            Scenes.Register(autoPlay);
            SceneManager.LoadScene(0);
            // One frame loads scene 0; the six seconds after it bring the game to its menu.
            Engine.RunFrame();
            Engine.RunSeconds(6);
        }

        internal static GameObject Find(string name)
        {
            // Includes inactive objects, as tests check activeSelf false on them; First throws if
            // no object has the name.
            return Engine.AllObjects().First(g => g.name == name);
        }

        internal static string Shown(string name)
        {
            // Of the objects with this name, takes the first that carries a Text, skipping
            // same-named ones without one.
            return Engine.AllObjects().Where(g => g.name == name).Select(g => g.GetComponent<Text>()).First(t => t != null).text;
        }

        internal static int StatInt(string name)
        {
            return StatManager.Instance.GetStatFromName(name).value.GetValue<int>();
        }

        internal static void Tap()
        {
            // The frame after the press is what lets the game see it.
            Engine.PressMouseButton(0);
            Engine.RunFrame();
        }

        internal static void Press(KeyCode key)
        {
            Engine.PressKey(key);
            Engine.RunFrame();
        }

        internal static void Click(string name)
        {
            // The name labels the failure when Program.Click returns false.
            Assert.True(Program.Click(name), name);
            Engine.RunFrame();
        }

        [Fact]
        public void FirstLaunchGivesStartingCoinsAndRecordsTheVersion()
        {
            StartGame();

            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // A first launch starts with 75 coins, which the menu shows.
            Assert.Equal(75, StatInt("TotalCurrency"));
            Assert.Equal("75", Shown("Currency"));
            Assert.Equal(Version.CurrentVersion, SaveManager.Load<int>("FloorIsLava_VersionID"));
            Assert.True(Find("MainMenu").activeSelf);
        }

        // A run that taps every half second, the way a player hops from platform to platform.
        internal static void TapFor(float seconds)
        {
            // One tap per half second, rounded up: TapFor(8) taps 16 times, TapFor(0.5) once.
            for (float t = 0; t < seconds; t += 0.5f)
            {
                Tap();
                Engine.RunSeconds(0.5f);
            }
        }

        // Runs until the game has reloaded its scene after the run ended (a new player), at most 20 s.
        internal static void UntilReloaded()
        {
            PlayerController old = PlayerController._;
            // A different PlayerController._ marks the reloaded scene; up to 1200 frames run
            // before NotSame fails.
            for (int i = 0; i < 1200 && PlayerController._ == old; i++) Engine.RunFrame();
            Assert.NotSame(old, PlayerController._);
            Engine.RunSeconds(1);
        }

        [Fact]
        public void ARunJumpsScoresAndBuildsTheCourseAheadWhileClearingItBehind()
        {
            StartGame();
            Click("PlayButton");
            TapFor(8);

            Transform player = PlayerController._.player;
            // Spawned platforms are the Platform clones; the course must reach more than 20 units
            // ahead and keep none more than 12 behind.
            GameObject[] platforms = Engine.AllObjects().Where(g => g.name.StartsWith("Platform") && g.name.EndsWith("(Clone)")).ToArray();
            Assert.True(PlayerController._.started && !PlayerController._.dead);
            Assert.True(ScoreController._.score > 3);
            // The sixteen taps of TapFor(8) must yield at least 10 counted jumps.
            Assert.True(StatInt("Jumps") >= 10);
            Assert.Equal(ScoreController._.score.ToString(), Shown("Score"));
            Assert.Contains(platforms, g => g.transform.position.z > player.position.z + 20);
            Assert.DoesNotContain(platforms, g => g.transform.position.z < player.position.z - 12);
        }

        [Fact]
        public void LavaCostsAHeartAndKillsWhenNoneAreLeft()
        {
            StartGame();
            Click("PlayButton");
            // Up to 120 single taps, about 60 seconds of play, until the floor turns to lava; then
            // frames run until a heart is lost.
            for (int i = 0; i < 120 && LavaFloorController._.CurrentState != WorldCreator.levelState.Lava; i++) TapFor(0.5f);
            int hearts = PlayerController._.hearts;
            for (int i = 0; i < 600 && PlayerController._.hearts == hearts; i++) Engine.RunFrame();
            // The first change is a loss of exactly one heart, which the Hearts text shows.
            Assert.Equal(hearts - 1, PlayerController._.hearts);
            Assert.Equal((hearts - 1).ToString(), Shown("Hearts"));

            for (int i = 0; i < 1200 && !PlayerController._.dead; i++) Engine.RunFrame();
            // Staying in the lava uses up the rest: the run ends with the player down and no
            // hearts.
            Assert.True(PlayerController._.isDown);
            Assert.Equal(0, PlayerController._.hearts);
        }

        [Fact]
        public void TheEndOfARunSavesStatsShowsLastAndBestAndReloads()
        {
            StartGame();
            Click("PlayButton");
            TapFor(4);
            UntilReloaded();

            int score = StatInt("Score");
            Assert.True(score > 0);
            // After one run, the best score saved is that run's score, and the run and rate
            // counters are at 1.
            Assert.Equal(score, SaveManager.Load<int>("TopScoreValue"));
            Assert.Equal(1, SaveManager.Load<int>("TotalRunsValue"));
            Assert.Equal(1, SaveManager.Load<int>("RateRunCounter"));
            Assert.True(Find("MainMenu").activeInHierarchy);
            Assert.Equal(score.ToString(), Shown("LastScore"));
            Assert.Equal(score.ToString(), Shown("BestScore"));
            Assert.False(PlayerController._.started);
        }

        // Starts the game with a best score the next run's revive offer asks for.
        static void StartGameOfferingRevive()
        {
            StartGame();
            // Lowering both thresholds to 1 and 0 lets the short runs below be offered a revive.
            Revive._.minScoreToShowRevive = 1;
            Revive._.minimumPercentageOfHightscore = 0;
            GameEventManager.Instance.Notify("UpdateScore", new GameEventArgs(1));
        }

        [Fact]
        public void ReviveWaitsForTheRewardedAdAndEndsTheRunWhenTimeRunsOut()
        {
            StartGameOfferingRevive();

            // Left alone, the player runs into the first platform and is left behind; the revive offer times out.
            Click("PlayButton");
            Engine.RunSeconds(4);
            Assert.True(Find("RevivePanel").activeInHierarchy);
            UntilReloaded();

            // The second run takes the offer: after the ad the panel is gone, the player lives
            // with 3 hearts, and tapping moves it on by more than a unit.
            Click("PlayButton");
            Engine.RunSeconds(4);
            Click("ReviveButton");
            Engine.RunSeconds(1.5f);
            Assert.False(Find("RevivePanel").activeInHierarchy);
            Assert.False(PlayerController._.dead);
            Assert.Equal(3, PlayerController._.hearts);
            float z = PlayerController._.player.position.z;
            TapFor(1);
            Assert.True(PlayerController._.player.position.z > z + 1);
        }

        [Fact]
        public void ACoinTouchedInARunIsCounted()
        {
            StartGame();
            Click("PlayButton");
            TapFor(2);
            GameObject coin = Engine.AllObjects().First(g => g.name.StartsWith("Coin") && g.activeInHierarchy);
            // Moving the coin onto the player counts it: 75 plus 1 in the total, and 1 for the
            // run.
            coin.transform.position = PlayerController._.player.position;
            Engine.RunSeconds(1.5f);

            Assert.Equal(76, StatInt("TotalCurrency"));
            Assert.Equal(1, StatInt("Currency"));
            Assert.Equal("76", Shown("Currency"));
        }

        // Buys tier 1 of a power-up, starts a run, has the manager spawn one and puts it in the player's way.
        static Powerup MeetPowerup(int id)
        {
            StartGame();
            // Ids 0 to 3 give, per the tests below, BoosterPowerup, BalloonPowerup,
            // CoinTrailPowerup and ScoreMultiplierPowerup.
            PowerupManager.Instance.UnlockNextTier(id);
            Click("PlayButton");
            Engine.RunSeconds(0.5f);
            PowerupManager.Instance.powerupActive = false;
            for (int i = 0; i < 12; i++) PowerupManager.Instance.AddPowerupSpawnPlatformCount();
            Powerup powerup = PowerupManager.Instance.GetReadyPowerup().GetComponent<Powerup>();
            // Two frames after the power-up is placed on the player, the tests below already see
            // its effect.
            powerup.SetPosition(PlayerController._.player.position);
            Engine.RunFrame();
            Engine.RunFrame();
            return powerup;
        }

        [Fact]
        public void TheRocketFliesThePlayerOverPlatforms()
        {
            Assert.IsType<BoosterPowerup>(MeetPowerup(0));
            Assert.True(PlayerController._.BoosterActive);
            Assert.True(Find("Rocket").activeSelf);

            Engine.RunSeconds(4);
            Assert.False(PlayerController._.BoosterActive);
            Assert.True(ScoreController._.score >= 5);
            Assert.False(PlayerController._.dead);
            // When the booster ends, no Powerup may remain among the plain handlers of
            // OnScoreIncrease.
            Assert.DoesNotContain(Handlers("OnScoreIncrease"), h => h.Target is Powerup);
        }

        // The plain handlers a game event holds.
        static Delegate[] Handlers(string eventName)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Reaches the private eventDictionary by reflection and reads the entry's NotifyEvent
            // delegate.
            object e = ((System.Collections.IDictionary)typeof(GameEventManager).GetField("eventDictionary", flags).GetValue(GameEventManager.Instance))[eventName];
            Delegate handlers = (Delegate)e.GetType().GetField("NotifyEvent", flags).GetValue(e);
            // No delegate means no handlers, so an empty array is returned rather than null.
            return handlers == null ? new Delegate[0] : handlers.GetInvocationList();
        }

        [Fact]
        public void TheBalloonLiftsThePlayerAndPops()
        {
            Assert.IsType<BalloonPowerup>(MeetPowerup(1));
            Engine.RunSeconds(1.5f);
            Assert.True(PlayerController._.BoosterActive);
            // The player is lifted above a height of 1 after 1.5 seconds; four seconds later the
            // balloon has popped.
            Assert.True(PlayerController._.player.position.y > 1);

            Engine.RunSeconds(4);
            Assert.False(PlayerController._.BoosterActive);
            Assert.True(ScoreController._.score >= 5);
        }

        [Fact]
        public void TheCoinTrailLaysCoinsAhead()
        {
            Assert.IsType<CoinTrailPowerup>(MeetPowerup(2));
            int coins = Engine.AllObjects().Count(g => g.name == "Coin(Clone)" && g.activeInHierarchy);
            Engine.RunSeconds(1);

            // Ten coins for tier 1, one laid as the pickup is touched and nine after it, on the player's path, so the
            // first are collected at once.
            Assert.Equal(coins + 9, Engine.AllObjects().Count(g => g.name == "Coin(Clone)" && g.activeInHierarchy));
            Assert.True(StatInt("TotalCurrency") > 75);
        }

        [Fact]
        public void TheMultiplierDoublesTheScoreForItsTime()
        {
            Assert.IsType<ScoreMultiplierPowerup>(MeetPowerup(3));
            Assert.True(PlayerController._.IsMultiplierActive);
            // While the multiplier lasts, every platform passed scores 2; six seconds in, it has
            // run out.
            TapFor(3);
            Assert.True(ScoreController._.platformsPassed > 0);
            Assert.Equal(2 * ScoreController._.platformsPassed, ScoreController._.score);

            TapFor(3);
            Assert.False(PlayerController._.IsMultiplierActive);
        }

        [Fact]
        public void LandingParticlesKeptUnderThePlayerStayWithTheCharacterSetUpForARun()
        {
            // A scene may keep the landing particles under the player, as it does the other effects.
            StartGame();
            // The landing particles are moved under the player before the run's character is set
            // up.
            PlayerController._.multiplierParticlesLanding.transform.parent = PlayerController._.player;
            Click("PlayButton");
            Engine.RunFrame();

            // A Unity object tests false once destroyed, so this checks the particles survived the
            // setup and kept their parent.
            Assert.True(PlayerController._.multiplierParticlesLanding);
            Assert.Same(PlayerController._.player, PlayerController._.multiplierParticlesLanding.transform.parent);
        }

        // Drops the running player below the floor, where it counts as in lava.
        static void FallThroughTheFloor()
        {
            Vector3 p = PlayerController._.player.position;
            // A height of -2 is below the floor; the half second lets the game react.
            PlayerController._.player.position = new Vector3(p.x, -2, p.z);
            Engine.RunSeconds(0.5f);
        }

        [Fact]
        public void AfterARevivalFromLavaTheNextFallStillEndsTheRun()
        {
            StartGameOfferingRevive();
            Click("PlayButton");
            TapFor(1);
            FallThroughTheFloor();
            // The fall kills outright and leaves 0 hearts; 1.5 seconds later the revive is taken
            // and a tap follows.
            Assert.True(PlayerController._.dead);
            Assert.Equal(0, PlayerController._.hearts);
            Engine.RunSeconds(1.5f);
            Click("ReviveButton");
            Engine.RunSeconds(1.5f);
            Tap();
            Engine.RunSeconds(0.5f);

            FallThroughTheFloor();
            // The second fall must also end the run, which UntilReloaded asserts by waiting for
            // the reload.
            Assert.True(PlayerController._.hearts < 3);
            UntilReloaded();
        }
    }
}
