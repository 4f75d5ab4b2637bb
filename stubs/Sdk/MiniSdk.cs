// Stand-in for the MiniSdk ads plugin (namespace SDK) that ThirdPartAds drives.
// This is a plain stand-in, not the SDK: every call is logged with Debug.Log, no ad is ever
// loaded (the "is loaded" queries answer false) and no SDK callback ever fires.
using System;

namespace SDK
{
    public class MiniSdk : UnityEngine.MonoBehaviour
    {
        // Values ThirdPartAds.SdkCallback switches on.
        public enum SdkEventType
        {
            Initialized,
            BannerLoadedsuccess,
            BannerLoadedFail,
            InterstitialLoadedsuccess,
            InterstitialLoadedFailed,
            InterstitialDismissed,
            InterstitialShown,
            RewardedVideoLoadedsuccess,
            RewardedVideoLoadedFailed,
            RewardedVideoPlayFailed,
            RewardedVideoClosed,
            RewardedVideoReward,
            RewardedVideoShown,
        }

        public enum AdPosition
        {
            BottomCenter,
        }

        public bool isInterstitialAdLoaded
        {
            get { return false; }
        }

        public bool isRewardedAdLoaded
        {
            get { return false; }
        }

        public void registerSdkCallback(Action<SdkEventType> callback)
        {
            UnityEngine.Debug.Log("MiniSdk.registerSdkCallback");
        }

        public void InitMiniSdk()
        {
            UnityEngine.Debug.Log("MiniSdk.InitMiniSdk");
        }

        public void CreateBanner(AdPosition adPos)
        {
            UnityEngine.Debug.Log("MiniSdk.CreateBanner " + adPos);
        }

        public void ShowBanner()
        {
            UnityEngine.Debug.Log("MiniSdk.ShowBanner");
        }

        public void HideBanner()
        {
            UnityEngine.Debug.Log("MiniSdk.HideBanner");
        }

        public void RequestInterstitialAd()
        {
            UnityEngine.Debug.Log("MiniSdk.RequestInterstitialAd");
        }

        public void ShowInterstitialAd()
        {
            UnityEngine.Debug.Log("MiniSdk.ShowInterstitialAd");
        }

        public void RequestRewardedVideo()
        {
            UnityEngine.Debug.Log("MiniSdk.RequestRewardedVideo");
        }

        public void ShowRewardedVideo()
        {
            UnityEngine.Debug.Log("MiniSdk.ShowRewardedVideo");
        }
    }
}
