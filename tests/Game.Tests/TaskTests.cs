/*
 * Tests the task system: progress from a merge, the daily reset on a new day, claiming on the task
 * page's daily and achievement tabs, and the new-car reward. BootPastGuide is also used by other
 * test classes. It boots a save with the guide complete and the daily task date set to now, so the
 * daily list is not reset unless setup moves that date back. Task entries are written into
 * TaskInfoDic before boot, and the asserts read the same dictionary and the page text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TaskTests
{
    internal static Host BootPastGuide(Action<PlayerData> setup)
    {
        return Sandbox.Boot(data =>
        {
            data.iGuideId = GuideEnum.Complete;
            data.everyDayTask = DateTime.Now;
            setup(data);
        });
    }

    [Fact]
    public void MergeAdvancesTasksGrantsTheNewCarAndNewDayResetsDaily() { Sandbox.Run(MergeAdvancesTasksAndNewDayResetsDailyBody); }

    static void MergeAdvancesTasksAndNewDayResetsDailyBody()
    {
        Host host = BootPastGuide(data =>
        {
            // A task date a month old makes boot treat this start as a new day.
            data.everyDayTask = DateTime.Now.AddMonths(-1);
            for (int id = 101; id <= 113; id++) data.TaskInfoDic[id] = new TaskProgressInfo(id, 2, 3, 0, 1, 0);   // dropped from the table
            data.iMaxLockedCarId = 4;
            // Two level-4 cars with 4 unlocked, so the merge makes the first level-5 car.
            data.curItemCarId[0] = data.curItemCarId[1] = 4;
            // Task 1 is at 9 of 10 and already claimed. The new-day reset clears IsGet and the
            // count, so the merge leaves it at 1, while achievement 13 goes from 7 to 8.
            data.TaskInfoDic[1] = new TaskProgressInfo(1, 1, 1, 0, 10, 9) { IsGet = true };
            data.TaskInfoDic[13] = new TaskProgressInfo(13, 2, 1, 0, 100, 7);
        });
        var tasks = Global.gPlayerData.TaskInfoDic;
        Assert.False(tasks[1].IsGet);
        // No red point before the merge; getting the level-5 car completes task 5 and lights it.
        Assert.Null(host.Find("rightTopNode/TaskBtn/taskRedPoint"));
        host.Execute("drag gunsNode/1/gun_Icon gunsNode/0/gun_Icon");
        host.Wait(1);
        Assert.Equal(5, Global.gPlayerData.curItemCarId[0]);
        Assert.Equal(1, tasks[1].currentNum);    // daily merge, reset on the new day
        Assert.Equal(8, tasks[13].currentNum);   // achievement merge, kept
        Assert.Equal(1, tasks[5].currentNum);    // got a car of level 5
        Assert.Equal(0, tasks[6].currentNum);
        Assert.NotNull(host.Find("rightTopNode/TaskBtn/taskRedPoint"));
        Assert.Equal(5, Global.gPlayerData.iMaxLockedCarId);
        Assert.True(Sandbox.IsOpen("UINewCar"));
        // The get button with its ad adds 25 diamonds to the starting 20.
        host.Execute("tap group_v/getButton");
        host.Wait(3);
        Assert.Equal(45, Global.gPlayerData.iOwnDiamond);
        Assert.False(Sandbox.IsOpen("UINewCar"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TaskPageListsAndClaims() { Sandbox.Run(TaskPageListsAndClaimsBody); }

    static void TaskPageListsAndClaimsBody()
    {
        Host host = BootPastGuide(data =>
        {
            // Daily tasks 1 and 3 are complete and task 4 is at 1 of 5. Achievement 5 is also
            // complete, so the red point shows at boot.
            data.TaskInfoDic[1] = new TaskProgressInfo(1, 1, 1, 0, 10, 10);
            data.TaskInfoDic[3] = new TaskProgressInfo(3, 1, 2, 0, 3, 3);
            data.TaskInfoDic[4] = new TaskProgressInfo(4, 1, 2, 0, 5, 1);
            data.TaskInfoDic[5] = new TaskProgressInfo(5, 2, 3, 5, 1, 1);
        });
        Assert.NotNull(host.Find("rightTopNode/TaskBtn/taskRedPoint"));
        host.Execute("tap rightTopNode/TaskBtn");
        host.Wait(1);
        string screen = host.Execute("screen");
        Assert.Contains("Content/0/desc: Merge cars 10 times", screen);
        Assert.Contains("Content/1/Slider/count: (3/3)", screen);
        // Row 2 shows Locked.
        Assert.Contains("Content/2/Button/priceText: Locked", screen);
        Assert.Contains("Content/3/Slider/count: (1/5)", screen);
        Assert.Contains("(task/ScrollView/Viewport/Content/3/Button) disabled", screen);

        // Tapping the disabled button of unfinished task 4 gives nothing, and diamonds stay at 20.
        host.Execute("tap task/ScrollView/Viewport/Content/3/Button");
        Assert.Equal(20, Global.gPlayerData.iOwnDiamond);
        decimal money = Global.gPlayerData.nOwnMoney;
        // The first tap on row 0 claims task 1 for 2000 to 2050 coins. The second claims task 3
        // for 10 diamonds. Row 0 then shows task 1's next stage (0/30), and collected task 3 sits
        // in row 3 without a button.
        host.Execute("tap task/ScrollView/Viewport/Content/0/Button");
        Assert.InRange(Global.gPlayerData.nOwnMoney - money, 2000, 2050);
        host.Execute("tap task/ScrollView/Viewport/Content/0/Button");
        host.Wait(1);
        Assert.Equal(30, Global.gPlayerData.iOwnDiamond);
        Assert.True(Global.gPlayerData.TaskInfoDic[1].IsGet && Global.gPlayerData.TaskInfoDic[3].IsGet);
        screen = host.Execute("screen");
        Assert.Contains("Content/0/Slider/count: (0/30)", screen);
        Assert.Contains("Content/3/desc: Watch 3 videos", screen);
        Assert.Contains("Content/3/GetTxt: Collected", screen);
        Assert.Null(host.Find("Content/3/Button"));
        // Claims are written to PlayerData.json at once.
        Assert.Contains("\"IsGet\": true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerData.json")));

        Sandbox.Tap(host, "Toggles/Toggle1");
        screen = host.Execute("screen");
        Assert.Contains("Other/ScrollView/Viewport/Content/0/desc: Get a level 5 car", screen);
        Assert.DoesNotContain("task/ScrollView", screen);
        Assert.Contains("(Other/ScrollView/Viewport/Content/1/Button) disabled", screen);
        // Row 1 on the achievement tab is disabled. Row 0 claims task 5 for 10 diamonds, and the
        // further taps on rows 0 and 10 add nothing.
        host.Execute("tap Other/ScrollView/Viewport/Content/1/Button");
        Sandbox.Tap(host, "Other/ScrollView/Viewport/Content/0/Button");
        host.Execute("tap Other/ScrollView/Viewport/Content/0/Button");
        host.Execute("tap Other/ScrollView/Viewport/Content/10/Button");
        host.Wait(1);
        Assert.Equal(40, Global.gPlayerData.iOwnDiamond);
        Assert.True(Global.gPlayerData.TaskInfoDic[5].IsGet);
        // With tasks 1, 3 and 5 claimed and task 4 unfinished, the red point goes out.
        Assert.Null(host.Find("rightTopNode/TaskBtn/taskRedPoint"));
        Sandbox.Tap(host, "Toggles/Toggle");
        screen = host.Execute("screen");
        // Back on the daily tab, row 0 shows task 1's next target of 30 merges.
        Assert.Contains("task/ScrollView/Viewport/Content/0/desc: Merge cars 30 times", screen);
        Assert.DoesNotContain("Other/ScrollView", screen);
        Assert.Empty(Engine.Exceptions);
    }
}
