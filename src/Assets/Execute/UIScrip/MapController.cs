/*
 * Owns the area map screen. It instantiates the map prefab for the current area, links it with
 * MapUI, and moves between areas with the back and next buttons. LocalStoreData.SLevel.CurAreaMap
 * is the shared 1-based area index: the button handlers change it before loading, and CheckHideBtn
 * then decides which buttons show from that index and the player's current level.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapController : MonoBehaviour 
{
    /// <summary>
    /// 关卡Map１、Map２、Map３...
    /// </summary>
    public List<GameObject> MapLst;
    public UITexture Bg;
    public GameObject AttachPanel;
    public MapUI mapUI;
    public GameObject BackBtn;
    public GameObject NextBtn;
    private GameObject CurMap;
    public UIButtonMessage uBM;
    public UILabel Energy;
    void Start()
    {
        LoadMapData(LocalStoreData.SLevel.CurAreaMap);
        CheckHideBtn();

        GameUIManager.AddGuidePanel();//启动引导
    }    
    
    void LoadMapData(int num)
    {
        if (CurMap != null)
        {
            Destroy(CurMap);
        }
        // Non-positive area numbers fall back to the first map, which keeps MapLst[num - 1] in
        // range.
        if(num<=0)
        {
            num = 1;
        }

        CurMap = (GameObject)Instantiate(MapLst[num - 1]);
        MapField mf = CurMap.GetComponent<MapField>();
        // MapField and MapUI reference each other; MapField uses mapUI once its Start coroutine
        // runs.
        mf.mapUI = mapUI;
        mapUI.mapField = mf;
        // The titles read CurAreaMap directly, not the clamped num.
        mapUI.TitleSpr[0].spriteName = "a" + LocalStoreData.SLevel.CurAreaMap.ToString();
        mapUI.TitleSpr[1].spriteName = (0+LocalStoreData.SLevel.CurAreaMap).ToString();
        uBM.target = CurMap;
        Bg.mainTexture = Resources.Load("Map/bg" + num) as Texture;
    }

    void NextMapClick()
    {
        // Cleared so that box clicks are ignored until the new map's MapField reports its data.
        AppRoot.GetInstance<CacheData>().isLoadOK = false;
        int num = LocalStoreData.SLevel.CurAreaMap;
        if (num != MapLst.Count)
        {
            LoadMapData(++LocalStoreData.SLevel.CurAreaMap);
        }
        CheckHideBtn();
    }

    void BackMapClick()
    {
        AppRoot.GetInstance<CacheData>().isLoadOK = false;
        int num = LocalStoreData.SLevel.CurAreaMap;
        if (num != 1)
        {
            LoadMapData(--LocalStoreData.SLevel.CurAreaMap);
        }
        CheckHideBtn();
    }
    /// <summary>
    /// 检查显隐
    /// </summary>
    private void CheckHideBtn()
    {
        if (LocalStoreData.SLevel.CurAreaMap == 1)
        {
            BackBtn.SetActive(false);
        }
        else
        {
            BackBtn.SetActive(true);
            BackBtn.collider.enabled = true;
        }

        if (LocalStoreData.SLevel.CurAreaMap == MapLst.Count)
        {
            NextBtn.SetActive(false);
            return;
        }
        // Extracts the area from the level id: for 10210020, 10210020 / 100000 = 102 and 102 % 100
        // = 2.
        int tmp = (LocalStoreData.SLevel.CurLevel / 100000)%100;
        // On the current level's area, Next shows only when that level's config marks it as the
        // last of the map. Areas before it always show Next, and areas after it never do.
        if (LocalStoreData.SLevel.CurAreaMap == tmp)
        {
            MapHardConfigItem hc = ConfigManager.GetConfig<MapHardConfigItem>(LocalStoreData.SLevel.CurLevel);
            if(hc.IsLastMap)
            {
                NextBtn.SetActive(true);
                NextBtn.collider.enabled = true;
            }
            else
            {
                NextBtn.SetActive(false);
            }
        }
        else if (LocalStoreData.SLevel.CurAreaMap < tmp)
        {
            NextBtn.SetActive(true);
        }
        else
        {
            NextBtn.SetActive(false);
        }
    }

    void Update()
    {
        if(PlayerData.RoleData!=null && Energy!=null)
        {
            Energy.text = PlayerData.RoleData.energy + "/" + PlayerData.RoleData.energy_max;
        }
    }

    void OnAddEnergy()
    {
        GameUIManager guta = AppRoot.GetInstance<GameUIManager>();
        guta.ShowBuyEnergyui(true);
    }

    void OnLeaveClick()
    {
        GameManager.LoadLevel(GameManager.TownTag, true);
    }
}
