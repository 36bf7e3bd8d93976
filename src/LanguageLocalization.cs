/*
 * Static text store: SetLanguage reads a key=value text resource into a dictionary that
 * GetLanguage looks up, and LoadSubtitle does the same for subtitles. GetSprite picks the sprite
 * folder by language. A lookup before loading throws, because the dictionaries are still null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public static class LanguageLocalization
{
    const string Chinese = "LanguageLocalization/Chinese";
    const string English = "LanguageLocalization/English";
    const string Subtitle = "LanguageLocalization/Subtitle";

    const string CNSprite = "LanguageLocalization/Sprites/CNSprite";
    const string ENGSprite = "LanguageLocalization/Sprites/ENGSprite";

    private static Dictionary<string, string> _languageDict;
    private static Dictionary<string, string> _subtitleDict;

    public static bool IsChinese;

    public static string GetLanguage(string key)
    {
        string outPut;
        // A missing key returns null.
        _languageDict.TryGetValue(key, out outPut);
        return outPut;
    }

    public static string GetSubtitle(string key)
    {
        string outPut;
        _subtitleDict.TryGetValue(key, out outPut);
        return outPut;
    }

    public static Sprite GetSprite(string name)
    {
        string path;
        if(IsChinese)
        {
            path = CNSprite;
        }
        else
        {
            path = ENGSprite;
        }
        // For example, a name "Start" in Chinese mode loads
        // "LanguageLocalization/Sprites/CNSprite/Start".
        return Resources.Load<Sprite>(path + "/" + name);
    }

    public static void SetLanguage(string lang, bool loadSubtitle = false)
    {
        // Any value other than "Chinese" selects English.
        string path = lang == "Chinese" ? Chinese : English;
        IsChinese = lang == "Chinese";
        // Only the first call fills the dictionary. A later call with another language changes
        // IsChinese and GetSprite's folder but keeps the first text.
        if (_languageDict == null)
        {
            _languageDict = new Dictionary<string, string>();
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            string[] items = textAsset.text.Split('\n');

            for (int i = 0; i < items.Length; i++)
            {
                if (!string.IsNullOrEmpty(items[i]))
                {
                    // The key is the text before the first '=', and the value is the text between
                    // the first and second '='. A line without '=' throws, and a repeated key
                    // makes Add throw.
                    string[] item = items[i].Split('=');
                    _languageDict.Add(item[0], item[1]);
                }
            }
        }

        if(loadSubtitle)
        {
            LoadSubtitle();
        }
    }

    private static void LoadSubtitle() 
    {
        if (_subtitleDict == null)
        {
            _subtitleDict = new Dictionary<string, string>();
            TextAsset textAsset = Resources.Load<TextAsset>(Subtitle);
            string[] items = textAsset.text.Split('\n');

            for (int i = 0; i < items.Length; i++)
            {
                if (!string.IsNullOrEmpty(items[i]))
                {
                    string[] item = items[i].Split('=');
                    _subtitleDict.Add(item[0], item[1]);
                }
            }
        }
    }
}
