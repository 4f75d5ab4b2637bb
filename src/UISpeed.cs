/*
 * Page where the player buys speed-up time with diamonds or a rewarded ad. Each grant adds
 * GameDefine.SpeedUpTime through ChangeSpeedUp and then redraws. A slider and a text show the
 * remaining Global.gPlayerData.SpeedUpTime against a full bar of twelve grants. A repeating
 * one-second timer keyed "speedTimeKey" redraws them until the time reaches zero or the page
 * hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpeed : UIPage
{
    private Button m_CloseBtn;
    private Button m_DiamondBtn;
    private Button m_VideoBtn;
    private Text m_DiamondText;
    private int m_BuySpeedDiamond;  //钻石加速价格

    private Slider m_Slider;
    private float m_MaxSpeedTime;
    /// <summary>
    /// Number of grants that fill the slider.
    /// </summary>
    public const int bucketCount = 12;

    private Text m_TimeText;  //倒计时

    public UISpeed() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UISpeed";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // Example: if SpeedUpTime were 300, the full bar would be 3600 seconds.
        m_MaxSpeedTime = GameDefine.SpeedUpTime * bucketCount;
        m_BuySpeedDiamond = GameDefine.BuySpeedDiamond;
        registCompents();
    }

    private void registCompents()
    {
        m_CloseBtn = RegistBtnAndClick("ClosBtn", OnCloseClick);
        m_DiamondBtn = RegistBtnAndClick("DiamondBtn", OnDiamondClick);
        m_VideoBtn = RegistBtnAndClick("VideoBtn", OnVideoClick);
        m_DiamondText = RegistCompent<Text>("DiamondBtn/DiamondText");
        m_DiamondText.text = m_BuySpeedDiamond.ToString();

        ExtendTool.SetText(RegistCompent<Text>("TitleDescText"), "getSpeedUpTime");
        ExtendTool.SetText(RegistCompent<Text>("SpeedText"), "SpeedUp2");
        ExtendTool.SetText(RegistCompent<Text>("desc_text"), "speedUpDesc");

        m_TimeText = RegistCompent<Text>("Slider/Text");
        m_Slider = RegistCompent<Slider>("Slider");

        ExtendTool.SetText(RegistCompent<Text>("TitleText"), "speed");
        ExtendTool.SetText(RegistCompent<Text>("DiamondBtn/txt1"), "speed1", GameDefine.SpeedUpTime.ToString());
        ExtendTool.SetText(RegistCompent<Text>("VideoBtn/txt1"), "mianfei");
    }

    private void OnVideoClick(string obj)
    {
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }


    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            UpdateReward();
            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.free_speed_up_csj);
            }
        }
        else
        {
            Debug.Log("观看免费领取加速视频失败");
        }
    }

    private void UpdateReward()
    {
        // Grants from both the diamond and the video paths meet here.
        Global.gPlayerData.ChangeSpeedUp((int)GameDefine.SpeedUpTime);
        RefreshTime();

    }

    private void OnDiamondClick(string obj)
    {
        // Diamonds are consumed only when JudgeDiamondIsFull passes; otherwise a tip is shown.
        bool isEnough = Global.gPlayerData.JudgeDiamondIsFull(m_BuySpeedDiamond);
        if (isEnough)
        {
            Global.gPlayerData.ConsumeDiamond(m_BuySpeedDiamond);
            UpdateReward();
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.diamond_speedup);
        }
        else
        {
            TipsMgr.GetInstance().ShowTips("DiamondUnEnoug");
        }
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    private void RefreshTime()
    {
        m_TimeText.text = Util.ChageSecondsToMinutes((int)Global.gPlayerData.SpeedUpTime);
        if (Global.gPlayerData.SpeedUpTime > 0)
        {
            // The slider shows remaining time as a fraction of twelve grants.
            m_Slider.value = Global.gPlayerData.SpeedUpTime / m_MaxSpeedTime;
            // This page never lowers SpeedUpTime; UpdateTime only reads it each second.
            TimerMgr.Instance.AddTimerRepeat("speedTimeKey", 1f, UpdateTime);
        }
        else
        {
            m_Slider.value = 0;
        }
    }

    private void UpdateTime()
    {
        m_TimeText.text = Util.ChageSecondsToMinutes((int)Global.gPlayerData.SpeedUpTime);
        m_Slider.value = Global.gPlayerData.SpeedUpTime / m_MaxSpeedTime;

        // Once nothing remains, the text is pinned to zero and the timer is removed.
        if (Global.gPlayerData.SpeedUpTime <= 0)
        {
            m_TimeText.text = Util.ChageSecondsToMinutes(0);
            TimerMgr.Instance.Destroy("speedTimeKey");
        }
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UISpeed>();
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshTime();
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
        // The timer is stopped on hide, so the hidden page is not updated.
        TimerMgr.Instance.Destroy("speedTimeKey");
    }
}
/// <summary>
/// Holds a multiplier and a duration. Add replaces the multiplier but adds to the duration: (2, 60)
/// followed by Add(3, 30) gives mult 3 and duration 90. Reset returns to 1 and 0.
/// </summary>
[System.Serializable]
public class SpeedUp
{
    public float durationTime;
    public int mult = 1;  

    public SpeedUp(int mult, int durationTime)
    {
        this.mult = mult;
        this.durationTime = durationTime;
    }


    public void Add(int mult, int durationTime)
    {
        this.mult = mult;
        this.durationTime += durationTime;
    }

    public void Reset()
    {
        this.mult = 1;
        this.durationTime = 0;
    }
}
