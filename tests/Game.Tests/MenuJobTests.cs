/*
 * Drives the menus and the services behind them the way a player would, using the JobTests helpers
 * imported with using static. Each test starts its own game, presses buttons by name, and asserts
 * on coins, saves, the open dialog and lines the services printed. Tests that restart over earlier
 * saves pass the previous persistent folder back into StartGame.
 */
using System;
using System.IO;
using System.Linq;
using Alrenix.Framework.Events;
using Alrenix.Framework.Saving;
using Alrenix.Module.Challenge;
using Alrenix.Module.Character;
using Alrenix.Module.IAP;
using Alrenix.Module.Powerup;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.JobTests;

namespace Game.Tests
{
    // The jobs of the menus and the services behind them, through the host's scenes and input.
    [Collection("Game")]
    public class MenuJobTests
    {
        [Fact]
        public void TheUpgradesShopSellsATierAndARewardVideoGrants25()
        {
            StartGame();
            Click("PowerupButton");
            Engine.RunSeconds(1);
            // The shop opens on power-up 0, shown by its localized name.
            Assert.Equal("火箭", Shown("PowerupName"));
            // Tier 1 costs 50 of the starting 75, leaving 25, and is saved as PowerupTier0.
            Click("BuyButton");
            Assert.Equal(25, StatInt("TotalCurrency"));
            Assert.Equal(1, PowerupManager.Instance.GetUnlockedTier(0));
            Assert.Equal(1, SaveManager.Load<int>("PowerupTier0"));

            Click("PowerupRewardButton");
            // The watched video pays 25 within 2.5 seconds: 25 becomes 50.
            Engine.RunSeconds(2.5f);
            Assert.Equal(50, StatInt("TotalCurrency"));

            // Closing and reopening the shop before the payout still pays the watched video.
            Click("PowerupRewardButton");
            Click("PowerupBackButton");
            Click("PowerupButton");
            Engine.RunSeconds(2.5f);
            Assert.Equal(75, StatInt("TotalCurrency"));
        }

        [Fact]
        public void CharactersAreBoughtAtRandomSelectedAndRemembered()
        {
            StartGame();
            Click("CharacterButton");
            // Claiming the reward brings 75 to 100, exactly the price of the first character, so
            // buying it leaves 0.
            Click("CharacterRewardButton");
            Click("CharacterClaimButton");
            Assert.Equal(100, StatInt("TotalCurrency"));
            Click("CharacterBuyButton");
            // Twelve seconds cover the random pick before the bought character and the next price,
            // 150, are checked.
            Engine.RunSeconds(12);

            CharacterItem unlocked = CharacterManager.Instance.UnlockedCharacter;
            Assert.Equal(0, StatInt("TotalCurrency"));
            Assert.True(CharacterManager.Instance.CharactersUnlocked[unlocked.ID]);
            Assert.True(SaveManager.Load<bool>("CharacterUnlocked" + unlocked.ID));
            Assert.Equal(150, CharacterManager.Instance.CharacterBuyCost);
            Assert.Equal("150", Shown("CharacterPriceText"));

            // A cell is pressed by the name it shows; the run after the reload uses the chosen model.
            Click("Runner");
            Engine.RunSeconds(1);
            Assert.Equal("Runner", CharacterSelect._.SelectedCharacter.Name);
            Click(unlocked.Name);
            Engine.RunSeconds(1);
            Click("CharacterBackButton");
            Engine.RunSeconds(1);
            Click("PlayButton");
            UntilReloaded();
            Assert.Same(unlocked, CharacterSelect._.SelectedCharacter);
            // The choice is saved by ID under currentCharacterKey, and the player object is the
            // chosen model's clone.
            Assert.Equal(unlocked.ID, ES2.Load<int>("currentCharacterKey"));
            Assert.Equal("Model" + unlocked.Name + "(Clone)", PlayerController._.name);

            // A remembered character no longer in the list is passed over, and the menu starts without an error.
            TestSupport.Fresh();
            // After Fresh, an ID of 99 is saved in the current folder, and StartGame is handed
            // that folder so the game reads the 99 saved there.
            ES2.Save(99, "currentCharacterKey");
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            StartGame(saveFolder: Application.persistentDataPath);
            // Standard error goes back to the real stream, auto-flushed, before the captured text
            // is searched for an exception.
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
            Assert.DoesNotContain("Exception", errors.ToString());
        }

        [Fact]
        public void ChallengesTrackProgressAdvanceWhenCompleteAndCanBeSkipped()
        {
            StartGame();
            // A new save starts at challenge 1 of 100, whose progress follows the run's jump
            // count.
            Assert.EndsWith("1/100", Shown("ChallengeNumber"));
            Click("PlayButton");
            TapFor(3);
            int jumps = StatInt("Jumps");
            Assert.True(jumps > 0);
            Assert.Equal(jumps, ChallengeManager.Instance.challengeController.GetCurrentModel().GetProgress());
            TapFor(6);

            // The run-end popup shows the completed and the new challenge for its clip; the reload waits for it to hide.
            GameObject popup = Find("RoundEndPopup");
            PlayerController player = PlayerController._;
            // The popup gets up to 1200 frames to show and then up to 600 while it hides, during
            // which the same player must remain.
            for (int i = 0; i < 1200 && !popup.activeSelf; i++) Engine.RunFrame();
            Assert.True(popup.activeSelf);
            Assert.Equal("Jump 10 times in one run", Shown("CompletedChallengeDescription"));
            Assert.Equal("Collect 2 hearts", Shown("NewChallengeDescription"));
            float shown = Time.time;
            for (int i = 0; i < 600 && popup.activeSelf; i++)
            {
                Assert.Same(player, PlayerController._);
                Engine.RunFrame();
            }
            // Using 1.99 rather than 2 leaves room for frame-step rounding in the measured time.
            Assert.True(Time.time - shown >= 1.99f);
            UntilReloaded();

            Assert.Equal(2, ChallengeManager.Instance.GetChallengeNumber());
            // Completing challenge 1 saves 2; skipping moves it on to 3 at once.
            Assert.Equal(2, SaveManager.Load<int>("ChallengeModule__challengeNumber"));
            Assert.EndsWith("2/100", Shown("ChallengeNumber"));

            Click("SkipButton");
            Assert.Equal(3, SaveManager.Load<int>("ChallengeModule__challengeNumber"));
            Assert.EndsWith("3/100", Shown("ChallengeNumber"));
        }

        [Fact]
        public void TheProgressScreenShowsTheTotalAndTheStatistics()
        {
            StartGame();
            Click("ProgressButton");
            Engine.RunSeconds(2);

            Assert.True(Find("ProgressMenuScreen").activeInHierarchy);
            // N1 gives one decimal with the current culture's separators; with no runs the average
            // is 0.0.
            Assert.Equal(Alrenix.Framework.Progress.ProgressManager.Instance.ProgressPercentage.ToString("N1") + "%", Shown("TotalPercentage"));
            Assert.Equal("75", Shown("TotalCurrency"));
            Assert.Equal("0.0", Shown("AverageScore"));
        }

        [Fact]
        public void SettingsRememberMuteAndOpenTheStorePage()
        {
            StartGame();
            // The folder is kept before the restart below, which is given this folder so the mute
            // setting is read back.
            string save = Application.persistentDataPath;
            Click("SettingsButton");
            Click("SoundToggle");
            Click("RateButton");
            Click("LikeButton");
            Click("FollowButton");
            // The 1.1-second run gives Like and Follow the wait after their app pages.
            Engine.RunSeconds(1.1f);
            Assert.True(AudioController._.sfxSource.mute);
            Assert.Contains("[Store] open store page of com.company.game", printed.ToString());
            // No app took over during the wait, so each page opens in the browser after its app page.
            SettingsMenu settings = Find("Settings").GetComponent<SettingsMenu>();
            Assert.Contains(string.Join(Environment.NewLine, "[URL] open " + settings.facebookPageAndroid, "[URL] open " + settings.twitterPage, "[URL] open " + settings.facebookURL, "[URL] open " + settings.twitterURL), printed.ToString());
            // Escape closes the settings; a second later the panel is inactive.
            Press(KeyCode.Escape);
            Engine.RunSeconds(1);
            Assert.False(Find("Settings").activeSelf);

            StartGame(saveFolder: save);
            // After the restart only the sound effects stay muted, and the toggle shows off.
            Assert.True(AudioController._.sfxSource.mute);
            Assert.False(AudioController._.musicSource.mute);
            Click("SettingsButton");
            Assert.False(Find("SoundToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
        }

        [Fact]
        public void PurchasesGrantOnlyWhatTheStoreWasPaidFor()
        {
            StartGame();
            Click("RemoveAdsButton");
            // Without a payment marked, pressing remove-ads grants nothing.
            Assert.True(Ads._.adsEnabled);
            Assert.False(IAPManager.Instance.listOfProducts[0].isPurchased);

            NPBinding.Billing.MarkPaidForTest("com.company.game.coinpack");
            IAPManager.Instance.BuyProduct(1);
            Engine.RunFrame();
            // Once paid, product 1 adds 500: 75 becomes 575.
            Assert.Equal(575, StatInt("TotalCurrency"));

            NPBinding.Billing.MarkPaidForTest("com.company.game.removeads");
            Click("RemoveAdsButton");
            Assert.False(Ads._.adsEnabled);
            // The paid ad removal turns ads off and saves it as purchased.
            Assert.True(ES2.Load<bool>("RemoveAds_IsPurchased"));
        }

        [Fact]
        public void RestoreGivesBackAPaidAdRemoval()
        {
            StartGame();
            NPBinding.Billing.MarkPaidForTest("com.company.game.removeads");
            Click("SettingsButton");
            Click("RestoreButton");

            // Restore finds the marked payment, grants product 0 and reports it in a dialog.
            Assert.False(Ads._.adsEnabled);
            Assert.True(IAPManager.Instance.listOfProducts[0].isPurchased);
            Assert.Equal("Purchase successfully restored", NPBinding.UI.OpenDialog.Title);
        }

        [Fact]
        public void TheRateMePromptComesAtTheFifteenthRunAndRatingStopsIt()
        {
            StartGame();
            // With 14 runs counted, the run below is the fifteenth, and the prompt follows its
            // reload.
            ScoreController._.persistentRunCounter = 14;
            Click("PlayButton");
            UntilReloaded();

            Assert.Equal(RateMe._.Title, NPBinding.UI.OpenDialog.Title);
            // Answering Rate opens the store and saves RateMeDisabled, which stops later prompts.
            Assert.True(NPBinding.UI.Answer("Rate"));
            Assert.Contains("[Store] open store page", printed.ToString());
            Assert.True(SaveManager.Exists("RateMeDisabled"));
        }

        [Fact]
        public void ShareSavesAPictureAndOpensTheShareSheet()
        {
            StartGame();
            Click("ShareButton");
            Engine.RunSeconds(0.5f);

            string png = Path.Combine(Application.persistentDataPath, "screenshot.png");
            // Checks only the first four bytes of the saved file.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4).ToArray());
            // No run has been played, so the shared text gives a score of 0.
            Assert.Contains("[Share] text: I scored 0 points!", printed.ToString());
            Assert.Contains("image: " + Application.persistentDataPath + "/screenshot.png", printed.ToString());
        }

        [Fact]
        public void TheLeaderboardShowsTheBestScore()
        {
            StartGame();
            // The score 12 is reported once, yet each of the two opens prints one line for it.
            GameEventManager.Instance.Notify("UpdateScore", new GameEventArgs(12));
            Click("LeaderboardButton");
            Click("LeaderboardButton");

            // The player has one entry, the best score, however often it was reported.
            string[] shown = printed.ToString().Split('\n').Where(l => l.StartsWith("[Leaderboard]")).ToArray();
            Assert.Equal(new[] { "[Leaderboard] best_score: 12", "[Leaderboard] best_score: 12" }, shown);
        }

        [Fact]
        public void EscapeAsksToQuitAndYesQuits()
        {
            StartGame();
            Click("PowerupButton");
            Engine.RunSeconds(1);
            Click("BuyButton");
            Click("PowerupBackButton");
            Engine.RunSeconds(2);
            // With coins spent on a tier, Escape opens the quit dialog, and No leaves the game
            // running.
            Press(KeyCode.Escape);
            Assert.True(NPBinding.UI.Answer("No"));
            Engine.RunFrame();
            Assert.False(Engine.QuitRequested);

            Press(KeyCode.Escape);
            Assert.Equal("Quit Game?", NPBinding.UI.OpenDialog.Title);
            Assert.True(NPBinding.UI.Answer("Yes"));
            Assert.True(Engine.QuitRequested);

            // The host quits the engine on the game's Application.Quit; the spent coins are saved then.
            Engine.Quit();
            // Saved on quit: the 25 coins left after the purchase, and tier 1.
            Assert.Equal(25, SaveManager.Load<int>("TotalCurrencyValue"));
            Assert.Equal(1, SaveManager.Load<int>("PowerupTier0"));
        }

        [Fact]
        public void TextTranslateShowsLangMgrWords()
        {
            StartGame();
            Click("CharacterButton");
            Engine.RunFrame();

            // The character title shows the localized text.
            Assert.Equal("人物", Shown("CharacterTitle"));
        }

        [Fact]
        public void AutoplayPlaysRunsUnattended()
        {
            StartGame(autoPlay: true);
            // The autoplayer gets up to 3600 frames to finish a run on its own.
            for (int i = 0; i < 3600 && StatInt("TotalRuns") == 0; i++) Engine.RunFrame();

            Assert.True(StatInt("TotalRuns") >= 1);
            Assert.True(StatInt("TotalJumps") > 0);
        }
    }
}
