/*
 * Sells a prop. Only a BagPropData whose Index still resolves through PlayerData.GetPropByIndex is
 * sold, sending count and the reply handler to NetworkManager.SellProp; any other prop does
 * nothing.
 */
using System;

public class ViewBtnSell : NetViewBtn<SellRes>
{
    public ViewBtnSell(Action<SellRes> action)
        : base(action)
    {
    }

    public override string BtnName
    {
        get { return LocalizationManager.GetCommonWord("BtnSell"); }
    }

    protected override void OnDealProp(GameData.IProp prop, int count = 1)
    {
        var idx = prop as GameData.BagPropData;
        if (idx != null)
        {
            var target = PlayerData.GetPropByIndex(idx.Index);
            if (target != null)
            {
                var net = AppRoot.GetInstance<NetworkManager>();
                net.SellProp(target.Index, Action, count);
            }
        }
    }
}
