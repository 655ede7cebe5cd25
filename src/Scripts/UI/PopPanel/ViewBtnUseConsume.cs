/*
 * Uses a consumable: casts the prop to BagPropData and asks NetworkManager to use count items at
 * its bag Index, with Action receiving the reply.
 */
using System;
using UnityEngine;

public class ViewBtnUseConsume : NetViewBtn<BagConsumUseRes>
{
    public ViewBtnUseConsume(Action<BagConsumUseRes> action)
        : base(action)
    {
    }

    public override string BtnName
    {
        get { return LocalizationManager.GetCommonWord("BtnUse"); }
    }

    protected override void OnDealProp(GameData.IProp prop, int count = 1)
    {
        Debug.Log("count" + count);
        var net = AppRoot.GetInstance<NetworkManager>();
        net.UseConsumeItem(((GameData.BagPropData)prop).Index, Action, count);
    }
}
