/*
 * Shapes the shop catalog and purchase replies. ShopTagsRes lists Tag entries, and ShopItems
 * describes one offer. BuyShopRes returns the bought bag item. Every ShopItems member is a string,
 * including its numbers and dates.
 */
using System;
using System.Collections.Generic;
using SerData;

[Serializable]
public class ShopItems
{
	public string shop_id { get; set; }
	public string tag_id { get; set; }
	public string name { get; set; }
	public string info { get; set; }
	public string des { get; set; }
	/// <summary>
	/// Start and end moments are split into separate year, month, day and hour strings, so building
	/// a date means parsing and combining four values.
	/// </summary>
	public string start_year { get; set; }
	public string start_month { get; set; }
	public string start_day { get; set; }
	public string start_hour { get; set; }
	public string end_year { get; set; }
	public string end_month { get; set; }
	public string end_day { get; set; }
	public string end_hour { get; set; }
	/// <summary>
	/// Prices and counts are strings and must be parsed before any arithmetic.
	/// </summary>
	public string gold_bond { get; set; }
	public string tokens { get; set; }
	public string gold { get; set; }
	public string type { get; set; }
	public string item_id { get; set; }
	public string item_count { get; set; }
	public string state { get; set; }
}

[Serializable]
public class Tag
{
	public string tag_id { get; set; }
	public string tag_name { get; set; }
	public string state { get; set; }
}

[Serializable]
public class ShopTagsRes : GameResponseBase
{
	/// <summary>
	/// 标签
	/// </summary>
	/// <value>The tags.</value>
	public List<Tag> tags { get; set; }
}

[Serializable]
public class BuyShopRes : GameResponseBase
{
	/// <summary>
	/// 商品信息
	/// </summary>
	/// <value>The bag item.</value>
	public SerBagPropData bagItem { get; set; }
}
