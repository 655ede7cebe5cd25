/*
 * List entry for one notice; it shows the title and keeps the notice so click handlers can read
 * it.
 */
using UnityEngine;

public class NoticeControll : MonoBehaviour
{
    public UIForwardEvents M_ufe;
    public UILabel Lab_title;
    public Notice M_notice;
    public void Show(Notice notice)
    {
        M_notice = notice;
        Lab_title.text = notice.title;
    }
}
