/*
 * Fills an equipment detail panel from an EquipmentData. InitData labels the optional action
 * buttons, attaches the data to a PropUIData on this object and calls ShowData. ShowData clears
 * the labels and looks the item up by RealID in the prop and equipment configs. It then writes
 * icon, frame, name, price, description, level requirement and attribute rows into the M1, M2 and
 * M5 parts, and re-lays out the table. The private properties only forward to those parts.
 */
using UnityEngine;
using GameData;
using System;

public class PropChildPanel : MonoBehaviour
{
    public UITable Table;

    public PropChildPanelM1 M1;

    public PropChildPanelM2 M2;

    public PropChildPanelM3 M3;

    public PropChildPanelM5 M5;

    public UILabel GoldValue;
    public GameObject BtnClose;

    public UIGrid BtnGrid;
    public GameObject Btn1;
    public GameObject Btn2;



    private UISprite SpIcon { get { return M1.Icon; } }
    private UISprite SpFrame { get { return M1.Frame; } }
    private UILabel LbName { get { return M1.Name; } }

    private UILabel LbType { get { return M1.LbType; } }

    private UILabel LbPower { get { return M1.Power; } }

    private UILabel LbLimitLv { get { return M1.LimitLv; } }
    private UILabel LbLimitLvDes { get { return M1.LimitLvDes; } }

    private UILabel[] LbBAtrDes { get { return M2.BAtrDes; } }
    private UILabel[] LbBAtrValues { get { return M2.BAtrValue; } }

    private UILabel LbDes { get { return M5.Des; } }

    internal void Start()
    {
    }

    private PropUIData GetOrAddProp()
    {
        var prop = GetComponent<PropUIData>();
        return prop != null ? prop : gameObject.AddComponent<PropUIData>();
    }

    /// <summary>
    /// Buttons are only switched on and relabelled here; a null ViewBtn leaves its button in
    /// whatever state it already had.
    /// </summary>
    public void InitData(GameData.EquipmentData data,ViewBtn btn1 = null ,ViewBtn btn2 = null)
    {
        if (Btn1 != null && btn1 != null)
        {
            Btn1.SetActive(true);
            Btn1.GetComponentInChildren<UILabel>().text = btn1.BtnName;
        }
        if (Btn2 !=null && btn2 != null)
        {
            Btn2.SetActive(true);
            Btn2.GetComponentInChildren<UILabel>().text = btn2.BtnName;
        }
        if (BtnGrid != null)
        {
            BtnGrid.Reposition();
        }
        
        PropUIData prop = GetOrAddProp();
        prop.Prop = data;
        ShowData(data);
    }
    private void InitControls()
    {
        LbName.text = string.Empty;
        LbType.text = string.Empty;
        foreach (var lb in LbBAtrDes)
        {
            lb.text = string.Empty;
        }
        foreach (var lb in LbBAtrValues)
        {
            lb.text = string.Empty;
        }
        LbPower.text = string.Empty;

        LbDes.text = string.Empty;
        GoldValue.text = string.Empty;
    }
    private void ShowData(GameData.EquipmentData data)
    {
        InitControls();

        LocalizationManager local = AppRoot.GetInstance<LocalizationManager>();
        LocalizationConfig BAtr = local.AtrData;
        string realid = data.RealID;
        PropConfigItem propcfg = ConfigManager.GetConfig<PropConfigItem>(realid);

        SpIcon.spriteName = PropGridHelp.GetIconName(propcfg);
        SpFrame.spriteName = "frame" + data.Grade;

        LbName.text = propcfg.Name;
        LbName.color = GameManager.GetPropColor(data.Grade);



        GoldValue.text = propcfg.SellGold.ToString();
        LbDes.text = propcfg.Des;
        // Config text stores line breaks as the two characters backslash and n; this turns them
        // into real newlines.
        LbDes.text = LbDes.text.Replace("\\n", "\n");

        LbType.text = propcfg.TypeDes;

        LbLimitLv.text = propcfg.Level.ToString();
        // The label is green when the player meets the level, for example player level 30 against
        // a requirement of 25, and red otherwise; the caption label copies the colour.
        LbLimitLv.color =
            PlayerData.Lv >= propcfg.Level ? Color.green : Color.red;
        LbLimitLvDes.color = LbLimitLv.color;





        // Only equipment has an entry in this config; for other items the power and attribute rows
        // stay blank from InitControls.
        EquipmentConfigItem eqcfg = ConfigManager.GetConfig<EquipmentConfigItem>(realid);
        if (eqcfg != null)
        {
            LbPower.text = eqcfg.FightPower.ToString();
            var atrs = EquipmentValueHelp.GetCfgAttribute(eqcfg);
            int cout = 0;
            // Each attribute fills the next label pair by index, so M2's arrays must hold at least
            // as many labels as the config yields. The value is cast to int, so 12.7 shows as 12.
            foreach (var item in atrs.Values)
            {
                string s = BAtr.Get(item.AtrType.ToString());
                LbBAtrDes[cout].text = s;
                LbBAtrValues[cout].text = ((int)item.Arg1).ToString();
                cout++;
            }
        }   

        Table.Reposition();
    }
}
