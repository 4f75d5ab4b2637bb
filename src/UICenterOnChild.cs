/*
 * Pages are rebuilt from the children on every call, so showing or hiding a child shifts the
 * indices; page changes jump at once, with no animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal scroll view one item at a time: a drag moves one page in its direction and
/// centres that item. The pages are the visible items under Viewport/Content.
/// </summary>
public class UICenterOnChild : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Action startCallback;
    public Action dragEndCallback;

    private int m_CurrentPageIndex;

    void Start()
    {
        if (startCallback != null)
        {
            startCallback();
        }
    }

    private List<Transform> GetPages()
    {
        List<Transform> pages = new List<Transform>();
        foreach (Transform child in transform.Find("Viewport/Content"))
        {
            // An active child with no Graphic component is not counted as a page.
            if (child.gameObject.activeSelf && child.GetComponents<Graphic>().Length > 0)
            {
                pages.Add(child);
            }
        }
        return pages;
    }

    public void SetCurrentPageIndex(int index)
    {
        List<Transform> pages = GetPages();
        m_CurrentPageIndex = Mathf.Clamp(index, 0, pages.Count - 1);
        RectTransform content = transform.Find("Viewport/Content") as RectTransform;
        // Content's x becomes minus the page's local x: a page at x = 600 puts Content at -600,
        // and its y is kept.
        content.anchoredPosition = new Vector2(-pages[m_CurrentPageIndex].localPosition.x, content.anchoredPosition.y);
    }

    public int GetCurrentPageIndex()
    {
        return m_CurrentPageIndex;
    }

    public Transform GetCenterChild()
    {
        List<Transform> pages = GetPages();
        return pages.Count > 0 ? pages[m_CurrentPageIndex] : null;
    }

    /// <summary>
    /// Unity's EventSystem sends end-drag events only to an object that handles drag, so this empty
    /// handler is what lets OnEndDrag run.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float move = eventData.position.x - eventData.pressPosition.x;
        if (move != 0)
        {
            // A leftward swipe of any length goes to the next page and a rightward one to the
            // previous; the clamp keeps the index at either end.
            SetCurrentPageIndex(m_CurrentPageIndex + (move < 0 ? 1 : -1));
        }
        if (dragEndCallback != null)
        {
            dragEndCallback();
        }
    }
}
