/*
 * Plays a work animation while the tool is dragged and sends "FINISH_STEP" once after one second
 * of accumulated dragging.
 */
using DragonBones;
using UnityEngine;

public class CarvingGunCtrl : MonoBehaviour
{
    //雕刻时间
    float _workTime;

    void OnMouseDown()
    {
        GetComponentInChildren<UnityArmatureComponent>().animation.Play("Work");
    }

    //拖动工具雕刻，雕刻 1 秒完成
    private void OnMouseDrag()
    {
        // Time accumulates across separate drags and is never reset. Once it reaches 1, the first
        // condition fails, so the message is sent only once.
        if (_workTime < 1 && (_workTime += Time.deltaTime) >= 1)
        {
            MessageCenter.DispatchMessage("FINISH_STEP");
        }
    }

    private void OnMouseUp()
    {
        GetComponentInChildren<UnityArmatureComponent>().animation.Play("Static", 1);
    }
}
