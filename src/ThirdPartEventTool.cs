/*
 * Reports analytics events to three backends: the AppsFlyer wrapper only after Init has run, and
 * AppLog and the TalkingData wrapper on every send. Each Unit* helper builds an event name from a
 * ThirdPartEventType name, often with a level suffix, plus a string dictionary, and passes both to
 * SendEvent. SendEvent copies the values into an object dictionary for TalkingData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThirdPartEventTool {

	/// <summary>
	/// Only gates the AppsFlyer forwarding; AppLog and TalkingData receive events before Init as
	/// well.
	/// </summary>
	static bool IsEventInit = false;

    public static void Init(Transform trans = null)
    {
        ThirdPartAppsFlyer.init(trans);
        ThirdPartTalkingData.init();
        AppLog.Init();
        // Set only after all three backends have been initialised.
        IsEventInit = true;
    }

    public static void UnitWatchVideoWin()
    {
        ThirdPartEventTool.SendEvent(ThirdPartEventType.watch_video_win.ToString(), new Dictionary<string, string>());
    }

    public static void UnitWatchVideoWinCSJ()
    {
        ThirdPartEventTool.SendEvent(ThirdPartEventType.watch_video_win_csj.ToString(), new Dictionary<string, string>());
    }

    /// <summary>
    /// 通关统计
    /// </summary>
    public static void UnitFinishMap(int num,int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        
        // num 0 means a win and gives {WinCount: win}, while a nonzero num such as 2 gives
        // {LoseCount_2: lose}. With Level 3, the event name is finish_map_3.
        if (num == 0)
        {
            m_DictExt["WinCount"] = "win";
        }
        else
        {
            m_DictExt["LoseCount_" + num] = "lose";
        }
        ThirdPartEventTool.SendEvent(ThirdPartEventType.finish_map.ToString() + "_" + Level, m_DictExt);
    }

    /// <summary>
    /// 购买体验卡（买几）统计
    /// </summary>
    public static void UnitBuyGainCard(int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        ThirdPartEventTool.SendEvent(ThirdPartEventType.buy_gaincard.ToString() + "_" + Level, m_DictExt);
    }
    /// <summary>
    /// 购买VIP支持（买几）统计
    /// </summary>
    public static void UnitBuyDiscountCard(int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        ThirdPartEventTool.SendEvent(ThirdPartEventType.buy_discount_card.ToString() + "_" + Level, m_DictExt);
    }
    /// <summary>
    /// 购买任意数字档货币的充值(买几)上报
    /// </summary>
    public static void UnitCharge(int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        // There is no separator here, so Level 5 yields Charge5, unlike the underscore used by the
        // other level helpers.
        ThirdPartEventTool.SendEvent((ThirdPartEventType.Charge.ToString() + Level), m_DictExt);
    }
    /// <summary>
    /// 出现时间停止Item(第几次出现)
    /// </summary>
    public static void UnitTimeItem(int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        ThirdPartEventTool.SendEvent((ThirdPartEventType.TimeItem.ToString() + Level), m_DictExt);
    }

    /// <summary>
    /// The body is empty, so no event is sent.
    /// </summary>
    public static void UnitFristFinishMap(int num, int Level)
    {
    }
    /// <summary>
    /// 新车解锁
    /// </summary>
    public static void UnitCarLevel(int Level)
    {
        Dictionary<string, string> m_DictExt = new Dictionary<string, string>();
        ThirdPartEventTool.SendEvent(ThirdPartEventType.unlock_new_car.ToString() + "_" + Level, m_DictExt);
    }

    public static void UnitEvent(ThirdPartEventType eType)
    {
        ThirdPartEventTool.SendEvent(eType, new Dictionary<string, string>());
    }

    /// <summary>
    /// Forwards the same way as the string overload, but takes the name from the enum and does not
    /// log it.
    /// </summary>
    static void SendEvent(ThirdPartEventType eType, Dictionary<string, string> paramDict)
    {
		if (IsEventInit)
			ThirdPartAppsFlyer.onEvent(eType.ToString(), paramDict);

        AppLog.OnEvent(eType.ToString(), paramDict);

        Dictionary<string, object> _paramDict = new Dictionary<string, object>();
        // Null or empty input gives TalkingData an empty dictionary rather than null.
        if (paramDict != null && paramDict.Count > 0)
        {
            foreach (var pair in paramDict)
            {
                _paramDict[pair.Key] = pair.Value;
            }
        }
        ThirdPartTalkingData.onEvent(eType.ToString(), _paramDict);
    }

    static void SendEvent(string eEvent, Dictionary<string, string> paramDict)
    {
		if (IsEventInit)
			ThirdPartAppsFlyer.onEvent(eEvent, paramDict);

        AppLog.OnEvent(eEvent, paramDict);

        Dictionary<string, object> _paramDict = new Dictionary<string, object>();
        if (paramDict != null && paramDict.Count > 0)
        {
            foreach (var pair in paramDict)
            {
                _paramDict[pair.Key] = pair.Value;
            }
        }
        ThirdPartTalkingData.onEvent(eEvent, _paramDict);

        Debug.Log("SendEvent=" + eEvent);
    }
}
