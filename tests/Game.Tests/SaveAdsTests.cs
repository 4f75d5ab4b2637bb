/*
 * Covers saving across two app starts, and the ad and analytics calls made at the end of a race.
 * The save test runs two bodies in one Sandbox.Run, and each body starts with fresh game statics.
 * The first body therefore passes its data folder, money and car ids to the second through
 * process-wide AppContext data, and the second boots straight from that folder. The race-end body
 * redirects console output to check the plugin and event lines that get logged.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveAdsTests
{
    [Fact]
    public void PauseAndFocusLossSaveForTheNextStart()
    {
        Sandbox.Run(FirstStartBody, SecondStartBody);
    }

    static void FirstStartBody()
    {
        // Merging slot 1's level-1 car into slot 0 leaves a level-2 car there and unlocks car 2.
        Host host = TaskTests.BootPastGuide(data => { data.curItemCarId[1] = 1; data.iOwnDiamond = 33; });
        AppContext.SetData("SaveAdsTests.dir", Application.persistentDataPath);
        host.Execute("drag gunsNode/1/gun_Icon gunsNode/0/gun_Icon");
        host.Wait(1);
        // Pausing must write PlayerData.json at once; the task step and the exact money are read
        // back from the file.
        host.Execute("pause on");
        string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerData.json"));
        Assert.Contains("\"currentNum\": 1,", save);
        Assert.Equal(Global.gPlayerData.nOwnMoney, Newtonsoft.Json.Linq.JObject.Parse(save)["nOwnMoney"].ToObject<decimal>());
        // The buy, the speed-up bought by video and the focus loss all come after the pause save;
        // the second start checks the car ids, the second task step and the speed-up time they
        // leave.
        host.Execute("tap bottomNode/btnOneKeyBuy");
        host.Execute("tap bottomNode/btnSpeed");
        host.Execute("tap VideoBtn");
        host.Execute("focus off");
        AppContext.SetData("SaveAdsTests.money", Global.gPlayerData.nOwnMoney);
        AppContext.SetData("SaveAdsTests.cars", string.Join(",", Global.gPlayerData.curItemCarId));
        Assert.Empty(Engine.Exceptions);
    }

    static void SecondStartBody()
    {
        Host host = Sandbox.Boot((string)AppContext.GetData("SaveAdsTests.dir"));
        PlayerData data = Global.gPlayerData;
        Assert.Equal((string)AppContext.GetData("SaveAdsTests.cars"), string.Join(",", data.curItemCarId));
        Assert.Equal(2, data.curItemCarId[0]);
        Assert.Equal(GuideEnum.Complete, data.iGuideId);
        Assert.Equal(33, data.iOwnDiamond);
        Assert.Equal(2, data.iMaxLockedCarId);
        Assert.Equal(1, data.TaskInfoDic[1].currentNum);
        Assert.Equal(1, data.TaskInfoDic[3].currentNum);
        // Speed-up time of 140 to 150 comes from the video tap in the first start.
        Assert.InRange(data.SpeedUpTime, 140, 150);
        Assert.True(data.nOwnMoney >= (decimal)AppContext.GetData("SaveAdsTests.money"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RaceEndPlaysFullScreenAdAndLogsEvents() { Sandbox.Run(RaceEndPlaysFullScreenAdAndLogsEventsBody); }

    static void RaceEndPlaysFullScreenAdAndLogsEventsBody()
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // The writer is synchronized so writes from any thread go into the one log, and the
        // finally block restores the real console even when an assert fails.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            // AdvScore starts at 5 and must be 0 once the full-screen ad has played at race end.
            Host host = TaskTests.BootPastGuide(data => { data.AdvScore = 5; });
            host.Execute("tap bottomNode/leftExpandNode/btnFight");
            host.Wait(3);
            host.Execute("collide enter zhongdian(Clone)");
            host.Wait(8);
            Assert.True(PageMgr.allPages["UIEndFight"].isActived);
            Assert.Equal(0, Global.gPlayerData.AdvScore);
            Assert.DoesNotContain("The video is not ready", host.Execute("screen"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            Console.SetOut(console);
        }
        string text = log.ToString();
        Assert.Contains("[ads plugin] ShowFullScreenVideo", text);
        // Each event must reach both analytics loggers.
        foreach (string e in new[] { "first_start_loading", "first_enter_game", "finish_map_1 {WinCount=win}" })
        {
            Assert.Contains("AppLog.OnEvent " + e, text);
            Assert.Contains("TalkingDataGA.OnEvent " + e, text);
        }
    }

}
