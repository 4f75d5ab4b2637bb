/*
 * Plays the boost features through the host: each body boots with chosen player data, taps UI
 * paths, lets game time pass with host.Wait, and checks both Global.gPlayerData and the text of
 * the "screen" command, ending with Engine.Exceptions empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BoostTests
{
    /// <summary>
    /// Counts curItemCarId entries above zero plus every entry of CacheCarDataList, so a car reward
    /// raises it whether the new cars go into the first or the second.
    /// </summary>
    static int CarsAndQueued()
    {
        return Global.gPlayerData.curItemCarId.Count(id => id > 0) + Global.gPlayerData.CacheCarDataList.Count;
    }

    [Fact]
    public void SpeedUpByDiamondAndVideo() { Sandbox.Run(SpeedUpBody); }

    static void SpeedUpBody()
    {
        Host host = TaskTests.BootPastGuide(d => { d.iOwnDiamond = 3; d.speedUp = new SpeedUp(2, 1); });
        host.Wait(1);
        Assert.Contains("btnSpeed/ShopText: X2", host.Execute("screen"));
        Sandbox.Tap(host, "bottomNode/btnSpeed");
        // With the network off, the video button only shows a message; SpeedUpTime and the count
        // of task 3 stay 0.
        host.Execute("network off");
        Sandbox.Tap(host, "UISpeed/VideoBtn");
        Assert.Contains("No network connection", host.Execute("screen"));
        Assert.Equal(0, Global.gPlayerData.SpeedUpTime);
        Assert.Equal(0, Global.gPlayerData.TaskInfoDic[3].currentNum);
        host.Execute("network on");
        // Sent straight to the EventSystem, so the check below sees UIMask before any host.Wait.
        EventSystem.current.Click(host.Find("UISpeed/VideoBtn"));
        Assert.True(Sandbox.IsOpen("UIMask"));
        host.Wait(1.5f);
        Assert.False(Sandbox.IsOpen("UIMask"));
        // The video grants about 150 seconds; the range leaves room for the 1.5 seconds just
        // waited.
        Assert.InRange(Global.gPlayerData.SpeedUpTime, 148, 150);
        Assert.Equal(1, Global.gPlayerData.TaskInfoDic[3].currentNum);
        Assert.Equal(1, Global.gPlayerData.TaskInfoDic[15].currentNum);
        Sandbox.Tap(host, "UISpeed/DiamondBtn");
        Assert.Equal(0, Global.gPlayerData.iOwnDiamond);
        // The diamond adds about 150 more: roughly 148.5 + 150 = 298.5, inside 297..299.
        Assert.InRange(Global.gPlayerData.SpeedUpTime, 297, 299);
        Sandbox.Tap(host, "UISpeed/DiamondBtn");
        Assert.Contains("Not enough diamonds", host.Execute("screen"));
        Assert.Equal(0, Global.gPlayerData.iOwnDiamond);
        host.Wait(1);
        string screen = host.Execute("screen");
        // After one more second about 297.5 seconds remain, which shows as 04:57, so the text
        // starts with 04:5.
        Assert.Contains("Slider/Text: 04:5", screen);
        Assert.Contains("btnSpeed/ShopText: 04:5", screen);
        Assert.Contains("Speed 200%", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AirDropShowsHidesAndPaysByDiamondsOrVideo() { Sandbox.Run(AirDropBody); }

    static void AirDropBody()
    {
        // A FreeBonusTime of 1 brings the air drop up within the first second; after
        // ShowFreeFounsTime it hides and the timer restarts near 300.
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.FreeBonusTime = 1; });
        host.Wait(1);
        Assert.NotNull(host.Find("FreeCars"));
        host.Wait(GameDefine.ShowFreeFounsTime);
        Assert.Null(host.Find("FreeCars"));
        Assert.InRange(Global.gPlayerData.FreeBonusTime, 290, 300);
        foreach (string button in new[] { "DiamondButton", "VideoButton" })
        {
            // Shortening the timer makes the air drop show again within the 0.1-second wait.
            Global.gPlayerData.FreeBonusTime = 0.01f;
            host.Wait(0.1f);
            Sandbox.Tap(host, "FreeCars");
            // The offer is read before paying: 5x income adds at least 59 seconds of Money5Time,
            // otherwise four cars come.
            bool money = host.Execute("screen").Contains("DescLabel: 5x income");
            float time = Global.gPlayerData.Money5Time;
            int cars = CarsAndQueued();
            Sandbox.Tap(host, "UIFreeBonus/" + button);
            host.Wait(0.5f);
            Assert.False(Sandbox.IsOpen("UIFreeBonus"));
            Assert.True(money ? Global.gPlayerData.Money5Time >= time + 59 : CarsAndQueued() == cars + 4);
            Assert.Contains(money ? "5x income started!" : "Free car boxes are on the way!", host.Execute("screen"));
        }
        // Only the diamond round costs, so the 20 diamonds lose BuyFreeFounsDiamond once.
        Assert.Equal(20 - GameDefine.BuyFreeFounsDiamond, Global.gPlayerData.iOwnDiamond);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimeWarpRowsBuyIncome() { Sandbox.Run(TimeWarpBody); }

    static void TimeWarpBody()
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.iPlayerLv = 6; d.iOwnDiamond = 10; });
        Sandbox.Tap(host, "leftTopNode/Btns/TimeBtn");
        string screen = host.Execute("screen");
        // At level 6 the first row offers 7.20K, and the tap below pays that for all 10 diamonds.
        Assert.Contains("0/MoneyText: 7.20K", screen);
        Assert.Contains("3/titleText: Time Warp 8 hours", screen);
        decimal money = Global.gPlayerData.nOwnMoney;
        Sandbox.Tap(host, "Content/0/Button");
        Assert.InRange(Global.gPlayerData.nOwnMoney, money + 7200, money + 7204);
        Assert.Equal(0, Global.gPlayerData.iOwnDiamond);
        Sandbox.Tap(host, "Content/0/Button");
        Assert.Contains("Not enough diamonds", host.Execute("screen"));
        Assert.InRange(Global.gPlayerData.nOwnMoney, money + 7200, money + 7204);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineEarningsCollectedOrDoubledByVideo() { Sandbox.Run(OfflineCollectBody, OfflineVideoBody); }

    /// <summary>
    /// Collecting pays the 1,800 + 1,080 = 2,880 coins shown; the video in the other body doubles
    /// it to 5,760.
    /// </summary>
    static void OfflineCollectBody() { Offline("DiamondBtn", 2880); }

    static void OfflineVideoBody() { Offline("VideoBtn", 5760); }

    static void Offline(string button, decimal paid)
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.LastOffLineTime = DateTime.Now.AddHours(-1); });
        // 30 min at half and 30 min at 0.3 of 2 coins a second; three free cars fill the level's four slots.
        Assert.Contains("num: 2.88K", host.Execute("screen"));
        Assert.Equal(4, CarsAndQueued());
        decimal money = Global.gPlayerData.nOwnMoney;
        Sandbox.Tap(host, "UIOfflineMoney/" + button);
        host.Wait(0.5f);
        Assert.False(Sandbox.IsOpen("UIOfflineMoney"));
        // The 20-coin slack allows for income earned during the half-second wait.
        Assert.InRange(Global.gPlayerData.nOwnMoney, money + paid, money + paid + 20);
        Assert.Contains("Text_gold_num: " + ExtendTool.GetFormatCoin(Global.gPlayerData.nOwnMoney, 2), host.Execute("screen"));
        // Quitting stores the quit time as LastOffLineTime, so it lies within 2 seconds of now.
        host.Execute("quit");
        Assert.InRange((DateTime.Now - Global.gPlayerData.LastOffLineTime).TotalSeconds, 0, 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeLevelUpAfterBuyByVideoOrDiamonds() { Sandbox.Run(FreeLevelUpBody); }

    static void FreeLevelUpBody()
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.iMaxLockedCarId = 7; d.iPlayerLv = 30; d.nOwnMoney = 1000000; });
        foreach (string button in new[] { "VideoButton", "DiamondButton" })
        {
            Global.gPlayerData.LastFreeUpgrade = 0;
            // The one-key buy is tapped up to 11 times, until the free upgrade offer opens.
            for (int i = 0; i < 11 && !Sandbox.IsOpen("UIFreeUp"); i++) Sandbox.Tap(host, "bottomNode/btnOneKeyBuy");
            Assert.True(Sandbox.IsOpen("UIFreeUp"));
            // The page data holds the levels to add at index 0 and the car at index 1, as the
            // check below shows.
            List<object> offer = (List<object>)PageMgr.allPages["UIFreeUp"].m_data;
            CarItem car = (CarItem)offer[1];
            int level = car.GunId;
            Sandbox.Tap(host, "UIFreeUp/" + button);
            host.Wait(0.5f);
            Assert.False(Sandbox.IsOpen("UIFreeUp"));
            Assert.Equal(level + (int)offer[0], car.GunId);
        }
        Assert.Equal(20 - GameDefine.FreeUpGradeCarDiamond, Global.gPlayerData.iOwnDiamond);
        Assert.Empty(Engine.Exceptions);
    }
}
