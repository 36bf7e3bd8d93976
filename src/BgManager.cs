/*
 * Fills the scrolling background segments with obstacles, optional energy pickups and a final
 * destination object, and handles the start and end of the run. On start it sets a short physics
 * step, plays the music and sets the progress bar to full. When the "StartTipsFinish" message
 * arrives, the bar starts moving and a finger hint shows. Each "CreateItem" message carries the
 * name of the segment that just wrapped, and new children are spawned under that segment. From the
 * fifth creation on, the destination object replaces the obstacles, and "FinishMove" plays effects
 * before dispatching the game-over animation three seconds later.
 */
using UnityEngine;
using DG.Tweening;
public class BgManager : MonoBehaviour
{

    public GameObject[] _goBgs;

    [SerializeField]
    GameObject[] _preItem;

    [SerializeField]
    Transform[] _points;

    [SerializeField]
    GameObject _srYouErYuan;
    [SerializeField]
    GameObject _preEnergy;
    [SerializeField]
    Transform[] _ePoints;

    GameObject _curItem;

    int _count;
    // Use this for initialization
    void Awake()
    {
        MessageCenter.AddMsgListener("CreateItem",OnCreateItem);
        MessageCenter.AddMsgListener("FinishMove",OnFinishMove);         
        MessageCenter.AddMsgListener("StartTipsFinish", OnStartTipsFinish);

    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("CreateItem", OnCreateItem);
        MessageCenter.RemoveMsgListener("FinishMove", OnFinishMove);
        MessageCenter.RemoveMsgListener("StartTipsFinish", OnStartTipsFinish);
    }

    void Start()
    {
        // A 0.001 s fixed step means up to 1000 physics updates per second of game time.
        Time.fixedDeltaTime = 0.001f;
        Debug.Log("开校巴提示音1");
        Singleton<AudioManager>.Instance.PlayBGM("BGM跑酷");


        // The bar starts full at 100 and SetUpOrDown(false) makes it fall at speed 5. It does not
        // move until SetProgressState(true) is called when the tips finish, and an energy pickup
        // flips it to rising for five seconds.
        CommonProgress.Instance.MaxProgress = 100;
        CommonProgress.Instance._curProgress = 100;
        CommonProgress.Instance.Speed = 5;
        CommonProgress.Instance.SetUpOrDown(false);

    }

    void OnStartTipsFinish(MessageEntity msgEntity)
    {

        //进度条运动
        CommonProgress.Instance.SetProgressState(true);
        Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(10, -6.5f),2f);
        VoiceManager.Instance.PlayVoices("上下拖动货车避开障碍物","收集制冷因子给货车提速");
    }

    void OnCreateItem(MessageEntity msgEntity)
    {
        // Any key that does not match the first segment's name is sent to the second segment, so
        // only two segments are supported.
        if (msgEntity.Key == _goBgs[0].name)
        {
            CreateItem(_goBgs[0]);
            CreateEnergy(_goBgs[0]);

        }
        else
        {
            CreateItem(_goBgs[1]);
            CreateEnergy(_goBgs[1]);
        }

    }

    void OnFinishMove(MessageEntity msgEntity)
    {
        Debug.Log("到达幼儿园");
        Debug.Log("汽车到达音效");
        Singleton<AudioManager>.Instance.PlayEffect("闪亮3");
        VoiceManager.Instance.PlayVoices("到达终点啦");

        GameObject.Find("Ps_Shiny_Star1").GetComponent<ParticleSystem>().Play();
        SingletonMono<WaitToDoSomething>.Instance.
            WaitForTimeToDo(3f, () => {
                MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
            });
    }

    void CreateItem(GameObject go)
    {

        //第五组背景创建个小朋友物体
        _count++;
        // _count rises once per call, so the first four calls spawn obstacles and the fifth and
        // every later call place the destination at a fixed local offset. Returning here skips
        // obstacles only, because OnCreateItem still calls CreateEnergy afterwards.
        if (_count>=5)
        {
            GameObject goYouErYuan = Instantiate(_srYouErYuan);
            goYouErYuan.transform.SetParent(go.transform);
            goYouErYuan.transform.localPosition = new Vector3(-22.96f, -0.56f, 0);
            return;
        }
        
        //每次创建一到两个物体
        int count = Random.Range(1, 3);
        // The integer Random.Range excludes its maximum, so this spawns one or two items and i
        // stays within the first two entries of _points.
        for (int i = 0; i < count; i++)
        {
            int index = Random.Range(0, _preItem.Length);
            _curItem=Instantiate(_preItem[index]);
            _curItem.transform.SetParent(go.transform);
            if (i==0)
            {
                // The first item sorts below the second, so an overlapping second item draws on
                // top.
                _curItem.GetComponent<SpriteRenderer>().sortingOrder = 4;
            }
            else
            {
                _curItem.GetComponent<SpriteRenderer>().sortingOrder = 6;
            }
            // The world position of the point is used as a local position inside the segment, so
            // it only matches when the two spaces line up.
            _curItem.transform.localPosition = _points[i].position;
        }

    }

    void CreateEnergy(GameObject go)
    {
        //50%概率生成
        int count = Random.Range(0, 10);
        // Range(0, 10) yields 0 to 9, and values 0 to 4 return early, so an energy pickup spawns
        // on 5 of 10 outcomes.
        if (count < 5)
        {
            return;
        }
        GameObject goEnergy = Instantiate(_preEnergy);

        goEnergy.transform.SetParent(go.transform); 
        int index = Random.Range(0, _ePoints.Length);
        // Unlike the obstacles, energy uses the point's local position.
        goEnergy.transform.localPosition = _ePoints[index].localPosition;

    }
}
