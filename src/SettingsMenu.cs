using DG.Tweening;
using System.Collections;
using Alrenix.Module.IAP;
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Settings panel. Opening and closing play every child tween except those with the id
/// "buttonPress".
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    bool leftApp = false;

    public Toggle audioToggle;
    public Toggle musicToggle;

    [HideInInspector]
    public static bool IsActive;

	public GameObject[] IAPButtonsToDisable;

    /// <summary>
    /// URL to be loaded when the like button is pressed using a browser.
    /// </summary>
    public string twitterURL = "https://twitter.com/examplestudio";

    /// <summary>
    /// URL to page to be loaded when the like button is pressed usin the twitter app.
    /// </summary>
    public string twitterPage = "twitter://user?screen_name=examplestudio";

    /// <summary>
    /// URL to be loaded when the like button is pressed using a browser.
    /// </summary>
    public string facebookURL = "https://www.facebook.com/examplestudio/";

    /// <summary>
    /// URL to page to be loaded when the like button is pressed using the facebook app.
    /// </summary>
    public string facebookPageIOS = "fb://profile/000000000000000";

    /// <summary>
    /// URL to page to be loaded when the like button is pressed using the facebook app.
    /// </summary>
    public string facebookPageAndroid = "fb://page/000000000000000";

    public string googlePlayPackageName = "com.example.gravityswitch";
    public string appStoreID = "";

    void OnEnable()
    {
        IsActive = true;

		// The promo square is removed each time the panel opens.
		TelbetorPromo.RemoveTelbetorSquare();
		
        foreach (DOTweenAnimation tween in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (tween.id != "buttonPress")
            {
                tween.DORestart(false);
            }
        }

        AudioController._.SettingsIn();

        // Toggles are only switched off here, never on. Switching one off can fire its handler,
        // which mutes again to the same state.
        if (AudioController._.SFXIsMute())
        {
            audioToggle.isOn = false;
        }

        if (AudioController._.MusicIsMute())
        {
            musicToggle.isOn = false;
        }
    }


    void Update()
    {
        // Escape, which is also the back key on Android, closes the panel while it is open.
        if (IsActive && Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButton();
        }
    }

    public void OnSoundPressed(bool isOn)
    {
        if (isOn)
        {
            AudioController._.MuteSFX(false);
        }
        else
        {
            AudioController._.MuteSFX(true);
        }
    }

    public void OnMusicPressed(bool isOn)
    {
        if (isOn)
        {
            AudioController._.MuteMusic(false);
        }
        else
        {
            AudioController._.MuteMusic(true);
        }
    }

    public void OnRatePressed()
    {
        NPBinding.Utility.OpenStoreLink(NPBinding.Utility.GetBundleIdentifier());
    }

    public void OnLikePressed()
    {
        StartCoroutine(OpenFacebookPage());
    }

    public void OnFollowPressed()
    {
        StartCoroutine(OpenTwitterPage());
    }

	public void OnRemoveAdsPressed()
	{
		// Product index 0 is the one bought here.
		Singleton<IAPManager>.Instance.BuyProduct(0);
    }

    public void OnRestorePurchasesPressed()
    {
        Singleton<IAPManager>.Instance.RestorePurchases();
    }

    IEnumerator OpenFacebookPage()
    {
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? facebookPageIOS : facebookPageAndroid);
        //Wait some seconds.
        yield return new WaitForSeconds(0.3f);

        // If the app was paused during the wait, the facebook app opened and the flag is reset; else the browser opens.
        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL(facebookURL);
        }
    }

    IEnumerator OpenTwitterPage()
    {
        Application.OpenURL(twitterPage);
        //Wait some seconds.
        yield return new WaitForSeconds(1f);

        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL(twitterURL);
        }
    }

    void OnApplicationPause()
    {
        // Set on every pause callback, both when leaving the app and when returning.
        leftApp = true;
    }

    public void OnCloseButton()
    {
        // Closes after 0.5 s so the reversed tweens can finish. DOComplete first snaps each tween
        // to its end before reversing.
        Invoke("Close", 0.5f);

        foreach (DOTweenAnimation tween in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (tween.id != "buttonPress")
            {
                tween.DOComplete();
                tween.DOPlayBackwards();
            }
        }

        AudioController._.SettingsOut();
    }

    public void Close()
    {
        // IsActive is cleared only here, so Escape still reaches OnCloseButton during the 0.5 s
        // delay.
        IsActive = false;
        gameObject.SetActive(false);
    }
}
