using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Alrenix.Framework;
using Alrenix.Framework.Progress;
using Alrenix.Module.Challenge;
using Alrenix.Module.Character;
using Alrenix.Module.Powerup;

namespace GameHost
{
    /// <summary>
    /// The menu screens of the game scene (characters, unlock machine, power-ups, progress, share, settings) and the
    /// persistent challenge canvas, wired as gaps/scene.md §2.3-2.8, §3.11-3.14 and §5 work them out.
    /// </summary>
    public static partial class Scenes
    {
        // A Text that shows a LangMgr key.
        static Text Label(string name, Transform parent, string key)
        {
            Text t = Build.Text(name, parent, key);
            t.gameObject.AddComponent<TextTranslate>();
            return t;
        }

        static void OpenMainMenu()
        {
            MainMenu._.OpenMenu();
        }

        // A prefab whose root is a RectTransform.
        static GameObject UiPrefab(string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            Engine.MakePrefab(go);
            return go;
        }

        internal static CharacterSelect BuildCharacterSelect(Transform canvas)
        {
            CharacterSelect cs = Build.Ui("CharacterSelect", canvas).AddComponent<CharacterSelect>();
            Transform screen = Build.Ui("CharacterScreen", cs.transform, false).transform;
            Label("CharacterTitle", screen, "characters");

            CharacterSelectPanel panel = Build.Ui("CharacterPanel", screen).AddComponent<CharacterSelectPanel>();
            panel.scrollBar = Build.Ui("CharacterScroll", panel.transform);
            cs.panel = panel;
            cs.scroll = panel.scrollBar.AddComponent<CharacterSelectScroll>();
            cs.scroll.SnapPoints = new List<float> { 0f };
            panel.unlockRateText = Build.Text("UnlockRateText", panel.transform);
            panel.characterTag = Build.Text("CharacterTag", panel.transform);
            panel.selectionIndicator = Build.Image("SelectionIndicator", panel.transform);
            panel.panelTitle = Build.Image("PanelTitle", panel.transform);
            panel.dividerPrefab = UiPrefab("CharacterDivider");

            GameObject cell = UiPrefab("CharacterCell");
            CharacterPanelItem item = cell.AddComponent<CharacterPanelItem>();
            item.Name = Build.Text("CharacterName", cell.transform);
            item.Image = Build.Image("CharacterPreview", cell.transform);
            item.Lock = Build.Ui("Lock", cell.transform);
            item.LikePanel = Build.Ui("LikePanel", cell.transform);
            item.description = Build.Text("CharacterDescription", cell.transform);
            cell.AddComponent<Button>().onClick.AddListener(item.GoToThis);
            panel.characterPrefab = cell;

            GameObject buy = Build.Button("CharacterBuyButton", screen, cs.UnlockCharacterForCurrency).gameObject;
            buy.AddComponent<Image>();
            cs.CharacterBuyButton = buy;
            cs.CharacterBuyText = Build.Text("CharacterPriceText", buy.transform);
            cs.CharacterBuyAnimation = Build.Tween(buy, "attention", DOTweenAnimationType.Scale, Vector3.one * 1.1f, 0.5f, -1);

            cs.RewardButton = Build.Button("CharacterRewardButton", screen, cs.RewardVideoForMoney).gameObject;
            cs.RewardSubButton = Build.Button("CharacterRewardSubButton", cs.RewardButton.transform, cs.RewardVideoForMoney).gameObject;
            cs.RewardClaimButton = Build.Button("CharacterClaimButton", cs.RewardButton.transform, cs.RewardVideoForMoney).gameObject;
            cs.RewardClaimButton.SetActive(false);
            cs.CharacterRewardAnimation = Build.Tween(cs.RewardButton, "attention", DOTweenAnimationType.Scale, Vector3.one * 1.1f, 0.5f, -1);
            cs.CharacterClaimAnimation = Build.Tween(cs.RewardClaimButton, "claim", DOTweenAnimationType.Scale, Vector3.one * 1.2f);
            cs.RewardParticles = Build.Ui("CharacterRewardParticles", screen);
            Build.Particles("Coins", cs.RewardParticles.transform);

            Build.Button("CharacterBackButton", screen, cs.CloseMenu, OpenMainMenu);

            // The unlock machine: its own root, its screen (child 0) shown only while a character is revealed.
            CharacterUnlockMachine machine = Build.Ui("UnlockMachine", canvas).AddComponent<CharacterUnlockMachine>();
            Transform machineScreen = Build.Ui("UnlockMachineScreen", machine.transform, false).transform;
            machine.PresentTransform = Build.Ui("Present", machineScreen, false).transform;
            Build.Tween(machine.PresentTransform.gameObject, "present", DOTweenAnimationType.Scale, Vector3.one * 1.3f, 3f);
            machine.PlayerHolder = Build.Ui("PlayerHolder", machineScreen).transform;
            Build.Tween(machine.PlayerHolder.gameObject, "reveal", DOTweenAnimationType.Scale, Vector3.one * 1.2f, 0.5f);
            machine.CategoryTransform = Build.Ui("CategoryStrip", machineScreen).transform;
            machine.CategoryTransformDuplicate = Build.Ui("CategoryStripDuplicate", machineScreen).transform;
            machine.characterText = Build.Text("UnlockedCharacterName", machineScreen);
            machine.CharacterImage = Build.Image("UnlockedCharacterImage", machineScreen).gameObject;
            machine.CharacterImage.SetActive(false);
            return cs;
        }

        internal static PowerupScreen BuildPowerupScreen(Transform canvas)
        {
            GameObject root = Build.Ui("PowerupScreen", canvas);
            PowerupScreen ps = root.AddComponent<PowerupScreen>();
            root.AddComponent<CanvasGroup>();
            Transform screen = Build.Ui("PowerupScreenContent", root.transform, false).transform;
            Label("PowerupTitle", screen, "powerups");
            ps.powerupPanelFrame = Build.Ui("PowerupPanels", screen).GetComponent<RectTransform>();
            ps.AlternatingColors = new Color[] { new Color(1f, 0.6f, 0.2f), new Color(1f, 0.8f, 0.3f) };

            GameObject prefab = UiPrefab("PowerupPanel");
            prefab.AddComponent<Image>();
            PanelPowerup panel = prefab.AddComponent<PanelPowerup>();
            Build.Animator(prefab, "powerupPanel");
            panel.nameText = Build.Text("PowerupName", prefab.transform);
            panel.descriptionText = Build.Text("PowerupDescription", prefab.transform);
            panel.buyButton = Build.Button("BuyButton", prefab.transform);
            panel.priceText = Build.Text("PowerupPrice", panel.buyButton.transform);
            LoadAnimationRuntimeEventTrigger trigger = panel.buyButton.gameObject.AddComponent<LoadAnimationRuntimeEventTrigger>();
            trigger.eventTrigger = panel.buyButton.gameObject.AddComponent<EventTrigger>();
            ps.powerupPanelPrefab = prefab;

            ps.RewardButton = Build.Button("PowerupRewardButton", screen, ps.RewardVideoForMoney).gameObject;
            ps.RewardSubButton = Build.Button("PowerupRewardSubButton", ps.RewardButton.transform, ps.RewardVideoForMoney).gameObject;
            ps.RewardClaimButton = Build.Button("PowerupClaimButton", ps.RewardButton.transform, ps.RewardVideoForMoney).gameObject;
            ps.RewardClaimButton.SetActive(false);
            ps.RewardAnimation = Build.Tween(ps.RewardButton, "reward", DOTweenAnimationType.Scale, Vector3.one * 1.2f);
            ps.ClaimAnimation = Build.Tween(ps.RewardClaimButton, "claim", DOTweenAnimationType.Scale, Vector3.one * 1.2f);
            ps.RewardParticles = Build.Particles("PowerupRewardParticles", screen);

            Build.Button("PowerupBackButton", screen, ps.CloseMenu, OpenMainMenu);
            return ps;
        }

        internal static ProgressScreen BuildProgressScreen(Transform canvas)
        {
            ProgressScreen ps = Build.Ui("ProgressScreen", canvas).AddComponent<ProgressScreen>();
            ps.menuScreen = Build.Ui("ProgressMenuScreen", ps.transform, false);
            Transform screen = ps.menuScreen.transform;
            Label("ProgressTitle", screen, "progress");
            ps.TotalPercentageText = Build.Text("TotalPercentage", screen);

            ps.StatBarPrefab = UiPrefab("StatBar");
            Build.Animator(ps.StatBarPrefab, "statBar");
            ps.StatBarPrefab.AddComponent<Image>();
            Build.Text("StatBarName", ps.StatBarPrefab.transform);
            Build.Text("StatBarProgress", ps.StatBarPrefab.transform);
            ps.CircleBarPrefab = UiPrefab("CircleBar");
            ps.CircleBarPrefab.AddComponent<Image>().type = Image.Type.Filled;
            ps.StatBarHolder = Build.Ui("StatBars", screen).transform;
            ps.CircleBarHolder = Build.Ui("CircleBars", screen).transform;
            Build.Image("CircleBackground", ps.CircleBarHolder);

            // The statistics list: a title, then one row per stat (a label and the value).
            ps.StatsPanel = Build.Ui("StatsPanel", screen).transform;
            Text title = Label("StatisticsTitle", ps.StatsPanel, "statistics");
            ps.defaultAnimations = new AlrenixAnimator[] { Build.Animator(title.gameObject, "statsTitle") };
            ps.StatAnimationName = "statRow";
            string[] stats = { "TopScore", "TotalScore", "AverageScore", "TotalCurrency", "TotalJumps" };
            string[] keys = { "best score:", "total score:", "average score:", "total currency:", "total jumps:" };
            for (int i = 0; i < stats.Length; i++)
            {
                GameObject row = Build.Ui(stats[i] + "Row", ps.StatsPanel);
                Build.Animator(row, ps.StatAnimationName);
                Label(stats[i] + "Label", row.transform, keys[i]);
                ProgressStatItem item = Build.Text(stats[i], row.transform).gameObject.AddComponent<ProgressStatItem>();
                item.StatName = stats[i];
                item.Decimals = stats[i] == "AverageScore" ? 1 : 0;
            }

            Build.Button("ProgressBackButton", screen, ps.CloseMenu, OpenMainMenu);
            Build.Button("ProgressLeaderboardButton", screen, ps.OpenLeaderboardMenu);
            return ps;
        }

        internal static ShareManager BuildShare(Transform canvas)
        {
            ShareManager sm = Build.Ui("ShareManager", canvas).AddComponent<ShareManager>();
            sm.BackgroundImages = new Texture2D[] { new Texture2D(500, 500) };

            // The camera renders its own score card; it is switched on for one capture only.
            GameObject cam = Build.Obj("ShareCamera", sm.transform, false);
            cam.AddComponent<Camera>();
            sm.ShareScreenshot = cam.AddComponent<ShareScreenshot>();
            sm.ShareScreenshot.shareText = "I scored [score] points! Can you beat my score? [link]";
            sm.CanvasImage = Build.Image("ShareBackground", cam.transform);
            sm.CanvasImage.material = new Material(Graphic.defaultGraphicMaterial);
            sm.ShareScreenshot.score = Build.Text("ShareScore", cam.transform);
            return sm;
        }

        internal static GameObject BuildSettings(Transform canvas)
        {
            GameObject root = Build.Ui("Settings", canvas);
            SettingsMenu menu = root.AddComponent<SettingsMenu>();
            menu.audioToggle = Build.Toggle("SoundToggle", root.transform, menu.OnSoundPressed);
            menu.musicToggle = Build.Toggle("MusicToggle", root.transform, menu.OnMusicPressed);
            Build.Button("SettingsCloseButton", root.transform, menu.OnCloseButton);
            Build.Button("RateButton", root.transform, menu.OnRatePressed);
            Build.Button("LikeButton", root.transform, menu.OnLikePressed);
            Build.Button("FollowButton", root.transform, menu.OnFollowPressed);
            Build.Button("RemoveAdsButton", root.transform, menu.OnRemoveAdsPressed);
            Build.Button("RestoreButton", root.transform, menu.OnRestorePurchasesPressed);
            root.SetActive(false);
            return root;
        }

        internal static void BuildChallengeCanvas(Transform managerManager)
        {
            GameObject canvas = Build.Ui("ChallengeCanvas", managerManager);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();

            MenuChallengeBar bar = Build.Ui("ChallengeBar", canvas.transform).AddComponent<MenuChallengeBar>();
            Button skip = Build.Button("SkipButton", bar.transform, bar.OnSkipPressed);
            Build.Set(bar, "skipButton", skip);
            bar.challengeNumberText = Build.Text("ChallengeNumber", bar.transform);
            bar.challengeDescriptionText = Build.Text("ChallengeDescription", bar.transform);
            Build.Set(bar, "challengeProgressText", Build.Text("ChallengeProgress", bar.transform));
            Slider slider = Build.Ui("ChallengeProgressBar", bar.transform).AddComponent<Slider>();
            Build.Set(bar, "progressBar", slider);
            Build.Set(bar, "progressFill", Build.Image("ChallengeProgressFill", slider.transform));
            bar.dta = Build.Tween(bar.gameObject, "challengeBar", DOTweenAnimationType.Scale, Vector3.one);
            bar.disableOnAllChallengesComplete = new GameObject[] { skip.gameObject };
            bar.enableOnAllChallengesComplete = new GameObject[] { Build.Text("AllChallengesComplete", bar.transform, "100/100").gameObject };
            bar.enableOnAllChallengesComplete[0].SetActive(false);

            // The round-end popup hides itself once registered; the manager shows it when a challenge is completed.
            OnRundEndChallengePopup popup = Build.Ui("RoundEndPopup", canvas.transform).AddComponent<OnRundEndChallengePopup>();
            popup.gameObject.AddComponent<Animation>().clip = new AnimationClip { length = 2f };
            popup.gameObject.AddComponent<ChallengeCompletedAnimationStages>();
            Label("CompletedChallengeLabel", popup.transform, "completed challenge");
            Build.Set(popup, "challengeDescription", Build.Text("CompletedChallengeDescription", popup.transform));
            Label("NewChallengeLabel", popup.transform, "new challenge");
            Build.Set(popup, "newChallengeDescription", Build.Text("NewChallengeDescription", popup.transform));
        }
    }
}
