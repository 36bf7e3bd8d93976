/*
 * Runs the yogurt order round: a child walks in and shows a wanted mix in a bubble, and the
 * player's picks on a fresh yogurt are compared with that mix when the yogurt is dropped. The mix
 * is one "酸奶", one "饼干" and one "水果" key. Picks, drops and the start signal arrive as
 * MessageCenter messages, and timing runs through WaitToDoSomething delays and DragonBones
 * complete events. After each order, Continue brings the next child, or after three correct
 * unguided orders the game-over message is sent instead. The first order of a run is a fixed,
 * guided one with finger hints.
 */
using UnityEngine;
using DragonBones;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class DispatchYogurtMgr : MonoBehaviour
{
    #region 字段

    [SerializeField]
    private GameObject _preYogurt;

    [SerializeField]
    private GameObject _bubble;

    /// <summary>
    /// The wanted keys of the current order, one per category.
    /// </summary>
    private string _wantedYogurt = string.Empty;

    private string _wantedCookie;

    private string _wantedFruit;

    [SerializeField]
    private GameObject _ctrl;

    /// <summary>
    /// The player's latest pick per category, compared with the wanted keys.
    /// </summary>
    private string _pickedYogurt;
    private string _pickedCookie;
    private string _pickedFruit;

    [SerializeField]
    private GameObject[] _roleSides;

    [SerializeField]
    private GameObject[] _roles;

    /// <summary>
    /// One index serves both _roleSides and _roles, so the two arrays must line up and _roles needs
    /// at least as many entries.
    /// </summary>
    private int _curRoleIndex;

    [SerializeField]
    private GameObject _roleSidePos;

    [SerializeField]
    private GameObject _rolePos;

    private GameObject _curRole;

    GameObject _curBubbleItem;

    private UnityArmatureComponent _roleBone;
    private UnityArmatureComponent _roleSideBone;
    private GameObject _curYogurt;

    [SerializeField]
    private ParticleSystem _ps;

    private float _delayTime;
    private int _rewardCount;
    private bool _isShowFinger;

    /// <summary>
    /// These fields are static, so the used role indices and the guided flag outlive this component
    /// and scene reloads. Nothing here sets _isTips back to true, so the guided round happens only
    /// once per run.
    /// </summary>
    private static List<int> _roleIndexList = new List<int>();
    private static bool _isTips = true;
    /// <summary>
    /// CreateEmptyYogurt turns on entries 1 onward, and SetTips touches indices up to 3, so this
    /// array needs at least four entries.
    /// </summary>
    [SerializeField]
    private GameObject[] _tipsCols;

    #endregion

    #region 初始化

    private void Awake()
    {
        MessageCenter.AddMsgListener("YogurtItemClick", OnYogurtItemClick);
        MessageCenter.AddMsgListener("FinishYogurt", OnFinishYogurt);
        MessageCenter.AddMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("YogurtItemClick", OnYogurtItemClick);
        MessageCenter.RemoveMsgListener("FinishYogurt", OnFinishYogurt);
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    /// <summary>
    /// No child appears until "StartTipsFinish" is dispatched; this is the only handler that starts
    /// the first order.
    /// </summary>
    private void OnStartTipsFinish(MessageEntity msgEntity)
    {
        CreateRoleSide();
        VoiceManager.Instance.PlayVoices("搭配小朋友喜欢口味的酸奶");
    }

    void Start()
    {

    }

    /// <summary>
    /// Guided hints advance only when the clicked key equals the wanted key of that step, so a
    /// wrong pick leaves the hint in place. The third correct pick makes the yogurt draggable again
    /// (CreateEmptyYogurt turned its collider off) and hides every _tipsCols entry.
    /// </summary>
    private void ShowTips(MessageEntity me)
    {
        if (me.Key == _wantedYogurt)
        {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(2.5f, -1.6f));
            SetTips(1, new Vector2(2.5f, -1.6f));
        }
        if (me.Key == _wantedCookie)
        {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(5.5f, -4f));
            SetTips(2, new Vector2(5.5f, -4f));
        }

        if (me.Key == _wantedFruit)
        {
            SetTips(3, Vector2.zero);
            _curYogurt.GetComponent<Collider2D>().enabled = true;

            for (int i = 0; i < _tipsCols.Length; i++)
            {
                _tipsCols[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Turns entry index-1 on and entry index off. After step 1, entry 0 is on and entry 1 is off;
    /// after step 2, entry 1 is on and entry 2 is off. A zero position shows no finger hint.
    /// </summary>
    private void SetTips(int index, Vector2 tipsPos)
    {
        _tipsCols[index - 1].SetActive(true);
        _tipsCols[index].SetActive(false);

        if (tipsPos != Vector2.zero)
        {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(tipsPos);
        }
    }

    void Update()
    {
        #region 酸奶
        // Plays the drag prompt once per order when all three picks match; Continue resets
        // _isShowFinger for the next order.
        if (_pickedYogurt == _wantedYogurt && _pickedCookie == _wantedCookie && _pickedFruit == _wantedFruit && !_isShowFinger)
        {
            VoiceManager.Instance.PlayVoices("拖动酸奶递给小朋友");
            Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(-1.7f, -2.5f), new Vector2(-1.7f, 0f), 1.5f);
            _isShowFinger = true;
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Sorts the clicked key by substring into a category. A later pick in the same category
    /// overwrites the earlier one, both on the yogurt and in the picked fields. This needs
    /// _curYogurt, which exists only after CreateRole's delayed setup.
    /// </summary>
    private void OnYogurtItemClick(MessageEntity me)
    {
        if (me.Key.Contains("酸奶"))
        {
            _curYogurt.GetComponent<DispatchYogurt>().SetYogurt(me.Key);
            _pickedYogurt = me.Key;
        }
        if (me.Key.Contains("饼干"))
        {
            _curYogurt.GetComponent<DispatchYogurt>().SetFruit(me.Key);
            _pickedCookie = me.Key;
        }
        if (me.Key.Contains("水果"))
        {
            _curYogurt.GetComponent<DispatchYogurt>().SetCookie(me.Key);
            _pickedFruit = me.Key;
        }

        if (_isTips)
        {
            ShowTips(me);
        }
    }

    /// <summary>
    /// Only the last pick per category counts; the order in which items were picked does not
    /// matter.
    /// </summary>
    private void OnFinishYogurt(MessageEntity msgEntity)
    {
        #region 判断是否选择正确
        if (_pickedYogurt == _wantedYogurt && _pickedCookie == _wantedCookie && _pickedFruit == _wantedFruit)
        {
            Debug.Log("全部选择正确");
            Singleton<AudioManager>.Instance.PlayEffect("闪亮5");
            VoiceManager.Instance.PlayVoices("太好了就是这个");

            if (_isTips)
            {
                _delayTime = 3f;
                _roleBone.animation.Play("HappyFinish2", -1);
            }
            else
            {
                // Plays once, so its complete event reaches OnRoleAnimFinish, which chains
                // StretchOut1 and then GiveReward. The guided branch adds nothing to _rewardCount.
                _roleBone.animation.Play("HappyFinish2", 1);
                _delayTime = 6f;
                _rewardCount++;
            }
        }
        else
        {
            Debug.Log("选择错误");
            Singleton<AudioManager>.Instance.PlayEffect("时间到");
            VoiceManager.Instance.PlayVoices("我要的不是这个");
            _roleBone.animation.Play("Sad2", -1);
            _delayTime = 4f;
        }
        #endregion

        // After the reaction delay, the used-role list is cleared once every role has appeared, so
        // the retry loop in CreateRoleSide can always find a free index. After three rewards, the
        // game-over message follows 3 s later and no new child is created.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_delayTime, () =>
        {
            if (_roleIndexList.Count >= _roleSides.Length)
            {
                _roleIndexList.Clear();
            }

            if (_rewardCount >= 3)
            {
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3, () =>
                {
                    MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
                });
            }
            else
            {
                Continue();
            }
        });
    }

    /// <summary>
    /// Runs the gift gesture: HappyFinish2 completes into StretchOut1, whose completion starts
    /// GiveReward. StretchOut2, played by GiveReward, completes into Idle.
    /// </summary>
    private void OnRoleAnimFinish(string type, EventObject eo)
    {
        #region gift
        if (eo.animationState.name == "HappyFinish2")
        {
            _roleBone.animation.Play("StretchOut1", 1);
        }
        if (eo.animationState.name == "StretchOut1")
        {
            _roleBone.animation.Play("StretchOutIdle", -1);
            GiveReward();
        }
        #endregion

        #region idle
        if (eo.animationState.name == "StretchOut2")
        {
            _roleBone.animation.Play("Idle", -1);
        }
        #endregion
    }

    /// <summary>
    /// 给予奖励
    /// </summary>
    private void GiveReward()
    {
        // The heart is a child named "心红色" of the role. It appears and the bubble hides. After 0.5
        // s it moves to the origin while scaling to 1.2. One second later it flies to (6.7, 3.7)
        // in 0.6 s. On arrival it hides, "GetReward" fills the next UI heart, and the particles
        // play.
        GameObject go = _curRole.transform.Find("心红色").gameObject;
        go.SetActive(true);

        HideBubble();

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            go.transform.DOMove(Vector3.zero, 0.5f);
            go.transform.DOScale(1.2f, 0.5f);

            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
            {
                _roleBone.animation.Play("StretchOut2", 1);
                go.transform.DOMove(new Vector3(6.7f, 3.7f), 0.6f).onComplete = () =>
                {
                    go.SetActive(false);
                    MessageCenter.DispatchMessage("GetReward");
                    _ps.Play();
                };
            });
        });
    }

    private void Continue()
    {
        // Clearing the guided flag here makes every later order random.
        if (_isTips)
        {
            _isTips = false;
        }

        _ctrl.SetActive(false);
        Destroy(_curRole);
        // Nulls the picks so that neither the Update match check nor the next comparison sees the
        // old selection.
        _pickedYogurt = _pickedCookie = _pickedFruit = null;
        Destroy(_curBubbleItem);
        _bubble.SetActive(false);
        _isShowFinger = false;
        CreateRoleSide();
    }

    /// <summary>
    /// 隐藏气泡
    /// </summary>
    private void HideBubble()
    {
        _bubble.SetActive(false);
        Destroy(_curBubbleItem);
    }

    #region 创建小人
    /// <summary>
    /// 创建角色side
    /// </summary>
    private void CreateRoleSide()
    {
        // Draws random indices until an unused one appears. For example, with four roles and three
        // used, it retries until it hits the single free index.
        do
        {
            _curRoleIndex = UnityEngine.Random.Range(0, _roleSides.Length);
        } while (_roleIndexList.Contains(_curRoleIndex));

        _roleIndexList.Add(_curRoleIndex);

        // The side-view prefab walks from _roleSidePos toward x = -2 over 4 s. At 3.5 s it is
        // hidden, and the role prefab with the same index takes its place.
        GameObject curRoleSide = Instantiate(_roleSides[_curRoleIndex]);
        curRoleSide.transform.position = _roleSidePos.transform.position;
        _roleSideBone = curRoleSide.GetComponentInChildren<UnityArmatureComponent>();
        _roleSideBone.armature.flipX = true;
        _roleSideBone.animation.Play("Walk", -1);
        Singleton<AudioManager>.Instance.PlayEffect("角色走路");
        curRoleSide.transform.DOMoveX(-2f, 4f);

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3.5f, () =>
        {
            curRoleSide.SetActive(false);
            Destroy(curRoleSide);
            CreateRole();
        });
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    private void CreateRole()
    {
        _curRole = Instantiate(_roles[_curRoleIndex]);
        _curRole.transform.position = _rolePos.transform.position;
        _roleBone = _curRole.GetComponentInChildren<UnityArmatureComponent>();
        // Each role instance gets its own listener, because Continue destroys the role after every
        // order.
        _roleBone.AddDBEventListener("complete", OnRoleAnimFinish);
        _roleBone.animation.Play("Order", -1);
        VoiceManager.Instance.PlayVoices("嗯嗯嗯，我想要这个");

        // The order bubble and the empty yogurt appear 1 s after the role; _ctrl is turned on only
        // then.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
        {
            if (_isTips)
            {
                TipsSetYogurtBubble();
            }
            else
            {
                SetYogurtBubble();
            }

            CreateEmptyYogurt();
            _ctrl.SetActive(true);
        });
    }
    #endregion

    #region 气泡
    /// <summary>
    /// 设置气泡内部酸奶组合
    /// </summary>
    private void SetYogurtBubble()
    {
        // Random.Range with int bounds excludes the upper bound, so each part is 1 to 3, for
        // example "酸奶2", "饼干1", "水果3", which gives 27 combinations.
        int yogurt = UnityEngine.Random.Range(1, 4);
        int cookie = UnityEngine.Random.Range(1, 4);
        int fruit = UnityEngine.Random.Range(1, 4);
        _wantedYogurt = "酸奶" + yogurt;
        _wantedCookie = "饼干" + cookie;
        _wantedFruit = "水果" + fruit;

        _curBubbleItem = Instantiate(_preYogurt);
        _curBubbleItem.transform.position = new Vector3(2, 2.65f);
        _curBubbleItem.GetComponent<DispatchYogurt>().SetAll(_wantedYogurt, _wantedCookie, _wantedFruit);
        // The bubble copy uses the same prefab as the player's yogurt, with its collider off so it
        // cannot be dragged.
        _curBubbleItem.GetComponent<Collider2D>().enabled = false;
        _bubble.SetActive(true);
    }

    private void TipsSetYogurtBubble()
    {
        // The guided order always uses the first option of each category, so the hints in ShowTips
        // can follow a fixed route.
        _wantedYogurt = "酸奶1";
        _wantedCookie = "饼干1";
        _wantedFruit = "水果1";

        _curBubbleItem = Instantiate(_preYogurt);
        _curBubbleItem.transform.position = new Vector3(2, 2.65f);
        _curBubbleItem.GetComponent<DispatchYogurt>().SetAll(_wantedYogurt, _wantedCookie, _wantedFruit);
        _curBubbleItem.GetComponent<Collider2D>().enabled = false;
        _bubble.SetActive(true);

        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(-6.6f, -4f));
    }
    #endregion

    #region 酸奶
    /// <summary>
    /// 创建空酸奶
    /// </summary>
    private void CreateEmptyYogurt()
    {
        _curYogurt = Instantiate(_preYogurt);

        // During the guided round the yogurt starts undraggable and _tipsCols entries 1 onward are
        // on; ShowTips turns the collider back on after the third correct pick.
        if (_isTips)
        {
            _curYogurt.GetComponent<Collider2D>().enabled = false;

            for (int i = 1; i < _tipsCols.Length; i++)
            {
                _tipsCols[i].SetActive(true);
            }
        }
    }
    #endregion
}
