/*
 * Runs the typed commands: scene, wait, click, tap, drag, hold, gui, show, pause, resume, quit.
 * Coordinates are world units.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    public static bool English;

    public static void Start(bool english)
    {
        English = english;
        Scenes.Register();
        EngineHost.LoadScene("游戏入口");
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Takes an optional trailing N (the N-th of same-named objects, from 1) off the name.</summary>
    static int Nth(ref string arg)
    {
        int last = arg.LastIndexOf(' ');
        if (last > 0 && int.TryParse(arg.Substring(last + 1), out int index))
        {
            arg = arg.Substring(0, last);
            return index;
        }
        return 1;
    }

    /// <summary>Runs one command line; false after quit.</summary>
    public static bool Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] a = arg.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (cmd)
        {
            case "scene": EngineHost.LoadScene(arg); break;
            case "wait": EngineHost.Wait(F(arg)); break;
            case "click":
                int index = Nth(ref arg);
                if (!EngineHost.ClickUI(arg, index)) EngineHost.Print("no active object " + arg);
                EngineHost.Step();
                EngineHost.Step();
                break;
            case "tap":
                EngineHost.Press(new Vector2(F(a[0]), F(a[1])));
                EngineHost.Step();
                EngineHost.Release();
                EngineHost.Step();
                break;
            case "drag":
                Vector2 from = new Vector2(F(a[0]), F(a[1])), to = new Vector2(F(a[2]), F(a[3]));
                EngineHost.Press(from);
                EngineHost.Step();
                for (int i = 1; i <= 25; i++)
                {
                    EngineHost.MouseWorld = from + (to - from) * (i / 25f);
                    EngineHost.Step();
                }
                EngineHost.Release();
                EngineHost.Step();
                break;
            case "hold":
                EngineHost.Press(new Vector2(F(a[0]), F(a[1])));
                EngineHost.Wait(F(a[2]));
                EngineHost.Release();
                EngineHost.Step();
                break;
            case "gui": EngineHost.PressGui(arg); EngineHost.Step(); break;
            case "show":
                int n = Nth(ref arg);
                var go = EngineHost.objects.Where(g => g.name == arg && g.activeInHierarchy).Skip(n - 1).FirstOrDefault()
                         ?? EngineHost.objects.Where(g => g.name == arg).Skip(n - 1).FirstOrDefault();
                EngineHost.Print(go == null ? "no object " + arg : EngineHost.Describe(go));
                break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "quit": EngineHost.Quit(); return false;
            default: EngineHost.Print("unknown command " + cmd); break;
        }
        return true;
    }
}
