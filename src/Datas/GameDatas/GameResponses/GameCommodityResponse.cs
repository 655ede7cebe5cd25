/*
 * Holds reply shapes for bag contents, item use, consumable use and energy purchase counts, each
 * deriving from GameResponseBase.
 */
using System;
using System.Collections.Generic;
using SerData;

public class BagPackUseRes : GameResponseBase
{
    public List<SerBagPropData> bagItems;
}

#region bag

[Serializable]
public class BagRes : GameResponseBase
{
	/// <summary>
	/// Bag entries are keyed by string, and each entry also holds its own b_index and item_id.
	/// </summary>
	public Dictionary<string, SerBagPropData> bag;
}
#endregion

#region bagConsum
[Serializable]
public class BagConsumUseRes : GameResponseBase, ILevelUpable
{
	/// <summary>
	/// 结果物品
	/// </summary>
	/// <value>The property.</value>
	public BagConsumUseResItem valueItem { get; set; }
	/// <summary>
	/// Level-up payload, exposed to shared code through ILevelUpable.
	/// </summary>
	public LevelUpData roleUpgradeAwards { get; set; }
    /// <summary>
    /// 使用的数量
    /// </summary>
    /// <value></value>
	public string useCount { get; set; }
}

[Serializable]
public class BagConsumUseResItem
{
	public int id;
	public int item_id;
	public int eft_type;
	public int eft_value;
}
#endregion

#region energy
[Serializable]
public class BuyEnergyCountRes : GameResponseBase
{
	public int count { get; set; }
}
#endregion
