using UnityEngine;

/// <summary>
/// 翻页控件: 上一页/下一页按钮翻页(页码从1起), 翻页后向自己和各上层对象发OnPageChange
/// </summary>
public class UIPageControl : MonoBehaviour
{
    /// <summary>
    /// 翻页消息的参数
    /// </summary>
    public class PageChangeEventArg
    {
        public PageChangeEventArg(int page)
        {
            Page = page;
        }

        public int Page { get; private set; }
    }

    /// <summary>
    /// 显示 页码/总页数
    /// </summary>
    public UILabel LbPage;

    private int m_page = 1;
    private int m_pagemax = 1;

    public int Page
    {
        get { return m_page; }
        set
        {
            m_page = Mathf.Clamp(value, 1, m_pagemax);
            ShowPage();
        }
    }

    public int PageMax
    {
        get { return m_pagemax; }
        set
        {
            m_pagemax = Mathf.Max(value, 1);
            m_page = Mathf.Min(m_page, m_pagemax);
            ShowPage();
        }
    }

    internal void OnPrevPageClick(GameObject sender)
    {
        TurnTo(m_page - 1);
    }

    internal void OnNextPageClick(GameObject sender)
    {
        TurnTo(m_page + 1);
    }

    private void TurnTo(int page)
    {
        page = Mathf.Clamp(page, 1, m_pagemax);
        if (page == m_page)
            return;
        m_page = page;
        ShowPage();
        var arg = new PageChangeEventArg(page);
        for (var t = transform; t != null; t = t.parent)
        {
            t.gameObject.SendMessage("OnPageChange", arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ShowPage()
    {
        LbPage.text = m_page + "/" + m_pagemax;
    }
}
