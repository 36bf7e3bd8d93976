/*
 * The mini games through the host: HighRisers, its tap hint and the stop-car game,
 * then the rules they rest on: unlocking by saved progress, the progress guard, UI clicks,
 * tips once per run, again / return.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : Play
{
    /// <summary>
    /// The taps have no waits between them, so a climb can only depend on the number of taps.
    /// </summary>
    static string Taps(int n) => string.Concat(Enumerable.Repeat("tap 0 0\n", n));
    static Button Btn(string name) => Find(name).GetComponent<Button>();
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    // 50 floors at 1.5 a tap: the 33rd tap shows 49.5 as 50, the goal of level 1
    const string Level1 = "scene HighRisers\nwait 1.1\nclick LevelBtn1\nwait 1.1\n";

    [Fact]
    public void HighRisers_Level1_TipsClimbToGoal_NextUnlocksLevel2()
    {
        // 32 taps make 48 floors at 1.5 each. The level panel is gone and the next panel does not
        // show yet.
        var output = Run(Level1 + Taps(32));
        Assert.Contains("[audio] 避开镂空楼层", output);
        Assert.True(Find("Level1").activeSelf);
        Assert.Null(Find("LevelPanel"));
        Assert.Equal("48/50", Text("HighText") + Text("MaxHigh"));
        Assert.Null(Find("NextPanel"));

        // The 33rd tap reaches the goal, and 1.3 s later the next panel is up.
        Run(Taps(1) + "wait 1.3");
        Assert.Equal("50/50", Text("HighText") + Text("MaxHigh"));
        Assert.NotNull(Find("NextPanel"));
        output = Run("click NextBtn\nwait 1.1");
        // Next saves level 2 and reloads the scene. After 1.1 s the unlock voice has played,
        // LevelBtn2 is open and LevelBtn3 is still locked.
        Assert.Equal(2, PlayerPrefs.GetInt("HighRisersLevel"));
        Assert.Contains("[scene] HighRisers", output);
        Assert.Contains("[audio] 解锁", output);
        Assert.True(Btn("LevelBtn2").interactable);
        Assert.False(Btn("LevelBtn3").interactable);
        NoErrors();
    }

    [Fact]
    public void PromptingHand_ShowsAtStart_HidesOnTap_ReturnsAfterIdleTime()
    {
        Run("scene HighRisers\nwait 1.1\nclick LevelBtn1\nwait 1.2");
        Assert.NotNull(Find("TapHand"));
        // Samples the hand's x scale every 0.1 s for 1 s; a spread above 0.2 shows it pulses.
        var scales = Enumerable.Range(0, 10).Select(_ => { Run("wait 0.1"); return Find("PromptingHand").transform.localScale.x; }).ToList();
        Assert.True(scales.Max() - scales.Min() > 0.2f);

        // Each tap hides the hand and restarts its idle wait. It is still hidden 4 s after the
        // last tap and back by 5.1 s.
        Run("tap 0 0\nwait 4\ntap 0 0\nwait 4");
        Assert.Null(Find("TapHand"));
        Run("wait 1.1");
        Assert.NotNull(Find("TapHand"));
        NoErrors();
    }

    [Fact]
    public void StopCar_PedestrianAtWallBringsNext_HitOneFailsAndReloads()
    {
        // By 8 s the scene's own Pedestrian is gone and a clone waits above y 4.5, walking.
        var output = Run("scene miniStopCarSmallGame\nwait 8");
        Assert.Null(Find("Pedestrian"));
        var next = Find("Pedestrian(Clone)");
        Assert.True(next.transform.position.y > 4.5f);
        var look = Assert.Single(next.GetComponentsInChildren<UnityArmatureComponent>());
        Assert.Equal("Walk", look.animation.lastAnimationState.name);

        Run("wait 2.5");
        Assert.Equal("Hit", look.animation.lastAnimationState.name);
        output = Run("wait 1");
        // Being hit prints only the failure line and the reload, nothing between.
        Assert.Equal(new[] { "小游戏失败", "[scene] miniStopCarSmallGame" }, output);
        NoErrors();
    }

    [Fact]
    public void LevelButtons_UnlockBySavedProgress_LockedOnesIgnoreClicks()
    {
        // With level 2 saved, LevelBtn2 is still shut at 0.1 s although the unlock voice has
        // already played; it opens by 1.1 s.
        PlayerPrefs.SetInt("HighRisersLevel", 2);
        var output = Run("scene HighRisers\nwait 0.1");
        Assert.True(Btn("LevelBtn1").interactable);
        Assert.False(Btn("LevelBtn2").interactable);
        Assert.Contains("[audio] 解锁", output);

        // A click on locked LevelBtn3 plays no click sound and leaves the level panel up; its 锁
        // child still shows.
        output = Run("click LevelBtn3\nwait 1.1");
        Assert.True(Btn("LevelBtn2").interactable);
        Assert.False(Btn("LevelBtn3").interactable);
        Assert.NotNull(Find("LevelBtn3/锁"));
        Assert.DoesNotContain("[audio] 点击", output);
        Assert.NotNull(Find("LevelPanel"));

        output = Run("click LevelBtn2\nwait 1.1");
        Assert.Contains("[audio] 传送门", output);
        Assert.True(Find("Level2").activeSelf);
        // Level 2's goal is 100 floors, and the count starts at 0.
        Assert.Equal("0/100", Text("HighText") + Text("MaxHigh"));
    }

    [Fact]
    public void Goal_NextNeverLowersProgress_UIClicksDoNotClimb()
    {
        PlayerPrefs.SetInt("HighRisersLevel", 3);
        // Had the click on HighText counted as a climb, 32 taps would make 33 climbs and the next
        // panel would show.
        Run(Level1 + "click HighText\n" + Taps(32));
        Assert.Null(Find("NextPanel"));
        var output = Run(Taps(1) + "wait 1.3\nclick NextBtn\nwait 0.1");
        Assert.Contains("[scene] HighRisers", output);
        // Next on level 1 reloads the scene but keeps the saved 3 and plays no unlock voice.
        Assert.Equal(3, PlayerPrefs.GetInt("HighRisersLevel"));
        Assert.DoesNotContain("[audio] 解锁", output);
    }

    [Fact]
    public void AfterGoal_AgainReplaysWithoutTips_ReturnGoesToEntrance()
    {
        // Taps past the goal are allowed. Again reloads the scene without moving saved progress
        // off 1.
        Run(Level1 + Taps(34) + "wait 1.3");
        var output = Run("click AgainBtn\nwait 0.1");
        Assert.Contains("[scene] HighRisers", output);
        Assert.Equal(1, PlayerPrefs.GetInt("HighRisersLevel"));

        // Again has already loaded the scene, so only the level pick is repeated. The tip voice
        // stays silent on this second round, and Return goes through SceneLoading to 游戏入口.
        output = Run(Level1.Replace("scene HighRisers\n", "") + Taps(34) + "wait 1.3\nclick ReturnBtn\nwait 2.5");
        Assert.DoesNotContain("[audio] 避开镂空楼层", output);
        Assert.Equal(new[] { "[scene] SceneLoading", "[scene] 游戏入口" }, output.Where(l => l.StartsWith("[scene]")));
        NoErrors();
    }
}
