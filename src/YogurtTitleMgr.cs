/*
 * Runs a labeling level that is replayed once per bottle. The static _count keeps the number of
 * finished bottles across scene reloads. "FinishOne" makes the date hint pulse and enables the
 * engraving tool. "FINISH_STEP" moves the bottle toward the corner, then either reloads the scene
 * after two seconds or, on the third bottle, resets the count and ends the game. Intro voices play
 * only while _count is 0, that is, for the first bottle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class YogurtTitleMgr : MonoBehaviour
{
    [SerializeField]
    GameObject _gun;

    [SerializeField]
    GameObject _dayTips;

    [SerializeField]
    GameObject _bottle;
    [SerializeField]
    GameObject _bottleMove;


    static int _count;
    // Use this for initialization
    void Awake()
    {
        MessageCenter.AddMsgListener("FinishOne",OnFinishOne);
        MessageCenter.AddMsgListener("FINISH_STEP",OnFinishStep);

    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOne",OnFinishOne);
        MessageCenter.RemoveMsgListener("FINISH_STEP",OnFinishStep);
    }

    void Start()
    {
        //第一次进入关卡后播放音效
        if (_count==0)
        {
            // Because _count is static, this voice plays only when the level is entered for the
            // first bottle.
            VoiceManager.Instance.PlayVoices("给瓶子贴上标签吧");

        }
    }

    void OnFinishOne(MessageEntity msgEntity)
    {
        SetDayTips();
        _gun.SetActive(true);

        //第一次进入关卡后播放音效
        if (_count == 0)
        {
            VoiceManager.Instance.PlayVoices("拖动工具雕刻生产日期");

        }
    }

    void OnFinishStep(MessageEntity msgEntity)
    {
        Debug.Log("完成雕刻日期关卡");
        _count++;
        // For example, finishing bottles one and two leaves _count at 1 and then 2, and each
        // triggers a reload. The third makes it 3 and takes the ending branch.
        if (_count<3)
        {
            SingletonMono<WaitToDoSomething>.Instance.
    WaitForTimeToDo(2f, () => {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);//重新加载当前场景
    });
        }
        else
        {
            // Resetting to zero makes the next visit to the level start from the first bottle
            // again.
            _count = 0;//三个瓶子完成，下次进入关卡重新开始
            Singleton<AudioManager>.Instance.PlayEffect("闪亮3");
            GameObject.Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().Play();
            SingletonMono<WaitToDoSomething>.Instance.
 WaitForTimeToDo(4f, () =>
 {
     MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
 });
        }
        // The bottle animation runs in both branches and finishes in 0.8 s, well before the 2 s
        // reload.
        BottleMove();

    }

    void BottleMove()
    {
        _bottle.SetActive(false);
        _bottleMove.SetActive(true);
        _bottleMove.transform.DOScale(0.2f, 0.8f);
        _bottleMove.transform.DOMove(new Vector3(7.5f, 3, 0), 0.8f);

    }

    void SetDayTips()
    {
        // The loop is infinite and yoyos the alpha between its current value and 0.5, making the
        // hint pulse until the scene reloads.
        _dayTips.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.8f).SetLoops(-1, LoopType.Yoyo);

    }
}
