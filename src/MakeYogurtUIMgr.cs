/*
 * Shows a panel of step buttons that the player presses in order. Only one button is interactable
 * at a time, and each "YogurtStepClick" message unlocks the next button after a delay. The panel
 * slides in 1 s after start and slides to y 1000 after the last step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MakeYogurtUIMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _goStep1;
    private Button[] _step1Btns;

    private void Awake()
    {
        MessageCenter.AddMsgListener("YogurtStepClick", OnYogurtStepClick);
    }

    protected void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("YogurtStepClick", OnYogurtStepClick);
    }

    /// <summary>
    /// 开始启动
    /// </summary>
    private void Start()
    {
        // Button order follows the child hierarchy, and this order is what the indices in
        // SetStep1BtnState and OnYogurtStepClick refer to.
        _step1Btns = _goStep1.GetComponentsInChildren<Button>();
        SetStep1BtnState(0);
        Step1Move(0f);
    }


    /// <summary>
    /// 设置步骤1按钮状态
    /// </summary>
    /// <param name="index"></param>
    private void SetStep1BtnState(int index, float delayTime = 0f)
    {
        // Runs after delayTime. Only the button at index becomes interactable and is tinted white;
        // the rest are disabled with their colour left unchanged.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(delayTime, delegate
        {
            for (int i = 0; i < _step1Btns.Length; i++)
            {
                if (i == index)
                {
                    _step1Btns[i].interactable = true;
                    _step1Btns[i].gameObject.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    _step1Btns[i].interactable = false;

                }
            }
        });
    }

    /// <summary>
    /// 步骤移动
    /// </summary>
    /// <param name="posY"></param>
    private void Step1Move(float posY)
    {
        // Every move waits 1 s before a 1.5 s OutBack tween of the anchored y.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, delegate
        {
            _goStep1.GetComponent<RectTransform>().DOAnchorPosY
            (posY, 1.5f).SetEase(Ease.OutBack);
        });
    }

    #region 动画状态改变

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="me"></param>
    private void OnYogurtStepClick(MessageEntity me)
    {
        // Keys come from YogurtStepCtrl.StepName. Pressing the first button unlocks the second 6 s
        // later, and pressing the second unlocks the third after 4 s.
        switch (me.Key)
        {
            case "Step1_1":
                SetStep1BtnState(1, 6.0f);
                break;
            case "Step1_2":
                SetStep1BtnState(2, 4.0f);
                break;
            case "Step1_3":
                Step1Move(1000);
                break;
        }
    }

    #endregion
}
