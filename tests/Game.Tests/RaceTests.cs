/*
 * Covers the race mode: the fight button and its countdown, drifting while pressed, falling off
 * the road, reviving, reaching the finish, and the rating prompt. Each body boots a fresh save
 * with the guide complete and moves the race on with timed waits and with collide commands that
 * send enter or exit to named objects. The player car is read from CarMgr each time. Fall is
 * shared by several bodies; it starts a race, leaves the road through MapRoot/1 and waits until
 * the failed end page is up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    static PlayerData Data { get { return Global.gPlayerData; } }
    /// <summary>
    /// Read on each use, so it always returns the car CarMgr currently holds, including after a
    /// revive or a car change.
    /// </summary>
    static CarControl Car { get { return CarMgr.GetInstance().PlayerCar; } }

    static Host Boot(int level = 1)
    {
        return Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.iMapLevel = level; });
    }

    /// <summary>Races for the given time, then leaves the road and waits out the ground check.</summary>
    static void Fall(Host host, float run)
    {
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        host.Wait(run);
        // Leaving road piece MapRoot/1 sets isFly; the 1.1-second wait follows before the fall
        // counts.
        host.Execute("collide exit MapRoot/1");
        Assert.True(Car.isFly);
        host.Wait(1.1f);
    }

    [Fact]
    public void RaceStartsAfterTheCountdownAndSteers() { Sandbox.Run(StartBody); }
    static void StartBody()
    {
        Host host = Sandbox.Boot(d => { d.iGuideId = GuideEnum.Complete; d.curItemCarId[1] = 5; });
        decimal money = Data.nOwnMoney;
        // The countdown page turns input off, so a tap there returns that text instead of the
        // empty string Sandbox.Tap expects.
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        Assert.True(Sandbox.IsOpen("UICountDown"));
        Assert.Equal("input is off\n", host.Execute("tap TimeText"));
        // After 1.6 seconds the countdown has ended, the progress and fight pages are open and
        // play has started.
        host.Wait(1.6f);
        Assert.True(Sandbox.IsOpen("UIProgress") && Sandbox.IsOpen("UIFight") && GameInit.g_Init.IsPlay);
        Assert.True(RenderSettings.fog);
        Vector3 start = Car.position;
        // Holding press drifts the car, and both its x and z drop from the start point.
        host.Execute("press");
        host.Wait(0.3f);
        Assert.True(Car.isDrifting);
        Assert.True(Car.position.x < start.x && Car.position.z < start.z);
        host.Execute("release");
        host.Wait(0.5f);
        Assert.False(Car.isDrifting);
        // After release the yaw must hold still over 0.3 seconds, so the car drives straight
        // again.
        float yaw = Car.transform.eulerAngles.y;
        host.Wait(0.3f);
        Assert.Equal(yaw, Car.transform.eulerAngles.y);
        Assert.DoesNotContain("ProgressText: 0%", host.Execute("screen"));
        Assert.True(Data.nOwnMoney - money >= 76.3m);   // the level 5 car pays on its own timer too
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FallEndsOnTheFailedPage() { Sandbox.Run(FallBody); }
    static void FallBody()
    {
        // Level 15 builds nine scheduleMesh pieces under MapRoot. A fall 2 seconds in goes
        // straight to the failed page and skips the revive page.
        Host host = Boot(15);
        Fall(host, 2);
        Assert.Equal(9, GameObject.Find("MapRoot").GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("scheduleMesh")));
        Assert.True(Car.isDie);
        Assert.False(Sandbox.IsOpen("UIResurgence"));
        Assert.Contains("TitleText: Challenge Failed", host.Execute("screen"));
        // Taking the reward returns to the main page and puts the car back at the road origin. It
        // counts one failure and keeps the map level at 15.
        host.Execute("tap Group_V/RewardBtn");
        host.Wait(0.5f);
        Assert.True(Sandbox.IsOpen("UIGameMain") && !Sandbox.IsOpen("UIEndFight"));
        Assert.Equal(NewMapRoad.Inst().GetOriginVector(), Car.position);
        Assert.Equal(15, Data.iMapLevel);
        Assert.Equal(1, Data.MapFailCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReviveRebuildsTheRoadAndTimesOut() { Sandbox.Run(ReviveBody); }
    static void ReviveBody()
    {
        // After 8 seconds of racing, leaving MapRoot/7 brings up the revive page.
        Host host = Boot(15);
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        host.Wait(8);
        host.Execute("collide exit MapRoot/7");
        host.Wait(1.1f);
        Assert.True(Sandbox.IsOpen("UIResurgence"));
        // Reviving restarts the countdown and rebuilds the road: the first grid has no road
        // transform yet and the car is back at the origin.
        host.Execute("tap ResurgenceBtn");
        host.Wait(0.2f);
        Assert.True(Sandbox.IsOpen("UICountDown") && !Sandbox.IsOpen("UIResurgence"));
        Assert.Null(NewMapRoad.Inst().mapInfo.roadGrids[0].roadTrans);
        Assert.Equal(NewMapRoad.Inst().GetOriginVector(), Car.position);
        host.Wait(4);
        Assert.True(GameInit.g_Init.IsPlay && !Car.isDie);
        // A second fall brings up the revive page again. Left untouched for 3.2 seconds, it closes
        // and the failed end page opens.
        host.Execute("collide exit MapRoot/8");
        host.Wait(1.1f);
        Assert.True(Sandbox.IsOpen("UIResurgence"));
        host.Wait(3.2f);
        Assert.True(Sandbox.IsOpen("UIEndFight") && !Sandbox.IsOpen("UIResurgence"));
        Assert.Contains("TitleText: Challenge Failed", host.Execute("screen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FinishRaisesTheLevelOnceAndGrantsTheVideoReward() { Sandbox.Run(FinishBody); }
    static void FinishBody()
    {
        // Entering the finish object sets isFinish. After the effect page the end page shows a
        // reward of 9 and the level is already 51.
        Host host = Boot(50);
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        host.Wait(2);
        host.Execute("collide enter zhongdian(Clone)");
        Assert.True(Car.isFinish);
        host.Wait(1.1f);
        Assert.True(Sandbox.IsOpen("UIPlayEffect"));
        host.Wait(2.4f);
        Assert.Contains("MoneyText: x 9", host.Execute("screen"));
        // The video button pays three times the shown reward, 20 starting diamonds plus 9 × 3
        // giving 47, and does not raise the level a second time.
        Assert.Equal(51, Data.iMapLevel);
        host.Execute("tap Group_V/DoubleBtn");
        host.Wait(3);
        Assert.Equal(20 + 9 * 3, Data.iOwnDiamond);
        Assert.Equal(51, Data.iMapLevel);
        Assert.True(Sandbox.IsOpen("UIGameMain") && !Sandbox.IsOpen("UIEndFight"));
        Assert.Contains("LevelText: Level 51", host.Execute("screen"));
        // A race on level 51 runs the car at 42.5.
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        host.Wait(2);
        Assert.Equal(42.5f, Car.MoveSpeed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RatingPromptGrantsOnce() { Sandbox.Run(RatingBody); }
    static void RatingBody()
    {
        // On the first fall the rating prompt appears after the reward tap, and declining it
        // leaves diamonds at 20.
        Host host = Boot();
        Fall(host, 2);
        host.Execute("tap Group_V/RewardBtn");
        Assert.True(Sandbox.IsOpen("UIAppraise"));
        host.Execute("tap main/noBtn");
        Assert.False(Sandbox.IsOpen("UIAppraise"));
        Assert.Equal(20, Data.iOwnDiamond);
        // On the second fall, agreeing through both yes buttons grants 200 diamonds (20 to 220)
        // and sets isAppraise.
        Fall(host, 2);
        host.Execute("tap Group_V/RewardBtn");
        host.Execute("tap main/yesBtn");
        host.Execute("tap yes/yesBtn");
        Assert.Equal(220, Data.iOwnDiamond);
        Assert.True(Data.isAppraise);
        // On the third fall isAppraise is set, so the prompt no longer appears and nothing more is
        // granted.
        Fall(host, 2);
        host.Execute("tap Group_V/RewardBtn");
        Assert.False(Sandbox.IsOpen("UIAppraise"));
        Assert.Equal(220, Data.iOwnDiamond);
        Assert.Empty(Engine.Exceptions);
    }
}
