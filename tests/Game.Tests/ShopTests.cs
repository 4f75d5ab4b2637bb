/*
 * Tests the shop page opened from the main page: buying box cars with coins and with diamonds, the
 * card tab that changes earnings and prices, and the free car given after an ad. OpenShop boots a
 * save with the guide complete plus the caller's setup, then taps the shop button, so each body
 * starts on the car list. Row is the path prefix of the car list rows used in taps and screen
 * checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static PlayerData Data { get { return Global.gPlayerData; } }
    const string Row = "ScrollView/Viewport/Content/";

    static Host OpenShop(System.Action<PlayerData> setup)
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; setup(d); });
        host.Execute("tap bottomNode/btnShop");
        return host;
    }

    [Fact]
    public void CoinRowBuysABoxCar() { Sandbox.Run(CoinBody); }
    static void CoinBody()
    {
        Host host = OpenShop(d => { });
        // In a new player's save, row 1 is still locked. Row 0 costs 50, and its price goes to
        // 57.50 after one buy.
        Assert.Contains(Row + "1/descText: Locked", host.Execute("screen"));
        decimal money = Data.nOwnMoney;
        host.Execute("tap " + Row + "0/UIShopButton");
        Assert.Equal(money - 50, Data.nOwnMoney);
        Assert.Equal(2, Data.curItemCarId.Count(id => id == 1));
        // The bought car arrives in a closed box, so not every slot's box is open.
        Assert.False(UIGameMain.Instance.m_MergeCarMgr._arrayItem.All(i => i.CarBoxIsOpen));
        Assert.Contains(Row + "0/UIShopButton/priceText: 57.50", host.Execute("screen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiamondRowBuysThenWithTooFewDiamondsOnlyTips() { Sandbox.Run(DiamondBody); }
    static void DiamondBody()
    {
        // Row 4 costs 15 diamonds, so 20 leave 5. The second try keeps the 5, adds no car beyond
        // the starting one and the bought 5, and shows the tip.
        Host host = OpenShop(d => { d.iMaxLockedCarId = 6; d.iOwnDiamond = 20; });
        Assert.Contains(Row + "4/UIShopButton/priceText: 15", host.Execute("screen"));
        host.Execute("tap " + Row + "4/UIShopButton");
        Assert.Equal(5, Data.iOwnDiamond);
        Assert.Contains(5, Data.curItemCarId);
        Assert.DoesNotContain("Not enough diamonds", host.Execute("screen"));
        host.Execute("tap " + Row + "4/UIShopButton");
        Assert.Equal(5, Data.iOwnDiamond);
        Assert.Equal(2, Data.curItemCarId.Count(id => id > 0));
        Assert.Contains("Not enough diamonds", host.Execute("screen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CardsChangeEarningsAndPrices() { Sandbox.Run(CardBody); }
    static void CardBody()
    {
        Host host = OpenShop(d => { d.nOwnMoney = 60000; });
        Assert.DoesNotContain("OtherScrollView", host.Execute("screen"));
        // Toggle1 is tapped twice, and the card list stays shown while the car list is hidden.
        Sandbox.Tap(host, "Toggles/Toggle1");
        Sandbox.Tap(host, "Toggles/Toggle1");
        Assert.DoesNotContain("  " + Row, host.Execute("screen"));
        // Two cards bought with 60000 coins raise income to 110% and earnings to 2.20/s. A third
        // buy lacks coins, so buyItemDic holds two entries.
        host.Execute("tap OtherScrollView/Viewport/Content/1/ShopButton");
        host.Execute("tap OtherScrollView/Viewport/Content/0/ShopButton");
        string screen = host.Execute("screen");
        Assert.Contains("BUFF/value: Income 110%", screen);
        Assert.Contains("Text_earn_speed: 2.20/s", screen);
        host.Execute("tap OtherScrollView/Viewport/Content/0/ShopButton");
        Assert.Contains("Not enough coins", host.Execute("screen"));
        Assert.Equal(2, Data.buyItemDic.Count);
        Sandbox.Tap(host, "Toggles/Toggle");
        screen = host.Execute("screen");
        // Back on the car tab, row 0's price shows 47.50 instead of 50, which is 50 × 0.95.
        Assert.Contains(Row + "0/UIShopButton/priceText: 47.50", screen);
        Assert.DoesNotContain("OtherScrollView", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeCarComesAfterTheAd() { Sandbox.Run(FreeCarBody); }
    static void FreeCarBody()
    {
        // The red point shows while the free car is ready. After the ad, car 4 arrives, the
        // cooldown restarts near FreeGetCarTime, the button goes away and the red point hides.
        Host host = OpenShop(d => { d.iMaxLockedCarId = 6; });
        GameObject redPoint = host.Find("btnShop/shopRedPoint");
        Assert.True(redPoint.activeSelf);
        host.Execute("tap " + Row + "3/UIVideoButton");
        host.Wait(1);
        Assert.Contains(4, Data.curItemCarId);
        Assert.InRange(Data.fFreeGetCarTime, GameDefine.FreeGetCarTime - 2, GameDefine.FreeGetCarTime);
        Assert.False(redPoint.activeSelf);
        Assert.Null(host.Find(Row + "3/UIVideoButton"));
        // Setting the cooldown near zero brings the red point back within half a second.
        Data.fFreeGetCarTime = 0.1f;
        host.Wait(0.5f);
        Assert.True(redPoint.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
