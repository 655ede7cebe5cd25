// Stand-in for PlusinUnitySend (LinKing "Plusin" platform plugin: the Unity side of the QQ / WeChat sign-in SDK, a
// component on AppRoot). No real sign-in: Login answers success with a fixed open id and access token for the platform
// asked; AutoLogin answers success for the platform last signed in during this run, otherwise "no local login"
// (MSDK's eFlag_Local_Invalid), so that the player picks QQ or WeChat; GetMyQQInfo / GetMyWXInfo answer a fixed nick
// name. Answers come a frame later (in Update), as the native SDK's messages do, to OnLogin (the game's LoginRet) and
// OnRelation (the game's RelationRet), carrying MSDK's numbers: flag 0 = eFlag_Succ, -2 = eFlag_Local_Invalid; token
// type 1 = QQ access token, 3 = WeChat access token; platform = the number of the platform value that Login was given.
using System;
using System.Collections.Generic;
using LinKing;
using Newtonsoft.Json;
using UnityEngine;

public class PlusinUnitySend : MonoBehaviour
{
    private const int FlagSucc = 0;
    private const int FlagLocalInvalid = -2;
    private const int TokenQQAccess = 1;
    private const int TokenWXAccess = 3;

    public PlusinCallback OnLogin;
    public PlusinCallback OnRelation;

    private Enum m_platform;
    private readonly List<string> m_loginAnswers = new List<string>();
    private readonly List<string> m_relationAnswers = new List<string>();

    public void Init()
    {
    }

    public void Login(Enum platform)
    {
        m_platform = platform;
        AnswerLogin();
    }

    public void AutoLogin()
    {
        if (m_platform == null)
        {
            m_loginAnswers.Add(JsonConvert.SerializeObject(new { flag = FlagLocalInvalid, desc = "no local login", platform = 0 }));
            return;
        }
        AnswerLogin();
    }

    public void GetMyQQInfo()
    {
        AnswerRelation("qq");
    }

    public void GetMyWXInfo()
    {
        AnswerRelation("wx");
    }

    public string GetChannelId()
    {
        return "0";
    }

    public string GetRegisterChannelId()
    {
        return "0";
    }

    public string GetNetworkType()
    {
        return "WIFI";
    }

    private bool IsWeixin
    {
        get { return m_platform.ToString() == "ePlatform_Weixin"; }
    }

    private void AnswerLogin()
    {
        string who = IsWeixin ? "wx" : "qq";
        m_loginAnswers.Add(JsonConvert.SerializeObject(new
        {
            flag = FlagSucc,
            desc = string.Empty,
            platform = Convert.ToInt32(m_platform),
            open_id = who + "_open_id",
            token = new[] { new { type = IsWeixin ? TokenWXAccess : TokenQQAccess, value = who + "_access_token" } }
        }));
    }

    private void AnswerRelation(string who)
    {
        m_relationAnswers.Add(JsonConvert.SerializeObject(new
        {
            flag = FlagSucc,
            desc = string.Empty,
            persons = new[] { new { nickName = who + "_player", openId = who + "_open_id" } }
        }));
    }

    private void Update()
    {
        string[] logins = m_loginAnswers.ToArray();
        string[] relations = m_relationAnswers.ToArray();
        m_loginAnswers.Clear();
        m_relationAnswers.Clear();
        foreach (string answer in logins)
        {
            if (OnLogin != null)
            {
                OnLogin.Invoke(answer);
            }
        }
        foreach (string answer in relations)
        {
            if (OnRelation != null)
            {
                OnRelation.Invoke(answer);
            }
        }
    }
}
