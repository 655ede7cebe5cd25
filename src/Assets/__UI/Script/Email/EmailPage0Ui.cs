/*
 * Fills one mail row's content, sender, receive-time and remaining-days labels from the given
 * strings, and shows or hides spr_wp according to wp.
 */
using UnityEngine;

public class EmailPage0Ui : MonoBehaviour
{

    public UILabel lab_neirong;
    public UILabel lab_fajianren;
    public UILabel lab_gettime;
    public UILabel lab_remainingDays;
    public GameObject spr_wp;

    /// <summary>
    /// 设置邮件模块
    /// </summary>
    public void SetEmailPage0(string neirong, string fajianren, string gettime, string remainingDays, bool wp)
    {
        lab_neirong.text = neirong;
        lab_fajianren.text = fajianren;
        lab_gettime.text = gettime;
        lab_remainingDays.text = remainingDays;
        spr_wp.SetActive(wp);
    }
}
