/*
 * Sets the language in Awake, before any Start in the scene reads text. Subtitles are loaded only
 * in English mode.
 */
using UnityEngine;

public class LanguageMgr : MonoBehaviour
{
    public bool English;

    private void Awake()
    {
        if (English)
        {
            LanguageLocalization.SetLanguage("English", true);
        }
        else
        {
            LanguageLocalization.SetLanguage("Chinese");
        }
    }

    private void OnDestroy()
    {

    }

    void Start()
    {
        
    }

    void Update()
    {

    }
}
