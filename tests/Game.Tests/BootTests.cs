/*
 * Boots with default data and reads the screen dump for the main page, 1.00K gold and the one-key
 * buy button.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesMainPage() { Sandbox.Run(BootReachesMainPageBody); }

    static void BootReachesMainPageBody()
    {
        Host host = Sandbox.Boot();
        string screen = host.Execute("screen");
        Assert.Contains("[UIGameMain]", screen);
        Assert.Contains("Text_gold_num: 1.00K", screen);
        Assert.Contains("(bottomNode/btnOneKeyBuy)", screen);
        Assert.Empty(Engine.Exceptions);
    }
}
