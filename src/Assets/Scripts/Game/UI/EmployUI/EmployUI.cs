/*
 * Drives one employ slot: it shows the hero placed in it, the gold reward and the remaining use
 * count, and lets the player claim the reward or remove the hero. SetData fills the slot and picks
 * the visible claim button from the count. OnRemoveHeroClick claims the reward while the count is
 * above zero, then empties the slot and unregisters the hero with the server. Tapping the image
 * opens the hero list for this slot and notifies the object set through SetEmployUI.
 */
using UnityEngine;
using GameData;

public class EmployUI : FriendUIControl
{
    public GameObject activeUI;
    public GameObject noactiveUI;
   
    public UILabel goldText;
    public UILabel countText;

    public UISprite imgSp;

    public GameObject SelectFrame;

    public GameObject btnGet1;
    public GameObject btnGet2;

    public UISprite Frame;

    public UILabel   lv;

    public GameObject[] Stars;

    private int useCount;
    private int getGold;
    public  RedHeroData hd;

    private GameObject SendMsgObj;

    public void OnImgBtnClick()
    {
        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowHeroList(this);

        // SendMsgObj must be set through SetEmployUI before the first tap.
        SendMsgObj.SendMessage("OnEmployClick", gameObject, SendMessageOptions.DontRequireReceiver);

    }

    public void SetEmployUI(GameObject obj)
    {
        SendMsgObj = obj;
    }


    public void SetSelect(bool isShow)
    {
        SelectFrame.SetActive(isShow);
    }

    public void SetData(string img, int gold, int count,RedHeroData eh)
    {
        // Stars and level are cleared first, because below only the new hero's star is switched
        // on.
        ClearRoleData();
        RedHeroBattleData rhbd = eh.BattleData;
        hd = eh;
        imgSp.spriteName = img;
        goldText.text = gold.ToString();
        countText.text = count.ToString();
        useCount = count;
        getGold = gold;
        
        if (eh != null)
        {
            if (Frame != null)
            {
                Frame.spriteName = "frame" + rhbd.Quality;
            }
        }
        // A count above zero shows btnGet1; zero or less shows btnGet2.
        if (count > 0)
        {
            btnGet1.SetActive(true);
            btnGet2.SetActive(false);
        }
        else
        {
            btnGet1.SetActive(false);
            btnGet2.SetActive(true);
        }

        if (hd != null)
        {
            // StarLevel 1 maps to Stars[0].
            Stars[((int)hd.BattleData.StarLevel - 1)].SetActive(true);
            lv.text = hd.Data.Level.ToString();
        }
    }

    public void SetImgActive(bool isActice)
    {
        if (isActice)
        {
            activeUI.SetActive(true);
            noactiveUI.SetActive(false);
        }
        else
        {
            activeUI.SetActive(false);
            noactiveUI.SetActive(true);
        }
    }

    private void ClearRoleData()
    {
        lv.text = string.Empty;
        foreach (var item in Stars)
        {
            item.SetActive(false);
        }
        
    }

    public void OnRemoveHeroClick()
    {
        NetworkManager NM = AppRoot.GetInstance<NetworkManager>();

        // The reward is claimed only while uses remain; the removal below happens either way.
        if (useCount > 0)
        {
            StartCoroutine(NM.AcquireCommission(UnRegisterOk, hd.BattleData.GeneralID.ToString()));

            btnGet2.SetActive(true);

            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();

            gui.ShowWord("领取成功", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.green);
            GetMoney();
        }
        
        ClearRoleData();
        SetImgActive(false);
        // Back at 0, the hero is listed again by EmployRoleUI, which skips heroes at state 2.
        hd.BattleData.State = 0;
        StartCoroutine(NM.UnRegisterEmploy(UnRegisterOk, hd.BattleData.GeneralID.ToString()));



        Frame.spriteName = "frame1";
        
    }


    private void GetMoney()
    {
        PlayerCost pcost;

        pcost = new PlayerCost();
        // The reward goes to PlayerData.Cost as a negative cost, e.g. getGold 50 gives Gold -50.
        pcost.Gold = -getGold;
        PlayerData.Cost(pcost);
        AppRoot.GetInstance<GameUIManager>().ShowWord("获得" + goldText.text + "金币");
    }

    private void UnRegisterOk(GameResponseBase grb)
    {

    }

   
}
