/*
 * Attaches an IProp to a sprite object so other code can read it back and look up its prop or
 * equipment config by RealID. Showing reports whether the required UISprite is visible, meaning
 * its alpha is above zero.
 */
using UnityEngine;

using GameData;
/// <summary>
/// 道具的UI
/// </summary>
[RequireComponent(typeof(UISprite))]
public class PropUIData : MonoBehaviour
{
    private GameData.IProp m_prop;

    public bool Showing
    {
        get
        {
            var spr = GetComponent<UISprite>();
            return spr.color.a > 0;
        }
    }

    public GameData.IProp Prop
    {
        get
        {
            return m_prop;
        }
        set
        {
            m_prop = value;
            CheckIsAdvance();
        }
    }

    private void CheckIsAdvance()
    {
    }

    public PropConfigItem GetPropConfig()
    {
        return ConfigManager.GetConfig<PropConfigItem>(Prop.RealID);
    }

    public EquipmentConfigItem GetEquipConfig()
    {
        return ConfigManager.GetConfig<EquipmentConfigItem>(Prop.RealID);
    }

    public void Select(bool tf)
    {
 
    }


    internal void Start()
    {

    }
}
