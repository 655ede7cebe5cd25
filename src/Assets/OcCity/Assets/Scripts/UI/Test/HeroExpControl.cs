/*
 * A hero card for feeding experience items, plus two small effect behaviours. HeroExpControl shows
 * a hero's level, experience bar and stars. On click or long press it asks its HeroListPanel to
 * spend items and send the request, and meanwhile AddExp predicts the new level and bar on the
 * card. A long press repeats Add every 0.25 s after the first 0.5 s and sends the total count on
 * release. ExpControll hides its object 0.4 s after it is shown. HeroAddTexiao grows its scale and
 * hides itself after 30 ticks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameData;
using System;

/// <summary>
/// 同等级经验
/// </summary>
public class ExpControll : MonoBehaviour
{
    public void OnEnable()
    {
        // Each enable schedules one hide 0.4 s later and resets the scale to a fixed size.
        Invoke("guanbi", 0.4f);
        transform.localScale =new Vector3(106, 36);
    }
    void guanbi()
    {
        gameObject.SetActive(false);
    }
    public void OnDisable()
    {
        // Cancelling the pending hide keeps each enable matched with exactly one scheduled hide.
        if (IsInvoking("guanbi"))
        {
            CancelInvoke("guanbi");
        }
    }
}
public class HeroAddTexiao : MonoBehaviour
{
    int num;
    public void OnEnable()
    {
        // Ticks every 0.05 s, starting at once. Each tick grows the scale by 3%, and the 30th
        // tick, about 1.45 s in, hides the object.
        InvokeRepeating("yaohuang", 0, 0.05f);
        transform.localScale = new Vector3(106,36);
    }
    void yaohuang()
    {

        num++;
        // Hiding triggers OnDisable, which cancels the repeat and resets the counter. The scale
        // line below still runs once after that.
        if (num >= 30)
        {
            num = 0;
            gameObject.SetActive(false);
        }
        transform.localScale *= 1.03f;


    }
    public void OnDisable()
    {
        num = 0;
        if (IsInvoking("yaohuang"))
        {
            CancelInvoke("yaohuang");
        }
    }
}

public class HeroExpControl : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of every bar animation in Huadongtiao.
    /// </summary>
    const float Totle = 0.5f;
    public UISprite Spr_frame;  
    public GameObject M_texiao1;   //平级升级时间光效
    public GameObject M_texiao2;   //提升一级时的光效
    public GameObject M_texiao3;   //提升一级时 人物的光效

    public UILabel Lab_manji;

    public HeroListPanel HaePanel;
    public HeroListPanel HaePanel2 { get { return HaePanel; } }

    public GameObject M_Mask;  //当满级时 遮挡 
    public UILabel Lab_useCount; //使用的道具数量 

    public UILabel Lab_Name;
    public UILabel Lab_Lv;
    public UILabel Lab_lv2;
    public UISprite Spr_exp;
    public UISprite Spr_icon;
    public GameObject M_star;
    public UISprite AtrType;
    [SerializeField]
    private RedHeroData m_data;
    /// <summary>
    /// Experience needed to finish the level that is currently shown. During a multi-level gain,
    /// AddExp adds the next levels' requirements into it.
    /// </summary>
    private int m_nowMaxExp;

    /// <summary>
    /// Flips on every OnPress call, so it relies on press and release calls alternating.
    /// </summary>
    bool m_isPress;
    /// <summary>
    /// Set by Add once a long press has fed items, which makes OnClick ignore the click that
    /// follows. It is cleared 0.1 s after release.
    /// </summary>
    bool m_isLong;
    /// <summary>
    /// Items fed during the current long press. It is sent to the panel on release and compared
    /// with the stack size on each tick.
    /// </summary>
    private int m_jishu;
    private int m_jishuCount;
    /// <summary>
    /// Running total shown in the +N label. It resets only when Data is assigned.
    /// </summary>
    private int m_jishuTip;
    private float m_offectY;
    /// <summary>
    /// Set once the shown hero can take no more experience. It blocks new long presses and turns
    /// Add and AddExp into the full-state display.
    /// </summary>
    private bool m_isMax;
    private GameObject m_nowTxGb;

    public RedHeroData Data
    {
        get
        {
            return m_data;
        }
        set
        {

            m_data = value;
            // Assigning Data redraws the whole card and resets all three feed counters.
            ShowData(m_data);
        }

    }
    public virtual ModelConfigItem Cfg
    {
        get
        {

            if (m_data != null)
            {
                return m_data.ModelData;
            }
            else { return null; }
        }
    }
     void ShowData(RedHeroData data)
    {
        m_jishu = 0;
        m_jishuCount = 0;
        m_jishuTip = 0;
        ModelConfigItem Cfg = data.ModelData; 
        RedHeroBattleData battleData = data.BattleData;
        Spr_icon.spriteName = data.Icon;
        // Attribute types 1–4 each choose a type sprite. Any other value leaves the sprite that
        // was already there.
        switch ((int)data.ModelData.AtrType)
        {
            case 1: AtrType.spriteName = "29"; break;
            case 2: AtrType.spriteName = "30"; break;
            case 3: AtrType.spriteName = "32"; break;
            case 4: AtrType.spriteName = "31"; break;
        }
        Lab_Name.text = Cfg.Name;
        Lab_Lv.text = battleData.Level.ToString();
        Lab_lv2.text = Lab_Lv.text;
        LevelConfigItem _cfg = ConfigManager.GetConfig<LevelConfigItem>((int)battleData.Level);
        m_nowMaxExp = _cfg.Exp;
        // The fill is experience divided by the level's requirement; for example, 150 of 600 gives
        // 0.25.
        Spr_exp.fillAmount = (float)battleData.Exp / (float)_cfg.Exp;
        SetStar((int)data.BattleData.StarLevel);
        Spr_frame.spriteName = "frame" + battleData.Quality;
        // A hero at the player's level with at least requirement minus one experience is drawn as
        // full. Its collider is turned off so the card takes no clicks.
        if ((int)battleData.Level == PlayerData.Lv && battleData.Exp >= m_nowMaxExp - 1)
        {
            collider.enabled = false;
            Spr_exp.color = Color.green;
            Spr_exp.fillAmount = 1;
            M_Mask.SetActive(true);
            Lab_Lv.text = string.Empty;
            Lab_manji.text = "已满级";
        }
        else
        {
            collider.enabled = true;
            M_Mask.SetActive(false);
            m_isMax = false;
        }
        
    }

    /// <summary>
    /// 添加星星 
    /// </summary>
    /// <param name="num"></param>
    void SetStar(int num)
    {
        for (int i = 0; i < 5; i++)
        {
            // Shows the first num of five star children, so M_star needs at least five children.
            M_star.transform.GetChild(i).gameObject.SetActive(num > i);
        }
        M_star.GetComponent<UIGrid>().Reposition();
    }
    void UseCountFun()
    {
        Lab_useCount.gameObject.SetActive(true);
        Lab_useCount.text = "+" + m_jishuTip.ToString();
        // Restarting the timer keeps the +N label visible until 0.3 s after the latest feed.
        if (IsInvoking("CloseUsecount"))
        {
            CancelInvoke("CloseUsecount");
        }
        Invoke("CloseUsecount", 0.3f);
    }
    void CloseUsecount()
    {
        Lab_useCount.gameObject.SetActive(false);

    }
    //单击点击增加
    public void OnClick()
    {
        // Skipped right after a long press, so releasing does not also count as a single feed.
        if (!m_isLong)
        {
            if ((int)m_data.BattleData.Level == PlayerData.Lv)
            {
                LevelConfigItem _cfg = ConfigManager.GetConfig<LevelConfigItem>((int)m_data.BattleData.Level);
                // At the player's level with experience one below the requirement, the hero is
                // capped, so nothing is spent.
                if (m_data.BattleData.Exp == _cfg.Exp - 1)
                {
                    return;
                }
            }
            // A BIndex of -1 means there is no usable stack. The panel is told through OnUseNull
            // instead of sending a request.
            if (HaePanel2.BIndex == -1)
            {
                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("经验丹已用完");
                HaePanel2.OnUseNull( 1, m_data.BattleData.GeneralID);
            }
            else
            {
                BagPropData data = PlayerData.GetPropByIndex(HaePanel2.BIndex);
                if (data == null)
                {
                    GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                    gm.ShowWord("经验丹已用完");
                    HaePanel2.OnUseNull(0, m_data.BattleData.GeneralID);
                }
                else if (data.Count <= 1)
                {
                    GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                    gm.ShowWord("经验丹已用完");
                    HaePanel2.OnUseNull( 1, m_data.BattleData.GeneralID);

                }
                else
                {
                    // The request for one item goes out first. AddExp then predicts the result on
                    // the card using the panel's experience per item.
                    HaePanel2.HeroAddExp(1, m_data.BattleData.GeneralID);
                    AddExp(HaePanel2.AddExp);
                }
            }
        }
    }

    //开始长按中
    public void OnPress()
    {
        // The method takes no argument, so press and release are told apart only by flipping
        // m_isPress.
        m_isPress = !m_isPress;
        if (m_isPress && !m_isMax)
        {
            // Stores the list's scroll position. Add skips every tick while the list sits
            // elsewhere, so dragging the list does not feed items.
            m_offectY = transform.parent.parent.localPosition.y;
            m_jishu = 0;
            // The first feed comes 0.5 s after the press, then one every 0.25 s. For example,
            // holding 1.6 s feeds at 0.5, 0.75, 1.0, 1.25 and 1.5, which is five items.
            InvokeRepeating("Add", 0.5f, 0.25f);
        }
        else if (IsInvoking("Add"))
        {
            // All items fed during the hold go to the server in one request on release.
            if (m_jishu > 0)
            {
                HaePanel2.HeroAddExp( m_jishu, m_data.BattleData.GeneralID);
            }
            m_jishu = 0;
            CancelInvoke("Add");
            // m_isLong stays true for 0.1 s, so the click that arrives with the release is
            // ignored.
            StartCoroutine(CheckLong(0.1f));
        }

    }
    IEnumerator CheckLong(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        m_isLong = false;
    }
    //长按拍摄中
    void Add()
    {
       
        // When the cap was reached earlier in this hold, each further tick only redraws the full
        // state.
        if (m_isMax)
        {

            Spr_exp.color = Color.green;
            Spr_exp.fillAmount = 1;
            M_Mask.SetActive(true);
            Lab_Lv.text = (PlayerData.Lv + 1).ToString();
            Lab_Lv.alpha = 0;
            Lab_lv2.text = PlayerData.Lv.ToString();
            m_isMax = true;
            Lab_manji.text = "已满级";


            return;
        }
        // Any scroll offset since the press pauses feeding without ending the hold.
        if (transform.parent.parent.localPosition.y != m_offectY)
        {

            return;
        }

        m_isLong = true;

        if (HaePanel2.BIndex == -1)
        {
            GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
            gm.ShowWord("经验丹已用完");
            HaePanel2.OnUseNull(m_jishu, m_data.BattleData.GeneralID);
        }
        else
        {
            BagPropData data = PlayerData.GetPropByIndex(HaePanel2.BIndex);
            if (data == null)
            {
                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("经验丹已用完");
                HaePanel2.OnUseNull(0, m_data.BattleData.GeneralID);
            }
            else if (data.Count <= m_jishu)
            {
                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("经验丹已用完");
                HaePanel2.OnUseNull( m_jishu, m_data.BattleData.GeneralID);

            }
            else
            {

                // Each tick adds one item's experience on the card. m_jishu goes up inside AddExp,
                // not here.
                AddExp(HaePanel2.AddExp);
            }
        }
    }
    void AddExp(int exp)
    {
        if (m_isMax)
        {

            Spr_exp.color = Color.green;
            Spr_exp.fillAmount = 1;
            M_Mask.SetActive(true);
            Lab_Lv.text = (PlayerData.Lv + 1).ToString();
            Lab_Lv.alpha = 0;
            Lab_lv2.text = PlayerData.Lv.ToString();
            m_isMax = true;
            Lab_manji.text = "已满级";


            return;
        }
        m_jishuCount = 0;
        // Level 60 counts as full whatever the player's level is.
        if ((int)m_data.BattleData.Level == 60)
        {
            Spr_exp.color = Color.green;
            Spr_exp.fillAmount = 1;
            M_Mask.SetActive(true);
            Lab_Lv.text = "60";
            Lab_Lv.alpha = 0;
            Lab_lv2.text = "60";
            Lab_manji.text = "已满级";
            m_isMax = true;
            return;
        }
        if ((int)m_data.BattleData.Level == PlayerData.Lv)
        {
            LevelConfigItem _cfg = ConfigManager.GetConfig<LevelConfigItem>((int)m_data.BattleData.Level);
            if (m_data.BattleData.Exp == _cfg.Exp - 1)
            {
                
                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("经验已满", transform.position + new Vector3(0, 0, -100), new Vector3(0, 20, -100) + transform.position, Color.green);
                m_isMax = true;
                return;
            }
        }

        // Lab_lv2 holds the level last shown. After a level-up earlier in this session it can be
        // ahead of the stored hero level, which AddExp never changes.
        if (Int32.Parse(Lab_lv2.text) == PlayerData.Lv && m_data.BattleData.Exp >= m_nowMaxExp - 1)
        {
            Spr_exp.color = Color.green;
            Spr_exp.fillAmount = 1;
            M_Mask.SetActive(true);

            Lab_Lv.text = (PlayerData.Lv + 1).ToString();
            Lab_Lv.alpha = 0;
            Lab_lv2.text = PlayerData.Lv.ToString();
            m_isMax = true;
            Lab_manji.text = "已满级";

            return;
        }
        // The counters rise before the experience is added, so a feed that causes a level-up is
        // counted too.
        m_jishu++;
        m_jishuTip++;
        m_data.BattleData.Exp += exp;

        // The gain stays within the current level. For example, 500 + 50 against 600 animates the
        // bar from 500/600 to 550/600.
        if (m_data.BattleData.Exp <= m_nowMaxExp)
        {
            StartTexiao(1);
            m_jishuCount++;
            UseCountFun();
            StartCoroutine(Huadongtiao((float)(m_data.BattleData.Exp - exp) / (float)m_nowMaxExp,(float) m_data.BattleData.Exp / (float)m_nowMaxExp));


        }
        //提升人物 
        else
        {
            
            //现在的等级 
            int addCount = PlayerData.Lv - (int)m_data.BattleData.Level;
            // addCount uses the stored hero level. When no higher level is open, the overflow is
            // cut to requirement minus one and the card locks as full.
            if (addCount <= 0)
            {
                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("升级了", transform.position + new Vector3(0, 0, -100), new Vector3(0, 20, -100) + transform.position, new Color( 0.9f, 0.3f, 0.86f));

                StartTexiao(1);
                StartTexiao(3);
                StartCoroutine(Huadongtiao((float)(m_data.BattleData.Exp - exp) / (float)m_nowMaxExp, 1));
                m_data.BattleData.Exp = m_nowMaxExp - 1;
                Spr_exp.color = Color.green;
                Spr_exp.fillAmount = 1;
                M_Mask.SetActive(true);
                Lab_Lv.text = (PlayerData.Lv + 1).ToString();
                Lab_Lv.alpha = 0;
                Lab_lv2.text = PlayerData.Lv.ToString();
                m_isMax = true;
                Lab_manji.text = "已满级";

            }
            else
            {
            
                StartTexiao(2);
                StartTexiao(3);

                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                gm.ShowWord("升级了", transform.position + new Vector3(0, 0, -100), new Vector3(0, 20, -100) + transform.position, new Color(0.9f, 0.3f, 0.86f));

                // Walks up at most addCount levels. Each pass either ends inside the next level or
                // adds that level's requirement into m_nowMaxExp and goes on.
                for (int i = 1; i <= addCount; i++)
                {
                    //此时Lab_lv2也为玩家等级  
                    m_jishuCount++;
                    UseCountFun();
                    // Lab_Lv holds the level being passed, so its next level's requirement is
                    // looked up here.
                    LevelConfigItem _cfg = ConfigManager.GetConfig<LevelConfigItem>(Int32.Parse(Lab_Lv.text) + 1);
                    // Example: level 10 needs 600, with exp 550 and a gain of 100, and the player
                    // is above level 11. Then 650 <= 600 + 700, so the bar animates from about
                    // 0.92 to 1 + 50/700, exp becomes 50, and level 11 is shown with a requirement
                    // of 700.
                    if (m_data.BattleData.Exp <= (m_nowMaxExp + _cfg.Exp))
                    {
                        StartCoroutine(Huadongtiao((float)(m_data.BattleData.Exp - exp) / (float)m_nowMaxExp, (m_jishuCount + (float)(m_data.BattleData.Exp - m_nowMaxExp) / (float)_cfg.Exp)));
                        m_data.BattleData.Exp = m_data.BattleData.Exp - m_nowMaxExp;
                        if (Int32.Parse(Lab_Lv.text) == PlayerData.Lv)
                        {
                            Spr_exp.color = Color.green;
                            Spr_exp.fillAmount = 1;
                            M_Mask.SetActive(true);
                            Lab_Lv.text = (PlayerData.Lv + 1).ToString();
                            Lab_Lv.alpha = 0;
                            Lab_lv2.text = PlayerData.Lv.ToString();
                            m_isMax = true;
                            Lab_manji.text = "已满级";

                        }
                        else
                        {
                            Lab_Lv.text = ((int.Parse(Lab_Lv.text) + 1)).ToString();
                            Lab_lv2.text = Lab_Lv.text;
                            m_nowMaxExp = _cfg.Exp;
                        }
                        break;
                    }
                    else
                    {
                        // The overflow also passes the next level. If the level being passed is
                        // the player's level, experience is cut to one below the next requirement.
                        // Otherwise the shown level goes up and the requirements add together for
                        // the next comparison.
                        if (Int32.Parse(Lab_Lv.text) == PlayerData.Lv)
                        {
                            StartCoroutine(Huadongtiao((float)(m_data.BattleData.Exp - exp) / (float)m_nowMaxExp, 1));
                            m_data.BattleData.Exp = _cfg.Exp - 1;
                            Spr_exp.color = Color.green;
                            Spr_exp.fillAmount = 1;
                            M_Mask.SetActive(true);
                            Lab_Lv.text = (PlayerData.Lv + 1).ToString();
                            Lab_Lv.alpha = 0;
                            Lab_lv2.text = PlayerData.Lv.ToString();
                            m_isMax = true;
                            Lab_manji.text = "已满级";
                            break;

                        }
                        Lab_Lv.text = ((int.Parse(Lab_Lv.text) + 1)).ToString();
                        m_nowMaxExp += _cfg.Exp;
                    }
                }
            }
           
        }
    }
    IEnumerator Huadongtiao(float st, float ed)
    {
        // An end below the start means the bar wrapped past full, so one is added to the end.
        // Values of 1 or more are shown by their fraction; for example, 0.9 to 1.07 shows 0.9 to
        // 1.0 and then 0.0 to 0.07.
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
                break;
            }
            float cur = Mathf.Lerp(st, ed, time / Totle);
            if (cur >= 1)
            {
                cur -= Mathf.Floor(cur);
            }
            Spr_exp.fillAmount = cur;
            // Yields once per frame until the 0.5 s have passed.
            yield return 1;
        }
    }
    void StartTexiao(int num)
    {
        // Effect 3 is turned off and back on so it restarts even while it is still showing.
        // Effects 1 and 2 are only switched on.
        if (num == 3)
        {
            M_texiao3.SetActive(false);
            M_texiao3.SetActive(true);
        }
        else
        {
            switch (num)
            {
                case 1:
                    M_texiao1.SetActive(true);
                    break;
                case 2:
                    M_texiao2.SetActive(true);
                    break;
            }
        }
    }

    void OnDisable()
    {
        // Clears the press state so a card turned off in the middle of a press starts fresh next
        // time.
        m_isPress = false;
        m_isLong = false;
    }
}
