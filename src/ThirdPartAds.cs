/*
 * Gates a mini-game ad SDK behind static entry points. Init attaches one instance of this
 * component to a GameObject that must already carry a MiniSdk, then registers SdkCallback and
 * starts the SDK. The static Show* calls check the network, raise a UIMask page and start a shared
 * 5-second countdown. The instance methods then show a loaded ad or request one. SDK events arrive
 * in SdkCallback, which shows freshly loaded ads when a caller is waiting and settles pending
 * callbacks, and Update fails whatever is still pending once the countdown runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SDK;
using Utils;
public class ThirdPartAds : MonoBehaviour
{
	/// <summary>
	/// The single instance created by Init; while it is null, the static wrappers either do nothing
	/// or fall back.
	/// </summary>
	static ThirdPartAds g_Instance;

	public ThirdPartAds()
	{

    }

    /// <summary>
    /// This is a second gate next to m_Init in the display methods. Because it returns false, each
    /// of those methods takes its early-return branch.
    /// </summary>
    bool isNeedAds
    {
        get
        {
            return false;
        }
    }



	public static void Init(Transform trans)
	{
        if (g_Instance == null)
        {
			// InitSDK reads g_Instance.gameObject, so this field must be assigned before the call
			// on the next line.
			g_Instance = trans.gameObject.AddMissingComponent<ThirdPartAds> ();
			g_Instance.InitSDK ();
        }
    }

    public static void ShowBanner(MiniSdk.AdPosition adPos = MiniSdk.AdPosition.BottomCenter)
    {
        if (g_Instance != null)
        {
            g_Instance._ShowBanner(adPos);
        }
    }

   



	public void InitSDK()
	{
		//SDK回调
		m_miniSdk = g_Instance.gameObject.GetComponent<MiniSdk>();
		if(m_miniSdk == null)
		{
			Debug.LogError("ads SDK配置项不存在");
			return;
		}
		// Registering before InitMiniSdk lets the Initialized event reach SdkCallback.
		m_miniSdk.registerSdkCallback(SdkCallback);
		m_miniSdk.InitMiniSdk();
	}

    public static void HideBanner()
    {
        if (g_Instance != null)
        {
            g_Instance._HideBanner();
        }
    }

    public static void ShowInterstitialAd(System.Action onAdClose = null)
    {
        // Without network, the caller is released at once with a tip, and no mask or countdown is
        // started.
        if (!IsNetWorkAvail())
        {
            if (onAdClose != null)
            {
                onAdClose();
            }
            TipsMgr.GetInstance().ShowTips("NoNetwork");
            return;
        }
        if (g_Instance != null)
        {
            // This arms the timeout checked in Update. The SDK paths reset it to 0 once an ad is
            // loaded or shown.
            curTime = maxTime;
            PageMgr.ShowPage<UIMask>();
            g_Instance._ShowInterstitialAd(onAdClose);
        }
        else
        {
            if (onAdClose != null)
            {
                onAdClose();
            }
            // With no instance yet, the close callback still runs so the caller is not left
            // waiting, and then LoadingMgr.InitAds is asked to set ads up.
            LoadingMgr.InitAds();
        }

    }

    public static void ShowRewardedAd(System.Action<bool> onRewardAdBack = null)
    {
        if (!IsNetWorkAvail())
        {
            TipsMgr.GetInstance().ShowTips("NoNetwork");
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            return;
        }
        if (g_Instance != null)
        {
            curTime = maxTime;
            PageMgr.ShowPage<UIMask>();
            g_Instance._ShowRewardedAd(onRewardAdBack);
        }
        else
        {
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            LoadingMgr.InitAds();
        }
    }


    public void _ShowBanner(MiniSdk.AdPosition adPos = MiniSdk.AdPosition.BottomCenter)
    {
        // The banner is only created here; it is displayed when BannerLoadedsuccess arrives in
        // SdkCallback.
        if (!m_Init || !isNeedAds)
        {
            Debug.Log("广告还未成功初始化");
            return;
        }

        if (!IsNetWorkAvail())
        {
            Debug.Log("网络不可用");
            return;
        }

        m_miniSdk.CreateBanner(adPos);
    }

    public void _ShowInterstitialAd(System.Action onAdClose = null)
    {
        // This undoes the mask and countdown set by ShowInterstitialAd, since no ad will follow.
        if (!m_Init || !isNeedAds)
        {
            Debug.Log("广告还未成功初始化");
            if (onAdClose != null)
            {
                onAdClose();
            }
            PageMgr.ClosePage<UIMask>();
            curTime = 0f;
            return;
        }
        if (m_miniSdk.isInterstitialAdLoaded)
        {
            curTime = 0f;
            m_miniSdk.ShowInterstitialAd();
            // Stored so that the InterstitialDismissed event can call it through
            // DoIntersititialAdBack.
            m_OnInterstitialAdClose = onAdClose;
        }
        else
        {
            // When no ad is loaded, a new one is requested for later, the caller continues at
            // once, and no callback is stored.
            if (IsNetWorkAvail())
            {
                m_miniSdk.RequestInterstitialAd();
            }
            if (onAdClose != null)
            {
                onAdClose();
            }
        }
    }

    public void _HideBanner()
    {
        if (!m_Init || !isNeedAds)
        {
            Debug.Log("广告还未成功初始化");
            return;
        }

        m_miniSdk.HideBanner();
    }

    public void _ShowRewardedAd(System.Action<bool> onRewardAdBack = null)
    {
        if (!m_Init || !isNeedAds)
        {
            Debug.Log("广告还未成功初始化");
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            PageMgr.ClosePage<UIMask>();
            curTime = 0f;
            return;
        }
        if (m_miniSdk.isRewardedAdLoaded)
        {
            curTime = 0f;
            m_miniSdk.ShowRewardedVideo();
        }
        else if (m_OnRewardAdback == null)
        {
            if (!IsNetWorkAvail())
            {
                PageMgr.ClosePage<UIMask>();
                if (onRewardAdBack != null)
                {
                    onRewardAdBack(false);
                }
                return;
            }
            // The video is shown from SdkCallback when RewardedVideoLoadedsuccess arrives, if a
            // callback is stored by then. Until that event resets it, the countdown keeps running.
            m_miniSdk.RequestRewardedVideo();
        }
        // Stored in every branch that did not return, so a reward, a failure event or the timeout
        // settles it through DoRewardAdBack.
        m_OnRewardAdback = onRewardAdBack;
    }

    private void SdkCallback(MiniSdk.SdkEventType sdkEventType)
    {
        Utils.DebugLogger.GetInstance().Log("小游戏SDK 回调:" + sdkEventType);
        switch (sdkEventType)
        {
            case MiniSdk.SdkEventType.Initialized:
                // A rewarded video is preloaded right after initialization, so a later
                // _ShowRewardedAd can find it already loaded.
                m_Init = true;
                if (IsNetWorkAvail())
                {
                    m_miniSdk.RequestRewardedVideo();
                }
                break;
            case MiniSdk.SdkEventType.BannerLoadedsuccess:
                m_miniSdk.ShowBanner();
                break;
            case MiniSdk.SdkEventType.BannerLoadedFail:
                break;
            case MiniSdk.SdkEventType.InterstitialLoadedsuccess:
                // Stops the timeout; the ad is shown only if a caller is waiting for it.
                curTime = 0f;
                if (m_OnInterstitialAdClose != null)
                {
                    m_miniSdk.ShowInterstitialAd();
                }
                break;
            case MiniSdk.SdkEventType.InterstitialLoadedFailed:
                break;
            case MiniSdk.SdkEventType.InterstitialDismissed:
                DoIntersititialAdBack(true);
                break;
            case MiniSdk.SdkEventType.InterstitialShown:
                // Requesting the next interstitial as soon as one is shown keeps one ready for the
                // following call.
                if (IsNetWorkAvail())
                {
                    m_miniSdk.RequestInterstitialAd();
                }
                break;
            case MiniSdk.SdkEventType.RewardedVideoLoadedsuccess:
                curTime = 0f;
                if (m_OnRewardAdback != null)
                {
                    m_miniSdk.ShowRewardedVideo();
                }
                break;
            case MiniSdk.SdkEventType.RewardedVideoLoadedFailed:
                DoRewardAdBack(false);
                break;
            case MiniSdk.SdkEventType.RewardedVideoPlayFailed:
                DoRewardAdBack(false);
                break;
            case MiniSdk.SdkEventType.RewardedVideoClosed:
                // Closing only preloads the next video; the result is settled by
                // RewardedVideoReward or by the failure events.
                if (IsNetWorkAvail())
                {
                    m_miniSdk.RequestRewardedVideo();
                }
                break;
            case MiniSdk.SdkEventType.RewardedVideoReward:
                DoRewardAdBack(true);
                break;
            case MiniSdk.SdkEventType.RewardedVideoShown:
                // The mask goes away when the video appears, while the callback waits for the
                // reward event.
                PageMgr.ClosePage<UIMask>();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closes the mask even when nothing is pending. A pending callback runs once and is cleared,
    /// and a false result (the timeout) also shows a failure tip.
    /// </summary>
    void DoIntersititialAdBack(bool result)
    {
        PageMgr.ClosePage<UIMask>();
        if (m_OnInterstitialAdClose != null)
        {
            m_OnInterstitialAdClose();
            m_OnInterstitialAdClose = null;
            if (!result)
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
        }
    }

    void DoRewardAdBack(bool result)
    {
        // Runs at most once per request, because the callback is cleared after it is invoked; a
        // timeout arriving after a reward does nothing.
        if (m_OnRewardAdback != null)
        {
            PageMgr.ClosePage<UIMask>();
            m_OnRewardAdback(result);
            m_OnRewardAdback = null;
            if (result)
            {
                // A granted reward adds 1 to currentNum of every task whose taskSubType is 2, then
                // raises the red-point refresh event.
                foreach (KeyValuePair<int, TaskProgressInfo> kv in Global.gPlayerData.TaskInfoDic)
                {
                    if (kv.Value.taskSubType == 2)
                    {
                        kv.Value.currentNum += 1;
                    }
                }
                EventManager.Trigger(EventEnum.RefreshTaskRedPoint);
            }
            else
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
        }
    }
    private MiniSdk m_miniSdk;
    bool m_Init;
    System.Action m_OnInterstitialAdClose;

    System.Action<bool> m_OnRewardAdback;

    /// <summary>
    /// The timeout in seconds, shared by interstitial and rewarded requests.
    /// </summary>
    private static float maxTime = 5;
    private static float curTime;

    /// <summary>
    /// When curTime crosses 0, both kinds of callback are failed. For example, at 60 frames per
    /// second and with no load event, about 300 frames after a Show call DoRewardAdBack(false) and
    /// DoIntersititialAdBack(false) run.
    /// </summary>
    void Update()
    {
        if (curTime > 0)
        {
            curTime -= Time.deltaTime;
            if (curTime <= 0)
            {
                curTime = 0f;
                DoRewardAdBack(false);
                DoIntersititialAdBack(false);
            }
        }
    }

    /// <summary>
    /// Any reachability other than NotReachable, whether carrier data or local network, counts as
    /// available.
    /// </summary>
    static bool IsNetWorkAvail()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }



}
