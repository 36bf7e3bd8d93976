/*
 * Registers click handlers in Start for three serialized buttons. Each handler plays the 按钮 effect
 * and then asks the SingletonNormal<SceneMgr> instance to load one fixed scene by name. Which
 * button opens which scene is set only by the order of these three listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMiniGameMgr: MonoBehaviour
{
    [SerializeField]
    Button _btnGame1;
    [SerializeField]
    Button _btnGame2;
    [SerializeField]
    Button _btnGame3;

    // Start is called before the first frame update
    void Start()
    {
        _btnGame1.onClick.AddListener(() =>
        {

            AudioManager.Instance.PlayEffect("按钮");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("忍者小游戏");
        });
        _btnGame2.onClick.AddListener(() =>
        {

            AudioManager.Instance.PlayEffect("按钮");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("HighRisers");
        });
        _btnGame3.onClick.AddListener(() =>
        {

            AudioManager.Instance.PlayEffect("按钮");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("miniStopCarSmallGame");
        });
    }

  
}
