using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coins or diamonds flying to the currency bar. m_data is MoneyEffectMgr's list: the target's
/// world position (Vector2) and the MoneyType. Each icon that arrives raises MoneyEffectPlayUpdate;
/// after the last one MoneyEffectPlayComplete is raised and the page closes itself.
/// </summary>
public class UIMoneyEffect : UIPage
{
    /// <summary>
    /// Icons per effect, the seconds each flies, and the gap between their starts.
    /// </summary>
    private const int IconNum = 5;
    private const float FlyTime = 0.5f;
    private const float IconDelay = 0.1f;

    private List<Image> m_Icons = new List<Image>();

    private List<Tween> m_Tweens = new List<Tween>();

    public UIMoneyEffect() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/UIMoneyEffect";
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        Image icon = RegistCompent<Image>("Icon");
        icon.raycastTarget = false;
        m_Icons.Add(icon);
        for (int i = 1; i < IconNum; i++)
        {
            m_Icons.Add(GameObject.Instantiate(icon.gameObject, icon.transform.parent).GetComponent<Image>());
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        // MoneyEffectMgr reuses its list, so the values are read now.
        List<object> data = (List<object>)m_data;
        Vector2 target = (Vector2)data[0];
        MoneyType type = (MoneyType)data[1];
        Sprite sprite = ResourceMgr.LoadSprite(type == MoneyType.Diamond ? "UIAtlas/Common/diamond" : "UIAtlas/Common/money");

        // A new effect replaces one still flying.
        KillTweens();
        int arrived = 0;
        for (int i = 0; i < m_Icons.Count; i++)
        {
            Image icon = m_Icons[i];
            icon.sprite = sprite;
            icon.transform.localPosition = Vector3.zero;
            icon.gameObject.SetActive(true);
            Tween tween = icon.transform.DOMove(target, FlyTime).SetDelay(i * IconDelay).SetEase(Ease.InSine).OnComplete(() =>
            {
                icon.gameObject.SetActive(false);
                EventManager.Trigger<MoneyType>(EventEnum.MoneyEffectPlayUpdate, type);
                arrived++;
                if (arrived == m_Icons.Count)
                {
                    EventManager.Trigger(EventEnum.MoneyEffectPlayComplete);
                    PageMgr.ClosePage<UIMoneyEffect>();
                }
            });
            m_Tweens.Add(tween);
        }
    }

    private void KillTweens()
    {
        for (int i = 0; i < m_Tweens.Count; i++)
        {
            m_Tweens[i].Kill();
        }
        m_Tweens.Clear();
    }

    public override void Hide()
    {
        base.Hide();
        KillTweens();
    }
}
