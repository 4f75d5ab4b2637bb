/*
 * Tracks the free spins banked on Global.gPlayerData, capped at three, and the countdown in
 * seconds to the next one. RefreshTime turns the gap since LastOffLineTime into spins, one per
 * GameDefine.SPIN_MaxIntervalTimes, and raises RefreshSpinRedPoint whenever it grants any.
 * GetMaxFreeTime reads the same two fields to report how long until the bank is full.
 */
using System;
using UnityEngine;

public class SpinMgr
{

    /// <summary>
    /// Cap on banked spins; both methods clamp SpinRewardNum to this value.
    /// </summary>
    private static int maxLuckDrawNum = 3;
    /// <summary>
    /// 最大时间
    /// </summary>
    /// <returns></returns>
    static public float GetMaxFreeTime()
    {
        // Example: 1 spin banked, SpinFreeTime 100 and an interval of 600 give remainNum 2 and a
        // result of 100 + 600 = 700 seconds. A full bank returns -1 because no countdown runs.
        if (Global.gPlayerData.SpinRewardNum < maxLuckDrawNum)
        {
            int remainNum = maxLuckDrawNum - Global.gPlayerData.SpinRewardNum;
            if(remainNum > 1) {
                return Global.gPlayerData.SpinFreeTime + GameDefine.SPIN_MaxIntervalTimes * (remainNum - 1);
            }
            return Global.gPlayerData.SpinFreeTime;
        }
        return -1;
    }
    /// <summary>
    /// 增加时间，次数是离线的时间计算
    /// </summary>
    static public void RefreshTime()
    {
        // Once the cap is reached nothing accrues and the countdown is left as is.
        if(Global.gPlayerData.SpinRewardNum >= maxLuckDrawNum)
        {
            return;
        }
        long beginTick = Global.gPlayerData.LastOffLineTime.Ticks;
        long endTick = DateTime.Now.Ticks;
    
        // The offline gap is converted to whole seconds, since one DateTime tick is 100 ns. With no
        // offline time saved yet the gap is 0, so the first run starts a full interval.
        int time = beginTick > 0 ? (int)((endTick - beginTick) / 10000000L) : 0;
        long intervalTime= GameDefine.SPIN_MaxIntervalTimes;
        //  离线时间过长，计算出来了
        if (beginTick > 0 && Global.gPlayerData.SpinRewardNum < maxLuckDrawNum && time > intervalTime)
        {

            // intervalTime is a long, so time / intervalTime is already whole intervals. Example:
            // a gap of 1500 with interval 600 adds 2 spins and sets SpinFreeTime to 600 - 300 =
            // 300.
            Global.gPlayerData.SpinRewardNum += (int)Mathf.Floor(time / intervalTime);
            if (Global.gPlayerData.SpinRewardNum<maxLuckDrawNum)
            {
                Global.gPlayerData.SpinFreeTime = intervalTime - (time % intervalTime);
              
            }
            else
            {
                // Granting past the cap is clamped, and the countdown is zeroed because no further
                // spin can accrue.
                Global.gPlayerData.SpinRewardNum = maxLuckDrawNum;
                Global.gPlayerData.SpinFreeTime = 0;
            }
            EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
        }
        else if (time < intervalTime)
        {
            // Reached for a gap shorter than one interval, including the no-saved-time case where
            // time is 0. A gap exactly equal to the interval matches neither branch and changes
            // nothing. A countdown at or below zero counts as unset and restarts from the interval
            // minus the gap.
            if (Global.gPlayerData.SpinFreeTime <= 0)
            {
                //  第一次初始化过来
                Global.gPlayerData.SpinFreeTime = intervalTime - time;
            }
            else if (Global.gPlayerData.SpinFreeTime > time)
            {
                // The gap only shortens the running countdown.
                Global.gPlayerData.SpinFreeTime = Global.gPlayerData.SpinFreeTime - time;
            }
            else
            {
                // The gap used up the countdown, so exactly one spin is granted. Any leftover gap
                // is dropped, because the new countdown starts at a full interval.
                Global.gPlayerData.SpinRewardNum++;
                if (Global.gPlayerData.SpinRewardNum >= maxLuckDrawNum)
                {
                    Global.gPlayerData.SpinRewardNum = maxLuckDrawNum;
                    Global.gPlayerData.SpinFreeTime = 0;
                }
                else
                {
                    Global.gPlayerData.SpinFreeTime = intervalTime;
                }
                EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
            }
        }
    }
}
