/*
 * Drives the main menu panel. OnEnable announces the menu opening and, once Start has run, chooses
 * whether to play or rewind the attention animations on the character and powerup buttons, based
 * on the TotalCurrency stat. OpenMenu, OnClose and Close show and hide the panel through its child
 * DOTween animations, leaving the ids buttonPress and onEnoughCurrency alone. OnClose plays them
 * backwards and schedules Close after 0.5 s, which rewinds them and deactivates the panel. Start
 * also handles the promo square, driven by the run counter, and wires the settings button to ads,
 * while Update offers a quit dialog on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Alrenix.Module.Character;
using Alrenix.Module.Powerup;
using Alrenix.Module.Leaderboard;
using Alrenix.Module.IAP;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using System.Net.Sockets;
using LitJson;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public class MainMenu : MonoBehaviour
{
    public Button settingButton; 
    public Texture2D[] ShareImages;
    public Vector2 ketchappSquarePosition;
    public Button PlayButton;

    public DOTweenAnimation CharacterButtonAnimation;
    public DOTweenAnimation PowerupButtonAnimation;

    bool hasStarted;

    public static MainMenu _;

    void OnEnable()
    {
        GameEventManager.Instance.Notify("OnMenuOpened", new GameEventArgs());

        // On the first activation hasStarted is still false, so these checks are skipped; Start
        // then sets it and calls OnEnable itself, so they run once after Start and on every later
        // enable.
        if (hasStarted)
		{
            Stat currencyStat = StatManager.Instance.GetStatFromName("TotalCurrency");

            // if they can afford and can unlock a character then start the character button animation
            bool canUnlockCharacter = CharacterManager.Instance.CanUnlockRandomCharacter();
            bool canAffordCharacter = currencyStat.HasCurrency(CharacterManager.Instance.CharacterBuyCost);

            if (canUnlockCharacter && canAffordCharacter)
            {
                CharacterButtonAnimation.DORestart();
            }
            else
            {
                CharacterButtonAnimation.DORewind();
            }

            // if they can afford and there is a powerup to buy, the start the powerup button animation
            int mostExpensivePowerup    = PowerupManager.Instance.GetMostExpensivePowerup();
            int currency                = currencyStat.value.GetValue<int>();
            // All three conditions must hold: currency 150 with a value of 120 plays the
            // animation; currency 80 with a value of 50 fails the 100 floor; a value of 0 always
            // fails.
            bool canAffordPowerup       = (currency >= mostExpensivePowerup) && (mostExpensivePowerup > 0) && (currency >= 100);

			if (canAffordPowerup)
			{
                PowerupButtonAnimation.DORestart();
			}
			else
			{
                PowerupButtonAnimation.DORewind();
			}
        }
    }

    public void OpenMenu()
	{
        // Cancels a Close still pending from OnClose, so reopening within 0.5 s is not undone by
        // the delayed deactivation.
        CancelInvoke();
        gameObject.SetActive(true);

        foreach (DOTweenAnimation animation in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (animation.id != "buttonPress" && animation.id != "onEnoughCurrency") animation.DORestart();
        }
	}

    public void OnClose()
    {
        GameEventManager.Instance.Notify("OnMenuClosed", new GameEventArgs());

        // The delay gives the backwards tweens time to play before Close rewinds them and hides
        // the panel.
        Invoke("Close", 0.5f);

        KetchappPromo.RemoveKetchappSquare();

        foreach (DOTweenAnimation animation in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (animation.id != "buttonPress" && animation.id != "onEnoughCurrency")
            {
                // Completing first jumps any tween still in progress to its end, so playing it
                // backwards starts from the fully shown state.
                animation.DOComplete();
                animation.DOPlayBackwards();
            }
        }
    }

    public void Close()
    {
        foreach (DOTweenAnimation animation in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (animation.id != "buttonPress" && animation.id != "onEnoughCurrency") animation.DORewind();
        }

        gameObject.SetActive(false);
    }

    public void DoBuyIAP()
    {
        IAPManager.Instance.BuyProduct(0);
    }

    public void DoOpenLeaderboard()
    {
        Leaderboards.Instance.TryOpenLeaderboard();
    }

    public void DoShare()
    {
        ShareManager._.SaveScreenshot();
    }


    void Awake()
    {
        _ = this;

    }


    #region AdsFunc
    void Start()
    {
        if (!hasStarted)
        {
            hasStarted = true;
            OnEnable();
            OpenMenu();
        }

        if (Ads._.adsEnabled)
        {
            // With runCounter at 1, 4, 7 … the square is fetched; at 3, 6, 9 … it is shown, and
            // the > 0 check keeps a counter of 0 from showing it.
            if (ScoreController._.runCounter % 3 == 1)
            {
                KetchappPromo.FetchKetchappSquare();
            }

            if (ScoreController._.runCounter % 3 == 0 && ScoreController._.runCounter > 0)
            {
                // ketchappSquarePosition holds fractions of the screen, e.g. (0.5, 0.2) on a
                // 1080×1920 screen places it at (540, 384).
                KetchappPromo.ShowKetchappSquare(ketchappSquarePosition.x * Screen.width, ketchappSquarePosition.y * Screen.height);
            }
        }

        //点击设置按钮
        settingButton.onClick.AddListener(()=> {

            // Each settings-button click requests an interstitial and then a video ad, both with
            // empty completion callbacks.
            Debug.Log("打开设置=-=-=-=-=-=-=-=-=-=-=-=-=-");
            //播放插屏
            AdsManagerInfo.Instance.AddInsertScreenAds(()=> {
            });

            //播放视频广告
            AdsManagerInfo.Instance.PlayAdsVideo(()=> { 
                //关闭视频广告的回调
            }, "auto");
        });
    }
    #endregion

    void Update()
    {
        // if escape pressed and the options or character select menu is not already open, then warn the player and ask if they wish to quit
        if (!SettingsMenu.IsActive && !CharacterSelect.IsActive && Input.GetKeyDown(KeyCode.Escape))
        {
            // The dialog is skipped while the settings or character-select menu is open; its
            // choice is passed to EscapeResult.
            NPBinding.UI.ShowAlertDialogWithMultipleButtons("Quit Game?", "Are you sure you want to stop playing?", new string[]{ "Yes", "No" }, EscapeResult);
        }            
    }

    void EscapeResult(string buttonPressed)
    {
        // Only "Yes" quits; "No" or any other label leaves the game running.
        switch (buttonPressed)
        {
            case "Yes":
                Application.Quit();
                break;
        }
    }

    void OnFinishedSharing(eShareResult result)
    {
    }



}
