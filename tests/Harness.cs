/*
 * Starts the player afresh for each test (engine, saved prefs and the scripts' static state reset),
 * feeds it typed commands and keeps what it prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly List<string> Out = new List<string>();

    protected Play(bool english = false, int seed = 1)
    {
        EngineHost.Reset();
        foreach (var type in typeof(GameStart).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // the static initializer runs again through its pointer (Invoke would not re-run it)
            if (type.TypeInitializer != null) unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
        }
        typeof(SingletonNormal<SceneMgr>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        UnityEngine.Random.InitState(seed);
        EngineHost.Output = Out.Add;
        Player.Start(english);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    protected List<string> Run(string commands)
    {
        int from = Out.Count;
        foreach (var line in commands.Split('\n')) Player.Execute(line);
        return Out.Skip(from).ToList();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Field<T>(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(name);
    }
    protected void NoErrors() => Assert.Empty(EngineHost.Errors);
}
