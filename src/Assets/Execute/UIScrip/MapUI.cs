using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

/// <summary>
/// 关卡地图的操作UI: 标题、星星进度条与星级宝箱.
/// MapField构建关卡后重置宝箱(ResetBoxs), 取得关卡星数后显示进度(InitMapData、SetSlider);
/// 宝箱领取情况取自服务器(GetMapStarInfo, 缓存在CacheData.MapStarData), 在宝箱面板(MapPricePanel)领取(GetPriceOne/Two/Three).
/// </summary>
public class MapUI : MonoBehaviour
{
    /// <summary>
    /// 进度条增长的时间
    /// </summary>
    private const float c_slidertime = 0.5f;

    /// <summary>
    /// 标题: [0]地图名 [1]地图序号
    /// </summary>
    public UISprite[] TitleSpr;

    public UISlider StarSlider;

    public UILabel LbStar;

    /// <summary>
    /// 星级宝箱, 按档次(MapStarConfigItem.Step)排列
    /// </summary>
    public BoxUI[] Boxs;

    /// <summary>
    /// 当前地图(MapController载入地图时设置)
    /// </summary>
    public MapField mapField;

    /// <summary>
    /// 打完关卡回到地图, 进度条要播放增长
    /// </summary>
    public bool isWantAnim;

    private int m_star;
    private int m_maxstar;

    /// <summary>
    /// 宝箱配置的地图ID: 关卡ID的前4位
    /// </summary>
    private int m_mapid;

    /// <summary>
    /// 正在领取的宝箱档次
    /// </summary>
    private int m_getstep;

    #region 宝箱

    /// <summary>
    /// 按当前地图的宝箱配置(关卡数为nodecount的地图)重置宝箱
    /// </summary>
    public void ResetBoxs(int nodecount)
    {
        m_mapid = Convert.ToInt32(mapField.m_nodeUILst[0].name.Substring(0, 4));
        MapStarConfig config = ConfigManager.GetConfigs<MapStarConfig>();
        for (int i = 0; i < Boxs.Length; i++)
        {
            BoxUI box = Boxs[i];
            MapStarConfigItem msc = null;
            foreach (MapStarConfigItem item in config.Datas)
            {
                if (item.MapID == m_mapid && item.mapCount == nodecount && item.Step == i + 1)
                {
                    msc = item;
                    break;
                }
            }
            box.gameObject.SetActive(msc != null);
            if (msc == null)
            {
                continue;
            }
            box.Msc = msc;
            box.Mui = this;
            box.BoxStep = msc.Step;
            box.ActiveOpenEff(false);
            box.ActiveCanOpenEff(false);
            box.DefBox();
        }
    }

    /// <summary>
    /// 按星数与领取情况显示宝箱: 已领取、可领取、未达到
    /// </summary>
    private void RefreshBoxs()
    {
        MapStarInfoRes info;
        AppRoot.GetInstance<CacheData>().MapStarData.TryGetValue(LocalStoreData.SLevel.CurAreaMap, out info);
        foreach (BoxUI box in Boxs)
        {
            if (box.Msc == null)
            {
                continue;
            }
            bool got = info != null && info.infos != null && info.infos.ContainsKey(box.BoxStep.ToString());
            if (got)
            {
                box.ActiveCanOpenEff(false);
                box.ActiveOpenEff(true);
            }
            else if (m_star >= box.Msc.StarCount)
            {
                box.ActiveOpenEff(false);
                box.ActiveCanOpenEff(true);
            }
            else
            {
                box.ActiveOpenEff(false);
                box.ActiveCanOpenEff(false);
                box.DefBox();
            }
        }
    }

    private void OnMapStarInfoRes(MapStarInfoRes obj)
    {
        AppRoot.GetInstance<CacheData>().MapStarData[LocalStoreData.SLevel.CurAreaMap] = obj;
        RefreshBoxs();
    }

    public void GetPriceOne()
    {
        GetPrice(1);
    }

    public void GetPriceTwo()
    {
        GetPrice(2);
    }

    public void GetPriceThree()
    {
        GetPrice(3);
    }

    private void GetPrice(int step)
    {
        m_getstep = step;
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.AcquiredMapStarRwd(m_mapid, step, OnMapStarRes));
    }

    private void OnMapStarRes(MapStarRes obj)
    {
        //记下已领取的档次
        CacheData cd = AppRoot.GetInstance<CacheData>();
        int area = LocalStoreData.SLevel.CurAreaMap;
        MapStarInfoRes info;
        if (!cd.MapStarData.TryGetValue(area, out info))
        {
            info = new MapStarInfoRes();
            cd.MapStarData.Add(area, info);
        }
        if (info.infos == null)
        {
            info.infos = new Dictionary<string, mapStarData>();
        }
        mapStarData data = new mapStarData();
        data.step = m_getstep.ToString();
        info.infos[data.step] = data;
        RefreshBoxs();

        //奖励
        PlayerCost cost = new PlayerCost
        {
            Gold = -obj.gold,
            Food = -obj.food,
            Ingot = -obj.gold_bond2,
            Honor = -obj.token
        };
        PlayerData.Cost(cost);
        PlayerData.Exp += obj.exp;
        if (obj.bagItems != null)
        {
            PlayerData.AddProp(obj.bagItems.ToArray());
        }
        if (obj.general != null)
        {
            PlayerData.AddHero(new RedHeroBattleData(obj.general));
        }
        AppRoot.GetInstance<GameUIManager>().ShowManyItem(obj);
    }

    #endregion

    #region 星星进度

    /// <summary>
    /// 地图的星数与满星数; 宝箱领取情况没有缓存时向服务器取
    /// </summary>
    public void InitMapData(int star, int maxstar)
    {
        m_star = star;
        m_maxstar = maxstar;
        LbStar.text = star + "/" + maxstar;
        if (!isWantAnim)
        {
            StarSlider.sliderValue = GetSliderValue();
        }
        if (AppRoot.GetInstance<CacheData>().MapStarData.ContainsKey(LocalStoreData.SLevel.CurAreaMap))
        {
            RefreshBoxs();
        }
        else
        {
            NetworkManager net = AppRoot.GetInstance<NetworkManager>();
            StartCoroutine(net.GetMapStarInfo(m_mapid, OnMapStarInfoRes));
        }
    }

    /// <summary>
    /// 显示星星进度, anim: 播放增长
    /// </summary>
    public void SetSlider(bool anim)
    {
        isWantAnim = false;
        if (anim)
        {
            StartCoroutine(PlaySlider(GetSliderValue()));
        }
        else
        {
            StarSlider.sliderValue = GetSliderValue();
        }
    }

    private IEnumerator PlaySlider(float to)
    {
        float from = StarSlider.sliderValue;
        float time = 0;
        while (time < c_slidertime)
        {
            time += Time.deltaTime;
            StarSlider.sliderValue = Mathf.Lerp(from, to, time / c_slidertime);
            yield return 1;
        }
        StarSlider.sliderValue = to;
    }

    private float GetSliderValue()
    {
        return m_maxstar <= 0 ? 0 : (float)m_star / m_maxstar;
    }

    #endregion
}
