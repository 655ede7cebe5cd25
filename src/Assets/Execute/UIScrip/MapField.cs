/*
 * Builds one area map's level nodes and fills them with star results. Start waits for the game to
 * be ready, lays out nodes in BuildAll, and waits for loading to end. It then takes battle data
 * from the CacheData cache or requests it. OnBattleRewardRes stores that data, sets each node's
 * stars and gives MapUI the star total. When BattleManager.BMapDirty is set, BuildAll picks a node
 * whose stars animate and a node that stays hidden until PlayDownAnim.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class MapField : MonoBehaviour
{
    /// <summary>
    /// 节点List
    /// </summary>
    public MapNodeUI[] m_nodeUILst;
    /// <summary>
    /// 操作UI
    /// </summary>
    public MapUI mapUI;
    public UILabel Energy;
    List<int> starLst = new List<int>();
    bool isCanClick=false;

    /// <summary>
    /// 当前地图所有关卡累计的星星
    /// </summary>
    int MapStarCount=0;
    bool IsMapBData = false;
    int bMapID = 0;

    bool bWantPlayAnim;
    MapNodeUI playStarObj;
    MapNodeUI playDownObj;
    int star;

    CacheData CData;
    GameManager gm;
	IEnumerator Start () 
    {
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        BuildAll();
        mapUI.ResetBoxs(m_nodeUILst.Length);
        gm = AppRoot.GetInstance<GameManager>();
        
        CData = AppRoot.GetInstance<CacheData>();
        // The map object's name is the key for its cached data in CData.MapData.
        CData.SelectMapName = name;
        while (gm.Loading)
        {
            yield return 1;
        }
        if (CData.MapData.ContainsKey(name))
        {
            OnBattleRewardRes(CData.MapData[name]);            
        }
        else
        {
            NetworkManager net = AppRoot.GetInstance<NetworkManager>();
            string ids = GetLevelNodeLst();
            // The cached path calls OnBattleRewardRes directly; this path hands it to the network
            // request as its callback.
            yield return StartCoroutine(net.GetAttackInfo(ids, OnBattleRewardRes));
        }                
        if (bWantPlayAnim)
        {
            StartCoroutine(PlayAnim());
        }        
    }

    IEnumerator PlayAnim()
    {        
        // Waits 0.2 s, then starts the star effect on the node from the finished battle, using the
        // star count saved in OnBattleRewardRes.
        yield return new WaitForSeconds(0.2f);
        if (playStarObj != null)
        {
            StartCoroutine(playStarObj.PlayStarEff(star));
        }
        yield return 1;

    }

    public void PlayDownAnim()
    {
        if (playDownObj)
        {
            playDownObj.PlayDown();
        }
    }

    /// <summary>
    /// Builds the comma-separated id list for the request from node names that parse to an int no
    /// greater than CurLevel, in array order. ind counts every node, so once the node at index 19
    /// qualifies it is appended without a comma and the loop stops. E.g. nodes 101, 102, 103 with
    /// CurLevel 102 give "101,102,".
    /// </summary>
    private string GetLevelNodeLst()
    {        
        string lv = string.Empty;
        int ind = 0;
        foreach(MapNodeUI child in m_nodeUILst)
        {
            int num = System.Convert.ToInt32(child.name);
            if (num <= LocalStoreData.SLevel.CurLevel)
            {
                if (ind < 19)
                {
                    lv += child.name + ",";
                }
                else
                {
                    lv += child.name;
                    break;
                }
            }
            ind++;
        }
        MapHardConfigItem mapHardConfig = ConfigManager.GetConfig<MapHardConfigItem>(m_nodeUILst[0].name);
        // A LastID other than -1 on the first node's config adds one more id. That id is
        // remembered so OnBattleRewardRes can move its result into MapBData.
        if (mapHardConfig.LastID != -1)
        {
            if (lv.Length > 0 && !lv.EndsWith(","))
            {
                lv += ",";
            }
            lv += mapHardConfig.LastID;
            IsMapBData = true;
            bMapID = mapHardConfig.LastID;
        }
        return lv;
        
    }

    private void OnBattleRewardRes(BattleLevelData obj)
    {
        CData.isLoadOK = true;
        // With no infos, only the star bar is set, from the stars counted so far and a maximum of
        // node count times LockCount.
        if (obj.infos == null)
        {
            MapHardConfigItem hardConfig = ConfigManager.GetConfig<MapHardConfigItem>(m_nodeUILst[0].name);
            mapUI.InitMapData(MapStarCount, m_nodeUILst.Length * hardConfig.LockCount);
            return;
        }

        // Only the first response for this map is cached; a cached response returns here with the
        // extra id already removed.
        if (!CData.MapData.ContainsKey(name))
        {
            if (IsMapBData)
            {
                string key = bMapID.ToString();
                CData.MapBData.Add(key, obj.infos[key]);
                obj.infos.Remove(key);
                obj.atkInfos.Remove(key);
            }
            CData.MapData.Add(name, obj);
            IsMapBData = false;
        }

        int ind = 0;
        // Entries are matched to nodes by position, not by key: the n-th entry of infos goes to
        // m_nodeUILst[n], while its attack info is looked up by that node's name. Null entries
        // still advance the index.
        foreach (KeyValuePair<string, BattleData> kvp in obj.infos)
        {            
            if (kvp.Value != null)
            {
                MapNodeUI tmp = m_nodeUILst[ind].GetComponent<MapNodeUI>();
                if (tmp)
                {
                    string MapKey = m_nodeUILst[ind].name;
                    // The node from the finished battle gets its stars without the leading true
                    // argument, and its star count is kept for PlayAnim.
                    if (tmp == playStarObj)
                    {
                        star = kvp.Value.star;
                        tmp.SetStarCount(obj.atkInfos[MapKey], kvp.Value.star);
                    }
                    else
                    {
                        tmp.SetStarCount(true, obj.atkInfos[MapKey], kvp.Value.star);
                    }
                }
                starLst.Add(kvp.Value.star);
                MapStarCount += kvp.Value.star;
            }
            ind++;
        }
        MapHardConfigItem mapHardConfig = ConfigManager.GetConfig<MapHardConfigItem>(m_nodeUILst[0].name);
        // Maximum stars is node count times the config's LockCount, e.g. 10 nodes with LockCount 3
        // give 30.
        mapUI.InitMapData(MapStarCount, m_nodeUILst.Length * mapHardConfig.LockCount);
        mapUI.SetSlider(bWantPlayAnim);
    }

    private void SetLockEft(GameObject obj, bool isShow)
    {
        UISprite us = obj.GetComponent<UISprite>();
        if (us != null)
        {
            if (isShow)
            {
                us.Greyed = false;
                obj.SetActive(true);
                return;
            }
            else
            {
                // When greyed, only an object named "flag" is also hidden; other objects stay
                // active.
                if (obj.name == "flag")
                {
                    obj.SetActive(false);
                }
                us.Greyed = true;
            }            
        }
    }
    /// <summary>
    /// 构建当前刷新按钮等
    /// </summary>
    private void BuildAll()
    {
        int ind = 0;
        // A CurLevel of -1 shows only the first node, with its arrow.
        if (LocalStoreData.SLevel.CurLevel == -1)
        {
            foreach (MapNodeUI child in m_nodeUILst)
            {
                MapHardConfigItem ss = ConfigManager.GetConfig<MapHardConfigItem>(child.name);
                if (ind == 0)//开放关卡
                {
                    if(child)
                    {
                        child.ShowUI(ss.FrameQuality, ss.HeroIcon);
                        child.Arrow.SetActive(true);
                    }
                }
                ind++;
            }
        }
        else
        {
            BattleManager bm = AppRoot.GetInstance<BattleManager>();
            int lastLevel = AppRoot.GetInstance<CacheData>().SelectLevel;
            // A positive SelectLevel is consumed here: it is reset to 0 and BMapDirty is cleared,
            // so the dirty branches below are skipped.
            if (lastLevel > 0)
            {
                AppRoot.GetInstance<CacheData>().SelectLevel = 0;
                bm.BMapDirty = false;
            }
            // Its last digit selects the node that plays ShowMapPassUI. E.g. a SelectLevel ending
            // in 3 picks the third node, because ind is incremented before the check and so counts
            // from 1.
            int prevLevel = lastLevel % 10;

            foreach (MapNodeUI child in m_nodeUILst)
            {
                ind++;
                MapHardConfigItem ss = ConfigManager.GetConfig<MapHardConfigItem>(child.name);
                string key=string.Empty;

                // A node is unlocked when its config's LastID is at most CurLevel.
                if (ss.LastID <= LocalStoreData.SLevel.CurLevel)
                {
                    key = ss.ID;
                    if (bm.BMapDirty)
                    {
                        // The node matching the battle's map id becomes playStarObj and skips the
                        // arrow handling below.
                        if (key == bm.MapID)
                        {
                            playStarObj = child;
                            child.ShowUI(ss.FrameQuality, ss.HeroIcon);
                            continue;
                        }
                        else
                        {
                            if (ss.LastID == LocalStoreData.SLevel.CurLevel)
                            {
                                // The node whose LastID equals CurLevel is hidden and kept as
                                // playDownObj when the battle's map id is CurLevel and CurMapStar
                                // is 0.
                                if (bm.MapID == LocalStoreData.SLevel.CurLevel.ToString() && bm.CurMapStar==0)
                                {
                                    playDownObj = child;
                                    child.ShowUI(ss.FrameQuality, ss.HeroIcon);
                                    child.gameObject.SetActive(false);
                                    continue;
                                }
                            }
                        }
                    }

                    child.ShowUI(ss.FrameQuality, ss.HeroIcon);
                    child.Arrow.SetActive(false);
                    if (ind == prevLevel)
                    {
                        StartCoroutine(child.ShowMapPassUI());
                    }
                    if (ss.LastID == LocalStoreData.SLevel.CurLevel)
                    {
                        child.Arrow.SetActive(true);
                    }
                }

            }

            if (bm.BMapDirty)
            {
                // BMapDirty is cleared after setting the flags, so the star animation is requested
                // only once per return.
                mapUI.isWantAnim = true;
                bWantPlayAnim = true;
                bm.BMapDirty = false;
            }
        }
    }

    void Update()
    {
        if (PlayerData.RoleData != null && Energy != null)
        {
            Energy.text = PlayerData.RoleData.energy + "/" + PlayerData.RoleData.energy_max;
        }
    }

   

    void OnBackBtnClick(GameObject sender)
    {
        GameManager.LoadLevel(GameManager.TownTag, true);
    }

    void OnOperationSelect(UICheckbox sender)
    {
    }

    void OnAddEnergy()
    {

    }
}
