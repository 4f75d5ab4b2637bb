/*
 * Tutorial page that shows turn hints and fades in a play button 5 timer units after it wakes.
 * Pressing play opens the fog in the map's sky color, closes this page and shows the countdown
 * page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGuideFight : UIPage
{
    public UIGuideFight() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIGuideFight";
    }

    Button m_FightBtn;
    Text m_FightText;
    Image m_FightImage;
    Color m_Color;

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        // White at zero alpha, shared by the button image and its label so both fade in together.
        m_Color = new Color(1, 1, 1, 0);
        m_FightBtn = RegistBtnAndClick("FightButton", OnFightBtn);
        // The button can't be clicked until the fade-in completes.
        m_FightBtn.interactable = false;
        m_FightImage = RegistCompent<Image>("FightButton");
        m_FightImage.color = m_Color;
        RegistCompent<Text>("XinShouZhiDao/Text").SetText("TrunRight");
        RegistCompent<Text>("XinShouZhiDao/Text1").SetText("TrunLeft");

        m_FightText = RegistCompent<Text>("FightButton/Text");
        m_FightText.SetText("play");
        m_FightText.color = m_Color;

        TimerMgr.Instance.AddTimer("UIGuideFight", 5, DelayShowFightBtn);
    }

    private void DelayShowFightBtn()
    {
        float number = 0;
        // Tweens a local float from 0 to 1 over 0.5 and copies it into the shared alpha on each
        // update. Only OnComplete makes the button clickable again.
        Tween tween = DOTween.To(() => { return number; }, x => { number = x; }, 1, 0.5f);
        tween.SetEase(Ease.InSine);
        tween.OnUpdate(delegate ()
        {
            m_Color.a = number;
            m_FightImage.color = m_Color;
            m_FightText.color = m_Color;
        });

        tween.OnComplete(delegate ()
        {
            m_FightBtn.interactable = true;
        });
    }


    private void OnFightBtn(string obj)
    {
        FogMgr.GetInstance().OpenFog(NewMapRoad.Inst().skyColor());
        PageMgr.ClosePage<UIGuideFight>();
        PageMgr.ShowPage<UICountDown>();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    public override void Active()
    {
        base.Active();
        // Turns the UI event system on whenever this page becomes active.
        UIRoot.Instance.EnableEventSystem(true);
    }

    public override void Hide()
    {
        base.Hide();
    }
}
