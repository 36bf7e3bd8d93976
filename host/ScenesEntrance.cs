/*
 * The entrance (游戏入口) with its more-games, mini-games, about, contact and rate panels, the
 * loading screen, the level select (关卡选择) and the Umeng demo menu (Entry).
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Level scenes in the order of the select screen.</summary>
    static readonly string[] SelectLevels = { "拔吸管", "洗酸奶瓶", "加酸奶", "制作酸奶", "巴氏消毒", "贴标签", "酸奶回收", "分派食品", "运送酸奶" };

    public static void Entrance()
    {
        Build.Camera();
        Build.Add<LanguageMgr>(Build.Obj("LanguageMgr"), "English", Player.English);
        Build.Obj("VoiceManager").AddComponent<VoiceManager>();
        Build.Obj("UmengCallBack").AddComponent<UmengAndroidLifeCycleCallBack>();
        var canvas = Build.UI("Canvas").transform;

        // title logo in each language
        var cn = Build.UI("LogoCN", canvas, 0, 300);
        var en = Build.UI("LogoEN", canvas, 0, 300);
        cn.AddComponent<Image>();
        en.AddComponent<Image>();
        Build.Add<EntranceItemLangMgr>(Build.Obj("EntranceItemLangMgr"), "CNItems", new[] { cn }, "ENGItems", new[] { en });

        // opening animation (first entrance only) and the pulsing start button
        var opening = Build.UI("OpeningAnim", canvas);
        Build.Bone(opening);
        opening.SetActive(false);
        var start = Build.UI("GameStart", canvas, 0, -250);
        var btnStart = Build.Button("BtnStart", start.transform);
        Build.Add<GameStart>(start, "GoAnim", opening, "_bone", Build.Bone(btnStart.gameObject, ("Click", 0.5f)));

        // about us and the privacy text
        var about = Build.Button("关于我们", canvas, -800, 450);
        var xieYi = Build.Button("隐私协议", canvas, -600, 450);
        var scroll = Build.UI("XieYiScroll", canvas);
        var scrollClose = Build.Button("XieYiClose", scroll.transform, 700, 400);
        scroll.SetActive(false);
        Build.Add<UIAboutUsMgr>(Build.Obj("UIAboutUsMgr"), "IsShowXieYi", true, "_btnClose", scrollClose, "_goScroll", scroll);

        // contact us and rate us: the inspector wires the buttons to the public handlers
        var contactPanel = Build.UI("ContactUs", canvas, 0, -1200);
        var contact = contactPanel.AddComponent<UI_ContactUs>();
        Build.Button("Email", contactPanel.transform, -200, 0).onClick.AddListener(contact.SendEmail);
        Build.Button("QQ", contactPanel.transform, 200, 0).onClick.AddListener(contact.SendQQ);
        Build.Button("ContactBack", contactPanel.transform, 400, 200).onClick.AddListener(contact.Back);
        var likePanel = Build.UI("LikeUs", canvas, 0, -1200);
        var like = likePanel.AddComponent<UI_LikeUs>();
        Build.Button("Like", likePanel.transform, -200, 0).onClick.AddListener(like.LikeUs);
        Build.Button("DontLike", likePanel.transform, 200, 0).onClick.AddListener(like.DontLikeUs);

        // more games: show button, mask, the panel above the screen, the item prefab
        var btnMore = Build.Button("BtnMoreGames", canvas, 800, 450);
        var mask = Build.UI("MoreMask", canvas);
        mask.AddComponent<Image>();
        mask.SetActive(false);
        var panel = Build.UI("MorePanel", canvas, 0, 1200);
        var uiMore = panel.AddComponent<UI_More>();
        var moreBg = Build.Bone(Build.UI("MoreBg", panel.transform), ("Start", 0.5f));
        var container = Build.UI("Container", panel.transform);
        ((RectTransform)container.transform).sizeDelta = new Vector2(1000, 0);
        var moreClose = Build.Button("MoreClose", panel.transform, 700, 400);
        Build.Button("MoreBack", panel.transform, -700, 400).onClick.AddListener(uiMore.Back);
        var item = Build.UI("GameItem");
        item.AddComponent<Image>();
        Build.Add<MoreUIMgr>(Build.Obj("MoreUIMgr"), "_container", container, "_goPre", Build.Prefab(item),
            "_uiMore", uiMore, "_goTarget", panel, "_btnClose", moreClose, "_bgBone", moreBg,
            "_btnNewShow", btnMore, "_goMask", mask);

        // mini games: a fan-out button whose items are the three game buttons; the panel slides out
        var mini = Build.UI("MiniGamePanel", canvas, -760, -300);
        var btnMini = Build.Button("BtnMiniGame", mini.transform);
        var games = new[] { "BtnNinja", "BtnHighRisers", "BtnStopCar" }.Select(n => Build.Button(n, btnMini.transform)).ToArray();
        var targets = games.Select((g, i) => (object)Build.UI("Target" + (i + 1), btnMini.transform, 200 * (i + 1), 0).transform).ToArray();
        Build.Add<UIMoreMgr>(btnMini.gameObject, "_trans", targets, "_Items", games.Select(g => (object)g.transform).ToArray(), "_goMiniGame", mini);
        Build.Add<UIMiniGameMgr>(Build.Obj("UIMiniGameMgr"), "_btnGame1", games[0], "_btnGame2", games[1], "_btnGame3", games[2]);

        // texts filled by object name (made after the buttons, so Find gets the buttons)
        var texts = new[]
        {
            Build.Text("关于我们", about.transform), Build.Text("隐私协议", xieYi.transform),
            Build.Text("联系我们", contactPanel.transform, 0, 200), Build.Text("给我们评分", likePanel.transform, 0, 200),
            Build.Text("更多游戏", btnMore.transform), Build.Text("感谢", likePanel.transform, 0, -200),
        };
        Build.Add<UI_LanguageMgr>(Build.Obj("UI_LanguageMgr"), "_texts", texts, "_txtThanks", texts[5]);
    }

    public static void Loading()
    {
        Build.Camera();
        var canvas = Build.UI("Canvas").transform;
        var bone = Build.UI("LoadingAnim", canvas);
        var armature = Build.Bone(bone, ("Jump", 0.5f));
        bone.SetActive(false);
        Build.Add<SceneLoadingCtrl>(Build.UI("SceneLoadingCtrl", canvas), "_bone", armature);
    }

    public static void Select()
    {
        Build.Camera();
        Build.Obj("VoiceManager").AddComponent<VoiceManager>();
        Build.Obj("GameSelect").AddComponent<GameSelect>();
        var canvas = Build.UI("Canvas").transform;
        for (int i = 0; i < SelectLevels.Length; i++)
        {
            var btn = Build.Button(SelectLevels[i], canvas, -600 + 600 * (i % 3), 300 - 250 * (i / 3));
            Build.Add<GameSelectItem>(btn.gameObject, "SceneName", SelectLevels[i], "Voice", SelectLevels[i],
                "Bone", Build.Bone(btn.gameObject, ("Click", 0.5f)));
        }
        // the kid walks between the points along the floor
        var points = new[] { -6f, 0f, 6f }.Select((x, i) => (object)Build.Obj("Point" + (i + 1), null, x, -3.5f)).ToArray();
        var kid = Build.Obj("Kid", null, -3, -3.5f);
        Build.Bone(kid);
        Build.Add<GameSelectRoleCtrl>(kid, "_points", points, "DelayTime", 1);
    }

    public static void Entry()
    {
        Build.Camera();
        Build.Obj("Entry").AddComponent<global::Entry>();
    }
}
