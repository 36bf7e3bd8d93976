/*
 * Runs a four-station assembly sequence: a moving item travels to each stop in StopPosX, the
 * matching machine drops into place, a hint appears, and the player activates the machine.
 * Stations 0 to 2 are triggered by clicking their colliders, which plays a DragonBones
 * click-then-work animation and advances _index. Station 3 is finished only through the
 * "MachineTouch" message. _index is the shared cursor into StopPosX, _machines and _posY, and it
 * advances only from PlayBoneAnim, which then calls ItemMove for the next stop. The last step
 * reveals a child on the cup and broadcasts "PLAY_GAMEOVER_ANIM".
 */
using DG.Tweening;
using UnityEngine;
using DragonBones;

public class AddYogurtMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _moveItem;
    [SerializeField]
    private GameObject _cup;
    [SerializeField]
    private UnityArmatureComponent _step4Bone;
    [SerializeField]
    private GameObject[] _machines;
    public float[] StopPosX;

    /// <summary>
    /// Resting y of each machine, captured in Start before the machines are lifted off-screen.
    /// ItemMove tweens each machine back to this value. Sized for four stations.
    /// </summary>
    private float[] _posY = new float[4];
    private int _index;
    /// <summary>
    /// Guards OnMachineTouch so the final step runs once even if the message repeats.
    /// </summary>
    private bool _isFinish;

    void Awake()
    {
        MessageCenter.AddMsgListener("MachineTouch", OnMachineTouch);
    }

    protected void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("MachineTouch", OnMachineTouch);
    }

    void Start()
    {
        for (int i = 0; i < _machines.Length; i++)
        {
            // Remember the designed height before raising every machine to y 8.5, so it can drop
            // back in when the item reaches its stop.
            _posY[i] = _machines[i].transform.position.y;
            _machines[i].transform.position = new Vector2(
                _machines[i].transform.position.x, 8.5f);
        }
        ItemMove();
    }

    void Update()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Clicks are ignored from the fourth station on; that step is driven by the MachineTouch
        // message instead of a click.
        if (_index >= 3)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Collider2D col2D = Physics2D.OverlapPoint(pos);
            if (col2D == null)
            {
                return;
            }
            SwitchStep(col2D.gameObject);
            // Disabling the hit collider keeps a machine from being triggered twice. A clicked
            // collider whose name matches no case in SwitchStep is disabled as well, without
            // advancing _index.
            col2D.gameObject.GetComponent<Collider2D>().enabled = false;
            if (Singleton<Finger_Tips>.Instance != null) { Singleton<Finger_Tips>.Instance.CloseFinger(); }
        }
    }

    private void OnMachineTouch(MessageEntity msgEntity)
    {
        if (_isFinish)
        {
            return;
        }
        _isFinish = true;
        _step4Bone.animation.Play("PullHandleAll", 1);
        Singleton<AudioManager>.Instance.PlayEffect("door", false);
        // The cup child appears 0.4 s after the handle animation starts, and the game-over message
        // follows 2 s after that.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.4f, delegate
        {
            _cup.transform.Find("瓶盖").gameObject.SetActive(true);
            Debug.Log("完成加酸奶关卡");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, delegate
            {
                MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", null);
            });
        });
    }

    /// <summary>
    /// 加酸奶步骤移动
    /// </summary>
    private void ItemMove()
    {
        Singleton<AudioManager>.Instance.PlayEffect("机械1", false);
        // Travel takes a fixed 3 s at linear speed whatever the distance. On arrival, the current
        // machine drops back to its stored y over 1 s and the hint is scheduled.
        _moveItem.transform.DOMoveX(StopPosX[_index], 3f).SetEase(Ease.Linear).onComplete = delegate 
        {
            _machines[_index].transform.DOMoveY(_posY[_index], 1f);
            ShowTips();
            Singleton<AudioManager>.Instance.StopEffect("机械1");
        };
    }

    private void ShowTips()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, delegate 
        {
            // Each index has its own hint position and voice line. Index 3 shows a drag hint from
            // y 3.5 down to 1.5 instead of a click hint.
            switch (_index)
            {
                case 0:
                    Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(9.9f, 0.9f));
                    VoiceManager.Instance.PlayVoices("瓶子消毒");
                    break;
                case 1:
                    Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(24, 1.7f));
                    VoiceManager.Instance.PlayVoices("加入果肉");
                    break;
                case 2:
                    Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(38f, 3.2f));
                    VoiceManager.Instance.PlayVoices("加入酸奶");
                    break;
                case 3:
                    Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(58, 3.5f), new Vector2(58f, 1.5f), 1.5f, true);
                    VoiceManager.Instance.PlayVoices("拉动把手加入打上瓶盖");
                    break;
            }
        });
    }

    /// <summary>
    /// 加酸奶步骤切换
    /// </summary>
    /// <param name="go"></param>
    private void SwitchStep(GameObject go)
    {
        // Dispatch is by GameObject name. The second argument to PlayBoneAnim is how long the work
        // animation runs before the next station: 6 s for the first machine, 3 s for the other
        // two.
        switch (go.name)
        {
            case "消毒机":
                PlayBoneAnim(go, 6);
                Singleton<AudioManager>.Instance.PlayEffect("机械3", false);
                break;
            case "果肉机":
                PlayBoneAnim(go, 3);
                go.GetComponentInChildren<ParticleSystem>().Play();
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.8f, delegate 
                {
                    _cup.transform.Find("果肉").gameObject.SetActive(true);
                });
                Singleton<AudioManager>.Instance.PlayEffect("机器搅拌", false);
                break;
            case "酸奶机":
                PlayBoneAnim(go, 3);
                _cup.transform.Find("瓶子酸奶").gameObject.GetComponent<UnityArmatureComponent>().animation.Play("Idle", 1);
                Singleton<AudioManager>.Instance.PlayEffect("加液体", false);
                break;
        }
    }

    private void PlayBoneAnim(GameObject go, float stayTime)
    {
        UnityArmatureComponent bone = go.GetComponentInChildren<UnityArmatureComponent>();
        bone.animation.Play("Click", 1);
        // Waits for the click animation's full length before switching to Work, then stayTime more
        // before advancing. For stayTime 6, the next move starts after the click duration plus 6
        // s, and the item arrives at the next stop 3 s later.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(bone.animation.lastAnimationState.totalTime, delegate 
        {
            bone.animation.Play("Work", 1);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(stayTime, delegate 
            {
                _index++;
                ItemMove();
            });
        });
    }
}
