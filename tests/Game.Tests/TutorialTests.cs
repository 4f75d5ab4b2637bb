/*
 * Two xUnit tests drive the tutorial through a sandboxed host. They issue text commands such as
 * screen, tap, collide and drag, advance time with Wait, and assert on the guide step held in the
 * global player data. The first test plays a fresh boot from the race to the car merge. The second
 * boots at the saved race step and checks that a crash restarts the race.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Reads the global on every access, so each assert sees the state left by the latest command.
    /// </summary>
    static PlayerData Data { get { return Global.gPlayerData; } }

    [Fact]
    public void TutorialRunsFromRaceToMerge() { Sandbox.Run(TutorialBody); }
    static void TutorialBody()
    {
        Host host = Sandbox.Boot();
        Assert.Contains("bgImg/Text: Tap to start the race", host.Execute("screen"));
        host.Execute("tap otherPar/btnFight");
        Assert.True(Sandbox.IsOpen("UIGuideFight"));
        host.Wait(6);
        host.Execute("tap FightButton");
        host.Wait(3.2f);
        Assert.Contains("bgImg/Text: Hold to turn left", host.Execute("screen"));
        host.Execute("collide enter zhongdian(Clone)");
        Assert.Equal(GuideEnum.Guide03, Data.iGuideId);
        host.Wait(3.5f);
        host.Execute("tap Group_V/RewardBtn");
        host.Wait(3);
        Assert.Equal(25, Data.iOwnDiamond);
        Assert.Contains("bgImg/Text: Tap to buy a car", host.Execute("screen"));
        host.Execute("tap otherPar/btnOneKeyBuy");
        Assert.Equal(GuideEnum.Guide04, Data.iGuideId);
        // Dragging slot 1 onto slot 0 merges the bought cars, which should complete the guide.
        host.Execute("drag otherPar/1/gun_Icon otherPar/0/gun_Icon");
        host.Wait(1);
        Assert.Equal(GuideEnum.Complete, Data.iGuideId);
        Assert.False(Sandbox.IsOpen("UIGuide"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedRaceStepResumesAndADeathRetries() { Sandbox.Run(ResumeBody); }
    static void ResumeBody()
    {
        // Sets the saved guide step before boot, so the game resumes at the race step.
        Host host = Sandbox.Boot(d => d.iGuideId = GuideEnum.Guide02);
        host.Execute("tap bottomNode/leftExpandNode/btnFight");
        Assert.True(Sandbox.IsOpen("UIGuideFight"));
        host.Wait(6);
        host.Execute("tap FightButton");
        host.Wait(2);
        // Leaving map piece 1 is the death, which should reset the car to the road origin with no
        // end screen.
        host.Execute("collide exit MapRoot/1");
        host.Wait(1.1f);
        Assert.True(Sandbox.IsOpen("UIGuideFight") && !Sandbox.IsOpen("UIEndFight"));
        Assert.Equal(NewMapRoad.Inst().GetOriginVector(), CarMgr.GetInstance().PlayerCar.position);
        // Empty output means the retry tap produced no error text.
        Assert.Equal("", host.Execute("tap FightButton"));
        host.Wait(2);
        Assert.True(GameInit.g_Init.IsPlay);
        Assert.Equal(GuideEnum.Guide02, Data.iGuideId);
        Assert.Empty(Engine.Exceptions);
    }
}
