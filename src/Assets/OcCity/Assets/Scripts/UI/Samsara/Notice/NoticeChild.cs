/*
 * Fills the detail view of one notice. It sets the title, turns literal backslash-n sequences in
 * the content into line breaks, and shows a start–end range built from both times through
 * MathHelp.GetTime.
 */
using UnityEngine;

public class NoticeChild : MonoBehaviour
{
    public UILabel Lab_title;
    public UILabel Lab_content;
    public UILabel Lab_time;

    public void Show(Notice notice)
    {
        Lab_title.text = notice.title;
        Lab_content.text = notice.content;
        Lab_content.text = Lab_content.text.Replace("\\n", "\n");
        string st= MathHelp.GetTime( notice.time_start.ToString()).ToString();
        string ed= MathHelp.GetTime(notice.time_end.ToString()).ToString();
        Lab_time.text = st+"-"+ed;
    }
    string ChangeStringTime(string str)
    {
        str = str.Replace("-","月");
        str = str.Replace(" ", "日");
        return str;
        
    }
}
