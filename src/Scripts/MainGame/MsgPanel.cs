/*
 * Message popup that formats its text by the message's prefix and marks some messages with
 * m_toload, a flag that OnClose clears unless AllowError is set.
 */
using UnityEngine;
using GameData;

public class MsgPanel : MsgPanelCommon
{
    UILabel m_lbmsg;
    UILabel m_lbtitle;
    bool m_toload=false;
    public bool AllowError = false;

    internal override void Awake()
    {
        base.Awake();
        m_lbmsg = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbmsg");
        m_lbtitle = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbtitle");
    }

    public override void ShowMsg(string title, string str)
    {
        m_lbtitle.text = title;
        // Long messages are cut to 1000 characters before parsing.
        if (str.Length > 1000)
            str = str.Substring(0, 1000);

        // The first piece picks the case. After "Exception" the rest is rejoined without
        // separators, so "Exception:a:b" shows "ab". After "NetError" the second piece is both the
        // localization key and an ErrorMsg name, and Enum.Parse throws if it names no member.
        string[] list = str.Split(new char[] { ':', '\n' });
        if (list[0] == "Exception")
        {
            m_lbmsg.transform.localScale = new Vector3(12, 12, 1);
            m_toload = true;
            str = string.Empty;
            for (int i = 1; i < list.Length; i++)
            { str += list[i]; }
        }
        else if (list[0] == "NetError")
        {
            m_lbmsg.transform.localScale = new Vector3(20, 20, 1);
            Debug.Log("NetError is " + list[1]);
            LocalizationManager lm = AppRoot.GetInstance<LocalizationManager>();
            str = lm.ErrorData.Get(list[1]);
            ErrorMsg errorMsg = (ErrorMsg)System.Enum.Parse(typeof(ErrorMsg), list[1]);
            if (IsBad(errorMsg))
            {
                m_toload = true;
            }

        }
        m_lbmsg.text = str;
    }

    /// <summary>
    /// These errors set m_toload; any other code only changes the text.
    /// </summary>
    static bool IsBad(ErrorMsg error)
    {
        return error == ErrorMsg.ServerError_AttackSelf
                || error == ErrorMsg.ServerError_PlayerProtect
                || error == ErrorMsg.ServerError_LevelReAttack
                || error == ErrorMsg.ServerError_LevelNotExist
                || error == ErrorMsg.ServerError_ApiToMany
                || error == ErrorMsg.ServerError_LevelUnAttack
                || error == ErrorMsg.ServerError_UnLogin;
    }

    protected override void OnClose()
    {
        if (m_toload && !AllowError)
        {
            m_toload = false;
        }
        base.OnClose();
    }
}
