/*
 * A level-select button. Clicking it locks the button, plays its click animation, a sound and its
 * own Voice clip, then loads SceneName half a second later through the persistent delay helper. On
 * Start each item also plays the shared selection prompt.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class GameSelectItem : MonoBehaviour
{
    public string SceneName;

    public UnityArmatureComponent Bone;
    public string Voice;
    private Button _btn;



    private void Awake()
    {
        
    }
    private void OnDestroy()
    {
      
    }


    private void Start()
    {
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(() =>
        {
            _btn.interactable = false;
            Bone.animation.Play("Click", 1);
            Singleton<AudioManager>.Instance.PlayEffect("点击关卡", false);
            VoiceManager.Instance.PlayVoices(Voice);
            WaitToDoSomething.Instance.WaitForTimeToDo(0.5f, () =>
            {
                SceneMgr.Instance.LoadNextScene(SceneName);
            });
        });
        VoiceManager.Instance.PlayVoices("点击一个选择一个你想体验的制作环节吧");
    }
}
