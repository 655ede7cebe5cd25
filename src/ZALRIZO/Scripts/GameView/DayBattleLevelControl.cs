/*
 * On Start, looks up this GameObject's name in MapHardConfigItem and shows the energy cost and
 * level limit. It colours each by whether the player meets it and leaves the collider on only when
 * both are met.
 */
using UnityEngine;

public class DayBattleLevelControl : MonoBehaviour
{
    public UILabel LbEnergy;
    public UILabel LbLimit;
    public UILabel LbLimitDes;
    readonly Color m_enable = new Color(1, 0.8980392f, 0.85882354f);
    readonly Color m_disable = new Color(1, 0, 0);
    void Start()
    {
        var config = ConfigManager.GetConfig<MapHardConfigItem>(name);
        if (config != null)
        {
            LbEnergy.text = config.Energy.ToString();
            LbLimit.text = config.LimitLv.ToString();
            var enable = PlayerData.Lv >= config.LimitLv;
            LbLimitDes.color = LbLimit.color = enable ? m_enable : m_disable;
            var enable2 = PlayerData.RoleData.energy >= config.Energy;
            LbEnergy.color = enable2 ? Color.white : Color.red;
            // For example, with limit 20, player level 25, cost 6 and energy 5, the limit shows in
            // m_enable, the energy shows red, and the collider is off.
            collider.enabled = enable && enable2;
        }
    }
}
