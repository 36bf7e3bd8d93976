/*
 * Drives a conveyor from messages. "StartTipsFinish" starts it, "Alarm" stops it and asks for the
 * first-bottle hint, and "FinishOneBottle" restarts it for good. Each time it reaches the reset
 * point it jumps back to its origin, destroys the items it carries and dispatches "CreateItem"
 * with this object's name.
 */
using UnityEngine;

public class ChuanSongDaiCtrl : MonoBehaviour
{

    [SerializeField]
    private Transform _originPoint;

    [SerializeField]
    private Transform _resetPoint;

    private bool _isMove = false;

    private void Awake()
    {
        MessageCenter.AddMsgListener("StartTipsFinish",OnStartTipsFinish);

        MessageCenter.AddMsgListener("Alarm", OnAlarm);

        MessageCenter.AddMsgListener("FinishOneBottle",OnFinishOneBottle);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
        MessageCenter.RemoveMsgListener("Alarm", OnAlarm);
        MessageCenter.RemoveMsgListener("FinishOneBottle", OnFinishOneBottle);
    }

    private void OnFinishOneBottle(MessageEntity msgEntity)
    {
        // After the first finished bottle both listeners are dropped, so later alarms no longer
        // halt the belt.
        MessageCenter.RemoveMsgListener("Alarm", OnAlarm);
        MessageCenter.RemoveMsgListener("FinishOneBottle", OnFinishOneBottle);
        _isMove = true;
    }

    private void OnStartTipsFinish(MessageEntity msgEntity)
    {
        _isMove = true;
    }

    private void OnAlarm(MessageEntity msgEntity)
    {
        _isMove = false;

        MessageCenter.DispatchMessage("FirstBottleTips", null);
    }
	
	void Update()
    {
        if (_isMove)
        {
            CSDMove();
        }
    }
    private void CSDMove()
    {
        // Moves 4 units per second along its own right axis; the reset check below uses a 0.1-unit
        // radius around _resetPoint.
        transform.Translate(Vector3.right * Time.deltaTime * 4f);

        if (Vector3.Distance(transform.position, _resetPoint.position) < 0.1f)
        {
            Debug.Log("接上");
            transform.position = _originPoint.position;
            DestroyItem();
            MessageCenter.DispatchMessage("CreateItem", new MessageEntity(gameObject.name));
        }
    }

    private void DestroyItem()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }


}
