/*
 * Defines a UI page built on a prefab root. Awake binds the root GameObject and Transform, and it
 * must run before any other member, because each of them reads transform. Active then plays an
 * optional pop-in scale and, for AddTop pages, shows the currency bar, and Hide hides that bar
 * again. Subclasses override these virtual hooks and use RegistCompent and RegistBtnAndClick to
 * wire children found by path under the root. UIType, UIMode and UITopMode choose the page's
 * layer, its open animation and whether it carries the currency bar.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public enum UIType
{
    Normal,
    Fixed,
    PopUp,
    Mask,
}

public enum UIMode
{
    DoNothing,
    DoTween,
}

public enum UICollider
{
    None,
}

public enum UITopMode
{
    None,
    AddTop,
}

/// <summary>
/// A page made from the prefab at uiPath. PageMgr creates it once and calls Awake; each ShowPage
/// then sets m_data and calls Active and Refresh, and ClosePage calls Hide.
/// </summary>
public class UIPage
{
    public UIType type;
    public UIMode mode;
    public UITopMode topmode = UITopMode.None;
    public string uiPath;
    public object m_data;
    public GameObject gameObject;
    public Transform transform;

    private UICurrency m_Currency;

    public UIPage(UIType type, UIMode mode, UICollider collider)
    {
        this.type = type;
        this.mode = mode;
    }

    public bool isActived
    {
        // Uses activeSelf, so a page whose own root is active counts as shown even when a parent
        // is inactive.
        get { return gameObject != null && gameObject.activeSelf; }
    }

    public virtual void Awake(GameObject go)
    {
        gameObject = go;
        transform = go.transform;
    }

    public virtual void Active()
    {
        if (mode == UIMode.DoTween)
        {
            // Scale runs from 0.8 to 1 over 0.2 seconds; OutBack overshoots past 1 before it
            // settles, and OnUpdate copies the captured value into localScale each frame.
            float scale = 0.8f;
            transform.localScale = Vector3.one * scale;
            DOTween.To(() => scale, x => scale = x, 1f, 0.2f).SetEase(Ease.OutBack).SetTarget(transform).OnUpdate(() =>
            {
                transform.localScale = Vector3.one * scale;
            });
        }
        if (topmode == UITopMode.AddTop)
        {
            GetCurrency().Active();
        }
    }

    public virtual void Hide()
    {
        if (m_Currency != null)
        {
            m_Currency.Hide();
        }
    }

    public virtual void Refresh()
    {
    }

    public T RegistCompent<T>(string path) where T : Component
    {
        // The path is relative to the page root and may name nested children, as in "Panel/Ok"; a
        // missing child makes Find return null and this line throw.
        return transform.Find(path).GetComponent<T>();
    }

    public Button RegistBtnAndClick(string path, Action<string> onClick)
    {
        Button btn = RegistCompent<Button>(path);
        btn.onClick.AddListener(() =>
        {
            // Passes the clicked button's object name, so one handler can serve several buttons.
            onClick(btn.gameObject.name);
        });
        return btn;
    }

    /// <summary>The currency bar an AddTop page carries.</summary>
    public UICurrency GetCurrency()
    {
        if (m_Currency == null)
        {
            // Cached after the first call, so the lookup runs once; it needs a child named
            // "UICurrency" directly under the page root.
            m_Currency = transform.Find("UICurrency").gameObject.AddMissingComponent<UICurrency>();
        }
        return m_Currency;
    }
}
