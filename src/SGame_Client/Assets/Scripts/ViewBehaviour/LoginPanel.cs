/*
 * Runs the login screen: the player either types an account or signs in through the QQ or Weixin
 * plugin, then a server list is downloaded, a default server is picked, and the collected
 * LoginInfo is handed to GameManager.DoLogin. Logininfo is the shared record that every step fills
 * in, and m_infos holds the parsed server list that the selection and display methods read.
 * StartLogin is the entry point, and plugin results come back through the OnLogin and OnRelation
 * events hooked in Awake. A ten-second repeating countdown covers plugin calls that never answer,
 * and the list download tries up to three times before asking the player to retry or quit.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Data passed to GameManager.DoLogin. The string fields start empty rather than null, and
/// SystemHardware reads the device model again on each access.
/// </summary>
[Serializable]
public class LoginInfo
{
    public string Account;
    public string Token; // 登陆的密钥
    public ServerInfoItem Server;
	public EmPlatform Platform;
    
    /// <summary>
    /// StartLogin sets this to true when the login was started by hand, for example after the back
    /// button or a locally invalid session, and to false on the automatic path.
    /// </summary>
    public bool MustVerify;
    public string TelecomOper = string.Empty;
    public string RegChannel = string.Empty;
    public string ClientVersion = string.Empty;
    public string NetworkType = string.Empty;
    public string LoginChannel = string.Empty;
    public string SystemHardware
    {
        get { return SystemInfo.deviceModel; }
    }
}


public class LoginPanel : MonoBehaviour
{
    public UILabel LabelName;
    public UILabel LabelNameDes;
    public UILabel LabelPsw;
    public UILabel LabelPswDes;

    public GameObject InputGo;

    public GameObject ServerGo;
    public GameObject ServerListGo;
    public UILabel LabelServer;
    public UILabel LabelID;
    public UISprite SpState;

    public GameObject BtnQQ;
    public GameObject BtnWX;
    public GameObject BtnVisiter;

    public GameObject ServerControlPrefab;
    public UIGrid Grid;

    public LocalizationConfig Config;

    public ServerControl Recent;
    public UILabel LbInfo;

    public LoginInfo Logininfo = new LoginInfo();

    /// <summary>
    /// Parsed server list. It stays null until a download succeeds, and each method that reads it
    /// checks for null first.
    /// </summary>
    private ServerRes m_infos;
    private PlusinUnitySend m_plusin;

    void Awake()
    {
        // Clears the global logging-in flag, then initialises the plugin and subscribes to its
        // login and relation results. OnDestroy removes both handlers.
        GameManager.Logining = false;
        m_plusin = AppRoot.GetInstance<PlusinUnitySend>();
        m_plusin.Init();
		m_plusin.OnLogin += OnTencentLoginSuccess;
        m_plusin.OnRelation += OnGetPlayerInfoSuccess;
    }

    void Start()
    {
    }

    void OnNo()
    {
        Application.Quit();
    }

    void OnYes()
    {
        // Yes in the confirm dialog starts a fresh download. No running ConfirmServer waits for
        // this new coroutine.
        StartCoroutine(GetServersInfo());
    }

    IEnumerator GetServersInfo()
    {
        var nm = AppRoot.GetInstance<NetworkManager>();
        // These are the defaults for the Inner, PublicNet and Test117 network types. Only Tencent
        // derives them from the chosen platform, and any other type throws.
        var pf = 1;
        var area = 2;
        switch (nm.NetType)
        {
            case NetworkManager.EmNetType.Inner:
            case NetworkManager.EmNetType.PublicNet:
            case NetworkManager.EmNetType.Test117:
                break;
            case NetworkManager.EmNetType.Tencent:
				DealTencentPfAndArea(out pf, out area);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        string server = nm.Servers(pf, area);
        Debug.Log("Server:" + server);

        var index = 0;
        // Each failed request or unparsable reply raises index. Failures 1 and 2 wait one second
        // and retry, and failure 3 shows the retry/quit dialog, so one run makes at most three
        // requests.
        while (true)
        {
            var www = new WWW(server);
            var gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowNetLoading();
            yield return www;
            gui.HideNetLoading();
            if (www.error == null)
            {
                try
                {
                    // Only the text after the last newline is logged, but the whole body is
                    // parsed. Members that ServerRes lacks are skipped instead of raising.
                    var strs = www.text.LastIndexOf('\n');
                    var last = www.text.Substring(strs + 1);
                    Debug.Log(last);
                    var txt = www.text;
                    var jsonrd = new JsonReader(txt) { SkipNonMembers = true };
                    m_infos = JsonMapper.ToObject<ServerRes>(jsonrd);
                    // Success ends the coroutine with m_infos set, which lets an awaiting
                    // ConfirmServer continue.
                    yield break;
                }
                catch (Exception)
                {
                    index++;
                }
            }
            else
            {
                index++;
            }
            if (index < 3)
            {
                Debug.Log("正在重连");
                gui.ShowNetLoading();
                yield return new WaitForSeconds(1f);
                gui.HideNetLoading();
            }
            else
            {
                var msg = LocalizationManager.GetCommonWord("CommonError_Net");
                gui.ShowConfirm(msg, OnYes, OnNo);
                yield break;
            }
        }
    }

	void DealTencentPfAndArea(out int pf, out int area)
	{
		// Weixin gives area 1, while None and QQ give area 2. pf ends as 1 in every case, and an
		// unknown platform throws.
		pf = 1;
		area = 2;
		switch (Logininfo.Platform)
		{
			case EmPlatform.ePlatform_None:
				area = 2;
				break;
			case EmPlatform.ePlatform_Weixin:
				area = 1;
				break;
			case EmPlatform.ePlatform_QQ:
				area = 2;
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		// 渠道判断
		pf = 1;
	}

    void SetServerInfo(ServerInfoItem serverInfo, bool isrencent)
    {
        Logininfo.Server = serverInfo;

        // login_id is a format string whose {0} receives the server id. The same text goes to the
        // label and, for a recent server, to the Recent entry.
        var serverId = Config.Get("login_id");
        var idText = string.Format(serverId, serverInfo.id);
        if (m_infos != null)
        {
            
            // Recommended servers get a green tone (192, 250, 37 out of 255) and the sp_empty
            // sprite, and the others get a red tone (255, 65, 65) and sp_full. Without a parsed
            // list the colours and sprite keep their previous values.
            var color = m_infos.recommend.Contains(serverInfo.id) ? new Color(192f / 255, 250f / 255, 37f / 255) : new Color(1, 65f / 255, 65f / 255);
            SpState.spriteName = m_infos.recommend.Contains(serverInfo.id) ? "sp_empty" : "sp_full";
            SpState.MakePixelPerfect();
            LabelServer.color = color;
            LabelID.color = color;
            if (isrencent)
            {
                Recent.SetInfo(idText, serverInfo.name, SpState.spriteName, serverInfo, color);
            }
        }
        // The name and id labels are filled even when no list has been parsed.
        LabelServer.text = serverInfo.name;
        LabelID.text = idText;
    }

    void Update()
    {
        // Each placeholder label is visible only while its input text is empty, and this is
        // checked again every frame.
        LabelNameDes.enabled = string.IsNullOrEmpty(LabelName.text);
        LabelPswDes.enabled = string.IsNullOrEmpty(LabelPsw.text);
    }

    void OnLoginClick(GameObject sender)
    {
        Logininfo.Account = LabelName.text;
        Logininfo.Token = LabelPsw.text;

        // Only an empty account stops this path. The password is stored as Token without any
        // check.
        if (string.IsNullOrEmpty(Logininfo.Account))
        {
            // 提示用户名为空
            var gui = AppRoot.GetInstance<GameUIManager>();
            gui.ShowWord(LocalizationManager.GetShowWord("UserNameNull"));
            return;
        }

        InputGo.SetActive(false);
        BtnVisiter.SetActive(false);

        // 请求服务器列表
        StartCoroutine(ConfirmServer());
    }

    void OnServerClick(GameObject sender)
    {
        // The list panel opens even with no parsed list, in which case it stays empty.
        ServerListGo.SetActive(true);
        if (m_infos == null)
        {
            return;
        }
        // Entries are built once. Later clicks reuse the existing children, so a list that is
        // downloaded again is not rebuilt here.
        if (Grid.transform.childCount > 0)
        {
            return;
        }
        var serverId = Config.Get("login_id");
        for (var i = 0; i < m_infos.server_list.Count; i++)
        {
            var serverInfo = m_infos.server_list[i];
            var serverGo = (GameObject)Instantiate(ServerControlPrefab);
            serverGo.transform.parent = Grid.transform;
            serverGo.transform.localPosition = Vector3.zero;
            var serverC = serverGo.GetComponent<ServerControl>();

            Color color;
            string sp;
            if (m_infos.recommend.Contains(serverInfo.id))
            {
                color = new Color(192 / 255f, 250 / 255f, 37 / 255f);
                sp = "sp_empty";
            }
            else
            {
                color = new Color(1, 65 / 255f, 65 / 255f);
                sp = "sp_full";
            }
            var idText = string.Format(serverId, serverInfo.id);
            serverC.SetInfo(idText, serverInfo.name, sp, serverInfo, color);
            // Button clicks on each entry are routed to this panel, and its other events are
            // forwarded to the grid's parent.
            var item = serverGo.GetComponent<UIButtonMessage>();
            item.target = gameObject;
            var item1 = serverGo.GetComponent<UIForwardEvents>();
            item1.target = Grid.transform.parent.gameObject;
        }
        Grid.Reposition();
    }

    void OnServerControlSelect(GameObject sender)
    {
        var serverC = sender.GetComponent<ServerControl>();
        // A picked entry updates the main labels but not the Recent entry.
        SetServerInfo(serverC.Data, false);
    }

    void OnQQLogin(GameObject sender)
    {
		DoTencentLogin(EmPlatform.ePlatform_QQ);
    }

    void OnWXLogin(GameObject sender)
    {
		DoTencentLogin(EmPlatform.ePlatform_Weixin);
    }

	void DoTencentLogin(EmPlatform ePlatform)
	{
		InputGo.SetActive(false);
		Logininfo.Platform = ePlatform;
		// The countdown covers a plugin that never answers. When a result does arrive,
		// OnTencentLoginSuccess stops it through HideCountDown.
		m_plusin.Login(ePlatform);
		StartCountDown();
	}

    /// <summary>
    /// 倒计时
    /// </summary>
    private float m_time;


    void StartCountDown()
    {
        // m_time counts whole seconds: WaitCountDown first runs one second after this call and
        // then once every second.
        m_time = 0;
        var gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowNetLoading();
        InvokeRepeating("WaitCountDown", 1, 1);
    }

    // 登陆失效处理
    void HideCountDown(EmFlag flag)
    {
        // Runs for every plugin result, success included, and for the timeout. It shows the
        // localized text for the flag's name, hides the loading overlay and stops the countdown.
        var show = LocalizationManager.GetTencentLoginErrror(flag.ToString());
        GameUIManager.ShowTipWord(show);
        var gui = AppRoot.GetInstance<GameUIManager>();
        gui.HideNetLoading();
        CancelInvoke("WaitCountDown");
    }

    // 登陆等待处理
    void WaitCountDown()
    {
        m_time++;
        // The tenth tick, about ten seconds in, ends the wait. QQ and Weixin report their
        // user-cancel flag, None just hides the overlay and stops the timer, and in each case the
        // input area is shown again.
        if (m_time >= 10)
        {
            if (Logininfo != null)
            {
                switch (Logininfo.Platform)
                {
                    case EmPlatform.ePlatform_None:
                        AppRoot.GetInstance<GameUIManager>().HideNetLoading();
                        CancelInvoke("WaitCountDown");
                        break;
                    case EmPlatform.ePlatform_Weixin:
                        HideCountDown(EmFlag.eFlag_WX_UserCancel);
                        break;
                    case EmPlatform.ePlatform_QQ:
                        HideCountDown(EmFlag.eFlag_QQ_UserCancel);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            InputGo.SetActive(true);
        }
    }

    /// <summary>
    /// 登陆回调
    /// </summary>
    /// <param name="ret"></param>
    void OnTencentLoginSuccess(LoginRet ret)
    {
        // Success continues to the game login, eFlag_Local_Invalid restarts with the manual
        // buttons, and any other flag reopens the input area.
        var eFlag = (EmFlag)ret.flag;
        HideCountDown(eFlag);
        if (eFlag == EmFlag.eFlag_Succ)
        {
            DoGameLogin(ret);
        }
        else if (eFlag == EmFlag.eFlag_Local_Invalid)
        {
            // 重新登陆
            StartLogin(true);
        }
        else
        {
            InputGo.SetActive(true);
        }
    }

    void DoGameLogin(LoginRet ret)
    {
        Debug.Log("DoGameLogin");
        Logininfo.LoginChannel = m_plusin.GetChannelId();
        Logininfo.RegChannel = m_plusin.GetRegisterChannelId();
        Logininfo.ClientVersion = LocalStoreData.SGame.Version;
        Logininfo.NetworkType = m_plusin.GetNetworkType();
        Logininfo.Platform = (EmPlatform)ret.platform;
        Logininfo.Account = ret.open_id;

        var platform = Logininfo.Platform;
        GameManager.InitTssSdk(ret.open_id, platform);

        // The first token is the fallback, and the loop replaces it with the first token of type 3
        // on Weixin or type 1 on QQ. The token list must hold at least one entry, or the indexing
        // throws.
        Logininfo.Token = ret.token[0].value;
        foreach (var tokenRet in ret.token)
        {
            if ((tokenRet.type == 3
                && platform == EmPlatform.ePlatform_Weixin)
                || (tokenRet.type == 1
                    && platform == EmPlatform.ePlatform_QQ))
            {
                Logininfo.Token = tokenRet.value;
                break;
            }
        }

        // 请求服务器列表
        StartCoroutine(ConfirmServer());
    }


    void OnGetPlayerInfoSuccess(RelationRet ret)
    {
        // Success shows the first returned person's nickname. On failure a platform name is shown
        // instead, and any non-QQ platform is labelled as Weixin.
        if (ret.flag == (decimal)EmFlag.eFlag_Succ)
        {
            var p = ret.persons[0];
            LbInfo.text = p.nickName;
        }
        else
        {
            LbInfo.text = Logininfo.Platform == EmPlatform.ePlatform_QQ ? "手机QQ" : "微信";
        }
    }
    IEnumerator ConfirmServer()
    {
        InputGo.SetActive(false);
        ServerGo.SetActive(true);

        // Starts the name display before the download. For QQ and Weixin the name arrives later
        // through OnGetPlayerInfoSuccess.
        ShowPlayerInfo();
        // 获取服务器列表
        yield return StartCoroutine(GetServersInfo());

        // Null here means no list was ever parsed, so selection is skipped. A Yes in the retry
        // dialog starts a download that this coroutine does not wait for.
        if (m_infos == null)
        {
            yield break;
        }

        // A lone server is chosen directly, and it is also shown in Recent when it is recommended.
        if (m_infos.server_list.Count == 1)
        {
            var rec = m_infos.recommend.Contains(m_infos.server_list[0].id);
            SetServerInfo(m_infos.server_list[0], rec);
        }
        else
        {
            ServerInfoItem recSer = null;
            ServerInfoItem curSer = null;
            var recmd = m_infos.recommend;
            for (var i = 0; i < m_infos.server_list.Count; i++)
            {
                var item = m_infos.server_list[i];
                // An entry matches the locally stored server when api, socket_host and socket_port
                // joined by commas equal the saved string; for example, api a, host h and port
                // 9000 give "a,h,9000".
                var curServer = item.api + "," + item.socket_host + "," + item.socket_port;
                var localServer = LocalStoreData.SGame.Server;
                if (curServer == localServer)
                {
                    curSer = item;
                    break;
                }
                // Here a recommendation is looked up by the entry's 1-based position as a string,
                // so the third entry is checked as "3". The last such entry before a match wins.
                if (recmd.Contains((i + 1).ToString()))
                {
                    recSer = item;
                }
            }
            // A stored match takes priority and is shown in Recent. Otherwise the recommended
            // entry is selected without touching Recent, and with neither, nothing is selected.
            if (curSer != null)
            {
                SetServerInfo(curSer, true);
            }
            else if (recSer != null)
            {
                SetServerInfo(recSer, false);
            }
        }
    }

    void ShowPlayerInfo()
    {
        // Guest logins show the account at once. QQ and Weixin ask the plugin, which answers
        // through the OnRelation handler.
        switch (Logininfo.Platform)
        {
            case EmPlatform.ePlatform_None:
                LbInfo.text = Logininfo.Account;
                break;
            case EmPlatform.ePlatform_Weixin:
                m_plusin.GetMyWXInfo();
                break;
            case EmPlatform.ePlatform_QQ:
                m_plusin.GetMyQQInfo();
                break;
            default:
                throw new ArgumentOutOfRangeException("pm");
        }
    }

    void OnEnterGameBtnClick(GameObject sender)
    {
        DoEnterGame();
    }

    void DoEnterGame()
    {
        // Entering the game needs an account and a chosen server, and platform logins also need a
        // token. Failures here are only logged.
        if (string.IsNullOrEmpty(Logininfo.Account) || Logininfo.Server == null)
        {
            Debug.Log(string.Format("account={0};Server={1}", Logininfo.Account, Logininfo.Server));
            return;
        }
        if (Logininfo.Platform != EmPlatform.ePlatform_None && string.IsNullOrEmpty(Logininfo.Token))
        {
            Debug.Log("Token is empty");
            return;
        }
        GameManager.DoLogin(Logininfo);
    }

    /// <summary>
    /// 开始
    /// </summary>
    public void StartLogin(bool ishand = false)
    {
        // Manual mode, or the Test117 network, shows the QQ and Weixin buttons, with the guest
        // button only on Test117. Otherwise the plugin tries an automatic login under the
        // ten-second countdown.
        Logininfo.MustVerify = ishand;
        InputGo.SetActive(true);
		var nm = AppRoot.GetInstance<NetworkManager>();
		if (ishand || nm.NetType == NetworkManager.EmNetType.Test117)
		{
			BtnQQ.SetActive(true);
			BtnWX.SetActive(true);
			BtnVisiter.SetActive(nm.NetType == NetworkManager.EmNetType.Test117);
		}
		else
		{
			BtnQQ.SetActive(false);
			BtnWX.SetActive(false);
			BtnVisiter.SetActive(false);
			m_plusin.AutoLogin();
			StartCountDown();
		}
    }



    void OnDestroy()
    {
        // Removes the handlers added in Awake so the plugin stops calling into this destroyed
        // panel.
        if (m_plusin != null)
        {
			m_plusin.OnLogin -= OnTencentLoginSuccess;
            m_plusin.OnRelation -= OnGetPlayerInfoSuccess;
        }
    }

    void OnBackBtnClick()
    {
        // 返回到Input界面
        ServerGo.SetActive(false);
        ServerListGo.SetActive(false);
        LbInfo.text = string.Empty;
        // Going back hides both server panels, clears the name and restarts in manual mode.
        StartLogin(true);
    }
}
