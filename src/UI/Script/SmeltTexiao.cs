/*
 * Hides its UISprite 0.5 s after Miss. Disabling the object cancels a pending hide and hides the
 * sprite at once.
 */
using UnityEngine;

public class SmeltTexiao : MonoBehaviour {
    private UISprite m_spr;

    private void Awake()
    {
        m_spr = GetComponent<UISprite>();
    }

    public void Miss()
    {
        Invoke("miss", 0.5f);
    }

    private void miss()
    {
        m_spr.enabled = false;
    }

    public void OnDisable()
    {
        if(IsInvoking("miss"))
        {
            CancelInvoke("miss");
        }
        m_spr.enabled = false;
    }
}
