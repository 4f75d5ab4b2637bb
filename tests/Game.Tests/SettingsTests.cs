/*
 * Checks the settings toggles, the car picker, and the two pages that trade coins and DaiBi in
 * each direction. Each body boots past the guide through TaskTests.BootPastGuide and drives pages
 * by tapping, swiping and typing through the host. It then checks player data and the text the
 * screen command reports. SoundPlaying looks at every AudioSource on the SoundMusic object, so any
 * one playing counts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static bool SoundPlaying()
    {
        return GameObject.Find("SoundMusic").GetComponents<AudioSource>().Any(s => s.isPlaying);
    }

    [Fact]
    public void SettingsSwitchSoundAndShake() { Sandbox.Run(SettingsSwitchSoundAndShakeBody); }

    static void SettingsSwitchSoundAndShakeBody()
    {
        Host host = TaskTests.BootPastGuide(data => { });
        host.Execute("tap rightTopNode/SettingsBtn");
        host.Wait(1);
        Assert.Contains("PlaySound/Background/Checkmark/SoundLabel: ON", host.Execute("screen"));
        // Turning shake off while sound is still on plays a sound, which the next assert expects.
        host.Execute("tap ShakeLabel/Shake/Background/Checkmark");
        Assert.True(SoundPlaying());
        // Once sound is off and 1.5 seconds have passed, no source may be playing, and later taps
        // on the main page stay silent.
        host.Execute("tap PlaySound/Background/Checkmark");
        host.Wait(1.5f);
        Assert.False(Global.gPlayerData.PlaySound);
        Assert.False(Global.gPlayerData.IsShake);
        string screen = host.Execute("screen");
        Assert.Contains("PlaySound/Background/Checkmark/SoundLabel: OFF", screen);
        Assert.Contains("ShakeLabel/Shake/Background/Checkmark/ShakeLabel: OFF", screen);
        Assert.False(SoundPlaying());
        host.Execute("tap ClosBtn");
        host.Execute("tap bottomNode/btnOneKeyBuy");
        Assert.False(SoundPlaying());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SelectCarPagesAndPicks() { Sandbox.Run(SelectCarPagesAndPicksBody); }

    static void SelectCarPagesAndPicksBody()
    {
        // Cars up to 3 are unlocked and car 2 is in use, so the picker opens centred on 2.
        Host host = TaskTests.BootPastGuide(data => { data.iMaxLockedCarId = 3; data.iCurUsedCarId = 2; });
        host.Execute("tap bottomNode/leftExpandNode/ChangeCarBtn");
        host.Wait(1);
        UICenterOnChild center = host.Find("panel/ScrollView").GetComponent<UICenterOnChild>();
        Assert.Equal("2", center.GetCenterChild().name);
        // Each -200 swipe moves the centre up one car, so two swipes reach 4. Car 4 is past the
        // unlocked 3, so it shows the merge hint and its button is disabled.
        host.Execute("swipe panel/ScrollView -200");
        host.Execute("swipe panel/ScrollView -200");
        Assert.Equal("4", center.GetCenterChild().name);
        string screen = host.Execute("screen");
        Assert.Contains("num: Street Mini", screen);
        Assert.Contains("txt1: Merge to unlock", screen);
        Assert.Contains("(Button1) disabled", screen);
        host.Execute("swipe panel/ScrollView 200");
        Assert.Equal("3", center.GetCenterChild().name);
        // Picking 3 puts it in use, closes the page and spawns car03 as the player car.
        host.Execute("tap Button1");
        Assert.Equal(3, Global.gPlayerData.iCurUsedCarId);
        Assert.False(PageMgr.allPages["UISelectCar"].isActived);
        Assert.Equal("car03(Clone)", CarMgr.GetInstance().PlayerCar.name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExchangeCoinsForDaiBi() { Sandbox.Run(ExchangeCoinsForDaiBiBody); }

    static void ExchangeCoinsForDaiBiBody()
    {
        // With 35000 coins the max button allows 3 units. After add the count is 2, and the page
        // shows 20.00K to pay, about 10000 each.
        Host host = TaskTests.BootPastGuide(data => { data.nOwnMoney = 35000; });
        host.Execute("tap leftTopNode/img_gold_res_bg/moneybutton");
        host.Wait(1);
        InputField input = host.Find("centerNode/ValueText").GetComponent<InputField>();
        Assert.Equal("1", input.text);
        host.Execute("tap centerNode/maxBtn");
        Assert.Equal("3", input.text);
        // Min and then minus both stay at the floor of 1.
        host.Execute("tap centerNode/minBtn");
        host.Execute("tap centerNode/minusBtn");
        Assert.Equal("1", input.text);
        host.Execute("tap centerNode/addBtn");
        Assert.Contains("consumeText: 20.00K", host.Execute("screen"));
        // Typing -9x leaves the field showing 3, and an empty entry shows 1.
        host.Execute("type centerNode/ValueText -9x");
        Assert.Contains("centerNode/ValueText: 3\n", host.Execute("screen"));
        host.Execute("type centerNode/ValueText");
        Assert.Equal("1", input.text);
        host.Execute("type centerNode/ValueText 2");
        decimal money = Global.gPlayerData.nOwnMoney;
        host.Execute("tap centerNode/exchangeBtn");
        Assert.Equal(2m, Global.gPlayerData.iOwnDaiBi);
        Assert.InRange(money - Global.gPlayerData.nOwnMoney, 19950, 20000);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RecycleDaiBiIntoCoins() { Sandbox.Run(RecycleDaiBiIntoCoinsBody); }

    static void RecycleDaiBiIntoCoinsBody()
    {
        // Two DaiBi show as 10K. One more is bought for about 10000 of the 15000 coins, so 3 are
        // recycled for 15000 to 15050 coins, and the recycle button then goes away.
        Host host = TaskTests.BootPastGuide(data => { data.iOwnDaiBi = 2; data.nOwnMoney = 15000; });
        host.Execute("tap leftTopNode/Btns/recycleBtn");
        host.Wait(1);
        Assert.Contains("moneyNum: 10K", host.Execute("screen"));
        Sandbox.Tap(host, "UIFeedback/CloseBtn");
        Sandbox.Tap(host, "leftTopNode/img_gold_res_bg/moneybutton");
        Sandbox.Tap(host, "centerNode/exchangeBtn");
        Sandbox.Tap(host, "UIExchange/CloseBtn");
        Assert.Equal(3m, Global.gPlayerData.iOwnDaiBi);
        Sandbox.Tap(host, "leftTopNode/Btns/recycleBtn");
        decimal money = Global.gPlayerData.nOwnMoney;
        host.Execute("tap yesBtn");
        Assert.InRange(Global.gPlayerData.nOwnMoney - money, 15000, 15050);
        Assert.Equal(0m, Global.gPlayerData.iOwnDaiBi);
        Assert.Null(host.Find("leftTopNode/Btns/recycleBtn"));
        Assert.Empty(Engine.Exceptions);
    }
}
