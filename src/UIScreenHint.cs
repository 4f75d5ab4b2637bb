/*
 * Shows a short hint: the page data string "icon,text" sets a sprite from UIAtlas/Common and a
 * text key. Each activation plays the "UI_ShouYi" animation and closes the page after 3 through
 * the "DelayHide" timer.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIScreenHint : UIPage
{
    private Text m_DescText;
    
    private Image m_Icon;

    private Animator m_Animator;
    
    public UIScreenHint() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIScreenHint";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        m_DescText = this.RegistCompent<Text>("Text");
        m_Icon = this.RegistCompent<Image>("UI");
        // The Animator is taken from the page's root object, not from a child.
        m_Animator = go.GetComponent<Animator>();
    }

    public override void Refresh()
    {
        base.Refresh();
        String str = (string)m_data;
        // Example: "coin,GetMoney" loads icon "coin" and sets text key "GetMoney". Fewer than two
        // parts makes spilts[1] throw.
        string[] spilts = Util.Str2StringArray(str, ',');
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + spilts[0]);
        m_DescText.SetText(spilts[1]);
        
    }
    
    public override void Active()
    {
        base.Active();
        // Every activation schedules the close under the same key, "DelayHide".
        TimerMgr.Instance.AddTimer("DelayHide", 3, () =>
        {
            PageMgr.ClosePage<UIScreenHint>();
        });
        m_Animator.Play("UI_ShouYi");
    }

    public override void Hide()
    {
        base.Hide();
    }
}
