/*
 * Collection response reporting gold, food, gold_bond and gold_bond2 amounts and a list of bag
 * items received.
 */
using System.Collections.Generic;
using System;
using SerData;
[Serializable]
public class CollectWpRes:GameResponseBase
{
    public CollectWpRes()
    {

    }
    public int gold { get; set; }
	public int gold_bond { get; set; }
    public int food { get; set; }
    public int gold_bond2 { get; set; }
    public List<SerBagPropData> items { get; set; }
}
