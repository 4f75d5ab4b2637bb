/*
 * Keeps one lazily made object that survives scene loads and holds a stack of copies per prefab;
 * Recycle must get the same prefab reference that was passed to Spawn, since that reference is the
 * pool key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab: Spawn hands out a free copy (or a new one), Recycle takes it back
/// after a delay.
/// </summary>
public class PoolHelper : MonoBehaviour
{
    private static PoolHelper m_Inst;

    /// <summary>
    /// Maps each prefab to its inactive copies; a prefab's stack exists only after its first
    /// recycle.
    /// </summary>
    private Dictionary<Object, Stack<Component>> m_Pools = new Dictionary<Object, Stack<Component>>();

    public static PoolHelper Inst
    {
        get
        {
            if (m_Inst == null)
            {
                GameObject go = new GameObject("PoolHelper");
                DontDestroyOnLoad(go);
                m_Inst = go.AddComponent<PoolHelper>();
            }
            return m_Inst;
        }
    }

    public T Spawn<T>(T prefab) where T : Component
    {
        Stack<Component> pool;
        T item = null;
        if (m_Pools.TryGetValue(prefab, out pool))
        {
            // Copies destroyed elsewhere compare equal to null under Unity's equality, so they are
            // popped and dropped here.
            while (item == null && pool.Count > 0)
            {
                item = pool.Pop() as T;
            }
        }
        if (item == null)
        {
            item = Instantiate(prefab);
        }
        item.gameObject.SetActive(true);
        return item;
    }

    public void Recycle<T>(T prefab, T item, float delay) where T : Component
    {
        StartCoroutine(DelayRecycle(prefab, item, delay));
    }

    private IEnumerator DelayRecycle(Component prefab, Component item, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A copy destroyed during the delay is not put back in the pool.
        if (item == null)
        {
            yield break;
        }
        item.gameObject.SetActive(false);
        Stack<Component> pool;
        if (!m_Pools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<Component>();
            m_Pools[prefab] = pool;
        }
        pool.Push(item);
    }
}
