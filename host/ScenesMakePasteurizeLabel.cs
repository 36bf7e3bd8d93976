/*
 * The factory levels 制作酸奶 (blender steps, homogenizer), 巴氏消毒 (heater, pointer, fan) and 贴标签
 * (label, carving gun, three bottles).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>制作酸奶: three step buttons drop in; the blender gets its three powders and liquid; then the
    /// homogenizer closes and its handle at (8, 1.7) is pulled down.</summary>
    public static void MakeYogurt()
    {
        Build.Level("制作酸奶", null);
        var make = Build.Obj("Blender", null, -3, 0);
        var boneMake = Build.Bone(make);
        var ps = new[] { "Ps_Probiotics", "Ps_Sugar", "Ps_Thickener" }
            .Select(n => (object)Build.Obj(n, make.transform, 0, 2).AddComponent<ParticleSystem>()).ToArray();
        // the homogenizer stays active: YogurtStepMgr.Start finds its armature
        var homo = Build.Obj("Homogenizer", null, 4, 0);
        Build.Bone(Build.Obj("HomogenizerAnim", homo.transform));
        var handle = Build.Obj("Handle", homo.transform, 4, 1.7f);
        Build.Box(handle, 1.2f, 1.2f);
        handle.AddComponent<MachineTouchCtrl>();
        Build.Add<YogurtStepMgr>(Build.Obj("YogurtStepMgr"), "_goMake", make, "_boneMake", boneMake, "_goHomo", homo, "_psArr", ps);

        // the step panel waits above the screen; MakeYogurtUIMgr slides it to 0
        var canvas = Build.UI("StepCanvas");
        var step1 = Build.UI("Step1", canvas.transform, 0, 1000);
        for (int i = 1; i <= 3; i++)
        {
            var btn = Build.Button("Step1_" + i, step1.transform, -600 + 300 * i, 400);
            btn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            Build.Add<YogurtStepCtrl>(btn.gameObject, "StepName", "Step1_" + i);
        }
        Build.Add<MakeYogurtUIMgr>(canvas, "_goStep1", step1);
    }

    /// <summary>巴氏消毒: the heater warms, the pointer on the gauge starts a little below the normal band
    /// (-0.9..0.4) and drifts up; a click anywhere works the fan at (6, -2) and turns it back.</summary>
    public static void Pasteurize()
    {
        Build.Level("巴氏消毒", "StartTipsFinish");
        var heater = Build.Bone(Build.Obj("Heater", null, -1, -1));
        var gauge = Build.Obj("Thermometer", null, -6, 0);
        var pointer = Build.Obj("Pointer", gauge.transform, 0, -1.5f);
        var fan = Build.Obj("Fan", null, 6, -2);
        var boneFan = Build.Bone(fan);
        fan.SetActive(false);
        Build.Obj("烟雾", null, -1, 1).AddComponent<ParticleSystem>();
        Build.Add<MakeYogurtMgr>(Build.Obj("MakeYogurtMgr"), "_boneHeater", heater, "_boneFan", boneFan, "_pointer", pointer);
    }

    /// <summary>贴标签: the label at (-5, -2) is dragged onto the bottle at (0, -0.5); then the date hint pulses
    /// and the carving gun at (3.5, -0.5) appears; held 1 s it carves the date.</summary>
    public static void Label()
    {
        Build.Level("贴标签", null);
        var bottle = Build.Obj("Bottle", null, 0, -0.5f);
        bottle.AddComponent<SpriteRenderer>();
        // where the label goes: its outline shows while the label is dragged
        var spot = Build.Obj("LabelSpot", bottle.transform);
        spot.AddComponent<SpriteRenderer>().enabled = false;
        Build.Box(spot, 2, 2, true);
        var dayTips = Build.Obj("DayTips", bottle.transform, 0, -0.3f);
        dayTips.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        var label = Build.Obj("Label", null, -5, -2);
        label.AddComponent<SpriteRenderer>();
        Build.Box(label, 2, 1);
        Build.Add<YogurtTitleCtrl>(label, "Target", spot, "AudioEffect", "贴标签");

        var gun = Build.Obj("CarvingGun", null, 3.5f, -0.5f);
        Build.Box(gun, 1.5f, 2);
        gun.AddComponent<CarvingGunCtrl>();
        Build.Bone(Build.Obj("CarvingGunAnim", gun.transform));
        gun.SetActive(false);
        var bottleMove = Build.Obj("BottleMove", null, 0, -0.5f);
        bottleMove.AddComponent<SpriteRenderer>();
        bottleMove.SetActive(false);
        Build.Obj("Ps_Shiny_Star1", null, 7.5f, 3).AddComponent<ParticleSystem>();
        Build.Add<YogurtTitleMgr>(Build.Obj("YogurtTitleMgr"), "_gun", gun, "_dayTips", dayTips, "_bottle", bottle, "_bottleMove", bottleMove);

        // one mark per finished bottle, top right
        var ui = Build.UI("TitleUI");
        var marks = Build.HiddenImages("Mark", ui.transform, 3, 700, 450, 100);
        Build.Add<YogurtTitleUIMgr>(ui, "_goArr", marks);
    }
}
