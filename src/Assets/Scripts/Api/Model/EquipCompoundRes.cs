/*
 * Equipment compose result: gold spent, the consumed equipment keyed by string, and the resulting
 * composed item.
 */
using System.Collections.Generic;
using System;
using SerData;

//装备合成
[Serializable]
public class EquipCompoundRes:GameResponseBase
{
    public EquipCompoundRes()
    {

    }
    //消耗金币
    public int consumeGold { get; set; }
    //消耗装备
    public Dictionary<string, SerBagPropData> consumeItems { get; set; }
    //合成成功的装备
    public SerBagPropData composeItem { get; set; }
}
