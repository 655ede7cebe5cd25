/*
 * Handles clicks on a town building. A click checks the building's open config against the player
 * level and the current stage. If both pass, the node highlights its SelectTexture and opens the
 * menus in TownControl and TownMainUIPanel2; otherwise it shows a lock message. One static slot
 * holds the highlight for every node, so selecting one hides the previous one.
 */
using Object = UnityEngine.Object;
using System;
using Random = UnityEngine.Random;
using LitJson;
using UnityEngine;
public class BuildingNode : MonoBehaviour
{

    public EmBuildType BuildingID;
    public GameObject SelectTexture;
    

    [SerializeField]
    private int m_lv = 0;
    public int Lv
    {
        get { return m_lv; }
        private set { m_lv = value; }
    }

    void Awake()
    {
        // The level is read from the building store, keyed by the numeric type as text, or is 0
        // when no store is loaded.
        Lv = LocalStoreData.SBuilding == null ? 0 : LocalStoreData.SBuilding.GetBuildingLevel(((int)BuildingID).ToString());
    }

    private BuildingOpenConfigItem m_cfg;
    protected BuildingOpenConfigItem Cfg
    {
        get { return m_cfg ?? (m_cfg = ConfigManager.GetConfig<BuildingOpenConfigItem>((int)BuildingID)); }
    }

    private static GameObject s_cur;

    /// <summary>
    /// Passing null hides the current highlight, and passing the current object does nothing.
    /// </summary>
    public static void SetSelect(GameObject go)
    {
        if (s_cur == go)
        {
            return;
        }
        if (s_cur != null)
        {
            s_cur.SetActive(false);
        }
        s_cur = go;
        if (s_cur != null)
        {
            s_cur.SetActive(true);
        }
    }

    void OnClick()
    {
        var cfg = ConfigManager.GetConfig<BuildingOpenConfigItem>((int)BuildingID);
        var playerLv = PlayerData.Lv;
        // A missing config opens the building, and a guankaId of 0 means there is no stage
        // requirement. A stage shortfall shows the same level message as a level shortfall.
        if (cfg == null || playerLv >= cfg.OpenLevel)
        {
            if (cfg == null || cfg.guankaId ==0 || LocalStoreData.SLevel.CurLevel >= cfg.guankaId)
            {
                Debug.Log(BuildingID + ":OnClick");
                SetSelect(SelectTexture.gameObject);
                TownControl.SetMenu((int)BuildingID);
                TownMainUIPanel2.SetMenu((int)BuildingID);
            }
            else
            {
                var ui = AppRoot.GetInstance<GameUIManager>();
                ui.ShowWord("玩家等级达到" + cfg.OpenLevel + "级开放");
            }
        }
        else
        {
            var ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowWord("玩家等级达到" + cfg.OpenLevel + "级开放");
        }
    }
}
