/*
 * Shows a building name on a label and sets an upgrade button beside it; SetUpgradeable toggles
 * the button only when the value changes.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BuildingLabel : MonoBehaviour
{

    public UILabel Lblv;
    public GameObject Btn;
    public UISprite Bg;

    private bool m_upgradeable = true;

    public void SetName(string bname)
    {
        Lblv.text = bname;
        var x = Lblv.relativeSize.x * Lblv.transform.localScale.x;
        var pos = Btn.transform.localPosition;
        // Treating the label position as its centre, the button centre sits half its own width
        // left of the label's left edge: label x 0, scaled width 100 and button width 40 give -70.
        pos.x = Lblv.transform.localPosition.x - x / 2 - Btn.transform.localScale.x / 2;
        Btn.transform.localPosition = pos;
    }

    public void SetUpgradeable(bool value)
    {
        if (m_upgradeable == value)
        {
            return;
        }
        m_upgradeable = value;
        Btn.SetActive(m_upgradeable);
    }
    void Update()
    {
    }
}
