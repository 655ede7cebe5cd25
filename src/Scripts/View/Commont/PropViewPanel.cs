/*
 * Item detail pop-up. ShowInfo stores the item and up to two ViewBtn actions, labels the buttons
 * and fills icon, frame, name, price and level text from the prop config, falling back to a
 * ResPropData's own icon and name. Each button handler then does one of three things: acts on one
 * unit and closes, opens the hero list for three specific item IDs, or swaps Show_Use[0] for the
 * Show_Use[1] batch view. YjTrue later applies the chosen count through the button that m_btn1Btn2
 * recorded.
 */
using GameData;
using UnityEngine;

public class PropViewPanel : SUIMaskPanel
{
    public Access M_access;
	
    public UIGrid M_grid;

    /// <summary>
    /// Index 0 is the normal detail view and index 1 the OneClickUse batch view; the code shows one
    /// and hides the other.
    /// </summary>
    public GameObject[] Show_Use;
	
    public UISprite SpIcon;

    public UISprite SpFrame;

    public UILabel LbName;

    public GameObject Btn1;
    public GameObject Btn2;
    public GameObject Btn3;

    public UILabel GoldValue;

    public UILabel LbLimitLv;
    public UILabel LbLimitLvDes;

    public UILabel LbDes;
    public UILabel LbGold;
    public UILabel LbtypeDes;
    public UILabel LbPieceTip;

    private ViewBtn m_btn1;
    private ViewBtn m_btn2;
    private GameData.IProp m_data;
    /// <summary>
    /// Set to 1 by OnBtn1Click or 2 by OnBtn2Click before the batch view opens, so YjTrue knows
    /// which ViewBtn to call. Any value other than 1 selects the second button.
    /// </summary>
    private int m_btn1Btn2;

    private PropUIData GetOrAddProp()
    {
        var prop = GetComponent<PropUIData>();
        return prop != null ? prop : gameObject.AddComponent<PropUIData>();
    }

    public void ShowInfo(GameData.IProp data, ViewBtn btn1, ViewBtn btn2, bool btn3 = false,string lbPiece = "")
    {
        
        // A non-empty tip also changes OnBtn1Click, which then acts on one unit and closes without
        // further checks.
        LbPieceTip.text = lbPiece;
        Show_Use[0].SetActive(true);
        Show_Use[1].SetActive(false);
        m_data = data;
        m_btn1 = btn1;
        m_btn2 = btn2;
        if (Btn1 != null && btn1 != null)
        {
            Btn1.SetActive(true);
            Btn1.GetComponentInChildren<UILabel>().text = btn1.BtnName;
        }
        if (Btn2 != null && btn2 != null)
        {
            Btn2.SetActive(true);
            Btn2.GetComponentInChildren<UILabel>().text = btn2.BtnName; 
        }
        PropUIData prop = GetOrAddProp();
        prop.Prop = data;
        ShowData(data);
        // Hiding happens after ShowData, so a button left active by an earlier ShowInfo on this
        // reused panel is turned off when its ViewBtn is null.
        if (btn1 == null)
        {
            Btn1.SetActive(false);
        }
        if (btn2 == null)
        {
            Btn2.SetActive(false);
        }
        Btn3.SetActive(btn3);
    }

    private void ShowData(GameData.IProp data)
    {
        InitControls();
        // IDs with this five-character prefix use a fixed frame sprite instead of a grade frame;
        // RealID must have at least five characters or Substring throws.
        if (data.RealID.Substring(0,5) == "42000")
        {
            SpFrame.spriteName = "framepis";
        }
        else
        {
            PropConfigItem frame = ConfigManager.GetConfig<PropConfigItem>(data.RealID);
            if (frame != null)
                SpFrame.spriteName = "frame" + frame.Grade;
        }
        


        var realid = data.RealID;
        PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(realid);
        LbName.color = GameManager.GetPropColor(data.Grade);
        if (cfg != null)
        {
            LbtypeDes.text = cfg.TypeDes;

            LbGold.gameObject.SetActive(true);

            SpIcon.spriteName = cfg.Icon;
            
            LbName.text = cfg.Name ;
            GoldValue.text = cfg.SellGold.ToString();
            LbDes.text = cfg.Des;
            LbLimitLv.text = cfg.Level.ToString();
            LbLimitLv.color =
                PlayerData.Lv >= cfg.Level ? Color.green : Color.red;
            LbLimitLvDes.color = LbLimitLv.color;
        }
        else
        {
            // Without a config there is no sell price, so the gold label is hidden. The icon falls
            // back to the ResPropData fields, or for other items to RealID used directly as a
            // sprite name.
            LbGold.gameObject.SetActive(false);
            var pdata = data as ResPropData;
            if (pdata != null)
            {
                SpIcon.spriteName = pdata.Icon;
                LbName.text = pdata.Name;
            }
            else
            {
                SpIcon.spriteName = data.RealID;
            }
        }

    }
    /// <summary>
    /// Only name, description and gold are cleared; type, level and icon keep their previous values
    /// until ShowData overwrites them.
    /// </summary>
    private void InitControls()
    {
        LbName.text = string.Empty;
        LbDes.text = string.Empty;
        GoldValue.text = string.Empty;
    }

    internal void OnBtn1Click(GameObject sender)
    {
        if (LbPieceTip.text != string.Empty)
        {
            m_btn1.DealProp(m_data, 1);
            Close();
            return;
        }
        var p = GetOrAddProp();
        var realid = m_data.RealID;
        // These three IDs skip the sell/use flow and open the hero list with the bag index and
        // 100, 300 or 1000 respectively. The prop must be a BagPropData or the cast throws.
        if (realid == "5500060")
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowHeroList_Expui(((GameData.BagPropData)p.Prop).Index, 100);
            Close();
        }
        else if (realid == "5500061")
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowHeroList_Expui(((GameData.BagPropData)p.Prop).Index, 300);
            Close();
        }
        else if (realid == "5500062")
        {
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowHeroList_Expui(((GameData.BagPropData)p.Prop).Index, 1000);
            Close();
        }
        else
        {
            m_btn1Btn2 = 1;
            string pid = p.Prop.RealID;
            PropConfigItem pcfg = ConfigManager.GetConfig<PropConfigItem>(pid);
            // Stackable items with more than one held open the batch view; its mode string depends
            // on whether Btn1's Label text equals the use caption. A single held item is handled
            // at once, and the sold message appears only when the button is not the use button.
            if (pcfg.Overlayable == true)
            {
                if (PlayerData.GetCountByCfgID(pid) > 1)
                {
                    Show_Use[0].SetActive(false);
                    Show_Use[1].SetActive(true);
                    if (ObjectHelp.GetChildComponent<UILabel>(Btn1, "Label").text == "使用")
                    {
                        Show_Use[1].GetComponent<OneClickUse>().Show(pid, ((GameData.BagPropData)p.Prop).Index, "批量使用");
                    }
                    else
                    {
                        Show_Use[1].GetComponent<OneClickUse>().Show(pid, ((GameData.BagPropData)p.Prop).Index, "批量出售");
                    }
                }
                else
                {
                    m_btn1.DealProp(m_data, 1);
                    if (m_btn1.BtnName != "使用")
                    {
                        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                        ui.ShowWord("出售成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                    }
                    Close();
                }              
            }
            else
            {
                // Non-stackable items are handled one at a time and always show the sold message,
                // whatever Btn1 is labelled.
                m_btn1.DealProp(m_data, 1);
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("出售成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
                Close();
            }
        }
    }

    internal void OnBtn2Click(GameObject sender)
    {
        m_btn1Btn2 = 2;
        var p = GetOrAddProp();
        string pid = p.Prop.RealID;
        // Unlike Btn1, this path does not check stacking: holding more than one of the config ID
        // opens the batch view in sell mode.
        if (PlayerData.GetCountByCfgID(pid) > 1)
        {
            Show_Use[0].SetActive(false);
            Show_Use[1].SetActive(true);
            Show_Use[1].GetComponent<OneClickUse>().Show(pid, ((GameData.BagPropData)p.Prop).Index, "批量出售");
            print(((GameData.BagPropData)p.Prop).Index);
        }
        else
        {
            m_btn2.DealProp(m_data, 1);
            GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("出售成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
            Close();
        }
    }

    /// <summary>
    /// Called with the count chosen in the batch view. For example, after OnBtn2Click and a choice
    /// of 7, m_btn2 handles 7 units, and the sold message appears unless that button is the use
    /// button.
    /// </summary>
    public void YjTrue(int count)
    {
        if (m_btn1Btn2 == 1)
        {
            m_btn1.DealProp(m_data, count);
            if (m_btn1.BtnName != "使用")
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("出售成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
            }
        }
        else
        {
            m_btn2.DealProp(m_data, count);
            if (m_btn2.BtnName != "使用")
            {
                GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("出售成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
            }
        }
        Close();
    }

    internal void OnBtn3Click(GameObject sender)
    {

    }
}
