/*
 * Fixed in-run page that routes screen touches to the car. Active hands CarMgr's down and up
 * handlers to TouchTool with null as the first handler, and Hide clears all three. Touch input
 * therefore reaches the car only while this page is active.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFight : UIPage {
    Image bgImg;
    public UIFight(): base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIFight";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        bgImg = this.RegistCompent<Image>("bg");
    }
    void OnUp(GameObject go)
    {
        CarMgr.GetInstance().OnUp();
    }
    void OnDown(GameObject go)
    {
        CarMgr.GetInstance().OnDown();
    }
    public override void Refresh()
    {
        base.Refresh();
    }
    public override void Active()
    {
        base.Active();
        TouchTool.GetInstance().SetDelegete(null, CarMgr.GetInstance().OnDown, CarMgr.GetInstance().OnUp);

    }
    public override void Hide()
    {
        base.Hide();
        TouchTool.GetInstance().SetDelegete(null, null, null);
    }
}
