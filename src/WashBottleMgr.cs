/*
 * Runs a bottle-washing loop: a cup drops into place, a water gun descends, and the player holds
 * the mouse on the gun to spray and slide it sideways. After 3 s of holding on any collider, the
 * cup is lifted and carried off and "FinishOneBottle" is sent. A fresh cup then returns from its
 * starting position, until three are done and the next scene loads 4 s later. _isFinish blocks
 * input from the moment a bottle completes until the next cup has landed and the gun is back at x
 * 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DragonBones;

public class WashBottleMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _goGun;
    [SerializeField]
    private GameObject _goCup;
    [SerializeField]
    private UnityArmatureComponent _bone;
    private ParticleSystem _psGun;
    private ParticleSystem _psCup;
    /// <summary>
    /// Cup start position, stored in Start so each new cup restarts there.
    /// </summary>
    private Vector2 _cupPos;
    private float _timer;
    private bool _isFinish;
    private int _count;

    void Start()
    {
        // Whenever an armature animation completes, it reverts to Idle, which ends the one-shot
        // wave played when a cup lands.
        _bone.AddDBEventListener("complete", OnBoneAnimFinish);
        _cupPos = _goCup.transform.position;
        _psGun = _goGun.GetComponentInChildren<ParticleSystem>();
        _psCup = _goCup.GetComponentInChildren<ParticleSystem>();
        // The cup falls to y -1.8 over 1 s, then GunDown waits 1.5 s and lowers the gun to y 3.5.
        CupDown(GunDown);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(4, delegate
        {
            Singleton<Finger_Tips>.Instance.ShowFingerHold(new Vector2(1f, 1.5f));
        });
        VoiceManager.Instance.PlayVoices("拖动水管清洁酸奶瓶");
    }

    void Update()
    {
        if (_isFinish)
        {
            return;
        }
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Pressing on the gun starts both particle systems, the wave animation and the spray
        // sound; a press on any collider closes the hint.
        if (Input.GetMouseButtonDown(0))
        {
            Collider2D col2D = Physics2D.OverlapPoint(pos);
            if (col2D == null)
            {
                return;
            }
            if (col2D.gameObject == _goGun)
            {
                _psGun.Play();
                _psCup.Play();
                _bone.animation.Play("Wave", -1);
                Singleton<AudioManager>.Instance.PlayEffect("冲水短", false);
            }
            if (Singleton<Finger_Tips>.Instance != null) { Singleton<Finger_Tips>.Instance.CloseFinger(); }
        }
        if (Input.GetMouseButton(0))
        {
            // Holding time counts while the pointer is over any collider, not only the gun.
            Collider2D col2D = Physics2D.OverlapPoint(pos);
            if (col2D == null)
            {
                return;
            }
            if (col2D.gameObject == _goGun)
            {
                // The gun follows the pointer horizontally, clamped to x -0.25..0.25.
                _goGun.transform.position = new Vector3(Mathf.Clamp(pos.x, -0.25f, 0.25f), _goGun.transform.position.y);
            }
            _timer += Time.deltaTime;
            // Three seconds of held time, for example 180 frames at 60 fps, completes one bottle.
            // Setting _isFinish here stops Update until the next cup is ready.
            if (_timer >= 3)
            {
                _isFinish = true;
                _timer = 0;
                FinishOne();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            _psGun.Stop();
            _psCup.Stop();
            _bone.animation.Play("Idle", -1);
            Singleton<AudioManager>.Instance.StopEffect("冲水短");
        }
    }

    private void OnBoneAnimFinish(string type, EventObject eventObject)
    {
        _bone.animation.Play("Idle", -1);
    }

    private void CupDown(System.Action finishDel)
    {
        _goCup.transform.DOMoveY(-1.8f, 1f).onComplete = delegate
        {
            _bone.animation.Play("Wave", 1);
            finishDel();
            Singleton<AudioManager>.Instance.PlayEffect("小物品落水", false);
        };
    }

    private void GunDown()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, delegate 
        {
            _goGun.transform.DOMoveY(3.5f, 1f);
        });
    }

    private void FinishOne()
    {
        _psGun.Stop();
        _psCup.Stop();
        _bone.animation.Play("Idle", -1);
        // Completion chain: the gun moves aside to x -3, the cup rises to y -1, then slides to x
        // 13 before the message is sent.
        _goGun.transform.DOMoveX(-3f, 0.5f).onComplete = delegate 
        {
            _goCup.transform.DOMoveY(-1f, 0.5f).onComplete = delegate 
            {
                _goCup.transform.DOMoveX(13f, 1f).onComplete = delegate 
                {
                    Debug.Log("完成一个");
                    //派发洗瓶子消息
                    MessageCenter.DispatchMessage("FinishOneBottle", null);
                    _count++;
                    // The third bottle ends the level. Otherwise the cup snaps back to its start
                    // and drops again, and only after it lands does the gun return and input
                    // resume.
                    if (_count >= 3)
                    {
                        Singleton<AudioManager>.Instance.PlayEffect("闪亮3", false);
                        Debug.Log("完成洗瓶子关卡");
                        GameObject.Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().Play();
                        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(4, delegate
                        {
                            SingletonNormal<SceneMgr>.Instance.LoadNextScene("加酸奶");
                        });
                    }
                    else
                    {
                        _goCup.transform.position = _cupPos;
                        CupDown(delegate
                        {
                            _goGun.transform.DOMoveX(0, 0.5f);
                            _isFinish = false;
                        });
                    }
                };
            };
        };
    }
}
