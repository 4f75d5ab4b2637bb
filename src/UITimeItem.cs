/*
 * Time-warp page, loaded from its prefab path as a fixed page that opens with a tween. When the
 * page object wakes, it sets the title and registers the ListView child's UITimeItemListView,
 * which holds the offers. The close button closes the page through PageMgr.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITimeItem : UIPage
{
    private Button m_CloseBtn;

    public UITimeItem() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UITimeItem";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registerCompents();
    }

    private void registerCompents()
    {
        m_CloseBtn = RegistBtnAndClick("CloseBtn", OnCloseClick);

        RegistCompent<Text>("TitleLabel").SetText("Time_Warp");
        RegistCompent<UITimeItemListView>("ListView");
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UITimeItem>();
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
