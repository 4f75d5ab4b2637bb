/*
 * End-of-run page that shows a win or loss and pays the diamond reward. m_data must be a bool
 * success flag, which Refresh, Active and the back button read. On a win, Refresh raises the map
 * level up to GameDefine.RoadMax and reports it. Either button then adds diamonds and plays the
 * money effect, and the page returns to the main page and rebuilds the map only once that effect
 * reports completion. On a loss, the back button returns at once.
 */
using Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEndFight : UIPage
{
    private Text m_TitleText;
    private Button m_BackBtn;
    private Text m_LevelText;
    private Text m_MoneyText;
    private Text m_RewardText;
    private Text m_DoubleText;
    private Image m_RewardImg;
    private Button m_VideoBtn;//观看视频广告
    /// <summary>
    /// Diamond reward for the current map, read in Refresh and used as the base for both payouts.
    /// </summary>
    decimal curMoney = 0;
    public UIEndFight() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/EndFight";
        topmode = UITopMode.AddTop;
    }
    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }
    void registerCompents()
    {
        m_TitleText = this.RegistCompent<Text>("TitleText");
        m_LevelText = this.RegistCompent<Text>("LevelText");
        m_MoneyText = this.RegistCompent<Text>("MoneyText");

        m_RewardText = this.RegistCompent<Text>("Group_V/RewardBtn/Text");
        m_DoubleText = this.RegistCompent<Text>("Group_V/DoubleBtn/Text");
        m_DoubleText.SetText("threeReceive");

        Text m_DescText = this.RegistCompent<Text>("Desc");
        m_DescText.SetText("CarGood");

        m_RewardImg = this.RegistCompent<Image>("bg (1)");
        m_BackBtn = RegistBtnAndClick("Group_V/RewardBtn", OnBackClick);
        m_VideoBtn = RegistBtnAndClick("Group_V/DoubleBtn", OnVideoBtnClick);
    }
    /// <summary>
    /// 观看视频双倍领取
    /// </summary>
    void OnVideoBtnClick(string obj)
    {
        // Both buttons stay locked while the ad plays and unlock only if it fails. On success they
        // stay locked until the next Active.
        InteractableButton(false);
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }
    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitWatchVideoWinCSJ();
            }
            GameInit.g_Init.IsPlay = false;
            // The payout is the reward times the configured video multiplier. For a reward of 50
            // and a multiplier of 3, the player gets 150 diamonds. decimal.ToInt32 drops any
            // fraction of the reward first.
            int videoCnt = Util.Str2Int(TableMgr.GetInstance().GetConfDesc(Excel_Conf.end_video_num).Value);
            Global.gPlayerData.ChangeDiamond(decimal.ToInt32(curMoney) * videoCnt);

            // The page closes when this effect raises MoneyEffectPlayComplete, not here.
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
        }
        else
        {
            InteractableButton(true);
            Debug.Log("观看领取双倍奖励视频失败");
        }
    }
    void CloseBeForFun()
    {
        PageMgr.ShowPage<UIGameMain>();
        showUIAppraise();
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        // The page closes after a 0.2 s delay, in a coroutine run on LoadingMgr.Inst.
        LoadingMgr.Inst.StartCoroutine(DelayTimeClose());
    }
    IEnumerator DelayTimeClose()
    {
        yield return new WaitForSeconds(0.2f);
        PageMgr.ClosePage<UIEndFight>();
    }
    private void OnBackClick(string obj)
    {
        InteractableButton(false);
        GameInit.g_Init.IsPlay = false;
        CameraMgr.g_Init.ChangeCameraPosAndRotation();
        // m_data is cast without a check, so the page must be opened with a bool.
        bool isSuccess = (bool)m_data;
        if (isSuccess)
        {
            Global.gPlayerData.ChangeDiamond(decimal.ToInt32(curMoney));
            MoneyEffectMgr.GetInstance().ShowMoneyEffect(GetCurrency().DiamondTrans.position, MoneyType.Diamond);
        }
        else
        {
            CloseBeForFun();
        }
    }
    void showUIAppraise()
    {
        if (Global.gPlayerData.isAppraise)
        {
            return;
        }
        PageMgr.ShowPage<UIAppraise>();
    }
    public override void Refresh()
    {
        base.Refresh();
        PageMgr.ClosePage<UIProgress>();
        bool isSuccess = (bool)m_data;
     
        m_LevelText.SetText("Level", Global.gPlayerData.iMapLevel.ToString());
        curMoney = NewMapRoad.Inst().GetCurMaplRewardDiamonds();

        m_RewardText.SetText("GetReward");
        m_MoneyText.gameObject.SetActive(true);
        m_RewardImg.gameObject.SetActive(true);
        if (isSuccess)
        {
            m_TitleText.SetText("ChallengeSucceed");
            m_VideoBtn.gameObject.SetActive(true);
            // On a win the level rises by one, capped at RoadMax. At the cap it is simply set to
            // RoadMax again.
            int levelMax = GameDefine.RoadMax;
            if (Global.gPlayerData.iMapLevel < levelMax)
            {
                Global.gPlayerData.iMapLevel++;
            }
            else
            {
                Global.gPlayerData.iMapLevel = levelMax;
            }
            // The level changes inside Refresh, so each further Refresh after a win raises it
            // again.
            EventManager.Trigger(EventEnum.ChangeLevel);
            GameCenterManager.GetInstance().ReportScore("drift_hero", Global.gPlayerData.iMapLevel);
        }
        else
        {
            m_RewardText.SetText("BackMainUI");
            m_MoneyText.gameObject.SetActive(false);
            m_RewardImg.gameObject.SetActive(false);
            m_VideoBtn.gameObject.SetActive(false);
            m_TitleText.SetText("ChallengeFail");
        }
        // The amount is formatted even on a loss, when its text is hidden. It is then prefixed
        // with "x ".
        ExtendTool.FormatCoin(m_MoneyText, curMoney);
        m_MoneyText.text = "x " + m_MoneyText.text;
    }

    public override void Active()
    {
        base.Active();
        bool isSuccess = (bool)m_data;
        if (!isSuccess)
        {
            // On a loss, input and the UI camera are turned back on here. On a win they are left
            // as they are.
            UIRoot.Instance.EnableEventSystem(true);
            UIRoot.Instance.EnableUICamera(true);
        }

        // The listener is added on each Active and removed at the end of the frame after Hide.
        EventManager.Add(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);

        InteractableButton(true);
    }

    void MoneyEffectPlayComplete()
    {
        CloseBeForFun();
    }

    public override void Hide()
    {
        base.Hide();

        LoadingMgr.Inst.StartCoroutine(DelayRemoveEvent());
    }
    IEnumerator DelayRemoveEvent()
    {
        yield return new WaitForEndOfFrame();
        EventManager.Remove(EventEnum.MoneyEffectPlayComplete, MoneyEffectPlayComplete);
    }

    void InteractableButton(bool isInter)
    {
        m_BackBtn.interactable = isInter;
        m_VideoBtn.interactable = isInter;
    }
}
