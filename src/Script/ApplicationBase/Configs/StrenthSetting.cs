/*
 * Holds equipment refinement settings as a Unity asset: per-colour factors, plus per-level and
 * per-part attribute tables that share one six-stat shape.
 */
using UnityEngine;

public class StrenthSetting : ScriptableObject
{
    public StrenthSettingData RefineSetting;
}
[System.Serializable]
public class StrenthSettingData
{
    public float[] ColorFactor; 
    public EquipAttributeData[] LevelData;
    public EquipAttributeData[] PartData;
}
[System.Serializable]
public class EquipAttributeData
{
    public float HPMax;
    public float AtkMax;
    public float Def;
    public float Hit;
    public float Dge;
    public float Crit;
}
