/*
 * Offers a revive with a 3-second countdown. A repeating timer ticks every 0.05, shrinking a fill
 * image and lowering the shown digit. At zero, ContinueDie stops the timer, closes the page and
 * lets the player car continue dying. Pressing revive stops the countdown and shows a rewarded ad.
 * If the ad succeeds, the map is rebuilt from the index in the page data, the car and camera are
 * reset and UICountDown is shown. If it fails, the flow falls back to ContinueDie.
 */
using System;
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIResurgence : UIPage
{
    private Button m_ResurgenceBtn;

    private Text m_TimeText;

    private Image m_ScheduleImage;

    private const float m_CountDownTotal = 3f;
    /// <summary>
    /// This counts down from m_CountDownTotal to 0 in steps of m_CountDownInterval, about 60 ticks
    /// in all.
    /// </summary>
    private float m_CountDownCur;

    private const float m_CountDownInterval = 0.05f;
    private int m_CountDownSecond;

    public UIResurgence() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIResurgence";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    public override void Refresh()
    {
        base.Refresh();
    }
    
    public override void Active()
    {
        base.Active();
        // The event system and UI camera are turned on so the revive button can be pressed.
        UIRoot.Instance.EnableEventSystem(true);
        UIRoot.Instance.EnableUICamera(true);
        m_CountDownSecond = (int)m_CountDownTotal;
        m_TimeText.text = m_CountDownSecond.ToString();
        StartCountDown();
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void registerCompents()
    {
        m_ResurgenceBtn = RegistBtnAndClick("ResurgenceBtn", OnResurgenceClick);
        m_TimeText = this.RegistCompent<Text>("Time");
        m_ScheduleImage = this.RegistCompent<Image>("ImageY");
        this.RegistCompent<Text>("ResurgenceBtn/Text").SetText("Resurgence");
    }


    private void StartCountDown()
    {
        TimerMgr.Instance.AddTimerRepeat("UIResurgenceCountDown", m_CountDownInterval, UpdateCountDown);
        // The start value is set after the timer is registered, which is only correct if the first
        // tick does not run inside AddTimerRepeat.
        m_CountDownCur = m_CountDownTotal;
    }

    private void StopCountDown()
    {
        TimerMgr.Instance.Destroy("UIResurgenceCountDown");
    }

    private void UpdateCountDown()
    {
        // Math.Max clamps to 0 so floating-point drift cannot go negative, and the fill ratio
        // stays within 0 to 1.
        m_CountDownCur = Math.Max(0, m_CountDownCur - m_CountDownInterval);
        m_ScheduleImage.fillAmount = m_CountDownCur / m_CountDownTotal;
        if (m_CountDownCur <= 0)
        {
            // Execution continues after ContinueDie, so on that same tick the label is set to 0.
            ContinueDie();
        }

        // Example: at 2.95 the ceiling is 3, so the label stays; once the value reaches about 2 it
        // shows "2".
        var second = (int)Math.Ceiling(m_CountDownCur);
        if (second < m_CountDownSecond)
        {
            m_CountDownSecond = second;
            m_TimeText.text = m_CountDownSecond.ToString();
        }
    }

    private void ContinueDie()
    {
        StopCountDown();
        PageMgr.ClosePage<UIResurgence>();
        CarMgr.GetInstance().PlayerCar.ContinueDie();
    }

    private void OnResurgenceClick(string obj)
    {
        GameInit.g_Init.IsPlay = false;
        // The countdown stops before the ad so the player cannot die while watching.
        StopCountDown();
        ThirdPartMgr.GetInstance().ShowRewardedAd(RewardResut);
    }
    
    private void RewardResut(bool isSuccess)
    {
        if (isSuccess)
        {
            // m_data must be a boxed int holding the map index to rebuild.
            int index = (int) m_data;
            PageMgr.ClosePage<UIResurgence>();
            NewMapRoad.Inst().CreateMap(index);
            CarMgr.GetInstance().ResetPosCar();
            CameraMgr.g_Init.ChangeRunPos();
            PageMgr.ShowPage<UICountDown>();

            if (Tools.StorageTool.GetLocalAreaType() == LocalAreaType.China)
            {
                ThirdPartEventTool.UnitEvent(ThirdPartEventType.resurgence_num_csj);
            }

        }
        else
        {
            Debug.Log("观看领取双倍奖励视频失败");
            // A failed ad ends in the same death path as a countdown timeout.
            ContinueDie();
        }
    }
}
