/*
 * Builds a vertical list by cloning a hidden template row once per item and keeps an ItemCell for
 * each row. InitListData fills the cells, and Refresh later redraws each one with its index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list on a scroll view: one row per item, cloned from the template row under
/// Viewport/Content.
/// </summary>
public class VerticalScrollMove : MonoBehaviour
{
    /// <summary>
    /// Row i is placed at y = -i * 150, so row 2 sits at -300.
    /// </summary>
    private const float ItemHeight = 150f;

    private List<ItemCell> m_Cells = new List<ItemCell>();

    public void InitListData<T>(int count) where T : ItemCell, new()
    {
        GameObject template = transform.Find("Viewport/Content/Item").gameObject;
        // The template is hidden so that only the clones show as rows.
        template.SetActive(false);
        for (int i = 0; i < count; i++)
        {
            GameObject row = Instantiate(template, template.transform.parent);
            row.name = i.ToString();
            row.SetActive(true);
            (row.transform as RectTransform).anchoredPosition = new Vector2(0, -i * ItemHeight);
            T cell = new T();
            cell.Init(row);
            m_Cells.Add(cell);
            cell.updateItem(i);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < m_Cells.Count; i++)
        {
            m_Cells[i].updateItem(i);
        }
    }
}
