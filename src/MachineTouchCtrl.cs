/*
 * Detects a downward swipe on this object's collider and reports it once as a "MachineTouch"
 * message.
 */
using UnityEngine;

public class MachineTouchCtrl : MonoBehaviour
{
    private Vector2 _startPos;
    private Vector2 _endPos;


    void OnMouseDown()
    {
        _startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseUp()
    {
        _endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Only a release lower in world y than the press counts. The collider is then disabled so
        // it cannot fire again.
        if (_startPos.y > _endPos.y)
        {
            MessageCenter.DispatchMessage("MachineTouch", null);
            if (Singleton<Finger_Tips>.Instance != null) { Singleton<Finger_Tips>.Instance.CloseFinger(); }
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
