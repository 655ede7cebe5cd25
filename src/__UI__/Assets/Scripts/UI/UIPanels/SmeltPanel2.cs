/*
 * Lets the player pick bag items as smelting material to raise a hero's weapon experience. Show
 * builds a per-level experience table, loads the weapon image and name, and fills a 16-slot item
 * grid; if bag data is not loaded yet, it waits for it in a coroutine. OnClickAdd and OnCkickMinus
 * change per-item counts in Dict_temp and the pending experience in Temp_Exp, and preview the
 * result on the bar and labels. OnClickSmelt sends the selection to the server.
 * OnHeroWeaponUpgradeRes applies the returned hero, removes the consumed items, rebuilds the grid
 * and clears the preview. Closing returns to the hero view.
 */
using System.Collections;
using System.Collections.Generic;
using SerData;
using UnityEngine;
using GameData;

public class SmeltPanel2 : PopUIPanel

{
    /// <summary>
    /// Duration in seconds of each experience-bar animation; the coroutines stop once elapsed time
    /// reaches it.
    /// </summary>
    private const float Totle = 0.5f;
    public GameObject M_texiao;

    public UILabel Lab_wuqiName;

    public UILabel Lab_exp1;
    public UILabel Lab_exp2;

    public UISprite Spr_exp;
    public UILabel Lab_num;

    public SmeltItem[] M_smeltItems;


    public UITexture Spr_wuqi;

    public UILabel Lab_canUpLV;

    private NetworkManager m_net;
    /// <summary>
    /// Experience needed to finish each weapon level, indexed by level (0..60), filled in Show.
    /// </summary>
    private List<int> List_jingyan;
    private GameData.RedHeroData m_date;
    /// <summary>
    /// Flips on every wuqiDonghua call so the weapon image alternates between two heights.
    /// </summary>
    private bool bool_up;

    /// <summary>
    /// Bag index to chosen count for the current selection; OnClickAdd limits it to 6 keys,
    /// OnClickSmelt sends it, and a successful smelt clears it.
    /// </summary>
    public Dictionary<int, int> Dict_temp ;
    /// <summary>
    /// Equipment and Normal props from the bag, in bag order; ShuaxinItems pages through this list.
    /// </summary>
    private List<GameData.BagPropData> m_bagpropdataList ;
    /// <summary>
    /// Current page, 1-based; m_page2 is the page count, never below 1 once computed.
    /// </summary>
    private int m_page1;
    private int m_page2;
    /// <summary>
    /// Experience the selected materials would add, not yet applied on the server; ShuaxinInfo
    /// resets it to 0.
    /// </summary>
    private int Temp_Exp;

    public RedHeroData Data
    {
        private set { m_date = value;
            Debug.Log("setData");
        }
        get { return m_date; }
    }

    /// <summary>
    /// Called every 1.5 s by InvokeRepeating, and each tween also lasts 1.5 s, so the image bobs
    /// continuously between y=30 and y=-10.
    /// </summary>
    public void wuqiDonghua()
    {
        if (bool_up)
        {
            TweenPosition.Begin(Spr_wuqi.gameObject, 1.5f,new Vector3(216,30,-5));
        }
        else
        {
            TweenPosition.Begin(Spr_wuqi.gameObject, 1.5f, new Vector3(216, -10, -5));
        }

        bool_up = !bool_up;
    }

    public void Show(GameData.RedHeroData rhd)
    {
        // Requirement is 3i²+30i+96, for example level 0 → 96, level 1 → 129, level 10 → 696.
        List_jingyan=new List<int>();
        int num = 0;
        for (int i = 0; i < 61; i++)
        {
            num = (int)(3 * Mathf.Pow(i, 2) + 30 * i + 96);
            List_jingyan.Add(num);
        }
        
        this.Data = rhd;
        // The weapon image is looked up under WeaponImage by the hero's GeneralID.
        Object obj = Resources.Load("WeaponImage/" + Data.BattleData.GeneralID);
        Spr_wuqi.mainTexture = (Texture2D)obj;
        Spr_wuqi.MakePixelPerfect();
        // If bag props are not fetched yet, the grid fills later through InitData while the labels
        // below are set at once.
        if(PlayerData.GetBagProps()==null)
        {
            StartCoroutine(InitData());
        }
        else
        {
            InitItems();
        }

        ModelConfigItem t = ConfigManager.GetConfig<ModelConfigItem>(Data.BattleData.GeneralID);
        Lab_wuqiName.text = t.HeName;
        ShuaxinInfo();
        InvokeRepeating("wuqiDonghua", 1, 1.5f);
    }

    /// <summary>
    /// Shows the server-side experience against the current level's requirement; for example 48 exp
    /// at level 0 gives a fill of 48/96 = 0.5. The fill is computed by parsing the two label texts
    /// back. Also clears the level-up preview and Temp_Exp, so it must run after any server-side
    /// change.
    /// </summary>
    void ShuaxinInfo()
    {
        int num = (int) (3*Mathf.Pow(Data.BattleData.WeaponLevel,2)+30*Data.BattleData.WeaponLevel+96);
        Lab_exp1.text = Data.BattleData.WeaponExp.ToString();
        Lab_exp2.text = num.ToString();
        Spr_exp.fillAmount = float.Parse(Lab_exp1.text)/float.Parse(Lab_exp2.text);
        Lab_canUpLV.text = string.Empty;
        Temp_Exp = 0;
    }

    private IEnumerator InitData()
    {
        // Polls once per frame until the game is ready, then waits for the bag fetch before
        // building the grid.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetBagProps());
        InitItems();
    }
    internal override void Awake()
    {
        // The network manager is cached before the base panel initialisation runs.
        m_net = AppRoot.GetInstance<NetworkManager>();
        base.Awake();

    }
    protected override void OnClose()
    {
      
        // Closing reopens the hero view for the same hero data before the base close logic runs.
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowHeroViewUi(Data, 
            EmMainUIBtnFuncType.HeroUI, 2,0);
        base.OnClose();
    }


    /// <summary>
    /// 解析背包装备
    /// </summary>
    void InitItems(int page1=1)
    {
        // The collections are created lazily; items are appended to m_bagpropdataList, which is
        // not emptied here.
        if (Dict_temp == null)
        {
            Dict_temp = new Dictionary<int, int>();
        }
        if (m_bagpropdataList == null)
        {
            m_bagpropdataList = new List<BagPropData>();
        }
        m_page1 = 1;
        m_page2 = 0;
        foreach (GameData.BagPropData v in PlayerData.GetBagProps())
        {
            if (v.PropType == EmPropType.Equipment||v.PropType == EmPropType.Normal)
            {
                m_bagpropdataList.Add(v);
            }
        }
        // Sixteen items per page: 33 items give ceil(2.06) = 3 pages; 0 items give 0, which is
        // raised to 1 so the label reads "1/1".
        m_page2 = Mathf.CeilToInt(m_bagpropdataList.Count/16.0f);
        m_page2 = m_page2 == 0 ? 1 : m_page2;
      
        // A requested page beyond the page count falls back to m_page1.
        if (page1 <= m_page2)
        {
            ShuaxinItems(page1);
        }
        else
        {
            ShuaxinItems(m_page1);
        }
    }

    /// <summary>
    /// Item number l in the list lands in slot l-(page-1)*16 when that falls within 0..15. For
    /// example, page 2 shows items 16..31 in slots 0..15. Counts already chosen are restored from
    /// Dict_temp, so a selection survives page changes.
    /// </summary>
    void ShuaxinItems(int page)
    {
        int l = 0;
        int k1 = 0;
        // All 16 slots are reset first so that slots past the last item on a short final page show
        // empty; M_smeltItems needs at least 16 entries.
        for (int k = k1; k <= 15; k++)
        {
            M_smeltItems[k].Init();
        }

        foreach (GameData.BagPropData v in m_bagpropdataList)
        {
            if (l > (page-1)*16 - 1)
            {
                int k = l - (page-1)*16;
                if (k <= 15)
                {
                    if (Dict_temp.ContainsKey(v.Index))
                    {
                        M_smeltItems[k].Show(v, Dict_temp[v.Index]);
                    }
                    else
                    {
                        M_smeltItems[k].Show(v, 0);
                    }
                    k1 = k + 1;
                }
            }
            l++;
        }
        // The label is built from the fields m_page1 and m_page2, not from the page argument.
        Lab_num.text = m_page1 + "/" + m_page2;
    }


    public void OnClickSmelt(GameObject sender)
    {
        // With nothing selected, a message is shown and no request is sent.
        if (Dict_temp == null||Dict_temp.Count==0)
        {
            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowWord("请选择熔炼材料");
            return;
        }

        string s1 = string.Empty;
        string s2 = string.Empty;
        // Builds two parallel comma-separated lists of keys and counts in one enumeration, so
        // positions match; {5:2, 9:1} gives "5,9" and "2,1".
        foreach (KeyValuePair<int, int> kv in Dict_temp)
        {
            if (s1 == string.Empty)
            {
                s1 += kv.Key;
                s2 += kv.Value;
            }
            else
            {
                s1 += "," + kv.Key;
                s2 += "," + kv.Value;
            }
        }
        NetworkManager gui1 = AppRoot.GetInstance<NetworkManager>();
        // The server reply is handled by OnHeroWeaponUpgradeRes.
        StartCoroutine(gui1.HeroWeaponUpgrade(OnHeroWeaponUpgradeRes, Data.BattleData.GeneralID.ToString(), s1, s2));
        Debug.Log("OnClickSmelt");
    }

    void OnHeroWeaponUpgradeRes(HeroRes obj)
    {
        // Turning the effect off and on restarts it even if it is still active from an earlier
        // smelt.
        M_texiao.SetActive(false);
        M_texiao.SetActive(true);

        TaskManager gui1 = AppRoot.GetInstance<TaskManager>();
        // The task counter is incremented only while isequipSmelt is false.
        if (gui1.isequipSmelt == false)
        {
            gui1.m_equipSmeltCount++;
        }
        if (obj.general != null)
        {
            // The hero's battle data is replaced only when the reply carries a general.
            PlayerData.ChangeHero(Data, new RedHeroBattleData(obj.general));
        }
        Debug.Log(Data.BattleData.Power);
        //熔炼成功
        foreach (KeyValuePair<int, int> kv in Dict_temp)
        {
            // Each chosen count is removed from the local bag; indices no longer in the bag are
            // skipped.
            GameData.BagPropData bagdata = PlayerData.GetPropByIndex(kv.Key);
            if (bagdata != null)
            {
                PlayerData.DelPropByBindex(kv.Key,kv.Value);
            }
        }
        // The selection is cleared and the list rebuilt with the same filter as InitItems. The
        // current page is kept if it still exists; otherwise page 1 is shown.
        Dict_temp.Clear();
        m_bagpropdataList.Clear();
        foreach (GameData.BagPropData v in PlayerData.GetBagProps())
        {
            if (v.PropType == EmPropType.Equipment || v.PropType == EmPropType.Normal)
            {
                m_bagpropdataList.Add(v);
            }
        }
        m_page2 = Mathf.CeilToInt(m_bagpropdataList.Count / 16.0f);
        m_page2 = m_page2 == 0 ? 1 : m_page2;
        if (m_page1 <= m_page2)
        {
            ShuaxinItems(m_page1);
        }
        else
        {
            ShuaxinItems(1);
        }
        // Reloads the labels and fill from the updated hero data and resets Temp_Exp.
        ShuaxinInfo();
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowWord("熔炼成功", new Vector3(215, 120, -400), new Vector3(215, 140, -400),Color.green);
    }

    public void OnClickFanye(GameObject sender)
    {
        // The direction is chosen by the sender's name; other names are ignored, and the page
        // stays within 1..m_page2.
        if (sender.name == "btn_left")
        {
            if (m_page1 > 1)
            {
                m_page1--;
                ShuaxinItems(m_page1);
            }
        }
        else if (sender.name == "btn_right")
        {
            if (m_page1 < m_page2)
            {
                m_page1++;
                ShuaxinItems(m_page1);
            }
        }
    }

    public void OnClickAdd(SmeltItem Si)
    {
        // A new item is refused once 6 distinct items are chosen, but an already chosen item can
        // still be increased.
        if (Dict_temp.ContainsKey(Si.Bindex) == false && Dict_temp.Count >= 6)
        {
            GameUIManager gui2 = AppRoot.GetInstance<GameUIManager>();
            gui2.ShowWord("熔炼材料不能超过6种");
            return;
        }
        if (Si.M_count1 >= Si.M_count2)
        {
            Debug.Log("个数最大了");
            return;
        }
        // No material can be added once the weapon level has reached the hero's Level.
        if (Data.BattleData.WeaponLevel >= Data.BattleData.Level)
        {
            Debug.Log("武器达到最高等级与战队持平");
            return;
        }
        // Experience cap for the hero's Level, the sum of requirements from the weapon level up to
        // Level-1. For example, weapon level 0 and hero level 2 give 96+129 = 225, so adding stops
        // when current plus pending exp reaches 225.
        int dalv = Data.BattleData.Level - Data.BattleData.WeaponLevel;
        int exp =0;
        for (int i = 0; i < dalv; i++)
        {
            exp += List_jingyan[Data.BattleData.WeaponLevel + i];
        }
        Debug.Log(exp);
        int curexp = Data.BattleData.WeaponExp;
        int curlevel = Data.BattleData.WeaponLevel;
        if (curexp + Temp_Exp >= exp)
        {
            GameUIManager gui1 = AppRoot.GetInstance<GameUIManager>();
            gui1.ShowWord("升级经验已满", transform.position + new Vector3(0, 0, -100), new Vector3(0, 20, -100) + transform.position, Color.green);
            return;
        }
       
        // The material's value is looked up by its icon sprite name and equals 10+config Level,
        // for example 15 for level 5.
        PropConfigItem t= ConfigManager.GetConfig<PropConfigItem>(Si.Spr_icon.spriteName);
        float num = 10*(1 + (float) t.Level/10);
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowWord("+" + num, new Vector3(215, 120, -400), new Vector3(215, 140, -400),Color.green);
        float expneeded = 3 * Mathf.Pow(curlevel, 2) + 30 * curlevel + 96;
        float boom = 0;
        float downnum = 0;
        float downnum2 = 0;
        float downnum3 = 0;
        int m = 0;
        int n = 0;
        // leixiangjia is the pending total before this item and haixuyao the total after it.
        float leixiangjia = (int)(curexp + Temp_Exp);
        float haixuyao = curexp + Temp_Exp + num;
        float alllevels = 0;
        // Walks level thresholds cumulatively from the current level. n counts thresholds the new
        // total passes, m those the old total already passed, and downnum3 is the remainder past
        // the last one. At the first unpassed threshold, downnum2 becomes the bar target: levels
        // gained plus the fraction into the next level. Example: level 0, 80 exp, adding 20 gives
        // 100 > 96, so n=1 and the remainder is 4; 100 < 225, so the target is 1+4/129 ≈ 1.03.
        for (int i = curlevel; i < 60; i++)
        {
            alllevels += List_jingyan[i];
            if (haixuyao > alllevels)
            {
                if (leixiangjia > alllevels)
                {
                    m++;
                    downnum = leixiangjia - alllevels;
                }
                downnum3 = haixuyao - alllevels;
                n++;
            }
            else
            {
                if (n == 0)
                {
                   downnum2 =  haixuyao / List_jingyan[i];
                }
                else
                {
                    downnum2 =  n-m+(downnum3/List_jingyan[i]);
                }
                break;
            }
        }
        StartCoroutine(huadongtiao(Spr_exp.fillAmount, downnum2));
        // With a level-up previewed, the labels show the gain n and the requirement of the
        // resulting level, for example 129 after reaching level 1.
        if (n > 0)
        {
            Lab_canUpLV.text = n.ToString();
            Lab_exp2.text = List_jingyan[curlevel+n].ToString();
        }

        // Lab_exp1 shows the pending total minus the thresholds crossed, 100-96 = 4 in the
        // example. The level count comes from the label text, which persists from earlier adds
        // until ShuaxinInfo clears it.
        if (Lab_canUpLV.text != string.Empty)
        {
            int canupsize = int.Parse(Lab_canUpLV.text);
            if (canupsize > 0)
            {
                float cco = 0;
                for (int i = curlevel; i < curlevel + canupsize; i++)
                {
                    cco += List_jingyan[i];
                }
                Lab_exp1.text = ((int)(haixuyao- cco)).ToString();
            }
            else
            {
                Lab_exp1.text = ((int)(haixuyao)).ToString();
            }
        }
        else
        {
            Lab_exp1.text = ((int)(haixuyao)).ToString();
        }
        // Every path through this block adds (int)num to Temp_Exp exactly once; the branches
        // differ only in which message they log.
        if (curexp + Temp_Exp + num < expneeded)
        {
            
           
            Debug.Log("未升级");
            Temp_Exp += (int)num;

        }
        else
        {
            if (dalv == 1)
            {
                Debug.Log("当前等级满了");
                Temp_Exp += (int)num;
            }
            else
            {
                for (int i = 1; i < dalv; i++)
                {
                    if (curexp + Temp_Exp + num < expneeded + (3*Mathf.Pow(curlevel + i, 2) + 30*curlevel + 96))
                    {
                        Temp_Exp += (int)num;
                        Debug.Log("升级但下一集未满");
                        break;
                    }
                    else
                    {
                        if ((curlevel + i) == (Data.BattleData.Level - 1))
                        {
                            Debug.Log("升级并且满级满经验");
                            Temp_Exp += (int)num;
                            break;
                        }
                        else
                        {
                            expneeded += 3*Mathf.Pow(curlevel + i, 2) + 30*curlevel + 96;
                        }
                    }
                }
            }
           
        }

        // Records the selection on the slot (count label, tip marker) and in Dict_temp for sending
        // and for restoring across pages.
        Si.M_count1++;
        Si.Lab_num.text = Si.M_count1 + "/" + Si.M_count2;
        Si.Spr_tip.gameObject.SetActive(true);
        int bindex = Si.Bindex;
        if (Dict_temp.ContainsKey(bindex))
        {
            Dict_temp[bindex] = Si.M_count1;
        }
        else
        {
            Dict_temp.Add(bindex, Si.M_count1);
        }
        
    }

    public void OnCkickMinus(GameObject sender)
    {
        // The slot component is found two parents above the clicked button; nothing happens when
        // its count is already 0.
        SmeltItem Si = sender.transform.parent.parent.GetComponent<SmeltItem>();
        if (Si.M_count1 > 0)
        {
            Si.M_count1--;
            PropConfigItem t = ConfigManager.GetConfig<PropConfigItem>(Si.Spr_icon.spriteName);
            // Same value as in OnClickAdd, 10+config Level, so removing exactly undoes adding.
            int num = (int)(10 * (1 + (float)t.Level / 10));

            int curexp = Data.BattleData.WeaponExp;
            int curlevel = Data.BattleData.WeaponLevel;
            int m = 0;
            int n = 0;
            float leixiangjia = (int)(curexp + Temp_Exp-num);
            float haixuyao = (int)(curexp + Temp_Exp);
            float alllevels = 0;
            float downnum2 = 0;
            float downnum = 0;
            // Mirrors the OnClickAdd walk with roles swapped: haixuyao is the total before removal
            // and leixiangjia the total after it. m counts levels still reached after removal, and
            // a negative downnum drives the bar backwards through lost levels.
            for (int i = curlevel; i < 60; i++)
            {
                alllevels += List_jingyan[i];
                if (haixuyao > alllevels)
                {
                    if (leixiangjia > alllevels)
                    {
                        m++;
                        downnum2 = leixiangjia - alllevels;
                    }
                    n++;
                }
                else
                {
                    if (n == 0)
                    {
                        downnum = leixiangjia / List_jingyan[i]; ;
                    }
                    else
                    {
                        if (downnum2 == 0)
                        {
                            downnum2 = leixiangjia - alllevels;
                        }
                        downnum = -(n - m + (1+(downnum2 / List_jingyan[i - n+1])));
                    }
                    break;
                }
            }
            StartCoroutine(huadongtiao3(Spr_exp.fillAmount, downnum));

            // The level-up label is recomputed only when a preview is showing, and Lab_exp2
            // changes to the requirement at the level still reached.
            if (Lab_canUpLV.text != string.Empty)
            {
                Lab_canUpLV.text = m.ToString();
                Lab_exp2.text = List_jingyan[curlevel + m].ToString();
            }

            if (Lab_canUpLV.text != string.Empty)
            {
                int canupsize = int.Parse(Lab_canUpLV.text);
                if (canupsize > 0)
                {
                    float cco = 0;
                    for (int i = curlevel; i < curlevel + canupsize; i++)
                    {
                        cco += List_jingyan[i];
                    }
                    Lab_exp1.text = ((int)(leixiangjia - cco)).ToString();
                }
                else
                {
                    Lab_exp1.text = ((int)(leixiangjia)).ToString();
                }
            }
            else
            {
                Lab_exp1.text = ((int)(leixiangjia)).ToString();
            }
            // Removes this item's value from the pending experience.
            Temp_Exp -= num;
            int dalv = Data.BattleData.Level - Data.BattleData.WeaponLevel;
             int exp = (int)(3 * Mathf.Pow(Data.BattleData.WeaponLevel, 2) + 30 * Data.BattleData.WeaponLevel + 96);
            int jishu = 0;
            for (int i = 0; i < dalv; i++)
            {
               
                if (curexp +Temp_Exp + num >= exp)
                {
                    jishu++;
                    exp += (int) (3*Mathf.Pow(Data.BattleData.WeaponLevel + jishu, 2) + 30*Data.BattleData.WeaponLevel +
                                  96);
                }
                else
                {
                    break;
                }
            }

            // At count 0 the slot shows only its maximum, hides the tip, and drops its key, which
            // frees one of the six material places.
            if (Si.M_count1 == 0)
            {
                Si.Lab_num.text = Si.M_count2.ToString();
                Si.Spr_tip.gameObject.SetActive(false);
                if (Dict_temp.ContainsKey(Si.Bindex))
                {
                    Dict_temp.Remove(Si.Bindex);
                }
            }
            else
            {
                Si.Lab_num.text = Si.M_count1 + "/" + Si.M_count2;
                if (Dict_temp.ContainsKey(Si.Bindex))
                {
                    Dict_temp[Si.Bindex] = Si.M_count1;

                }
            }
           
        }
    }

    /// <summary>
    /// Lerps the fill from st to ed, with speed |(int)ed| (at least 1). Mathf.Lerp clamps its
    /// parameter, so a larger speed reaches ed sooner and holds there. Values at or below 0 are
    /// shown as 1 minus their fractional part, for example -0.3 shows as 0.3.
    /// </summary>
    IEnumerator huadongtiao3(float st,float ed)
    {
        Debug.Log(st);
        Debug.Log(ed);
        int speed = Mathf.Abs((int)ed);
        if (speed == 0)
        {
            speed = 1;
        }
        float time = 0;            
        while (true)
        {
            time += Time.deltaTime;
            if (time >= Totle)
            {
                yield break;
            }
            float cur = Mathf.Lerp(st, ed, time *speed / Totle);
            if (cur <= 0)
            {
                 cur = 1 - (cur - Mathf.Floor(cur));
            }
            Spr_exp.fillAmount = cur;
            yield return 1;
        }
    }
    /// <summary>
    /// Speed is the whole number of levels in ed (at least 1). If the start is above the end, the
    /// end is raised by one, so the bar runs forward through full and wraps. Values of 1 or more
    /// drop their integer part, so 0.83 → 1.03 ends showing 0.03.
    /// </summary>
    IEnumerator huadongtiao(float st,float ed)
    {
        int speed = (int)ed;
        if (speed == 0)
        {
            speed = 1;
        }
        if (st > ed)
        {
            ed++;
        }
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            if (time >= Totle)
            {
                yield break;
            }
            float cur = 0;
            cur= Mathf.Lerp(st,ed,time*speed/Totle);
            if (cur >= 1)
            {
                cur -= (int)cur;
            }
            Spr_exp.fillAmount = cur;
            yield return 1;
        }
    }

    /// <summary>
    /// The integer part of st counts full bars to drain. The fractional part drains first, then
    /// whole bars, then the bar goes from 1 down to ed, and each drop to 0 or below decrements the
    /// count.
    /// </summary>
    IEnumerator huadongtiao2(float st, float ed)
    {
        int num = (int)st;
       
       float speed =  st/(st - num);
        float time = 0;
        if (num > 0)
        {
            Debug.Log(num);
            while (true)
            {
                time += Time.deltaTime;
                if (time >= Totle)
                {
                    yield break;
                }
                float cur = 0;
                if (num == (int)st)
                {
                    if (st - num == 0)
                    {
                        cur = 1;
                        num--;
                        yield return 1;
                    }
                    else
                    {
                        cur = Mathf.Lerp(st - num, 0, (time*speed) / Totle);
                    }
                }
                else if (num > 0)
                {
                    cur = Mathf.Lerp(1, 0, (time*st) / Totle);
                }
                else
                {
                    cur = Mathf.Lerp(1, ed, (time*st) / Totle);
                }
                if (cur <= 0)
                {
                    num--;
                    if (num > 0)
                    {
                        cur++;
                    }
                    Debug.Log("test:"+num);
                }
                Spr_exp.fillAmount = cur;
                yield return 1;
            }

        }
        else
        {
            while (true)
            {
                time += Time.deltaTime;
                if (time >= Totle)
                {
                    yield break;
                }
                float cur = 0;
                 cur = Mathf.Lerp(st, ed, time / Totle);
                if (cur < 0)
                {
                    Debug.Log(123);
                    num--;
                    if (num > 0)
                    {
                        cur++;
                    }
                    
                }
                Spr_exp.fillAmount = cur;
                yield return 1;
            }
        }
    }
}
