/*
 * Shows one camp unit slot in a BuildCampPanel. InitData stores the config item and panel, then
 * ShowData looks up the player's unit and opens the slot when building 103001's level reaches
 * OpenLevelNeed. An open slot with no unit gets a level-1 unit registered in PlayerData. Labels,
 * icon and lock sprite are set for the open or locked state, and population totals are computed.
 * Clicks go to the panel, and UpdateData redraws the slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

/// <summary>
/// OnClick is only delivered when the UI raycast hits a collider, so the BoxCollider is required.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class BuildCampControl : MonoBehaviour
{
    public HeroOpenConfigItem CfgData { get; private set; }

    public BlackHeroData Herodata { get; set; }

    public bool Open { get; private set; }

    public UISprite Spr_redPoint;
    public UILabel LbLv;
    public UILabel LbName;
    public UILabel LbCount;
    public UISprite SpIcon;
    public UISprite SpSelect;
    public UISprite SpLock;

    /// <summary>
    /// Population cost of one unit, taken from the model config.
    /// </summary>
    public int m_renkou;
    /// <summary>
    /// Per-unit cost times unit count, for example 3 × 10 = 30; it is 0 while the slot is locked
    /// because count stays 0.
    /// </summary>
    public int m_allRK;

    public bool LockState { get; private set; }

    private BuildCampPanel m_panel;

    /// <summary>
    /// Must run before any click, since OnClick uses the panel stored here.
    /// </summary>
    public void InitData(HeroOpenConfigItem data, BuildCampPanel panel)
    {
        CfgData = data;
        m_panel = panel;
        ShowData();
    }

    /// <summary>
    /// Pops the slot to 1.1 scale for 0.05 s and back to 1 on every redraw.
    /// </summary>
    IEnumerator Ani()
    {
        TweenScale.Begin(gameObject,0.05f,new Vector3(1.1f,1.1f,1.1f));
        yield return new WaitForSeconds(0.05f);
        TweenScale.Begin(gameObject,0.05f,Vector3.one);
    }

    void ShowData()
    {
        StartCoroutine(Ani());
        Herodata = PlayerData.GetBlackHero(CfgData.ID);
        int count = 0, level = 1;
        const int campBuildingId = 103001;
        int campLevel = LocalStoreData.SBuilding.GetBuildingLevel(campBuildingId.ToString());
        Open = campLevel >= CfgData.OpenLevelNeed;
        if (Open)
        {
            if (Herodata == null)
            {
                // general_id and type are both set from CfgData.ID. Herodata is then fetched again
                // so it refers to the unit registered in PlayerData.
                BlackHeroBattleData data = new BlackHeroBattleData(new SerBlackHeroData() {general_id = Convert.ToInt32(CfgData.ID), type = Convert.ToInt32(CfgData.ID), level = 1});
                PlayerData.AddUnit(data);
                Herodata = PlayerData.GetBlackHero(CfgData.ID);
               
            }
            level = (int) Herodata.BattleData.Level;
            count = (int) Herodata.BattleData.Count;
            // Always false here, because this branch runs only when Open is true.
            LockState = !Open;
        }
        else
        {
            LockState = true;
        }

        ModelConfigItem mci = ConfigManager.GetConfig<ModelConfigItem>(CfgData.ID);
        if (Open)
        {
            LbLv.text = "LV" + level;
            LbCount.text = count.ToString();
            LbCount.color=new Color(0.77f,0.92f,0.03f);
            LbName.text = mci.Name;
            LbName.transform.localScale=new Vector3(18f,18f);
            LbName.color = Color.white;
            LbName.OutLineSize = 2f;
            LbName.EftOutline=true;
            SpIcon.color = Color.white;
        }
        else
        {
            LbLv.text = string.Empty;
            LbCount.text = string.Empty;
            LbName.transform.localScale=new Vector3(18f,18f);
            LbName.text = CfgData.OpenLevelNeed+"级开启";
            LbName.color=new Color(0.28f,0.17f,0.025f);
            SpIcon.color = Color.gray;
            // Only the locked branch hides the red point; the open branch leaves it as it is.
            Spr_redPoint.enabled = false;
        }

        SpLock.enabled = LockState;
        SpIcon.spriteName = mci.DefaultModel;
        m_renkou = mci.CostPopulation;
        m_allRK = m_renkou*count;
    }

    /// <summary>
    /// Reads the level-limit config for the current camp level and returns its field for the six
    /// listed IDs; any other ID returns 0.
    /// </summary>
    int GetSoliderCanMaxLv(string soliderId)
    {

        const int campBuildingId = 103001;
        int campLevel = LocalStoreData.SBuilding.GetBuildingLevel(campBuildingId.ToString());
        SoliderLevelLimitConfigItem solderLv = ConfigManager.GetConfig<SoliderLevelLimitConfigItem>(campLevel);
        switch (soliderId)
        {
            case "4100001":
                return solderLv.lvMax_1;
            case "4100002":
                return solderLv.lvMax_2;
            case "4100003":
                return solderLv.lvMax_3;
            case "4100004":
                return solderLv.lvMax_4;
            case "4100005":
                return solderLv.lvMax_5;
            case "4100006":
                return solderLv.lvMax_6;
            default:
                return 0;
        }
    }

    public void UpdateData()
    {
        ShowData();
    }

    void OnClick()
    {
        // Hands this slot to the panel with false as the second argument.
        m_panel.SelectControl(this,false);
    }
}
