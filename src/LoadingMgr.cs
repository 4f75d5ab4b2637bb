/*
 * Bootstraps the game from a loading object that persists across scenes. Awake sets the frame rate
 * and screen sleep, then creates or loads player data, publishes it through Global, picks a UI
 * language and starts the third-party SDKs. Start shows the loading page. Update raises a time-out
 * event once if scene loading is not flagged complete within 30 seconds. The pay SDK callbacks run
 * a one-shot init callback on the first product fetch, grant ad removal or diamonds after
 * successful purchases, and reapply ad removal on restore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GamePayEnum;
using UnityEngine.Purchasing;
using Tools;
using GamePlayer;
using Consolation;

public static class Global
{
    public static PlayerData gPlayerData;
    /// <summary>
    /// This must run after LoadingMgr has created gPlayerData, which InitPlayerData does. Until
    /// then Global.gPlayerData stays null.
    /// </summary>
    public static void Init()
    {
        gPlayerData = LoadingMgr.Inst.gPlayerData;
    }
}

public class LoadingMgr : MonoBehaviour
{
    static LoadingMgr _inst;

    GameObject _rootObject;
    public GameObject RootObject
    {
        get { return _rootObject; }
    }
    public PlayerData gPlayerData;

    public bool isUsedData;
    public SystemLanguage CurLanguageType;
    public bool IsLoadCompleteScene = false;

    private float m_CurTimeOut = 0;
    private float m_maxTimeOut = 30;

    public string CurCountryCode;
    void Awake()
    {
        Application.targetFrameRate = 200;
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        _inst = this;
        _rootObject = this.gameObject;

        // The countdown starts full here, and Update decrements it.
        m_CurTimeOut = m_maxTimeOut;

        gameObject.AddMissingComponent<TestConsole>();
        CurCountryCode = StorageTool.CountryCode();
        Debug.Log("get country code:" + StorageTool.CountryCode() + "---isCN=" + JudgeCountryCodeIsCN());
        // Player data is created first because InitSDK reads and writes Global.gPlayerData.
        InitPlayerData();
        InitLanguage();
        InitSDK();

        gameObject.AddMissingComponent<TimerMgr>();

        // Keeps this object, and the static instance it backs, alive across scene loads.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    void InitLanguage()
    {
        Debug.Log("curLanguage = " + Application.systemLanguage.ToString() + " IP=" + Network.player.ipAddress + " GUid="
            + Network.player.guid);

        // Only the Chinese variants, French and Russian are kept; every other system language
        // falls back to English.
        var curLanguage = Application.systemLanguage;
        if (curLanguage == SystemLanguage.Chinese
            || curLanguage == SystemLanguage.ChineseSimplified
            || curLanguage == SystemLanguage.ChineseTraditional)
        {
            CurLanguageType = SystemLanguage.Chinese;
        }
        else if (curLanguage == SystemLanguage.French)
        {
            CurLanguageType = SystemLanguage.French;
        }
        else if (curLanguage == SystemLanguage.Russian)
        {
            CurLanguageType = SystemLanguage.Russian;
        }
        else
        {
            CurLanguageType = SystemLanguage.English;
        }
    }

    void InitPlayerData()
    {
        gPlayerData = new PlayerData();
        // When isUsedData is false, saved data is skipped and a fresh PlayerData is used. InitData
        // and Global.Init run in either case.
        if (isUsedData)
        {
            StorageTool.LoadClassFromLocal<PlayerData>(ref gPlayerData);
        }
        gPlayerData.InitData();
        Global.Init();
    }

    void Start()
    {
        IsLoadCompleteScene = false;
        PageMgr.ShowPage<UILoading>();
    }

    private void Update()
    {
        // The countdown runs only while the scene is still loading. At zero it is clamped, so the
        // time-out event fires a single time.
        if (m_CurTimeOut > 0 && !IsLoadCompleteScene)
        {
            m_CurTimeOut -= Time.deltaTime;
            if (m_CurTimeOut <= 0)
            {
                m_CurTimeOut = 0;

                EventManager.Trigger(EventEnum.LoadSceneTimeOut);
                Debug.Log("m_CurTimeOut");
            }
        }
    }

    public static LoadingMgr Inst
    {
        get { return _inst; }
    }

    private Action m_OnInitCallBack;
    /// <summary>
    /// The stored callback runs at the first product fetch and is then cleared, so later fetches
    /// skip it.
    /// </summary>
    public void InitCallBack(Action InitCallBack)
    {
        m_OnInitCallBack = InitCallBack;
    }

    public void InitSDK()
    {
        GameCenterManager.GetInstance().Init();

        ThirdPartEventTool.Init(transform);
        ThirdPartNotifacation.RegNotification(transform);
        ThirdPartTTAds.Init(transform);
        ThirdPartPay.GetInstance().Init(onGetProduct,
            onBuyResult,onRestore
            );

        // On the first launch this sends the first-start event and sets the flag, which is saved
        // with the player data; later launches send the plain start event.
        if (!Global.gPlayerData.FirstStartLoadingOpen)
        {
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.first_start_loading);
            Global.gPlayerData.FirstStartLoadingOpen = true;
        }
        else
        {
			ThirdPartEventTool.UnitEvent(ThirdPartEventType.Start_Loading);
        }
    }

    void InitSuccessCallBack()
    {
    }

    private void onGetProduct(Dictionary<PayItemType, Product> dic)
    {
        if (m_OnInitCallBack != null)
        {
            Debug.Log("onGetProduct");
            m_OnInitCallBack();
            m_OnInitCallBack = null;
        }

        // The product dictionary is handed to the diamond shop on every fetch, not just the first.
        UIDiamondShopMgr.GetInstance().shopDic = dic;
    }

    void onBuyResult(PayItemType arg1, Product arg2, bool arg3)
    {
        PageMgr.ClosePage<UIMask>();
        Debug.Log("arg1=" + arg1 + "-arg3=" + arg3);

        // arg3 is the success flag. On failure the mask page is still closed, but nothing is
        // granted.
        if (arg3)
        {
            // Pay item values from 30 to 5700 inclusive are treated as diamond packs. They are
            // credited with the shop's per-type diamond count and reported as a charge.
            if (arg1 == PayItemType.OffAds)
            {
                gPlayerData.IsShowAds = true;

            }
            else if ((int)arg1 >= 30 && (int)arg1 <= 5700)
            {
                //钻石类型
                Global.gPlayerData.ChangeDiamond(UIDiamondShopMgr.GetInstance().GetDiamondByType(arg1));

                ThirdPartEventTool.UnitCharge((int)arg1);
            }

            TipsMgr.GetInstance().ShowTips("BuySucessed");
        }
    }

    void onRestore(PayItemType arg1, Product arg2)
    {
        if (arg1 == PayItemType.OffAds)
        {
            gPlayerData.IsShowAds = true;
        }
    }

    public bool JudgeCountryCodeIsCN()
    {
        // This is a substring match, so any country code containing "CN" counts.
        if (CurCountryCode.Contains("CN"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void InitAds()
    {
        // In the China area no ad SDK is started; elsewhere ThirdPartAds is initialised on the
        // loader's transform.
        if(StorageTool.GetLocalAreaType() == LocalAreaType.China)
        {
            Debug.Log("加载国内广告");
        }
        else
        {
            ThirdPartAds.Init(Inst.transform);
            Debug.Log("加载国外广告");
        }
    }
}
