/*
 * Pop-up tip that slides its background from y 230 to 357 over 0.3 s and closes itself one second
 * after the slide ends. While it shows, TipsMgr.IsPlayTween stays true until HideTips clears it.
 */
using DG.Tweening;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UITips : UIPage
{
    private Text m_ContentText;

    private Transform m_BgGameTrans;

    private const int StartH = 230;
    private const int EndH = 357;

    private Tween m_FinishTween;
    public UITips() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UITips";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        m_BgGameTrans = RegistCompent<Transform>("bg");
        m_ContentText = RegistCompent<Text>("bg/TitleText");
    }

    public override void Refresh()
    {
        base.Refresh();

        // m_data must be a string; the cast throws for any other type.
        m_ContentText.SetText((string) m_data);


        // The tween's getter and setter capture posY, and OnUpdate copies it into the background's
        // local position each frame.
        float posY = StartH;
        TipsMgr.GetInstance().IsPlayTween = true;
        // Killing the old tween first stops two slides from writing the position when a new tip
        // arrives mid-animation.
        if (m_FinishTween != null)
        {
            m_FinishTween.Kill();
        }
        
        m_FinishTween = DOTween.To(() => posY, x => posY = x, EndH, 0.3f)
            .SetEase(Ease.InSine).OnUpdate(() =>
            {
                m_BgGameTrans.localPosition = new Vector3(0, posY, 0);
            }).OnComplete(() =>
            {
               TimerMgr.Instance.AddTimer("DelayHideTips", 1, HideTips);
            });
    }

    private void HideTips()
    {
        TipsMgr.GetInstance().IsPlayTween = false;
        PageMgr.ClosePage<UITips>();
    }

    public override void Active()
    {
        base.Active();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
