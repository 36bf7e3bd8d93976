/*
 * Drives the level-select screen and the end-of-level panels. Start reads saved progress from the
 * PlayerPrefs key "HighRisersLevel", binds the DragonBones animation of every unlocked level
 * button and wires the button listeners. Each level button sets the target height, music and time
 * scale, then plays its Unlock animation; when that animation completes,
 * HighRisersManager.NextLevel is called and the menu is hidden. The static flags Tips1, Tips2 and
 * Unlocking keep their values across scene reloads, so each tutorial starts once per run and the
 * unlock effect plays only after the Next button has raised the saved progress.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using DragonBones;
using UnityEngine.Events;

public class HighRisersUI : MonoBehaviour
{
    [SerializeField]
    private Text _hightext;
    [SerializeField]
    private Button _nextUIbtn;
    [SerializeField]
    private Button[] _returnbtn;
    [SerializeField]
    private Button _againBtn;
    [SerializeField]
    private Button[] _levelbtns;
    [SerializeField]
    private GameObject _pauseUI;
    [SerializeField]
    private HighRisersTips _tips;
    /// <summary>
    /// Level number saved when Next is pressed. The first two level buttons set it to 2 and 3; the
    /// third leaves it unchanged.
    /// </summary>
    int _levelindex;
    /// <summary>
    /// Target height of the chosen level (50, 100 or 150). It is shown as "/max" and is also used
    /// to work out the level index in Unlock.
    /// </summary>
    int _maxHigh;
    public static bool Tips1 = true;
    public static bool Tips2 = true;
    public static bool Unlocking = true;
    UnityArmatureComponent _levelDB;
    [SerializeField]
    private GameObject _nextUI;
    [SerializeField]
    private GameObject _returnUI;
    private void Start()
    {
        // GetInt returns 0 for a missing key, so on the first run progress is stored as 1 and the
        // first button is treated as unlocked.
        if (PlayerPrefs.GetInt("HighRisersLevel") == 0)
        {
            PlayerPrefs.SetInt("HighRisersLevel", 1);
        }
        // Visits only the unlocked buttons; a saved value of 2 handles buttons 0 and 1. The saved
        // value must not exceed the length of _levelbtns.
        for (int i = 0; i < PlayerPrefs.GetInt("HighRisersLevel"); i++)
        {
            _levelDB = _levelbtns[i].transform.GetComponentInChildren<UnityArmatureComponent>();
            Debug.Log(_levelDB);
            _levelDB.AddDBEventListener("complete", OnIdle);
            // When Unlocking is set, the newest unlocked button plays Unlock once and stays
            // disabled until OnIdle runs on the animation's complete event. The other buttons are
            // enabled and lose their lock immediately.
            if (Unlocking && i == PlayerPrefs.GetInt("HighRisersLevel") - 1)
            {
                Unlocking = false;
                Singleton<AudioManager>.Instance.PlayEffect("解锁");
                _levelDB.animation.Play("Unlock", 1);
            }
            else
            {
                _levelbtns[i].interactable = true;
                _levelbtns[i].transform.Find("锁").gameObject.SetActive(false);
                _levelDB.animation.Play("Idle", 1);
            }
        }
        _againBtn.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            SceneManager.LoadSceneAsync("HighRisers");
        });
        _nextUIbtn.onClick.AddListener(() =>
        {
            // Progress only goes up; finishing level 1 after reaching 3 keeps 3. Setting Unlocking
            // makes the reloaded scene play the unlock effect on the new button.
            if (PlayerPrefs.GetInt("HighRisersLevel") < _levelindex)
            {
                PlayerPrefs.SetInt("HighRisersLevel", _levelindex);
                Unlocking = true;
            }
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            SceneManager.LoadSceneAsync("HighRisers");
        });
        _levelbtns[0].onClick.AddListener(() =>
        {
            _levelbtns[0].interactable = false;
            _maxHigh = 50;
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            Singleton<AudioManager>.Instance.PlayBGM("宇宙");
            Time.timeScale = 1;
            SetButton(0);
            _levelindex = 2;
            if (Tips1)
            {
                Tips1 = false;
                // The tutorial starts 1 second after the click at step 1. Tips1 is cleared first,
                // so it appears only once per run.
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    _tips.SetTips1(1);
                });
            }

        });
        _levelbtns[1].onClick.AddListener(() =>
        {
            _levelbtns[1].interactable = false;
            if (Tips2)
            {
                Tips2 = false;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    // The second level's tutorial starts at step 4 of HighRisersTips.
                    _tips.SetTips1(4);
                });
            }
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            Singleton<AudioManager>.Instance.PlayBGM("水里背景");
            _maxHigh = 100;
            Time.timeScale = 1;
            SetButton(1);
            _levelindex = 3;

        });
        // _levelindex is not set here, so Next after this level keeps whatever value it already
        // had.
        _levelbtns[2].onClick.AddListener(() =>
        {
            _levelbtns[2].interactable = false;
            _maxHigh = 150;
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            Singleton<AudioManager>.Instance.PlayBGM("森林背景");
            Time.timeScale = 1;
            SetButton(2);

        });

        _returnbtn[0].onClick.AddListener(OnReturnbtn);
        _returnbtn[1].onClick.AddListener(OnReturnbtn);
    }



    void OnReturnbtn()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
    }


    /// <summary>
    /// Replaces the button's OnIdle listener with Unlock, so the end of this Unlock animation
    /// starts the level instead of running OnIdle again.
    /// </summary>
    void SetButton(int levelindex)
    {

        UnityArmatureComponent db = _levelbtns[levelindex].transform.GetComponentInChildren<UnityArmatureComponent>();
        db.RemoveDBEventListener("complete", OnIdle);
        db.animation.Play("Unlock", 1);
        db.AddDBEventListener("complete", Unlock);
    }
    void Unlock(string type, EventObject eventObject)
    {
        // Converts height to a zero-based level: 50 gives 0, 100 gives 1, 150 gives 2.
        HighRisersManager.Instance.NextLevel(_maxHigh / 50 - 1);
        _levelbtns[0].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on each complete event of a bound button and unlocks every button up to the saved
    /// level. Repeated calls repeat the same unlocks. The first lock slides to -1500 and the others
    /// to -1000.
    /// </summary>
    void OnIdle(string type, EventObject eventObject)
    {
        int i = PlayerPrefs.GetInt("HighRisersLevel");
        if (i >= 1)
        {
            UnlockLevel(0, -1500);
        }
        if (i >= 2)
        {
            UnlockLevel(1,-1000);
        }
        if (i >= 3)
        {
            UnlockLevel(2,-1000);
        }
    }
    void UnlockLevel(int index,int moveY)
    {
        _levelbtns[index].interactable = true;
        Transform lock1 = _levelbtns[index].transform.Find("锁");
        lock1.DOLocalMoveY(moveY, 0.5f)
                               .onComplete = delegate
                               {
                                   lock1.gameObject.SetActive(false);
                               };

        // In DragonBones a play count of 0 loops Idle continuously.
        _levelbtns[index].transform.GetComponentInChildren<UnityArmatureComponent>().animation.Play("Idle",0);
    }
    public void SetHighTextUI(float h)
    {
        // Rounds the height up, so 12.1 shows "13". The child Text then shows, for example, "/50".
        _hightext.text = Mathf.CeilToInt(h).ToString();
        _hightext.transform.GetChild(0).GetComponent<Text>().text = "/" + _maxHigh.ToString();
    }
    /// <summary>
    /// Hides the pause UI, then runs chained tweens: the panel slides to x 0, the button group
    /// slides in and drops to y -240 with an OutBack overshoot, and finally Next and Return spread
    /// to x 200 and -200.
    /// </summary>
    public void SetNextUI()
    {

        _pauseUI.SetActive(false);
        _pauseUI.GetComponent<HighRisersPause>().SetTimeScaleBool(false);
        GameObject tf = _nextUI.transform.parent.gameObject;
        tf.SetActive(true);
        _nextUI.transform.DOLocalMoveX(0, 0.2f);
        _nextUIbtn.transform.parent.DOLocalMoveX(0, 0.5f)
                               .onComplete = delegate
                               {

                                   _nextUIbtn.transform.parent.DOLocalMoveY(-240, 0.5f).SetEase(Ease.OutBack)
                                       .onComplete = delegate
                                       {
                                           _nextUIbtn.transform.DOLocalMoveX(200, 0.2f);
                                           _returnbtn[0].transform.DOLocalMoveX(-200, 0.2f);
                                       };
                               };
    }
    /// <summary>
    /// Uses the same chained slide-in as SetNextUI, but for the failure panel with its Again and
    /// Return buttons.
    /// </summary>
    public void SetReturnUI()
    {
        _pauseUI.SetActive(false);
        _pauseUI.GetComponent<HighRisersPause>().SetTimeScaleBool(false);
        GameObject tf = _returnUI.transform.parent.gameObject;
        tf.SetActive(true);
        _returnUI.transform.DOLocalMoveX(0, 0.2f);
        _returnbtn[1].transform.parent.DOLocalMoveX(0, 0.5f)
            .onComplete = delegate
            {

                _returnbtn[1].transform.parent.DOLocalMoveY(-240, 0.5f).SetEase(Ease.OutBack)
                    .onComplete = delegate
                    {
                        _againBtn.transform.DOLocalMoveX(200, 0.2f);
                        _returnbtn[1].transform.DOLocalMoveX(-200, 0.2f)
                           .onComplete = delegate
                           {
                              
                           };
                    };
            };
    }
    public void ClickError()
    {
        // Shakes the level panel by 1 degree for 0.1 s, then sets its rotation to zero so the
        // shake leaves no tilt.
        _levelbtns[0].transform.parent.DOPunchRotation(new Vector3(0, 0, 1), 0.1f, 10, 1).onComplete = delegate
        {
            _levelbtns[0].transform.parent.rotation = Quaternion.Euler(Vector3.zero);
        };
        Singleton<AudioManager>.Instance.PlayEffect("点击错误");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
