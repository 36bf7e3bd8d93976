/*
 * Fills heart slots on screen: each "GetReward" message swaps the next image in _imgArr to the red
 * heart sprite from Resources and punches its scale. The array therefore needs one slot per
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DispatchYogurtUIMgr : MonoBehaviour
{
    [SerializeField]
    private Image[] _imgArr;

    private int _index;

    private void Awake()
    {
        MessageCenter.AddMsgListener("GetReward", OnGetReward);
    }


    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("GetReward", OnGetReward);
    }

    private void Start()
    {

    }

    private void OnGetReward(MessageEntity msgEntity)
    {
        _imgArr[_index].sprite = Resources.Load<Sprite>("分派食品/UI/心红色");
        _imgArr[_index].transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10);
        _index++;
    }
}
