/*
 * Drives the more-games panel. The show button slides the target panel into view and turns on the
 * mask. When that slide completes, the container is filled once with one button per config entry,
 * sized in rows of four, and the background bone animation plays Start and then Idle2. Clicking a
 * generated button matches its GameObject name back to a config entry and passes that entry's
 * package name to UI_More. On a scene start where GamePlayTimes is at least 2, the panel opens by
 * itself once, and the IsShowMoreGameUI flag records this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class MoreUIMgr : MonoBehaviour
{

    //更多游戏列表数据
    private List<SpreadUINode> _spreadUIList;

    //容器
    [SerializeField]
    private GameObject _container;

    //游戏预制体
    [SerializeField]
    private GameObject _goPre;

    //跳转更多游戏脚本
    [SerializeField]
    private UI_More _uiMore;

    //目标对象
    [SerializeField]
    private GameObject _goTarget;

    //打开按钮
    private Button _btnShow;

    //关闭按钮
    [SerializeField]
    private Button _btnClose;

    //背景骨骼
    [SerializeField]
    private UnityArmatureComponent _bgBone;

    //缩进按钮
    [SerializeField]
    private Button _btnNewShow;

    //遮罩（游戏内触发时需要出现）
    [SerializeField]
    private GameObject _goMask;

    // 获取更多游戏列表数据
    public List<SpreadUINode> SpreadUIList
    {
        get
        {
            // The list is read from Config/SpreadUIConfig in Resources on first use and then kept,
            // so every later access reuses the same entries.
            if (_spreadUIList == null)
            {

                _spreadUIList = new List<SpreadUINode>();
                ///解析json文件再把值赋给List
                SpreadUIData sp = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig");

                _spreadUIList = sp.SpreadUIList;
            }
            return _spreadUIList;
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        _btnNewShow.onClick.AddListener(MoreGameUIShow);
        _btnClose.onClick.AddListener(MoreGameUIHide);
	
        _bgBone.AddDBEventListener(EventObject.COMPLETE,OnBgBoneAnimFinish);

        // PlayerPrefs.GetInt returns 0 for a missing key. So the auto-show fires only once the
        // play count has reached 2 and the flag has never been set, and setting the flag to 1
        // keeps it from firing again.
        if(PlayerPrefs.GetInt("GamePlayTimes")>=2&& PlayerPrefs.GetInt("IsShowMoreGameUI") == 0)
        {
            MoreGameUIShow();
            PlayerPrefs.SetInt("IsShowMoreGameUI", 1);
        }
        
    }

    //显示游戏列表
    private void MoreGameUIShow()
    {
       
        AudioManager.Instance.PlayEffect("按钮");
        // Generation is hooked to the slide's onComplete, so buttons are built only after the
        // panel reaches y 20.
        _goTarget.transform.DOLocalMoveY(20, 0.5f).onComplete=OnShowComplete;
        _goMask.SetActive(true);
    }

    //隐藏游戏列表
    private void MoreGameUIHide()
    {
        
        AudioManager.Instance.PlayEffect("按钮");
       // Hiding only moves the panel away to y 1200. The generated buttons stay in the container
       // and are reused on the next show.
       _goTarget.transform.DOLocalMoveY(1200, 0.5f);
        _goMask.SetActive(false);
    }

    //生成游戏按钮
    private void OnShowComplete()
    {
      
        //防止重复生成
        if (_container.transform.childCount > 0)
        {
            return;
        }

        // Each button is named after its entry's Name, which OnBtnClick later uses to find the
        // entry.
        for (int i = 0; i < SpreadUIList.Count; i++)
        {

            GameObject ins = Instantiate(_goPre);

            // Sprite names are relative to the Sprite folder in Resources. A missing one loads as
            // null and leaves the image without a sprite.
            ins.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/"+SpreadUIList[i].Sprite);

            ins.transform.SetParent(_container.transform);
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the scale is reset to one after parenting.
            ins.transform.localScale = Vector3.one;
            ins.name = SpreadUIList[i].Name;
            EventTriggerListener.Get(ins).onClick = OnBtnClick;
        }
        // The 1 plays Start once. Its completion event reaches OnBgBoneAnimFinish, which moves on
        // to Idle2.
        _bgBone.animation.Play("Start", 1);
        SetContainerSize();
    }

    //设置游戏容器大小（根据游戏列表数量）
    private void SetContainerSize()
    {
        // The row count is the child count divided by 4, rounded up. For example, 9 buttons give 2
        // full rows plus 1, so 3 rows and a height of 750.
        int line = _container.transform.childCount / 4;

        if (_container.transform.childCount % 4 != 0)
        {
            line++;
        }

        Vector2 size = _container.GetComponent<RectTransform>().sizeDelta;
        size.y = line * 250;
        _container.GetComponent<RectTransform>().sizeDelta = size;

      

    }

    private void OnBgBoneAnimFinish(string type, EventObject eo)
    {
        // Only the end of Start switches to Idle2. Completion of any other animation is ignored.
        if (eo.animationState.name == "Start")
        {
            _bgBone.animation.Play("Idle2",-1);
        }
    }

    //点击游戏按钮
    private void OnBtnClick(GameObject go)
    {
        // Matching is by name against the cached list, so every entry sharing the clicked Name
        // triggers GoToApp.
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            if (SpreadUIList[i].Name == go.name)
            {

                Debug.Log("name====="+SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);
                _uiMore.GoToApp(SpreadUIList[i].Packname);
            }
        }
    }
}
