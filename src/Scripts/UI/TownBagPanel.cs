/*
 * Drives a paged bag window of 16 slots per page, filtered by the selected tab. Tab clicks, page
 * changes and the startup coroutine all end in UpdateProps, which clears every slot and then fills
 * those for the current page. Pressing a slot stores its prop in m_dragData and opens a tip whose
 * buttons depend on the prop type. The success callbacks of those buttons update PlayerData
 * through that same m_dragData, then redraw the bag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameData;
using LingKingLib;
using UnityEngine;
using SerData;
[RequireComponent(typeof(PlayerRotate))]
public class TownBagPanel : PopUIPanel
{
    /// <summary>
    /// Fragment counts indexed by the star level being reached, so reaching star 3 needs 110;
    /// GetNextStarPieces returns 999 past the end of the table.
    /// </summary>
    private static readonly int[] s_piecesStar = new int[] { 0, 10, 30, 110, 180, 350 };
    private PanelType m_ftype = PanelType.All;

    enum PanelType
    {
        All,
        Daoju,
        Zhuangbei,
        Suipian
    }

    private UILabel m_label;
    /// <summary>
    /// The prop last pressed, read by ShowPropPanel and by every use, sell and hero callback after
    /// it, so a new press replaces the target of any later callback.
    /// </summary>
    private IProp m_dragData;
    /// <summary>
    /// Set in ShowPropPanel for hero fragments and read later by OnHeroUpStar; it is null when the
    /// player does not own the hero.
    /// </summary>
    private RedHeroData rhd;
    public UIPageControl BagPage;
    void OnOperationSelect(UICheckbox sender)
    {
        // Checkbox toggles raise this for the box being unchecked too; only the checked one
        // changes the filter.
        if (sender.isChecked == false)
            return;
        switch (sender.name)
        {
            case "btn_1":
                m_ftype = PanelType.All;
                break;
            case "btn_2":
                m_ftype = PanelType.Daoju;
                break;
            case "btn_3":
                m_ftype = PanelType.Zhuangbei;
                break;
            case "btn_4":
                m_ftype = PanelType.Suipian;
                break;
            default:
                break;
        }
        // Resetting to page 1 matters because the new filter may have fewer pages, and a page past
        // the end would leave every slot empty.
        BagPage.Page = 1;

        var label = sender.GetComponentInChildren<UILabel>();
        if (m_label != null)
        {
            // Restores the colour of the previously selected tab's label before the newly selected
            // label is stored for the next switch.
            m_label.color = new Color(239 / 255f, 179 / 255f, 83 / 255f);
        }


        m_label = label;
        UpdateBagItems();
    }

    public void UpdateBagItems()
    {
        // Guards UpdateProps, which reads props.Count and would fail on a null list.
        if (PlayerData.GetBagProps() == null)
        {
            return;
        }
        UpdateProps();
    }

    void OnPropMouseDown(GameObject sender)
    {
        var xx = sender.GetComponentInChildren<PropUIData>();
        if (xx != null)
        {
            m_dragData = xx.Prop;
            ShowPropPanel();
        }

    }

    private void ShowPropPanel()
    {
        if (m_dragData == null)
            return;
        // The sell button is built for every case, but only some cases use it.
        var b1 = new ViewBtnSell(OnSellSuccess);
        switch (m_dragData.PropType)
        {
            case EmPropType.None:
                break;
            case EmPropType.Equipment:
                Gui.ShowEquipTip(m_dragData, b1, null);
                break;
            case EmPropType.ZpAccess:
                var b1l = new ViewBtnUsePack(OnUseZpSuccess);
                Gui.ShowPropTip(m_dragData, b1l, null);
                break;
            case EmPropType.Normal:
                Gui.ShowPropTip(m_dragData, b1, null);
                break;
            case EmPropType.Package:
                var b2 = new ViewBtnUsePack(OnUsePackSuccess);
                Gui.ShowPropTip(m_dragData, b2, null);
                break;
            case EmPropType.Consume:
                var b3 = new ViewBtnUseConsume(OnUseConsumSuccess);
                // Consumables get two buttons, use first and sell second.
                Gui.ShowPropTip(m_dragData, b3, b1);
                break;
            case EmPropType.EquipExp:
                Gui.ShowPropTip(m_dragData, b1, null);
                break;
            case EmPropType.HeroFragment:
                string words = string.Empty;
                var yourCount = m_dragData.Count;
                int needcount = 0;
                rhd = PlayerData.GetRedHero(m_dragData.RealID);
                if (rhd == null)
                {
                    // A hero the player does not own takes its fragment requirement from config,
                    // and a hero the player owns takes it from the star table.
                    var displayHero = ConfigManager.GetConfig<ModelConfigItem>(m_dragData.RealID);
                    needcount = displayHero.NeedCount;
                    words = "([FFFF00]" + (yourCount) + "[-]/" + needcount + ")" + "召唤碎片";
                    if (yourCount < needcount)
                    {
                        var bb = new ViewBtn();
                        bb.BtnName = "确认";
                        bb.CallBack = OnGuanbiBtn;
                        Gui.ShowPropTip(m_dragData, bb, null, false, words);
                    }
                    else
                    {
                        var b4 = new ViewBtn { BtnName = "武将召唤", CallBack = OnHeroGet };//召唤武将
                        Gui.ShowPropTip(m_dragData, b4, null, false, words);
                    }


                }
                else
                {

                    // Looks up the star after the current one, so a hero at star 2 needs
                    // s_piecesStar[3] = 110 fragments.
                    needcount = GetNextStarPieces(rhd.BattleData.StarLevel + 1);
                    words = "([FFFF00]" + yourCount + "[-]/" + needcount + ")" + "升星碎片";
                    if (yourCount < needcount)
                    {
                        var bb = new ViewBtn();
                        bb.BtnName = "确认";
                        bb.CallBack = OnGuanbiBtn;
                        Gui.ShowPropTip(m_dragData, bb, null, false, words);
                    }
                    else
                    {
                        var b5 = new ViewBtn { BtnName = "武将升星", CallBack = OnHeroUpStar };
                        Gui.ShowPropTip(m_dragData, b5, null, false, words);
                    }
                }
                break;
            default:
                // Any prop type not listed above throws, so adding a new EmPropType needs a case
                // here.
                throw new ArgumentOutOfRangeException();
        }
    }

    void OnGuanbiBtn(IProp obj)
    {
    }

    void OnHeroGet(IProp obj)//武将召唤
    {
        var gui = AppRoot.GetInstance<GameUIManager>();
        // Uses the stored m_dragData and not the obj argument.
        gui.ShowHeroPieceui(EmMainUIBtnFuncType.BagUI, m_dragData.RealID.ToString());
    }
    void OnHeroUpStar(IProp obj)//武将升星
    {
        var gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowHeroViewUi(rhd, EmMainUIBtnFuncType.BagUI, 0, 0);
    }

    public static int GetNextStarPieces(int starLevel)
    {
        // Levels from 0 to 5 read the table, and 6 or more return 999, which caps the count shown
        // in the tip.
        if (starLevel < s_piecesStar.Length)
        {
            return s_piecesStar[starLevel];
        }
        return 999;
    }

    private void OnUsePackSuccess(BagPackUseRes obj)
    {
        print(1111);
        // The pack's contents are added before one copy of the pack is removed at its bag index,
        // and only a BagPropData can be removed this way.
        foreach (var item in obj.bagItems)
        {
            PlayerData.AddProp(item);
        }

        var z = m_dragData as BagPropData;
        if (z != null)
        {
            PlayerData.DelPropByBindex(z.Index, 1);
            UpdateProps();
        }

    }

    private void OnUseZpSuccess(BagPackUseRes obj)
    {
        var Tablemanager = AppRoot.GetInstance<TableManager>();
        // The ID compared here chooses both the gold-mode flag and the argument for the refresh
        // call.
        if (this.m_dragData.RealID == "5500090")
        {
            Tablemanager.IsGoldMod = false;
            Tablemanager.GetRefreshPriceZp(6);
        }
        else
        {
            Tablemanager.IsGoldMod = true;
            Tablemanager.GetRefreshPriceZp(5);
        }
    }

    private enum EmRoleAtr
    {
        VALUE_ITEM_TYPE_ENERGY = 1,
        VALUE_ITEM_TYPE_FOOD = 2,
        VALUE_ITEM_TYPE_BOUND2 = 3,
        VALUE_ITEM_TYPE_GOLD = 4,
        VALUE_ITEM_TYPE_EXP = 5,
        VALUE_ITEM_TYPE_TOKENS = 6,
    }

    private void OnUseConsumSuccess(BagConsumUseRes obj)//消耗品使用
    {
        // The use count arrives as a string; int.Parse throws if it is not a valid integer.
        var count = int.Parse(obj.useCount);
        // Casts a raw effect type onto EmRoleAtr, and values outside 1 to 6 reach the default case
        // and throw.
        var type = (TownBagPanel.EmRoleAtr)obj.valueItem.eft_type;
        string words = string.Empty;
        var cost = new PlayerCost();
        switch (type)
        {
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_ENERGY:
                // Energy and experience are applied through their own calls, so for them the
                // PlayerCost keeps its default values when Cost is called below.
                PlayerData.EnergyChange(obj.valueItem.eft_value * count);
                words = "GetEnergy";
                break;
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_FOOD:
                // Gains are stored negated in the PlayerCost, the same sign GetSellCost uses for
                // gold from a sale.
                cost.Food = -obj.valueItem.eft_value * count;
                words = "GetFood";
                break;
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_BOUND2:
                cost.Ingot = -obj.valueItem.eft_value * count;
                words = "GetIngot";
                break;
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_GOLD:
                cost.Gold = -obj.valueItem.eft_value * count;
                words = "GetGold";
                break;
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_EXP:
                // 判断是否升级
                if (obj.roleUpgradeAwards != null)
                {
                    // When the server sends level-up awards, LevelUp is called and Exp is not
                    // added directly.
                    PlayerData.LevelUp(obj.roleUpgradeAwards);
                }
                else
                {
                    PlayerData.Exp += obj.valueItem.eft_value * count;
                }
                words = "GetExp";
                break;
            case TownBagPanel.EmRoleAtr.VALUE_ITEM_TYPE_TOKENS:
                cost.Honor = -obj.valueItem.eft_value * count;
                words = "GetHonor";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        PlayerData.Cost(cost);
        var gui = AppRoot.GetInstance<GameUIManager>();
        var wordFormat = LocalizationManager.GetShowWord(words);
        // The shown amount is eft_value times count; for example 50 per item with use count "3"
        // fills the format with 150.
        gui.ShowWord(string.Format(wordFormat, obj.valueItem.eft_value * count));
        // This cast is direct, so m_dragData must be a BagPropData here or it throws.
        PlayerData.DelPropByBindex(((BagPropData)m_dragData).Index, count);
        UpdateProps();
    }

    private void OnSellSuccess(SellRes obj)
    {
        PlayerCost cost = GetSellCost(obj);
        PlayerData.Cost(cost);

        var z = m_dragData as BagPropData;
        if (z != null)
        {
            // Removes the number of items the response says were sold, not a fixed one.
            PlayerData.DelPropByBindex(z.Index, obj.count);
            UpdateProps();
        }
    }

    private static PlayerCost GetSellCost(SellRes sellRes)
    {
        // Sale proceeds are written as negative gold cost.
        return new PlayerCost { Gold = -sellRes.gold };
    }

    protected override void OnClose()
    {
        // The main UI is shown before the base close runs.
        ShowMainUI();
        base.OnClose();
    }

    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);
        StartCoroutine(InitData());
    }

    IEnumerator InitData()
    {
        // Polls once per frame until the game is ready, then waits for hero data and then for bag
        // props before the first draw.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        yield return StartCoroutine(PlayerData.WaitGetHero());
        yield return StartCoroutine(PlayerData.WaitGetBagProps());
        UpdateProps();
    }

    void OnPageChange(UIPageControl.PageChangeEventArg arg)
    {
        UpdateProps();
    }

    private List<Transform> m_grids;
    private const int c_maxPageCount = 16;

    /// <summary>
    /// Finds the slots item1 to item16 under ani/center/items the first time it is called and
    /// caches them, so those children must exist.
    /// </summary>
    List<Transform> GetPropGrids()
    {
        if (m_grids == null)
        {
            m_grids = new List<Transform>();
            for (int i = 0; i < c_maxPageCount; i++)
            {
                var index = i + 1;
                var trans = transform.Find("ani/center/items/item" + index);
                m_grids.Add(trans);
            }
        }
        return m_grids;
    }

    PropUIData GetIconGrid(int index)
    {
        var grids = GetPropGrids();
        // The modulo keeps any index inside the 16 cached slots.
        return grids[index % c_maxPageCount].GetComponentInChildren<PropUIData>();
    }

    void UpdateProps()
    {
        // Every slot is cleared first, so slots with no prop on a partly filled page stay empty.
        HideAllPropIcon();

        var props = new List<BagPropData>();

        switch (m_ftype)
        {
            case PanelType.All:
                props = PlayerData.GetBagProps();
                break;
            case PanelType.Daoju:
                props = PlayerData.GetBagDaoju();
                break;
            case PanelType.Zhuangbei:
                props = PlayerData.GetBagEquips();
                break;
            case PanelType.Suipian:
                props = PlayerData.GetBagPieces();
                break;
        }

        // Integer division rounds up to whole pages: 16 props give 1 page and 17 give 2; an empty
        // list gives (-1)/16 + 1 = 1, so PageMax is never 0.
        BagPage.PageMax = Mathf.Max((props.Count - 1) / c_maxPageCount + 1, 1);

        // Positions are 1-based, so page 2 gives startIndex 17 and endIndex 33, which shows props
        // 17 to 32 in slots 0 to 15.
        var startIndex = (BagPage.Page - 1) * 16 + 1;
        var endIndex = startIndex + c_maxPageCount;

        // Sorts the returned list in place by bag index, so slot order follows bag order.
        props.Sort((x1, x2) =>
        {
            return x1.Index.CompareTo(x2.Index);
        });

        for (int i = 1; i <= props.Count; i++)
        {
            if (i >= startIndex && i < endIndex)
            {
                int index = (i - 1) % c_maxPageCount;
                ShowPropIcon(index, props[i - 1]);
            }
        }
    }

    private void ShowPropIcon(int index, BagPropData prop)
    {
        var propgrid = GetIconGrid(index);
        ShowIcon(propgrid, prop);
    }

    void HideAllPropIcon()
    {
        for (int i = 0; i < c_maxPageCount; i++)
        {
            HidePropIcon(i);
        }
    }
    void HidePropIcon(int index)
    {
        var propgrid = GetIconGrid(index);
        propgrid.Prop = null;
        HideIcon(propgrid);
    }

    void ShowIcon(PropUIData propgrid, IProp prop)
    {
        PropGridHelp.ShowIcon(propgrid, prop);
    }

    void HideIcon(PropUIData propgrid)
    {
        var ss = propgrid.GetComponent<UISprite>();
        // Zero alpha hides the icon sprite while the slot stays in place.
        ss.color = new Color(1, 1, 1, 0);

        // The frame and the label are looked up on the slot's parent, and each is skipped when it
        // is missing.
        var frame = ObjectHelp.GetChildComponent<UISprite>(propgrid.transform.parent, "spframe");
        if (frame != null)
        {
            frame.spriteName = "frame1";
        }

        var slable = propgrid.transform.parent.GetComponentInChildren<UILabel>();
        if (slable != null)
        {
            slable.text = string.Empty;
        }
    }

}
