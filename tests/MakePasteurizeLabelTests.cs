/*
 * 制作酸奶, 巴氏消毒 and 贴标签 through the host, then the rules they rest on:
 * step order, the handle's pull direction, the heat bands and the fan, the label's drop and the
 * carving time.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MakePasteurizeLabelTests : Play
{
    /// <summary>
    /// Throws a NullReferenceException when no active object has that name, because GameObject.Find
    /// then returns null; the same holds for the other helpers built on Find.
    /// </summary>
    static bool Interactable(string name) => Find(name).GetComponent<Button>().interactable;
    /// <summary>
    /// Takes the first DragonBones armature found under the object and gives the name of its last
    /// played state, or null when nothing has played yet.
    /// </summary>
    static string Anim(string name) => Find(name).GetComponentInChildren<UnityArmatureComponent>().animation.lastAnimationState?.name;
    /// <summary>
    /// Local y, so it is measured in the pointer's parent space; the heat-band and clamp numbers
    /// below are in that space.
    /// </summary>
    static float PointerY => Find("Pointer").transform.localPosition.y;
    /// <summary>
    /// Checks only x and y of the world position, each to within 0.01, and puts the actual position
    /// in the failure message.
    /// </summary>
    static void At(string name, float x, float y)
    {
        var p = Find(name).transform.position;
        Assert.True(System.Math.Abs(p.x - x) < 0.01f && System.Math.Abs(p.y - y) < 0.01f, name + " at " + p);
    }
    // fans every 2 s: 1 s down, 1 s up, so the pointer keeps its height
    static string Fan(int n) => string.Concat(Enumerable.Repeat("tap 6 -2\nwait 2\n", n));
    // one bottle after the opening panel: drop the label on the bottle, carve 1.2 s
    const string Bottle = "wait 6\ndrag -5 -2 0 -0.5\nwait 0.6\nhold 3.5 -0.5 1.2\n";

    [Fact]
    public void MakeYogurt_StepsInOrder_ThenPullHandle_Loads贴标签()
    {
        // Each step waits long enough for the next button to open: 6 s after Step1_1 and 4 s after
        // Step1_2 (the ordering test pins these to the tenth). The last 6.2 s leave time for the
        // handle voice.
        var output = Run("scene 制作酸奶\nwait 2.5\nclick Step1_1\nwait 6\nclick Step1_2\nwait 4\nclick Step1_3\nwait 6.2");
        // The filter keeps only the three add voices and the homogenizer line, in the order they
        // were printed, so an extra or early voice fails the match.
        Assert.Equal(new[] { "[audio] 加上益生菌", "[audio] 加上白糖", "[audio] 加上粘稠剂", "[audio] 拉动把手启动均质器" },
            output.Where(l => l.StartsWith("[audio] 加上") || l.Contains("均质器")));
        Assert.Null(Find("Blender"));
        var finger = Find("Finger").transform.position;
        // The finger hint sits exactly on x 8, within the span the handle drag below covers, from
        // y 1.7 down to -3.7.
        Assert.True(finger.x == 8 && finger.y <= 1.7f && finger.y > -3.7f);

        output = Run("drag 8 1.7 8 -3.7\nwait 6.5");
        Assert.Contains("完成制作酸奶关卡", output);
        // Uses Last because the run also printed the earlier scene line for 制作酸奶.
        Assert.Equal("[scene] 贴标签", output.Last(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void Pasteurize_FanningKeepsTheNormalBand10s_Loads酸奶发酵()
    {
        // Fanning starts at 11 s and Fan(5) adds 10 s, so the pointer is held for 10 s; no alarm
        // voice means it never left the normal band.
        var output = Run("scene 巴氏消毒\nwait 11\n" + Fan(5));
        Assert.Contains("完成巴氏消毒关卡", output);
        Assert.Contains("[audio] 挥动短", output);
        Assert.DoesNotContain("[audio] 警报短", output);
        Assert.Equal("[scene] 酸奶发酵", Run("wait 4.5").Last(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void Label_ThreeBottles_SceneReloadsBetween_ThenGameOver()
    {
        // Each Bottle takes 7.8 s (6 + 0.6 + 1.2), and the 2.1 s after it covers the reload.
        var output = Run("scene 贴标签\n" + Bottle + "wait 2.1\n" + Bottle + "wait 2.1");
        // Three scene lines: the opening scene command plus one reload after each of the first two
        // bottles.
        Assert.Equal(3, output.Count(l => l == "[scene] 贴标签"));
        Assert.Equal(2, output.Count(l => l == "完成雕刻日期关卡"));
        // The two tip voices are heard once although the scene loads three times.
        Assert.Single(output, "[audio] 给瓶子贴上标签吧");
        Assert.Single(output, "[audio] 拖动工具雕刻生产日期");
        // Mark objects follow the finished bottles: two done shows Mark2 but no Mark3.
        Assert.True(Find("Mark2") != null && Find("Mark3") == null);

        Run(Bottle + "wait 1");
        Assert.True(Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().isPlaying);
        Assert.NotNull(Find("Mark3"));
        output = Run("wait 8.5");
        Assert.Contains("[audio] 通关", output);
        Assert.Equal("[scene] 关卡选择", output.Last(l => l.StartsWith("[scene]")));
        // Prefs start empty for each test, so one full game leaves GamePlayTimes at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayTimes"));
        NoErrors();
    }

    [Fact]
    public void Label_SecondPlayInOneRun_StartsFreshAndTakesThreeBottles()
    {
        // Plays a whole game, then 9.5 s after the third bottle clicks the 贴标签 button to start
        // again without a fresh harness.
        Run("scene 贴标签\n" + Bottle + "wait 2.1\n" + Bottle + "wait 2.1\n" + Bottle + "wait 9.5\nclick 贴标签");
        Assert.Contains("[audio] 给瓶子贴上标签吧", Run("wait 3"));
        // No Mark1 shows that the bottle count from the first game did not carry over.
        Assert.Null(Find("Mark1"));
        var output = Run(Bottle + "wait 2.1\n" + Bottle + "wait 2.1\n" + Bottle + "wait 1");
        // Two here, because this output starts after the second game's first scene line.
        Assert.Equal(2, output.Count(l => l == "[scene] 贴标签"));
        Assert.Single(output, "[audio] 闪亮3");
        Assert.NotNull(Find("Mark3"));
        NoErrors();
    }

    [Fact]
    public void MakeYogurt_StepButtonsOpenOnlyInOrder()
    {
        // At 0.1 s only Step1_1 is open; clicks on the later steps neither open anything nor start
        // an add voice.
        var output = Run("scene 制作酸奶\nwait 0.1\nclick Step1_2\nclick Step1_3");
        Assert.False(Interactable("Step1_2") || Interactable("Step1_3"));
        Assert.True(Interactable("Step1_1"));
        Assert.DoesNotContain(output, l => l.StartsWith("[audio] 加"));

        // The second click on Step1_1 is ignored; the single 加上益生菌 in all of Out below proves it.
        // Step1_2 is still shut at 5.8 s and opens by 6.0 s.
        Run("click Step1_1\nclick Step1_1\nwait 5.8");
        Assert.False(Interactable("Step1_1") || Interactable("Step1_2"));
        Run("wait 0.2");
        Assert.True(Interactable("Step1_2"));
        // Step1_3 opens between 3.9 and 4.0 s after Step1_2 is clicked.
        Run("click Step1_2\nwait 3.9");
        Assert.False(Interactable("Step1_3"));
        output = Run("wait 0.1\nclick Step1_3");
        Assert.Single(Out, "[audio] 加上益生菌");
        Assert.Contains("[audio] 加上粘稠剂", output);
        Assert.Equal("Step4_AddThickener", Anim("Blender"));
    }

    [Fact]
    public void MakeYogurt_HandleAnswersOnlyAPullDown()
    {
        Run("scene 制作酸奶\nwait 0.1");
        // An upward drag and a plain tap on the handle start nothing, and its collider stays on.
        var output = Run("drag 8 1.7 8 3\ntap 8 1.7");
        Assert.DoesNotContain("[audio] door", output);
        Assert.True(Find("Handle").GetComponent<Collider2D>().enabled);

        // A downward pull of only 0.5 units is enough. The collider is then turned off, so the
        // handle cannot fire a second time.
        output = Run("drag 8 1.7 8 1.2\nwait 0.5");
        Assert.Contains("[audio] door", output);
        Assert.False(Find("Handle").GetComponent<Collider2D>().enabled);
        Assert.Equal("PullHandle", Anim("Homogenizer"));
    }

    [Fact]
    public void Pasteurize_TooCoolThenTooHot_ShowsFingerAndClampsAtTop()
    {
        // At 8.1 s the heat is still too cool and no fan hint shows. By 10.1 s it has reached the
        // normal band.
        Run("scene 巴氏消毒\nwait 8.1");
        Assert.Equal("TooCool", Anim("Heater"));
        Assert.Null(Find("Finger"));
        Run("wait 2");
        Assert.Equal("Normal", Anim("Heater"));

        // Without fanning, the pointer climbs into the 0.4–0.55 range by 13.6 s. It then plays the
        // alarm once and puts the finger on the fan at (6, -2), the same spot Fan taps.
        var output = Run("wait 3.5");
        Assert.InRange(PointerY, 0.4f, 0.55f);
        Assert.Equal("TooHot", Anim("Heater"));
        Assert.Single(output, "[audio] 警报短");
        Assert.Equal(new Vector3(6, -2), Find("Finger").transform.position);
        // Another 8 s leaves the pointer clamped at 1.45, to three decimals, and the level does
        // not finish.
        output = Run("wait 8");
        Assert.Equal(1.45f, PointerY, 3);
        Assert.DoesNotContain("完成巴氏消毒关卡", output);
    }

    [Fact]
    public void Pasteurize_FanTurnsPointerDownForItsAnimation_ClicksMeanwhileIgnored()
    {
        Run("scene 巴氏消毒\nwait 10");
        float y = PointerY;
        // The tap at (0, 0) falls inside the fan's animation; the single fan voice shows it was
        // ignored.
        var output = Run("tap 6 -2\nwait 0.4\ntap 0 0\nwait 0.4");
        Assert.Single(output, "[audio] 挥动短");
        Assert.True(Find("烟雾").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("Work2", Anim("Fan"));
        // Within 0.4 s the pointer has dropped more than 0.2. After a further 0.8 s it is rising
        // again.
        Assert.True(PointerY < y - 0.2f);
        y = PointerY;
        Run("wait 0.8");
        Assert.True(PointerY > y);
    }

    [Fact]
    public void Label_DroppedAwayGoesBack_CarvingNeedsOneSecondAndFinishesOnce()
    {
        // A label dropped at (-4, 2) returns to (-5, -2) within 0.4 s and can be dragged again.
        // The spot stays hidden and no carving gun appears.
        Run("scene 贴标签\nwait 1\ndrag -5 -2 -4 2\nwait 0.4");
        At("Label", -5, -2);
        Assert.True(Find("Label").GetComponent<Collider2D>().enabled);
        Assert.False(Find("LabelSpot").GetComponent<SpriteRenderer>().enabled);
        Assert.Null(Find("CarvingGun"));

        // Dropped on the bottle, the label is parented to LabelSpot and the date tip fades in.
        Run("drag -5 -2 0 -0.5\nwait 0.6");
        Assert.Same(Find("LabelSpot").transform, Find("Label").transform.parent);
        Assert.True(Find("DayTips").GetComponent<SpriteRenderer>().color.a > 0);
        // A 0.5 s hold keeps the gun on Static and does not finish the bottle. The following 1.5 s
        // hold finishes it exactly once.
        var output = Run("hold 3.5 -0.5 0.5");
        Assert.Equal("Static", Anim("CarvingGun"));
        Assert.DoesNotContain("完成雕刻日期关卡", output);
        output = Run("hold 3.5 -0.5 1.5");
        Assert.Single(output, "完成雕刻日期关卡");
        Assert.Null(Find("Bottle"));
        // The finished bottle is removed and BottleMove ends at (7.5, 3).
        At("BottleMove", 7.5f, 3);
    }
}
