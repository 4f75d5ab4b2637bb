/*
 * Shows the car shop as a vertical scroll list of ShopItem cells, sized once in Awake from the
 * number of car description rows. While enabled, the view redraws on RefreshShopCarList and on
 * RefreshOwnMoneyText. Both handlers are added in OnEnable and removed in OnDisable, so a disabled
 * view gets no events.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShopCarListView : MonoBehaviour
{
    private VerticalScrollMove _UiList;
    // Use this for initialization
    void Awake()
    {
        _UiList = transform.Find("ScrollView").GetComponent<VerticalScrollMove>();
        int count = Game.TableMgr.GetInstance().GetCarDescList().Count;
        // The row count is fixed here; rows added to the table later are not reflected.
        _UiList.InitListData<ShopItem>(count);
    }

    /// <summary>
    /// 刷新列表的事件
    /// </summary>
    private void RefreshShopCarList()
    {
        refresh();
    }

    private void OnEnable()
    {
        refresh();
        EventManager.Add(EventEnum.RefreshShopCarList, RefreshShopCarList);
        // Any money change redraws the list.
        EventManager.Add<decimal, decimal>(EventEnum.RefreshOwnMoneyText, RefreshOwnMoneyText);
    }

    private void RefreshOwnMoneyText(decimal arg1, decimal arg2)
    {
        // Both money arguments are ignored; every change just redraws all cells.
        refresh();
    }

    private void OnDisable()
    {
        EventManager.Remove(EventEnum.RefreshShopCarList, RefreshShopCarList);
        EventManager.Remove<decimal, decimal>(EventEnum.RefreshOwnMoneyText, RefreshOwnMoneyText);
    }

    void refresh()
    {
        if (_UiList != null)
        {
            _UiList.Refresh();
        }
    }

    void Start()
    {

    }
    void Update()
    {

    }
}
