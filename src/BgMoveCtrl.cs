/*
 * Scrolls one background segment to the right while its brake flag is off. When the segment passes
 * ResetPoint, it snaps back to OriginPoint, clears its children and broadcasts "CreateItem" with
 * its own name so that new content is spawned on it. Braking starts on and is released by
 * "StartTipsFinish", then toggled by the bus through "SetBrakeState". An energy pickup raises the
 * speed from 10 to 15 for two seconds.
 */
using UnityEngine;

public class BgMoveCtrl : MonoBehaviour
{

    public Transform ResetPoint;
    public Transform OriginPoint;

    int _count;

    float MoveSpeed = 10;

    bool _isBrake = true;

    // Use this for initialization
    void Awake()
    {
        MessageCenter.AddMsgListener("SetBrakeState",OnSetBrakeState);
        MessageCenter.AddMsgListener("EatEnergy",OnEatEnergy);
        MessageCenter.AddMsgListener("StartTipsFinish",OnStartTipsFinish);

    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SetBrakeState", OnSetBrakeState);
        MessageCenter.RemoveMsgListener("EatEnergy", OnEatEnergy);
        MessageCenter.RemoveMsgListener("StartTipsFinish",OnStartTipsFinish);

    }

    void OnStartTipsFinish(MessageEntity msgEntity)
    {
        _isBrake = false;
    }

    void OnSetBrakeState(MessageEntity msgEntity)
    {

        // Value[0] must hold a bool. The bus sends true when it touches an obstacle and false when
        // it leaves it.
        _isBrake = (bool)msgEntity.Value[0];
    }

    void OnEatEnergy(MessageEntity msgEntity)
    {
        Singleton<AudioManager>.Instance.PlayEffect("加速");

        MoveSpeed = 15;
        //动画运行两秒
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () => { MoveSpeed = 10; });
    }

    // Update is called once per frame
    void Update()
    {

        if (!_isBrake)
        {
            BgMove();
        }
    }

    void BgMove()
    {
        // The movement is frame-rate independent: at speed 10 the segment moves 10 units per
        // second along its local right.
        transform.Translate(Vector3.right * Time.deltaTime * MoveSpeed);
        if (transform.position.x >= ResetPoint.position.x)
        {
        Debug.Log("接上背景");
        transform.position = OriginPoint.position;
        // Old children are cleared before the message is sent, so the items the listener creates
        // in response are not destroyed.
        DestroyItem();
        MessageCenter.DispatchMessage("CreateItem", new MessageEntity(gameObject.name));
        }
    }



    void DestroyItem()
    {
        if (transform.childCount>0)
        {
            // Destroy only takes effect after the current update, so childCount stays the same
            // during the loop and every child is visited.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
