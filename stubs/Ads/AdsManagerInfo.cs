// Stand-in for the ad SDK's second ad manager: prints each interstitial and video it would show; a
// video ends at once and calls its closed callback.
using System;

public class AdsManagerInfo
{
    static AdsManagerInfo instance;

    public static AdsManagerInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdsManagerInfo();
            }
            return instance;
        }
    }

    public void AddInsertScreenAds(Action onClosed)
    {
        Console.WriteLine("[Ads] AddInsertScreenAds");
    }

    public void PlayAdsVideo(Action onClosed, string placement)
    {
        Console.WriteLine("[Ads] PlayAdsVideo " + placement);
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
