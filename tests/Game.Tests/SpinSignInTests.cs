/*
 * Tests the wheel spins and the daily sign-in. FreeSpinsRefill runs two bodies in one Sandbox.Run,
 * each with its own save: one with an old offline time and one with the default time. SpinBody
 * spins once by video and once for diamonds. It checks the first prize against the hint table
 * entry that the reward page holds. SignInBody claims two days in a row by moving the sign-in time
 * back a day.
 */
using System;
using Game;
using UnityEngine;
using Xunit;

public class SpinSignInTests
{
    [Fact]
    public void FreeSpinsRefill() { Sandbox.Run(RefillBody, FirstRunBody); }

    static void RefillBody()
    {
        int interval = GameDefine.SPIN_MaxIntervalTimes;
        Host host = Sandbox.Boot(d =>
        {
            d.iGuideId = GuideEnum.Complete;
            d.iPlayerLv = 4;
            d.SpinRewardNum = 0;
            // Offline for 2 × interval − 3 seconds: one free spin is credited at boot, the second
            // comes 3 seconds later, and the timer then restarts near a full interval.
            d.LastOffLineTime = DateTime.Now.AddSeconds(-2 * interval + 3);
        });
        Assert.Equal(1, Global.gPlayerData.SpinRewardNum);
        Assert.NotNull(host.Find("rightTopNode/SpinBtn/spinRedPoint"));
        host.Wait(3);
        Assert.Equal(2, Global.gPlayerData.SpinRewardNum);
        Assert.InRange(Global.gPlayerData.SpinFreeTime, interval - 2, interval);
        Assert.Empty(Engine.Exceptions);
    }

    static void FirstRunBody()
    {
        // A default offline time credits no spin: the count stays 1 and the timer starts within 3
        // seconds of a full interval.
        Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.SpinRewardNum = 1; d.LastOffLineTime = default(DateTime); });
        Assert.InRange(Global.gPlayerData.SpinFreeTime, GameDefine.SPIN_MaxIntervalTimes - 3, GameDefine.SPIN_MaxIntervalTimes);
        Assert.Equal(1, Global.gPlayerData.SpinRewardNum);
    }

    [Fact]
    public void SpinByVideoAndDiamonds() { Sandbox.Run(SpinBody); }

    static void SpinBody()
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.iPlayerLv = 4; d.iOwnDiamond = 30; d.SpinRewardNum = 1; });
        Sandbox.Tap(host, "rightTopNode/SpinBtn");
        // The wheel's sixth item shows 50 diamonds.
        Assert.Contains("item06: 50 diamonds", host.Execute("screen"));
        PlayerData data = Global.gPlayerData;
        decimal money = data.nOwnMoney;
        Sandbox.Tap(host, "UIWheelsurf/Button2");
        host.Wait(2.5f);
        Assert.Equal(0, data.SpinRewardNum);
        Assert.Null(host.Find("spinRedPoint"));
        // The prize number on the reward page is 1-based into the hint list, and its type decides
        // which balance is checked.
        int prize = (int)PageMgr.allPages["UISpinReward"].m_data;
        HintDesc hint = TableMgr.GetInstance().GetHintDescList()[prize - 1];
        switch ((SpinTypeEnum)hint.type)
        {
            case SpinTypeEnum.Time: Assert.InRange(data.nOwnMoney, money + 7200 * hint.num, money + 7200 * hint.num + 20); break;
            case SpinTypeEnum.Box: Assert.Equal(hint.num, data.CacheCarDataList.Count); break;
            case SpinTypeEnum.Speed: Assert.InRange(data.SpeedUpTime, hint.num - 3, hint.num); break;
            case SpinTypeEnum.Reward: Assert.InRange(data.Money5Time, hint.num - 3, hint.num); break;
            case SpinTypeEnum.Diamond: Assert.Equal(30 + hint.num, data.iOwnDiamond); break;
        }
        int diamonds = data.iOwnDiamond;
        Sandbox.Tap(host, "UISpinReward/Button1");
        // A diamond spin costs 20. With 19 diamonds it shows the tip and takes nothing.
        Sandbox.Tap(host, "UIWheelsurf/Button1");
        Assert.Equal(diamonds - 20, data.iOwnDiamond);
        host.Wait(2.5f);
        Sandbox.Tap(host, "UISpinReward/Button1");
        data.iOwnDiamond = 19;
        Sandbox.Tap(host, "UIWheelsurf/Button1");
        Assert.Contains("Not enough diamonds", host.Execute("screen"));
        Assert.Equal(19, data.iOwnDiamond);
        Sandbox.Tap(host, "UIWheelsurf/infoBtn");
        Assert.Contains("txt2: 25%", host.Execute("screen"));
        Sandbox.Tap(host, "UIWheelInfo/CloseBtn");
        // Closing the wheel leaves the screen hint page open.
        Sandbox.Tap(host, "UIWheelsurf/CloseBtn");
        Assert.True(Sandbox.IsOpen("UIScreenHint"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SignInDayByDay() { Sandbox.Run(SignInBody); }

    static void SignInBody()
    {
        // One day is signed in and the last sign-in was yesterday, so the red point shows and day
        // 2 is due.
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.signInDays = 1; d.signInTime = DateTime.Now.AddDays(-1); });
        PlayerData data = Global.gPlayerData;
        Assert.NotNull(host.Find("loginRedPoint"));
        Sandbox.Tap(host, "leftTopNode/Btns/LoginBtn");
        // The double button adds 20 diamonds to the starting 20, hides the red point and disables
        // the sign-in button.
        Sandbox.Tap(host, "UISignIn/doubleButton");
        host.Wait(1);
        Assert.Equal(20 + 20, data.iOwnDiamond);
        Assert.Equal(2, data.signInDays);
        Assert.Null(host.Find("loginRedPoint"));
        Assert.Contains("(signInButton) disabled", host.Execute("screen"));
        Sandbox.Tap(host, "UISignIn/CloseBtn");
        // Moving the sign-in time back a day makes day 3 due without waiting; the plain button
        // pays 5000 coins and opens the money effect.
        data.signInTime = DateTime.Now.AddDays(-1);
        Sandbox.Tap(host, "leftTopNode/Btns/LoginBtn");
        decimal money = data.nOwnMoney;
        Sandbox.Tap(host, "UISignIn/signInButton");
        Assert.True(Sandbox.IsOpen("UIMoneyEffect"));
        Assert.InRange(data.nOwnMoney, money + 5000, money + 5004);
        Assert.Equal(3, data.signInDays);
        Assert.Empty(Engine.Exceptions);
    }
}
