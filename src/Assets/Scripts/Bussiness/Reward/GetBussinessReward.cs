/*
 * Business reward response whose OperatorReward maps its fields onto IItemGetable: gold to Gold,
 * wine to Food, gold2 to Ingot, with Honor fixed.
 */
using System.Collections.Generic;
using SerData;

public class GetBussinessRewardRes:GameResponseBase
{
    public OperatorReward reward { get; set; }
}

public class OperatorReward:IItemGetable
{
    public OperatorReward(){}
    public int gold{ get;set;}
    public int wine{ get;set;}
    public int gold2 { get; set; }
    public List<SerBagPropData> items{ get;set;}
    public List<int> itemCounts{get;set;}
    #region IItemGetable

    public List<SerBagPropData> BagItems => items;

    public List<int> ItemCounts => itemCounts;

    public int Gold => gold;

    public int Food => wine;

    public int Ingot => gold2;

    /// <summary>
    /// No honor field exists here, so this is always 0.
    /// </summary>
    public int Honor => 0;

    #endregion



}
