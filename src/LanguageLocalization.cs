using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts and images for the system language: Chinese for any Chinese system language, English
/// otherwise. Texts come from Resources/Language.txt, lines "key TAB Chinese TAB English"; a key
/// without a line gives itself back.
/// </summary>
public static class LanguageLocalization
{
    private static Dictionary<string, string[]> _texts;

    public static bool IsChinese
    {
        get
        {
            SystemLanguage language = Application.systemLanguage;
            return language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
        }
    }

    public static string GetLanguage(string key)
    {
        if (_texts == null)
        {
            _texts = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>("Language");
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    string[] columns = line.TrimEnd('\r').Split('\t');
                    if (columns.Length >= 3)
                        _texts[columns[0]] = columns;
                }
            }
        }
        string[] text;
        if (key == null || !_texts.TryGetValue(key, out text))
            return key;
        return IsChinese ? text[1] : text[2];
    }

    public static Sprite GetSprite(string name)
    {
        return Resources.Load<Sprite>("Language/" + (IsChinese ? "Chinese/" : "English/") + name);
    }

    public static Sprite GetImg(string name)
    {
        return GetSprite(name);
    }
}
