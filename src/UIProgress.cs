/*
 * Shows a percentage text that a repeating timer ("ProgressKey", every 0.1) updates. Until CarMgr
 * reports FinishState it mirrors getcurProgress and remembers that value. After that, each tick
 * adds 1 to the remembered value, capped at 100. Hide destroys the timer.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIProgress : UIPage
{
    private Text m_ProgressText;
    
    private int addProgress;

    private double lastProgress;

    public UIProgress() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Progress";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        m_ProgressText = this.RegistCompent<Text>("ProgressText");
    }

    public override void Refresh()
    {
        base.Refresh();
        m_ProgressText.text = string.Empty;
        // Every Refresh starts the timer under the same key, and the text is cleared until the
        // first tick.
        TimerMgr.Instance.AddTimerRepeat("ProgressKey", 0.1f, UpdateTime);
        
    }

    /// <summary>
    /// 更新进度
    /// </summary>
    private void UpdateTime()
    {
        if (CarMgr.GetInstance().FinishState)
        {
            addProgress++;
            // Example: last progress 96 shows 97, 98, 99, 100 on the next four ticks and then
            // stays at 100.
            m_ProgressText.text = Math.Min(100, lastProgress + addProgress) + "%";
            
        }
        else
        {
            // Resetting here restarts the run-up from the latest real progress whenever the finish
            // state drops.
            addProgress = 0;
            lastProgress = CarMgr.GetInstance().getcurProgress();
            m_ProgressText.text = lastProgress + "%";
        }
    }

    public override void Hide()
    {
        base.Hide();
        TimerMgr.Instance.Destroy("ProgressKey");
    }
}
