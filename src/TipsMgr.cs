/*
 * Lazily created singleton that opens the UITips page with a message; while IsPlayTween is true,
 * messages are dropped rather than queued.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsMgr
{
    private static TipsMgr g_Instance = null;
    public TipsMgr() { }

    public static TipsMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new TipsMgr();
        }
        return g_Instance;
    }

    public bool IsPlayTween = false;
    public void ShowTips(string content)
    {
        if (!IsPlayTween)
        {
            PageMgr.ShowPage<UITips>(content);
        }
    }
}
