using UnityEngine;

/// <summary>
/// 获取途径中的一个关卡:章节、关卡名、头像,已通关的可扫荡
/// </summary>
public class AccessNode : MonoBehaviour
{
    public UILabel Lab_zhangjie;
    public UILabel Lab_name;
    public UISprite Spr_icon;
    public GameObject Btn_saodang;//扫荡
    public GameObject NoOpen;//未开启

    /// <summary>
    /// 关卡id
    /// </summary>
    public int M_guankaId;

    public void Show(int guankaId, string zhangjie)
    {
        M_guankaId = guankaId;
        MapHardConfigItem mapcfg = ConfigManager.GetConfig<MapHardConfigItem>(guankaId);
        Lab_zhangjie.text = zhangjie;
        Lab_name.text = mapcfg.Name;
        Spr_icon.spriteName = mapcfg.HeroIcon;
        bool open = guankaId <= LocalStoreData.SLevel.CurLevel;
        Btn_saodang.SetActive(open);
        NoOpen.SetActive(!open);
        Spr_icon.Greyed = !open;
    }
}
