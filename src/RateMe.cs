/*
 * Shows a native alert asking the player to rate the app, unless a saved "RateMeDisabled" flag
 * exists. The pressed button is matched back to its index in Options. The first button opens the
 * store page for this app's bundle identifier; the first and third both disable the prompt and
 * save the flag.
 */
using System;
using Alrenix.Framework.Saving;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMe : MonoBehaviour
{
    public static RateMe _;
    public string[] Options;
    public string IOSAppStoreID;
    public string Title = "Having fun?";
    public string Description = "If you are, please take a moment to rate in the App Store.";

    private bool RateEnabled = true;

    private void Awake()
    {
        _ = this;
    }

    private void Start()
    {
        if (SaveManager.Exists("RateMeDisabled"))
        {
            RateEnabled = false;
        }
        else
        {
            RateEnabled = true;
        }
    }

    public void DoCallRateMe()
    {
        Debug.Log("RateMe: called!");

        if (RateEnabled == false)
        {
            return;
        }

        Debug.Log("RateMe: ShowAlert!");

        NPBinding.UI.ShowAlertDialogWithMultipleButtons(Title, Description, Options, OnRateCompletion);
    }

    public void OnRateCompletion(string _buttonPressed)
    {
        // FindIndex gives -1 when the pressed text matches no option, and no case handles it; the
        // second option does nothing either, so the prompt can appear again.
        int _btnClickIndex = Array.FindIndex(this.Options, (_opt) => _opt.Equals(_buttonPressed));

        switch (_btnClickIndex)
        {
            case 0:
                NPBinding.Utility.OpenStoreLink(NPBinding.Utility.GetBundleIdentifier());
                RateEnabled = false;
                SaveManager.Save(true, "RateMeDisabled");
                break;

            case 2:
                RateEnabled = false;
                SaveManager.Save(true, "RateMeDisabled");
                break;
        }
    }
}
