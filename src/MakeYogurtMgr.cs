/*
 * Runs a temperature-holding minigame. Once the intro hint ends, the heater plays its start
 * animation, then a pointer drifts upward and the player clicks to reverse it for the length of a
 * fan animation. The pointer's height picks one of three heater states, and time spent in the
 * middle band counts toward completion. After 10 s in total, the level ends and the next scene
 * loads 2 s later. _isFreezing blocks clicks both during a fan animation and after completion.
 */
using DragonBones;
using UnityEngine;

public class MakeYogurtMgr : MonoBehaviour
{
    [SerializeField]
    private UnityArmatureComponent _boneHeater;
    [SerializeField]
    private UnityArmatureComponent _boneFan;
    [SerializeField]
    private GameObject _pointer;

    /// <summary>
    /// Pointer's local y, read from the pointer in GameStart and clamped to -2.75..1.45 each frame.
    /// </summary>
    private float _y;
    private bool _isStart;
    /// <summary>
    /// Set while a too-cool or too-hot state is showing and reset by Normal. Together with
    /// _isNormal, it makes each state's animation start only on entry, not every frame.
    /// </summary>
    private bool _isRun;
    private bool _isNormal;
    /// <summary>
    /// Drift speed and direction in units per second; a positive value moves the pointer up.
    /// </summary>
    private float _dir = 0.3f;
    private bool _isFreezing;
    /// <summary>
    /// Total time spent in the normal band. It is not reset when the pointer leaves the band, so
    /// the 10 s need not be continuous.
    /// </summary>
    private float _timer;

    protected void Awake()
    {
        MessageCenter.AddMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    protected void OnDestroy()
    {
        Singleton<AudioManager>.Instance.StopEffect("机器1短");
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    protected void Start()
    {
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    private void GameStart()
    {
        _y = _pointer.transform.localPosition.y;
        HeaterStart();
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, delegate
        {
            Singleton<AudioManager>.Instance.PlayEffect("机器1短", 0.5f, true);
        });
    }
    /// <summary>
    /// 开始指引动画完毕
    /// </summary>
    /// <param name="msgEntity"></param>
    private void OnStartTipsFinish(MessageEntity msgEntity)
    {
        GameStart();
    }

    private void Update()
    {
        if (_isStart)
        {
            _y += Time.deltaTime * _dir;
            _y = _y < -2.75f ? -2.75f : _y;
            _y = _y > 1.45f ? 1.45f : _y;
            _pointer.transform.localPosition = new Vector2(_pointer.transform.localPosition.x, _y);
            // Bands: below -0.9 is too cool, above 0.4 is too hot, and anything in between is
            // normal. At 0.3 per second, the pointer crosses the 1.3-unit normal band in about 4.3
            // s.
            if (_y < -0.9f)
            {
                TooCool();
            }
            else if (_y > 0.4f)
            {
                TooHot();
            }
            else
            {
                Normal();
                _timer += Time.deltaTime;
                if (_timer >= 10f)
                {
                    Debug.Log("完成巴氏消毒关卡");
                    Singleton<AudioManager>.Instance.StopEffect("机器1短");
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, delegate 
                    {
                        SingletonNormal<SceneMgr>.Instance.LoadNextScene("酸奶发酵");
                    });
                    _isStart = false;
                    _isFreezing = true;
                }
            }            
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (_isFreezing)
            {
                return;
            }
            _isFreezing = true;
            if (Singleton<Finger_Tips>.Instance != null) { Singleton<Finger_Tips>.Instance.CloseFinger(); }
            _boneFan.gameObject.SetActive(true);
            _boneFan.animation.Play("Work2", 1);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, delegate 
            {
                GameObject.Find("烟雾").GetComponent<ParticleSystem>().Play();
            });
            Singleton<AudioManager>.Instance.PlayEffect("挥动短", 0.5f, false);
            // The first flip sends the pointer down while the fan plays. The delayed flip below
            // restores upward drift after the fan animation's total time, so each click gives one
            // timed push downward.
            _dir *= -1;           
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_boneFan.animation.lastAnimationState.totalTime, delegate 
            {
                _isFreezing = false;
                _dir *= -1;
            });
        }
    }

    /// <summary>
    /// 加热器开始
    /// </summary>
    private void HeaterStart()
    {
        // The heater's start animation must finish before the pointer begins moving; its duration
        // is read from the state just started.
        _boneHeater.animation.Play("Start", 1);
        Singleton<AudioManager>.Instance.PlayEffect("合上盖子2", false);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_boneHeater.animation.lastAnimationState.totalTime, delegate 
        {       
            _boneHeater.animation.Play("Normal", -1);
            _isStart = true;
        });
    }

    /// <summary>
    /// 指针在正常范围
    /// </summary>
    private void Normal()
    {    
        if (_isNormal)
        {
            return;
        }
        _isNormal = true;
        // Clearing _isRun lets TooCool or TooHot play their animation again the next time the
        // pointer enters those bands.
        if (_isRun)
        {
            _isRun = false;
        }
        _boneHeater.animation.Play("Normal", -1);
    }

    /// <summary>
    /// 太凉了
    /// </summary>
    private void TooCool()
    {
        if (_isRun)
        {
            return;
        }
        _isRun = true;
        if (_isNormal)
        {
            _isNormal = false;
        }
        _boneHeater.animation.Play("TooCool", -1);
    }

    /// <summary>
    /// 太热了
    /// </summary>
    private void TooHot()
    {
        if (_isRun)
        {
            return;
        }
        _isRun = true;
        if (_isNormal)
        {
            _isNormal = false;
        }
        _boneHeater.animation.Play("TooHot", -1);
        // Each entry into the too-hot band also shows the click hint and an alarm; the too-cool
        // band shows no hint.
        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(6f, -2f));
        Singleton<AudioManager>.Instance.PlayEffect("警报短", 0.5f, false);
    }
}
