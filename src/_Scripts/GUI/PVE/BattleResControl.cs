/*
 * Drives a resource bar. SetMax stores the capacity; each SetValue then records the value, sets
 * the fill and the label, and briefly pulses the icon when the shown number changes.
 */
using UnityEngine;

public class BattleResControl : MonoBehaviour
{
    public UILabel Label;
    public UISprite Sprite;
    public UISprite Resicon;
    public int CurRes { get; private set; }
    private int m_maxRes;

    internal void Start()
    {
        
    }

    public void SetMax(int max)
    {
        m_maxRes = max;
    }

    private Vector3 m_oriscale;
    internal void Awake()
    {
        if (Resicon != null)
        {
            // Keeps the original scale so every pulse returns to it.
            m_oriscale = Resicon.transform.localScale;
        }
    }
    private System.Collections.IEnumerator ButtonMotion()
    {
        if (Resicon != null)
        {
            var scale = m_oriscale;
            TweenScale.Begin( Resicon.gameObject, 0.05f, scale * 1.3f);
            yield return new WaitForSeconds(0.05f);
            TweenScale.Begin( Resicon.gameObject, 0.05f, m_oriscale);
        }
    }
    private string m_resA = string.Empty;
    public void SetValue(int value)
    {
        CurRes = value;
        // With no max set, the value is only stored in CurRes and the bar and label are left as
        // they were.
        if (m_maxRes == 0)
        {
            return;
        }
        // Example: value 30 with max 120 gives a fill of 0.25.
        var i = (float)value/m_maxRes;
        Sprite.fillAmount = i;
        Label.text = value.ToString();
        // m_resA holds the last text, so the pulse plays only on a change; the coroutine is
        // started only while the object is active in the hierarchy.
        if (m_resA != Label.text)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(ButtonMotion());
            }
            m_resA = Label.text;
        }
        
    }
}
