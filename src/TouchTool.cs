/*
 * Polls mouse button 0 each frame from one lazily made object that survives scene loads; by
 * default Unity also reports the first touch as this button.
 */
using System;
using UnityEngine;

/// <summary>
/// Reports presses and releases of the screen to the actions the race gives it.
/// </summary>
public class TouchTool : MonoBehaviour
{
    private static TouchTool m_Instance;

    private Action m_OnDown;
    private Action m_OnUp;

    public static TouchTool GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("TouchTool");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<TouchTool>();
        }
        return m_Instance;
    }

    /// <summary>
    /// target is unused; each call replaces both actions, and passing null clears one.
    /// </summary>
    public void SetDelegete(GameObject target, Action onDown, Action onUp)
    {
        m_OnDown = onDown;
        m_OnUp = onUp;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && m_OnDown != null)
        {
            m_OnDown();
        }
        if (Input.GetMouseButtonUp(0) && m_OnUp != null)
        {
            m_OnUp();
        }
    }
}
