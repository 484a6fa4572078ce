using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// The interface's texts in the chosen language. English is the default, the static fields of
/// Messages; another language reads its key=value file from Resources/Localization.
/// </summary>
public class Localize : Singleton<Localize>
{
    const string KEY_LANGUAGE = "keyLanguage";
    public static string currentLanguage = "en";
    Dictionary<string, string> texts = new Dictionary<string, string>();

    void Awake()
    {
        ChangeLanguage(PlayerPrefs.GetString(KEY_LANGUAGE, currentLanguage));
    }

    public void ChangeLanguage(string language)
    {
        currentLanguage = language;
        PlayerPrefs.SetString(KEY_LANGUAGE, language);
        texts.Clear();
        TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
        if (file == null)
        {
            return;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
    }

    /// <summary>
    /// The current language's text, else the English default, else the key itself.
    /// </summary>
    public string GetTextValue(string key)
    {
        string text;
        if (texts.TryGetValue(key, out text))
        {
            return text;
        }
        FieldInfo english = typeof(Messages).GetField(key, BindingFlags.Public | BindingFlags.Static);
        return english != null ? (string)english.GetValue(null) : key;
    }

    /// <summary>
    /// The name of the member that the expression reads: "oops" for () => Messages.oops.
    /// </summary>
    public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
    {
        return ((MemberExpression)memberExpression.Body).Member.Name;
    }
}
