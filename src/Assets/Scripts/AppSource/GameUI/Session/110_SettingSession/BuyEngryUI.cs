/*
 * Popup for buying energy with ingots. On show it asks the server for the purchase count and
 * prices the next purchase. A buy click sends the request, and the success callback charges that
 * price, adds 60 energy and closes. Calling Show(true) first makes closing destroy the popup
 * instead of returning to the main UI.
 */
using UnityEngine;

public class BuyEngryUI : PopUIPanel
{
    public UISprite buyButton;
    public UILabel buyCount;
    public UILabel forGold;
    private bool m_isZhanchang;


    private UnityEngine.BoxCollider m_btnBox;

    #region 显示与隐藏
    public void Show(bool bo=false)
    {
        m_isZhanchang = bo;
    }
    public override void OnUIShow(object[] args)
    {
        
        m_btnBox = buyButton.GetComponent<BoxCollider>();
        // OpenBtnBox is invoked by name half a second later to enable the buy button's collider,
        // so renaming that method breaks this call.
        Invoke("OpenBtnBox", 0.5f);
        base.OnUIShow(args);
        var networkManager = AppRoot.GetInstance<NetworkManager>();
        networkManager.GetBuyEnergyCount(OnGetBuyEnergyCountSuccess);
    }
    private void OpenBtnBox()
    {
        m_btnBox.enabled = true;
    }
    private int m_count;

    private void OnGetBuyEnergyCountSuccess(BuyEnergyCountRes obj)
    {
        // The shown count is one past the server's count, and the price is 10 + 10 × that count. A
        // server count of 2 shows 3 and a price of 40.
        m_count = obj.count + 1;
        buyCount.text=m_count.ToString();
        forGold.text = (10 + m_count*10).ToString();
    }
#endregion

    protected override void OnClose()
    {
        base.OnClose();
        if (m_isZhanchang)
        {
            Destroy(gameObject); 
        }
        else
        {
            Gui.ShowMainUI();
        }
    }

    public void buyHungerOnClick(GameObject sender)
    {
        var networkManager = AppRoot.GetInstance<NetworkManager>();
        networkManager.BuyEngry(OnBuySuccess);
    }

    void OnBuySuccess(GameResponseBase obj)
    {
        var data = AppRoot.GetInstance<CacheData>();
        data.Num_add(5, 1);

        // The charge uses the same formula as the shown price, so it depends on m_count from the
        // count reply.
        var cost = new PlayerCost { Ingot = 10 + m_count*10 };
        PlayerData.Cost(cost);
        PlayerData.EnergyChange(60);
        var g = AppRoot.GetInstance<GameUIManager>();
        g.ShowWord("购买成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
        Close(); 
    }
}
