/*
 * Reports whether the pointer is over a UI object, and gives false when the scene has no
 * EventSystem.
 */
using UnityEngine.EventSystems;

// 判断当前点击是否在 UI 上
public class CheckClickUIObj
{
    public static bool CheckIsClickUIObj()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
