using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聊天界面(主界面按钮ChatUi, 好友列表点聊天): 显示ChatManager收到的聊天, 把输入的话经ChatManager发出;
/// 私聊对象为ChatManager.ChatMessageF(好友列表点聊天时写入)
/// </summary>
public class ChatPanel : PopUIPanel
{
    /// <summary>
    /// 私聊对象
    /// </summary>
    public UILabel LabTarget;

    /// <summary>
    /// 聊天记录
    /// </summary>
    public UILabel LabRecords;

    public UIInput InputMsg;

    private ChatManager m_chat;
    private int m_shownCount;

    internal override void Awake()
    {
        base.Awake();
        m_chat = AppRoot.GetInstance<ChatManager>();
    }

    public override void OnUIShow(params object[] args)
    {
        base.OnUIShow(args);
        LabTarget.text = m_chat.ChatMessageF.name;
        ShowRecords();
    }

    internal void Update()
    {
        if (m_chat.Records.Count != m_shownCount)
        {
            ShowRecords();
        }
    }

    private void ShowRecords()
    {
        List<string> records = m_chat.Records;
        LabRecords.text = string.Join("\n", records.ToArray());
        m_shownCount = records.Count;
    }

    /// <summary>
    /// 发送
    /// </summary>
    internal void OnSendBtnClick(GameObject sender)
    {
        string msg = InputMsg.text;
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        m_chat.Send(msg);
        InputMsg.text = string.Empty;
    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
}
