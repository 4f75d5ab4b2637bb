using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The icon that follows the pointer while a garage car is dragged, and what the drop does: on
/// another slot or its car icon, that slot merges, moves or swaps (CarItem.OnDragEndHit); on the
/// trash, the sell page opens; anywhere else the car stays where it was.
/// </summary>
public class CarItemDrag
{
    /// <summary>
    /// What the tutorial's drag step lifts above its overlay besides the two slots: the drag icon.
    /// </summary>
    public static List<GameObject> AllListGame = new List<GameObject>();

    private const string TrashName = "btnTrash";

    private readonly Vector3 m_LevelUpPunch = new Vector3(0.2f, 0.2f, 0.2f);
    private const float LevelUpTime = 0.3f;

    private RectTransform m_DragIcon;
    private Image m_DragImage;
    private MergeCarMgr.GetGunItemByGameObject m_GetItem;
    private MergeCarMgr.DragEndCallBack m_DragEndCallBack;

    public CarItemDrag(RectTransform dragIcon, MergeCarMgr.GetGunItemByGameObject getItem, MergeCarMgr.DragEndCallBack cb)
    {
        m_DragIcon = dragIcon;
        m_DragImage = dragIcon.GetComponent<Image>();
        // The icon sits under the pointer, so it must not catch the drop's raycast.
        m_DragImage.raycastTarget = false;
        m_DragIcon.gameObject.SetActive(false);
        m_GetItem = getItem;
        m_DragEndCallBack = cb;
        AllListGame = new List<GameObject> { m_DragIcon.gameObject };
    }

    public void OnBeginDrag(CarItem item, Vector3 pos)
    {
        m_DragImage.sprite = ResourceMgr.LoadSprite("UIAtlas/Cars/" + item.m_CarDesc.icon);
        m_DragIcon.position = pos;
        m_DragIcon.SetAsLastSibling();
        m_DragIcon.gameObject.SetActive(true);
    }

    public void OnDrag(CarItem item, PointerEventData eventData)
    {
        m_DragIcon.position = eventData.position;
    }

    public void OnEndDrag(CarItem item, PointerEventData eventData)
    {
        m_DragIcon.gameObject.SetActive(false);
        GameObject go = eventData.pointerCurrentRaycast.gameObject;
        if (go == null)
        {
            return;
        }
        CarItem target = m_GetItem(go);
        if (target != null && target != item)
        {
            target.OnDragEndHit(item, m_DragEndCallBack);
        }
        else if (go.name == TrashName)
        {
            PageMgr.ShowPage<UIRecycle>(item);
        }
    }

    /// <summary>
    /// The merge: the slot pulses, then onEnd adds one level. The slot takes no drag or drop
    /// meanwhile.
    /// </summary>
    public void PlayLevelUpAni(CarItem target, int level, RectTransform rect, Action<int> onEnd)
    {
        target.IsMergeing = true;
        rect.DOPunchScale(m_LevelUpPunch, LevelUpTime, 5, 1).OnComplete(() =>
        {
            target.IsMergeing = false;
            onEnd(1);
        });
    }
}
