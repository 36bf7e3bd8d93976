/*
 * Loads a TextAsset from Resources and deserializes it with Unity's JsonUtility into a class the
 * caller chooses. SpreadUIData and SpreadUINode are the serializable shapes for the more-games
 * list, and their field names must match the JSON keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 配置文件管理器,json文件
/// </summary>
public static class ConfigManagerByJson
{


    /// <summary>
    /// 解析json文件中的数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonPath"></param>
    /// <returns></returns>
    public static T AnalysisJson<T>(string jsonPath) where T : class
    {

        // An empty path logs a warning and returns null rather than throwing.
        if (string.IsNullOrEmpty(jsonPath))
        {

            Debug.LogWarning("jsonPath IsNullOrEmpty");
            return null;
        }

        T t = null;
        try
        {

            // A missing resource leaves textAsset null. That case and any parse failure both end
            // in the same generic exception from the catch below.
            TextAsset textAsset = Resources.Load<TextAsset>(jsonPath);

            t = JsonUtility.FromJson<T>(textAsset.text);

        }
        catch
        {

            throw new Exception("JSon解析出错！ConfigManagerByJson/AnalysisJson");
        }

        return t;
    }
}


public class JsonAnalysis
{




}

[Serializable]

public class SpreadUIData
{
    public List<SpreadUINode> SpreadUIList;



}

[Serializable]
public class SpreadUINode
{
    public string Name;

    public string Packname;

    public string Sprite;


}
