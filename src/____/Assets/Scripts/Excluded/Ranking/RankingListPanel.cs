/*
 * Runs a popup showing the ranking list and its reward tab. The rank tab fetches the list from the
 * server once, flagged by isClicked[0]. A 300-second countdown ticks once a second, and once it
 * has run out the next show clears that flag so the list is fetched again. The reply fills the
 * player's own row, marks at most one award button as claimable, and builds or reuses
 * RankControlUi rows. Clicking an award button sends a claim only when its bg sprite is "bt1", and
 * the claim reply resets the button and applies the ingot change.
 */
using UnityEngine;

public class RankingListPanel : PopUIPanel
{
    internal enum PanelType
    {
        rank,
        awards
    }
    public UILabel m_guanjiLabel;//冠军榜最低要求label
    public UISprite[] awards_btns;//领取奖励按钮
    public GameObject rankControl;
    public GameObject m_rankPanel;//排名列表
    public GameObject m_awardsPanel;//排名奖励
    public UIGrid m_rankGrid;//列表父物体
    public UIGrid m_awardsGrid;//奖励列表父物体
    public GameObject rank_za;
    private Transform m_me;
    private NetworkManager m_net;
    /// <summary>
    /// Index 0 is set when the ranking list reply arrives, and it stops ShowPanel from fetching
    /// again.
    /// </summary>
    public bool[] isClicked;
    /// <summary>
    /// Seconds left, set to 300 in Awake and decremented by daojishi.
    /// </summary>
    private int Countdown;
    private PanelType m_ftype;
    private GameObject nowAwardsBtn;
    /// <summary>
    /// Fetched from AppRoot on first access and cached in m_net.
    /// </summary>
    public NetworkManager Network
    {
        get
        {
            if (this.m_net == null)
            {
                this.m_net = AppRoot.GetInstance<NetworkManager>();
            }
            return this.m_net;
        }
    }
    internal override void Awake()
    {
        base.Awake();
        Countdown = 300;
        // The player's own row, which OnGetRankingListRes fills.
        m_me = transform.FindChild("obj/anim/Me");
    }
    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
        // After the countdown has run out, both flags are cleared and the current tab is shown
        // again, which refetches the rank list.
        if (Countdown <= 0)
        {
            isClicked[0] = false;
            isClicked[1] = false;
            ShowPanel(m_ftype);
        }
        // The IsInvoking check keeps repeated shows from starting a second timer; daojishi cancels
        // itself once the count reaches 0.
        if (!IsInvoking("daojishi"))
        {
            InvokeRepeating("daojishi", 0, 1);
        }
    }
    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
    private void daojishi()
    {
        if (Countdown <= 0)
        {
            CancelInvoke("daojishi");
        }
        else
        {
            Countdown--;
        }
    }
    internal void OnOperationSelect(UICheckbox sender)
    {
        // Only a box becoming checked acts. "btn_1" picks the rank tab and "btn_2" the awards tab,
        // and any other name reshows the previous tab.
        if (sender.isChecked)
        {
            switch (sender.name)
            {
                case "btn_1":
                    m_ftype = PanelType.rank;
                    break;
                case "btn_2":
                    m_ftype = PanelType.awards;
                    break;
            }
            ShowPanel(m_ftype);
        }

    }
    private void ShowPanel(PanelType type)
    {
        switch (type)
        {
            case PanelType.rank:
                m_rankPanel.SetActive(true);
                rank_za.SetActive(true);
                m_awardsPanel.SetActive(false);
                if (isClicked[0]==false)
                {
                    
                    StartCoroutine(Network.GetRankingList(OnGetRankingListRes));
                    
                }
                break;
            case PanelType.awards:
                m_rankPanel.SetActive(false);
                rank_za.SetActive(false);
                m_awardsPanel.SetActive(true);
                break;

        }
    }
    private void OnGetRankingListRes(RankingListRes obj)
    {
        isClicked[0] = true;
        Debug.Log("ok");
        // A myRank of -1 shows the not-ranked text; any rank of 0 or less also hides the tier
        // sprite below.
        ObjectHelp.GetChildComponent<UILabel>(m_me, "me/Lab/lab_paiming").text = obj.myRank == -1 ? "没上榜" : obj.myRank.ToString();
        ObjectHelp.GetChildComponent<UILabel>(m_me, "me/Lab/lab_name").text = PlayerData.Name;
        ObjectHelp.GetChildComponent<UILabel>(m_me, "me/Lab/lab_level").text = PlayerData.Lv.ToString();
        ObjectHelp.GetChildComponent<UILabel>(m_me, "me/Lab/lab_rongyu").text = PlayerData.Honor.ToString();
        if (obj.myRank <= 0)
        {
            UISprite jibie = ObjectHelp.GetChildComponent<UISprite>(m_me, "me/Spr/spr_jibie");
            jibie.enabled = false;
        }
        else
        {
            UISprite jibie = ObjectHelp.GetChildComponent<UISprite>(m_me, "me/Spr/spr_jibie");
            jibie.enabled = true;
            jibie.spriteName = getSpr_jibieNmae(obj.myRank);
        }
        /*判断条件*/
        if (obj.myRank > 0 && obj.myRank <= 3)
        {
            m_guanjiLabel.text = "10000";
        }
        else
        {
            m_guanjiLabel.text = "5000";
        }
        /*奖励标签更新*/
        int n = 0;
        // n picks the award button to enable, using the tier cut points in reverse, so rank 120
        // gives 3. Unranked or awardTag true gives 10000, which matches no index, so all five
        // buttons get "bt2".
        if (obj.myRank <= 0 || obj.awardTag == true)
            n = 10000;
        else if (obj.myRank < 50)
            n = 4;
        else if (obj.myRank < 500)
            n = 3;
        else if (obj.myRank < 2500)
            n = 2;
        else if (obj.myRank < 5000)
            n = 1;
        else
            n = 0;
        for (int i = 0; i < 5; i++)
        {
            if (i == n)
            {
                awards_btns[i].spriteName = "bt1";
            }
            else
            {
                awards_btns[i].spriteName = "bt2";
            }
        }

        //ranklist列表
        if (obj.rank != null)
        {
            // On the first fill, rows are created in order and each takes its rank from the child
            // count after parenting, so the first row gets 1. realrank must have at least as many
            // entries as rank.
            if (m_rankGrid.transform.childCount == 0)
            {
                for (int i = 0, length = obj.rank.Count; i < length; i++)
                {
                    GameObject contrlobj = Instantiate(rankControl) as GameObject;
                    contrlobj.transform.parent = m_rankGrid.transform;
                    contrlobj.transform.localScale = Vector3.one;
                    m_rankGrid.Reposition();
                    RankControlUi singleControl = contrlobj.GetComponent<RankControlUi>();
                    singleControl.SetRankInfo(obj.realrank[i].rongyu, obj.realrank[i].uid, obj.realrank[i].name, 
                                              obj.realrank[i].level, obj.realrank[i].paiming_fresh ,
                                              m_rankGrid.transform.childCount);
                    
                }
            }
            else
            {
                // Later fills reuse rows by position, add rows when the list has grown, hide
                // surplus rows, and reposition once at the end.
                for (int i = 0, length = obj.rank.Count; i < length; i++)
                {
                    Transform row;
                    if (i < m_rankGrid.transform.childCount)
                    {
                        row = m_rankGrid.transform.GetChild(i);
                    }
                    else
                    {
                        GameObject contrlobj = Instantiate(rankControl) as GameObject;
                        contrlobj.transform.parent = m_rankGrid.transform;
                        contrlobj.transform.localScale = Vector3.one;
                        row = contrlobj.transform;
                    }
                    row.gameObject.SetActive(true);
                    RankControlUi singleControl = row.GetComponent<RankControlUi>();
                    singleControl.SetRankInfo(obj.realrank[i].rongyu, obj.realrank[i].uid, obj.realrank[i].name, obj.realrank[i].level, obj.realrank[i].paiming_fresh ,i+1);

                }
                for (int i = obj.rank.Count; i < m_rankGrid.transform.childCount; i++)
                {
                    m_rankGrid.transform.GetChild(i).gameObject.SetActive(false);
                }
                m_rankGrid.Reposition();

            }

        }
        else
        {
            Debug.Log("kong");
        }
    }

    private string getSpr_jibieNmae(int m_paiming)
    {
        if (m_paiming < 50)
            return "jb1";
        else if (m_paiming < 500)
            return "jb2";
        else if (m_paiming < 2500)
            return "jb3";
        else if (m_paiming < 5000)
            return "jb4";
        else
            return "jb5";
    }
    //领取奖励按钮
    public void OnAwardsBtnClick(GameObject sender)
    {
        Debug.Log(sender.name);
        // Only a button whose bg child sprite is "bt1" sends the claim; the sender is kept for the
        // reply.
        if (ObjectHelp.GetChildComponent<UISprite>(sender, "bg").spriteName == "bt1")
        {
            nowAwardsBtn = sender;
            StartCoroutine(Network.GetRankingAwards(OnGetRankingAwardsRes));
        }
    }
    private void OnGetRankingAwardsRes(RankingAwardsRes obj)
    {
        // Setting "bt2" makes a second click on this button do nothing; the cost passes the
        // negated goldBond2 as ingots.
        ObjectHelp.GetChildComponent<UISprite>(nowAwardsBtn, "bg").spriteName = "bt2";
        PlayerCost cost = new PlayerCost();
        cost.Gold = 0;
        cost.Food = 0;
        cost.Ingot = -obj.goldBond2;
        PlayerData.Cost(cost);
    }
}
