/*
 * The level opening panel, 拔吸管, 洗酸奶瓶, 加酸奶 and the game-over return,
 * then the rules they rest on: the warning line, the gun's hold time, the machines' turns, the handle.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives scenes through command scripts passed to Run (scene, wait, tap, hold, drag with world
/// coordinates and seconds) and checks the log lines it returns, objects found by name, and
/// PlayerPrefs. Within a test, each Run continues from where the previous one stopped, so waits add
/// up and later checks depend on earlier timing. TextOf, X and Anim read a named object's UI text,
/// world x position and last DragonBones animation name.
/// </summary>
public class StrawWashFillTests : Play
{
    // 拔吸管 from the start: the first three bottles are pulled while the conveyor waits at the warning
    // line, the next three as they pass x -6 (one every 1.5 s)
    const string PullSix = "scene 拔吸管\nwait 9.6\ntap 4 -3.5\ntap -2 -3.5\ntap -8 -3.5\nwait 5.8\n" +
                           "tap -6 -3.5\nwait 1.46\ntap -6 -3.5\nwait 1.46\ntap -6 -3.5";
    // 加酸奶 up to the handle: each machine is tapped once it has come down over the cup
    const string FillCup = "scene 加酸奶\nwait 4.2\ntap 9.9 0.9\nwait 11.2\ntap 24 1.7\nwait 8.2\ntap 38 3.2\nwait 8.2";
    /// <summary>
    /// Drags the handle at x 58 down from y 3.5 to 1.5; the handle test shows that a tap or the
    /// reverse drag does not cap the cup.
    /// </summary>
    const string Pull = "drag 58 3.5 58 1.5";

    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static float X(string name) => Find(name).transform.position.x;
    /// <summary>
    /// Gives null instead of throwing when the armature has not played any animation yet.
    /// </summary>
    static string Anim(string name) => Find(name).GetComponent<UnityArmatureComponent>().animation.lastAnimationState?.name;

    [Fact]
    public void OpeningPanel_ShowsTitleSkillsAndScores_ThenClosesAfter6s_AndStartsTheLevel()
    {
        // Stops at 5.9 s, just before the 6 s close, so the panel is still up; the later wait 0.2
        // crosses the close.
        Run("scene 拔吸管\nwait 5.9");
        var mask = Find("Mask");
        Assert.Equal("拔吸管", TextOf("Title"));
        var skills = new[] { "专注力", "观察力", "动手能力", "反应力" };
        Assert.Equal(skills, skills.Select(TextOf));
        // Reads the private _items array through the Field helper, because the score rows are not
        // looked up by name.
        var items = Field<GameObject[]>(Find("GameStartTipsMgr").GetComponent<GameStartTipsMgr>(), "_items");
        Assert.Equal(new[] { "90", "80", "85", "75" }, items.Select(i => i.transform.Find("Score").GetComponent<Text>().text));
        // Each fill amount is the score above divided by 100, e.g. "85" gives 0.85.
        Assert.Equal(new[] { 0.9f, 0.8f, 0.85f, 0.75f }, items.Select(i => i.transform.Find("圆").GetComponent<Image>().fillAmount));
        Assert.True(mask.activeSelf);
        // The conveyor has not moved from its start position of -30 while the panel is open.
        Assert.Equal(-30, X("ChuanSongDai1"));

        var log = Run("wait 0.2");
        Assert.False(mask.activeSelf);
        Assert.Contains("[audio] 机械2", log);
        Assert.True(X("ChuanSongDai1") > -30);
        NoErrors();
    }

    [Fact]
    public void PullStraw_SixBottles_CountDownAndOpenWashBottle()
    {
        var log = Run(PullSix + "\nwait 1.7");
        Assert.Contains("完成拔吸管关卡", log);
        // The counter starts at six and goes down by one for each pulled straw, so six pulls reach
        // "X 0".
        Assert.Equal("X 0", TextOf("TxtCount"));
        Assert.True(Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().isPlaying);
        Assert.Empty(GameObject.FindGameObjectsWithTag("BottleClean"));

        log = Run("wait 5.6");
        // Only scene-load lines are compared, in order, so the loading scene must come before the
        // next level.
        Assert.Equal(new[] { "[scene] SceneLoading", "[scene] 洗酸奶瓶" }, log.Where(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void WashBottle_ThreeBottlesHeld3s_OpenAddYogurt()
    {
        // Each hold at (1, 1.5) lasts 3.1 s, just over the 3 s a bottle needs, and the waits in
        // between let the next bottle arrive.
        var log = Run("scene 洗酸奶瓶\nwait 4.1\nhold 1 1.5 3.1\nwait 3.5\nhold 1 1.5 3.1\nwait 3.5\nhold 1 1.5 3.1\nwait 2.5");
        Assert.Equal(3, log.Count(l => l == "完成一个"));
        Assert.Contains("完成洗瓶子关卡", log);
        Assert.All(new[] { "CleanBottle1", "CleanBottle2", "CleanBottle3" }, n => Assert.NotNull(Find(n)));

        log = Run("wait 6");
        Assert.Equal(new[] { "[scene] SceneLoading", "[scene] 加酸奶" }, log.Where(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void AddYogurt_ThreeMachinesAndTheHandle_CapTheCupAndEndTheGame()
    {
        var log = Run(FillCup + "\n" + Pull + "\nwait 2.6");
        Assert.Contains("完成加酸奶关卡", log);
        Assert.NotNull(Find("果肉"));
        Assert.Equal("Idle", Anim("瓶子酸奶"));
        Assert.NotNull(Find("瓶盖"));
        Assert.Equal("PullHandleAll", Anim("封盖机Anim"));
        Assert.NotNull(Find("GameOverAnim"));
        NoErrors();
    }

    [Fact]
    public void GameOver_PlaysTheAnimation_CountsThePlay_AndReturnsToLevelSelect()
    {
        var log = Run(FillCup + "\n" + Pull + "\nwait 2.6");
        Assert.Contains("[audio] 通关", log);
        Assert.Equal("Start", Anim("GameOverAnim"));
        // The play count is still 0 while the animation runs and only becomes 1 after the next 2
        // s.
        Assert.Equal(0, PlayerPrefs.GetInt("GamePlayTimes"));

        log = Run("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayTimes"));
        // AddRange keeps the earlier lines, so the scene check below sees the loading scene and
        // the level select together.
        log.AddRange(Run("wait 2.5"));
        Assert.Equal(new[] { "[scene] SceneLoading", "[scene] 关卡选择" }, log.Where(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void WarningLine_StopsTheConveyorUnderTheHint_OnlyForTheFirstBottle_AndABottleCountsOnce()
    {
        var log = Run("scene 拔吸管\nwait 9.6");
        float belt = X("ChuanSongDai1");
        Run("wait 1");
        // The belt x is unchanged after one more second, which shows the conveyor is stopped at
        // the warning line.
        Assert.Equal(belt, X("ChuanSongDai1"));
        Assert.Equal(new Vector3(4, -3.5f), Find("Finger").transform.position);
        Assert.Equal("Warning", Anim("Alarm"));
        Assert.Contains("[audio] 点击瓶子抽出吸管", log);

        // the same bottle tapped twice counts once; the conveyor goes on
        Run("tap 4 -3.5\ntap 4 -3.5\nwait 1.7");
        // "X 5" means that of the two taps on the same bottle, only one was counted.
        Assert.Equal("X 5", TextOf("TxtCount"));
        Assert.Null(Find("Finger"));
        // the second bottle crosses the line (alarm) without stopping the conveyor
        belt = X("ChuanSongDai1");
        log = Run("wait 1.5");
        Assert.Contains("[audio] 警报短", log);
        // The belt moves 6 units in 1.5 s, i.e. 4 per second; the check allows 2 decimal places of
        // drift.
        Assert.Equal(belt + 6, X("ChuanSongDai1"), 2);
        NoErrors();
    }

    [Fact]
    public void WaterGun_ReleasedBefore3sOrHeldOffTheGun_FinishesNoBottle()
    {
        var log = Run("scene 洗酸奶瓶\nwait 4.1\nhold 1 1.5 2.5");
        // After a 2.5 s hold, which is too short, the gun is back at x 0.25 with the water
        // stopped.
        Assert.Equal(0.25f, X("WaterGun"));
        Assert.False(Find("Ps_Water").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("Idle", Anim("WaterTub"));
        Assert.Contains("[audio] stop 冲水短", log);

        // This hold lasts long enough but is at (-3, 0), away from the gun, so no bottle is
        // finished.
        log.AddRange(Run("hold -3 0 3.1\nwait 2.5"));
        Assert.DoesNotContain("完成一个", log);
        Assert.Equal(-1.8f, Find("Cup").transform.position.y);
        NoErrors();
    }

    [Fact]
    public void Machine_TappedBeforeTheCupArrives_DoesNothing_ThenWorksOnce()
    {
        // At 2 s the machine has not yet come down over the cup, so the tap produces no machine
        // sound.
        var log = Run("scene 加酸奶\nwait 2\ntap 9.9 0.9");
        Assert.DoesNotContain("[audio] 机械3", log);
        Assert.True(Find("消毒机").GetComponent<Collider2D>().enabled);

        log = Run("wait 2.2\ntap 9.9 0.9\ntap 9.9 0.9");
        // The second tap adds no sound because the first working tap turns off the collider.
        Assert.Single(log, "[audio] 机械3");
        Assert.False(Find("消毒机").GetComponent<Collider2D>().enabled);
        Assert.Equal("Click", Anim("消毒机Anim"));
        NoErrors();
    }

    [Fact]
    public void Handle_TappedOrPushedUp_DoesNotCapTheCup_PulledDownDoes()
    {
        // A tap and an upward drag on the handle, followed by the wait, must leave the cup without
        // a cap.
        var log = Run(FillCup + "\ntap 58 3.5\ndrag 58 1.5 58 3.5\nwait 0.6");
        Assert.Null(Find("瓶盖"));
        Assert.DoesNotContain("[audio] door", log);

        Run(Pull + "\nwait 0.5");
        Assert.NotNull(Find("瓶盖"));
        NoErrors();
    }
}
