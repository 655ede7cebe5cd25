/*
 * A row for a recommended or searched user: SetRandFriend shows avatar, name and level and stores
 * the uid. The add button sends a friend request. On success the button is disabled and the uid
 * joins CacheData's friend uid list, so the panel's filters treat the user as a friend from then
 * on.
 */
using SerData;
using UnityEngine;

public class RandFriendUI : FriendUIControl
{
    /// <summary>
    /// 加好友按钮
    /// </summary>
    public UIButtonMessage AddFriendBtn;

    /// <summary>
    /// 去他家看看按钮
    /// </summary>
    public UIButtonMessage ShowRoleBtn;
    public UISprite SpRoleImg;
    public UILabel LabName;
    public UILabel LabLv;
    public UILabel LabPower;

    /// <summary>
    /// 显示随机好友类容
    /// </summary>
    /// <param name="uname"></param>
    /// <param name="lv"></param>
    /// <param name="uid"></param>
    public void SetRandFriend(string uname, int lv, int power, string uid, int sex)
    {
        SpRoleImg.spriteName = "p" + sex;
        LabName.text = uname;
        LabLv.text = lv.ToString();
        this.Uid = uid;
    
    }

	public void ShopAddFBtn()
	{
		this.AddFriendBtn.GetComponent<UIImageButton>().isEnabled = true;
	}

	#region  事件调度
    void OnAddFriendBtnClick(GameObject sender)
    {
		var nm = AppRoot.GetInstance<NetworkManager>();
        // The uid comes from the FriendUIControl on the button's parent and is kept in a field,
        // because the success callback receives no uid.
        var ui = sender.transform.parent.GetComponent<FriendUIControl>();
        uid = ui.Uid;
       
        StartCoroutine(nm.AddFriend(ui.Uid, OnAddSuccess));
    }
    string uid;
    void OnAddSuccess(GameResponseBase obj)
    {
		AddFriendBtn.GetComponent<UIImageButton>().isEnabled = false;
        var cache = AppRoot.GetInstance<CacheData>();
        // The cached friend uid list must already be non-null here.
        cache.FriendUidDatas.list.Add(uid);
    }
    #endregion
}
