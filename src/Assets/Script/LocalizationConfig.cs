using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 词表: 键 -> 显示文字; 表中没有的键原样返回
/// </summary>
public class LocalizationConfig : ScriptableObject
{
    public List<LocalizationWord> Words = new List<LocalizationWord>();

    private Dictionary<string, string> m_words;

    public string Get(string key)
    {
        if (m_words == null)
        {
            m_words = new Dictionary<string, string>();
            foreach (var word in Words)
            {
                m_words[word.Key] = word.Value;
            }
        }
        string value;
        return m_words.TryGetValue(key, out value) ? value : key;
    }
}

/// <summary>
/// 词表的一项
/// </summary>
[Serializable]
public class LocalizationWord
{
    public string Key;
    public string Value;
}
