/*
 * Drives an item-crafting panel that walks a breadcrumb trail of items down their recipes.
 * OnClickTop is the hub: it trims or refreshes the PropChildTop entries in Grid_top, remembers the
 * shown item in m_id, and then shows either the recipe view, filled by SetCompountIcon, or the
 * where-to-get view. SetCompountIcon writes owned and required counts into the material labels,
 * and OnClickBtnHc later parses those same labels before asking the server to craft m_id. The
 * craft reply updates player data and steps the trail back one entry. The where-to-get view can
 * also start a sweep of a stage; the sweep reply swaps this panel for the reward panel, and
 * OnClickReturn swaps back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SerData;
using GameData;
public class PropChildCompound : MonoBehaviour {

    /// <summary>
    /// Left-hand panel that is hidden while the sweep reward panel is shown and restored by
    /// OnClickReturn.
    /// </summary>
    public GameObject M_parentLeft;
    public MultyAtkRewardPanel Mardp;
    public EquipViewPanel Evp;
    /// <summary>
    /// Index 0 is the recipe view and index 1 is the where-to-get view; every branch at the end of
    /// OnClickTop leaves exactly one of them active.
    /// </summary>
    public GameObject[] Hc_Lj;
    public UIGrid Grid_top;
    public UILabel Hc_name;
    public UILabel Hc_gold;
    public UISprite Hc_icon;
    public UISprite Hc_iconFrame;
    /// <summary>
    /// Three material slots; index i here pairs with Hc_childLab[i] and Hc_texiao[i].
    /// </summary>
    public CompoundChild[] Hc_childIcon;
    /// <summary>
    /// Each holds child labels lab_num1 (owned count), lab_num2 (required count) and lab;
    /// SetCompountIcon writes them and OnClickBtnHc parses them back.
    /// </summary>
    public Transform[] Hc_childLab;
    public HeroViewTexiao[] Hc_texiao;
    /// <summary>
    /// Root item of the trail, set by Show; the trail returns to it once the last entry above it
    /// has been crafted.
    /// </summary>
    public string M_EquipId;
    private NetworkManager m_net;
    public GameObject Tx_hecheng;
    /// <summary>
    /// Stage id of the node last swept, before DoSweep rewrites it; the reward handler uses it to
    /// look up MapHardConfigItem.
    /// </summary>
    public int Now_saodangId;
    /// <summary>
    /// Sender of the last sweep click, kept so OnSaodangClick can repeat the sweep without a
    /// sender.
    /// </summary>
    public GameObject Now_gb;
    /// <summary>
    /// Rewritten stage id actually sent to the server, used for the red-point update.
    /// </summary>
    int LastSaodangId;
    public GameObject[] Scene;
    public GameObject Des;
    /// <summary>
    /// Undoes the view swap made by OnBattleRewardRes: shows this panel and the left panel, and
    /// hides the reward panel.
    /// </summary>
    public void OnClickReturn(GameObject sender)
    {
        gameObject.SetActive(true);
        M_parentLeft.SetActive(true);
        Mardp.gameObject.SetActive(false);
    }
    /// <summary>
    /// Passing the current entry count as the index puts it past every existing entry, so
    /// OnClickTop removes nothing and takes its switch-to-icon-scene branch; with an empty grid its
    /// loop does nothing.
    /// </summary>
    public void OnClickPf(string propId,bool isEquip)
    {
        int numTop = Grid_top.transform.childCount;
        Debug.Log("OnClickPf");
        OnClickTop(numTop, propId, isEquip);
    }
    //点击合成
    public void OnClickBtnHc(GameObject sender)
    {
        // Checks only the active material rows, using counts from the label text SetCompountIcon
        // wrote, so int.Parse throws if that text is not a number. For example, lab_num1 "2"
        // against lab_num2 "3" stops here with the not-enough-materials message.
        for (int i = 0; i < 3; i++)
        {
            if (Hc_childLab[i].gameObject.activeSelf)
            {
                int numChild = int.Parse(ObjectHelp.GetChildComponent <UILabel>(Hc_childLab [i], "lab_num1").text);
                int num2 = int.Parse(ObjectHelp.GetChildComponent <UILabel>(Hc_childLab [i], "lab_num2").text);
                if (numChild < num2)
                {
                    Debug.Log("合成素材不足");
                    GameUIManager gameUIMgr2 = AppRoot.GetInstance<GameUIManager>();
                    gameUIMgr2.ShowWord("合成条件不足", new Vector3(0, 0, -400), new Vector3(0, 200, -400), Color.red);
                    return;
                }
            }
        }
        // The gold check also reads the cost back from Hc_gold's text rather than from the config.
        if (PlayerData.RoleData.gold < int.Parse(Hc_gold.text))
        {
            GameUIManager gameUIMgr2 = AppRoot.GetInstance<GameUIManager>();
            gameUIMgr2.ShowWord("合成金币不足", new Vector3(0, 0, -400), new Vector3(0, 200, -400), Color.red);
            return;
        }
        int num = Grid_top.transform.childCount;
        PropChildTop topChild = ObjectHelp.GetChildComponent <PropChildTop>(Grid_top.transform, (num - 1).ToString());
        // m_id is the item last shown by OnClickTop, which is the item this recipe makes.
        StartCoroutine(m_net.ComposeEquipment(OnComposeEquipmentRes, m_id));
    }
    /// <summary>
    /// Applies the craft result locally, then moves the trail back one step so the parent recipe
    /// shows updated counts.
    /// </summary>
    private void OnComposeEquipmentRes(EquipCompoundRes obj)
    {
        Debug.Log("OnComposeEquipmentRes");
        // Deactivating and then activating the effect object makes Unity run its OnEnable again,
        // even if it was already active.
        Tx_hecheng.SetActive(false);
        Tx_hecheng.SetActive(true);
        CompoundEffect();

        PlayerCost cost = new PlayerCost();
        cost.Gold = obj.consumeGold;
        PlayerData.Cost(cost);   

        if (obj.consumeItems != null)
        {
            // Keys are bag indexes as strings. A null value deletes the whole stack; otherwise the
            // difference to item_count is passed, so a stack of 5 with item_count 2 passes 3.
            foreach (KeyValuePair<string, SerBagPropData> var in obj.consumeItems)
            {
                Debug.Log(var.Key);
                SerBagPropData propSer = var.Value;
                if (propSer == null)
                {
                   
                    BagPropData prop = PlayerData.GetPropByIndex(int.Parse(var.Key));
                    if (prop != null)
                    {
                        PlayerData.DelProp(prop, prop.Count);
                    }
                }
                else
                {
                    BagPropData prop = PlayerData.GetPropByIndex(propSer.b_index);
                    if (prop != null)
                    {
                        PlayerData.DelProp(prop, prop.Count - propSer.item_count);
                    }
                }

            }
        }
        if (obj.composeItem != null)
        {
            PlayerData.AddProp(new SerBagPropData[] { obj.composeItem});
        }

        // Entries are named by index, so the second-to-last entry is the parent that needed this
        // crafted item; OnClickTop on it destroys the last entry.
        int num = Grid_top.transform.childCount;
        if (num > 1)
        {
            PropChildTop topChild = ObjectHelp.GetChildComponent<PropChildTop>(Grid_top.transform, (num - 2).ToString());
            OnClickTop(num - 2, topChild.PropID);
        }
        else
        {
            // With one entry or none, the root item is shown again and the equipment view is
            // refreshed.
            OnClickTop(0, M_EquipId);
            Evp.ChangeCompound();
            Evp.ShuaxinHeroEquips();
        }
    }
    /// <summary>
    /// Shows the effect sprite over each active material slot, copying that slot's icon.
    /// </summary>
    void CompoundEffect()
    {
        for(int i=0;i<3;i++)
        {
            if(Hc_childIcon[i].gameObject.activeSelf)
            {
                Hc_texiao[i].gameObject.SetActive(true);
                Hc_texiao[i].GetComponent<UISprite>().spriteName = Hc_childIcon[i].Spr_icon.spriteName;
            }
        }
    }

    public void OnSaodangClick()
    {
        OnClickSaodang(Now_gb);
    }
    /// <summary>
    /// Requires player level 7; the sender's parent must carry an AccessNode, which DoSweep reads.
    /// </summary>
    public void OnClickSaodang(GameObject sender)
    {
        if (PlayerData.Lv < 7)
        {
            AppRoot.GetInstance<GameUIManager>().ShowWord("主角不满7级,未解锁", new Vector3(0, 120, -400), new Vector3(0, 140, -400), Color.green);
            return;
        }
        Now_gb = sender;
        int num = GetVipSweepCount();
        if (num == 0)
        {
            GameUIManager gameUIMgr = AppRoot.GetInstance<GameUIManager>();
            gameUIMgr.ShowWord("扫荡次数不足");
        }
        else
        {
            DoSweep();
        }

    }

    /// <summary>
    /// Remaining sweeps are 50 minus SweepCount, floored at 0; for example, SweepCount 53 gives 0
    /// and blocks the sweep.
    /// </summary>
    int GetVipSweepCount()
    {
        int nl = 50;
        int n2 = nl - PlayerData.SweepCount;
        if (n2 < 0)
        {
            n2 = 0;
        }
        return n2;
    }
    void DoSweep()
    {
        AccessNode ac = Now_gb.transform.parent.GetComponent<AccessNode>();
        // Only stages up to the player's current level can be swept.
        if (ac.M_guankaId <= LocalStoreData.SLevel.CurLevel)
        {
            int guanka = ac.M_guankaId;
            Now_saodangId = guanka;
            Debug.Log(guanka);
            // The id needs at least four digits. The fourth digit becomes the difficulty, and
            // every occurrence of the first four digits is replaced by the first three plus "1".
            // For example, 10125 gives difficulty 2 and id 10115.
            int nandu = Convert.ToInt32(guanka.ToString()[3].ToString());
            string g = guanka.ToString();
            string guankaG = g.Substring(0, 4);
            g = g.Replace(guankaG, g.Substring(0, 3) + 1);
            guanka = Convert.ToInt32(g);
            StartCoroutine(AttackLevelRequire(guanka, nandu));
        }
        else
        {
            Debug.Log("不可扫荡");
        }
        Debug.Log(ac.M_guankaId);
    }

    /// <summary>
    /// Sends a sweep request with result 1 and the player's hero as its only hero; the reply goes
    /// to OnBattleRewardRes.
    /// </summary>
    private IEnumerator AttackLevelRequire(int cid, int nandu)
    {
        NetworkManager Net = AppRoot.GetInstance<NetworkManager>();
        BattleConsume batConsume = new BattleConsume();
        batConsume.result = 1;
        batConsume.heros = new List<int>();
        batConsume.heros.Add(PlayerData.PlayerHeroID);
        LastSaodangId = cid;
        yield return StartCoroutine(Net.SweepBattlePost(cid, nandu, batConsume, OnBattleRewardRes));
    }
    /// <summary>
    /// Counts the sweep both in the daily cache counter and in SweepCount, which GetVipSweepCount
    /// reads.
    /// </summary>
    void OnBattleRewardRes(SerData.BattleRewardRes obj)
    {
        CacheData cacheData = AppRoot.GetInstance<CacheData>();
        cacheData.Num_add(0x0A, 1);  //每日扫荡记录
        PlayerData.SweepCount++;

        if (Evp.Confirm_sweep.activeSelf)
        {
            Evp.Confirm_sweep.SetActive(false);
        }
        RedPointManager redPointMgr = AppRoot.GetInstance<RedPointManager>();
        redPointMgr.OnMapNodeSaodang(LastSaodangId.ToString());

        // The config is looked up by the id from before the rewrite, while the red point above
        // uses the rewritten id.
        MapHardConfigItem config = ConfigManager.GetConfig<MapHardConfigItem>(Now_saodangId);

        BattleManager batMgr = AppRoot.GetInstance<BattleManager>();
        RewardOldData reward = batMgr.DealResultValueInPVE(obj, true, config.Energy, true);
        // Swaps this panel and the left panel out for the reward panel; OnClickReturn reverses
        // this.
        M_parentLeft.SetActive(false);
        Mardp.gameObject.SetActive(true);
        Mardp.Show(obj, reward, config.Exp);
        gameObject.SetActive(false);
        
        GameUIManager gameUIMgr = AppRoot.GetInstance<GameUIManager>();
        gameUIMgr.ShowWord("扫荡成功", new Vector3(0, 0, -400), new Vector3(0, 200, -400), Color.green);
        PlayerCost cost = new PlayerCost();
        cost.Gold = obj.gold;
        PlayerData.Cost(cost);
        PlayerData.Exp += obj.exp;
        // Items are added one at a time, each in its own one-element array.
        if (obj.items != null)
        {
            int index = 0;
            foreach (SerBagPropData prop in obj.items)
            {
                PlayerData.AddProp(new SerBagPropData[] { prop});
                index++;
            }
        }
        // When the reply carries level-up awards, the level-up UI is shown and this panel is
        // scaled to zero rather than deactivated.
        if (obj.roleUpgradeAwards != null)
        {
            GameUIManager gameUIMgr2 = AppRoot.GetInstance<GameUIManager>();
            gameUIMgr2.ShowLevelUpUI(0f, PlayerData.RoleData, obj.roleUpgradeAwards, null);
            gameObject.transform.localScale = Vector3.zero;
        }
        Evp.ShuaxinHeroEquips();
    }
    /// <summary>
    /// m_net is used by OnClickBtnHc, so Awake must have run before a craft click.
    /// </summary>
    public void Awake()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
    }
    /// <summary>
    /// Sets the trail root and shows it as entry 0, trimming any deeper entries.
    /// </summary>
    public void Show(string equipId)
    {
        M_EquipId = equipId;
        OnClickTop(0, M_EquipId);
    }
    /// <summary>
    /// Re-shows the root only if one was set before.
    /// </summary>
    public void Show2()
    {
        if (M_EquipId != string.Empty)
        {
            OnClickTop(0, M_EquipId);
        }
    }
    /// <summary>
    /// Item last passed to OnClickTop; OnClickBtnHc crafts this id.
    /// </summary>
    string m_id;
    /// <summary>
    /// Walks the entries from the last one down. Entries past numTop are destroyed, and at numTop
    /// the entry is reshown and the walk stops. If numTop is past every entry, the first step
    /// instead switches Scene to its second object and shows the item in IconShow. Unity defers
    /// Destroy to the end of the frame, so childCount read later in the same frame still counts
    /// those entries.
    /// </summary>
    public void OnClickTop(int numTop, string propId, bool isEquip = true)
    {
        m_id = propId;

        int num = Grid_top.transform.childCount;
        for (int i = num - 1; i >= 0; i--)
        {
            if (i > numTop)
            {
                Destroy(Grid_top.transform.FindChild(i.ToString()).gameObject);
            }
            else if (i == numTop)
            {
                PropChildTop topChild1 = Grid_top.transform.FindChild(i.ToString()).GetComponent<PropChildTop>();
                topChild1.Show(propId, isEquip);
                break;
            }
            else if (i < numTop)
            {
                Scene[0].SetActive(false);
                Scene[1].SetActive(true);
                Des.SetActive(false);
                IconShow iconshow = GetComponentInChildren<IconShow>();
                iconshow.Show(propId, isEquip);
                break;
            }
           
        }
        // Runs whenever Scene[1] is active, so after the branch above IconShow receives the same
        // item a second time.
        if (Scene[1].activeSelf)
        {
            IconShow iconshow = GetComponentInChildren<IconShow>();
            iconshow.Show(propId, isEquip);
        }
        // Equipment with a nonzero CompoundId gets the recipe view; other equipment and all
        // non-equipment items get the where-to-get view.
        if (isEquip)
        {
            EquipmentConfigItem equipConfig = ConfigManager.GetConfig<EquipmentConfigItem>(propId);
            //有合成 合成界面 无合成 列表界面
            if (equipConfig.CompoundId != 0)
            {
                Hc_Lj[0].SetActive(true);//（合成）界面
                Hc_Lj[1].SetActive(false);//(lujing)界面
                SetCompountIcon(propId, equipConfig.CompoundId);
            }
            else
            {
                Hc_Lj[0].SetActive(false);
                Hc_Lj[1].SetActive(true);
                Hc_Lj[1].GetComponent<Access>().SetLujingShow(propId);
            }
        }
        else//物品
        {
            Hc_Lj[0].SetActive(false);
            Hc_Lj[1].SetActive(true);
            Hc_Lj[1].GetComponent<Access>().SetLujingShow(propId);
        }
    }
    public void BrtRetrun()
    {
    }
    /// <summary>
    /// Fills the recipe view, and the gold label turns red when the player's gold is below the
    /// cost. Each of the three slots is hidden when its config id is 0. Otherwise it shows the
    /// owned count of the bag stack found for that id, or "0" if none, next to the required count,
    /// in red when owned is below required.
    /// </summary>
    private void SetCompountIcon(string propId, int compoundId)
    {
        PropConfigItem prop = ConfigManager.GetConfig<PropConfigItem>(propId);
        Hc_name.text = prop.Name;
        Hc_icon.spriteName = prop.Icon;
        Hc_iconFrame.spriteName = "frame" + prop.Grade;

        EquipCompoundConfigItem equipCompound = ConfigManager.GetConfig<EquipCompoundConfigItem>(compoundId);
        Hc_gold.text = equipCompound.UseGold.ToString();
        Hc_gold.color = PlayerData.RoleData.gold >= equipCompound.UseGold ? new Color(0.9f, 0.9f, 0.5f, 1f) : Color.red;
        // Only the first slot passes true as the second Show argument; the other two pass false.
        if (equipCompound.Equip1 != 0)
        {
            Hc_childIcon[0].gameObject.SetActive(true);
            Hc_childIcon[0].Spr_frame.enabled = true;
            Hc_childIcon[0].Show(equipCompound.Equip1.ToString(), true);
            Hc_childLab[0].gameObject.SetActive(true);
            BagPropData tempProp = PlayerData.GetOnePropByCfgID(equipCompound.Equip1);
            UILabel lab1 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[0],"lab_num1");
            UILabel lab2 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[0], "lab_num2");
            UILabel lab = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[0], "lab");
            int tempCount = equipCompound.Equip1_count;
            if (tempProp != null)
            {
                int num = tempProp.Count;
                lab1.text = num.ToString();
                if (num < tempCount) {
                    lab1.color = Color.red; lab2.color = Color.red;
                }
                else
                {
                    lab1.color =Color.yellow; lab2.color = Color.yellow;
                }
                lab.color = lab1.color;
            }
            else
            {
                lab1.text = "0";
                lab1.color = Color.red; lab2.color = Color.red; lab.color = lab1.color;
            }
            ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[0], "lab_num2").text = tempCount.ToString();
          
        }
        else
        {
            Hc_childIcon[0].gameObject.SetActive(false);
            Hc_childIcon[0].Spr_frame.enabled = false;
            Hc_childLab[0].gameObject.SetActive(false);
        }
        if (equipCompound.Equip2 != 0)
        {
            Hc_childIcon[1].gameObject.SetActive(true);
            Hc_childIcon[1].Spr_frame.enabled = true;
            Hc_childIcon[1].Show(equipCompound.Equip2.ToString(), false);
            Hc_childLab[1].gameObject.SetActive(true);
            BagPropData tempProp = PlayerData.GetOnePropByCfgID(equipCompound.Equip2);
            UILabel lab1 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[1],"lab_num1");
            UILabel lab2 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[1], "lab_num2");
            UILabel lab = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[1], "lab");
            int tempCount = equipCompound.Equip2_count;
            if (tempProp != null)
            {
                int num = tempProp.Count;
                lab1.text = num.ToString();
                if (num < tempCount) {
                    lab1.color = Color.red; lab2.color = Color.red;
                }
                else
                {
                    lab1.color =Color.yellow; lab2.color = Color.yellow;
                }
                lab.color = lab1.color;
            }
            else 
            {
                lab1.text = "0";
                lab1.color = Color.red; lab2.color = Color.red; lab.color = lab1.color;
            }
            ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[1], "lab_num2").text = tempCount.ToString();


        }
        else
        {
            Hc_childIcon[1].gameObject.SetActive(false);
            Hc_childIcon[1].Spr_frame.enabled = false;
            Hc_childLab[1].gameObject.SetActive(false);
        }
        if (equipCompound.Equip3 != 0)
        {
            Hc_childIcon[2].gameObject.SetActive(true);
            Hc_childIcon[2].Spr_frame.enabled = true;
            Hc_childIcon[2].Show(equipCompound.Equip3.ToString(), false);
            Hc_childLab[2].gameObject.SetActive(true);
            BagPropData tempProp = PlayerData.GetOnePropByCfgID(equipCompound.Equip3);
            UILabel lab1 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[2],"lab_num1");
            UILabel lab2 = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[2], "lab_num2");
            UILabel lab = ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[2], "lab");
            int tempCount = equipCompound.Equip3_count;
            if (tempProp != null)
            {
                int num = tempProp.Count;
                lab1.text = num.ToString();
                lab1.color = num < tempCount ? Color.red : Color.white;
                lab2.color = lab1.color;
                lab.color = lab1.color;
            }
            else
            {
                lab1.text = "0";
                lab1.color = Color.red; lab2.color = lab1.color; lab.color =lab1.color;
            }
            ObjectHelp.GetChildComponent<UILabel>(Hc_childLab[2], "lab_num2").text = tempCount.ToString();


        }
        else
        {
            Hc_childIcon[2].gameObject.SetActive(false);
            Hc_childIcon[2].Spr_frame.enabled = false;
            Hc_childLab[2].gameObject.SetActive(false);
        }
    }
}
