/*
 * Builds a persistent root object on first access to Instance. The root holds a UI camera, an
 * EventSystem and one empty child per UIType. Callers fetch those children by type and can switch
 * input and UI rendering on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The canvas the pages live under, one child per UIType, kept across scene loads.
/// </summary>
public class UIRoot : MonoBehaviour
{
    private static UIRoot m_Instance;

    private EventSystem m_EventSystem;
    private Camera m_UICamera;

    public static UIRoot Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("UIRoot");
                DontDestroyOnLoad(go);
                // AddComponent runs Awake at once, so the camera, event system and type children
                // exist before Instance returns.
                m_Instance = go.AddComponent<UIRoot>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        GameObject camera = new GameObject("UICamera");
        camera.transform.SetParent(transform);
        m_UICamera = camera.AddComponent<Camera>();
        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.transform.SetParent(transform);
        m_EventSystem = eventSystem.AddComponent<EventSystem>();
        foreach (UIType type in System.Enum.GetValues(typeof(UIType)))
        {
            // Each node is named after its enum member, which is the name GetTypeRoot looks up;
            // renaming a member renames its node.
            GameObject node = new GameObject(type.ToString());
            node.transform.SetParent(transform);
        }
    }

    public Transform GetTypeRoot(UIType type)
    {
        // Never null for a UIType value, since Awake made a child for each one.
        return transform.Find(type.ToString());
    }

    public void EnableEventSystem(bool enable)
    {
        m_EventSystem.enabled = enable;
    }

    public void EnableUICamera(bool enable)
    {
        m_UICamera.enabled = enable;
    }
}
