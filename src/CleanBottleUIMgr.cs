/*
 * Animates a remaining-count label on each "FinishOneBottle" message, counting down from six.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CleanBottleUIMgr : MonoBehaviour
{
    [SerializeField] private GameObject[] _goArr;
    [SerializeField] private GameObject _img;
    [SerializeField] private Text _txtCount;

    private int _index;
    /// <summary>
    /// Remaining count shown in the label. It is decremented before formatting, so the first
    /// message shows "X 5" and the sixth shows "X 0".
    /// </summary>
    private int _count = 6;

    void Awake()
    {
        MessageCenter.AddMsgListener("FinishOneBottle", OnFinishOneBottle);
    }

    protected void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOneBottle", OnFinishOneBottle);
    }

    /// <summary>
    /// UI相关
    /// </summary>
    /// <param name="msgEntity"></param>
    private void OnFinishOneBottle(MessageEntity msgEntity)
    {
        // After six messages the counter stops changing.
        if (_index >= 6)
        {
            return;
        }
        _img.transform.DOPunchRotation(new Vector3(0, 0, 15f), 0.8f, 10, 1f);
        _txtCount.DOText("X " + (_count -= 1), 0.6f);
        _txtCount.transform.DOPunchScale(new Vector3(0.3f, 0.3f), 0.3f, 10, 1f);
        _index++;
    }
}
