/*
 * On each "FinishOneBottle" message, reveals the next object in _goArr with a punch-scale tween
 * and plays a particle burst.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WashBottleUIMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _goArr;

    [SerializeField]
    private ParticleSystem _psBottle;
    private int _index;

    void Awake()
    {
        MessageCenter.AddMsgListener("FinishOneBottle", OnFinishOneBottle);
    }

    protected void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOneBottle", OnFinishOneBottle);
    }

    private void OnFinishOneBottle(MessageEntity msgEntity)
    {
        // Messages beyond the array length are ignored, so the index never runs past the last
        // object.
        if (_index >= _goArr.Length)
        {
            return;
        }
        _goArr[_index].SetActive(true);
        _goArr[_index].transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1f);
        _psBottle.Play();
        _index++;
    }
}
