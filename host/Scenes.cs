using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DynamicFogAndMist;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using VoxelBusters.NativePlugins;
using Alrenix.Framework;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Inventory.Price;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Stats;
using Alrenix.Module.Challenge;
using Alrenix.Module.Character;
using Alrenix.Module.IAP;
using Alrenix.Module.Leaderboard;
using Alrenix.Module.Powerup;

namespace GameHost
{
    /// <summary>
    /// The two scenes of the game, built in code from placeholder objects: the preload scene and the
    /// game scene with its persistent managers, world and user interface.
    /// </summary>
    public static partial class Scenes
    {
        public const int ObstacleLayer = 8;
        static bool autoPlay;
        static LavaFloorController lava;
        static CharacterSettings characterSettings;

        // Names the user layer, registers the platform prefabs and both scenes, as the built game holds them.
        public static void Register(bool autoPlayEnabled)
        {
            autoPlay = autoPlayEnabled;
            Engine.SetLayerName(ObstacleLayer, "Obstacle");
            foreach (float length in new[] { 1f, 2f, 4f, 6f })
            {
                Engine.RegisterResource("Prefabs/Platforms", Platform("Platform" + length, length));
            }
            Engine.RegisterScene(0, "Preload", BuildPreload);
            Engine.RegisterScene(1, "Game", BuildGame);
        }

        static void BuildPreload()
        {
            Build.Obj("Preload").AddComponent<PreloadScene>();
            Build.Obj("Version").AddComponent<Version>();
            Build.Obj("Camera").AddComponent<Camera>();
            Label("LoadingText", Build.Ui("Canvas", null).transform, "Loading...");
        }

        static void BuildGame()
        {
            if (ManagerManager._ == null)
            {
                BuildManagers();
            }
            PlayerController player = BuildWorld();
            BuildInterface(player);
        }

        // A platform: a pillar from below the floor up to the platform height, tagged and layered as ground.
        static GameObject Platform(string name, float length)
        {
            GameObject p = Build.Prefab(name);
            p.tag = "Obstacle";
            p.layer = ObstacleLayer;
            Build.Box(p, new Vector3(1.5f, 2.155f, length), new Vector3(0, 0.0775f, 0));
            return p;
        }

        static void BuildManagers()
        {
            Transform root = Build.Obj("ManagerManager").transform;
            root.gameObject.AddComponent<ManagerManager>();
            Build.Obj("Score", root).AddComponent<ScoreController>();
            Build.Obj("Revive", root).AddComponent<Revive>();
            Build.Obj("PlayerSetup", root).AddComponent<PlayerSetupManager>();

            StatsData stats = Build.Load<StatsData>("StatsData.json");
            Build.Set(Build.Obj("Stats", root).AddComponent<StatManager>(), "statsData", stats);

            GameObject characters = Build.Obj("Characters", root);
            CharacterManager characterManager = characters.AddComponent<CharacterManager>();
            characterManager.CharacterSettings = characterSettings = LoadCharacters(stats);
            characterManager.UnlockEvent = "OnCharacterUnlocked";
            characters.AddComponent<CharacterProgress>().ID = "characters";
            Build.Obj("Progress", root).AddComponent<ProgressManager>();

            PowerupSettings powerups = Build.Load<PowerupSettings>("PowerupSettings.json");
            powerups.statsData = stats;
            GameObject[] prefabs = { PowerupPrefab<BoosterPowerup>("Rocket"), PowerupPrefab<BalloonPowerup>("Balloon"), PowerupPrefab<CoinTrailPowerup>("CoinPath"), PowerupPrefab<ScoreMultiplierPowerup>("Multiplier") };
            for (int i = 0; i < prefabs.Length; i++)
            {
                powerups.powerups[i].prefab = prefabs[i];
            }
            Build.Obj("Powerups", root).AddComponent<PowerupManager>().powerupSettings = powerups;
            Build.Obj("Challenges", root).AddComponent<ChallengeManager>().challengeSettings = Build.Load<ChallengeSettings>("ChallengeSettings.json");
            BuildChallengeCanvas(root);

            Build.LoadInto(NPSettings.Billing, "NPSettings.json");
            IAPManager iap = Build.Obj("IAP", root).AddComponent<IAPManager>();
            Build.LoadInto(iap, "Products.json");
            for (int i = 0; i < iap.listOfProducts.Length; i++)
            {
                iap.listOfProducts[i].name = NPSettings.Billing.Products[i].Name;
            }
            Build.Obj("Leaderboards", root).AddComponent<Leaderboards>().leaderboards = new List<LeaderboardData> { new LeaderboardData { id = "best_score" } };
            BuildAudio(root);
            Build.Obj("AnimationHandler", root).AddComponent<AlrenixAnimationHandler>();
        }

        static CharacterSettings LoadCharacters(StatsData stats)
        {
            CharacterSettings settings = Build.Load<CharacterSettings>("CharacterSettings.json");
            settings.StatsData = stats;
            settings.PriceItem = Build.Load<PriceItem>("CharacterPrice.json");
            settings.DefaultPreviewImage = settings.HiddenCharacterPreview = new Sprite();
            settings.DefaultCharacter = settings.Characters[0];
            foreach (CharacterItem item in settings.Characters)
            {
                item.name = item.Name;
                item.CharacterSettings = settings;
                item.StatSettings = stats;
                GameObject model = Build.Prefab("Model" + item.Name);
                model.AddComponent<Animator>();
                Build.Obj("Mesh", model.transform).AddComponent<SkinnedMeshRenderer>();
                item.Model = model;
            }
            for (int i = 0; i < settings.Categories.Length; i++)
            {
                settings.Categories[i].Characters = settings.Characters.Where(c => c.CategoryInt == i).ToList();
            }
            return settings;
        }

        // A power-up pickup: the script, a trigger sphere, a mesh, its idle tween and particles.
        static GameObject PowerupPrefab<T>(string name) where T : Powerup
        {
            GameObject p = Build.Prefab(name);
            p.tag = "Powerup";
            p.AddComponent<SphereCollider>().isTrigger = true;
            p.AddComponent<MeshRenderer>();
            Build.Tween(p, "", DOTweenAnimationType.Rotate, new Vector3(0, 360, 0), 2, -1);
            T powerup = p.AddComponent<T>();
            Build.Set(powerup, "pickupParticles", Build.Particles("PickupParticles", p.transform));
            Build.Set(powerup, "passiveParticles", Build.Obj("PassiveParticles", p.transform));
            return p;
        }

        static void BuildAudio(Transform root)
        {
            GameObject go = Build.Obj("Audio", root);
            AudioController audio = go.AddComponent<AudioController>();
            audio.sfxSource = go.AddComponent<AudioSource>();
            audio.musicSource = go.AddComponent<AudioSource>();
            audio.lavaSource = go.AddComponent<AudioSource>();
            audio.loopSource = go.AddComponent<AudioSource>();
            foreach (System.Reflection.FieldInfo f in typeof(AudioController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            {
                f.SetValue(audio, AudioClip.Create(f.Name, 44100, 1, 44100, false));
            }
        }

        static PlayerController BuildWorld()
        {
            Transform world = Build.Obj("World").transform;

            GameObject rig = Build.Obj("CameraRig", world);
            rig.transform.position = new Vector3(0, 4, -6);
            GameObject cam = Build.Obj("MainCamera", rig.transform);
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            DynamicFog fog = cam.AddComponent<DynamicFog>();
            Build.Tween(cam, "DeathShake", DOTweenAnimationType.LocalMove, new Vector3(0.2f, 0, 0), 0.1f, 4);
            GameObject shake = Build.Obj("Shake", cam.transform);
            Build.Obj("ScreenShake", world).AddComponent<ScreenShake>().screenshakeAnimation = Build.Tween(shake, "", DOTweenAnimationType.LocalMove, new Vector3(0.05f, 0, 0), 0.05f, -1);

            PlayerController player = BuildPlayer(world, rig);

            GameObject collector = Build.Obj("GarbageCollector", world);
            collector.AddComponent<Rigidbody>().isKinematic = true;
            Build.Box(collector, new Vector3(10, 10, 0.5f), new Vector3(0, 2, 0), true);

            WorldCreator creator = Build.Obj("WorldCreator", world).AddComponent<WorldCreator>();
            creator.gb = collector.AddComponent<GarbageCollector>();
            creator.objectDistance = 1;
            creator.gapDistance = 2;
            creator.distanceToFirstPlatform = 6;
            creator.startRange = 10;
            creator.floorRangeMin = 13;
            creator.floorRangeMax = 17;
            creator.lavaRangeMin = 6;
            creator.lavaRangeMax = 10;
            creator.floorGapsChance = 10;
            creator.lavaGapsChance = 30;
            creator.minLengthToSpawnHearth = 1.5f;
            creator.minHeartDistance = 5;
            creator.maxHeartDistance = 10;
            creator.heartHeigth = 0.8f;
            creator.currencyHeigth = 1.6f;
            creator.currencySpawnChance = 40;
            creator.firstFloorPosition = new Vector3(0, 0, -10);
            creator.floorLength = 4;
            creator.TotalActiveFloors = 30;
            creator.floorPrefabs = new List<GameObject> { FloorTile() };
            creator.heartPrefab = Pickup<heartScript>("Heart");
            creator.currencyPrefab = Pickup<CurrencyScript>("Coin");
            creator.currencyPrefab.GetComponent<CurrencyScript>().particles = new[] { Build.Particles("CoinParticles", creator.currencyPrefab.transform) };
            creator.boosterLandingPlatform = Platform("LandingPlatform", 6);

            lava = Build.Obj("LavaFloor", world).AddComponent<LavaFloorController>();
            lava.lavaFloorAnimation = Build.Tween(Build.Obj("LavaGlow", world), "", DOTweenAnimationType.Scale, Vector3.one, 1);
            lava.fogScript = fog;
            lava.mainCamera = camera;
            lava.fogColor = new Color(1, 0.3f, 0);
            lava.fogChangeTime = 1;

            GameObject multiplier = Build.Obj("PlatformMultiplier", world);
            multiplier.AddComponent<AlrenixMultiAnimator>().animator = Build.Animator(Build.Obj("PlatformPulse", multiplier.transform));

            GameObject popup = Build.Obj("MultiplierPopup", world, false);
            Build.Tween(popup, "", DOTweenAnimationType.LocalMove, Vector3.up, 1);
            Build.Obj("MultiplierPopups", world).AddComponent<multiplierScoreAnimation>().poppup = popup;
            return player;
        }

        static PlayerController BuildPlayer(Transform world, GameObject rig)
        {
            GameObject go = Build.Obj("Player", world);
            go.transform.position = new Vector3(0, 0.001f, 0);
            Build.Box(go, new Vector3(0.5f, 1, 0.5f), new Vector3(0, 0.5f, 0));
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            PlayerController player = go.AddComponent<PlayerController>();
            player.player = go.transform;
            player.mainCamera = rig;
            player.animator = go.AddComponent<Animator>();
            player.startSpeed = 4;
            player.speedIncreaseCurve = AnimationCurve.Linear(0, 0, 1, 1);
            player.platformMultiplierAnimatorName = "PlatformMultiplier";
            player.deathParticles = Build.Obj("DeathParticles", world);
            player.multiplierParticlesLanding = Build.Particles("MultiplierLandingParticles", world, false);
            player.heartPrefab = Build.Prefab("LavaHeart");
            Build.Tween(player.heartPrefab, "", DOTweenAnimationType.Scale, Vector3.one * 1.5f, 0.5f);

            GameObject rocket = Build.Obj("Rocket", go.transform, false);
            RocketScript rocketScript = rocket.AddComponent<RocketScript>();
            rocketScript.rocketAnimation = Build.Tween(rocket, "", DOTweenAnimationType.Scale, Vector3.one, 0.3f);
            rocketScript.rocketParticleSystems = new ParticleSystem[0];
            player.rocketObject = rocket;

            GameObject balloon = Build.Obj("Balloon", go.transform, false);
            BalloonScript balloonScript = balloon.AddComponent<BalloonScript>();
            balloonScript.mesh = balloon.AddComponent<MeshRenderer>();
            balloonScript.inflateAnimation = Build.Tween(balloon, "", DOTweenAnimationType.Scale, Vector3.one, 0.3f);
            balloonScript.shatterParticles = Build.Particles("Shatter", balloon.transform, false);
            player.balloonObject = balloon;

            player.multiplierParticles = Build.Particles("MultiplierParticles", go.transform, false);
            player.jumpOnFireParticles = Build.Particles("JumpOnFireParticles", go.transform);
            player.reviveParticles = Build.Obj("ReviveParticles", go.transform, false);
            player.reviveParticles.AddComponent<AutoDeactivateGameObject>();
            player.shadowProjector = Build.Obj("ShadowProjector", go.transform);
            return player;
        }

        // A floor tile: its ground is also the lava surface; its walls sink while the lava is up.
        static GameObject FloorTile()
        {
            GameObject tile = Build.Prefab("Floor");
            tile.AddComponent<FloorScript>();
            GameObject ground = Build.Obj("Ground", tile.transform);
            ground.tag = "Lava";
            ground.layer = 1;
            Build.Box(ground, new Vector3(3, 1, 4), new Vector3(0, -0.5f, 0));
            foreach (float x in new[] { -1.6f, 1.6f })
            {
                GameObject wall = Build.Obj("Wall", tile.transform);
                wall.transform.localPosition = new Vector3(x, 0, 0);
                Build.Tween(wall, "moveDown", DOTweenAnimationType.LocalMove, new Vector3(x, -1, 0), 1);
                Build.Tween(wall, "moveUp", DOTweenAnimationType.LocalMove, new Vector3(x, 0, 0), 1);
            }
            return tile;
        }

        static GameObject Pickup<T>(string name) where T : Pickup
        {
            GameObject p = Build.Prefab(name);
            p.tag = "Pickup";
            T pickup = p.AddComponent<T>();
            pickup.meshRenderer = p.AddComponent<MeshRenderer>();
            pickup.sphereCollider = p.AddComponent<SphereCollider>();
            pickup.sphereCollider.radius = 0.3236f;
            pickup.sphereCollider.isTrigger = true;
            return p;
        }

        static void BuildInterface(PlayerController player)
        {
            Transform canvas = Build.Ui("UICanvas", null).transform;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            canvas.gameObject.AddComponent<UICanvas>();
            Build.Obj("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

            GameObject settings = BuildSettings(canvas);
            CharacterSelect characterSelect = BuildCharacterSelect(canvas);
            characterSelect.SelectedCharacter = characterSettings.DefaultCharacter;
            PowerupScreen powerupScreen = BuildPowerupScreen(canvas);
            ProgressScreen progressScreen = BuildProgressScreen(canvas);
            BuildShare(canvas);
            BuildMainMenu(canvas, settings, characterSelect, powerupScreen, progressScreen);
            BuildHud(canvas);

            Transform revive = Build.Ui("ReviveUI", canvas).transform;
            ReviveUI reviveUI = revive.gameObject.AddComponent<ReviveUI>();
            GameObject panel = Build.Ui("RevivePanel", revive, false);
            reviveUI.fillImage = Build.Image("ReviveFill", panel.transform);
            Build.Text("ReviveText", panel.transform, "Revive?");
            Build.Button("ReviveButton", panel.transform, reviveUI.ReviveButton);

            Build.LoadInto(Build.Obj("RateMe").AddComponent<RateMe>(), "RateMe.json");
            GameObject autoPlayer = Build.Obj("AutoPlay", null, false);
            Build.Set(autoPlayer.AddComponent<AutoPlay>(), "Enabled", autoPlay);
            autoPlayer.SetActive(true);
        }

        static void BuildMainMenu(Transform canvas, GameObject settings, CharacterSelect characterSelect, PowerupScreen powerupScreen, ProgressScreen progressScreen)
        {
            Transform root = Build.Ui("MainMenu", canvas).transform;
            MainMenu menu = root.gameObject.AddComponent<MainMenu>();

            Button play = Build.Button("PlayButton", root);
            Build.Tween(play.gameObject, "buttonPress", DOTweenAnimationType.Scale, Vector3.one * 0.9f, 0.1f);
            play.gameObject.AddComponent<MenuButton>();
            play.onClick.AddListener(play.gameObject.AddComponent<StartPlayerRun>().ButtonPressed);
            play.onClick.AddListener(menu.OnClose);
            play.onClick.AddListener(play.gameObject.AddComponent<PlayButtonSound>().ButtonPress);
            menu.PlayButton = play;

            Button character = Build.Button("CharacterButton", root, characterSelect.OpenMenu, menu.OnClose);
            menu.CharacterButtonAnimation = Build.Tween(character.gameObject, "onEnoughCurrency", DOTweenAnimationType.Scale, Vector3.one * 1.1f, 0.5f, -1);
            character.gameObject.AddComponent<CharacterMenuButton>().progressText = Build.Text("CharacterProgressText", character.transform);
            character.gameObject.AddComponent<CharacterWidget>().CurrencyValue = Build.Text("CharacterCoinsNeeded", character.transform);

            Button powerup = Build.Button("PowerupButton", root, powerupScreen.OpenMenu, menu.OnClose);
            menu.PowerupButtonAnimation = Build.Tween(powerup.gameObject, "onEnoughCurrency", DOTweenAnimationType.Scale, Vector3.one * 1.1f, 0.5f, -1);

            Button progress = Build.Button("ProgressButton", root, progressScreen.OpenMenu, menu.OnClose);
            Text progressText = Build.Text("ProgressText", progress.transform);
            progressText.gameObject.AddComponent<NumbersUpdate>().suffix = "%";
            progress.gameObject.AddComponent<ProgressMenuButton>().progressText = progressText;

            menu.settingButton = Build.Button("SettingsButton", root, () => settings.SetActive(true));
            Build.Button("LeaderboardButton", root).onClick.AddListener(Build.Ui("Leaderboard", root).AddComponent<OpenLeaderboards>().OnButtonPress);
            Build.Button("ShareButton", root, menu.DoShare);
            Build.Button("RemoveAdsButton", root, menu.DoBuyIAP);

            UIScore score = root.gameObject.AddComponent<UIScore>();
            score.lastScore = Build.Text("LastScore", root);
            score.bestScore = Build.Text("BestScore", root);
        }

        static void BuildHud(Transform canvas)
        {
            Transform hud = Build.Ui("HUD", canvas).transform;
            Build.Text("Score", hud).gameObject.AddComponent<UIScoreIngame>();
            Build.Text("Hearts", hud).gameObject.AddComponent<UIHeartsIngame>();
            Text currency = Build.Text("Currency", hud);
            currency.gameObject.AddComponent<NumbersUpdate>();
            currency.gameObject.AddComponent<UICurrencyIngame>();

            Text warning = Build.Text("LavaWarningText", hud, "Lava!");
            warning.gameObject.SetActive(false);
            Build.Tween(warning.gameObject, "ShowWarningText", DOTweenAnimationType.Scale, Vector3.one * 1.2f, 0.5f);
            lava.floorIsLavaTextAnimation = warning.gameObject;
            Build.Tween(Build.Text("MultiplierBadge", hud, "x2").gameObject, "multiplierScale", DOTweenAnimationType.Scale, Vector3.one * 1.3f, 0.3f);

            Tutorial tutorial = Build.Ui("Tutorial", hud).AddComponent<Tutorial>();
            Text tap = Label("TutorialText", tutorial.transform, "tap to jump");
            tap.gameObject.SetActive(false);
            tutorial.inoutAnimation = Build.Tween(tap.gameObject, "", DOTweenAnimationType.Scale, Vector3.one, 0.3f);
        }
    }
}
