/*
 * A lazily created singleton that opens the money-effect page with a target position and a money
 * type, which defaults to diamonds, or closes that page.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyEffectMgr
{
    private static MoneyEffectMgr _Instance;
    public static MoneyEffectMgr GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new MoneyEffectMgr();
        }
        return _Instance;
    }

    private List<object> m_DataList = new List<object>();
    public void ShowMoneyEffect(Vector2 targetPos, MoneyType type = MoneyType.Diamond)
    {
        // The single shared list is cleared and refilled on each call, with position first and
        // type second, in the order the page receives them.
        m_DataList.Clear();
        m_DataList.Add(targetPos);
        m_DataList.Add(type);

        PageMgr.ShowPage<UIMoneyEffect>(m_DataList);
    }

    public void CloseMoneyEffect()
    {
        PageMgr.ClosePage<UIMoneyEffect>();
    }
}
