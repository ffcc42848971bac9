// Stand-in for the ad SDK's ad manager: prints each ad it would show; a rewarded ad is always ready
// and rewards at once.
using System;

public class Ads
{
    static Ads instance;

    public static Ads _
    {
        get
        {
            if (instance == null)
            {
                instance = new Ads();
            }
            return instance;
        }
    }

    public bool adsEnabled = true;
    public bool didShowTelbetor;
    public Action OnRewardAction;
    public Action OnNoRewardAction;

    public bool RewardAdReady()
    {
        return true;
    }

    public void PlayRewardedAd()
    {
        Console.WriteLine("[Ads] PlayRewardedAd");
        if (OnRewardAction != null)
        {
            OnRewardAction();
        }
    }

    public void PlayInterstitialAd()
    {
        Console.WriteLine("[Ads] PlayInterstitialAd");
    }
}
