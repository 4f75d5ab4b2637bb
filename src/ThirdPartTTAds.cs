using UnityEngine;
using System;

/// <summary>
/// 字节跳动广告管理类
/// </summary>
public class ThirdPartTTAds : MonoBehaviour
{
    //单例
    private static ThirdPartTTAds g_Instance = null;
    //插屏广告关闭回调
    private System.Action m_OnInterstitialAdClose = null;
    //激励视频回调
    private System.Action<bool> m_OnRewardAdback = null;

    //Android class名
    private const string cfg_AdsClassName = "com.quararix.toutiaoads.Ads";


    //Android的appid
    private const string AppIDAndroid = "YOUR_ANDROID_APP_ID";
    //Android的激励视频广告ID
    private const string RewardIDAndroid = "YOUR_ANDROID_REWARD_AD_ID";
    //Android的全屏视频广告ID
    private const string FullScreenIDAndroid = "YOUR_ANDROID_FULLSCREEN_AD_ID";
    //Android的class对象
    private AndroidJavaObject m_Class;



    //IOS的APPID
    private const string AppIDIOS = "YOUR_IOS_APP_ID";
    //IOS的激励视频广告ID
    private const string RewardIDIOS = "YOUR_IOS_REWARD_AD_ID";
    //IOS的全屏视频广告ID
    private const string FullScreenIDIOS = "YOUR_IOS_FULLSCREEN_AD_ID";

    private static bool m_bCanReward = false;

    private static float curTime = 0;
    private static float maxTime = 5.0f;


    /// <summary>
    /// 记录可看激励视频类型
    /// </summary>
    private TTAdsLoadType m_RewardType = TTAdsLoadType.UnLoad;
    private TTAdsLoadType m_FullScreenType = TTAdsLoadType.UnLoad;

    public static void Init(Transform trans)
    {
        if (g_Instance == null)
        {
            g_Instance = new GameObject(typeof(ThirdPartTTAds).Name).AddMissingComponent<ThirdPartTTAds>();
            g_Instance.transform.parent = trans;
#if UNITY_ANDROID
            g_Instance.InitSDKAndroid();
#elif UNITY_IOS
            g_Instance.InitSDKIOS();
#endif
        }
    }


    /// <summary>
    /// 显示激励视频
    /// </summary>
    /// <param name="onRewardAdBack">观看完所得奖励回调</param>
    public static void ShowRewardedAd(System.Action<bool> onRewardAdBack = null)
    {
        if (!IsNetWorkAvail())
        {
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            TipsMgr.GetInstance().ShowTips("NoNetwork");
            return;
        }
        if (g_Instance != null)
        {
            curTime = maxTime;
            PageMgr.ShowPage<UIMask>();
            m_bCanReward = false;
#if UNITY_ANDROID
            g_Instance.ShowRewardVideoAndroid(onRewardAdBack);
#elif UNITY_IOS
            g_Instance.ShowRewardVideoIOS(onRewardAdBack);
#endif

        }
        else
        {
            TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            LoadingMgr.InitAds();
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <param name="onAdClose">广告关闭回调</param>
    public static void ShowInterstitialAd(System.Action onAdClose = null)
    {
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
            curTime = maxTime;
            PageMgr.ShowPage<UIMask>();
#if UNITY_ANDROID
            g_Instance.ShowFullScreenVideoAndroid(onAdClose);
#elif UNITY_IOS
            g_Instance.ShowFullScreenVideoIOS(onAdClose);
#endif
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            if (onAdClose != null)
            {
                onAdClose();
            }
            LoadingMgr.InitAds();
        }
    }

    #region Android相关函数

    public void InitSDKAndroid()
    {
        this.m_Class = new AndroidJavaObject(cfg_AdsClassName);
        if (m_Class != null)
            this.m_Class.Call("InitSDK", AppIDAndroid, RewardIDAndroid, FullScreenIDAndroid);
    }

    /// <summary>
    /// 加载激励视频
    /// </summary>
    public void LoadRewardVideoAndroid()
    {
        if (!IsNetWorkAvail())
        {
            m_RewardType = TTAdsLoadType.UnLoad;
            DoRewardAdBack(false);
            return;
        }
        if (m_RewardType != TTAdsLoadType.UnLoad)
            return;

        if (m_Class != null)
            this.m_Class.Call("LoadRewardVideo");

    }
    /// <summary>
    /// 加载全屏视频
    /// </summary>
    public void LoadFullScreenVideoAndroid()
    {
        if (!IsNetWorkAvail())
        {
            m_FullScreenType = TTAdsLoadType.UnLoad;
            DoIntersititialAdBack(false);
            return;
        }
        if (m_FullScreenType != TTAdsLoadType.UnLoad)
            return;
        if (m_Class != null)
            this.m_Class.Call("LoadFullScreenVideo");
    }
    /// <summary>
    /// 显示激励视频
    /// </summary>
    public void ShowRewardVideoAndroid(System.Action<bool> onRewardAdBack = null)
    {
        if (m_Class == null || !IsNetWorkAvail())
        {
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            else
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
            return;
        }
        this.m_OnRewardAdback = onRewardAdBack;
        if (m_RewardType == TTAdsLoadType.UnLoad)
        {
            LoadRewardVideoAndroid();
        }
        else
        {
            m_Class.Call("ShowRewardVideo");
        }
    }

    /// <summary>
    /// 显示全屏视频
    /// </summary>
    public void ShowFullScreenVideoAndroid(System.Action onAdClose = null)
    {
        if (m_Class == null || !IsNetWorkAvail())
        {
            if (onAdClose != null)
            {
                onAdClose();
            }
            else
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
            return;
        }
        this.m_OnInterstitialAdClose = onAdClose;

        if (m_FullScreenType == TTAdsLoadType.UnLoad)
        {
            LoadFullScreenVideoAndroid();
        }
        else
        {
            m_Class.Call("ShowFullScreenVideo");
        }

    }

    #endregion


    #region IOS相关函数

    public void InitSDKIOS()
    {

    }
    /// <summary>
    /// 加载激励视频
    /// </summary>
    public void LoadRewardVideoIOS()
    {
        if (!IsNetWorkAvail())
        {
            m_RewardType = TTAdsLoadType.UnLoad;
            DoRewardAdBack(false);
            return;
        }
        if (m_RewardType != TTAdsLoadType.UnLoad)
            return;
    }
    /// <summary>
    /// 加载全屏视频
    /// </summary>
    public void LoadFullScreenVideoIOS()
    {
        if (!IsNetWorkAvail())
        {
            m_FullScreenType = TTAdsLoadType.UnLoad;
            DoIntersititialAdBack(false);
            return;
        }
        if (m_FullScreenType != TTAdsLoadType.UnLoad)
            return;

    }

    /// <summary>
    /// 显示激励视频
    /// </summary>
    public void ShowRewardVideoIOS(System.Action<bool> onRewardAdBack = null)
    {
        if (!IsNetWorkAvail())
        {
            if (onRewardAdBack != null)
            {
                onRewardAdBack(false);
            }
            else
            {
                TipsMgr.GetInstance().ShowTips("NoNetwork");
            }
            return;
        }
        this.m_OnRewardAdback = onRewardAdBack;
        if (m_RewardType == TTAdsLoadType.UnLoad)
        {
            LoadRewardVideoIOS();
        }
    }

    /// <summary>
    /// 显示全屏视频
    /// </summary>
    public void ShowFullScreenVideoIOS(System.Action onAdClose = null)
    {
        if (!IsNetWorkAvail())
        {
            if (onAdClose != null)
            {
                onAdClose();
            }
            else
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
            return;
        }
        this.m_OnInterstitialAdClose = onAdClose;

        if (m_FullScreenType == TTAdsLoadType.UnLoad)
        {
            LoadFullScreenVideoIOS();
        }
    }

    #endregion


    #region  Android回调函数，供Java调用

    /// <summary>
    /// 初始化回调
    /// </summary>
    /// <param name="appID">大APPID</param>
    /// <param name="rewardID">激励广告ID</param>
    /// <param name="FullScreenID">全屏广告ID</param>
    public void OnInitBack(string appID, string rewardID, string FullScreenID)
    {
        Debug.Log("InitBack: appID:" + AppIDAndroid + " RewardID:" + rewardID + " FullScreenID:" + FullScreenID);

        LoadRewardVideoAndroid();
    }
    /// <summary>
    /// 激励视频开始加载
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoStartLoad(string ID)
    {
        m_RewardType = TTAdsLoadType.StartLoad;
        Debug.Log("onRewardVideoStartLoad");
    }

    /// <summary>
    /// 激励视频加载错误
    /// </summary>
    /// <param name="Code">错误码</param>
    /// <param name="Msg">错误信息</param>
    public void onRewardVideoError(int Code, string Msg)
    {
        Debug.Log("onRewardVideoError: Code:" + Code + " Msg:" + Msg);
        m_RewardType = TTAdsLoadType.UnLoad;
        DoRewardAdBack(false);
    }
    /// <summary>
    /// 激励视频广告加载完毕
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoCached(string ID)
    {
        Debug.Log("onRewardVideoCached");
        m_RewardType = TTAdsLoadType.Loaded;
        if (m_OnRewardAdback != null)
        {
            ShowRewardVideoAndroid(m_OnRewardAdback);
        }
        curTime = 0;
    }
    /// <summary>
    /// 激励广告视频展示
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoShow(string ID)
    {
        Debug.Log("onRewardVideoShow");
        m_RewardType = TTAdsLoadType.UnLoad;
        PageMgr.ClosePage<UIMask>();
        curTime = 0;
    }
    /// <summary>
    /// 激励视频广告点击
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoBarClick(string ID)
    {
        Debug.Log("onRewardVideoBarClick");
    }
    /// <summary>
    /// 激励视频广告关闭
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoClose(string ID)
    {

        Debug.Log("onRewardVideoClose");

        DoRewardAdBack(m_bCanReward);
        m_bCanReward = false;
        LoadRewardVideoAndroid();
    }
    /// <summary>
    /// 激励视频广告完成 
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoComplete(string ID)
    {
        Debug.Log("onRewardVideoComplete");
    }
    /// <summary>
    /// 激励视频广告失败 
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onRewardVideoPlayError(string ID)
    {
        Debug.Log("onRewardVideoError");
        m_RewardType = TTAdsLoadType.UnLoad;
        DoRewardAdBack(false);
    }

    /// <summary>
    /// 激励视频广告回调 
    /// </summary>
    /// <param name="rewardVerify">验证结果</param>
    /// <param name="rewardAmount">奖励数量</param>
    /// <param name="rewardName">奖励名称</param>
    public void onRewardVideoVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        Debug.Log("onRewardVideoVerify");
        m_bCanReward = rewardVerify;
    }







    /// <summary>
    /// 插屏广告开始加载
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoStartLoad(string ID)
    {
        m_FullScreenType = TTAdsLoadType.StartLoad;
        Debug.Log("onFullScreenVideoStartLoad");
    }

    public void onFullScreenVideoError(int Code, string Msg)
    {
        m_FullScreenType = TTAdsLoadType.UnLoad;
        Debug.Log("onFullScreenVideoError: Code:" + Code + " Msg:" + Msg);
        DoIntersititialAdBack(false);
    }
    /// <summary>
    /// 插屏广告加载完毕
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoCached(string ID)
    {
        m_FullScreenType = TTAdsLoadType.Loaded;
        if (m_OnInterstitialAdClose != null)
        {
            ShowFullScreenVideoAndroid(m_OnInterstitialAdClose);
        }
        curTime = 0;
    }
    /// <summary>
    /// 插屏广告视频展示
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoShow(string ID)
    {
        Debug.Log("onFullScreenVideoShow");
        PageMgr.ClosePage<UIMask>();
        m_FullScreenType = TTAdsLoadType.UnLoad;
        curTime = 0;
    }
    /// <summary>
    /// 插屏视频广告点击
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoBarClick(string ID)
    {
        Debug.Log("onFullScreenVideoBarClick");
    }
    /// <summary>
    /// 插屏视频广告关闭
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoClose(string ID)
    {
        Debug.Log("onFullScreenVideoClose");

        DoIntersititialAdBack(true);
        LoadFullScreenVideoAndroid();
    }
    /// <summary>
    /// 插屏视频广告完成 
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoComplete(string ID)
    {
        Debug.Log("onFullScreenVideoComplete");
    }
    /// <summary>
    /// 插屏视频广告跳过 
    /// </summary>
    /// <param name="ID">广告id</param>
    public void onFullScreenVideoSkip(string ID)
    {
        Debug.Log("onFullScreenVideoSkip");
        DoIntersititialAdBack(true);
    }

    #endregion


    #region Android回调函数，Java端传进来为String，这里进行转换
    /// <summary>
    /// 激励视频加载失败回调转换
    /// </summary>
    /// <param name="param"></param>
    public void onVideoError(string param)
    {
        string[] paramList = param.Split('|');
        if (paramList.Length < 2)
        {
            Debug.Log("onRewardVideoError param error");
            return;
        }
        onRewardVideoError(System.Convert.ToInt32(paramList[0]), paramList[1]);
    }
    /// <summary>
    /// 激励视频奖励验证回调转换
    /// </summary>
    /// <param name="param"></param>
    public void onRewardVerify(string param)
    {
        string[] paramList = param.Split('|');
        if (paramList.Length < 3)
        {
            Debug.Log("onRewardVideoonVerify param error");
            return;
        }
        onRewardVideoVerify(System.Convert.ToBoolean(paramList[0]), System.Convert.ToInt32(paramList[1]), paramList[2]);
    }
    /// <summary>
    /// 全屏视频加载失败回调转换
    /// </summary>
    /// <param name="param"></param>
    public void onFullScreenError(string param)
    {
        string[] paramList = param.Split('|');
        if (paramList.Length < 2)
        {
            Debug.Log("onRewardVideoError param error");
            return;
        }
        onFullScreenVideoError(System.Convert.ToInt32(paramList[0]), paramList[1]);
    }
    /// <summary>
    /// 初始化回调转换
    /// </summary>
    /// <param name="param"></param>
    public void onInitBack(string param)
    {
        string[] paramList = param.Split('|');
        if (paramList.Length < 3)
        {
            Debug.Log("onInitBack: param error");
            return;
        }
        OnInitBack(paramList[0], paramList[1], paramList[2]);
    }

    #endregion



    /// <summary>
    /// 执行插屏广告回调
    /// </summary>
    /// <param name="result"></param>
    private void DoIntersititialAdBack(bool result)
    {
        if (m_OnInterstitialAdClose != null)
        {
            PageMgr.ClosePage<UIMask>();

            m_OnInterstitialAdClose();
            m_OnInterstitialAdClose = null;

            if (!result)
            {
                TipsMgr.GetInstance().ShowTips("LoadAdsFailed");
            }
        }
    }
    /// <summary>
    /// 执行激励广告回调
    /// </summary>
    /// <param name="result"></param>
    private void DoRewardAdBack(bool result)
    {
        if (m_OnRewardAdback != null)
        {
            PageMgr.ClosePage<UIMask>();

            m_OnRewardAdback(result);
            m_OnRewardAdback = null;
            if (result)
            {
                foreach (var item in Global.gPlayerData.TaskInfoDic)
                {
                    if (item.Value.taskSubType == 2)
                    {
                        item.Value.currentNum += 1;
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


    private void Update()
    {
        if (curTime > 0)
        {
            curTime -= Time.deltaTime;
            if (curTime <=0)
            {
                curTime = 0;
                DoRewardAdBack(false);
                DoIntersititialAdBack(false);
            }
        }
    }

    private static bool IsNetWorkAvail()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
