/*
 * Title screen: starts background music and pulses the start button. On click it locks the button,
 * plays the click animation, and half a second later loads the level-select scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class GameStart : MonoBehaviour
{
    public GameObject GoAnim;
    /// <summary>
    /// Static, so it survives scene reloads; GoAnim is switched on only the first time this
    /// component wakes in a run.
    /// </summary>
    private static bool _isPlayAnim;
    private Button _btnStart;
    public UnityArmatureComponent _bone;


    private void Awake()
    {
       

        if (!_isPlayAnim)
        {
            GoAnim.SetActive(true);
            _isPlayAnim = true;
        }

    }

    private void OnDestroy()
    {
     
    }

    private void Start()
    {
        Singleton<AudioManager>.Instance.PlayBGM("BGM_1");
        _btnStart = GetComponentInChildren<Button>();

        _btnStart.gameObject.transform.DOScale(0.9f, 1).SetLoops(-1, LoopType.Yoyo);
        _btnStart.onClick.AddListener(() =>
        {
            _btnStart.interactable = false;
            _bone.animation.Play("Click", 1);
            WaitToDoSomething.Instance.WaitForTimeToDo(0.5f, () =>
            {
                SceneMgr.Instance.LoadNextScene("关卡选择");
                Singleton<AudioManager>.Instance.PlayEffect("Click", false);
            });
        });



    }

    private void Update()
    {

    }
}
