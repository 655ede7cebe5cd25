/*
 * Full-screen panel with gold and ingot counts, a random tip and a server list of heroes, each
 * with a countdown. Start waits for the game to be ready, then requests ZP data and the drink
 * list. The list response stores the data and its arrival time, which Update uses to tick the
 * selected hero's remaining time. Next and previous step the selection and reload the 3D avatar.
 * The drink button sends the selected hero's id and hands a successful result to BarManager. The
 * two ZP buttons set IsGoldMod before requesting a refresh price.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarUIPanel : PopUIPanel {

    GameObject m_herogo;
    Transform m_avatar;

    public UILabel GoldLab;
    public UILabel LiwuLab;

    public UILabel HeroName;
    public UILabel LeaveTime;

    public GameObject beforeBtn;
    public GameObject nextBtn;
    public GameObject textLab;

    public float defTime;
    /// <summary>
    /// Null until the drink-list response arrives; Update, the drink button and hero stepping all
    /// read it.
    /// </summary>
    private SerData.WineQualificationsList wineData;
    /// <summary>
    /// Index into wineData.list; starts at 0 and is kept within the list by NextHero and
    /// BeforeHero.
    /// </summary>
    private int selectHero;
    private string[] tips;
    private UILabel lab_tip;


    public override bool FullScreen
    {

        get
        {
            return true;
        }
    }
    internal override void Awake()
    {
        base.Awake();
        m_avatar = transform.Find("RootRight/right/avatar/hero");
        lab_tip = ObjectHelp.GetChildComponent<UILabel>(transform, "Left/Lab/lab_tip");
        tips = new string[]
        {
            "欢迎来到酒馆,这里可以拼酒、转盘",
            "酒鬼们来喝酒啦,客官今日还是照旧吗? ",
            "大爷好久不来可想死我了?快给客官三斤 女儿红!!!"
        };
    }

    public override void OnUIShow(object[] args)
    {
        // Random.Range with floats can return its maximum, so the -0.01 keeps the truncated index
        // below tips.Length. With 3 tips the value stays below 2.99, giving index 0, 1 or 2.
        int index = (int)Random.Range(0f, tips.Length - 0.01f);
        lab_tip.text = tips[index];
        base.OnUIShow(args);
    }

    IEnumerator Start()
    {
        // Waits one frame per loop until GameManager reports ready, before player data and
        // services are read.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        TableManager instan = AppRoot.GetInstance<TableManager>();
        instan.GetZPData();
        GoldLab.text = PlayerData.RoleData.gold.ToString();
        LiwuLab.text = PlayerData.Ingot.ToString();
        StartCoroutine(AppRoot.GetInstance<NetworkManager>().GetDrinkLst(OnDrinkLstRes));
    }

    void OnDrinkLstRes(SerData.WineQualificationsList obj)
    {
        wineData = obj;
        // Marks when the list arrived; Update subtracts the seconds elapsed since then from each
        // entry's time.
        defTime = Time.time;
    }

    void Update()
    {
        if (wineData != null && wineData.list != null)
        {
            // With a time of 600 and 15.7 s since arrival this gives 600 - 15 = 585; the value
            // keeps falling below zero and is still passed to GetTime.
            int leaveTime = wineData.list[selectHero].time - (int)(Time.time - defTime);
            TableManager instan = AppRoot.GetInstance<TableManager>();
            LeaveTime.text = instan.GetTime(leaveTime);
        }
    }

    /// <summary>
    /// Removes any previous avatar before loading, so only one model is kept.
    /// </summary>
    public IEnumerator ShowAvatar(string mname)
    {
        if (m_herogo != null && m_herogo.transform != null)
            GameObject.Destroy(m_herogo);

        Loader res = new Loader(mname, EmResType.Hero, 9999.0f);
        yield return StartCoroutine(res.Load());
        GameObject modelres = res.GetContent() as GameObject;

        m_herogo = GameObject.Instantiate(modelres) as GameObject;
        // The model is parented under the avatar anchor with zero offset, unit scale and no
        // rotation, and every child is then moved onto the anchor's layer.
        m_herogo.transform.parent = m_avatar;
        m_herogo.transform.localPosition = Vector3.zero;
        m_herogo.transform.localScale = Vector3.one;
        m_herogo.transform.localEulerAngles = new Vector3(0, 0, 0);
        
        Transform[] trans = m_herogo.GetComponentsInChildren<Transform>();

        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = m_avatar.gameObject.layer;
        }

        m_herogo.animation.Play("idle11");
    }

    /// <summary>
    /// Restores the main UI and destroys the avatar model created by ShowAvatar.
    /// </summary>
    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
        if (m_herogo != null && m_herogo.transform != null)
            GameObject.Destroy(m_herogo);
    }
    void OnZPBtnClickJB()
    {
        TableManager instan = AppRoot.GetInstance<TableManager>();
        instan.IsGoldMod = true;
        instan.GetRefreshPriceZp(5, true);
    }

    void OnZPBtnClickYB()
    {
        TableManager instan = AppRoot.GetInstance<TableManager>();
        instan.IsGoldMod = false;
        instan.GetRefreshPriceZp(6, true);
    }
    void OnDrinkClick()
    {
        NetworkManager nt = AppRoot.GetInstance<NetworkManager>();
        // Sends the selected entry's general_id as text, so wineData must be loaded before this
        // button is used.
        string hiddenid = wineData.list[selectHero].general_id.ToString();
        StartCoroutine(nt.StartWine(hiddenid, 1, OnRecruitRedRes));
    }

    void OnRecruitRedRes(SerData.WineRes obj)
    {
        // Only state 0 is handled; the wine result is stored on BarManager before it builds its
        // view.
        if (obj.state == 0)
        {
            //显示酒
            BarManager instan = AppRoot.GetInstance<BarManager>();
            instan.winRes = obj.wineState;
            instan.CreateBar();
        }
    }

    void NextHero()
    {
        // Stops at the last entry instead of wrapping; BeforeHero likewise stops at index 0.
        if (selectHero + 1 < wineData.list.Count)
        {
            selectHero++;
            ModelConfigItem hero = ConfigManager.GetConfig<ModelConfigItem>(wineData.list[selectHero].general_id);
            StartCoroutine(ShowAvatar(hero.DefaultModel));
            HeroName.text = hero.Name;
        }
    }
    void BeforeHero()
    {
        if (selectHero - 1 >= 0)
        {
            selectHero--;
            ModelConfigItem hero = ConfigManager.GetConfig<ModelConfigItem>(wineData.list[selectHero].general_id);
            StartCoroutine(ShowAvatar(hero.DefaultModel));
            HeroName.text = hero.Name;
        }
    }

	public void OnheroPinjiuClick()
	{
		GameUIManager.Show( EmMainUIBtnFuncType.ShueishaUI );
	}
}
