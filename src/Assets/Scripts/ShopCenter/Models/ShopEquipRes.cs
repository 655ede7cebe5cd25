/*
 * Equipment shop response mapping string keys to ShopItems.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ShopEquipRes : GameResponseBase
{
	public ShopEquipRes()
	{
	}
	public Dictionary<string, ShopItems> shopItems { get; set; }
}
