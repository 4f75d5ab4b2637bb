/*
 * Spin-wheel page with six prize segments, paid for with diamonds or with a rewarded ad that uses
 * a free spin. Awake must call registCompents before InitData, because InitData fills the SpinItem
 * list that registCompents builds. setRewardData must follow InitData, because it sums the
 * prizeList that InitData loads. StartDraw picks a prize by weight, tweens the wheel to it and
 * opens UISpinReward, and m_IsComplete blocks the spin, ad and close buttons while the tween runs.
 * JudgeRemainTimes and the "SpinFreeTimeKey" timer show the free-spin count and recovery time, and
 * Hide stops that timer.
 */
using Game;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;

public class UIWheelsurf : UIPage
{
    private int maxLuckDrawNum = 3;
    private Text m_DiamondText;
    private Image m_SpinBase02Image;

    private Button m_VideoButton;
    private Button m_DiamondButton;
    private Text m_TimeText;
    private Text m_NextFreeGetRewardTimeText;
    /// <summary>
    /// Holds exactly six entries, item01 to item06. InitData indexes it by prize, so the prize
    /// table must have at most six rows.
    /// </summary>
    private List<SpinItem> m_SpinItemList = new List<SpinItem>();
    private List<PrizeDesc> prizeList;
    /// <summary>
    /// Sum of all prize weights; the draw range is [0, totalWeight).
    /// </summary>
    private int totalWeight;
    private int curLuckDrawNum;
    /// <summary>
    /// True while no spin animation runs. StartDraw sets it false, and the tween's completion and
    /// Active set it true again.
    /// </summary>
    private bool m_IsComplete;
    //是否显示屏幕提示
    private bool m_IsShowUIScreenHint;
    /// <summary>
    /// 1-based index into prizeList of the last drawn prize. Hide also uses it to pick the hint
    /// row.
    /// </summary>
    private int rewardId;

    public UIWheelsurf() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIWheelsurf";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
        InitData();
        setRewardData();
        // SpinTimeComplete re-runs JudgeRemainTimes so the free-spin display updates when that
        // event fires.
        EventManager.Add(EventEnum.SpinTimeComplete, SpinTimeComplete);
    }

    private void SpinTimeComplete()
    {
        JudgeRemainTimes();
    }
    private void setRewardData()
    {
        // Reset before summing. For example, weights 10, 20, 30 and 40 give totalWeight 100.
        totalWeight = 0;
        for (int i = 0; i < prizeList.Count; i++)
        {
            totalWeight += prizeList[i].weight;
        }
    }
    private void InitData()
    {
        prizeList = TableMgr.GetInstance().GetPrizeDescList();
        for (int i = 0; i < prizeList.Count; i++)
        {
            PrizeDesc prizeDesc = prizeList[i];
            m_SpinItemList[i].Refresh(prizeDesc);
        }

        // The cost is parsed from config only for display here. OnDiamondClick parses it again at
        // click time.
        int price = int.Parse(TableMgr.GetInstance().GetConfDesc("wheelsurfCost").Value);
        m_DiamondText.text = price.ToString();
    }

    private void registCompents()
    {
        RegistCompent<Text>("TitleLabel").SetText("freespin_title");
        RegistCompent<Text>("Button2/txt").SetText("mianfei");
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        RegistBtnAndClick("infoBtn", OninfoBtnClick);
        m_DiamondButton = RegistBtnAndClick("Button1", OnDiamondClick);
        m_VideoButton = RegistBtnAndClick("Button2", OnVideoClick);
        m_TimeText = RegistCompent<Text>("num");
        m_DiamondText = RegistCompent<Text>("Button1/txt");
        m_NextFreeGetRewardTimeText = RegistCompent<Text>("time");
        m_SpinBase02Image = RegistCompent<Image>("spinbase01/spinbase02");
        // The wheel starts unrotated, and Active resets it again on each show.
        m_SpinBase02Image.transform.localRotation = Quaternion.identity;
        // The segment children must be named item01 through item06.
        for (int i = 1; i <= 6; i++)
        {
            GameObject itemObj = RegistCompent<RectTransform>("spinbase01/spinbase02/item0" + i).gameObject;
            m_SpinItemList.Add(new SpinItem(itemObj));
        }

    }

    private void OnDiamondClick(string obj)
    {
        // Clicks are ignored while the wheel is spinning.
        if (!m_IsComplete)
        {
            return;
        }
        int price = int.Parse(TableMgr.GetInstance().GetConfDesc("wheelsurfCost").Value);
        bool isEnough = Global.gPlayerData.JudgeDiamondIsFull(price);
        if (isEnough)
        {
            // Diamonds are taken before the draw because StartDraw has no cost check of its own.
            Global.gPlayerData.ConsumeDiamond(price);
            StartDraw();
            ThirdPartEventTool.UnitEvent(ThirdPartEventType.diamond_wheel);
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    private void OnVideoClick(string obj)
    {
        if (!m_IsComplete)
        {
            return;
        }
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }

    private void RewardResut(bool isSuccess)
    {
        //真奖励
        if (isSuccess)
        {
            // A successful ad spends one free spin and stamps LastOffLineTime with the current
            // time.
            Global.gPlayerData.SpinRewardNum--;
            EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
            if (StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_wheel_csj);
            }
            Global.gPlayerData.LastOffLineTime = DateTime.Now;
            // The recovery countdown is set to the full interval only when it has run out, so
            // watching further ads does not restart it.
            if (Global.gPlayerData.SpinFreeTime <= 0)
            {
                Global.gPlayerData.SpinFreeTime = GameDefine.SPIN_MaxIntervalTimes;
            }
            StartDraw();
            JudgeRemainTimes();
            SendReportTurnTableLastTime();
        }
        else
        {
            Debug.Log("观看免费领取加速视频失败");
        }
    }

    private void SendReportTurnTableLastTime()
    {
        // Spins used equal SPIN_MaxTimes minus the spins left, and each one takes one interval to
        // come back. For example, max 5, 2 left and interval 600 report 3 × 600 = 1800 seconds.
        int turnTableLastTimes = GameDefine.SPIN_MaxTimes - Global.gPlayerData.SpinRewardNum;
        if (turnTableLastTimes > 0)
        {
            int wheelLeftSeconds = turnTableLastTimes * GameDefine.SPIN_MaxIntervalTimes;
            ThirdPartNotifacation.ReportTurnTableLastTime(wheelLeftSeconds, PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._arrayItem));
        }
    }

    private void JudgeRemainTimes()
    {
        // The ad button is enabled only while free spins remain.
        m_VideoButton.interactable = Global.gPlayerData.SpinRewardNum > 0;
        m_TimeText.SetText("FreeNums", Global.gPlayerData.SpinRewardNum);
        // The countdown ticks only while recovery time remains and spins are below the cap.
        // Otherwise the full interval is shown as a fixed value.
        if (Global.gPlayerData.SpinFreeTime > 0 && Global.gPlayerData.SpinRewardNum < GameDefine.SPIN_MaxTimes)
        {
            m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes((int)Global.gPlayerData.SpinFreeTime));
            // Destroying any existing timer first keeps exactly one 1-second ticker, however often
            // this method runs.
            if (TimerMgr.Instance.IsRunning("SpinFreeTimeKey"))
            {
                TimerMgr.Instance.Destroy("SpinFreeTimeKey");
            }
            TimerMgr.Instance.AddTimerRepeat("SpinFreeTimeKey", 1, UpdateTime);
        }
        else
        {
            m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes(GameDefine.SPIN_MaxIntervalTimes));
        }
    }

    private void UpdateTime()
    {
        // Only reads SpinFreeTime, and stops its own timer once the value reaches zero.
        m_NextFreeGetRewardTimeText.SetText("RecoverTime", Util.ChageSecondsbyMinutes((int)Global.gPlayerData.SpinFreeTime));
        if (Global.gPlayerData.SpinFreeTime <= 0)
        {
            TimerMgr.Instance.Destroy("SpinFreeTimeKey");
        }
    }

    private void StartDraw()
    {
        System.Random random = new System.Random();
        // Cumulative-weight walk: a roll in [0, totalWeight) falls into the band of exactly one
        // prize. With weights 10, 20, 30, 40 and a roll of 35, the running sums are 10, 30 and 60,
        // so rewardId is 3. If every weight is 0, no prize matches and rewardId keeps its previous
        // value.
        int randomNumber = random.Next(0, totalWeight);
        int prizeCount = prizeList.Count;
        int weightSum = 0;
        for (int i = 0; i < prizeCount; i++)
        {
            PrizeDesc item = prizeList[i];
            weightSum += item.weight;
            if (randomNumber < weightSum)
            {
                rewardId = i + 1;
                break;
            }
        }
        Debug.Log("获得的奖励ID" + rewardId);
        float sum_stop_time = 0.5f;
        int add_round_num = 3;
        // Six prizes give 60-degree segments. onesAngle / 360 is integer division and is 0 for two
        // or more prizes, so the duration is 0.5 × 3 = 1.5 s.
        int onesAngle = 360 / prizeCount;
        float between_duration = sum_stop_time * (add_round_num + onesAngle / 360);
        // The extra 12 segments add two full turns when there are six segments. For example,
        // rewardId 3 gives (3 + 11) × 60 = 840°, which OnUpdate wraps to 120°.
        float targetAngle = (rewardId + 12 - 1) * onesAngle;

        // angle starts at 0 on every draw and the rotation is set absolutely, so the final pose
        // depends only on rewardId.
        float angle = 0;
        m_IsComplete = false;

        DOTween.To(() => angle, x => angle = x, targetAngle, between_duration)
            .SetEase(Ease.InOutSine).OnUpdate(() =>
            {
            m_SpinBase02Image.transform.rotation = Quaternion.Euler(0, 0, angle % 360);
            }).OnComplete(() =>
            {
                SoundMgr.GetInstance().Play2DSound(AudioType.GetAward);
                // This flag makes Hide show the screen hint for this prize when the page closes.
                m_IsShowUIScreenHint = true;
                PageMgr.ShowPage<UISpinReward>(rewardId);
                m_IsComplete = true;
            });
    }

    private void OnCloseClick(string obj)
    {
        // The page cannot close mid-spin.
        if (!m_IsComplete)
            return;
        PageMgr.ClosePage<UIWheelsurf>();
    }

    private void OninfoBtnClick(string obj)
    {
        PageMgr.ShowPage<UIWheelInfo>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        m_IsShowUIScreenHint = false;
        // Cache refresh on the main screen is paused while this page is active, and Hide turns it
        // back on.
        UIGameMain.Instance.IsCanRefreshCacheData = false;
        m_IsComplete = true;
        m_SpinBase02Image.transform.localRotation = Quaternion.identity;
        JudgeRemainTimes();
    }

    public override void Hide()
    {
        base.Hide();
        UIGameMain.Instance.IsCanRefreshCacheData = true;
        if (m_IsShowUIScreenHint)
        {
            // HintDesc rows are indexed by rewardId - 1, so the hint table must follow the prize
            // table's order.
            HintDesc hintDesc = TableMgr.GetInstance().GetHintDescList()[(rewardId - 1)];
            string param = hintDesc.icon + "," + hintDesc.text;
            PageMgr.ShowPage<UIScreenHint>(param);
            m_IsShowUIScreenHint = false;
        }
        // Stops the countdown timer so it no longer updates this page's text.
        if (TimerMgr.Instance.IsRunning("SpinFreeTimeKey"))
        {
            TimerMgr.Instance.Destroy("SpinFreeTimeKey");
        }
    }
}
