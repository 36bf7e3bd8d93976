/*
 * Drives a bottle conveyor: after the intro hint it loops a machine sound and spawns bottles in
 * timed batches. It reacts to messages from elsewhere to spawn more, pause for a hint, sound an
 * alarm or count finished bottles. The sixth "FinishOneBottle" clears every bottle tagged
 * "BottleClean", stops spawning and loads the next scene after 4 s. Spawning runs as coroutines on
 * this component, so StopAllCoroutines halts every batch in progress at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DragonBones;

public class CleanBottleMgr : MonoBehaviour
{
    [SerializeField] private GameObject _bottom;
    [SerializeField] private GameObject _point;
    [SerializeField] private GameObject[] _goBgs;
    [SerializeField]
    private UnityArmatureComponent _bone;
    private int _count;
    private Dictionary<string, Slot> _dic;
    /// <summary>
    /// True until the first bottle is finished. That first completion restarts the looping sound
    /// stopped by OnFirstBottleTips and closes the hint.
    /// </summary>
    private bool _isFirstTips = true;

    void Awake()
    {
        MessageCenter.AddMsgListener("CreateItem", OnCreateItem);
        MessageCenter.AddMsgListener("Alarm", OnAlarm);
        MessageCenter.AddMsgListener("FinishOneBottle", OnFinishOneBottle);
        MessageCenter.AddMsgListener("StartTipsFinish", OnStartTipsFinish);
        MessageCenter.AddMsgListener("FirstBottleTips", OnFirstBottleTips);
    }

    protected void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("CreateItem", OnCreateItem);
        MessageCenter.RemoveMsgListener("Alarm", OnAlarm);
        MessageCenter.RemoveMsgListener("FinishOneBottle", OnFinishOneBottle);
        MessageCenter.RemoveMsgListener("FirstBottleTips", OnFirstBottleTips);
        Singleton<AudioManager>.Instance.StopEffect("机械2");
    }

    /// <summary>
    /// 开始
    /// </summary>
    /// <param name="msgEntity"></param>
    private void OnStartTipsFinish(MessageEntity msgEntity)
    {
        // Unsubscribes itself so the opening batch starts only once.
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
        StartCoroutine(CreateItem(_goBgs[0]));
        Singleton<AudioManager>.Instance.PlayEffect("机械2", true);
    }

    // Use this for initialization
    void Start ()
    {
             	
	}

    private void OnFirstBottleTips(MessageEntity msgEntity)
    {
        // Halts any spawning batch and the conveyor sound while the player is shown the first
        // bottle.
        StopAllCoroutines();
        Singleton<AudioManager>.Instance.StopEffect("机械2");
        VoiceManager.Instance.PlayVoices("点击瓶子抽出吸管");
        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(4f, -3.5f));
    }

    private void OnCreateItem(MessageEntity msgEntity)
    {
        // The message key selects the parent: a key equal to the first background's name spawns
        // there, and any other key spawns under the second.
        if (msgEntity.Key == _goBgs[0].name)
        {
            StartCoroutine(CreateItem(_goBgs[0]));
        }
        else
        {
            StartCoroutine(CreateItem(_goBgs[1]));
        }
    }

    private void OnAlarm(MessageEntity msgEntity)
    {
        _bone.animation.Play("Warning", 1);
        Singleton<AudioManager>.Instance.PlayEffect("警报短", false);
    }

    private void OnFinishOneBottle(MessageEntity msgEntity)
    {
        _count++;
        // Six finished bottles end the level. The check uses equality, so messages after the sixth
        // do not repeat it.
        if (_count == 6)
        {
            Debug.Log("完成拔吸管关卡");
            Singleton<AudioManager>.Instance.StopEffect("机械2");
            DestroyAllBottle();
            StopAllCoroutines();
            Singleton<AudioManager>.Instance.PlayEffect("闪亮3", false);
            GameObject.Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().Play();
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(4, delegate 
            {
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("洗酸奶瓶");
            });
        }
        if (_isFirstTips)
        {
            Singleton<AudioManager>.Instance.StopEffect("机械2");
            Singleton<AudioManager>.Instance.PlayEffect("机械2", true);
            _isFirstTips = false;
            if (Singleton<Finger_Tips>.Instance != null) { Singleton<Finger_Tips>.Instance.CloseFinger(); }
        }
    }

    private void DestroyAllBottle()
    {
        GameObject[] arr = GameObject.FindGameObjectsWithTag("BottleClean");
        for (int i = 0; i < arr.Length; i++)
        {
            Destroy(arr[i].gameObject);
        }
    }

    IEnumerator CreateItem(GameObject go)
    {
        // Each batch places five bottles at _point, one every 1.5 s, so the fifth appears 6 s
        // after the first.
        for (int i = 0; i < 5; ++ i)
        {
            GameObject bottom = Instantiate(_bottom);
            bottom.transform.SetParent(go.transform);
            bottom.transform.position = _point.transform.position;
            yield return new WaitForSeconds(1.5f);
        }
    }
}
