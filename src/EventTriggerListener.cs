/*
 * The component is fetched or added through Get and handles the EventSystem's click, down, up and
 * drag callbacks on its own object. Click, down and up hand their handlers the object itself,
 * while the three drag callbacks hand over the PointerEventData. A delegate left unset is skipped,
 * so an object can listen for only some of these events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the EventSystem's pointer and drag events on its object into delegates.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void DragDelegate(PointerEventData eventData);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public DragDelegate onBeginDrag;
    public DragDelegate onDrag;
    public DragDelegate onEndDrag;

    /// <summary>
    /// AddMissingComponent reuses an existing listener, so every caller on one object shares the
    /// same delegate fields, and assigning one with = replaces whatever handler another caller had
    /// set.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        return go.AddMissingComponent<EventTriggerListener>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag(eventData);
    }
}
