/*
 * Drives the merge garage on the main page through the host with scripted taps, drags and waits,
 * then checks the player data and screen text that result. Each fact hands a static body to
 * Sandbox.Run, so every body starts from fresh game statics. Boot saves a new player with the
 * guide complete and the given car ids in the leading slots, then starts the game on that save.
 * Data and Slots read the live global player data each time they are used. Slots is cut to the
 * number of slot items the merge manager holds, so a garage that grows shows up as a longer array.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
    static PlayerData Data { get { return Global.gPlayerData; } }
    /// <summary>
    /// The cut follows the slot item count, so the level-up body sees 5 entries where the others
    /// see 4; -1 marks an empty slot in the asserts.
    /// </summary>
    static int[] Slots { get { return Data.curItemCarId.Take(UIGameMain.Instance.m_MergeCarMgr._arrayItem.Count).ToArray(); } }

    static Host Boot(params int[] cars)
    {
        return Sandbox.Boot(d =>
        {
            d.iGuideId = GuideEnum.Complete;
            // Only the leading slots are overwritten; later slots keep what InitData gave the new
            // player, which puts car 1 in slot 0 and leaves the rest empty.
            for (int i = 0; i < cars.Length; i++) d.curItemCarId[i] = cars[i];
        });
    }

    [Fact]
    public void BuyFillsASlotUntilTheGarageIsFull() { Sandbox.Run(BuyBody); }
    static void BuyBody()
    {
        // Slot 1 is empty, so the first buy has exactly one place to go and the second finds none.
        Host host = Boot(1, -1, 2, 3);
        decimal money = Data.nOwnMoney;
        host.Execute("tap bottomNode/btnOneKeyBuy");
        Assert.Equal(new[] { 1, 1, 2, 3 }, Slots);
        // The first car costs 50, and the price shown afterwards is 57.50 (50 × 1.15), so the buy
        // raised the next price.
        Assert.Equal(money - 50, Data.nOwnMoney);
        Assert.Equal(1, Data.buyCarsNum[0]);
        Assert.Contains("btnOneKeyBuy/text_price: 57.50", host.Execute("screen"));
        host.Execute("tap bottomNode/btnOneKeyBuy");
        // Money is unchanged after the second tap because the full garage refuses the buy and
        // shows a tip.
        Assert.Equal(money - 50, Data.nOwnMoney);
        Assert.Contains("The garage is full", host.Execute("screen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DragMergesPaysTheNewCarByVideoMovesAndSwaps() { Sandbox.Run(DragBody); }
    static void DragBody()
    {
        // Dragging slot 0's level-1 car onto slot 1's level-1 car leaves slot 0 empty and a
        // level-2 car in slot 1; the wait lets the merge finish before the asserts.
        Host host = Boot(1, 1, 3);
        host.Execute("drag gunsNode/0/gun_Icon gunsNode/1/gun_Icon");
        host.Wait(1);
        Assert.Equal(new[] { -1, 2, 3, -1 }, Slots);
        // One merge gives 1 experience and one step on task 1.
        Assert.Equal(1, Data.iPlayerExp);
        Assert.Equal(1, Data.TaskInfoDic[1].currentNum);
        // Sandbox.Tap also asserts that the video button took the tap; the 3-second wait covers
        // the ad and its diamond reward.
        Sandbox.Tap(host, "group_v/videoButton");
        host.Wait(3);
        Assert.Equal(26, Data.iOwnDiamond);
        Assert.Contains("Text_diamond_num: 26", host.Execute("screen"));
        // The new level-2 car becomes the car in use, and its page closes after the reward.
        Assert.Equal(2, Data.iCurUsedCarId);
        Assert.False(Sandbox.IsOpen("UINewCar"));
        // The car moves to empty slot 3, giving [-1, -1, 3, 2], and is then dropped on slot 2's
        // level-3 car; the levels differ, so the two swap instead of merging.
        host.Execute("drag gunsNode/1/gun_Icon gunsNode/3");
        host.Execute("drag gunsNode/3/gun_Icon gunsNode/2/gun_Icon");
        Assert.Equal(new[] { -1, -1, 2, 3 }, Slots);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TrashSellsTheCar() { Sandbox.Run(SellBody); }
    static void SellBody()
    {
        // Dropping the level-3 car on the trash button only opens the recycle page; the sale
        // happens on EntryButton.
        Host host = Boot(1, 3);
        host.Execute("drag gunsNode/1/gun_Icon bottomNode/btnTrash");
        Assert.True(PageMgr.allPages["UIRecycle"].isActived);
        decimal money = Data.nOwnMoney;
        host.Execute("tap EntryButton");
        // Selling the level-3 car pays 63 and empties its slot.
        Assert.Equal(money + 63, Data.nOwnMoney);
        Assert.Equal(new[] { 1, -1, -1, -1 }, Slots);
        Assert.False(PageMgr.allPages["UIRecycle"].isActived);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void IncomeIsFasterAndBiggerDuringBoosts() { Sandbox.Run(IncomeBody); }
    static void IncomeBody()
    {
        // A speed-up and the reward boost are both already running in the save when the game
        // boots.
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.speedUp = new SpeedUp(2, 100); d.Money5Time = 100; });
        decimal money = Data.nOwnMoney;
        host.Wait(3);
        Assert.InRange(Data.nOwnMoney - money, 40, 60);
        // The same 40 to 60 range after the main page closes shows that income keeps coming
        // without that page.
        PageMgr.ClosePage<UIGameMain>();
        money = Data.nOwnMoney;
        host.Wait(3);
        Assert.InRange(Data.nOwnMoney - money, 40, 60);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BoxesOpenByTapOrCountdown() { Sandbox.Run(BoxBody); }
    static void BoxBody()
    {
        // Two level-3 box cars wait in the cache list. Slot 3 is filled beforehand, so on boot the
        // boxes take slots 1 and 2 and the queue has exactly two places.
        Host host = Sandbox.Boot(d =>
        {
            d.iGuideId = GuideEnum.Complete;
            d.curItemCarId[3] = 2;
            for (int i = 0; i < 2; i++) { var c = new CacheCarData(); c.Init(3, CarBoxType.Type01, false); d.CacheCarDataList.Add(c); }
        });
        var items = UIGameMain.Instance.m_MergeCarMgr._arrayItem;
        host.Wait(1);
        Assert.Equal(new[] { 1, 3, 3, 2 }, Slots);
        Assert.False(items[1].CarBoxIsOpen);
        // A tap opens box 1 at once; box 2 is left to open by itself within the 10-second wait.
        host.Execute("tap gunsNode/1");
        Assert.True(items[1].CarBoxIsOpen);
        Assert.False(items[2].CarBoxIsOpen);
        host.Wait(10);
        Assert.True(items[2].CarBoxIsOpen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeDropsAreQueuedAndPlaced() { Sandbox.Run(FreeDropBody); }
    static void FreeDropBody()
    {
        Host host = Boot(1);
        // After one free-drop period the three empty slots hold level-1 cars and a fourth car
        // waits in CacheCarDataList.
        host.Wait(GameDefine.FreeDropCarTime);
        Assert.Equal(new[] { 1, 1, 1, 1 }, Slots);
        Assert.Single(Data.CacheCarDataList);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelUpPaysDoubleAfterAdAndGrowsGarage() { Sandbox.Run(LevelUpBody); }
    static void LevelUpBody()
    {
        // Experience starts at 19, so the one experience from a merge is enough to reach level 2.
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.iPlayerExp = 19; d.iMaxLockedCarId = 2; d.curItemCarId[1] = 1; });
        host.Execute("drag gunsNode/0/gun_Icon gunsNode/1/gun_Icon");
        host.Wait(1);
        Assert.Equal(2, Data.iPlayerLv);
        Assert.True(PageMgr.allPages["UILevelUp"].isActived);
        // The level-up grows the garage from 4 slots to 5.
        Assert.Equal(5, Slots.Length);
        decimal money = Data.nOwnMoney;
        host.Execute("tap group_v/VideoButton");
        host.Wait(3);
        // The ad on the level-up page pays 1230 to 1250 coins and takes diamonds from the starting
        // 20 to 30.
        Assert.InRange(Data.nOwnMoney - money, 1230, 1250);
        Assert.Equal(30, Data.iOwnDiamond);
        Assert.False(PageMgr.allPages["UILevelUp"].isActived);
        Assert.Empty(Engine.Exceptions);
    }
}
