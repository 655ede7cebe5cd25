using UnityEngine;

/// <summary>
/// 聊天对象信息面板(GameUIManager.ShowChatTip): 等级、名字、军团、头像;
/// 私聊时把对象记到ChatManager.ChatMessageF, 通知发起的界面(OnChatClick)
/// </summary>
public class ChatTip : PopUIPanel
{
    public UILabel LabLv;
    public UILabel LabName;
    public UILabel LabJuntuan;
    public UISprite RoleImg;

    public GameObject SendMsgObj;

    private string m_uid;

    public void Show(string lv, string uname, string juntuan, string imgName, string uid, GameObject sendObj)
    {
        LabLv.text = lv;
        LabName.text = uname;
        LabJuntuan.text = juntuan;
        RoleImg.spriteName = imgName;
        m_uid = uid;
        SendMsgObj = sendObj;
    }

    /// <summary>
    /// 私聊
    /// </summary>
    internal void OnChatBtnClick(GameObject sender)
    {
        ChatManager chat = AppRoot.GetInstance<ChatManager>();
        chat.ChatMessageF.uid = m_uid;
        chat.ChatMessageF.name = LabName.text;
        chat.ChatMessageF.level = int.Parse(LabLv.text);
        Close();
        if (SendMsgObj != null)
        {
            SendMsgObj.SendMessage("OnChatClick", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
