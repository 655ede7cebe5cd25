/*
 * Shows how to obtain pieces of one hero. ShowDate loads the hero's model and access configs by
 * id, writes the owned/needed piece count, and lays out either a text description or up to three
 * sweepable stages. CheckIsOpen then marks each stage as lit or greyed against
 * LocalStoreData.SLevel.CurLevel. Clicking a stage passes a player-level check and a sweep-count
 * check; DoSweep then turns the stage id into a request id and difficulty, and AttackLevelRequire
 * posts the sweep. OnBattleRewardRes updates counters, applies the rewards, and swaps the
 * description area for the reward panel until OnClickReturn swaps them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetHeroPiece : SUIMaskPanel
{
    /// <summary>
    /// 0,1,2三个亮的图
    /// </summary>
    public GameObject[] BrtShaodang;
    /// <summary>
    /// 未开启
    /// </summary>
    public GameObject[] NoOpen;
    /// <summary>
    /// 哪个可以刷出来啊
    /// </summary>
    public GameObject[] ListShaodang;
    /// <summary>
    /// table tuijian
    /// </summary>
    public GameObject[] Tables;
    /// <summary>
    /// 主英雄名字
    /// </summary>
    public UILabel HeroName;
    /// <summary>
    /// 主英雄碎片
    /// </summary>
    public UILabel HeroPiece;
    /// <summary>
    /// 主英雄碎片说明英雄的名字章节
    /// </summary>
    public UILabel[] NameShodang;
    /// <summary>
    /// 主英雄碎片说明英雄的地图名
    /// </summary>
    public UILabel[] NameMap;
    /// <summary>
    /// 推荐说明
    /// </summary>
    public UILabel Des;
    /// <summary>
    /// 英雄头像
    /// </summary>
    public UISprite HeroIcon;
    /// <summary>
    /// 关卡头像
    /// </summary>
    public UISprite[] MapIcons;

    /// <summary>
    /// 数据
    /// </summary>
    private ModelConfigItem m_data;
    /// <summary>
    /// Access config for m_id: DesType, the description, and up to three stage ids, where 0 leaves
    /// a slot out.
    /// </summary>
    private AccessConfigItem m_cfg;
    /// <summary>
    /// 英雄ID=碎片ID
    /// </summary>
    private string m_id;
    public EquipViewPanel Evp;

    /// <summary>
    /// Stage id as configured, before DoSweep rewrites it; the reward handler looks up
    /// MapHardConfigItem with it.
    /// </summary>
    public int NowSaodangId;//选中的需要的扫荡关卡

    public MultyAtkRewardPanel2 ShaoDangShow;
    public GameObject DesShow;

    /// <summary>
    /// Stage id picked from the clicked slot; a sender name other than "1".."3" leaves the last
    /// value in place.
    /// </summary>
    public int Gid;
    public GameObject Now_gb;
    /// <summary>
    /// Rewritten request id, passed to the red point manager when the reply arrives.
    /// </summary>
    private int m_lastSaodangId;
    public void Show(string id)
    {
        ShowDate(id);
    }



    private void ShowDate(string id)
    {
        m_id = id;
        m_data = ConfigManager.GetConfig<ModelConfigItem>(id);
        m_cfg = ConfigManager.GetConfig<AccessConfigItem>(id);
        var p = PlayerData.GetOneHeroPiece(id);
        HeroIcon.spriteName = id;
        // Shows owned over needed, e.g. 12 pieces of 80 gives "(12/80)".
        HeroPiece.text = "(" + p.ToString() + "/" + m_data.NeedCount.ToString() + ")";
        HeroName.text = m_data.Name;
        // DesType 1 shows only the description table and 2 only the stage list; any other value
        // leaves both tables as they were.
        if (m_cfg.DesType == 1)
        {
            Tables[0].SetActive(false);
            Tables[1].SetActive(true);
            Des.text = m_cfg.Des;
        }
        else if (m_cfg.DesType == 2)
        {
            Tables[0].SetActive(true);
            Tables[1].SetActive(false);
            MapHardConfigItem mapcfg1 = ConfigManager.GetConfig<MapHardConfigItem>(m_cfg.Guanka_id1);
            ListShaodang[0].SetActive(true);
            NameShodang[0].text = m_cfg.Zhangjie1;
            NameMap[0].text = mapcfg1.Name;
            MapIcons[0].spriteName = mapcfg1.HeroIcon;
            // The second slot fills only when Guanka_id2 is set, and the third only when both ids
            // 2 and 3 are set.
            if (m_cfg.Guanka_id2 != 0)
            {
                MapHardConfigItem mapcfg2 = ConfigManager.GetConfig<MapHardConfigItem>(m_cfg.Guanka_id2);
                ListShaodang[1].SetActive(true);
                NameShodang[1].text = m_cfg.Zhangjie2;
                NameMap[1].text = mapcfg2.Name;
                MapIcons[1].spriteName = mapcfg2.HeroIcon;
                if (m_cfg.Guanka_id3 != 0)
                {
                    MapHardConfigItem mapcfg3 = ConfigManager.GetConfig<MapHardConfigItem>(m_cfg.Guanka_id3);
                    ListShaodang[2].SetActive(true);
                    NameShodang[2].text = m_cfg.Zhangjie2;
                    NameMap[2].text = mapcfg3.Name;
                    MapIcons[2].spriteName = mapcfg3.HeroIcon;
                }
            }
        }
        // Runs for every DesType, so the lock markers are set even when the stage list is hidden.
        CheckIsOpen(m_cfg);
    }
    //检测扫荡时候解锁
    public void CheckIsOpen(AccessConfigItem data)
    {
        // A stage counts as open when its id is no greater than CurLevel. This method only
        // switches markers on, never off.
        if (data.Guanka_id1 <= LocalStoreData.SLevel.CurLevel)
        {
            BrtShaodang[0].SetActive(true);
        }
        else
        {
            NoOpen[0].SetActive(true);
            MapIcons[0].Greyed = true;
        }
        if (data.Guanka_id2 != 0)
        {
            if (data.Guanka_id2 <= LocalStoreData.SLevel.CurLevel)
            {
                BrtShaodang[1].SetActive(true);
            }
            else
            {
                NoOpen[1].SetActive(true);
                MapIcons[1].Greyed = true;
            }
        }
        if (data.Guanka_id3 != 0)
        {
            if (data.Guanka_id3 <= LocalStoreData.SLevel.CurLevel)
            {
                BrtShaodang[2].SetActive(true);
            }
            else
            {
                NoOpen[2].SetActive(true);
                MapIcons[2].Greyed = true;
            }
        }
    }
    public void OnSaodangClick()
    {
         OnClickSaodang(Now_gb);
    }
    public void OnClickSaodang(GameObject sender)
    {
        // The level gate comes first; below level 7 nothing else is checked and Now_gb keeps its
        // old value.
        if (PlayerData.Lv < 7)
        {
            var ts = AppRoot.GetInstance<GameUIManager>();
            ts.ShowWord("主角不满7级,未解锁", new Vector3(0f, 120f, -400f), new Vector3(0, 140, -400), Color.green);
            return;
        }

        //先赋值，就算通过vip扩大上限，也不会消失
        Now_gb = sender;//临时判断那个能扫荡，不用传参数了

        if (GetVipSweepCount() == 0)
        {
            var ts = AppRoot.GetInstance<GameUIManager>();
            ts.ShowWord("扫荡次数不足");
        }
        else
        {
            DoSweep();
        }
    }

    private void DoSweep()//差roleinfo不用组队信息
    {
        if(Now_gb.name=="1")
        {
            Gid = m_cfg.Guanka_id1;
        }
        else if(Now_gb.name=="2")
        {
            Gid = m_cfg.Guanka_id2;
        }
        else if(Now_gb.name=="3")
        {
            Gid = m_cfg.Guanka_id3;
        }

        if (Gid <= LocalStoreData.SLevel.CurLevel)
        {
            int id = (Gid);
            NowSaodangId = id;//第一章的id
            Debug.Log(id);
            // The fourth digit becomes nandu, and the first four digits are replaced by the first
            // three plus "1" through string concatenation. For example, 10231 gives nandu 3 and
            // request id 10211. Ids shorter than four digits throw here.
            int nandu = Convert.ToInt32(id.ToString()[3].ToString());
            string str = id.ToString();
            string head = str.Substring(0, 4);
            str = str.Replace(head, str.Substring(0, 3) + 1);
            id = Convert.ToInt32(str);
            StartCoroutine(AttackLevelRequire(id, nandu));
        }
        else
        {
            Debug.Log("不可扫荡");
        }
    }

    IEnumerator AttackLevelRequire(int cid, int nandu)
    {
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();

        // Only the player's own hero is listed, with result 1.
        BattleConsume con = new BattleConsume { heros = new List<int>(), result = 1 };
        con.heros.Add(PlayerData.PlayerHeroID);
        m_lastSaodangId = cid;
        yield return StartCoroutine(net.SweepBattlePost(cid, nandu, con, OnBattleRewardRes));
    }

    int GetVipSweepCount()
    {
        // The cap is fixed at 50; e.g. SweepCount 48 leaves 2, and 53 clamps to 0.
        int vipSweepCount = System.Convert.ToInt32(50f);
        int dif = vipSweepCount - PlayerData.SweepCount;
        if (dif < 0) dif = 0;
        return dif;
    }


    private void OnBattleRewardRes(SerData.BattleRewardRes obj)
    {
        var cd = AppRoot.GetInstance<CacheData>();
        cd.Num_add(10, 1);
        // Counting the sweep here lowers what GetVipSweepCount returns on the next click.
        PlayerData.SweepCount++;

        var rm = AppRoot.GetInstance<RedPointManager>();
        rm.OnMapNodeSaodang(m_lastSaodangId.ToString());

        // The config comes from the original stage id in NowSaodangId, not from the rewritten
        // request id.
        var cfg = ConfigManager.GetConfig<MapHardConfigItem>(NowSaodangId);
        BattleManager battleManager = AppRoot.GetInstance<BattleManager>();
        var tmp = battleManager.DealResultValueInPVE(obj, true, cfg.Energy, true);

        DesShow.SetActive(false);
        ShaoDangShow.gameObject.SetActive(true);
        ShaoDangShow.Show(obj, tmp, cfg.Exp, null);


        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowWord("扫荡成功", new Vector3(0f, 0, -400), new Vector3(0f, 200f, -400f), Color.green);

        #region 角色奖励--扣costs  （异步队列）
        var consume = new PlayerCost();
        {
            consume.Gold = obj.gold;
        }
        PlayerData.Cost(consume);//异步队列
        #endregion

        #region 角色奖励--经验值
        PlayerData.Exp += obj.exp;//默认大于0
        #endregion

        #region 角色奖励--掉落物品 遍历添加
        if (obj.items != null)
        {
            int num = 0;
            foreach (var v in obj.items)
            {
                // Each dropped item is added with its own AddProp call.
                PlayerData.AddProp(new SerData.SerBagPropData[] { v });
                num++;
            }
        }
        #endregion

        #region 角色奖励--升级
        if (obj.roleUpgradeAwards != null)
        {
            var gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowLevelUpUI(0f, PlayerData.RoleData, obj.roleUpgradeAwards, null, true);
            // Scaling to zero hides this panel behind the level-up UI without closing it.
            gameObject.transform.localScale = Vector3.zero;
        }
        #endregion
    }

    public void OnClickReturn(GameObject sender)
    {
        // Reverses the swap made in OnBattleRewardRes.
        DesShow.SetActive(true);
        ShaoDangShow.gameObject.SetActive(false);

    }

    public void OnClose()
    {
        Close();
    }
    public void Show2()
    {
        GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
    }

    public void BrtClickToTuJian()
    {
        var util = AppRoot.GetInstance<GameUIManager>();
        // Opens the hero piece UI for the access config's ID, then closes this panel.
        util.ShowHeroPieceui(EmMainUIBtnFuncType.HeroUI, m_cfg.ID);
        Close();
    }
}
