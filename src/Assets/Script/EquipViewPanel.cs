using GameData;
using UnityEngine;

/// <summary>
/// 装备提示面板(GameUIManager.ShowEquipTip): 装备信息与两个按钮(ViewBtn).
/// compound为15、155、888、999时(未拥有的装备: 可合成、等级不足、获取途径)同时显示合成与获取途径(PropChildCompound),
/// 合成出这件装备后回到装备信息; 出售多件时经OneClickUse批量出售(YjTrue).
/// </summary>
public class EquipViewPanel : SUIMaskPanel
{
    public UISprite SpIcon;
    public UISprite SpFrame;
    public UILabel LbName;
    public UILabel LbDes;
    public UILabel LbLimitLv;
    public UILabel GoldValue;

    public GameObject Btn1;
    public GameObject Btn2;

    /// <summary>
    /// [0]装备信息 [1]批量出售(OneClickUse)
    /// </summary>
    public GameObject[] Show_Use;

    /// <summary>
    /// 合成与获取途径
    /// </summary>
    public PropChildCompound Compound;

    /// <summary>
    /// 扫荡确认框(获取途径中扫荡关卡)
    /// </summary>
    public GameObject Confirm_sweep;

    private ViewBtn m_btn1;
    private ViewBtn m_btn2;
    private IProp m_data;
    private int m_btn1Btn2;

    public void ShowInfo(IProp data, ViewBtn btn1, ViewBtn btn2, int compound)
    {
        m_data = data;
        m_btn1 = btn1;
        m_btn2 = btn2;
        Show_Use[0].SetActive(true);
        Show_Use[1].SetActive(false);
        Confirm_sweep.SetActive(false);
        ShowBtn(Btn1, btn1);
        ShowBtn(Btn2, btn2);
        ShowData(data);

        bool iscompound = IsCompound(compound);
        Compound.gameObject.SetActive(iscompound);
        if (iscompound)
        {
            Compound.Show(data.RealID);
        }
    }

    /// <summary>
    /// 未拥有的装备: 15可合成 155等级不足 888、999获取途径
    /// </summary>
    private static bool IsCompound(int compound)
    {
        return compound == 15 || compound == 155 || compound == 888 || compound == 999;
    }

    private void ShowBtn(GameObject btn, ViewBtn viewbtn)
    {
        btn.SetActive(viewbtn != null);
        if (viewbtn != null)
        {
            btn.GetComponentInChildren<UILabel>().text = viewbtn.BtnName;
        }
    }

    private void ShowData(IProp data)
    {
        PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(data.RealID);
        LbName.color = GameManager.GetPropColor(data.Grade);
        SpIcon.spriteName = cfg.Icon;
        SpFrame.spriteName = "frame" + cfg.Grade;
        LbName.text = cfg.Name;
        LbDes.text = cfg.Des;
        GoldValue.text = cfg.SellGold.ToString();
        LbLimitLv.text = cfg.Level.ToString();
        LbLimitLv.color = PlayerData.Lv >= cfg.Level ? Color.green : Color.red;
    }

    #region 按钮

    internal void OnBtn1Click(GameObject sender)
    {
        m_btn1Btn2 = 1;
        DealBtn(m_btn1);
    }

    internal void OnBtn2Click(GameObject sender)
    {
        m_btn1Btn2 = 2;
        DealBtn(m_btn2);
    }

    private void DealBtn(ViewBtn btn)
    {
        BagPropData prop = m_data as BagPropData;
        if (btn is ViewBtnSell && prop != null && PlayerData.GetCountByCfgID(prop.RealID) > 1)
        {
            //多件时批量出售
            Show_Use[0].SetActive(false);
            Show_Use[1].SetActive(true);
            Show_Use[1].GetComponent<OneClickUse>().Show(prop.RealID, prop.Index, "批量出售");
            return;
        }
        btn.DealProp(m_data, 1);
        Close();
    }

    /// <summary>
    /// 批量确认(OneClickUse)
    /// </summary>
    public void YjTrue(int count)
    {
        ViewBtn btn = m_btn1Btn2 == 1 ? m_btn1 : m_btn2;
        btn.DealProp(m_data, count);
        Close();
    }

    #endregion

    #region 合成

    /// <summary>
    /// 合成出了这件装备(PropChildCompound): 不再显示合成, 显示背包里的这件装备
    /// </summary>
    public void ChangeCompound()
    {
        Compound.gameObject.SetActive(false);
        BagPropData prop = PlayerData.GetOnePropByCfgID(m_data.RealID);
        if (prop != null)
        {
            m_data = prop;
            ShowData(prop);
        }
    }

    /// <summary>
    /// 背包里的装备变了(合成、扫荡): 刷新英雄界面的装备栏
    /// </summary>
    public void ShuaxinHeroEquips()
    {
        HeroPanel hero = ObjectHelp.GetChildComponent<HeroPanel>(transform.parent, "heroui");
        if (hero != null)
        {
            hero.ShuaxinEquip();
        }
    }

    #endregion
}
