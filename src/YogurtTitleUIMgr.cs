/*
 * Shows one progress icon per finished bottle. The static _index survives scene reloads, so Start
 * re-enables the icons for bottles already done. Each "FINISH_STEP" reveals the next icon after
 * 0.8 s, which is before the 2 s reload, then advances the index.
 */
using UnityEngine;
using DG.Tweening;
public class YogurtTitleUIMgr : MonoBehaviour
{

    [SerializeField]
    GameObject[] _goArr;

    static int _index;



    // Use this for initialization
    void Awake()
    {
        MessageCenter.AddMsgListener("FINISH_STEP", OnFinishStep);

    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnFinishStep);

    }
    void Start()
    {
        for (int i = 0; i < _index; i++)
        {
            _goArr[i].SetActive(true);
        }
    }

    void OnFinishStep(MessageEntity msgEntity)
    {
        // Once every icon is shown, further finishes do nothing.
        if (_index>=_goArr.Length)
        {
            return;
        }
        SingletonMono<WaitToDoSomething>.Instance.
WaitForTimeToDo(0.8f, () => {
    _goArr[_index].SetActive(true);
    _goArr[_index].transform.DOPunchScale(new Vector3(.3f, .3f, .3f), 0.3f, 10, 1);
    _index++;
    // With three icons, the third finish shows the last icon and wraps _index to 0, so the next
    // visit starts with none enabled.
    if (_index >= _goArr.Length) _index = 0;//全部完成，下次进入关卡重新开始
});


    }
}
