// Stand-in for the ad service: an interstitial request is logged and counted; nothing is shown.
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;

    public static int interstitialRequests;

    public static AdmobAd Instance()
    {
        if (instance == null)
        {
            instance = new AdmobAd();
        }
        return instance;
    }

    public void LoadInterstitialAd()
    {
        interstitialRequests++;
        Debug.Log("Interstitial ad requested");
    }
}
