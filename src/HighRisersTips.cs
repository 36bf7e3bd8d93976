/*
 * Runs a click-through tutorial overlay. On start it enlarges the danger markers, sets the arrows
 * blinking one after another and pulses the dialogue boxes. SetTips1 is called from outside with a
 * starting step; it shows the base prop and the prop for that step, plays a voice line and turns
 * on click handling. Each OnMouseDown after that reveals the next prop, hides earlier dialogue,
 * plays the matching voice and advances _tips, until step 3 or 7 hides the overlay. _tips and
 * _isMouse are shared by SetTips1 and OnMouseDown, so clicks do nothing until SetTips1 has run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HighRisersTips : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _prop;
    [SerializeField]
    private Transform[] _danger;
    [SerializeField]
    private Transform[] _arrow;
    [SerializeField]
    private Transform[] _dialogueBox;
    [SerializeField]
    private Transform _next;
    [SerializeField]
    private Transform[] _hand;
    /// <summary>
    /// Current tutorial step. SetTips1 sets it, and each handled click increments it, so it also
    /// decides which prop the next click shows.
    /// </summary>
    int _tips;
    /// <summary>
    /// Only SetTips1 sets this to true, and OnMouseDown ignores clicks until it does.
    /// </summary>
    bool _isMouse = false;
    void Start()
    {
        for (int i = 0; i < _danger.Length; i++)
        {
            _danger[i].DOScale(2, 1f);
        }
        StartCoroutine(Arrow());
        SetDialogueBox();
    }


    void SetDialogueBox()
    {

        for (int i = 0; i < _dialogueBox.Length; i++)
        {
            // A Yoyo loop with -1 repeats forever, swinging each box between its starting scale
            // and 1.2 every 0.5 s.
            _dialogueBox[i].DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Shows each hand for 2 seconds in turn while it rocks to 30 degrees. The rotation loop is
    /// infinite and is not killed when the hand is deactivated.
    /// </summary>
    IEnumerator Hand()
    {
        for (int i = 0; i < _hand.Length; i++)
        {
            _hand[i].gameObject.SetActive(true);
            _hand[i].DORotate(new Vector3(0, 0, 30), 0.5f).SetLoops(-1, LoopType.Yoyo);
            yield return new WaitForSeconds(2f);
            _hand[i].gameObject.SetActive(false);
        }
      

    }

    IEnumerator Arrow()
    {
        for (int i = 0; i < _arrow.Length; i++)
        {
            // Each arrow starts fading 1.2 s after the previous one, so the restarting fades blink
            // out of phase.
            _arrow[i].GetComponent<SpriteRenderer>().DOFade(0, 1).SetLoops(-1);
            yield return new WaitForSeconds(1.2f);
        }
    }



    public void SetTips1(int tips)
    {
        _isMouse = true;
        _tips = tips;
        _prop[0].SetActive(true);
        // _prop[0] is shown for every starting step. Step 1 also shows _prop[1], and step 4 also
        // shows _prop[4].
        _prop[tips].SetActive(true);
        if (_tips == 1)
        {
            StartCoroutine(Hand());
            VoiceManager.Instance.PlayVoices("避开镂空楼层");
        }
        else
        {
            VoiceManager.Instance.PlayVoices("传送门");
        }

    }

    private void OnMouseDown()
    {
        if (_isMouse)
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击");
            // Click feedback: _next grows to scale 12 over 0.3 s, then settles back to 10.
            _next.DOScale(12, 0.3f)
                     .onComplete = delegate
                     {
                         _next.DOScale(10, 0.3f);
                     };
            // Starting from 1, clicks show prop 2 (step becomes 2), then prop 3 (step 3), then
            // close. Starting from 4, clicks show prop 5, prop 6 and prop 8, then close at step 7.
            switch (_tips)
            {
                case 1:
                    _prop[2].SetActive(true);
                    // Hides the parent of the first dialogue box, not only the box itself.
                    _dialogueBox[0].transform.parent.gameObject.SetActive(false);
                    VoiceManager.Instance.PlayVoices("单个手指点击跳跃一层");
                    break;
                case 2:
                    _prop[3].SetActive(true);
                    _dialogueBox[1].gameObject.SetActive(false);
                    _dialogueBox[2].gameObject.SetActive(false);
                    VoiceManager.Instance.PlayVoices("多个手指点击跳跃多层");
                    break;
                case 3:
                    _prop[0].SetActive(false);
                    _prop[1].transform.parent.gameObject.SetActive(false);
                    // Returns before the increment, so _tips stays at 3.
                    return;
                case 4:
                    _prop[5].SetActive(true);
                    VoiceManager.Instance.PlayVoices("向上传送道具");
                    break;
                case 5:
                    _prop[6].SetActive(true);
                    VoiceManager.Instance.PlayVoices("向下传送道具");
                    break;
                case 6:
                    _prop[8].SetActive(true);
                    VoiceManager.Instance.PlayVoices("坍塌楼层");
                    break;
                case 7:
                    _prop[0].SetActive(false);
                    _prop[1].transform.parent.gameObject.SetActive(false);
                    return;
                default:
                    break;
            }
            _tips++;
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
