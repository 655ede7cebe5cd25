/*
 * Maps equipment attribute bonuses to EmAttribute keys. GetCfgAttribute builds one BaseAttribute
 * for each positive bonus in a config item. GetAtrByType reads the matching value from
 * EquipAttributeData.
 */
using System.Collections.Generic;
using System;

/*
 * 用于装备变化数值计算
 * */

public static class EquipmentValueHelp
{

  public static Dictionary<EmAttribute, BaseAttribute> GetCfgAttribute(this EquipmentConfigItem item)
  {
    Dictionary<EmAttribute, BaseAttribute> atrs = new Dictionary<EmAttribute, BaseAttribute>();
    // Only bonuses above zero get an entry, so an item with no positive bonus yields an empty
    // dictionary. Each attribute is checked once, so no Add can hit a duplicate key.
    if (item.HpMaxAdd > 0)
    {
      atrs.Add(EmAttribute.AtrHP, BaseAttribute.GenAtr(EmAttribute.AtrHP, item.HpMaxAdd));
    }
    if (item.AtkMaxAdd > 0)
    {
      atrs.Add(EmAttribute.AtrAtk, BaseAttribute.GenAtr(EmAttribute.AtrAtk, item.AtkMaxAdd));
    }
    if (item.DefAdd > 0)
    {
      atrs.Add(EmAttribute.AtrDef, BaseAttribute.GenAtr(EmAttribute.AtrDef, item.DefAdd));
    }
    if (item.HitAdd > 0)
    {
      atrs.Add(EmAttribute.AtrHit, BaseAttribute.GenAtr(EmAttribute.AtrHit, item.HitAdd));
    }
    if (item.DgeAdd > 0)
    {
      atrs.Add(EmAttribute.AtrDge, BaseAttribute.GenAtr(EmAttribute.AtrDge, item.DgeAdd));
    }
    if (item.CritAdd > 0)
    {
      atrs.Add(EmAttribute.AtrCrit, BaseAttribute.GenAtr(EmAttribute.AtrCrit, item.CritAdd));
    }
    return atrs;
  }

  private static float GetAtrByType(EmAttribute atrType, EquipAttributeData equipAttributeData)
  {
    // The six attributes that GetCfgAttribute can produce each have a case here, and any other
    // EmAttribute value throws ArgumentOutOfRangeException.
    switch (atrType)
    {
      case EmAttribute.AtrHP:
        return equipAttributeData.HPMax;
      case EmAttribute.AtrAtk:
        return equipAttributeData.AtkMax;
      case EmAttribute.AtrDef:
        return equipAttributeData.Def;
      case EmAttribute.AtrHit:
        return equipAttributeData.Hit;
      case EmAttribute.AtrDge:
        return equipAttributeData.Dge;
      case EmAttribute.AtrCrit:
        return equipAttributeData.Crit;
      default:
        throw new ArgumentOutOfRangeException("atrType");
    }
  }
}
