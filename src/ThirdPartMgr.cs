/*
 * Lazily created singleton that passes rewarded and interstitial ad requests to ThirdPartTTAds,
 * handing the optional callbacks through unchanged, including null when the caller gives none.
 */
using System;
using UnityEngine;

public class ThirdPartMgr
{
    private static ThirdPartMgr g_Instance = null;
    public ThirdPartMgr() { }

    public static ThirdPartMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new ThirdPartMgr();
        }
        return g_Instance;
    }

    #region ads
    public void ShowRewardedAd(Action<bool> onRewardAdBack = null)
    {
        ThirdPartTTAds.ShowRewardedAd(onRewardAdBack);
    }

    public void ShowInterstitialAd(Action onAdClose = null)
    {
        ThirdPartTTAds.ShowInterstitialAd(onAdClose);
    }
    #endregion
}
