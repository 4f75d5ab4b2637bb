using UnityEngine;

/// <summary>
/// One row of a VerticalScrollMove list: Init once with the row's object, then updateItem with the
/// row's index whenever the list refreshes.
/// </summary>
public class ItemCell
{
    public GameObject gameObject;
    public Transform transform;

    public virtual void Init(GameObject go)
    {
        gameObject = go;
        transform = go.transform;
    }

    public virtual void updateItem(int index)
    {
    }
}
