/*
 * Drives one row of the mail list. SetEmailPageOne fills the labels, stores the mail id, content
 * and attachment, colours the text by read state and sets the red dot. A click hands the stored
 * id, content and attachment to the EmailPanel six parents up and calls DakaiMail on it.
 */
using UnityEngine;

public class EmailPageOneUi : MonoBehaviour
{
    public UISprite Spr_redPoint;

    public UILabel lab_neirong;
    public UILabel lab_fajianren;
    public UILabel lab_gettime;
    public UILabel lab_remainingDays;
    public GameObject spr_wp;
    /// <summary>
    /// Id, m_content and m_att are kept only to be handed to EmailPanel when the row is clicked.
    /// </summary>
    public string Id;
    string m_content;

    /// <summary>
    /// isRead是此邮件是否阅读过，Id是邮件代号，content是邮件体,att邮件正文
    /// </summary>
    public int isRead;
    public Attachment m_att;
    public bool isCollected;

    /// <summary>
    /// 设置邮件模块
    /// </summary>
    public void SetEmailPageOne(int isRead, string neirong, int sendtime, string remainingDays, bool wp, string id, string content, Attachment att)
    {
        this.isRead = isRead;
        lab_neirong.text = neirong;
        lab_fajianren.text = "系统邮件";
        // sendtime is converted to a string and passed to MathHelp.GetTime to produce the shown
        // time.
        lab_gettime.text = MathHelp.GetTime(sendtime.ToString()).ToString();
        lab_remainingDays.text = remainingDays;
        spr_wp.SetActive(wp);

        Id = id;
        m_content = content;
        m_att = att;

        // isRead 0 means unread; any other value gets the read colours.
        if (isRead == 0)
            Weidu();
        else
            SetIsRead();

        SetRedPoint();
    }

    /// <summary>
    /// 设置红点
    /// </summary>
    private void SetRedPoint()
    {
        // The dot shows for unread mail, and for read mail while spr_wp is active, so it must be
        // set after spr_wp.
        Spr_redPoint.enabled = false;
        if (this.isRead == 0)
        {
            Spr_redPoint.enabled = true;
        }
        else
        {
            if (spr_wp.activeSelf)
            {
                Spr_redPoint.enabled = true;
            }

        }
    }

    /// <summary>
    /// 未读邮件文字颜色
    /// </summary>
    void Weidu()
    {
        lab_neirong.color = new Color(0.25f, 0.21f, 0.2f, 1.0f);
        lab_fajianren.color = new Color(0.1f, 0.62f, 0.9f, 1.0f);
        lab_gettime.color = new Color(0.4f, 0.36f, 0.33f, 1.0f);
        lab_remainingDays.color = new Color(255, 255, 255, 1.0f);
    }

    /// <summary>
    /// 已读邮件文字颜色
    /// </summary>
    public void SetIsRead()
    {
        lab_neirong.color = new Color(0.4f, 0.36f, 0.33f, 1.0f);
        lab_fajianren.color = new Color(0.4f, 0.36f, 0.33f, 1.0f);
        lab_gettime.color = new Color(0.4f, 0.36f, 0.33f, 1.0f);
        lab_remainingDays.color = new Color(255, 255, 255, 1.0f);
    }

    /// <summary>
    /// 点击单个邮件模块，弹出详细邮件界面
    /// </summary>
    void OnClick()
    {
        // EmailPanel is found by climbing exactly six parents, so moving this row in the hierarchy
        // breaks the lookup.
        EmailPanel panel = this.gameObject.transform.parent.parent.parent.parent.parent.parent
            .GetComponent<EmailPanel>();

        panel.NowReadId = Id;
        panel.NowReadContent = m_content;
        panel.m_att = this.m_att;
        // The three fields are set before DakaiMail so the panel can read them when it opens the
        // mail.
        panel.DakaiMail();
    }
}
