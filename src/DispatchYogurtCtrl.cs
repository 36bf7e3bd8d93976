/*
 * Handles taps in the yogurt dispatch scene every frame. Clicks over UI are ignored, and a lock
 * flag blocks new clicks while a response plays. A tapped armature plays its Click animation and
 * unlocks when that ends, and names containing "Clone" are ignored. Any other collider punches its
 * scale, voices a flavour for the three named yogurts, dispatches "YogurtItemClick" with its name
 * and unlocks after 0.3 s.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;
public class DispatchYogurtCtrl : MonoBehaviour
{
    bool _isClick;
    void OnEnable()
    {
        // Clearing the lock on enable means a lock left set when the object was disabled does not
        // block clicks after it comes back.
        _isClick = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CheckClickUIObj.CheckIsClickUIObj()) {
            return;
        }

        Vector2 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (_isClick)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Only one collider under the pointer is checked, and a tap on empty space leaves the
            // lock off.
            Collider2D coll = Physics2D.OverlapPoint(worldPos);
            if (coll == null)
            {
                return;
            }
            _isClick = true;


            #region 防止生成物体之后，反复执行点击事件

            if (coll.gameObject.GetComponent<UnityArmatureComponent>() != null)
            {
                UnityArmatureComponent bone = coll.gameObject.GetComponent<UnityArmatureComponent>();
                bone.animation.Play("Click", 1);
                Singleton<AudioManager>.Instance.PlayEffect("通用动作1");
                
                  // The unlock waits for the full length of the Click animation just started, then
                  // loops Idle.
                  SingletonMono<WaitToDoSomething>.Instance.
 WaitForTimeToDo(bone.animation.lastAnimationState.totalTime, () =>
 {
     bone.animation.Play("Idle", -1);
     _isClick = false;

 });
                return;
            }

            // Clones are released at once and skip the sound and the message.
            if (coll.gameObject.name.Contains("Clone"))
            {
                _isClick = false;
                return;
            }

            coll.transform.DOPunchScale(new Vector3(.3f, .3f, .3f), 0.3f, 10, 1);

            Singleton<AudioManager>.Instance.PlayEffect("点击音效2");

            // The 0.3 s unlock matches the length of the punch-scale tween above.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.3f, () => { _isClick = false; });

            #endregion

            if (coll.gameObject.name=="酸奶1")
            {
                VoiceManager.Instance.PlayVoices("蓝莓口味");
            }
            else if(coll.gameObject.name == "酸奶2")
            {
                VoiceManager.Instance.PlayVoices("草莓口味");
            }
            else if (coll.gameObject.name == "酸奶3")
            {
                VoiceManager.Instance.PlayVoices("香蕉口味");
            }


            // Every non-clone, non-armature collider is broadcast, not only the three yogurts.
            MessageCenter.DispatchMessage("YogurtItemClick", new MessageEntity(coll.gameObject.name));

        }
    }
}
