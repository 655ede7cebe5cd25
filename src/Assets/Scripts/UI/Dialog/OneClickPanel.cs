/*
 * Lets the player set troop counts for up to six unit rows (ocs), capped by a troop capacity from
 * the level of building "103001" and by the player's gold, then hires the difference. Show either
 * restores counts saved after the last hire or loads a per-level config preset, hides rows whose
 * units are not yet open, and shrinks the layout to fit. OnClickQueren sends the ids and extra
 * counts; the response handler adds them to the units, saves the new counts, charges the shown
 * gold and closes.
 */
using GameData;
using LingKingLib;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OneClickPanel : ConfirmPanelBase
{
    public UISprite Spr_bg;
    public GameObject Buttom;
    public UILabel Lab_gold;
    public UILabel Lab_wdbl1;
    public UILabel Lab_wdbl2;
    /// <summary>
    /// Troop capacity: 20 plus twice the building level, set by Show. Example: level 5 gives 30.
    /// </summary>
    private int Max_renkou;
    public OneClickSlider[] ocs;
    private NetworkManager m_net;
    /// <summary>
    /// Parallel lists of unit ids and counts to hire, built by OnClickQueren and read by index in
    /// OnEmploySoliderRequireRes, so they must stay as built until the response arrives.
    /// </summary>
    private List<int> arr1;
    private List<int> arr2;

    internal override void Awake()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
    }

    public void Show(bool isTuijian = false)
    {
        Lab_gold.text = "0";
        Lab_wdbl1.text = "0";
        int buildingLevel = LocalStoreData.SBuilding.GetBuildingLevel("103001");
        Max_renkou = 20 + 2 * Mathf.FloorToInt((float)buildingLevel);
        Lab_wdbl2.text = "/" + Max_renkou.ToString();
        int length = ocs.Length;
        BlackHeroData data;
        bool flag = false;
        List<int> list = new List<int>();
        // Saved counts are used only when a previous hire stored "OneClickSolider" and no preset
        // was asked for.
        if (LocalStoreData.SOneClickSlider.HasKey("OneClickSolider") && !isTuijian)
        {
            flag = true;
        }
        else
        {
            OneClickSoliderConfigItem config = ConfigManager.GetConfig<OneClickSoliderConfigItem>(buildingLevel);
            list.Add(config.count1);
            list.Add(config.count2);
            list.Add(config.count3);
            list.Add(config.count4);
            list.Add(config.count5);
            list.Add(config.count6);
            flag = false;
        }
        int num3 = 0;
        for (int i = 0; i < length; i++)
        {
            int num5 = LocalStoreData.SBuilding.GetBuildingLevel("103001");
            // Row i covers unit id 4100001 + i and shows only once the building level reaches its
            // OpenLevelNeed; hidden rows are counted in num3.
            bool flag2 = num5 >= ConfigManager.GetConfig<HeroOpenConfigItem>(4100001 + i).OpenLevelNeed;
            if (flag2)
            {
                ocs[i].gameObject.SetActive(true);
                data = PlayerData.GetBlackHero(4100001 + i);
                // A missing unit is created at level 1 with count 0, so SetInfo can read
                // data.BattleData.Count.
                if ((data == null) && (data == null))
                {
                    BlackHeroBattleData battleData = new BlackHeroBattleData(new SerData.SerBlackHeroData
                    {
                        general_id = 4100001 + i,
                        type = 4100001 + i,
                        level = 1
                    });
                    battleData.Count = 0;
                    PlayerData.AddUnit(battleData);
                    data = PlayerData.GetBlackHero((4100001 + i).ToString());
                }
                if (flag)
                {
                    if (LocalStoreData.SOneClickSlider.HasKey((4100001 + i).ToString()))
                    {
                        ocs[i].SetInfo(20 + (2 * Mathf.FloorToInt((float)buildingLevel)), data.BattleData.Count, LocalStoreData.SOneClickSlider.GetInt((4100001 + i).ToString()));
                    }
                    else if (data != null)
                    {
                        ocs[i].SetInfo(20 + (2 * Mathf.FloorToInt((float)buildingLevel)), data.BattleData.Count, 0);
                    }
                    else
                    {
                        ocs[i].SetInfo(20 + (2 * Mathf.FloorToInt((float)buildingLevel)), 0, -1);
                    }
                }
                else
                {
                    Debug.Log(list[i]);
                    ocs[i].SetInfo(20 + (2 * Mathf.FloorToInt((float)buildingLevel)), data.BattleData.Count, list[i]);
                }
            }
            else
            {
                num3++;
                ocs[i].gameObject.SetActive(false);
            }
        }
        // Example: two hidden rows move the panel down 80, cut the background height to 0x27a
        // (634) minus 160 = 474, and raise the bottom bar by 160.
        base.transform.localPosition = new Vector3(0f, 0f, -300f) + new Vector3(0f, (float)(-num3 * 40), 0f);
        Spr_bg.transform.localScale = new Vector3(830f, (float)(0x27a - (num3 * 80)), 1f);
        Buttom.transform.localPosition = new Vector3(0f, 0f, 0f) + new Vector3(0f, (float)(num3 * 80), 0f);
    }

    /// <summary>
    /// -1 resums Now_gold over the first six rows, hidden ones included; another value is added to
    /// the label. The label changes only if the player can afford the total, and the return says
    /// whether it did.
    /// </summary>
    public bool SetLabGold(int gold = -1)
    {
        if (gold == -1)
        {
            int num = 0;
            for (int i = 0; i < 6; i++)
            {
                num += ocs[i].Now_gold;
            }
            if (PlayerData.RoleData.gold >= num)
            {
                Lab_gold.text = num.ToString();
                return true;
            }
            return false;
        }
        if (PlayerData.RoleData.gold >= (int.Parse(Lab_gold.text) + gold))
        {
            Lab_gold.text = (int.Parse(Lab_gold.text) + gold).ToString();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as SetLabGold, for troop usage against Max_renkou.
    /// </summary>
    public bool SetLabWdbl1(int renkou = -1)
    {
        if (renkou == -1)
        {
            int num = 0;
            for (int i = 0; i < 6; i++)
            {
                num += ocs[i].Now_renkou;
            }
            if (Max_renkou >= num)
            {
                Lab_wdbl1.text = num.ToString();
                return true;
            }
            return false;
        }
        if (Max_renkou >= (int.Parse(Lab_wdbl1.text) + renkou))
        {
            Lab_wdbl1.text = (int.Parse(Lab_wdbl1.text) + renkou).ToString();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts only active rows; when both totals fit, it updates the labels and gives each active
    /// row the troop room left and the player's gold.
    /// </summary>
    public bool check_gold_renkou()
    {
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < 6; i++)
        {
            if (ocs[i].gameObject.activeSelf)
            {
                num += ocs[i].Now_renkou;
                num2 += ocs[i].Now_gold;
            }
        }
        if ((Max_renkou >= num) && (PlayerData.RoleData.gold >= num2))
        {
            Lab_wdbl1.text = num.ToString();
            Lab_gold.text = num2.ToString();
            for (int j = 0; j < 6; j++)
            {
                if (ocs[j].gameObject.activeSelf)
                {
                    ocs[j].CheckAddShow(Max_renkou - num, PlayerData.RoleData.gold);
                }
            }
            return true;
        }
        return false;
    }

    public void OnClickQueren(GameObject sender)
    {
        arr1 = new List<int>();
        arr2 = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            if (ocs[i].gameObject.activeSelf)
            {
                // Integer division gives whole units, minus those already held. Example: 12 / 3 =
                // 4 with 1 held hires 3.
                int item = (ocs[i].Now_renkou / ocs[i].M_renkou) - ocs[i].m_nowCount;
                if (item > 0)
                {
                    arr1.Add(int.Parse(ocs[i].M_id));
                    arr2.Add(item);
                }
            }
        }
        if (arr1.Count > 0)
        {
            StartCoroutine(m_net.EmploySoliderRequire(new Action<GameResponseBase>(OnEmploySoliderRequireRes), arr1, arr2));
        }
    }

    private void OnEmploySoliderRequireRes(GameResponseBase obj)
    {
        LocalStoreData.SOneClickSlider.SetInt("OneClickSolider", 1);
        Debug.Log("OnEmploySoliderRequireRes");
        int count = arr1.Count;
        for (int i = 0; i < count; i++)
        {
            BlackHeroData blackHero = PlayerData.GetBlackHero(arr1[i].ToString());
            if (blackHero == null)
            {
                // A missing unit stops the loop, so no gold is charged and the panel stays open,
                // though earlier units were already updated.
                return;
            }
            blackHero.BattleData.Count += arr2[i];
            LocalStoreData.SOneClickSlider.SetInt(arr1[i].ToString(), blackHero.BattleData.Count);
        }
        PlayerData.Cost(new PlayerCost
        {
            Gold = int.Parse(Lab_gold.text),
            Food = 0,
            Ingot = 0
        });
        Close();
    }

    public void OnClickTuijian(GameObject sender)
    {
        Debug.Log("OnClickTuijian");
        Show(true);
    }
}
