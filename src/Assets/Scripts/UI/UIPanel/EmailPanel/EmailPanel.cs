/*
 * A pop-up mail panel that lists the player's mails on one page (m_page0) and shows a single
 * mail's text and attachment rows on another (m_page2), toggling the two so that only one is
 * active. On show it requests the mail list and builds one page0Control row per mail into the list
 * grid. The public NowReadId, NowReadContent, nowReadType and m_att fields hold the mail currently
 * being read. Read, collect-attachment and delete requests go through NetworkManager coroutines
 * whose callbacks update PlayerData and then rebuild or prune the rows of both grids. Several grid
 * children are found by the names given to them when created, so those names must stay in step.
 */
using UnityEngine;
using SerData;

public class EmailPanel : PopUIPanel {
    public GameObject page0Control;
    public GameObject page1Control;
    public GameObject page2Control;

    GameObject m_page0;
    GameObject m_page2;

    /// <summary>
    /// "-1" is the value before any mail is chosen; the read, collect and delete lookups compare it
    /// against each row's Id.
    /// </summary>
    public string NowReadId = "-1";
	/// <summary>
	/// OpenReadMail switches to the reading page only when this equals 1.
	/// </summary>
	public int nowReadType;
    public string NowReadContent;
    /// <summary>
    /// Attachment of the mail being read; InitReadMail builds its reward rows from it.
    /// </summary>
    public Attachment m_att;
    
    UIGrid m_page0Grid;
    UIGrid m_page2Grid;

    NetworkManager m_net;
    /// <summary>
    /// Resolved lazily from AppRoot on first use and cached in m_net.
    /// </summary>
    public NetworkManager Network {
        get { return m_net ?? (m_net = AppRoot.GetInstance<NetworkManager>()); }
    }
    public override void OnUIShow(object[] args) {
        base.OnUIShow(args);
        Network.GetEmailList(OnGetEmailListRes, 0, false);
    }
    /// <summary>
    /// The email red-point check runs after the main UI is restored and before the base close
    /// logic.
    /// </summary>
    protected override void OnClose() {
        ShowMainUI();

        RedPointManager redPointMgr = AppRoot.GetInstance<RedPointManager>();
        redPointMgr.CheckEmailRed();

        base.OnClose();
    }
    internal override void Awake()
    {
        base.Awake();
        // Pages and grids are cached by hierarchy path, so renaming these children in the prefab
        // makes the finds fail.
        m_page0 = gameObject.transform.FindChild("obj/anim/page_shoujianxiang").gameObject;
        m_page2 = gameObject.transform.FindChild("obj/anim/xitong").gameObject;
        m_page0Grid = ObjectHelp.GetChildComponent<UIGrid>(m_page0, "list/Grid");
        m_page2Grid = ObjectHelp.GetChildComponent<UIGrid>(m_page2, "list/Grid");
    }
    /// <summary>
    /// Each mail becomes one instantiated row parented to the list grid with unit scale and zero
    /// position; the grid is laid out once, after all rows exist.
    /// </summary>
    void OnGetEmailListRes(EmailRes obj) {
        foreach (Mail email in obj.mails)
        {
            GameObject go = GameObject.Instantiate(page0Control) as GameObject;
            go.transform.parent = m_page0Grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // Rows are named by send time; lookups elsewhere use the EmailPageOneUi Id, not this
            // name.
            go.name = email.send_time.ToString();

            EmailPageOneUi ep = go.GetComponent<EmailPageOneUi>();
            
            Attachment a = email.attachment;
            // b tells the row whether the mail carries an attachment at all.
            bool b = a != null;
            ep.SetEmailPageOne(email.is_read, email.content, email.send_time, "7", b,email.mail_id,email.content,a);
        }
        PlayerData.AddMails(obj);
        m_page0Grid.Reposition();
    }

    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
    /// valid for the whole loop.
    /// </summary>
    public void ClearLstData(UIGrid grid) {
        for (int i = 0, count = grid.transform.childCount; i < count; i++) {
            Transform a = grid.transform.GetChild(i);
            GameObject.Destroy(a.gameObject);
        }
    }

    /// <summary>
    /// Copies the state of the master "select all" checkbox onto every row's btn_gou checkbox.
    /// </summary>
    public void TottleAllMails() {
        UICheckbox c = ObjectHelp.GetChildComponent<UICheckbox>(m_page0, "Spr/btn_clearGou");
        bool isChoose = c.isChecked;
        for (int i = 0, count = m_page0Grid.transform.childCount; i < count; i++) {
            ObjectHelp.GetChildComponent<UICheckbox>(m_page0Grid.transform.GetChild(i), "btn_gou").isChecked = isChoose;
        }
    }


    public void OpenReadMail() {
        if (nowReadType == 1) {
            m_page0.SetActive(false);
            m_page2.SetActive(true);
            IsOPenAnother();
        }
    }

    /// <summary>
    /// Finds the row whose Id equals NowReadId. Setting i to count ends the loop after that row. A
    /// mail already read (isRead == 1) switches pages at once; otherwise a read request is sent and
    /// OnGetReadMailRes does the switch.
    /// </summary>
    public void CheckReadMail() {
        for (int i = 0, count = m_page0Grid.transform.childCount; i < count; i++) {
            EmailPageOneUi ep = m_page0Grid.transform.GetChild(i).GetComponent<EmailPageOneUi>();
            if (ep.Id == NowReadId) {
                i = count;//跳出for循环
                if (ep.isRead == 1) {

                    m_page2.SetActive(true);

                    m_page0.SetActive(false);

                    IsOPenAnother();
                }else {
                    StartCoroutine(Network.GetReadMail(OnGetReadMailRes, NowReadId));
                }
            }
        }
    }
    /// <summary>
    /// Runs one second after IsOPenAnother, through Invoke. The content label is always set; gold,
    /// wine and gold_b2 rows are added only when isChangeReadMail is true, while item rows are
    /// added whenever items is non-null.
    /// </summary>
    void InitReadMail() {
        ObjectHelp.GetChildComponent<UILabel>(m_page2Grid.transform, "lab_neirong").text = NowReadContent;
        if (m_att != null) {
            if (isChangeReadMail) {
                if (m_att.gold != null) {
                    GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                    one.transform.parent = m_page2Grid.transform;
                    one.transform.localScale = Vector3.one;
                    m_page2Grid.Reposition();
                    // Label text is a fixed prefix, the amount and a fixed suffix; the row name
                    // "gold" is what later lookups search for.
                    ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得金币"+m_att.gold.ToString()+"个";
                    one.name = "gold";
                }

                if (m_att.wine != null) {
                    GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                    one.transform.parent = m_page2Grid.transform;
                    one.transform.localScale = Vector3.one;
                    m_page2Grid.Reposition();
                    ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得酒" + m_att.wine.ToString() + "个";
                    one.name = "wine";
                }
                if (m_att.gold_b2 != null) {
                    GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                    one.transform.parent = m_page2Grid.transform;
                    one.transform.localScale = Vector3.one;
                    m_page2Grid.Reposition();
                    ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得元宝" + m_att.gold_b2.ToString() + "个";
                    one.name = "gold_b2";
                }
            }
            if (m_att.items != null) {
                // i holds the item count and j walks the items; an empty list adds no rows.
                for (int i = m_att.items.Count, j = 0; j < i; j++) {
                    GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                    one.transform.parent = m_page2Grid.transform;
                    one.transform.localScale = Vector3.one;
                    m_page2Grid.Reposition();
                    // The row is named by item_id so a collect response can be matched back to it.
                    one.name = m_att.items[j].item_id;

                    PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(m_att.items[j].item_id);
                    // When no config exists for the id, the row keeps the prefab's default label
                    // and icon.
                    if (config != null)
                    {
                        ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = config.Name + "*" + m_att.items[j].count + "个";
                        ObjectHelp.GetChildComponent<UISprite>(one, "spr_icon").spriteName = config.Icon;
                    }
                }
            }
        }
    }

    //打开一个时，关闭另一个
    void IsOPenAnother() {
        // Destroys children from the last one down to index 1, so the child at index 0 survives.
        // InitReadMail is then called by its name as a string after one second, so renaming that
        // method breaks the call silently.
        int count = m_page2Grid.transform.childCount;
        for (int i = count - 1; i > 0; i--)
        {
            Transform one = m_page2Grid.transform.GetChild(i);
            GameObject.Destroy(one.gameObject);
        }
        Invoke("InitReadMail", 1);

    }

    /// <summary>
    /// State 0 means success. OpenReadMail still checks nowReadType; afterwards the first row
    /// matching NowReadId is marked read, and the method returns right away.
    /// </summary>
    void OnGetReadMailRes(GameResponseBase obj) {
        if (obj.state == 0) {
            OpenReadMail();
            for (int i = 0, count = m_page0Grid.transform.childCount; i < count; i++) {
                EmailPageOneUi ep = m_page0Grid.transform.GetChild(i).GetComponent<EmailPageOneUi>();
                if (ep.Id == NowReadId) {
                    ep.SetIsRead();
                    return;
                }
            }
            
        }
    }
    #region 一键收取附件
    public void CollectMailsWp() {
        StartCoroutine(Network.CollectAllWp(OnGetCollectWpRes, NowReadId));
    }
    void OnGetCollectWpRes(CollectWpRes obj) {
        // The collected amounts are negated before being handed to PlayerData.Cost.
        PlayerCost cost = new PlayerCost() {
            Gold = -obj.gold,
            Food = -obj.food,
            Ingot = -obj.gold_bond2
        };
        PlayerData.Cost(cost);
        // Currency rows are looked up by child name; a name that is not found gives null and is
        // skipped.
        Transform goldTran = m_page2Grid.transform.FindChild("gold");
        Transform wineTran = m_page2Grid.transform.FindChild("food");
        Transform gold_b2 = m_page2Grid.transform.FindChild("gold_bond2");
        if (goldTran != null) {
            GameObject.Destroy(goldTran.gameObject);
        }
        if (wineTran != null) {
            GameObject.Destroy(wineTran.gameObject);
        }
        if (gold_b2 != null) {
            GameObject.Destroy(gold_b2.gameObject);
        }
        int allPropNum = m_page2Grid.transform.childCount;
        int getPropNum = obj.items != null ? obj.items.Count : 0;
        // Walks the children backwards and destroys each one whose name equals any returned
        // item_id; break stops comparing once a child has matched. With no returned items,
        // getPropNum is 0 and nothing is removed.
        for (int j = allPropNum - 1; j >= 0; j--) {
            for (int i = 0; i < getPropNum; i++) {
                if (m_page2Grid.transform.GetChild(j).name == obj.items[i].item_id)
                {
                    GameObject.Destroy(m_page2Grid.transform.GetChild(j).gameObject);
                    break;
                }
            }
                
        }
        if (obj.items != null) {
            foreach (var c in obj.items)
            {
                PlayerData.AddProp(c);
            }
        }


        // Asks the grid to lay itself out again on its next update instead of at once.
        m_page2Grid.repositionNow = true;
        Invoke("test", 0.1f);
    }
    #endregion


    #region 一键删除邮件
    /// <summary>
    /// b becomes true if any row is checked, and hasWp becomes true once a checked row shows an
    /// active btn_wp, which also ends the scan. Example: rows [checked without attachment,
    /// unchecked, checked with attachment] give b = true and hasWp = true. The confirmation panel
    /// opens only if b is true, and lab_des2 is shown only when hasWp is true.
    /// </summary>
    public void OnClickClearMailsBtn() {
        bool b = false;
        bool hasWp = false;
        for (int i = 0, count = m_page0Grid.transform.childCount; i < count; i++) {
            UICheckbox a = ObjectHelp.GetChildComponent<UICheckbox>(m_page0Grid.transform.GetChild(i), "btn_gou");
            if (a.isChecked) {
                b = true;
                if (a.transform.parent.FindChild("btn_wp").gameObject.activeSelf) {
                    hasWp = true;
                    break;
                }
            }
        }
        if (b) {
            ShowDel.SetActive(true);

            Transform aa = ShowDel.transform.FindChild("obj/lab_des2");
            aa.gameObject.SetActive(hasWp);
        }
    }

    void BrtClose() {
        ShowDel.SetActive(false);
    }

    /// <summary>
    /// Joins the Ids of checked rows with commas in grid order; checked rows with Ids 12 and 15
    /// give "12,15". If nothing is checked, isFirst stays true and no request is sent.
    /// </summary>
    void BrtDel() {
        string ms = string.Empty;
        bool isFirst = true;
        for (int i = 0, count = m_page0Grid.transform.childCount; i < count; i++) {
            UICheckbox a = ObjectHelp.GetChildComponent<UICheckbox>(m_page0Grid.transform.GetChild(i), "btn_gou");
            if (a.isChecked) {
                if (isFirst) {
                    isFirst = false;
                    ms += m_page0Grid.transform.GetChild(i).GetComponent<EmailPageOneUi>().Id;
                }else {
                    ms =ms+","+m_page0Grid.transform.GetChild(i).GetComponent<EmailPageOneUi>().Id;
                }
            }
        }
        if (!isFirst) {
            StartCoroutine(Network.DeleteMails(OnGetDeleteMailsRes,ms));
        }
    }

    /// <summary>
    /// On success the master checkbox is cleared, then the rows are walked backwards. Each checked
    /// row is removed from PlayerData, hidden at once (Destroy only takes effect at the end of the
    /// frame) and destroyed.
    /// </summary>
    void OnGetDeleteMailsRes(GameResponseBase obj) {
        if (obj.state == 0) {
            UICheckbox c = ObjectHelp.GetChildComponent<UICheckbox>(m_page0, "Spr/btn_clearGou");
            c.isChecked = false; 
            int count = m_page0Grid.transform.childCount;
            for (int i = count - 1; i >= 0; i--) {
                UICheckbox a = ObjectHelp.GetChildComponent<UICheckbox>(m_page0Grid.transform.GetChild(i), "btn_gou");
                if (a.isChecked) {
                    
                    Transform t = m_page0Grid.transform.GetChild(i);
                    string email_Id = t.GetComponent<EmailPageOneUi>().Id;
                    PlayerData.RemoveMail(email_Id);
                    t.gameObject.SetActive(false);
                    Destroy(t.gameObject);
                }
            }

			ShowDel.SetActive(false);
            Grid.Reposition();
        }
    }
    /// <summary>
    /// Unchecking any single row clears the master "select all" checkbox, so it never shows checked
    /// while a row is unchecked.
    /// </summary>
    public void ClickClearMailBtn(bool isChoose) {
        if (!isChoose)
        {
            UICheckbox c = ObjectHelp.GetChildComponent<UICheckbox>(m_page0, "Spr/btn_clearGou");
            c.isChecked = false;
        }
    }
    #endregion

    #region 打开邮件


    /// <summary>
    /// Sends a read request for NowReadId; on success the reading page is filled and PlayerData
    /// marks the mail as read.
    /// </summary>
    public void DakaiMail() {
        StartCoroutine(Network.GetReadMail(OndakaiMailRes, NowReadId));
    }
    void OndakaiMailRes(GameResponseBase obj) {
        if (obj.state == 0) {
            InitMail();
            PlayerData.SetEmailIsRead(NowReadId);
        }
    }
    /// <summary>
    /// Scans the list backwards with no break, so every row whose Id matches is handled. The row is
    /// stored in nowEp and nowReadEmail for UpdateMailAtt. Presence checks use the row's own
    /// attachment, one row is added for each currency and item, and the view then switches to the
    /// reading page.
    /// </summary>
    void InitMail() {
        ObjectHelp.GetChildComponent<UILabel>(m_page2Grid.transform, "lab_neirong").text = NowReadContent;
        int gridCount = m_page0Grid.transform.childCount;
        for (int j = gridCount-1; j>=0; j--) {
            EmailPageOneUi ep = m_page0Grid.transform.GetChild(j).GetComponent<EmailPageOneUi>();
            if (ep.Id == NowReadId) {
                nowEp = ep;
                ep.SetIsRead();
                nowReadEmail = m_page0Grid.transform.GetChild(j).transform;
                if (ep.m_att != null) {
                    if (ep.m_att.gold != null) {
                        GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                        one.transform.parent = m_page2Grid.transform;
                        one.transform.localScale = Vector3.one;
                        one.transform.localPosition = Vector3.zero;
                        m_page2Grid.Reposition();
                        ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得金币" + m_att.gold.ToString() + "个";
                        // Currency rows get fixed icon sprite names, while item rows take their
                        // icon from PropConfigItem.
                        ObjectHelp.GetChildComponent<UISprite>(one, "spr_icon").spriteName = "5500003";
                        one.name = "gold";
                    }

                    if (ep.m_att.wine != null) {
                        GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                        one.transform.parent = m_page2Grid.transform;
                        one.transform.localScale = Vector3.one;
                        one.transform.localPosition = Vector3.zero;
                        m_page2Grid.Reposition();
                        ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得酒" + m_att.wine.ToString() + "个";
                        ObjectHelp.GetChildComponent<UISprite>(one, "spr_icon").spriteName = "5500002";
                        one.name = "wine";
                    }
                    if (ep.m_att.gold_b2 != null) {
                        GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                        one.transform.parent = m_page2Grid.transform;
                        one.transform.localScale = Vector3.one;
                        one.transform.localPosition = Vector3.zero;
                        m_page2Grid.Reposition();
                        ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = "获得元宝" + m_att.gold_b2.ToString() + "个";
                        ObjectHelp.GetChildComponent<UISprite>(one, "spr_icon").spriteName = "5500001";
                        one.name = "gold_b2";
                    }
                    if (ep.m_att.items != null) {
                        for (int i = ep.m_att.items.Count, m = 0; m < i; m++) {
                            GameObject one = GameObject.Instantiate(page2Control) as GameObject;
                            one.transform.parent = m_page2Grid.transform;
                            one.transform.localScale = Vector3.one;
                            // Item rows are placed at z = -1, where currency rows use zero.
                            one.transform.localPosition = new Vector3(0,0,-1);
                            m_page2Grid.Reposition();
                            one.name = m_att.items[m].item_id;

                            PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>(m_att.items[m].item_id);
                            if (config != null)
                            {
                                ObjectHelp.GetChildComponent<UILabel>(one, "lab_name").text = config.Name + "*" + m_att.items[m].count + "个";
                                ObjectHelp.GetChildComponent<UISprite>(one, "spr_icon").spriteName = config.Icon;
                            }
                        }
                    }
                }
            }
        }
        PgOneTOpgTwo();
    }

    /// <summary>
    /// Shows the reading page and lays out its grid at once.
    /// </summary>
    void PgOneTOpgTwo() {
        m_page0.SetActive(false);
        m_page2.SetActive(true);
        m_page2Grid.Reposition();
    }
    void PgTwoTOpgOne() {
        m_page0.SetActive(true);
        m_page2.SetActive(false);
    }
    public void ShouquWp() {
        StartCoroutine(Network.CollectAllWp(OnshouquwpRes, NowReadId));
    }
    /// <summary>
    /// Applies the negated currency amounts, clears the attachment rows, adds each returned item,
    /// prunes the cached attachment and returns to the list. The response is then recorded in
    /// PlayerData against NowReadId.
    /// </summary>
    void OnshouquwpRes(CollectWpRes obj) {
        PlayerCost cost = new PlayerCost() {
            Gold = -obj.gold,
            Food = -obj.food,
            Ingot = -obj.gold_bond
        };
        PlayerData.Cost(cost);
        ClearGridTwo();
        if (obj.items != null) {
            foreach (var c in obj.items)
            {
                PlayerData.AddProp(c);
            }
        }



        UpdateMailAtt(obj);
        
        PgTwoTOpgOne();
		PlayerData.SetEmailAttachment (NowReadId, obj);
    }
    public EmailPageOneUi nowEp;
    public Transform nowReadEmail;
    /// <summary>
    /// Clears the row's currency fields and removes every item that the response returned. btn_wp
    /// and the red point are hidden when no items remain, or when the row has no item list or no
    /// attachment. Example: items [A, B] with response [A] leave [B], and the button stays visible.
    /// When the response has no item list, nothing is hidden.
    /// </summary>
    void UpdateMailAtt(CollectWpRes obj) {
        if (nowEp != null) {
            if (nowEp.m_att != null) {
                nowEp.m_att.gold = null;
                nowEp.m_att.wine = null;
                nowEp.m_att.gold_b2 = null;
                if (nowEp.m_att.items != null) {
                    int nowI = nowEp.m_att.items.Count;
                    if (obj.items != null) {
                        int objI = obj.items.Count;

                        // Iterating backwards lets RemoveAt(i) go ahead without shifting items
                        // that have not been visited yet.
                        for (int i = nowI - 1; i >= 0; i--)
                        {
                            for (int j = objI - 1; j >= 0; j--) {
                                if (nowEp.m_att.items[i].item_id == obj.items[j].item_id) {
                                    nowEp.m_att.items.RemoveAt(i);
                                    break;
                                }
                            }
                        }


                        if (nowEp.m_att.items.Count == 0) {
                            nowReadEmail.FindChild("btn_wp").gameObject.SetActive(false);
                            nowReadEmail.GetComponent<EmailPageOneUi>().Spr_redPoint.enabled = false;
                        }
                    }
                }else {
                    nowReadEmail.FindChild("btn_wp").gameObject.SetActive(false);
                    nowReadEmail.GetComponent<EmailPageOneUi>().Spr_redPoint.enabled = false;
                }
            }else {
                nowReadEmail.FindChild("btn_wp").gameObject.SetActive(false);
                nowReadEmail.GetComponent<EmailPageOneUi>().Spr_redPoint.enabled = false;
            }
        }else if (nowReadEmail != null) {
            nowReadEmail.FindChild("btn_wp").gameObject.SetActive(false);
            nowReadEmail.GetComponent<EmailPageOneUi>().Spr_redPoint.enabled = false;
        }
    }

    /// <summary>
    /// Destroys every child except the one named lab_neirong, which holds the mail text and is
    /// reused for the next mail.
    /// </summary>
    void ClearGridTwo() {//清理m_page2Grid附属的物品
        Transform t = m_page2Grid.transform;
        int childCount = t.childCount;
        for (int i = childCount - 1; i >= 0; i--) {
            if (t.GetChild(i).name != "lab_neirong") {
                Destroy(t.GetChild(i).gameObject);
                m_page2Grid.repositionNow = true;
            }
        }
    }

    public void CloseGridTwo() {
        ClearGridTwo();
        PgTwoTOpgOne();
    }
    #endregion


    /// <summary>
    /// Delete confirmation panel; lab_des2 under it warns when the selection includes mails with
    /// attachments.
    /// </summary>
    public GameObject ShowDel;
    public UIGrid Grid;
    /// <summary>
    /// Gates the gold, wine and gold_b2 rows in InitReadMail.
    /// </summary>
    public bool isChangeReadMail = false;
}
