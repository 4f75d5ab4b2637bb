/*
 * Opens and closes UI pages, keyed by the page's type name. ShowPage builds the page from the
 * prefab at its uiPath, under UIRoot's root for its type, the first time it is needed or when its
 * object is gone. Each show then stores the data, brings the page to the front, activates it and
 * calls Active and then Refresh. ClosePage calls Hide before it deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageMgr
{
    public static Dictionary<string, UIPage> allPages = new Dictionary<string, UIPage>();

    public static void ShowPage<T>() where T : UIPage, new()
    {
        ShowPage<T>(null);
    }

    public static void ShowPage<T>(object data) where T : UIPage, new()
    {
        string key = typeof(T).Name;
        UIPage page;
        // Unity's == treats a destroyed GameObject as null, so a page whose object was destroyed
        // is built again from its prefab and replaces the old dictionary entry.
        if (!allPages.TryGetValue(key, out page) || page.gameObject == null)
        {
            page = new T();
            GameObject prefab = Resources.Load<GameObject>(page.uiPath);
            GameObject go = GameObject.Instantiate(prefab, UIRoot.Instance.GetTypeRoot(page.type), false);
            go.name = key;
            allPages[key] = page;
            page.Awake(go);
        }
        page.m_data = data;
        // As the last sibling, the page draws above the other pages in its layer, and
        // Host.PrintScreen lists it last.
        page.transform.SetAsLastSibling();
        page.gameObject.SetActive(true);
        page.Active();
        page.Refresh();
    }

    public static void ClosePage<T>() where T : UIPage
    {
        UIPage page;
        // A page that was never shown or is not active is left alone, so closing twice does
        // nothing.
        if (allPages.TryGetValue(typeof(T).Name, out page) && page.isActived)
        {
            page.Hide();
            page.gameObject.SetActive(false);
        }
    }
}
