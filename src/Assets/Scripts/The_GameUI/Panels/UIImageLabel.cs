using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片字: 每个字符用一张精灵显示, 精灵名 = 前缀 + 字符, 从左到右按字距排开
/// </summary>
public class UIImageLabel : MonoBehaviour
{
    /// <summary>
    /// 字符精灵名的前缀
    /// </summary>
    public string Prefix = "num_";
    /// <summary>
    /// 字距
    /// </summary>
    public float Spacing = 20f;

    private readonly List<UISprite> m_sprites = new List<UISprite>();
    private string m_text = string.Empty;

    public string Text
    {
        get { return m_text; }
        set
        {
            m_text = value;
            for (var i = 0; i < m_text.Length; i++)
            {
                if (i >= m_sprites.Count)
                    m_sprites.Add(CreateSprite(i));
                m_sprites[i].spriteName = Prefix + m_text[i];
                m_sprites[i].gameObject.SetActive(true);
            }
            for (var i = m_text.Length; i < m_sprites.Count; i++)
            {
                m_sprites[i].gameObject.SetActive(false);
            }
        }
    }

    private UISprite CreateSprite(int index)
    {
        var go = new GameObject(index.ToString());
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(index * Spacing, 0, 0);
        return go.AddComponent<UISprite>();
    }
}
