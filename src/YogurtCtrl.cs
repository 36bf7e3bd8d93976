/*
 * A clickable yogurt. A bad one locks its button, flies its image into the object tagged
 * "YogurtPoint", triggers the bin animation and a particle burst, and dispatches "FinishOne" when
 * the image arrives. A good one only plays an error sound and voice.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class YogurtCtrl : MonoBehaviour
{
    public bool IsBadYogurt = false;
    private Button _btnYogurt;

    private Transform _yogurtTrans;

    private void Start()
    {
        _btnYogurt = GetComponent<Button>();
        _btnYogurt.onClick.AddListener(OnBtnYogurtClick);
    }

    private void OnBtnYogurtClick()
    {
        if (IsBadYogurt)
        {
            Debug.Log("点击到坏的珠宝的音效");
            _btnYogurt.interactable = false;
            Singleton<AudioManager>.Instance.PlayEffect("闪亮4", false);
            VoiceManager.Instance.PlayVoices("太棒啦");
            _yogurtTrans = transform.GetChild(0);
            GameObject parentTrans = GameObject.FindGameObjectWithTag("YogurtPoint");
            // Once reparented to the drop point, the image is no longer destroyed with this
            // button. It shrinks to 0.5 over one second while moving there in half a second.
            _yogurtTrans.SetParent(parentTrans.transform);
            _yogurtTrans.DOScale(0.5f, 1);
            _yogurtTrans.DOMove(parentTrans.transform.position, 0.5f).onComplete = OnYogurtMoveComplete;

          

            WaitToDoSomething.Instance.WaitForTimeToDo(0.2f, () => {
                GameObject.Find("垃圾桶").GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("work", 1);
            });

            GameObject effect = GameObject.Find("通关彩带");
            effect.transform.position = transform.position;
            effect.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            Debug.Log("点击到好的珠宝的音效");
            Singleton<AudioManager>.Instance.PlayEffect("时间到", false);
            VoiceManager.Instance.PlayVoices("不对哦");
        }

    }

    private void OnYogurtMoveComplete()
    {
        // Destroying the image on arrival ends the flight; the message feeds SelectYogurtMgr's
        // three-per-round count.
        Destroy(_yogurtTrans.gameObject);
        MessageCenter.DispatchMessage("FinishOne", null);
    }

}
