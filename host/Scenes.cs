/*
 * One builder per scene name, as the editor's scenes are: each makes only the objects that the
 * scripts look up or need, with positions matching the numbers in the scripts.
 */
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("游戏入口", Entrance);
        EngineHost.RegisterScene("SceneLoading", Loading);
        EngineHost.RegisterScene("关卡选择", Select);
        EngineHost.RegisterScene("Entry", Entry);
        EngineHost.RegisterScene("拔吸管", PullStraw);
        EngineHost.RegisterScene("洗酸奶瓶", WashBottle);
        EngineHost.RegisterScene("加酸奶", AddYogurt);
        EngineHost.RegisterScene("制作酸奶", MakeYogurt);
        EngineHost.RegisterScene("巴氏消毒", Pasteurize);
        EngineHost.RegisterScene("贴标签", Label);
        EngineHost.RegisterScene("酸奶回收", Recycle);
        EngineHost.RegisterScene("分派食品", Dispatch);
        EngineHost.RegisterScene("运送酸奶", Deliver);
        EngineHost.RegisterScene("HighRisers", HighRisers);
        EngineHost.RegisterScene("miniStopCarSmallGame", StopCar);
    }
}
