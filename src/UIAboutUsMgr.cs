/*
 * Wires the about panel's buttons in Start. The about button plays the click effect and opens a
 * web page, and the close button hides the scroll view. Only when IsShowXieYi is set does the 隐私协议
 * button get a listener that shows that scroll view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAboutUsMgr : MonoBehaviour
{
    Button _btnAboutUs;

    Button _btnXieYi;

    [SerializeField]
    private Button _btnClose;

    [SerializeField]
    private GameObject _goScroll;

    public bool IsShowXieYi=false;


    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find looks the button up by name among active objects, so it must be active
        // when Start runs or this line throws.
        _btnAboutUs = GameObject.Find("关于我们").GetComponent<Button>();
        _btnAboutUs.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayEffect("按钮");
            Application.OpenURL("http://games.example/");
        });
        _btnClose.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayEffect("按钮");
            _goScroll.SetActive(false);
        });
        // IsShowXieYi is read only once, in Start, so changing it later neither adds nor removes
        // the listener.
        if (IsShowXieYi)
        {


            _btnXieYi = GameObject.Find("隐私协议").GetComponent<Button>();
            _btnXieYi.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffect("按钮");
                _goScroll.SetActive(true);
            });
        }
       
    }

  
}
