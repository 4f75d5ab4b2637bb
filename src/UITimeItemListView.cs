/*
 * Builds the scroll list of TimeItem cells once in Awake, sized to the boost price table's row
 * count. It calls Refresh on the list each time the object is enabled.
 */
using DG.Tweening;
using Game;
using System;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UITimeItemListView : MonoBehaviour
{
    protected VerticalScrollMove _UiList;

    private void Awake()
    {
        _UiList = transform.Find("ScrollView").GetComponent<VerticalScrollMove>();
        _UiList.InitListData<TimeItem>(TableMgr.GetInstance().GetBoostPriceDescList().Count);
    }

    private void Start()
    {
        
    }

    private void OnEnable()
    {
        _UiList.Refresh();
    }
}
