/*
 * Popup for one star-reward tier on a map. Show fills the star count and up to three reward slots,
 * then shows either the claim button or the other button depending on isCanGet. Claiming calls
 * MapUI.GetPriceOne, GetPriceTwo or GetPriceThree according to step, then destroys the popup.
 */
using System.Collections.Generic;
using UnityEngine;
public class MapPricePanel : PopUIPanel {

    public UILabel StarCount;

    public GameObject Btn;

    public GameObject Btn2;

    public UISprite[] itemsImg;

    public UILabel[] itemsText;

    public UISprite[] itemsFrame;

    public UIGrid Grid;

    private MapUI mui;

    /// <summary>
    /// Reward tier 1 to 3 set by Show; it picks the MapUI claim method and the key in
    /// CreateClientMSData.
    /// </summary>
    private int step = 1;

    public void Show(MapStarConfigItem msci,bool isCanGet,MapUI map,int st)
    {
        StarCount.text = msci.StarCount.ToString();
        mui = map;
        step = st;
        int q1 = 0;
        int q2=0;
        int q3=0;
        // The three slots are filled only when itemsImg has more than one entry; each array is
        // indexed up to 2.
        if (itemsImg.Length > 1)
        {
            SetData(0, msci.itemID, msci.itemCount, msci.itemQuality);
            SetData(1, msci.itemID2, msci.itemCount2, msci.itemQuality2);
            SetData(2, msci.itemID3, msci.itemCount3, msci.itemQuality3);
        }
        // Repositions after slots are shown or hidden so the grid closes any gaps.
        Grid.Reposition();
        if (isCanGet)
        {
            Btn.SetActive(true);
            Btn2.SetActive(false);
        }
        else
        {
            Btn2.SetActive(true);
            Btn.SetActive(false);
        }
    }
    void SetData(int index,int id, int count,int quality)
    {
        // The slot root is the image's grandparent; an id of 0 hides the whole slot.
        GameObject pGo = (itemsImg[index].transform.parent.parent).gameObject;
        if (id != 0)
        {
            string strIconID=string.Empty;
            
            PropConfigItem propConfigItem = ConfigManager.GetConfig<PropConfigItem>(id);
            if (id == 4999000 && null != propConfigItem)
            {
                // This ID's icon becomes 4999000 plus the player's sex, e.g. 4999001, and the new
                // value is written back into the config item.
                strIconID = propConfigItem.Icon = (4999000 + PlayerData.Sex).ToString();
            }
            else if (null != propConfigItem)
            {
                strIconID = propConfigItem.Icon;
            }
            // Named with the prop ID so OnPropMouseDown can read it from obj.name.
            itemsImg[index].transform.parent.name = id.ToString();
            if (null != propConfigItem)
            {
                itemsImg[index].spriteName = strIconID;
                // PropType 6 gets the special frame, others "frame" plus the grade.
                itemsFrame[index].spriteName = (propConfigItem.PropType == 6)? "framepis" : "frame" + propConfigItem.Grade;
            }
            itemsText[index].text = count.ToString();
            itemsImg[index].enabled = true;
            pGo.SetActive(true);
        }
        else
        {
            pGo.SetActive(false);
        }
    }

    void OnGetPriceClick()
    {
        // A step outside 1 to 3 claims nothing but still closes.
        if (step == 1)
        {
            mui.GetPriceOne();
        }else if (step == 2)
        {
            mui.GetPriceTwo();
        }else if (step == 3)
        {
            mui.GetPriceThree();
        }
        OnClose();
    }

    void CreateClientMSData()
    {
        CacheData cd = AppRoot.GetInstance<CacheData>();
        int cd1 = LocalStoreData.SLevel.CurAreaMap;
        SerData.mapStarData info = new SerData.mapStarData();
        info.step = step.ToString();


        // Adds an entry keyed by step for the current area map, creating the dictionary if it is
        // null; Add throws if that step is already present.
        if (cd.MapStarData[cd1].infos==null)
        {
            cd.MapStarData[cd1].infos = new Dictionary<string, SerData.mapStarData>();
           cd.MapStarData[cd1].infos.Add(step.ToString(), info);
        }
        else
        {
            cd.MapStarData[cd1].infos.Add(step.ToString(), info);
        }
    }

    #region 事件监听

    internal void OnPropMouseDown(GameObject obj)
    {
        if (obj.name != "item")
        {
            var prop_data = new GameData.ModelPropData(obj.name, 1, 1);
            var pc_item = ConfigManager.GetConfig<PropConfigItem>(obj.name);
            if (pc_item.PropType == 1)
            {
                AppRoot.GetInstance<GameUIManager>().ShowEquipTip(prop_data, null, null, NewEquipTipOperation.OnlyShow);
            }
            else
            {
                AppRoot.GetInstance<GameUIManager>().ShowPropTip(prop_data, null, null, false);
            }
            
        }
    }
    #endregion
    void OnClose()
    {
        base.OnClose();
        Destroy(gameObject);
    }
}
