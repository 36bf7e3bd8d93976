/*
 * The factory levels 拔吸管 (conveyor, bottles, straws), 洗酸奶瓶 (water gun, cup, tub) and 加酸奶
 * (the cup rides past the sterilizer, pulp, yogurt and capping machines).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>拔吸管: two 30-wide belt sections scroll right at 4/s (reset at x 30, back to -30); five
    /// bottles 6 apart spawn at (-10, -3.5) on a section as it restarts; the warning line at x 4.7 stops
    /// the first bottle under the hint (4, -3.5); the straws fly to the counter at the top right (7, 3.5).</summary>
    public static void PullStraw()
    {
        Build.Level("拔吸管", "StartTipsFinish");
        var origin = Build.Obj("OriginPoint", null, -30, -4.5f).transform;
        var reset = Build.Obj("ResetPoint", null, 30, -4.5f).transform;
        // the first bottles go on the left section, so they cross the screen before it resets
        var belts = new[] { -30f, 0f }.Select((x, i) =>
        {
            var belt = Build.Obj("ChuanSongDai" + (i + 1), null, x, -4.5f);
            Build.Add<ChuanSongDaiCtrl>(belt, "_originPoint", origin, "_resetPoint", reset);
            return (object)belt;
        }).ToArray();

        var bottle = Build.Obj("Bottle");
        bottle.tag = "BottleClean";
        Build.Box(bottle, 1.2f, 2.4f);
        var straw = Build.Obj("Straw", bottle.transform, 0, 1.2f);
        straw.AddComponent<SpriteRenderer>();
        Build.Add<BottleCtrl>(bottle, "_goStraw", straw);

        Build.Box(Build.Obj("警告线", null, 4.7f, -3.5f), 0.1f, 3, true);
        var alarm = Build.Bone(Build.Obj("Alarm", null, 6, 0));
        Build.Obj("Ps_Shiny_Star1", null, 0, 2).AddComponent<ParticleSystem>();
        Build.Add<CleanBottleMgr>(Build.Obj("CleanBottleMgr"), "_bottom", Build.Prefab(bottle),
            "_point", Build.Obj("BottlePoint", null, -10, -3.5f), "_goBgs", belts, "_bone", alarm);

        // counter at the top right: bottle icon and "X 6"
        var ui = Build.UI("CleanBottleUI");
        var img = Build.UI("ImgBottle", ui.transform, 756, 378);
        img.AddComponent<Image>();
        var count = Build.Text("TxtCount", ui.transform, 860, 378);
        count.text = "X 6";
        Build.Add<CleanBottleUIMgr>(ui, "_img", img, "_txtCount", count);
    }

    /// <summary>洗酸奶瓶: the cup drops from (0, 6.5) into the tub to y -1.8; the gun comes down from y 7.5
    /// to 3.5; its handle reaches the hold hint (1, 1.5) while x stays within ±0.25.</summary>
    public static void WashBottle()
    {
        Build.Level("洗酸奶瓶", null);
        var gun = Build.Obj("WaterGun", null, 0, 7.5f);
        Build.Box(gun, 2.5f, 4).offset = new Vector2(0.5f, -1);
        Build.Obj("Ps_Water", gun.transform, 0, -1.5f).AddComponent<ParticleSystem>();
        var cup = Build.Obj("Cup", null, 0, 6.5f);
        Build.Obj("Ps_Cup", cup.transform).AddComponent<ParticleSystem>();
        var tub = Build.Bone(Build.Obj("WaterTub", null, 0, -3));
        Build.Obj("Ps_Shiny_Star1", null, 0, 2).AddComponent<ParticleSystem>();
        Build.Add<WashBottleMgr>(Build.Obj("WashBottleMgr"), "_goGun", gun, "_goCup", cup, "_bone", tub);

        // one clean bottle per finished cup, top right
        var ui = Build.UI("WashBottleUI");
        var marks = Build.HiddenImages("CleanBottle", ui.transform, 3, 660, 450, 100);
        var ps = Build.UI("Ps_Bottle", ui.transform, 760, 450).AddComponent<ParticleSystem>();
        Build.Add<WashBottleUIMgr>(ui, "_goArr", marks, "_psBottle", ps);
    }

    /// <summary>加酸奶: the camera and the cup ride on MoveItem, which stops under each machine (x 9.9, 24,
    /// 38, 58); each machine waits above the screen until the cup arrives; the capping machine's handle is
    /// pulled down from (58, 3.5).</summary>
    public static void AddYogurt()
    {
        var cam = Build.Level("加酸奶", null);
        var move = Build.Obj("MoveItem");
        cam.transform.SetParent(move.transform);
        var cup = Build.Obj("YogurtCup", move.transform, 0, -2.5f);
        cup.AddComponent<YogurtCupCtrl>();
        Build.Obj("瓶盖", cup.transform, 0, 1.2f).SetActive(false);
        Build.Obj("果肉", cup.transform).SetActive(false);
        Build.Bone(Build.Obj("瓶子酸奶", cup.transform));

        GameObject Machine(string name, float x, float y, float w, float h)
        {
            var m = Build.Obj(name, null, x, y);
            Build.Box(m, w, h);
            return m;
        }
        var sterilizer = Machine("消毒机", 9.9f, 0.9f, 3, 3);
        var pulp = Machine("果肉机", 24, 1.7f, 3, 3);
        var yogurt = Machine("酸奶机", 38, 3.2f, 3, 3);
        var capper = Machine("封盖机", 58, 2.5f, 2, 3);
        capper.AddComponent<MachineTouchCtrl>();
        foreach (var m in new[] { sterilizer, pulp, yogurt }) Build.Bone(Build.Obj(m.name + "Anim", m.transform));
        Build.Obj("Ps_果肉", pulp.transform, 0, -1).AddComponent<ParticleSystem>();
        var capBone = Build.Bone(Build.Obj("封盖机Anim", capper.transform));
        Build.Add<AddYogurtMgr>(Build.Obj("AddYogurtMgr"), "_moveItem", move, "_cup", cup, "_step4Bone", capBone,
            "_machines", new[] { sterilizer, pulp, yogurt, capper }, "StopPosX", new[] { 9.9f, 24, 38, 58 });
    }
}
