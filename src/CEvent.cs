/*
 * A string-keyed publish/subscribe registry. EventEnum supplies the key strings, and EventManager
 * keeps one static dictionary from each key to a list of Events records, each holding a delegate's
 * target, method and parameter count. The Add and Remove overloads split a delegate into those
 * three parts. Trigger calls, through reflection, every handler on the key whose parameter count
 * equals the number of arguments passed. Every caller shares the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class EventEnum
{
    /// <summary>
    /// Each field's value is its own name. Subscribers and publishers must use the same string,
    /// because keys match by string content.
    /// </summary>
    public static string CombinationCar = "CombinationCar";
    public static string DestoryCar = "DestoryCar";
    public static string ChangeCars = "ChangeCars";
    public static string LockCars = "LockCars";
    public static string DragCreateCar = "DragCreateCar";
    public static string SelectCars = "SelectCars";
    public static string CreateCar = "CreateCar";
    public static string CreateBoxCar = "CreateBoxCar";
    public static string RefreshBuyGunBtn = "RefreshBuyGunBtn";
    public static string RefreshOwnMoneyText = "RefreshOwnMoneyText";
    public static string RefreshDiamondText = "RefreshDiamondText";
    public static string RefreshDaiBiText = "RefreshDaiBiText";
    public static string RoadFinish = "RoadFinish";
    public static string RefreshEarnings = "RefreshEarnings";
    public static string PlayEarningsTextUp = "PlayEarningsTextUp";
    public static string RefreshShopOtherList = "RefreshShopOtherList";
    public static string ChangeLevel = "ChangeLevel";
    public static string RefreshTaskList = "RefreshTaskList";
    public static string GetCar = "GetCar";
    public static string StartSpeedUp = "StartSpeedUp";
    public static string StopSpeedUp = "StopSpeedUp";
    public static string BuyResult = "BuyResult";
    public static string RefreshFreeGetCar = "RefreshFreeGetCar";
    public static string ShowFreeBonusTime = "ShowFreeBonusTime";
    public static string FreeBonusTime = "FreeBonusTime";
    public static string CloseUIOfflineMoney = "CloseUIOfflineMoney";
    public static string RefreshLineReward = "RefreshLineReward";
    public static string OnBeginDrag = "OnBeginDrag";
    public static string OnEndDrag = "OnEndDrag";
    public static string RefreshSpinRedPoint = "RefreshSpinRedPoint";
    public static string RefreshLoginRedPoint = "RefreshLoginRedPoint";
    public static string RefreshShopRedPoint = "RefreshShopRedPoint";
    public static string RefreshTaskRedPoint = "RefreshTaskRedPoint";
    public static string Refresh_5_SpeedUp = "Refresh_5_SpeedUp";
    public static string LoadSceneTimeOut = "LoadSceneTimeOut";
    public static string SpinTimeComplete = "SpinTimeComplete";
    public static string RefreshPlayerExp = "RefreshPlayerExp";
    public static string RefreshCarList = "RefreshCarList";
    public static string RefreshPlayerLevelUp = "RefreshPlayerLevelUp";
    public static string RefreshShopCarList = "RefreshShopCarList";
    public static string MoneyEffectPlayComplete = "MoneyEffectPlayComplete";
    public static string MoneyEffectPlayUpdate = "MoneyEffectPlayUpdate";
    public static string GetFeedBackReward = "GetFeedBackReward";
}

public class EventManager
{
    public static void Add(string key, Action func)
    {
        // The count, from 0 to 4, is the only check Trigger makes before calling a handler.
        // Argument types are not compared, and MethodInfo.Invoke rejects mismatched ones when the
        // event fires.
        Add(key, func.Target, func.Method, 0);
    }

    public static void Add<T1>(string key, Action<T1> func)
    {
        Add(key, func.Target, func.Method, 1);
    }

    public static void Add<T1, T2>(string key, Action<T1, T2> func)
    {
        Add(key, func.Target, func.Method, 2);
    }

    public static void Add<T1, T2, T3>(string key, Action<T1, T2, T3> func)
    {
        Add(key, func.Target, func.Method, 3);
    }

    public static void Add<T1, T2, T3, T4>(string key, Action<T1, T2, T3, T4> func)
    {
        Add(key, func.Target, func.Method, 4);
    }

    /// <summary>
    /// The list is created on first use of a key. Duplicates are not checked, so adding the same
    /// delegate twice stores two entries and the handler runs twice per Trigger.
    /// </summary>
    static void Add(string key, object target, MethodInfo metod, int paramNum)
    {
        List<Events> list = null;
        if (!FuncDict.TryGetValue(key, out list))
        {
            list = new List<Events>();
            FuncDict[key] = list;
        }
        Events events;
        events.info = metod;
        events.Target = target;
        events.ParamCount = paramNum;
        FuncDict[key].Add(events);
    }

    public static void Remove(string key, Action func)
    {
        Remove(key, func.Target, func.Method, 0);
    }

    public static void Remove<T1>(string key, Action<T1> func)
    {
        Remove(key, func.Target, func.Method, 1);
    }

    public static void Remove<T1, T2>(string key, Action<T1, T2> func)
    {
        Remove(key, func.Target, func.Method, 2);
    }

    public static void Remove<T1, T2, T3>(string key, Action<T1, T2, T3> func)
    {
        Remove(key, func.Target, func.Method, 3);
    }

    public static void Remove<T1, T2, T3, T4>(string key, Action<T1, T2, T3, T4> func)
    {
        Remove(key, func.Target, func.Method, 4);
    }

    /// <summary>
    /// Matches are gathered first and removed afterwards, because removing from a List while
    /// foreach enumerates it throws InvalidOperationException. Every match is removed, so a handler
    /// added twice is cleared by one Remove. An unknown key does nothing, and an emptied list stays
    /// in the dictionary.
    /// </summary>
    static void Remove(string key, object target, MethodInfo method, int paramNum)
    {
        List<Events> list = null;
        //要删除的事件列表
        List<Events> removeList = new List<Events>();
        if (FuncDict.TryGetValue(key, out list))
        {
            foreach (var item in list)
            {
                // Target is compared by reference. For static methods both targets are null, so
                // they match.
                if (item.Target == target && item.info == method && paramNum == item.ParamCount)
                    removeList.Add(item);
            }

            if (removeList.Count > 0)
            {
                foreach (Events remove in removeList)
                {
                    // List.Remove compares the struct's fields and drops the first equal entry.
                    // Duplicates are equal, so each pass removes one of them.
                    list.Remove(remove);
                }
                removeList.Clear();
            }
        }
    }

    public static void Trigger(string key)
    {
        // An empty params array reaches TriggerFinal, so only handlers registered with zero
        // parameters run.
        TriggerFinal(key);
    }

    public static void Trigger<T1>(string key, T1 t1)
    {
        TriggerFinal(key, t1);
    }

    public static void Trigger<T1, T2>(string key, T1 t1, T2 t2)
    {
        TriggerFinal(key, t1, t2);
    }

    public static void Trigger<T1, T2, T3>(string key, T1 t1, T2 t2, T3 t3)
    {
        TriggerFinal(key, t1, t2, t3);
    }

    public static void Trigger<T1, T2, T3, T4>(string key, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        TriggerFinal(key, t1, t2, t3, t4);
    }

    /// <summary>
    /// Handlers run over a copy of the list, so a handler may Add or Remove on the same key during a
    /// Trigger; the change counts from the next Trigger.
    /// </summary>
    static void TriggerFinal(string key, params object[] objlist)
    {
        List<Events> list = null;
        if (FuncDict.TryGetValue(key, out list))
        {
            //求出参数数量
            int paramLeng = objlist.Length;
            foreach (Events events in list.ToArray())
            {
                // For example, Trigger<int, string>(key, 3, "a") gives paramLeng 2. Only entries
                // added through Add<T1, T2> run, and entries for the same key with other counts
                // are skipped.
                if (events.ParamCount == paramLeng)
                    events.Trigger(objlist);
            }

        }
    }

    /// <summary>
    /// Static and shared by all callers for the lifetime of the program. Entries stay until they
    /// are explicitly removed.
    /// </summary>
    static Dictionary<string, List<Events>> FuncDict = new Dictionary<string, List<Events>>();
}


/// <summary>
/// A plain value record of one registration. Copies of it compare equal when all three fields
/// match, and Remove relies on that.
/// </summary>
public struct Events
{
    public MethodInfo info;
    public object Target;
    public int ParamCount;
    public void Trigger(params object[] objList)
    {
        // Target is null for static methods. An exception inside a handler comes out wrapped in
        // TargetInvocationException and stops the remaining handlers for that Trigger.
        info.Invoke(Target, objList);
    }
}
