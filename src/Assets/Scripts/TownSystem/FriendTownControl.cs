/*
 * Builds a friend's town view once GameManager reports ready. It reads the cached FriendHomeRes,
 * fills the info panel, shows building levels and textures, and spawns up to five walking
 * characters with shadows. Fixed build ids map to slots in Lab_buildLv and Tex_building, and the
 * gold and food maker levels go to EffectFriend. The GoldFood nodes appear only when the friend's
 * role level reaches each maker's open level. Update turns a press and release on the same
 * collider into an OnHelpClick message carrying the friend's uid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;
 

public class FriendTownControl : TownBase
{
    public UILabel[] Lab_buildLv;
    public AvatarCreator Avatar;
    public FriendHomeUI UI;

    /// <summary>
    /// Cached friend data; it also supplies the uid sent with help clicks.
    /// </summary>
    private FriendHomeRes m_data;


    public UITexture[] Tex_building;
    public List<WaypointData> wayList;

    public GameObject[] GoldFood;

    IEnumerator Start()
    {
        Debug.Log(334455);
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        m_data = GameManager.FriendInfo;
        if (m_data != null)
        {
            UI.ShowPanel(m_data);
            SetBuildLv(m_data);
        }

        TownCreateHeros();
    }


    /// <summary>
    /// Filled inside SetBuildLv's loop and read right after by EffectFriend, so a missing maker
    /// entry leaves the earlier value, which starts at 0.
    /// </summary>
    private int m_goldMaker;
    private int m_foodMaker;

    public void SetBuildLv(FriendHomeRes data)
    {
        if (data.builds != null)
        {
            foreach (KeyValuePair<string, build_Info> kvp in data.builds)
            {
                ShowBuildLv(kvp.Value);
            }
            var eff = GetComponentInChildren<EffectFriend>();
            eff.ShowEffPos(m_goldMaker, m_foodMaker);
        }

        // These are the same ids that ShowBuildLv treats as the gold and food makers.
        var cfggold = ConfigManager.GetConfig<BuildingOpenConfigItem>(105001);
        var cfgfood = ConfigManager.GetConfig<BuildingOpenConfigItem>(106001);

        if (data.role.level >= cfggold.OpenLevel)
        {
            GoldFood[0].SetActive(true);
        }
        else
        {
            GoldFood[0].SetActive(false);
        }
        if (data.role.level >= cfgfood.OpenLevel)
        {
            GoldFood[1].SetActive(true);
        }
        else
        {
            GoldFood[1].SetActive(false);
        }
    }

    /// <summary>
    /// The config key joins id and level, so id 105001 at level 3 gives "105001_3". The icon loads
    /// from Resources under BuildingImage. Ids other than the five handled ones fill no slot, but
    /// their config is still looked up.
    /// </summary>
    private void ShowBuildLv(build_Info bInfo)
    {
        var cfgId = bInfo.build_id + "_" + bInfo.build_level;

        UITexture tex = null;

        if (bInfo.build_id == 101001)
        {
            Lab_buildLv[0].text = "Lv" + bInfo.build_level;
            tex = Tex_building[0];
        }
        else if (bInfo.build_id == 107001)
        {
            Lab_buildLv[1].text = "Lv" + bInfo.build_level;
            tex = Tex_building[1];
        }
        else if (bInfo.build_id == 103001)
        {
            Lab_buildLv[2].text = "Lv" + bInfo.build_level;
            tex = Tex_building[2];
        }
        else if (bInfo.build_id == 105001)
        {
            Lab_buildLv[3].text = "Lv" + bInfo.build_level;
            m_goldMaker = bInfo.build_level;
            tex = Tex_building[3];
        }
        else if (bInfo.build_id == 106001)
        {
            Lab_buildLv[4].text = "Lv" + bInfo.build_level;
            m_foodMaker = bInfo.build_level;
            tex = Tex_building[4];
        }

        var cfg = ConfigManager.GetConfig<BuildingConfigItem>(cfgId);

        //简单替换
        var t = Resources.Load("BuildingImage/" + cfg.Icon) as Texture;
        if (tex != null && t != null)
        {
            tex.mainTexture = t;
            tex.MakePixelPerfect();
        }
    }



    private bool m_down;
    private Collider m_downcollider;

    /// <summary>
    /// A help is sent only when release happens over the same collider that was hit on press; a
    /// press on empty space or a release elsewhere sends nothing. DontRequireReceiver lets
    /// colliders without OnHelpClick ignore the message.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (m_down)
            {
                return;
            }
            m_down = true;
            m_downcollider = InBuilding();
        }
        if (Input.GetMouseButtonUp(0)&&m_down)
        {
            m_down = false;
            if (m_downcollider == null)
            {
                return;
            }
            var curcollider = InBuilding();
            if (curcollider != null && curcollider == m_downcollider)
            {
                Debug.Log("Update");
                curcollider.SendMessage("OnHelpClick", m_data.role.uid, SendMessageOptions.DontRequireReceiver);
                m_downcollider = null;
            }
            
        }
			
    }

    /// <summary>
    /// 是否在建筑上
    /// </summary>
    /// <returns></returns>
    private Collider InBuilding()
    {
        Vector3 mousePosition = Input.mousePosition;
        if (Camera.main == null)
        {
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        RaycastHit hit;
        // Only the Default layer is hit; spawned characters are moved to layer 10, so they don't
        // block building hits.
        int layerMask = 1 << LayerMask.NameToLayer("Default");
        if (Physics.Raycast(ray, out hit, int.MaxValue, layerMask)) //判断射线和世界坐标点生产的射线发生碰撞
        {
            return hit.collider;
        }
        return null;
    }

    /// <summary>
    /// The first model is the friend's own character, chosen by sex and quality minus one and used
    /// directly as a resource name. Up to four general ids follow, for five in all, and each is
    /// mapped through ModelConfigItem to its DefaultModel.
    /// </summary>
    private void TownCreateHeros()
    {

        int count = 1;

        var needCreateModels = new List<string>();
        //先放入自己的
        var heroQua = m_data.role.quality - 1;
        var sModel = PlayerData.GetPlayerModel(m_data.role.sex,heroQua);
        needCreateModels.Add(sModel);
        //放入武将的
        foreach (var i in m_data.generalIds)
        {
            if (count >= 5)
            {
                break;
            }
            needCreateModels.Add(i.ToString());
            count++;
        }

        count = 0;
        foreach (var modelId in needCreateModels)
        {
            GameObject avatarObj;
            if (count == 0)
            {
                avatarObj = Resources.Load("Hero/" + modelId) as GameObject;
            }
            else
            {
                ModelConfigItem cfg = ConfigManager.GetConfig<ModelConfigItem>(modelId);
                avatarObj = Resources.Load("Hero/" + cfg.DefaultModel) as GameObject;
            }

            var obj1 = (GameObject)Instantiate(avatarObj);
            obj1.AddComponent<HeroSimpleAI>();
            obj1.transform.localScale = new Vector3(50, 50, 50);
            obj1.transform.RotateAround(new Vector3(0, 0, 0), new Vector3(0, 1, 0), 180);
            var archers = ((Transform)obj1.transform).gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform archer in archers)
            {
                archer.gameObject.layer = 10;
            }
            obj1.layer = 10;

            var objAi = obj1.GetComponent<HeroSimpleAI>();
            // The n-th character starts on wayList[n], so wayList needs an entry for every
            // character spawned.
            objAi.MoveStart(wayList[count]);

            AddShadow(obj1);
            count++;
        }
    }
}
