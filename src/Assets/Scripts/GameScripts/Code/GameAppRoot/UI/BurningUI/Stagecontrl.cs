using SerData;
using UnityEngine;

/// <summary>
/// 过关斩将的舞台界面
/// </summary>
public class Stagecontrl : PopUIPanel
{
    public GameObject bg;

    /// <summary>
    /// 刷新驿站货物(BcWarUI确认后), 消耗军饷
    /// </summary>
    public void OnRes()
    {
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.GetBuyBurning(OnRefreshShopRes));
    }

    private void OnRefreshShopRes(BurningShowTag obj)
    {
        //军饷即荣誉(CfmCostPanel), 刷新后的余额
        PlayerData.RoleData.tokens = obj.forage;
    }
}
