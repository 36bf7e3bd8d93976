/*
 * Shows the Chinese or the English entrance objects according to LanguageLocalization.IsChinese,
 * and keeps voice unmuted only for Chinese. IsChinese stays false until SetLanguage runs, so
 * LanguageMgr's Awake must come before this Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntranceItemLangMgr : MonoBehaviour
{
    public GameObject[] CNItems;
    public GameObject[] ENGItems;

    void Awake()
    {

    }

    void OnDestroy()
    {

    }

    void Start()
    {
        if (LanguageLocalization.IsChinese)
        {
            SetCNItemsState(true);
            SetENGItemsState(false);
            VoiceManager.Instance.ChangeVoiceMuteState(false);
        }
        else
        {
            SetENGItemsState(true);
            SetCNItemsState(false);
            VoiceManager.Instance.ChangeVoiceMuteState(true);
        }
    }

    private void SetCNItemsState(bool state)
    {
        for (int i = 0; i < CNItems.Length; i++)
        {
            CNItems[i].SetActive(state);
        }
    }

    private void SetENGItemsState(bool state)
    {
        for (int i = 0; i < ENGItems.Length; i++)
        {
            ENGItems[i].SetActive(state);
        }
    }


}
