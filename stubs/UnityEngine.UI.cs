// Stand-in for Unity's UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems. Nothing
// is drawn: graphics hold their values, and the EventSystem hands a click or a drag to the
// handlers on the target object or on its nearest parent that has one, as Unity's ExecuteEvents do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Click and Drag on the EventSystem take the place of real pointer input: they put the pointer
    /// at the target's transform position and send each phase through ExecuteEvents, which reports
    /// a handler's exception to Engine and goes on with the other handlers.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in m_Calls.ToArray()) c(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }


    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        /// <summary>The target itself or its nearest parent with an active handler of type T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            }
            return null;
        }

        static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>();
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> handler) where T : IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(root);
            if (go != null)
            {
                foreach (T h in Handlers<T>(go).ToArray())
                {
                    try { handler(h); }
                    catch (Exception e) { Engine.Report(e); }
                }
            }
            return go;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            // When no system is set, this searches the scene and keeps the one it finds; Unity's
            // getter returns null until an EventSystem is enabled.
            get { return s_Current != null ? s_Current : (s_Current = FindObjectOfType<EventSystem>()); }
            set { s_Current = value; }
        }


        /// <summary>
        /// The first system enabled stays current even after it is disabled; Unity drops a system
        /// from its list in OnDisable.
        /// </summary>
        void OnEnable() { if (s_Current == null) s_Current = this; }

        static Vector2 ScreenPosition(GameObject go) { return go.transform.position; }

        /// <summary>The host's tap: pointer down, up and click on the target. False while disabled.</summary>
        public bool Click(GameObject target)
        {
            if (!isActiveAndEnabled || target == null || !target.activeInHierarchy) return false;
            var data = new PointerEventData(this) { position = ScreenPosition(target), pressPosition = ScreenPosition(target) };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null) ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.pointerPress.activeInHierarchy
                && ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == data.pointerPress)
            {
                ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            }
            return true;
        }

        /// <summary>
        /// The host's drag: down on the source, begin-drag, one drag moving by delta, end-drag
        /// with the pointer's raycast on the drop target (null for none), then pointer up.
        /// </summary>
        public bool Drag(GameObject source, GameObject dropTarget, Vector2 delta)
        {
            if (!isActiveAndEnabled || source == null || !source.activeInHierarchy) return false;
            Vector2 start = ScreenPosition(source);
            Vector2 end = dropTarget != null ? ScreenPosition(dropTarget) : start + delta;
            var data = new PointerEventData(this) { position = start, pressPosition = start };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = source };
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(source, h => h.OnPointerDown(data));
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(source) ?? ExecuteEvents.GetEventHandler<IBeginDragHandler>(source);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.position = end;
                data.pointerCurrentRaycast = new RaycastResult { gameObject = dropTarget };
                ExecuteEvents.ExecuteHierarchy<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            if (data.pointerPress != null) ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// The body is empty and Image does not override it, so nothing is resized; Unity's Image
        /// sets its RectTransform to the sprite's native size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }


    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
        Sprite m_OverrideSprite;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public Type type { get; set; }
    }


    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Falls back to an Image on the same object; Unity's getter only casts the target graphic
        /// to Image.
        /// </summary>
        public Image image { get { return m_TargetGraphic as Image ?? GetComponent<Image>(); } set { m_TargetGraphic = value; } }
        /// <summary>
        /// Only the own flag counts here, while Unity also answers false when a parent CanvasGroup
        /// blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        /// <summary>The object the prefab wires onValueChanged to (GameObject.SetActive).</summary>
        [SerializeField] GameObject m_Shows;
        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    // Group members are the toggles under the group's own object, inactive ones
                    // included, that name this group; Unity's ToggleGroup switches off the toggles
                    // registered with it wherever they sit.
                    foreach (Toggle t in m_Group.GetComponentsInChildren<Toggle>(true)) if (t != this && t.m_Group == m_Group) t.isOn = false;
                }
                if (m_Shows != null) m_Shows.SetActive(value);
                m_OnValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || isOn && m_Group != null) return;
            isOn = !isOn;
        }

        /// <summary>From a prefab's layout text: joins its parent's group and shows the object while on.</summary>
        internal void Wire(GameObject shows)
        {
            m_Group = transform.parent.GetComponent<ToggleGroup>();
            m_Shows = shows;
            shows.SetActive(m_IsOn);
        }
    }

    /// <summary>Turning one of its toggles on turns the others off; the one that is on stays on when tapped.</summary>
    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        /// <summary>
        /// Clamped to a fixed 0..1 with no event raised; Unity clamps to minValue..maxValue, 0..1
        /// by default, and invokes onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect
    {
    }

    public class Mask : UIBehaviour
    {
    }
}
