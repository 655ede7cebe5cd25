/*
 * Fills nine description labels of one VIP level page from localized format strings and values
 * taken from VipConfigItem.Args. The labels are found by child name the first time ShowData runs
 * and then kept in m_labels.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class VipControl : MonoBehaviour
{
    [SerializeField]
    List<UILabel> m_labels = new List<UILabel>(); 

    void Awake()
    {
        
    }

    public  void ShowData(VipConfigItem lv1 ,LocalizationConfig Local)
    {
        // Labels are looked up only while the list is empty, using children description1 to
        // description9; a serialized non-empty list is used as it is.
        if (m_labels.Count == 0)
        {
            for (int i = 0; i < 9; i++)
            {
                UILabel label = ObjectHelp.GetChildComponent<UILabel>(transform, "description" + (i + 1));

                m_labels.Add(label);
            }
        }
        // Args indexes 1 to 7, 10 and 11 are used and 0, 8 and 9 are skipped, so Args needs at
        // least 12 entries.
        m_labels[0].text = string.Format(Local.Get("VipUI_des1"), lv1.Args[1]);
        m_labels[1].text = string.Format(Local.Get("VipUI_des2"), lv1.Args[2]);
        m_labels[2].text = string.Format(Local.Get("VipUI_des3"), lv1.Args[3]);
        m_labels[3].text = string.Format(Local.Get("VipUI_des4"), lv1.Args[4]);
        m_labels[4].text = string.Format(Local.Get("VipUI_des5"), lv1.Args[5]);
        m_labels[5].text = string.Format(Local.Get("VipUI_des6"), lv1.Args[6]);
        m_labels[6].text = string.Format(Local.Get("VipUI_des7"), lv1.Args[7]);       
        m_labels[7].text = string.Format(Local.Get("VipUI_des8"), lv1.Args[10]);
        m_labels[8].text = string.Format(Local.Get("VipUI_des9"), lv1.Args[11]);


    }
}
