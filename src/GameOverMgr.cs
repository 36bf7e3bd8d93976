/*
 * Waits for the PLAY_GAMEOVER_ANIM message, then shows the ending animation and plays it once
 * along with a sound. When it completes, the saved GamePlayTimes count goes up by one and 关卡选择 is
 * loaded. The listener is added in Awake and removed in OnDestroy.
 */
using DragonBones;
using UnityEngine;

// 游戏结束：收到 PLAY_GAMEOVER_ANIM 播放结束动画，记录游戏次数，回到关卡选择
public class GameOverMgr : MonoBehaviour
{
    //结束动画（物体默认隐藏）
    [SerializeField]
    private UnityArmatureComponent _bone;

    private bool _isPlayed;

    void Awake()
    {
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);
    }

    void OnPlayGameOverAnim(MessageEntity msgEntity)
    {
        // Repeat messages are ignored, so each instance adds to GamePlayTimes only once.
        if (_isPlayed)
        {
            return;
        }
        _isPlayed = true;
        _bone.gameObject.SetActive(true);
        _bone.AddDBEventListener(EventObject.COMPLETE, OnAnimComplete);
        _bone.animation.Play("Start", 1);
        Singleton<AudioManager>.Instance.PlayEffect("通关");
    }

    void OnAnimComplete(string type, EventObject eventObject)
    {
        // Removing the listener first stops a second completion from counting again.
        _bone.RemoveDBEventListener(EventObject.COMPLETE, OnAnimComplete);
        PlayerPrefs.SetInt("GamePlayTimes", PlayerPrefs.GetInt("GamePlayTimes") + 1);
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("关卡选择");
    }
}
