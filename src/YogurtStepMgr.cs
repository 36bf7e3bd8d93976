/*
 * Runs the yogurt-making steps. Each "YogurtStepClick" key plays its mixing animation together
 * with a particle burst, a sound and a voice, and after three finished steps the making view is
 * swapped for the homogenizer. From there, completion events on the homogenizer armature drive the
 * rest. Finishing Close shows a drag hint, "MachineTouch" plays PullHandle, finishing PullHandle
 * plays Start, and finishing Start loads the next scene after two seconds. _count tallies finished
 * particle steps.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
using UnityEngine.UI;
public class YogurtStepMgr : MonoBehaviour
{

    [SerializeField]
    GameObject _goMake;
    [SerializeField]
    UnityArmatureComponent _boneMake;

    [SerializeField]
    GameObject _goHomo;
    UnityArmatureComponent _boneHomo;

    [SerializeField]
    ParticleSystem[] _psArr;

    int _count;

    // Use this for initialization
    void Awake()
    {
        MessageCenter.AddMsgListener("YogurtStepClick", OnYogurtStepClick);
        MessageCenter.AddMsgListener("MachineTouch",OnMachineTouch);
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("YogurtStepClick", OnYogurtStepClick);
        MessageCenter.RemoveMsgListener("MachineTouch",OnMachineTouch);

    }

    void Start()
    {
        _boneHomo = _goHomo.GetComponentInChildren<UnityArmatureComponent>();
        // COMPLETE events from this armature feed OnBoneHomoAnimFinish, which chains the
        // homogenizer animations.
        _boneHomo.AddDBEventListener(EventObject.COMPLETE, OnBoneHomoAnimFinish);

    }


    void OnYogurtStepClick(MessageEntity me)
    {

        switch (me.Key)
        {
            case "Step1_1":
                // The probiotics animation waits for the full length of the blender entry
                // animation just started, so the two play in sequence.
                _boneMake.animation.Play("Step1_BlenderEnter", 1);
                //等待放下东西动画放完
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_boneMake.animation.lastAnimationState.totalTime, () =>
                {
                    _boneMake.animation.Play("Step2_AddProbiotics", 1);
                });
                // The particles run for 5 s, and the powder sound is delayed 3 s while the voice
                // plays at once.
                PlayPs(_psArr[0], 5f, "加粉末", "加上益生菌",3f);

                break;
            case "Step1_2":
                _boneMake.animation.Play("Step3_AddSugar", 1);
                PlayPs(_psArr[1], 5f, "加粉末", "加上白糖",1.2f);
                break;
            case "Step1_3":
                _boneMake.animation.Play("Step4_AddThickener", 1);
                PlayPs(_psArr[2], 5f, "加液体", "加上粘稠剂",2f);
                break;
            // Unknown keys play nothing and are not counted.
            default:
                break;
        }

    }

    void OnMachineTouch(MessageEntity msgEntity)
    {
        _boneHomo.animation.Play("PullHandle", 1);
        Singleton<AudioManager>.Instance.PlayEffect("door");
        // The machine sound starts 1 s after the handle is pulled and stops 5 s later, 6 s after
        // the touch.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () => {
            Singleton<AudioManager>.Instance.PlayEffect("机器1短");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(5f, () => {
                Singleton<AudioManager>.Instance.StopEffect("机器1短");
            });
        });
    }

    void OnBoneHomoAnimFinish(string type, EventObject eo)
    {
        // The hint drags from (8, 1.7) down to (8, -3.7), prompting the handle pull.
        if (eo.animationState.name == "Close")
        {
            Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(8f, 1.7f),new Vector2(8f,-3.7f), 2f);

        }

        if (eo.animationState.name=="PullHandle")
        {
            _boneHomo.animation.Play("Start", 1);
        }
        if (eo.animationState.name == "Start")
        {
            Singleton<AudioManager>.Instance.PlayEffect("打开盖子");
            Debug.Log("完成制作酸奶关卡");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () => {
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("贴标签");
            });
        }
    }

    void PlayPs(ParticleSystem ps, float delayTime, string ae, string voice,float aeDelayTime)
    {
        ps.Play();
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(aeDelayTime, () => {
            Singleton<AudioManager>.Instance.PlayEffect(ae);
        });
        VoiceManager.Instance.PlayVoices(voice);

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(delayTime, () => {
            ps.Stop();
            // Steps are counted when their particles stop, not when they are clicked. Three clicks
            // in quick succession therefore switch views 5 s after the last one.
            _count++;
            if (_count>=3)
            {
                FinishMakeStep1();
            }
        });

    }

    void FinishMakeStep1()
    {
        // The making view is hidden before the homogenizer's Close animation plays.
        _goMake.SetActive(false);
        _goHomo.SetActive(true);

        //合上盖子动画播放
        _boneHomo.animation.Play("Close", 1);
        Singleton<AudioManager>.Instance.PlayEffect("合上盖子2");
        VoiceManager.Instance.PlayVoices("拉动把手启动均质器");
    }
}
