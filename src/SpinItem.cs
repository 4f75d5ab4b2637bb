/*
 * Wraps one wheel segment: the root's Text shows the prize text, and the child "Image" gets the
 * prize icon from the common atlas.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinItem
{
    private Text m_NameText;  // 名称
    private Image m_Icon;     // 图标
    public SpinItem(GameObject root)
    {
        m_NameText = root.transform.GetComponent<Text>();
        m_Icon = root.transform.Find("Image").GetComponent<Image>();
    }

    public void Refresh(PrizeDesc data)
    {
        m_NameText.SetText(data.text);
        m_Icon.sprite = ResourceMgr.LoadSprite("UIAtlas/Common/" + data.icon);
        
    }
}
