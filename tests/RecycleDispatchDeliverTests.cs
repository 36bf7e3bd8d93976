/*
 * 酸奶回收, 分派食品, 运送酸奶 and voices through the host, then the
 * rules: only expired yogurts count, the guided order, a wrong mix, obstacles, energy, road wrap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RecycleDispatchDeliverTests : Play
{
    /// <summary>
    /// Same helper as in the other tests: the last played state of the first armature under the
    /// object, or null when nothing has played yet.
    /// </summary>
    static string Anim(string name) => Find(name).GetComponentInChildren<UnityArmatureComponent>().animation.lastAnimationState?.name;
    static float X(string name) => Find(name).transform.position.x;

    #region 酸奶回收
    // the yogurts of round n, as laid out in Container n
    static List<GameObject> Yogurts(int round, bool bad)
    {
        // Children are taken in container order, the same order Nth counts, and then split on
        // IsBadYogurt.
        var c = Find("Container" + round).transform;
        return Enumerable.Range(0, c.childCount).Select(i => c.GetChild(i).gameObject)
            .Where(g => g.GetComponent<YogurtCtrl>().IsBadYogurt == bad).ToList();
    }

    // the clones all are "酸奶(Clone)": `click NAME N` and `show NAME N` take the N-th, in container order
    static int Nth(GameObject yogurt)
    {
        var p = yogurt.transform.parent;
        // 1-based position of the yogurt among its siblings, the N that the click and show
        // commands expect.
        return Enumerable.Range(0, p.childCount).First(i => p.GetChild(i).gameObject == yogurt) + 1;
    }
    List<string> Click(GameObject yogurt) => Run("click 酸奶(Clone) " + Nth(yogurt));

    [Fact]
    public void Recycle_FiveRoundsOfExpiredYogurts_WinThenGameOver()
    {
        // The first round opens 10.7 s after loading. Each round lays out more yogurts, three of
        // them expired, and 1.6 s after the third expired one the trash can plays work and the
        // next container is filled.
        var output = Run("scene 酸奶回收\nwait 10.7");
        int[] counts = { 9, 12, 16, 20, 25 };
        for (int round = 1; round <= 5; round++)
        {
            Assert.Equal(counts[round - 1], Find("Container" + round).transform.childCount);
            var bad = Yogurts(round, true);
            Assert.Equal(3, bad.Count);
            foreach (var yogurt in bad) Click(yogurt);
            output = Run("wait 1.6");
            Assert.Equal("work", Anim("垃圾桶"));
        }
        Assert.Contains("完成分辨宝石", output);
        Assert.Equal("Step", Anim("Win"));
        // The win shows at once; 5.1 s later comes the clear voice, and SceneLoading is the last
        // line printed.
        output = Run("wait 5.1");
        Assert.Contains("[audio] 通关", output);
        Assert.Equal("[scene] SceneLoading", output.Last());
        NoErrors();
    }

    [Fact]
    public void Recycle_GoodYogurtSaysWrong_RoundWaitsForTheThreeExpired()
    {
        Run("scene 酸奶回收\nwait 10.7");
        var good = Yogurts(1, false);
        // Round 1 has 9 yogurts, so 6 are good.
        Assert.Equal(6, good.Count);
        foreach (var yogurt in good) Click(yogurt);
        Run("wait 2");
        // Counted over all of Out: one wrong voice for each good yogurt, and each keeps its single
        // child.
        Assert.Equal(6, Out.Count(l => l == "[audio] 不对哦"));
        Assert.All(good, g => Assert.Equal(1, g.transform.childCount));

        // two expired are not enough; the third opens round 2
        var bad = Yogurts(1, true);
        Assert.Contains("Image sprite=坏", Run("show 瓶子 " + Nth(bad[0])).Single());
        Click(bad[0]);
        Click(bad[1]);
        // an emptied yogurt has nothing left to draw and takes no click
        Assert.Equal(new[] { "no active object 酸奶(Clone)" }, Click(bad[0]));
        Run("wait 2");
        // Two expired yogurts do not end the round: Container2 is still empty 2 s later, and it
        // fills with 12 only after the third.
        Assert.Equal(0, Find("Container2").transform.childCount);
        Click(bad[2]);
        Run("wait 1.6");
        Assert.Equal(12, Find("Container2").transform.childCount);
        NoErrors();
    }
    #endregion

    #region 分派食品
    // rows of three, 1.2 apart, from the hints (-6.6, -4), (2.5, -1.6), (5.5, -4)
    static string TapItem(string item)
    {
        // The first character picks the row and item[2], a digit, the column. 酸奶2 gives x = -6.6 +
        // 1.2 × 1 = -5.4 at y -4. Each tap is followed by 0.32 s.
        var (x, y) = item[0] == '酸' ? (-6.6f, -4f) : item[0] == '饼' ? (2.5f, -1.6f) : (5.5f, -4f);
        return $"tap {x + 1.2f * (item[2] - '1')} {y}\nwait 0.32\n";
    }
    /// <summary>
    /// Swaps flavour 1 and 2, so 酸奶1 gives 酸奶2 and any other digit gives 酸奶1. It only builds yogurt
    /// names.
    /// </summary>
    static string Wrong(string yogurt) => "酸奶" + (yogurt[2] == '1' ? 2 : 1);

    DispatchYogurtMgr Mgr => Find("DispatchYogurtMgr").GetComponent<DispatchYogurtMgr>();
    /// <summary>
    /// Reads the manager's private fields, so this follows the field names rather than anything
    /// shown on screen.
    /// </summary>
    string[] Order => new[] { "_wantedYogurt", "_wantedCookie", "_wantedFruit" }.Select(f => Field<string>(Mgr, f)).ToArray();
    /// <summary>
    /// _curRoleIndex is zero-based while the clone names start at Role1.
    /// </summary>
    string Role => "Role" + (Field<int>(Mgr, "_curRoleIndex") + 1) + "(Clone)";
    /// <summary>
    /// Drags the yogurt from its rest spot at (-1.7, -2.5) up to y 0 to hand it over.
    /// </summary>
    const string Give = "drag -1.7 -2.5 -1.7 0\n";
    // the kid orders 4.5 s after the panel; the guided order (all 1), the next kid 7.5 s later
    const string Start = "scene 分派食品\nwait 10.6\n";
    /// <summary>
    /// The three taps take 0.96 s, then 7.6 s until the next kid has ordered.
    /// </summary>
    static readonly string Guided = TapItem("酸奶1") + TapItem("饼干1") + TapItem("水果1") + Give + "wait 7.6";

    [Fact]
    public void Dispatch_GuidedOrderThenThreeRewardedOrders_GameOver()
    {
        Run(Start);
        Assert.Equal(new[] { "酸奶1", "饼干1", "水果1" }, Order);
        Assert.Equal(new Vector3(-6.6f, -4), Find("Finger").transform.position);
        var output = Run(Guided);
        Assert.Contains("全部选择正确", output);
        for (int n = 1; n <= 3; n++)
        {
            // The order is read again each time, so the taps follow whatever the kid wants. After
            // 4.3 s the heart for that reward is red. The next kid needs 6.4 s more; after the
            // third only 1.7 s passes before the heart particles are checked.
            output = Run(string.Concat(Order.Select(TapItem)) + Give + "wait 4.3");
            Assert.Contains("[audio] 太好了就是这个", output);
            Assert.Equal("心红色", Find("Heart" + n).GetComponent<Image>().sprite?.name);
            Run(n < 3 ? "wait 6.4" : "wait 1.7");
        }
        Assert.True(Find("Ps_Heart").GetComponent<ParticleSystem>().isPlaying);
        output = Run("wait 5.3");
        Assert.Equal("[scene] SceneLoading", output.Last());
        NoErrors();
    }

    [Fact]
    public void Dispatch_GuidedOrder_CoversOtherRows_HintWaitsForTheRightItem_YogurtLockedUntilDone()
    {
        Run(Start);
        // cookie row covered, yogurt not draggable yet
        var output = Run(TapItem("饼干1") + Give + "wait 0.5");
        Assert.Null(Field<string>(Mgr, "_pickedCookie"));
        Assert.Equal(new Vector3(-1.7f, -2.5f), Field<GameObject>(Mgr, "_curYogurt").transform.position);
        // another flavour keeps the hint on the yogurt row
        output = Run(TapItem("酸奶2"));
        Assert.Contains("[audio] 草莓口味", output);
        Assert.Equal(new Vector3(-6.6f, -4), Find("Finger").transform.position);
        Run(TapItem("酸奶1"));
        // The right yogurt moves the hint to the cookie row and turns on TipsCol1; TipsCol3 is
        // gone once all three are picked.
        Assert.Equal(new Vector3(2.5f, -1.6f), Find("Finger").transform.position);
        Assert.True(Find("TipsCol1").activeSelf);
        Run(TapItem("饼干1") + TapItem("水果1"));
        Assert.Null(Find("TipsCol3"));
        output = Run(Give + "wait 0.1");
        Assert.Contains("全部选择正确", output);
        Assert.Equal("HappyFinish2", Anim(Role));
        NoErrors();
    }

    [Fact]
    public void Dispatch_WrongMixGetsNoHeart_LastPickOfAKindCounts()
    {
        Run(Start + Guided);
        var order = Order;
        // Only the yogurt is wrong, yet the kid is sad and the reward count stays 0. Nine seconds
        // later Heart1 still has no sprite.
        var output = Run(TapItem(Wrong(order[0])) + TapItem(order[1]) + TapItem(order[2]) + Give + "wait 0.1");
        Assert.Contains("[audio] 我要的不是这个", output);
        Assert.Equal("Sad2", Anim(Role));
        Assert.Equal(0, Field<int>(Mgr, "_rewardCount"));
        Run("wait 9");
        Assert.Null(Find("Heart1").GetComponent<Image>().sprite);

        // the next kid: a press on the yogurt, a wrong yogurt, then the right one
        output = Run("tap -1.7 -2.5\n" + TapItem(Wrong(Order[0])) + string.Concat(Order.Select(TapItem)) + Give + "wait 0.1");
        Assert.Contains("[audio] 太好了就是这个", output);
        Assert.Equal(1, Field<int>(Mgr, "_rewardCount"));
        NoErrors();
    }
    #endregion

    #region 运送酸奶
    BgMoveCtrl Road => Find("Road1").GetComponent<BgMoveCtrl>();
    /// <summary>
    /// Reads the road's private brake flag.
    /// </summary>
    bool Braked => Field<bool>(Road, "_isBrake");
    float TruckY => Find("Truck").transform.position.y;
    // road units in 0.5 s (of the section that did not wrap round)
    float Moved()
    {
        float a = X("Road1"), b = X("Road2");
        Run("wait 0.5");
        // A section that wrapped shows a negative change and is dropped. With both moving forward
        // the smaller change is taken, so a cruising road gives 5 units per 0.5 s.
        return new[] { X("Road1") - a, X("Road2") - b }.Where(d => d >= 0).Min();
    }
    /// <summary>
    /// The lanes are at y 0.3 and -3.9: from the upper lane it swipes down to -3.9, from the lower
    /// one up to 0.3.
    /// </summary>
    static string Swipe(float y) => $"drag 10 {y} 10 {(y > -1 ? -3.9f : 0.3f)}\n";

    // things on the other lane between x0 and the truck
    static Vector3[] Ahead(string tag, float lane, float x0) => EngineHost.objects.Where(g => g.tag == tag && g.activeInHierarchy)
        .Select(g => g.transform.position).Where(p => Math.Abs(p.y - lane) < 0.1f && p.x > x0 && p.x < 12).ToArray();

    // drives in steps of 0.1 s until done: off a lane where an obstacle stopped the truck, and (chasing
    // energy) onto the lane of an energy with no obstacle before it
    void Drive(Func<bool> done, bool chaseEnergy = false)
    {
        // At most 600 steps, 60 s of game time; when done never holds it returns without failing,
        // and the callers' asserts then report it.
        for (int i = 0; i < 600; i++)
        {
            Run("wait 0.1");
            if (done()) return;
            float y = TruckY, other = y > -1 ? -3.9f : 0.3f;
            // Does nothing while the truck is between lanes.
            if (Math.Abs(y - 0.3f) > 0.01f && Math.Abs(y + 3.9f) > 0.01f) continue;
            var energy = Ahead("Energy", other, -12).Where(p => p.x < 8).ToArray();
            // Energy counts only below x 8, and the obstacle check starts 1 unit before the
            // nearest such energy.
            bool toEnergy = chaseEnergy && !Braked && energy.Length > 0 && Ahead("ItemCol", other, energy.Min(p => p.x) - 1).Length == 0;
            // && binds before ||: it swipes when braked before the kindergarten, or when an energy
            // is worth chasing.
            if (Braked && !Out.Contains("到达幼儿园") || toEnergy) Run(Swipe(y));
        }
    }

    [Fact]
    public void Deliver_SwipeAroundObstacles_KindergartenEndsTheRun()
    {
        Run("scene 运送酸奶\nwait 6.1");
        // At 6.1 s the swipe hint sits at (10, -6.5).
        Assert.Equal(new Vector3(10, -6.5f), Find("Finger").transform.position);
        Drive(() => Out.Contains("到达幼儿园"));
        Assert.Contains("[audio] 到达终点啦", Out);
        Assert.True(Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().isPlaying);
        var output = Run("wait 5.1");
        Assert.Contains("[audio] 通关", output);
        Assert.Equal("[scene] SceneLoading", output.Last());
        NoErrors();
    }

    [Fact]
    public void Deliver_ObstacleBrakes_SwipeToTheOtherLaneDrivesOn_SwipeUpInUpperLaneStays()
    {
        // Swiping up while already in the upper lane leaves the truck at 0.3.
        Run("scene 运送酸奶\nwait 6.1\ndrag 10 0.3 10 3\nwait 0.4");
        Assert.Equal(0.3f, TruckY);
        Drive(() => Braked);
        Assert.Contains("[audio] 刹车声", Out);
        Assert.Equal("Barke", Anim("Truck"));
        // While braked, neither road section moves.
        Assert.Equal(0, Moved());
        // the swipe hint runs from the truck to the other lane
        Assert.InRange(Find("Finger").transform.position.y, -5.7f, 2.1f);

        Run(Swipe(TruckY) + "wait 0.3");
        Assert.False(Braked);
        Assert.Equal("Drive", Anim("Truck"));
        // After swiping off the blocked lane the truck drives again at the cruise speed of 5 units
        // per 0.5 s.
        Assert.Equal(5, Moved(), 1);
        NoErrors();
    }

    [Fact]
    public void Deliver_EnergySpeedsTheRoadFor2s_LiftsTheBarFor5s()
    {
        Run("scene 运送酸奶\nwait 6.1");
        Drive(() => Out.Contains("吃到能量石"), chaseEnergy: true);
        float bar = CommonProgress.Instance._curProgress;
        // The eaten energy is the clone within 2.5 of x 10; while hit it plays Hit and it is
        // destroyed within 0.6 s.
        var eaten = EngineHost.objects.Single(g => g.name == "制冷因子(Clone)" && Math.Abs(g.transform.position.x - 10) < 2.5f);
        Assert.Equal("Hit", eaten.GetComponentInChildren<UnityArmatureComponent>().animation.lastAnimationState.name);
        Run("wait 0.6");
        Assert.True(eaten == null);
        // Timed from the bite: 0.6–1.1 s the road makes 7.5 units per 0.5 s, 1.5 times cruise, and
        // the bar has gained more than 4. By 2.6–3.1 s speed is back to 5. From 5.6 s on the bar
        // is falling.
        Assert.Equal(7.5, Moved(), 1);
        Assert.True(CommonProgress.Instance._curProgress > bar + 4);
        Run("wait 1.5");
        Assert.Equal(5, Moved(), 1);
        Run("wait 2.5");
        bar = CommonProgress.Instance._curProgress;
        Run("wait 0.5");
        Assert.True(CommonProgress.Instance._curProgress < bar);
        NoErrors();
    }

    [Fact]
    public void Deliver_SectionsWrapRoundAtTheResetPointThroughBoosts()
    {
        UnityEngine.Random.InitState(2); // boosts that leave the sections off their 0.2 steps a frame
        Run("scene 运送酸奶\nwait 6.1");
        float gap = 0;
        // Keeps the largest distance, over the whole drive, between the two sections' gap and 46;
        // it must stay within 0.5.
        Drive(() => { gap = Math.Max(gap, Math.Abs(Math.Abs(X("Road1") - X("Road2")) - 46)); return Out.Contains("到达幼儿园"); }, true);
        Assert.InRange(gap, 0, 0.5f);
        NoErrors();
    }
    #endregion

    [Fact]
    public void Voices_SequenceRestartsFromItsFirstVoiceInTheNextRun()
    {
        // The first run is cut off after 9 s. Only the second run's first 8.1 s are checked, and
        // there the sequence restarts with its first voice and stops after the second.
        Run("scene 运送酸奶\nwait 9");
        var output = Run("scene 运送酸奶\nwait 8.1");
        Assert.Equal(new[] { "[audio] 上下拖动货车避开障碍物", "[audio] 收集制冷因子给货车提速", "[audio] stop 收集制冷因子给货车提速" },
            output.Where(l => l.Contains("货车")));
        NoErrors();
    }
}

/// <summary>Voices in English mode: muted, still played one by one.</summary>
public class RecycleDispatchDeliverEnglishTests : Play
{
    /// <summary>
    /// The same fresh start as the other tests, but in English mode.
    /// </summary>
    public RecycleDispatchDeliverEnglishTests() : base(english: true) { }

    [Fact]
    public void Voices_SingleAndSequence_MutedInEnglish_StopAfterTheLast()
    {
        // the entrance's first frame mutes the voices
        var output = Run("wait 0.1\nscene 运送酸奶\nwait 6.5");
        // In English the scene voice and the sequence are printed as muted but keep their timing.
        // The sequence's two voices come 1 s apart, and its stop follows 1 s after the last.
        Assert.Contains("[audio] 运送酸奶 (muted)", output);
        Assert.Equal("[audio] 上下拖动货车避开障碍物 (muted)", output.Single(l => l.Contains("货车")));
        output = Run("wait 1");
        Assert.Equal("[audio] 收集制冷因子给货车提速 (muted)", output.Single(l => l.Contains("货车")));
        output = Run("wait 1");
        Assert.Equal("[audio] stop 收集制冷因子给货车提速", output.Single(l => l.Contains("货车")));
        // After the stop the VoiceManager's AudioSource holds no clip.
        Assert.Null(VoiceManager.Instance.GetComponent<AudioSource>().clip);
        NoErrors();
    }
}
