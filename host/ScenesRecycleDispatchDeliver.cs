/*
 * The factory levels 酸奶回收 (expired yogurts into the bin), 分派食品 (a kid's order: yogurt, cookie,
 * fruit) and 运送酸奶 (the truck on the scrolling road to the kindergarten).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>酸奶回收: the tips panel drops from y 11 to 0.8 and back; each round's yogurt buttons
    /// ("酸奶(Clone)") fill its container; a bad one flies into the bin at (6.5, -3).</summary>
    public static void Recycle()
    {
        Build.Level("酸奶回收", "StartTipsFinish");
        // a world-space canvas: the script moves the panel and the yogurts in world units
        var canvas = Build.UI("RecycleCanvas");
        var mask = Build.UI("TipsMask", canvas.transform);
        mask.AddComponent<Image>();
        mask.SetActive(false);
        var tips = Build.UI("Tips", canvas.transform, 0, 11);
        tips.AddComponent<Image>();
        var tipsObj = Build.HiddenImages("TipsYogurt", tips.transform, 3, -3, 0, 3);
        var containers = Enumerable.Range(1, 5).Select(i => (object)Build.UI("Container" + i, canvas.transform, -1.5f, 0)).ToArray();

        // the button raycasts through its bottle image (child 0)
        var item = Build.UI("酸奶");
        item.AddComponent<Button>();
        item.AddComponent<YogurtCtrl>();
        Build.UI("瓶子", item.transform).AddComponent<Image>();

        Build.Bone(Build.Obj("垃圾桶", null, 6.5f, -3), ("work", 1f));
        var point = Build.Obj("Point", null, 6.5f, -3);
        Build.Obj("YogurtPoint", point.transform, 0, 1.5f).tag = "YogurtPoint";
        point.SetActive(false);
        Build.Obj("通关彩带").AddComponent<ParticleSystem>();
        // stays active (Start looks its armature up); it shows only while Step plays
        var win = Build.Obj("Win");
        Build.Bone(Build.Obj("WinAnim", win.transform), ("Step", 2f));
        Build.Add<SelectYogurtMgr>(Build.Obj("SelectYogurtMgr"), "_goTips", tips, "_goMask", mask,
            "_preItem", Build.Prefab(item), "_goWin", win, "_goPoint", point, "_containers", containers, "_tipsObj", tipsObj);
    }

    /// <summary>分派食品: the kid walks in from (-12, 0.5) and stands at (-2, 0.5); the items lie along the
    /// counter (酸奶1 at the first hint (-6.6, -4), 饼干1 at (2.5, -1.6), 水果1 at (5.5, -4), each
    /// row 1.2 apart); the yogurt at (-1.7, -2.5) is dragged up to the kid's hands (ColWall, (-1.7, 0)).</summary>
    public static void Dispatch()
    {
        Build.Level("分派食品", "StartTipsFinish");
        var ctrl = Build.Obj("DispatchYogurtCtrl");
        ctrl.AddComponent<DispatchYogurtCtrl>();
        ctrl.SetActive(false);
        foreach (var (kind, x, y) in new[] { ("酸奶", -6.6f, -4f), ("饼干", 2.5f, -1.6f), ("水果", 5.5f, -4f) })
            for (int i = 0; i < 3; i++)
            {
                var food = Build.Obj(kind + (i + 1), null, x + 1.2f * i, y);
                food.AddComponent<SpriteRenderer>();
                Build.Box(food, 1.1f, 1.4f);
            }
        Build.Box(Build.Obj("ColWall", null, -1.7f, 0), 2.5f, 1.5f, true);

        // guided round: covers in front (z -1) over the yogurts, cookies, fruits and the kid
        var cols = new[] { (-5.4f, -4f), (3.7f, -1.6f), (6.7f, -4f), (-2f, 0.5f) }.Select((p, i) =>
        {
            var col = Build.Obj("TipsCol" + (i + 1), null, p.Item1, p.Item2, -1);
            Build.Box(col, i < 3 ? 3.8f : 2.5f, i < 3 ? 1.6f : 3.5f);
            col.SetActive(false);
            return (object)col;
        }).ToArray();

        var yogurt = Build.Obj("DispatchYogurt", null, -1.7f, -2.5f);
        Build.Box(yogurt, 1.2f, 1.6f);
        var layers = new[] { ("Yogurt", 0f), ("Fruit", 0.5f), ("Cookie", 0.9f) }
            .Select(l => Build.Obj(l.Item1, yogurt.transform, 0, l.Item2).AddComponent<SpriteRenderer>()).ToArray();
        Build.Add<DispatchYogurt>(yogurt, "_srYogurt", layers[0], "_srFruit", layers[1], "_srCookie", layers[2]);
        yogurt.AddComponent<YogurtMoveCtrl>();

        // three kids: the walking side view and the standing one (tapped: Click), holding the heart
        var sides = new object[3];
        var roles = new object[3];
        for (int i = 0; i < 3; i++)
        {
            sides[i] = Build.Prefab(Build.Bone(Build.Obj("RoleSide" + (i + 1))).gameObject);
            var role = Build.Obj("Role" + (i + 1));
            Build.Bone(role, ("Click", 0.5f));
            Build.Box(role, 2, 3);
            var heart = Build.Obj("心红色", role.transform, 0, 1);
            heart.AddComponent<SpriteRenderer>();
            heart.SetActive(false);
            roles[i] = Build.Prefab(role);
        }
        var bubble = Build.Obj("Bubble", null, 2, 2.65f);
        bubble.AddComponent<SpriteRenderer>();
        bubble.SetActive(false);
        var ps = Build.Obj("Ps_Heart", null, 6.7f, 3.7f).AddComponent<ParticleSystem>();
        Build.Add<DispatchYogurtMgr>(Build.Obj("DispatchYogurtMgr"), "_preYogurt", Build.Prefab(yogurt),
            "_bubble", bubble, "_ctrl", ctrl, "_roleSides", sides, "_roles", roles,
            "_roleSidePos", Build.Obj("RoleSidePos", null, -12, 0.5f), "_rolePos", Build.Obj("RolePos", null, -2, 0.5f),
            "_ps", ps, "_tipsCols", cols);

        // the hearts top right, where the reward flies (6.7, 3.7)
        var ui = Build.UI("DispatchYogurtUI");
        var hearts = Enumerable.Range(0, 3).Select(i => (object)Build.UI("Heart" + (i + 1), ui.transform, 5.7f + i, 3.7f).AddComponent<Image>()).ToArray();
        Build.Add<DispatchYogurtUIMgr>(ui, "_imgArr", hearts);
    }

    /// <summary>运送酸奶: two 46-wide road sections scroll right (reset at x 46, back to -46); the truck at
    /// x 10 drives in the lanes y 0.3 and -3.9; the camera at (5, -2) shows the hint (10, -6.5) under it.
    /// Obstacles come at section x -12 (upper lane) and -30 (lower), energy at -20 or -4.</summary>
    public static void Deliver()
    {
        Build.Level("运送酸奶", "StartTipsFinish", 5, -2);
        var origin = Build.Obj("OriginPoint", null, -46).transform;
        var reset = Build.Obj("ResetPoint", null, 46).transform;
        var roads = new[] { 0f, -46f }.Select((x, i) =>
        {
            var road = Build.Obj("Road" + (i + 1), null, x);
            road.AddComponent<SpriteRenderer>();
            Build.Add<BgMoveCtrl>(road, "ResetPoint", reset, "OriginPoint", origin);
            return (object)road;
        }).ToArray();

        GameObject Thing(string name, string tag, float w, float h)
        {
            var go = Build.Obj(name);
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            Build.Box(go, w, h, true);
            return go;
        }
        var items = new[] { "路障", "石块", "水坑" }.Select(n => (object)Build.Prefab(Thing(n, "ItemCol", 1.2f, 1.2f))).ToArray();
        var school = Build.Prefab(Thing("幼儿园", "YouErYuan", 3, 6));
        var energy = Thing("制冷因子", "Energy", 1, 1);
        Build.Bone(Build.Obj("制冷因子Anim", energy.transform), ("Hit", 0.4f));
        Build.Add<BgManager>(Build.Obj("BgManager"), "_goBgs", roads, "_preItem", items,
            "_points", new object[] { Build.Obj("Point1", null, -12, 0.3f).transform, Build.Obj("Point2", null, -30, -3.9f).transform },
            "_srYouErYuan", school, "_preEnergy", Build.Prefab(energy),
            "_ePoints", new object[] { Build.Obj("EPoint1", null, -20, 0.3f).transform, Build.Obj("EPoint2", null, -4, -3.9f).transform });

        var truck = Build.Obj("Truck", null, 10, 0.3f);
        Build.Box(truck, 3, 2);
        Build.Bone(Build.Obj("TruckAnim", truck.transform), ("Barke", 0.5f));
        truck.AddComponent<BusCtrl>();
        Build.Obj("Ps_Shiny_Star1", null, 10, -1).AddComponent<ParticleSystem>();
        var bar = Build.UI("Progress", Build.UI("ProgressUI").transform, -600, 450);
        bar.AddComponent<CommonProgress>();
    }
}
