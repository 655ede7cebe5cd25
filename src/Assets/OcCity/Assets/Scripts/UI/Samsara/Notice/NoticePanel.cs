/*
 * A pop-up that lists notices, opens one notice's details when its entry is clicked, and asks the
 * server for the check-in list on confirm. OnGetNoticeRes creates one entry per notice and wires
 * each entry's button to OnClickZk by message name. OnClickZk and OnClickReturn slide the three
 * M_gb views with spring animations and switch which container can be dragged. The confirm handler
 * turns its button off for three seconds. The response then either opens the seven-day sign-in UI
 * or marks the pop-ups as complete and closes.
 */
using UnityEngine;
using GameData;
using SerData;

public class NoticePanel : PopUIPanel
{
    /// <summary>
    /// Each entry is accessed by index, so at least three are needed. Index 0 slides to -700 when a
    /// notice opens, while 1 and 2 slide in from 700.
    /// </summary>
    public GameObject[] M_gb;
    public UIGrid Grid_1;
    public GameObject Perfab1;
    private NetworkManager m_net;
    public NoticeChild M_noticeChild;

    internal override void Awake()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
        base.Awake();
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
    }


    public void OnGetNoticeRes(NoticeRes obj)
    {
        // A null list leaves the grid as it is. Reposition runs once, after all entries have been
        // added.
        if (obj.notices != null)
        {
            foreach (Notice notice in obj.notices)
            {
                AddNotice(notice);
            }
            Grid_1.Reposition();
        }
    }
    public GameObject M_sender;
    public void OnClickBtnZhidao(GameObject sender)
    {
        // openBox re-enables the collider on M_sender, not on sender, so M_sender must point at
        // this same button for it to come back.
        sender.GetComponent<BoxCollider>().enabled = false;
        Invoke("openBox", 3);
        StartCoroutine(m_net.GetCheckList(OnGetCheckListRes));
    }
    void openBox()
    {
        M_sender.GetComponent<BoxCollider>().enabled = true;
    }
    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
    void OnGetCheckListRes(SevenSignRes obj)
    {
        if (obj.checkin != null)
        {
            GameUIManager guim = AppRoot.GetInstance<GameUIManager>();
            guim.ShowSevenSignui( obj);
        }
        else
        {
            // The response carries no check-in data, so the pop-up sequence is flagged complete
            // before the panel closes.
            PlayerData.PopCompleted = true;
            OnClose();
        }
    }
    void AddNotice(Notice notice)
    {
        // Each entry is placed under the grid at z = -1 and named by its notice id.
        GameObject go = (GameObject)Instantiate(Perfab1);
        go.transform.parent = Grid_1.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -1);
        go.name = notice.notice_id.ToString();
        NoticeControll Nc = go.GetComponent<NoticeControll>();
        Nc.Show(notice);
        // The entry's events are forwarded to the grid's parent, and its button message is sent to
        // OnClickZk on this panel by name. Renaming that method breaks the link without any
        // compile error.
        Nc.M_ufe.target = Grid_1.transform.parent.gameObject;
        UIButtonMessage bm = Nc.M_ufe.GetComponent<UIButtonMessage>();
        bm.target = this.gameObject;
        bm.functionName = "OnClickZk";
    }

    public void OnClickZk(GameObject sender)
    {
        // Dragging moves from the list container to the detail container, so only the visible side
        // scrolls.
        M_gb[0].transform.parent.GetComponent<UIDragObject>().enabled=false;
        M_gb[2].transform.parent.GetComponent<UIDragObject>().enabled=true;
        Debug.Log("点击展开");
        // sender is the button child; its parent holds the NoticeControll with the stored notice.
        M_noticeChild.Show(sender.transform.parent.GetComponent < NoticeControll> ().M_notice);
        SpringPosition.Begin(M_gb[0].gameObject, new Vector3(-700, 0, 0), 15);
        SpringPosition.Begin(M_gb[1].gameObject, new Vector3(0, 0, 0), 15);
        M_gb[2].transform.parent.GetComponent<BoxCollider>().enabled = true;
        SpringPosition.Begin(M_gb[2].gameObject, new Vector3(0, 0, 0), 15);
    }
    public void OnClickReturn(GameObject sender)
    {
        // This reverses OnClickZk: the list slides back to 0, the detail views return to 700, and
        // the detail collider is turned off.
        M_gb[0].transform.parent.GetComponent<UIDragObject>().enabled=true;
        M_gb[2].transform.parent.GetComponent<UIDragObject>().enabled=false;
        Debug.Log("OnClickReturn");
        SpringPosition.Begin(M_gb[0].gameObject, new Vector3(0, 0, 0), 15);
        SpringPosition.Begin(M_gb[1].gameObject, new Vector3(700, 0, 0), 15);
        M_gb[2].transform.parent.GetComponent<BoxCollider>().enabled = false;
        SpringPosition.Begin(M_gb[2].gameObject, new Vector3(700, 0, 0), 15);
    }
}
