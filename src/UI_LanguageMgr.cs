/*
 * Fills each assigned Text once at startup with the localized string looked up by that Text's
 * GameObject name. It hides the thanks text unless the language is Chinese.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LanguageMgr : MonoBehaviour
{
    [SerializeField]
    private Text[] _texts;

    [SerializeField]
    private Text _txtThanks;

    void Awake()
    {
        
    }

    private void OnDestroy()
    {
      
    }


    // Start is called before the first frame update
    private void Start()
    {
        SetText();
    }

    private void SetText()
    {


        if (!LanguageLocalization.IsChinese)
        {
            _txtThanks.gameObject.SetActive(false);
        }

        for (int i = 0; i < _texts.Length; i++)
        {

            // The GameObject name is the lookup key, so renaming a text object in the scene
            // changes which string it shows.
            _texts[i].text = LanguageLocalization.GetLanguage(_texts[i].gameObject.name);
        }
    }

  
}
