/*
 * The entrance and its panels, the loading screen, the level select and the Umeng demo menu,
 * and the rules they rest on.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EntranceTests : Play
{
    /// <summary>
    /// Name of the armature's last started animation, or null when none has started.
    /// </summary>
    static string Anim(string name) => Find(name).GetComponent<UnityArmatureComponent>().animation.lastAnimationState?.name;
    static string TextOf(string name) => Find(name).GetComponentInChildren<Text>().text;
    /// <summary>
    /// Local y, against which the sliding panels' open and closed positions are checked.
    /// </summary>
    static float Y(string name) => Find(name).transform.localPosition.y;

    [Fact]
    public void Entrance_PlaysBgm_PulsesStart_AndStartOpensSelectThroughLoading()
    {
        Run("wait 0.5");
        Assert.Contains("[audio] BGM_1", Out);
        // Half a second in, the start button's scale is between 0.9 and 0.99, so it is mid-pulse.
        Assert.InRange(Find("BtnStart").transform.localScale.x, 0.9f, 0.99f);
        Run("click BtnStart");
        Assert.Equal("Click", Anim("BtnStart"));
        var lines = Run("wait 3");
        // Only scene lines are compared, in order: the loading screen first, then the select
        // scene.
        Assert.Equal(new[] { "[scene] SceneLoading", "[scene] 关卡选择" }, lines.Where(l => l.StartsWith("[scene]")));
        NoErrors();
    }

    [Fact]
    public void Loading_PlaysJump_ThenOpensTheSceneNamedInSceneMgr()
    {
        // Calling SceneMgr directly sets the target; the loading scene opens within 0.1 s and the
        // target follows within 2.1 s more.
        SceneMgr.Instance.LoadNextScene("Entry");
        Assert.Contains("[scene] SceneLoading", Run("wait 0.1"));
        Assert.Equal("Jump", Anim("LoadingAnim"));
        Assert.Contains("[scene] Entry", Run("wait 2.1"));
        NoErrors();
    }

    [Fact]
    public void Select_PromptsItemsOpenTheirLevels_AndTheKidWalks()
    {
        Assert.Contains("[audio] 点击一个选择一个你想体验的制作环节吧", Run("scene 关卡选择\nwait 1.5"));
        var kid = Find("Kid");
        Assert.Equal("Walk", Anim("Kid"));
        Assert.True(kid.transform.position.x < -3);
        Run("wait 6");
        // Six seconds on, flipX shows the kid has turned, and x > -6 bounds how far left it went.
        Assert.True(kid.GetComponent<UnityArmatureComponent>().armature.flipX);
        Assert.True(kid.transform.position.x > -6);
        foreach (var level in new[] { "拔吸管", "洗酸奶瓶", "加酸奶", "制作酸奶", "巴氏消毒", "贴标签", "酸奶回收", "分派食品", "运送酸奶" })
        {
            // Each level reloads the select scene so earlier clicks carry nothing over; 0.6 s
            // after the click only the loading screen has opened, and SceneMgr holds the level's
            // name for it to load next.
            var lines = Run("scene 关卡选择\nwait 0.1\nclick " + level + "\nwait 0.6");
            Assert.Contains("[audio] " + level, lines);
            Assert.Equal("[scene] SceneLoading", lines.Last(l => l.StartsWith("[scene]")));
            Assert.Equal(level, SceneMgr.Instance.SceneName);
        }
        NoErrors();
    }

    [Fact]
    public void Chinese_FillsTextsByObjectName_ShowsCnItems_VoicesOn()
    {
        Run("wait 0.1");
        Assert.Equal("关于我们", TextOf("关于我们"));
        Assert.Equal("给我们评分", TextOf("给我们评分"));
        Assert.Equal("感谢你的支持！", TextOf("感谢"));
        Assert.NotNull(Find("LogoCN"));
        Assert.Null(Find("LogoEN"));
        // In Chinese the prompt voice plays unmuted, unlike the English test below, where level
        // voices print (muted).
        Assert.DoesNotContain("(muted)", Run("scene 关卡选择\nwait 0.1").First(l => l.StartsWith("[audio] 点击一个")));
    }

    [Fact]
    public void MoreGames_SlidesIn_OneButtonPerEntry_OpensItsStorePage_Closes()
    {
        Run("wait 0.1\nclick BtnMoreGames\nwait 0.6");
        // The precision argument compares to two decimal places; 20 is the open y and 1200 the
        // closed one, checked below.
        Assert.Equal(20, Y("MorePanel"), 2);
        Assert.NotNull(Find("MoreMask"));
        var container = (RectTransform)Find("Container").transform;
        Assert.Equal(new[] { "涂色乐园", "动物拼图", "小小厨师", "数字学习", "汽车工厂" },
            Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name));
        Assert.Equal("numbers", Find("数字学习").GetComponent<Image>().sprite.name);
        Assert.Equal(500, container.sizeDelta.y);
        Assert.Equal("Start", Anim("MoreBg"));
        Run("wait 0.5");
        Assert.Equal("Idle2", Anim("MoreBg"));
        // The activity call joins its arguments with ", ", so the empty first argument leaves "(,
        // " before the package name.
        Assert.Contains("[android] RateUs(, com.example.numbers)", Run("click 数字学习"));
        Run("click MoreClose\nwait 0.6");
        Assert.Equal(1200, Y("MorePanel"), 2);
        Assert.Null(Find("MoreMask"));
        Run("click BtnMoreGames\nwait 0.6");
        // Reopening still shows five buttons, so the entries are not added twice.
        Assert.Equal(5, container.childCount);
        NoErrors();
    }

    [Fact]
    public void FanOutMenu_OpensItemsToTargets_SlidesPanel_AndCloses()
    {
        string[] items = { "BtnNinja", "BtnHighRisers", "BtnStopCar" };
        Run("wait 0.1");
        // Items start at scale zero; opening moves each to its TargetN and full scale and slides
        // the panel to x = -460, and closing returns them to zero and the panel to -760.
        Assert.All(items, n => Assert.Equal(Vector3.zero, Find(n).transform.localScale));
        Run("click BtnMiniGame\nwait 0.6");
        for (int i = 0; i < items.Length; i++)
        {
            Assert.Equal(Find("Target" + (i + 1)).transform.localPosition, Find(items[i]).transform.localPosition);
            Assert.Equal(Vector3.one, Find(items[i]).transform.localScale);
        }
        Assert.Equal(-460, ((RectTransform)Find("MiniGamePanel").transform).anchoredPosition.x, 2);
        Run("click BtnMiniGame\nwait 0.6");
        Assert.All(items, n => Assert.Equal(Vector3.zero, Find(n).transform.localPosition));
        Assert.All(items, n => Assert.Equal(Vector3.zero, Find(n).transform.localScale));
        Assert.Equal(-760, ((RectTransform)Find("MiniGamePanel").transform).anchoredPosition.x, 2);
    }

    [Fact]
    public void AboutUs_OpensTheWebPage_PrivacyTextShowsAndCloses()
    {
        Assert.Contains("[url] http://games.example/", Run("wait 0.1\nclick 关于我们"));
        Run("click 隐私协议");
        Assert.NotNull(Find("XieYiScroll"));
        Run("click XieYiClose");
        Assert.Null(Find("XieYiScroll"));
        NoErrors();
    }

    [Fact]
    public void ContactAndRate_CallTheActivity_AndEveryChoiceResumesTime()
    {
        Run("wait 0.1");
        var calls = new[]
        {
            ("Email", "[android] SendEmail(support@example.com)"), ("QQ", "[android] SendQQMsg(10000000)"),
            ("Like", "[android] RateMe()"), ("ContactBack", null), ("DontLike", null), ("MoreBack", null),
        };
        // timeScale is zeroed before each click so that reading 1 afterwards proves the click
        // resumed time; a null line means only the resume is checked.
        foreach (var (button, line) in calls)
        {
            Time.timeScale = 0;
            var lines = Run("click " + button);
            if (line != null) Assert.Contains(line, lines);
            Assert.Equal(1, Time.timeScale);
        }
        NoErrors();
    }

    [Fact]
    public void MiniGames_EachButtonOpensItsGame()
    {
        // Each press starts from a fresh entrance with the menu opened; the final 2.1 s wait
        // follows only the last chosen game to its scene.
        foreach (var (button, scene) in new[] { ("BtnNinja", "忍者小游戏"), ("BtnHighRisers", "HighRisers"), ("BtnStopCar", "miniStopCarSmallGame") })
        {
            var lines = Run("scene 游戏入口\nwait 0.1\nclick BtnMiniGame\nwait 0.3\nclick " + button);
            Assert.Equal("[scene] SceneLoading", lines.Last(l => l.StartsWith("[scene]")));
            Assert.Equal(scene, SceneMgr.Instance.SceneName);
        }
        Assert.Contains("[scene] miniStopCarSmallGame", Run("wait 2.1"));
    }

    [Fact]
    public void Umeng_PauseResumeQuitReachAnalytics_AfterSceneChanges()
    {
        // The umeng lines must be exactly these three, in this order.
        var lines = Run("scene Entry\npause\nresume\nquit");
        Assert.Equal(new[] { "[umeng] onPause", "[umeng] onResume", "[umeng] onKillProcess" }, lines.Where(l => l.StartsWith("[umeng]")));
    }

    [Fact]
    public void UmengDemoMenu_EachButtonLoadsItsDemo()
    {
        // The gui command sets the label that the stub's GUI.Button matches, so it presses the
        // demo button by its text.
        foreach (var (label, scene) in new[] { ("AnalyticsEntry", "AnalyticsEntry"), ("Push", "PushDemo"), ("Social", "SocialDemo") })
            Assert.Contains("[scene] " + scene, Run("scene Entry\nwait 0.02\ngui " + label));
        NoErrors();
    }

    [Fact]
    public void Loading_HoldsAt09_For100Frames_BeforeSwitching()
    {
        SceneMgr.Instance.LoadNextScene("Entry");
        Run("wait 0.02\nwait 0.02");
        var op = Field<AsyncOperation>(Find("SceneLoadingCtrl").GetComponent<SceneLoadingCtrl>(), "_async");
        int frames = 1;
        // Counts one frame per 0.02 s wait; while the loading scene stays, progress sits at 0.9
        // with activation held off. 101 to 103 frames allows the 100-frame hold plus the frames
        // around its start and switch, and the 200 cap ends a hold that never releases.
        while (EngineHost.SceneName == "SceneLoading" && frames < 200)
        {
            Assert.Equal(0.9f, op.progress);
            Assert.False(op.allowSceneActivation);
            Run("wait 0.02");
            frames++;
        }
        Assert.Equal("Entry", EngineHost.SceneName);
        Assert.InRange(frames, 101, 103);
    }

    [Fact]
    public void MoreGames_OpensByItselfOnce_OnlyAfterTwoPlays()
    {
        // One play leaves the panel closed at 1200, two open it with its five entries, and the
        // next entrance leaves it closed again, so it opens by itself only once.
        PlayerPrefs.SetInt("GamePlayTimes", 1);
        Run("scene 游戏入口\nwait 0.6");
        Assert.Equal(1200, Y("MorePanel"), 2);
        PlayerPrefs.SetInt("GamePlayTimes", 2);
        Run("scene 游戏入口\nwait 0.6");
        Assert.Equal(20, Y("MorePanel"), 2);
        Assert.Equal(5, Find("Container").transform.childCount);
        Run("scene 游戏入口\nwait 0.6");
        Assert.Equal(1200, Y("MorePanel"), 2);
    }

    [Fact]
    public void GameStart_OpeningOnFirstEntranceOnly_StartTakesOneClick()
    {
        Assert.NotNull(Find("OpeningAnim"));
        // Two quick clicks on start give a single wait line and a single click sound, so the
        // second click does nothing.
        var lines = Run("wait 0.1\nclick BtnStart\nclick BtnStart\nwait 0.6");
        Assert.Single(lines, l => l.StartsWith("等待"));
        Assert.Single(lines, "[audio] Click");
        // Re-entering the entrance skips the opening animation.
        Run("scene 游戏入口\nwait 0.1");
        Assert.Null(Find("OpeningAnim"));
    }

    [Fact]
    public void Language_TextsAreLookedUpByObjectName_AMissingKeyGivesNull()
    {
        Run("scene 游戏入口");
        // After the rename the text is looked up under a name with no entry and comes out null,
        // while an unrenamed text is still filled.
        Find("联系我们").name = "联系方式";
        Run("wait 0.02");
        Assert.Null(Find("联系方式").GetComponent<Text>().text);
        Assert.Equal("关于我们", TextOf("关于我们"));
    }
}

public class EntranceEnglishTests : Play
{
    public EntranceEnglishTests() : base(english: true) { }

    [Fact]
    public void English_ShowsEnItemsAndTexts_HidesThanks_MutesVoices_LoadsSubtitles()
    {
        Run("wait 0.1");
        Assert.NotNull(Find("LogoEN"));
        Assert.Null(Find("LogoCN"));
        Assert.Equal("About Us", Find("关于我们").GetComponentInChildren<Text>().text);
        Assert.Null(Find("感谢"));
        // The subtitle key is the level's Chinese name, the same name the muted voice clip
        // carries.
        Assert.Equal("Pull the straws!", LanguageLocalization.GetSubtitle("拔吸管"));
        Assert.Contains("[audio] 拔吸管 (muted)", Run("scene 关卡选择\nwait 0.1\nclick 拔吸管"));
    }
}
