/*
 * One row of the friend list: it shows avatar, name and level, tracks selection and energy-gift
 * state, and turns its buttons into actions. SetFriendUI must run first, because it sets the uid
 * and SendMsgObj that the handlers use. Actions that change the list are reported back to that
 * object by SendMessage.
 */
using UnityEngine;

/// <summary>
/// 好友列表UI-每一个列表
/// </summary>
public class FriendUI : FriendUIControl {
    public UISprite SpRoleImg;
    public UILabel LabName;
    public UILabel LabLv;
    public GameObject SelectFrame;
    public GameObject ActiveEnergy;
    public GameObject ActivePanel,ActiveEnerOver;
    public UIForwardEvents PassEvent;
    public UIButtonMessage AttEvent;
    public UIButtonMessage HomeEvent;
    public UIButtonMessage ChatEvent;
    public UIButtonMessage DeletEvent;
    public int Sex;
    GameObject SendMsgObj;
    //订阅面板点击事件
    public void SetFriendUI(string fname, int lv, string uid,int sex,bool isPass,GameObject obj)
    {
        // The avatar sprite is picked by sex; for example, sex 1 gives "p1".
        SpRoleImg.spriteName = "p"+sex;
        LabName.text = fname;
        LabLv.text = lv.ToString();
        this.Uid = uid;
        this.Sex = sex;
        SendMsgObj = obj;
        SetEnergyBtn(isPass);
        // The grid's parent, two levels up from the row, receives the forwarded events.
        GameObject panelObj = this.transform.parent.parent.gameObject;
        PassEvent.target = panelObj;
        AttEvent.target = this.gameObject;
        HomeEvent.target = this.gameObject;
        ChatEvent.target = this.gameObject;
        DeletEvent.target = this.gameObject;
    }

    public void SetSelect(bool isShow)
    {
        SelectFrame.SetActive(isShow);
        ActivePanel.SetActive(isShow);
    }

    public void OnSelectClick()
    {
        // Method names passed to SendMessage must match handlers on the panel; DontRequireReceiver
        // keeps a missing handler silent.
        SendMsgObj.SendMessage("OnFriendClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Asks for confirmation. Only the yes answer sends the delete through the panel; the no answer
    /// does nothing.
    /// </summary>
    public void RevierError()
    {
        string words = "是否删除好友";
        var gameUIManager = AppRoot.GetInstance<GameUIManager>();
        gameUIManager.ShowConfirm(words, OnYes, OnClose);
    }
    void OnClose()
    {

    }
    void OnYes()
    {
        SendMsgObj.SendMessage("OnDelFriendBtnClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }
    #region  事件调度
    //外部调用删除操作
    public void DelteFriend()
    {
        RevierError();
    }
    void OnAtkFriendBtnClick(GameObject sender)
    {
        NetworkManager network = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(network.GetRoleBattleDataRequire(Uid, OnGetInfo));
    }
    //调用他人家

    void OnHomeFriendBtnClick(GameObject sender)
    {
        GameManager.EnterFriendHome(Uid);
    }

    //关于聊天内容
    void OnChatFriendBtnClick(GameObject sender)
    {
        var friendCache = AppRoot.GetInstance<ChatManager>();
        // The level is read back from the label, which SetFriendUI wrote with lv.ToString(), so
        // the parse round-trips.
        friendCache.ChatMessageF.level = int.Parse(LabLv.text);
        friendCache.ChatMessageF.name = LabName.text;
        friendCache.ChatMessageF.sex = Sex;
        friendCache.ChatMessageF.uid = Uid;
        SendMsgObj.SendMessage("OnChatClick", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    void OnGetInfo(SerData.PvPSearchRes obj)
    {
        GameUIManager gameUIManager = AppRoot.GetInstance<GameUIManager>();
        gameUIManager.ShowPlunder(obj, EmPVPType.Friend, null);
    }


    /// <summary>
    /// Sends the gift without waiting for a reply and switches the button to its sent state. It
    /// appends the uid to the cached send list, creating the list if absent, so rows rebuilt later
    /// also show as sent.
    /// </summary>
    private void OnClickSendEnergy()
    {
        NetworkManager network = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(network.SendEnergy (Uid));
        SetEnergyBtn(false);
        var cache = AppRoot.GetInstance<CacheData>();
        if (cache.FriendSendEngrys == null)
            cache.FriendSendEngrys = new FriendRes();
        if(cache.FriendSendEngrys.list == null)
            cache.FriendSendEngrys.list = new System.Collections.Generic.List<string>();
        cache.FriendSendEngrys.list.Add(Uid);
        AppRoot.GetInstance<GameUIManager>().ShowWord("赠送体力成功");
    }

    /// <summary>
    /// true shows the send button and false shows the sent marker; exactly one of the two is
    /// active.
    /// </summary>
    void SetEnergyBtn(bool isActice)
    {
        if (isActice)
        {
            ActiveEnergy.SetActive(true);
            ActiveEnerOver.SetActive(false);
        }
        else
        {
            ActiveEnerOver.SetActive(true);
            ActiveEnergy.SetActive(false);
        }
    }
    #endregion
}
