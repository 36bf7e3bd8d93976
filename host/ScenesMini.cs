/*
 * The two mini games: HighRisers (the tower, its level buttons, tips and end panels, the tap hint)
 * and miniStopCarSmallGame (pedestrians crossing a road that a car drives along).
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void HighRisers()
    {
        Build.Camera();
        Build.Obj("VoiceManager").AddComponent<VoiceManager>();
        var canvas = Build.UI("Canvas");
        var high = Build.Text("HighText", canvas.transform, 0, 450);
        Build.Text("MaxHigh", high.transform, 120, 0);
        // locked level buttons: the unlock/idle animation and the lock on each
        var panel = Build.UI("LevelPanel", canvas.transform);
        var levelBtns = Enumerable.Range(1, 3).Select(i =>
        {
            var b = Build.Button("LevelBtn" + i, panel.transform, -500 + 500 * (i - 1), 0);
            b.interactable = false;
            Build.Bone(Build.UI("LevelAnim" + i, b.transform), ("Unlock", 1f), ("Idle", 1f));
            Build.UI("锁", b.transform, 0, -100).AddComponent<Image>();
            return (object)b;
        }).ToArray();
        var pause = Build.UI("PauseUI", canvas.transform, 860, 480);
        pause.AddComponent<HighRisersPause>();
        // end panels slide in from the left: next / again / return, and the return-only one
        var nextBg = Build.UI("NextPanel", canvas.transform);
        var nextUI = Build.UI("NextUI", nextBg.transform, -2000, 0);
        var nextBtns = Build.UI("NextBtns", nextBg.transform, -2000, 0);
        var next = Build.Button("NextBtn", nextBtns.transform);
        var again = Build.Button("AgainBtn", nextBtns.transform);
        var ret = Build.Button("ReturnBtn", nextBtns.transform);
        nextBg.SetActive(false);
        var returnBg = Build.UI("ReturnPanel", canvas.transform);
        var returnUI = Build.UI("ReturnUI", returnBg.transform, -2000, 0);
        var ret2 = Build.Button("ReturnBtn2", Build.UI("ReturnBtns", returnBg.transform, -2000, 0).transform);
        returnBg.SetActive(false);
        // the tips pages (a screen-wide collider takes the taps that turn them)
        var tipsGo = Build.Obj("Tips");
        Build.Box(tipsGo, 17.78f, 10);
        var props = Enumerable.Range(0, 9).Select(i => Build.Obj("Tip" + i, tipsGo.transform)).ToArray();
        var bubble = Build.Obj("Bubble", props[1].transform, 2, 2);
        Transform T(string n, GameObject p, float x = 0, float y = 0) => Build.Obj(n, p.transform, x, y).transform;
        var arrow = T("Arrow", props[4], 0, 1);
        arrow.gameObject.AddComponent<SpriteRenderer>();
        var hands = new object[] { T("TipHand1", props[1], 0, -1), T("TipHand2", props[2], 0, -1) };
        Build.Add<HighRisersTips>(tipsGo, "_prop", props.Cast<object>().ToArray(),
            "_danger", new object[] { T("Danger", props[1], 0, 1) }, "_arrow", new object[] { arrow },
            "_dialogueBox", new object[] { T("Dialogue1", bubble), T("Dialogue2", props[2], 2, 2), T("Dialogue3", props[2], -2, 2) },
            "_next", T("TipNext", props[0], 7, -4), "_hand", hands);
        foreach (var g in props.Concat(hands.Select(h => ((Transform)h).gameObject))) g.SetActive(false);
        // the three towers, each with a hollow floor
        var levels = Enumerable.Range(1, 3).Select(i =>
        {
            var level = Build.Obj("Level" + i);
            var floor = Build.Obj("HollowFloor" + i, level.transform, 0, 1.5f * i);
            Build.Box(floor, 3, 0.5f, true);
            floor.AddComponent<HighRisersWall2>();
            level.SetActive(false);
            return (object)level;
        }).ToArray();
        var ui = Build.Add<HighRisersUI>(canvas, "_hightext", high, "_nextUIbtn", next, "_returnbtn", new object[] { ret, ret2 },
            "_againBtn", again, "_levelbtns", levelBtns, "_pauseUI", pause, "_tips", tipsGo.GetComponent<HighRisersTips>(),
            "_nextUI", nextUI, "_returnUI", returnUI);
        Build.Add<HighRisersManager>(Build.Obj("HighRisersManager"), "_levels", levels, "_ui", ui);
        // the tap hint over the tower
        var hint = Build.Obj("PromptingHand", null, 0, -2);
        hint.AddComponent<SpriteRenderer>();
        Build.Obj("TapHand", hint.transform).SetActive(false);
        Build.Add<PromptingHand>(hint, "_waittime", 5f);
    }

    /// <summary>A pedestrian: five looks (one shown at random), a body collider.</summary>
    static GameObject Pedestrian()
    {
        var p = Build.Obj("Pedestrian", null, 0, 6);
        Build.Box(p, 1, 2);
        for (int i = 1; i <= 5; i++) Build.Bone(Build.Obj("Look" + i, p.transform), ("Hit", 1f)).gameObject.SetActive(false);
        p.AddComponent<MiniStopCarLevelPlayer>();
        return p;
    }

    public static void StopCar()
    {
        Build.Camera();
        var start = Build.Obj("StartPoint", null, 0, 6);
        Build.Add<MiniStopCarManager>(Build.Obj("MiniStopCarManager"), "_prePlayer", Build.Prefab(Pedestrian()), "_startPoint", start.transform);
        Pedestrian();
        var wall = Build.Obj("Wall", null, 0, -10.4f);
        wall.tag = "Wall";
        Build.Box(wall, 20, 1, true);
        // the car drives to and fro along the road (y 0), as its animator does: it misses the first
        // pedestrian (on the road 2.1-3.9 s) and meets the next (from the wall at 7.5 s) at 10.2 s
        var car = Build.Obj("Car", null, -10, 0);
        car.tag = "Car";
        Build.Box(car, 3, 1.5f);
        car.transform.DOMoveX(10, 3).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
