/*
 * Shows the opening panel with a title, skill names and scores, then after 6 s closes it and
 * dispatches the configured Message. The steps chain through callbacks: the background slides to
 * posY over 1 s, its completion starts ShowItem, OnItemShow counts each item's finished punch, and
 * from there the score fill begins. All text comes from LanguageLocalization, so SetLanguage must
 * have run before Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GameStartTipsMgr : MonoBehaviour
{
    public string Message;
    public int[] Scores;
    public string Title;
    public string Voice;
    [SerializeField]
    private GameObject _mask;
    [SerializeField]
    private GameObject _goBg;

    [SerializeField]
    private Text _txtTitle;
    [SerializeField]
    private GameObject[] _items;
    [SerializeField]
    private Text[] _txtScores;
    [SerializeField]
    private Text[] _txtSkill;
    private int _index;

    private void Start()
    {
        SetTips();

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(6, () =>
        {
            CloseTips();

            // Message is sent only when set, so the panel can also close without starting
            // anything.
            if (!string.IsNullOrEmpty(Message))
            {
                MessageCenter.DispatchMessage(Message);
            }
        });

        if (!string.IsNullOrEmpty(Voice))
        {
            VoiceManager.Instance.PlayVoices(Voice);
        }
    }

    private void SetTips(bool isMask = true, int posY = 0)
    {
        _mask.SetActive(isMask);
        _goBg.GetComponent<RectTransform>().DOAnchorPosY(posY, 1).onComplete = OnBgMove;
        _txtTitle.text = LanguageLocalization.GetLanguage(Title);
        SetSkillText();
    }

    private void CloseTips()
    {
        _mask.SetActive(false);
        _goBg.GetComponent<RectTransform>().DOAnchorPosY(1200, 1);
    }

    private void SetSkillText()
    {
        for (int i = 0; i < _txtSkill.Length; i++)
        {
            // Each skill label uses its GameObject name as its text key.
            _txtSkill[i].text = LanguageLocalization.GetLanguage(_txtSkill[i].gameObject.name);
        }
    }

    private void OnBgMove()
    {
        StartCoroutine(ShowItem());
    }

    private IEnumerator ShowItem()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].SetActive(true);
            _items[i].transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f, 10).onComplete = OnItemShow;
            Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void OnItemShow()
    {
        _index++;
        // The score pass starts after _items.Length - 1 punches finish, for example after the
        // third of four items.
        if (_index == _items.Length - 1)
        {
            StartCoroutine(SetScoreCircle());
        }
    }

    /// <summary>
    /// Scores and _txtScores need at least as many entries as _items. A score of 75 fills the "圆"
    /// ring to 0.75 over 1 s.
    /// </summary>
    private IEnumerator SetScoreCircle()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _txtScores[i].text = Scores[i].ToString();
            yield return new WaitForSeconds(0.3f);
            _items[i].transform.Find("圆").GetComponent<Image>().DOFillAmount(Scores[i] / 100f, 1);
        }
    }
}
