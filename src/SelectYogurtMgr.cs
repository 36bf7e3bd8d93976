/*
 * Runs the spot-the-expired-yogurt minigame over five rounds. "StartTipsFinish" shows a tips
 * panel, pops its items in one by one, closes it and spawns round one. Each "FinishOne" counts a
 * removed bad yogurt, and three of them advance to the next round after a second. Rounds spawn 9,
 * 12, 16, 20 and 25 yogurts into successive containers, each with three bad ones. After the fifth
 * round the win animation plays, and "PLAY_GAMEOVER_ANIM" is dispatched three seconds later.
 */
using DragonBones;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectYogurtMgr : MonoBehaviour
{
    private string _goodPath;
    private string _badPath;

    private int _level = 1;

    [SerializeField]
    private GameObject _goTips;
    [SerializeField]
    private GameObject _goMask;

    [SerializeField]
    private GameObject _preItem;

    [SerializeField]
    private GameObject _goWin;

    [SerializeField]
    private GameObject _goPoint;

    [SerializeField]
    private GameObject[] _containers;

    [SerializeField]
    private GameObject[] _tipsObj;

    private GameObject _curItem;

    /// <summary>
    /// 1-based positions of the three bad yogurts in the current round; it must be empty before
    /// each CreateYogurt call, which NextLevel ensures by clearing it.
    /// </summary>
    private List<int> _numList = new List<int>();

    private List<GameObject> _yogurtList = new List<GameObject>();

    private int _score = 0;

    private UnityArmatureComponent _winBone;

    private void Awake()
    {
        MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
        MessageCenter.AddMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    private void OnStartTipsFinish(MessageEntity msgEntity)
    {
        ShowTipsUI();
    }

    private void OnFinishOne(MessageEntity msgEntity)
    {
        _score++;
        // The counter is reset immediately, but the round change itself runs one second later.
        if (_score >= 3)
        {
            WaitToDoSomething.Instance.WaitForTimeToDo(1,()=>
            {
                NextLevel();
                Debug.Log("每一关胜利音效");
                Singleton<AudioManager>.Instance.PlayEffect("寒冷的胜利", false);
            });
          
            _score = 0;
        }

    }


    private void Start()
    {
        _goodPath = "酸奶回收/好";
        _badPath = "酸奶回收/坏";
        _winBone = _goWin.GetComponentInChildren<UnityArmatureComponent>();

        // Hides the win panel whenever its armature reports that an animation has completed.
        _winBone.AddDBEventListener(EventObject.COMPLETE, OnWinBoneAnimComplete);


        //播放分辨宝石提示音
        Debug.Log("分辨宝石提示音");
        VoiceManager.Instance.PlayVoices("点击过期的酸奶，把他们丢到垃圾桶吧");
    }

    private void ShowTipsUI()
    {
        _goMask.SetActive(true);
        // The tips slide to y 0.8 over one second; the pop-in coroutine starts only after that
        // slide ends.
        _goTips.transform.DOMoveY(0.8f, 1);
        WaitToDoSomething.Instance.WaitForTimeToDo(1, () =>
        {
            StartCoroutine(ShowTips());
        });

    }
    IEnumerator ShowTips()
    {
        for (int i = 0; i < _tipsObj.Length; i++)
        {
            _tipsObj[i].SetActive(true);
            _tipsObj[i].transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1);
            // Items appear 0.2 s apart, so with four tips the last pops 0.6 s after the first.
            yield return new WaitForSeconds(0.2f);
        }

        WaitToDoSomething.Instance.WaitForTimeToDo(2, () =>
        {
            CloseTips();
        });
    }

    private void CloseTips()
    {
        // Slides the panel up to y 11. Once that one-second move ends, it unmasks the scene, shows
        // the drop point and spawns round one.
        _goTips.transform.DOMoveY(11f, 1);
        WaitToDoSomething.Instance.WaitForTimeToDo(1, () =>
        {
            _goMask.SetActive(false);
            _goPoint.SetActive(true);
            CreateYogurt(9, 0);
        });
    }


    private void ShowWin()
    {
        _goWin.SetActive(true);
        _goWin.GetComponentInChildren<UnityArmatureComponent>().animation.Play("Step", 1);
        Debug.Log("Win界面音效");
        Singleton<AudioManager>.Instance.PlayEffect("胜利1", false);
    }


    private void OnWinBoneAnimComplete(string type, EventObject eventObject)
    {
        _goWin.SetActive(false);
    }

    private void NextLevel()
    {
        _numList.Clear();
        for (int i = 0; i < _yogurtList.Count; i++)
        {
            Destroy(_yogurtList[i]);
        }
        // Incremented before branching, so the first call here builds the 12-yogurt round in
        // container 1.
        _level++;
        if (_level == 1)
        {
            CreateYogurt(9, 0);
        }
        else if (_level == 2)
        {
            CreateYogurt(12, 1);
        }
        else if (_level == 3)
        {
            CreateYogurt(16, 2);
        }
        else if (_level == 4)
        {
            CreateYogurt(20, 3);
        }
        else if (_level == 5)
        {
            CreateYogurt(25, 4);
        }
        else if (_level > 5)
        {
            ShowWin();
            Debug.Log("完成分辨宝石");
            WaitToDoSomething.Instance.WaitForTimeToDo(3, () =>
            {
                MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", null);
            });


        }

    }


    private void CreateYogurt(int yogurtCount, int conIndex)
    {
        RandomBadItem(yogurtCount);

        for (int i = 0; i < yogurtCount; i++)
        {
            int num = Random.Range(1, 4);
            int badNum = Random.Range(1, 4);

            int j = i + 1;
            _curItem = Instantiate(_preItem);
            _curItem.transform.SetParent(_containers[conIndex].transform);
            _curItem.transform.localScale = Vector3.one;
            Transform childTrans = _curItem.transform.GetChild(0);

            // j is the 1-based position. For example, with count 9 and _numList {2, 5, 9}, items
            // 2, 5 and 9 get a bad sprite (_badPath plus 1 to 3) and are flagged; the rest get a
            // good one.
            if (j == _numList[0] || j == _numList[1] || j == _numList[2])
            {
                childTrans.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(_badPath + badNum);
                _curItem.GetComponent<YogurtCtrl>().IsBadYogurt = true;

            }
            else
            {
                childTrans.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(_goodPath + num);

            }

            childTrans.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1);
            _yogurtList.Add(_curItem);
        }
    }

    private void RandomBadItem(int count)
    {
        do
        {
            // Draws from 1 to count inclusive and keeps only new values until three distinct
            // positions exist, so count must be at least 3 or the loop cannot finish.
            int rand = Random.Range(1, count + 1);
            if (!_numList.Contains(rand))
            {
                _numList.Add(rand);
            }
        } while (_numList.Count < 3);
    }
 

}
