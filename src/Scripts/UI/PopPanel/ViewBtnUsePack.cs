/*
 * Uses a pack: casts the prop to BagPropData and sends its bag Index to
 * NetworkManager.UsePackItem. The count argument is not passed on.
 */
using System;

public class ViewBtnUsePack : NetViewBtn<BagPackUseRes>
{
    public ViewBtnUsePack(Action<BagPackUseRes> action)
        : base(action)
    {
    }

    public override string BtnName
    {
        get { return LocalizationManager.GetCommonWord("BtnUse"); }
    }

    protected override void OnDealProp(GameData.IProp prop, int count = 1)
    {
        UsePackage(prop);
    }


    private void UsePackage(GameData.IProp obj)
    {
        var net = AppRoot.GetInstance<NetworkManager>();
        net.UsePackItem(((GameData.BagPropData)obj).Index, Action);
    }
}
