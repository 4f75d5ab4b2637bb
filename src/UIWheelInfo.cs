/*
 * Probability page for the spin wheel. Awake registers the close button and title, then clones the
 * "items/item1" template once for each prize in the prize table. Each clone goes under the
 * template's parent and gets a SpinInfoItem that fills and activates it. The rows are built only
 * once, in Awake, so later table changes are not shown.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIWheelInfo : UIPage
{
    private GameObject itemPrefab;
    public UIWheelInfo() : base(UIType.Fixed, UIMode.DoTween, UICollider.None)
    {
        uiPath = "UIPrefab/UIWheelInfo";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        registCompents();
        InitData();
    }

    private void registCompents()
    {
        RegistBtnAndClick("CloseBtn", OnCloseClick);
        itemPrefab = transform.Find("items/item1").gameObject;

        RegistCompent<Text>("TitleLabel").SetText("Lotteryprobability");
    }

    private void InitData()
    {      
        List<PrizeDesc> prizeList = TableMgr.GetInstance().GetPrizeDescList();
        for (int i = 0; i < prizeList.Count; i++)
        {
            // Clones share the template's parent. The template itself is never filled by this
            // loop.
            GameObject item = Object.Instantiate(itemPrefab, itemPrefab.transform.parent);
            SpinInfoItem spinInfoItem = item.AddComponent<SpinInfoItem>();
            spinInfoItem.Init(prizeList[i]);
        }
    }

    private void OnCloseClick(string obj)
    {
        PageMgr.ClosePage<UIWheelInfo>();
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
