/*
 * Turns a button click into a "YogurtStepClick" message keyed by StepName, disabling the button
 * first so each press is sent only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class YogurtStepCtrl : MonoBehaviour
{
    public string StepName;

    private Button _btn;
    // Use this for initialization
    void Start()
    {
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(delegate
        {
            _btn.interactable = false;
            MessageCenter.DispatchMessage("YogurtStepClick", new MessageEntity(StepName));
        });
    }
}
