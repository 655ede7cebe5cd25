/*
 * Client side of the game's server traffic: it turns each game feature (role, bag, heroes,
 * battles, league, shop, tasks and more) into an HTTP form request run as a coroutine, and it
 * keeps a socket connection for messages the server pushes. Feature methods fill a field
 * dictionary or a WWWGameLogicForm and pass it through the Require overloads. Those add the
 * session and hand the inherited NetRequire the callback's method name and target GameObject.
 * Socket packets go through OnReciveMsg into a queue of listener/message pairs, keyed by the
 * opcode listeners registered with AddListenner, and DealSocket drains that queue once per frame.
 * Battle calls share a static rolling key: a start call seeds s_battleKey, and each DecryptEncRes
 * derives the next one, so start, decrypt and commit calls depend on running in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GameData;
using LitJson;
using SerData;
using UnityEngine;

/// <summary>
/// As ILoading it reports a load in progress whenever the inherited request counter is above zero.
/// Init has to run before any request, because every form is built from the hosts it stores.
/// </summary>
public class NetworkManager : NetComponent, ILoading
{
    #region 物理网络消息分发

    /// <summary>
    /// Pairs one listener with one decoded message, so the call into the listener can be deferred
    /// from the receive callback to the DealSocket coroutine.
    /// </summary>
    private class ReciverNode
    {
        private readonly IReciver m_reciver;
        private readonly NetMsg m_msg;

        /// <summary>
        /// Holds references only; the message is delivered later, exactly once, when DealSocket
        /// drains the queue.
        /// </summary>
        public ReciverNode(IReciver reciver, NetMsg msg)
        {
            m_reciver = reciver;
            m_msg = msg;
        }

        public void DoMsg()
        {
            m_reciver.OnReciveMsg(m_msg);
        }

        public override string ToString()
        {
            // Registered listeners are expected to be MonoBehaviours so their object name can be
            // shown here; a listener of any other type makes this cast throw.
            return ((MonoBehaviour)m_reciver).name;
        }
    }

    /// <summary>
    /// Filled by OnReciveMsg and emptied by DealSocket after each frame's dispatch. Messages whose
    /// opcode has no listener never enter it.
    /// </summary>
    private readonly List<ReciverNode> m_queue = new List<ReciverNode>();
    /// <summary>
    /// At most one listener per opcode; AddListenner replaces an earlier entry instead of adding a
    /// second one.
    /// </summary>
    private readonly Dictionary<EmOpCode, IReciver> m_actions = new Dictionary<EmOpCode, IReciver>();

    #endregion

    /// <summary>
    /// Sent with every logic form built after SetSession; empty until then, so requests made before
    /// login carry an empty session.
    /// </summary>
    private string m_session = string.Empty;
    private string m_reqHoestLogin;
    /// <summary>
    /// Base address for every login and logic form; set by Init.
    /// </summary>
    private string m_reqHost;
    /// <summary>
    /// Socket endpoint used by ConnectToSocketServer; set by Init together with m_socketPort.
    /// </summary>
    private string m_socketHost;
    private int m_socketPort;

    public enum EmNetType
    {
        Inner,
        PublicNet,
        Tencent,
        Test117,
    }

    /// <summary>
    /// Picks which built-in server-list address Servers returns when ServerListUrl is empty.
    /// </summary>
    public EmNetType NetType;
    public string ServerListUrl; // 服务器列表地址的格式({0}=pf, {1}=area), 设置时代替Servers中的固定地址

    public NetworkManager()
    {

    }

    private float m_synctime;
    /// <summary>
    /// True from the moment the policy request is sent until the next socket packet arrives.
    /// OnReciveMsg consumes that packet as the policy reply and clears the flag, which releases the
    /// wait loop in ConnectToSocketServer.
    /// </summary>
    private bool m_policy;
    /// <summary>
    /// The most recent failed HTTP request, wrapped for a retry. A second failure before the player
    /// answers overwrites it.
    /// </summary>
    private IRequire m_errorreq;
    /// <summary>
    /// Becomes true when a Login opcode arrives on the socket; until then WaitNetSendMsg drops
    /// every message sent with needlogin set.
    /// </summary>
    private bool m_socketLink;
    private bool m_socketlogining = false;

    /// <summary>
    /// Flipped on every GenKey call, so consecutive derived keys are read alternately from the
    /// front and from the back of the message.
    /// </summary>
    private static bool s_isft;
    /// <summary>
    /// Static so that the static DecryptEncRes can read and advance it. Each battle-start method
    /// sets it to Key plus an id, and every decrypt then replaces it.
    /// </summary>
    private static string s_battleKey = string.Empty;

    /// <summary>
    /// Stores the endpoints, copies the inherited Key into DKey and sets the inherited Index to 1
    /// before any traffic starts.
    /// </summary>
    public void Init(string reqhost, string sockethost, int port)
    {
        m_reqHost = reqhost;
        m_socketHost = sockethost;
        m_socketPort = port;
        DKey = Key;
        Index = 1;
    }

    /// <summary>
    /// Only forms created after this call pick up the token, because each Require builds a new form
    /// from m_session when it runs.
    /// </summary>
    public void SetSession(string sessionToken)
    {
        m_session = sessionToken;
    }

    /// <summary>
    /// Returns the server-list address for a platform and area. Example: with ServerListUrl set, pf
    /// 3 and area 7 replace {0} and {1}, and NetType is ignored; with it empty, the built-in
    /// address for NetType is formatted the same way.
    /// </summary>
    public string Servers(int pf, int area)
    {
        if (!string.IsNullOrEmpty(ServerListUrl)) return string.Format(ServerListUrl, pf, area);
        switch (NetType)
        {
            case EmNetType.Test117:
                return string.Format("http://192.168.0.117/aptana/serverconf/?pf={0}&area={1}", pf, area);
            case EmNetType.Inner:
                return string.Format("http://192.168.0.228/serverconf/?pf={0}&area={1}", pf, area);
            case EmNetType.PublicNet:
                return string.Format("http://203.0.113.10/serverconf/?pf={0}&area={1}", pf, area);
            case EmNetType.Tencent:
                return string.Format("http://test.gameserver.example/serverconf/index.php?pf={0}&area={1}", pf, area);
            default:
                // Any value outside the four enum members, such as an int cast to EmNetType, ends
                // here with an exception.
                throw new ArgumentOutOfRangeException();
        }
    }

    internal void Update()
    {
    }

    #region Request

    /// <summary>
    /// Overload without a callback, used for fire-and-forget calls such as SetHateRequire; the null
    /// action means no callback name or receiver is passed on.
    /// </summary>
    private IEnumerator Require<T>(Dictionary<string, object> form) where T : GameResponseBase, new()
    {
        yield return StartCoroutine(Require<T>(form, null));
    }

    /// <summary>
    /// Copies every dictionary entry into a fresh WWWGameLogicForm built with the current host,
    /// session and DyEncrypt. Entries are added in the dictionary's enumeration order, and the
    /// slice flag is passed on untouched.
    /// </summary>
    private IEnumerator Require<T>(Dictionary<string, object> form, Action<T> action, bool slice = false) where T : GameResponseBase, new()
    {
        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        foreach (var d in form)
        {
            wf.AddField(d.Key, d.Value);
        }
        yield return StartCoroutine(Require(wf, action, slice));
    }

    /// <summary>
    /// Common exit for all logic requests. It does nothing when this object has no GameManager or
    /// LocalTest is on, so in local test mode callbacks never run. The coroutine finishes only when
    /// the inherited NetRequire does, which lets callers chain requests by yielding on it.
    /// </summary>
    private IEnumerator Require<T>(WWWGameLogicForm form, Action<T> action = null, bool slice = false) where T : GameResponseBase, new()
    {
        var gm = GetComponent<GameManager>();
        if (gm == null || gm.LocalTest)
        {
            yield break;
        }

        string mname = null;
        GameObject reciver = null;
        if (action != null)
        {
            // The delegate itself is not forwarded. Only its method name reaches NetRequire,
            // together with the target's GameObject when the target is a MonoBehaviour; a static
            // method or a non-MonoBehaviour target gives a null receiver.
            mname = action.Method.Name;
            var mon = action.Target as MonoBehaviour;
            reciver = mon == null ? null : mon.gameObject;
        }
        yield return StartCoroutine(NetRequire<T>(form, mname, reciver, slice));
    }

    #endregion

    #region Push

    /// <summary>
    /// Runs for every parsed response but does nothing until GameManager.GameReady. After that,
    /// each id in achievementReward is recorded in the cached achievement state through
    /// ADDtoAchievemt, in list order.
    /// </summary>
    protected override void OnGetResponse(GameResponseBase res)
    {
        if (!GameManager.GameReady)
        {
            return;
        }
        if (res.achievementReward != null && res.achievementReward.Count != 0)
        {
            for (var i = 0; i < res.achievementReward.Count; i++)
            {
                var taskId = res.achievementReward[i];
                ADDtoAchievemt(taskId);
            }
        }
    }

    /// <summary>
    /// Works in two steps. First it may raise TaskManager's completed-achievement count: this needs
    /// an existing achievement cache, a config for the id, and a role level inside Min_lv..Max_lv.
    /// Then it marks the id "1" in uncommitted. Example: at level 10 with Min_lv 5 and Max_lv 20, a
    /// Qianxu of "-1" always increments the count, while any other Qianxu increments it only if
    /// that id is in completed.
    /// </summary>
    private void ADDtoAchievemt(string task_id)
    {
        if (CacheData.Task_chengjiuRes != null)
        {
            var cfg = ConfigManager.GetConfig<TaskAchievementConfigItem>(task_id);
            if (cfg != null && PlayerData.RoleData.level >= cfg.Min_lv && PlayerData.RoleData.level <= cfg.Max_lv)
            {
                var manager = AppRoot.GetInstance<TaskManager>();
                if (cfg.Qianxu == "-1")
                {
                    manager.AnyAchieveCompletedCount++;
                }
                else
                {
                    if (CacheData.Task_chengjiuRes.completed != null)
                    {
                        if (CacheData.Task_chengjiuRes.completed.ContainsKey(cfg.Qianxu))
                        {
                            manager.AnyAchieveCompletedCount++;
                        }
                    }
                }
            }
        }

        // The four branches leave the id stored as "1" whatever state the cache is in: missing,
        // missing its dictionary, lacking the id, or already holding it. A repeated id is
        // overwritten instead of making Dictionary.Add throw. When the cache was missing, the
        // counting step above was skipped for this id.
        if (CacheData.Task_chengjiuRes == null)
        {
            CacheData.Task_chengjiuRes = new AchievementRes();
            CacheData.Task_chengjiuRes.uncommitted = new Dictionary<string, string>();
            CacheData.Task_chengjiuRes.uncommitted.Add(task_id, "1");
        }
        else if (CacheData.Task_chengjiuRes.uncommitted == null)
        {
            CacheData.Task_chengjiuRes.uncommitted = new Dictionary<string, string>();
            CacheData.Task_chengjiuRes.uncommitted.Add(task_id, "1");
        }
        else if (!CacheData.Task_chengjiuRes.uncommitted.ContainsKey(task_id))
        {
            CacheData.Task_chengjiuRes.uncommitted.Add(task_id, "1");
        }
        else
        {
            CacheData.Task_chengjiuRes.uncommitted[task_id] = "1";
        }
    }

    #endregion

    /// <summary>
    /// Called with 0 to show the network-loading indicator; any other value hides it.
    /// </summary>
    protected override void OnWaitWWW(int i)
    {
        var manager = GetComponent<GameUIManager>();
        if (i == 0)
        {
            manager.ShowNetLoading();
        }
        else
        {
            manager.HideNetLoading();
        }
    }

    #region SocketNetwork

    /// <summary>
    /// Connects and runs the policy handshake unless one is already pending (m_policy true), then
    /// sends the socket login. Reconnect reuses this path, so each accepted reconnect opens a new
    /// connection and logs in again.
    /// </summary>
    internal IEnumerator SocketLogin()
    {
        Debug.Log("SocketLogin" + m_policy);
        if (!m_policy)
        {
            yield return StartCoroutine(ConnectToSocketServer());
        }
        yield return StartCoroutine(LoginSocket());
    }

    /// <summary>
    /// After the inherited Connect coroutine finishes, it sends the policy request and waits one
    /// frame at a time until OnReciveMsg clears m_policy. The loop has no timeout of its own.
    /// </summary>
    private IEnumerator ConnectToSocketServer()
    {
        yield return StartCoroutine(Connect(m_socketHost, m_socketPort));
        NetPolicyRequire("<policy-file-request/>\n");
        m_policy = true;
        while (m_policy)
        {
            yield return 1;
        }
    }

    /// <summary>
    /// Sends the login message with needlogin false, because m_socketLink cannot be true before
    /// this login is answered. It waits one frame only, not for the reply; the link flag is set
    /// later, when the Login opcode arrives.
    /// </summary>
    private IEnumerator LoginSocket(float timeout = 15)
    {
        var msg = new LoginSendMsg { sessionToken = m_session };
        // The send is itself a coroutine through WaitNetSendMsg, so it is dropped with a log if
        // the socket is not connected at that point.
        NetSendMsg(msg, false);
        yield return 1;
    }

    #endregion

    /// <summary>
    /// Sends the raw UTF-8 bytes through the byte[] overload. This skips NetMsg serialization as
    /// well as the login and connection checks that WaitNetSendMsg applies.
    /// </summary>
    private void NetPolicyRequire(string require)
    {
        var buffer = Encoding.UTF8.GetBytes(require);
        NetSendMsg(buffer);
    }

    #region Base Network Impl

    /// <summary>
    /// Logs the failure, keeps the request for a retry and asks the player: confirming replays it
    /// through OnYes, declining calls OnNo.
    /// </summary>
    protected override void OnNetError(IRequire req, WWW www)
    {
        Debug.Log(www.error + ":" + www.url);
        m_errorreq = new RepeatRequire(req);
        var manager = GetComponent<GameUIManager>();
        var msg = LocalizationManager.GetCommonWord("CommonError_Net");
        manager.ShowConfirm(msg, OnYes, OnNo);
    }

    private void OnNo()
    {
        // Uses the AppRoot instance rather than a component on this object, and leaves recovery to
        // GameUIManager.BadError.
        var manager = AppRoot.GetInstance<GameUIManager>();
        manager.BadError();
    }

    private void OnYes()
    {
        // Replays the saved request through the inherited WaitResponse coroutine.
        StartCoroutine(WaitResponse(m_errorreq));
    }

    /// <summary>
    /// A response counts as failed when state is non-zero or err holds text. Example: state 0 with
    /// an empty or null err passes; state 5 fails even with no err.
    /// </summary>
    protected override bool ErrorCheck(GameResponseBase res)
    {
        return res.state != 0 || !string.IsNullOrEmpty(res.err);
    }

    /// <summary>
    /// Non-zero state codes are only logged, by their ErrorMsg name, without throwing. Otherwise
    /// ErrorCheck guarantees err has text, and that text is thrown as an exception.
    /// </summary>
    protected override void OnError(GameResponseBase res)
    {
        if (res.state != 0)
        {
            Debug.LogError("NetError:" + (ErrorMsg)res.state);
        }
        else
        {
            throw new Exception(res.err);
        }
    }

    /// <summary>
    /// A socket connect timeout asks the player whether to reconnect. Accepting restarts
    /// SocketLogin; declining passes no handler, so nothing further happens.
    /// </summary>
    protected override void OnConnectTimeOut()
    {
        Reconnect();
    }

    private void Reconnect()
    {
        var manager = AppRoot.GetInstance<GameUIManager>();
        manager.ShowConfirm("与服务器断开连接，是否重新连接?", OnReconnect, null);
    }

    private void OnReconnect()
    {
        StartCoroutine(SocketLogin());
    }

    /// <summary>
    /// While m_policy is set, the next packet is taken as the policy reply whatever its content.
    /// Every later packet is decoded with NetMsg.Combine, and a null result makes this return
    /// false. A Login opcode only sets the link flag and is never passed to a listener. Other
    /// opcodes are queued for DealSocket only if a listener exists; otherwise they are dropped but
    /// still return true.
    /// </summary>
    protected override bool OnReciveMsg(byte[] recivebuffer)
    {
        if (m_policy)
        {
            m_policy = false;
            Debug.Log("NetReciveMsgPolicy");
            return true;
        }
        Debug.Log("NetReciveMsg");
        var msg = NetMsg.Combine(recivebuffer);
        if (msg == null)
        {
            Debug.Log("msg is null");
            return false;
        }

        Debug.Log(msg.GetMsg());

        var code = msg.Code;
        Debug.Log("Code=" + code);
        if (code == EmOpCode.Login)
        {
            m_socketLink = true;
        }
        else if (m_actions.ContainsKey(code))
        {
            m_queue.Add(new ReciverNode(m_actions[code], msg));
        }
        return true;
    }

    /// <summary>
    /// Runs until GameManager.GameOver. Each frame it calls queued listeners in arrival order on
    /// the coroutine, not inside the receive callback, then clears the queue.
    /// </summary>
    protected override IEnumerator DealSocket()
    {
        while (true)
        {
            if (GameManager.GameOver)
            {
                break;
            }
            foreach (var reciver in m_queue)
            {
                reciver.DoMsg();
            }
            m_queue.Clear();
            yield return 1;
        }
    }

    /// <summary>
    /// Remove-then-Add replaces any earlier listener, so the last registration for an opcode wins.
    /// </summary>
    public void AddListenner(EmOpCode opCode, IReciver obj)
    {
        if (m_actions.ContainsKey(opCode))
        {
            m_actions.Remove(opCode);
        }
        m_actions.Add(opCode, obj);
    }

    #endregion

    /// <summary>
    /// In LocalTest mode nothing is sent. The GameManager is looked up through AppRoot here, while
    /// Require looks for a component on this object.
    /// </summary>
    public void NetSendMsg(NetSendMsg sendArg, bool needlogin = true)
    {
        var gm = AppRoot.GetInstance<GameManager>();
        if (gm.LocalTest)
        {
            return;
        }
        StartCoroutine(WaitNetSendMsg(sendArg, needlogin));
    }

    /// <summary>
    /// Drops the message with a log when it needs login and the socket login has not completed, or
    /// when the socket is not connected. The command and byte length are logged only if the byte[]
    /// send reports success.
    /// </summary>
    private IEnumerator WaitNetSendMsg(NetSendMsg sendArg, bool needlogin)
    {
        if ((needlogin && !m_socketLink) || !Socket.Connected)
        {
            Debug.Log("Socket disconnect");
            yield break;
        }
        var res = NetMsg.Serialize(sendArg);
        if (NetSendMsg(res))
        {
            Debug.Log(string.Format("Send Msg,Cmd={0},Len={1}", sendArg.cmd, res.Length));
        }
    }

    #region GameLogicRequire

    /// <summary>
    /// Registers the device under the given account id with a login form, which carries no session.
    /// The RoleRes reply goes to the caller's action.
    /// </summary>
    public IEnumerator RequireToken(string account, Action<RoleRes> action)
    {
        var args = new WWWGameLoginForm(m_reqHost);
        args.AddField("api", "user");
        args.AddField("c", "regDevice");
        args.AddField("device_id", account);
        args.AddField("source", "1");
        yield return StartCoroutine(NetLoginRequire(args, action));
    }

    public IEnumerator LoginLink(LoginInfo info, Action<RoleRes> action)
    {
        yield return StartCoroutine(LoginLinkRequire(info, action));
    }

    /// <summary>
    /// Works out which token to use: an explicit token wins, then the stored token, and with
    /// neither the device is registered instead. Example: an empty token and no stored token take
    /// the RequireToken branch, so the action receives the registration reply, not a login reply.
    /// </summary>
    public IEnumerator Login(string account, string token, Action<RoleRes> action)
    {
        if (string.IsNullOrEmpty(token))
        {
            if (!LocalStoreData.SAccount.HasToken)
            {
                yield return StartCoroutine(RequireToken(account, action));
            }
            else
            {
                token = LocalStoreData.SAccount.Token;
                yield return StartCoroutine(LoginRequire(token, account, action));
            }
        }
        else
        {
            yield return StartCoroutine(LoginRequire(token, account, action));
        }
    }

    #region Login

    /// <summary>
    /// Logs in with a platform account. The Platform enum is sent as its integer value under
    /// areaid, and mustVerify is added only when set, so a false flag omits the field entirely.
    /// </summary>
    private IEnumerator LoginLinkRequire(LoginInfo info, Action<RoleRes> action)
    {
        var wf = new WWWGameLoginForm(m_reqHost);
        wf.AddField("api", "user");
        wf.AddField("c", "loginOpenid");
        wf.AddField("areaid", (int)info.Platform);
        wf.AddField("openid", info.Account);
        wf.AddField("accessToken", info.Token);
        wf.AddField("deviceTag", AppRoot.Device);
        wf.AddField("TelecomOper", info.TelecomOper);
        wf.AddField("RegChannel", info.RegChannel);
        wf.AddField("ClientVersion", info.ClientVersion);
        wf.AddField("SystemHardware", info.SystemHardware);
        wf.AddField("Network", info.NetworkType);
        wf.AddField("LoginChannel", info.LoginChannel);
        if (info.MustVerify)
        {
            wf.AddField("mustVerify", 1);
        }
        yield return StartCoroutine(NetLoginRequire(wf, action));
    }

    /// <summary>
    /// Device login using the stored or supplied token together with this device's tag.
    /// </summary>
    private IEnumerator LoginRequire(string token, string account, Action<RoleRes> action)
    {
        var wf = new WWWGameLoginForm(m_reqHost);
        wf.AddField("api", "user");
        wf.AddField("c", "loginDevice");
        wf.AddField("device_id", account);
        wf.AddField("token", token);
        wf.AddField("deviceTag", AppRoot.Device);
        yield return StartCoroutine(NetLoginRequire(wf, action));
    }

    #endregion

    #region Role

    /// <summary>
    /// The role name is logged before the request. sex is sent as given; the server reply reaches
    /// the action as RoleRes.
    /// </summary>
    public IEnumerator CreateRole(string rolename, int sex, int job, Action<RoleRes> action)
    {
        Debug.Log(rolename);
        var args = new Dictionary<string, object>
        {
            {"api", "role"},
            {"c", "createRole"},
            {"name", rolename},
            {"sex", sex},
        };
        yield return StartCoroutine(Require(args, action));
    }

    public IEnumerator GetRoleResourceInfoRequire(Action<RoleResourceRes> action)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "role"},
            {"c", "resources"},
        };
        yield return StartCoroutine(Require(args, action));
    }

    /// <summary>
    /// Starts the coroutine itself so callers need not; the result arrives only through the action.
    /// </summary>
    public void GetBuyEnergyCount(Action<BuyEnergyCountRes> action)
    {
        StartCoroutine(WaitGetBuyEnergyCount(action));
    }

    private IEnumerator WaitGetBuyEnergyCount(Action<BuyEnergyCountRes> action)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "role"},
            {"c", "getHasBuyEnergyCount"},
        };
        yield return StartCoroutine(Require(args, action));
    }

    /// <summary>
    /// Same wrapper pattern as GetBuyEnergyCount, for the energy purchase.
    /// </summary>
    public void BuyEngry(Action<GameResponseBase> action)
    {
        StartCoroutine(WaitByEngry(action));
    }

    private IEnumerator WaitByEngry(Action<GameResponseBase> action)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "role"},
            {"c", "buyEnergy"},
        };
        yield return StartCoroutine(Require(args, action));
    }

    #endregion

    #region Bag

    /// <summary>
    /// Takes no callback: the reply replaces the local bag through OnGetBagProps.
    /// </summary>
    public void GetBagProps()
    {
        StartCoroutine(GetBagPropsRequire());
    }

    private IEnumerator GetBagPropsRequire()
    {
        var args = new Dictionary<string, object>
        {
            {"api", "bag"},
            {"c", "getBag"},
        };
        yield return StartCoroutine(Require<BagRes>(args, OnGetBagProps));
    }

    /// <summary>
    /// Clears first, so a reply with no bag leaves an empty local bag rather than stale items.
    /// Items are added in the order the dictionary yields its values.
    /// </summary>
    private void OnGetBagProps(BagRes response)
    {
        PlayerData.ClearBag();
        if (response.bag == null)
        {
            return;
        }
        PlayerData.AddProp(response.bag.Values.ToArray());
    }

    public void UsePackItem(int bindex, Action<BagPackUseRes> action)
    {
        StartCoroutine(UsePackItemRequire(bindex, action));
    }

    /// <summary>
    /// Opens the pack item at bag index bindex; the reply describes what it gave.
    /// </summary>
    public IEnumerator UsePackItemRequire(int bindex, Action<BagPackUseRes> action)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "bag"},
            {"c", "usePacks"},
            {"b_index", bindex},
        };
        yield return StartCoroutine(Require(args, action));
    }

    public void UseConsumeItem(int bindex, Action<BagConsumUseRes> action, int count = 1)
    {
        StartCoroutine(UseConsumeItemRequire(bindex, action,count));
    }

    /// <summary>
    /// Uses count items at bag index bindex; count defaults to 1.
    /// </summary>
    public IEnumerator UseConsumeItemRequire(int bindex, Action<BagConsumUseRes> action,int count = 1)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "bag"},
            {"c", "useValueItem"},
            {"b_index", bindex},
            {"use_count",count},
        };
        yield return StartCoroutine(Require(args, action));
    }

    public void SellProp(int bindex, Action<SellRes> action, int count = 1)
    {
        StartCoroutine(SellPropRequire(bindex, action, count));
    }

    /// <summary>
    /// Sells count items from bag index bindex; count defaults to 1.
    /// </summary>
    public IEnumerator SellPropRequire(int bindex, Action<SellRes> action, int count = 1)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "bag"},
            {"c", "sellItem"},
            {"b_index", bindex},
            {"count", count},
        };
        yield return StartCoroutine(Require(args, action));
    }

    /// <summary>
    /// Sent under the general api, not the bag api, with the item id to compose.
    /// </summary>
    public IEnumerator ComposeEquipment(Action<EquipCompoundRes> action, string itemId)
    {
        var dic = new Dictionary<string, object>
        {
            {"api","general"},
            {"c","composeEquipment"},
            {"item_id",itemId},
        };
        
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region Hero

    public void GetHeros()
    {
        StartCoroutine(GetHerosRequire());
    }

    /// <summary>
    /// The reply is applied to PlayerData through OnGetHerosRes instead of being returned to a
    /// caller.
    /// </summary>
    private IEnumerator GetHerosRequire()
    {
        var args = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "getGeneral"},
        };
        yield return StartCoroutine(Require<AllHerosRes>(args, OnGetHerosRes));
    }

    /// <summary>
    /// Clears the hero list, then rebuilds red heroes from generals and black units from
    /// blackGenerals. Null entries are skipped, and a null dictionary skips its whole part.
    /// </summary>
    private void OnGetHerosRes(AllHerosRes response)
    {
        PlayerData.ClearHeros();
        if (response.generals != null)
        {
            var heros = new List<RedHeroBattleData>();
            foreach (var kv in response.generals)
            {
                var hero = kv.Value;
                if(hero != null)
                    heros.Add(new RedHeroBattleData(hero));
            }
            PlayerData.AddHero(heros.ToArray());
        }
        if (response.blackGenerals != null)
        {
            var bheros = new List<BlackHeroBattleData>();
            foreach (var kv in response.blackGenerals)
            {
              if(kv.Value != null)
                bheros.Add(new BlackHeroBattleData(kv.Value));
            }
            PlayerData.AddUnit(bheros);
        }
    }

    public void GetFirstHero()
    {
        StartCoroutine(WaitGetFirstHero());
    }

    private IEnumerator WaitGetFirstHero()
    {
        var args = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "firstGeneral"},
        };
        yield return StartCoroutine(Require<HeroRes>(args, OnGetFirstHero));
    }

    /// <summary>
    /// Adds the hero without clearing the list first, and only when the reply holds one.
    /// </summary>
    private void OnGetFirstHero(HeroRes obj)
    {
        if (obj.general != null)
        {
            PlayerData.AddHero(new RedHeroBattleData(obj.general));
        }
    }

    /// <summary>
    /// The same useValueItem command as UseConsumeItemRequire, with general_id added so the item is
    /// applied to one hero.
    /// </summary>
    public IEnumerator HeroAddExpRequire(Action<HeroAddExpRes> action, int bindex, int count, int generalID)
    {
        var args = new Dictionary<string, object>
        {
            {"api", "bag"},
            {"c", "useValueItem"},
            {"b_index", bindex},
            {"use_count", count},
            {"general_id", generalID},
        };
        yield return StartCoroutine(Require(args, action));
    }

    /// <summary>
    /// indexs and counts are passed through unchanged as strings; the caller decides their format,
    /// as EmploySoliderRequire does by joining its lists.
    /// </summary>
    public IEnumerator HeroWeaponUpgrade(Action<HeroRes> action, string uid, string indexs, string counts)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "upgradeWeapon"},
            {"general_id", uid},
            {"b_indexs", indexs},
            {"counts", counts},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator HeroHecheng(Action<HeroRes> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "composeGeneral"},
            {"general_id", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Star upgrade for the hero id given; the updated hero arrives as HeroRes.
    /// </summary>
    public IEnumerator HeroStarUpgrade(Action<HeroRes> action, string heroid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "upgradeGeneralStar"},
            {"general_id", heroid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator HeroSkillUpgrade(Action<SkillUpRes> action, string heroid, string skillid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "upgradeGeneralSkill"},
            {"general_id", heroid},
            {"op_skill_id", skillid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator HeroEvolve(Action<HeroRes> action, string heroId)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "evolve"},
            {"general_id", heroId},
        };
        yield return StartCoroutine(Require(dic, action));
    }


    /// <summary>
    /// Equips the item at bag index bindex on the given hero.
    /// </summary>
    public IEnumerator HeroWearEquipment(Action<HeroRes> action, int bindex, string heroid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "equipment"},
            {"c", "wearGeneralWeapon"},
            {"b_index", bindex},
            {"general_id", heroid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// One-call version of HeroWearEquipment: b_indexs carries several bag indexes as one
    /// caller-built string.
    /// </summary>
    public IEnumerator WearGeneralWeaponOneKey(Action<HeroRes> action, string b_indexs, string general_id)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "equipment"},
            {"c", "wearGeneralWeaponOneKey"},
            {"b_indexs", b_indexs},
            {"general_id", general_id},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region Employ

    public IEnumerator GetEmployList(Action<AllEmployRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "getEmploys"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Lists a hero for hire under this player's account.
    /// </summary>
    public IEnumerator RegisterEmploy(Action<GameResponseBase> action, string gID)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "registerEmploy"},
            {"general_id", gID},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetRegisterEmploy(Action<EmployRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "getRegisterEmploy"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator UnRegisterEmploy(Action<GameResponseBase> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "unRegisterEmploy"},
            {"general_id", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetEmployLog(Action<GameResponseBase> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "getEmployLog"},
            {"general_id", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator AcquireCommission(Action<GameResponseBase> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "acquireCommission"},
            {"general_id", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Hires another player's listed hero: uid names the owner, and heroid, sent as an integer,
    /// names the hero.
    /// </summary>
    public IEnumerator UseEmploy(string uid, int heroid, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "employ"},
            {"c", "decideEmploy"},
            {"target_uid", uid},
            {"target_general_id", heroid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region BlackHero

    /// <summary>
    /// The config id is sent under general_id for the unlock, as it is for upgrade and recruit
    /// below.
    /// </summary>
    public IEnumerator BlackHeroUnlockRequire(int cfgid, Action<HeroRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "warWorkShop"},
            {"c", "unlockSoldier"},
            {"general_id", cfgid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator BlackHeroUpgradeRequire(int cfgid, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "warWorkShop"},
            {"c", "upgradeSoldier"},
            {"general_id", cfgid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator BlackHeroRecuitRequire(int cfgid, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "warWorkShop"},
            {"c", "buildSoldier"},
            {"general_id", cfgid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Joins both lists into comma-separated strings. Example: arr1 [3, 7] and arr2 [2, 1] give
    /// "3,7" and "2,1"; an empty list gives an empty string. The two lengths are not compared.
    /// </summary>
    public IEnumerator EmploySoliderRequire(Action<GameResponseBase> action, List<int> arr1, List<int> arr2)
    {
        var aa = string.Empty;
        var count1 = arr1.Count;
        for (var i = 0; i < count1; i++)
        {
            // The empty-string check marks the first element, which gets no leading comma; an int
            // never converts to an empty string, so the check cannot misfire.
            if (aa == string.Empty)
            {
                aa = arr1[i].ToString();
            }
            else
            {
                aa += "," + arr1[i];
            }
        }
        var bb = string.Empty;
        var count2 = arr2.Count;
        for (var j = 0; j < count2; j++)
        {
            if (bb == string.Empty)
            {
                bb = arr2[j].ToString();
            }
            else
            {
                bb += "," + arr2[j];
            }
        }
        var dic = new Dictionary<string, object>
        {
            {"api", "warWorkShop"},
            {"c", "employSolider"},
            {"general_ids", aa},
            {"employ_counts", bb},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    
    #endregion

    #region Building

    /// <summary>
    /// Sends the building id for a level-up; the reply arrives as BuildUpgradeRes.
    /// </summary>
    public IEnumerator BuildUpgradeRequire(int buildid, Action<BuildUpgradeRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "build"},
            {"c", "levelUp"},
            {"build_id", buildid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetBuildInfoRequire(int cfgid, Action<BuildingRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "build"},
            {"c", "getBuild"},
            {"build_id", cfgid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Collects produced resources from the given building of this player; HelpFriendCollect covers
    /// another player's.
    /// </summary>
    public IEnumerator ResColletRequire(int id, Action<ResColletRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "build"},
            {"c", "collet"},
            {"build_id", id},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region PvP

    /// <summary>
    /// Serializes the defence layout to JSON, logs it, and encrypts it with the static Key, not the
    /// battle key. It builds the logic form directly because the encrypted text has to go in as a
    /// single field.
    /// </summary>
    public IEnumerator SaveDefData(PvPDefData defdata, Action<GameResponseBase> action)
    {
        var json = JsonMapper.ToJson(defdata);
        Debug.Log(json);
        var resstr = Encrypt(json, Key);

        var form = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        form.AddField("api", "pvp");
        form.AddField("c", "saveFormation");
        form.AddField("formation", resstr);
        yield return StartCoroutine(Require(form, action));
    }

    public IEnumerator GetMyDefData(Action<PvPDefRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "getFormation"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region Battle
    /// <summary>
    /// Spends count of the given black unit.
    /// </summary>
    public IEnumerator UseUnit(int heroid, int count, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "general"},
            {"c", "useBlackGeneral"},
            {"general_id", heroid},
            {"count", count},
        };
        yield return StartCoroutine(Require(dic, action));
    }


    /// <summary>
    /// Sets s_battleKey to Key plus the stage id before sending, so DecryptEncRes can read the
    /// encrypted start reply. Example: cp_id "1203" yields Key followed by "1203". The key changes
    /// when the coroutine reaches this line, not when the reply comes back.
    /// </summary>
    public IEnumerator PvEStartRequire(string cpid, int hard, Action<BattleStartResEnc> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "beforeBattle"},
            {"cp_id", cpid},
            {"star", hard},
        };
        s_battleKey = Key + cpid;
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Encrypts the result with whatever s_battleKey holds at call time: the start key, or the key
    /// advanced by the last DecryptEncRes. Running it out of order uses a different key.
    /// </summary>
    public IEnumerator AttackLevelPost(string childid, int hard, BattleConsume consume, Action<BattleRewardRes> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, s_battleKey);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "cps");
        wf.AddField("c", "attack");
        wf.AddField("cp_id", childid);
        wf.AddField("atkDes", res);
        wf.AddField("star", hard);
        yield return StartCoroutine(Require(wf, action));
    }

    /// <summary>
    /// Decrypts with the current battle key and parses leniently, since SkipNonMembers ignores
    /// unknown fields. It then rolls the key to Key + tag + GenKey(message). Each call changes the
    /// key, so decrypting the same reply twice uses a different key the second time.
    /// </summary>
    public static T DecryptEncRes<T>(IEncRes response) where T : IEncTag
    {
        var json = Decrypt(response.message, s_battleKey);
        Debug.Log(json);
        var jr = new JsonReader(json) { SkipNonMembers = true };
        var btr = JsonMapper.ToObject<T>(jr);
        s_battleKey = Key + btr.tag + GenKey(response.message);
        return btr;
    }

    /// <summary>
    /// Builds a key from every tenth character of the message. The length is divided by 10 with
    /// integer division, so a message shorter than 10 characters yields an empty string.
    /// </summary>
    private static string GenKey(string res)
    {
        var fixKey = string.Empty;
        // The toggle happens before the direction is chosen. Since s_isft starts false, the first
        // call reads forwards, the second backwards, and so on.
        s_isft = !s_isft;
        var step = 10;
        var count = res.Length - 1;
        var take = res.Length / step;
        var begin = 0;
        // Example: a 35-character message gives take 3. Forwards reads indexes 0, 10, 20;
        // backwards starts at the last index and reads 34, 24, 14.
        if (!s_isft)
        {
            begin = count;
            step = -step;
        }
        for (var i = 0; i < take; i++)
        {
            fixKey += res[begin];
            begin += step;
        }
        return fixKey;
    }

    /// <summary>
    /// A mid-battle commit encrypted with the rolling battle key and sent with slice set.
    /// </summary>
    public IEnumerator InBattleInterCommit(InBattleCommitData data, Action<InBattleCommitRes> act)
    {
        var json = JsonMapper.ToJson(data);
        Debug.Log(json);
        var message = Encrypt(json, s_battleKey);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "cps");
        wf.AddField("c", "inBattle");
        wf.AddField("message", message);
        yield return StartCoroutine(Require(wf, act, true));
    }
    #endregion

    #region PvPBattle
    public IEnumerator PvPSearchRequire(Action<PvPSearchRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "serach"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Seeds the battle key from the target's uid, in the same way the PvE start methods use the
    /// stage id.
    /// </summary>
    public IEnumerator StartPvPRequire(string uid, Action<BattleStartResEnc> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "startAttack"},
            {"targetUid", uid},
        };
        s_battleKey = Key + uid;
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Encrypts with the static Key, not the rolling battle key. The revenge flag is sent as 1 or
    /// 0.
    /// </summary>
    public IEnumerator PvPResultPost(string taruid, bool revenge, BattleConsume consume, string info, Action<BattleRewardRes> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "pvp");
        wf.AddField("c", "endAttack");
        wf.AddField("atkDes", res);
        wf.AddField("fight_info", info);
        wf.AddField("targetUid", taruid);
        wf.AddField("is_revenge", revenge ? 1 : 0);
        yield return StartCoroutine(Require(wf, action));
    }

    public IEnumerator GetLogRevenge(Action<PvPHateRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "getLogRevenge"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Starts a revenge against taruid; revenge_id names the record from GetLogRevenge.
    /// </summary>
    public IEnumerator GetRevenge(string taruid, int revenge_id, Action<PvPSearchRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "revenge"},
            {"targetUid", taruid},
            {"revenge_id", revenge_id},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Fire-and-forget: the reply is checked for errors but goes to no caller.
    /// </summary>
    public IEnumerator SetHateRequire(string taruid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "tagFeud"},
            {"targetUid", taruid},
        };
        yield return StartCoroutine(Require<GameResponseBase>(dic));
    }

    public IEnumerator GetRoleBattleDataRequire(string taruid, Action<PvPSearchRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "targetInfos"},
            {"targetUid", taruid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Sent with slice set; the remaining PvP count is written straight into PlayerData.
    /// </summary>
    public IEnumerator GetPVPCountRequire()
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "pvp"},
            {"c", "getPvpCount"},
        };
        yield return StartCoroutine(Require<PVPCountRes>(dic, OnGetPVPCountSuccess, true));
    }

    private void OnGetPVPCountSuccess(PVPCountRes obj)
    {
        // Expects pvpInfo in the reply; only leftCount is kept.
        PlayerData.PVPCount = obj.pvpInfo.leftCount;
    }

    #endregion

    /// <summary>
    /// Builds the request object directly, waits for the WWW, and only reports transport errors
    /// through OnNetError. On success nothing is parsed or dispatched in this method, and the
    /// LocalTest check in Require is bypassed.
    /// </summary>
    private IEnumerator NetRequirePVP<T>(IWWWExtraForm www, string callback, GameObject reciver)
    {
        var req = new Require<T>(www, callback, reciver);
        var w = req.Form.Require();
        yield return StartCoroutine(WaitWWW(w));
        if (w.error != null)
        {
            OnNetError(req, w);
        }
    }

    #region LevelData
    public IEnumerator GetMapDataRequire()
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "getMaxCpid"},
        };
        yield return StartCoroutine(Require<MapRes>(dic, OnMapDataRes));
    }

    /// <summary>
    /// Negative stage ids are clamped to 0 before storing. Example: maxCpid_Normal -1 stores
    /// CurLevel 0, and maxCpid_Elite 12 stores EliteLevel 12.
    /// </summary>
    private void OnMapDataRes(MapRes obj)
    {
        int curlevel = obj.maxCpid_Normal;
        if (curlevel < 0)
        {
            curlevel = 0;
        }
        LocalStoreData.SLevel.CurLevel = curlevel;
        curlevel = obj.maxCpid_Elite;
        if (curlevel < 0)
        {
            curlevel = 0;
        }
        LocalStoreData.SLevel.EliteLevel = curlevel;
    }

    /// <summary>
    /// Claims the rewards of the given room through the cps api.
    /// </summary>
    public IEnumerator GetFBAwards(int roomID, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "getFBAwards"},
            {"roomId", roomID},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// levelIDs goes out as one cp_id string, so several ids have to be joined by the caller.
    /// </summary>
    public IEnumerator GetAttackInfo(string levelIDs, Action<BattleLevelData> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "getAttackInfo"},
            {"cp_id", levelIDs},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Sweeps use the static Key rather than the rolling battle key, so no start call has to come
    /// first.
    /// </summary>
    public IEnumerator SweepBattlePost(int childid, int star, BattleConsume consume, Action<BattleRewardRes> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "cps");
        wf.AddField("c", "sweepBattle");
        wf.AddField("cp_id", childid);
        wf.AddField("atkDes", res);
        wf.AddField("star", star);
        yield return StartCoroutine(Require(wf, action));
    }

    /// <summary>
    /// Star totals of one map; rewards for a star step are claimed with AcquiredMapStarRwd.
    /// </summary>
    public IEnumerator GetMapStarInfo(int mapid, Action<MapStarInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "getMapStarInfo"},
            {"map_id", mapid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator AcquiredMapStarRwd(int mapid, int step, Action<MapStarRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "cps"},
            {"c", "acquiredMapStarRwd"},
            {"map_id", mapid},
            {"step", step},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region 赤壁之战
    public IEnumerator GetSpecialBattleInfoRequire(Action<SpecialInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "redcliff"},
            {"c", "getRedCliffInfo"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Seeds the battle key from the stage id, like the other start calls, so the encrypted start
    /// reply can be decrypted.
    /// </summary>
    public IEnumerator StartSpecialBattleRequire(string cid, Action<SpecialStartRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "redcliff"},
            {"c", "beforeBattle"},
            {"cp_id", cid},
        };
        s_battleKey = Key + cid;
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// The result is encrypted with the static Key, not the rolling battle key.
    /// </summary>
    public IEnumerator GetSpecialRewardRequie(SpecialBattleConsume data, Action<SpecialRewardRes> action)
    {
        var json = JsonMapper.ToJson(data);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "redcliff");
        wf.AddField("c", "afterBattle");
        wf.AddField("atkDes", res);
        yield return StartCoroutine(Require(wf, action));
    }

    /// <summary>
    /// Chooses the difficulty for this mode through the redcliff api.
    /// </summary>
    public IEnumerator ChooseSpecialHardRequire(int hard, Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "redcliff"},
            {"c", "chooseDifficulty"},
            {"difficulty", hard},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// The command sent is doneRedCliff, which ends the current run.
    /// </summary>
    public IEnumerator ResetSpecialBattle(Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "redcliff"},
            {"c", "doneRedCliff"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region Daily Battle

    /// <summary>
    /// Seeds the battle key from the stage id before the daily-activity start request is sent.
    /// </summary>
    public IEnumerator PvEDialyBattleRequire(string cpid, Action<BattleStartResEnc> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "dailyActivity"},
            {"c", "beforeBattle"},
            {"cp_id", cpid},
        };
        s_battleKey = Key + cpid;
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Encrypts the result with the static Key; childid goes out as cp_id.
    /// </summary>
    public IEnumerator AttackDialyBattlePost(string childid, BattleConsume consume, Action<BattleRewardRes> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "dailyActivity");
        wf.AddField("c", "afterBattle");
        wf.AddField("cp_id", childid);
        wf.AddField("atkDes", res);
        yield return StartCoroutine(Require(wf, action));
    }

    #endregion

    #region Pice

    /// <summary>
    /// The hero trial overview is fetched under the hero api and arrives as Pieceres.
    /// </summary>
    public IEnumerator PieceNum(Action<Pieceres> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "hero"},
            {"c", "getHeroTrialInfo"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator PieceInfo(Action<Pieceres> action, int type)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "hero"},
            {"c", "getHeroTrialTargetInfo"},
            {"type", type},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    //type 试炼类型
    public IEnumerator PieceResInfo(Action<Pieceres> action, int type)
    {
        // Sends the refresh command for the given trial type; the new state arrives as Pieceres.
        var dic = new Dictionary<string, object>
        {
            {"api", "hero"},
            {"c", "refresh"},
            {"type",type}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// type and diff are sent as strings, and the result is encrypted with the static Key.
    /// </summary>
    public IEnumerator PieceBattlePost(string type, string diff, BattleConsume consume, Action<BattleRewardRes> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "hero");
        wf.AddField("c", "afterBattle");
        wf.AddField("type", type);
        wf.AddField("diff", diff);
        wf.AddField("atkDes", res);
        yield return StartCoroutine(Require(wf, action));
    }

    /// <summary>
    /// Seeds the battle key from the trial type only; the difficulty is not part of it.
    /// </summary>
    public IEnumerator PvEStartPiceRequire(string type, string hard, Action<BattleStartResEnc> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "hero"},
            {"c", "beforeBattle"},
            {"type", type},
            {"diff", hard},
        };
        s_battleKey = Key + type;
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Friend
    /// <summary>
    /// Sends the target uid; the reply carries no body beyond GameResponseBase.
    /// </summary>
    public IEnumerator AddFriend(string uid, Action<GameResponseBase> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "addFriend"},
            {"target_uid", uid}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator DeleteFriend(string uid, Action<GameResponseBase> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "deleteFriend"},
            {"friend_uid", uid}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetFriendList(Action<FriendRes> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "getFriendList"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetFriendMsg(string uids, Action<FriendMsg> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "getFriendMsg"},
            {"uids", uids}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetRandFriend(Action<RandFriendRes> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "randFriend"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Fire-and-forget: no callback is given, so only error handling sees the reply.
    /// </summary>
    public IEnumerator GetReceiveAwards(string uid)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "receiveAwards"},
            {"friendUid", uid},
        };
        yield return StartCoroutine(Require<GameResponseBase>(dic));
    }

    public IEnumerator GetSearchFriendInfo(string uname, Action<FriendSearchRes> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "addFriendByName"},
            {"name", uname},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Sends the same receiveAwards command as GetReceiveAwards, with an integer id in friendUid.
    /// </summary>
    public IEnumerator GetLevelupRewards(int uid)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "receiveAwards"},
            {"friendUid", uid},
        };
        yield return StartCoroutine(Require<GameResponseBase>(dic));
    }
    /// <summary>
    /// Sent with slice set, like the other list requests that pass true.
    /// </summary>
    public IEnumerator GetEnergyList(Action<EnergyList> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "getEnergyList"},
        };
        yield return StartCoroutine(Require(dic, action, true));
    }

    /// <summary>
    /// Fire-and-forget energy gift to the target uid.
    /// </summary>
    public IEnumerator SendEnergy(string uid)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "sendEnergy"},
            {"targetUid", uid}
        };
        yield return StartCoroutine(Require<GameResponseBase>(dic));
    }

    /// <summary>
    /// Collects energy sent by the given uid.
    /// </summary>
    public IEnumerator GetEnergy(string uid, Action<GetEnergy> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "getEnergy"},
            {"sendUid", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetSendEnergyList(Action<FriendRes> action)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>
        {
            {"api", "friend"},
            {"c", "getSendEnergyList"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Email
    public void GetEmailList(Action<EmailRes> action, int page, bool slice = false)
    {
        // Starts GetEmailListRequire with slice set to true.
        StartCoroutine(GetEmailListRequire(action, page, true));
    }

    public IEnumerator GetEmailListRequire(Action<EmailRes> action, int page, bool slice = false)
    {
        // Builds the form directly instead of using a dictionary; the api name is sent exactly as
        // written, as in the other mail calls.
        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "mial");
        wf.AddField("c", "getMail");
        wf.AddField("page", page);
        yield return StartCoroutine(Require(wf, action, slice));
    }

    public IEnumerator GetReadMail(Action<GameResponseBase> action, string id)
    {
        // Marks one mail as read by its id, without slice.
        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "mial");
        wf.AddField("c", "readMail");
        wf.AddField("mail_id", id);
        yield return StartCoroutine(Require(wf, action, false));
    }

    public IEnumerator DeleteMails(Action<GameResponseBase> action, string id)
    {
        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "mial");
        wf.AddField("c", "deleteMail");
        wf.AddField("mail_id", id);
        yield return StartCoroutine(Require(wf, action, false));
    }

    /// <summary>
    /// Collects the attachments of the given mail.
    /// </summary>
    public IEnumerator CollectAllWp(Action<CollectWpRes> action, string id)
    {
        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "mial");
        wf.AddField("c", "chargeAttachment");
        wf.AddField("mail_id", id);
        yield return StartCoroutine(Require(wf, action, false));
    }
    #endregion

    #region League
    public IEnumerator GetLeagueList(Action<LeagueListRes> action, int page)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "getLeagueListByPage"},
            {"page", page},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetLeagueInfo(Action<LeagueInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "getLeagueInfo"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Donates value of the resource chosen by type.
    /// </summary>
    public IEnumerator Contribute(Action<ContributeRes> action, int type, int value)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "contribute"},
            {"type", type},
            {"value", value},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetApplyList(Action<ApplyListRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "getApplyList"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// The new league's name is the only field.
    /// </summary>
    public IEnumerator CreatLeague(Action<LeagueRes> action, string leagueName)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "createLeague"},
            {"league_name", leagueName},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator ApplyIntoLeague(Action<GameResponseBase> action, string leagueName)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "apply"},
            {"league_name", leagueName},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator QuitLeague(Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "quitLeague"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator SendFlower(Action<GameResponseBase> action, string targetUid, int num)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "sendFlower"},
            {"target_uid", targetUid},
            {"value", num},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Sets target_position of the member target_uid to num.
    /// </summary>
    public IEnumerator ChangePosition(Action<GameResponseBase> action, string targetUid, int num)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "changePosition"},
            {"target_uid", targetUid},
            {"target_position", num},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator UpgradeBuild(Action<GameResponseBase> action, int num)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "upgradeBuild"},
            {"buildType", num},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetShopItemList(Action<LeagueShopRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "shopItemList"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// num1 is sent as the shop id and num2 as the tag id, followed by the quantity.
    /// </summary>
    public IEnumerator BuyLeagueShopItem(Action<BuyShopRes> action, int num1, int num2, int count)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "buyItem"},
            {"shop_id", num1},
            {"tag_id", num2},
            {"count", count},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Replaces the league notice with str.
    /// </summary>
    public IEnumerator UpdateNotice(Action<GameResponseBase> action, string str)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "updateNotice"},
            {"notice", str},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Searches by league name, sending the same field name that CreatLeague uses.
    /// </summary>
    public IEnumerator SearchLeague(Action<LeagueSearchRes> action, string str)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "searchLeague"},
            {"league_name", str},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator ApplyAgree(Action<GameResponseBase> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "applyAgree"},
            {"target_uid", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator ApplyReject(Action<GameResponseBase> action, string uid)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "applyReject"},
            {"target_uid", uid},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Shop

    /// <summary>
    /// Only api and command are sent; the reply lists the shop tags.
    /// </summary>
    public IEnumerator GetShopTag(Action<ShopTagsRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api","shop"},
            {"c","shopTags"},
            
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetShopEquipList(Action<ShopEquipRes> action, int tagID)
    {
        var dic = new Dictionary<string, object>
        {
            {"api","shop"},
            {"c","shopItems"},
            {"tag_id",tagID},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Buys count of the item shopID under tagID.
    /// </summary>
    public IEnumerator GetbuyShopItem(Action<BuyShopRes> action,int shopID, int tagID,int count)
    {
        var dic = new Dictionary<string, object>
        {
            {"api","shop"},
            {"c","buy"},
            {"shop_id", shopID},
            { "tag_id",tagID},
            {"count",count},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region Burning battle
    /// <summary>
    /// index is never added to the form; it only goes into the battle key as Key followed by index.
    /// </summary>
    public IEnumerator BurningRequire(int index, Action<BattleStartResEnc> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "beforeBattle"},
        };
        s_battleKey = Key + index;
        yield return StartCoroutine(Require(dic, action));
    }
    public IEnumerator GetBurningInfo(Action<BurningInfo> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "getBurningInfo"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Fetches the battle state of the current run through the burning api.
    /// </summary>
    public IEnumerator GetBurningBattleInfo(Action<BurningBattleInfo> action){
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "getBattleInfo"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator ResetBurning(Action<GameResponseBase> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "resetBurning"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// The command is buyItem, so this buys the item shopID and the reply is the updated shop.
    /// </summary>
    public IEnumerator GetBurningShop(Action<BurningShowTag> action ,int shopID)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "buyItem"},
            {"shop_id",shopID}
        };
        yield return StartCoroutine(Require<BurningShowTag>(dic, action));
    }

    //获取商品列表
    public IEnumerator GetStageList(Action<BurningShowTag> action)
    {
        // The item list is requested without parameters.
        var dic = new Dictionary<string, object>
        {
            {"api","burning"},
            {"c","getShopItemList"}
        };
        yield return StartCoroutine(Require(dic,action));
    }

    public IEnumerator GetBuyBurning(Action<BurningShowTag>action)
    {
        // Refreshes the shop; the new list arrives as BurningShowTag.
        var dic = new Dictionary<string,object>{
            {"api","burning"},
            {"c","refreshShop"}
        };
        yield return StartCoroutine(Require(dic,action));
    }

    /// <summary>
    /// Encrypts the result with the static Key before posting.
    /// </summary>
    public IEnumerator BurningBattlePost(BurningBattleConsume consume, Action<GameResponseBase> action)
    {
        var json = JsonMapper.ToJson(consume);
        Debug.Log(json);
        var res = Encrypt(json, Key);

        var wf = new WWWGameLogicForm(m_reqHost, m_session, DyEncrypt);
        wf.AddField("api", "burning");
        wf.AddField("c", "afterBattle");
        wf.AddField("atkDes", res);
        yield return StartCoroutine(Require(wf, action));
    }

   /// <summary>
   /// Claims the reward at index.
   /// </summary>
   public IEnumerator FetchReward(int index, Action<BurningPriceData> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "burning"},
            {"c", "fetchReward"},
            {"index",index}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Rank
    /// <summary>
    /// The ranking list is requested without parameters.
    /// </summary>
    public IEnumerator GetRankingList(Action<RankingListRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "rank"},
            {"c", "rank"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    public IEnumerator GetRankingAwards(Action<RankingAwardsRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "rank"},
            {"c", "awards"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Activity
    /// <summary>
    /// Sent with slice set; the api name is sent exactly as written, as in the other activity
    /// calls.
    /// </summary>
    public IEnumerator GetAllActivityInfo(Action<AllActivityInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "bussiness"},
            {"c", "getAllActivityInfo"},
        };
        yield return StartCoroutine(Require(dic, action, true));
    }
    /// <summary>
    /// Requests config data for one activity type, with slice set.
    /// </summary>
    public IEnumerator GetConfigBussinessData(string type, Action<ConfigBussinessDataRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "bussiness"},
            {"c", "getConfigBussinessData"},
            {"type",type},
        };
        yield return StartCoroutine(Require(dic,action,true));
    }
    public IEnumerator GetBussinessInfo(string types, Action<BussinessInfoRes> action){
        var dic = new Dictionary<string,object>{
            {"api","bussiness"},
            {"c","getBussinessInfo"},
            {"types",types}
        };
        yield return StartCoroutine(Require(dic,action));
    }
    /// <summary>
    /// Claims an activity reward by its id and type.
    /// </summary>
    public IEnumerator GetBussinessReward(string bussinessID, int type, Action<GetBussinessRewardRes> action){
        var dic = new Dictionary<string, object>
        {
            {"api","bussiness"},
            {"c","bussiness"},
            {"type",type},
            {"bussiness_id",bussinessID}
        };
        yield return StartCoroutine(Require(dic,action));
    }
    /// <summary>
    /// Sent with slice set, for the energy of the given activity type.
    /// </summary>
    public IEnumerator GetBussinessEnergy(int type, Action<BusinessEnergyRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "bussiness"},
            {"c", "bussinessEnergy"},
            {"type",type},
        };
        yield return StartCoroutine(Require(dic, action,true));
    }
    #endregion

    #region DailyActivity

    /// <summary>
    /// Info for the daily-activity battles whose start and result calls appear above.
    /// </summary>
    public IEnumerator GetDailyActivityInfo(Action<GetDailyActivityInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "dailyActivity"},
            {"c", "getDailyActivityInfo"},
        };

        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region LotteryActivity
    public IEnumerator GetLotteryInfo(Action<GetLotteryInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "lottery"},
            {"c", "getLotteryInfo"}
        };

        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Draws once with the given lottery type.
    /// </summary>
    public IEnumerator Lottery(Action<LotteryRes> action, int type)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "lottery"},
            {"c", "lottery"},
            {"type", type}
        };

        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Notice

    /// <summary>
    /// Sent with slice set; the reply carries the notice.
    /// </summary>
    public IEnumerator GetNotice(Action<NoticeRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "notice"},
            {"c", "getNotice"}
        };
        yield return StartCoroutine(Require(dic, action, true));
    }
    #endregion

    #region League Ranking

    /// <summary>
    /// Fetches one page of the league ranking.
    /// </summary>
    public IEnumerator GetLeagueRanking(Action<RankingLeagueRes> action, int page)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "league"},
            {"c", "leagueRanking"},
            {"page", page}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    #endregion

    #region SevenSign

    /// <summary>
    /// Returns the check-in list; GetAddCheckin then records today's check-in.
    /// </summary>
    public IEnumerator GetCheckList(Action<SevenSignRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "checkin"},
            {"c", "checkinList"}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetAddCheckin(Action<AddCheckinRes> action)
    {
           // Records a check-in; the reply arrives as AddCheckinRes.
           var dic = new Dictionary<string, object>
           {
               {"api", "checkin"},
               {"c", "addCheckin"}
           };
           yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Wine

    //启用
    public IEnumerator StartWine(string  generalID, int type, Action<WineRes>action)
    {
        // generalID is converted to int before sending. Convert.ToInt32 turns a null string into 0
        // and throws FormatException for non-numeric text, and GetWineState does the same.
        var dic = new Dictionary<string, object>
        {
            {"api", "wine"},
            {"c", "startWine"},
            {"general_id", Convert.ToInt32(generalID)},
            {"type",type}
        };
        yield return StartCoroutine(Require(dic, action));
    }

    //state
    public IEnumerator GetWineState(string  generalID, int type, Action<WineRes>action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "wine"},
            {"c", "wineState"},
            {"general_id", Convert.ToInt32(generalID)},
            {"type",type}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    //战斗请求
    public IEnumerator StartDrink(int selfPoint, int generalPoint, Action<BarRes>action)
    {
        // Sends both point values as given; the outcome arrives as BarRes.
        var dic = new Dictionary<string, object>
        {
            {"api", "wine"},
            {"c", "drinking"},
            {"selfPoint", selfPoint},
            {"generalPoint",generalPoint}
        };
        yield return StartCoroutine(Require(dic, action));
    }

        //酒将list
    public IEnumerator GetDrinkLst(Action<WineQualificationsList>action)
    {
        // The list is requested without parameters.
        var dic = new Dictionary<string, object>
        {
            {"api", "wine"},
            {"c", "wineQualificationsList"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    
    //zp随便看看
    public IEnumerator RefreshPriceZp (int zpType, Action<ZpRes>action,bool isFree =false)
    {
        Dictionary<string,object> dic;
        // Both branches send the same command and zpType. Only the paid branch adds useMoney 1, so
        // isFree true omits the field entirely.
        if(isFree)
         dic = new Dictionary<string, object>{
            {"api","zp"},
            {"c","zzzAwards"},
            {"zpType",zpType}
        };
        else
         dic = new Dictionary<string, object>
        {
            {"api", "zp"},
            {"c", "zzzAwards"},
            {"zpType", zpType},
            {"useMoney", 1},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    //zp人员信息
    public IEnumerator GetPriceZp(int zpType, Action<ZpPriceRes>action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "zp"},
            {"c", "zzz"},
            {"zpType", zpType},
        };
        // Logs the type through MonoBehaviour.print before the request is sent.
        print ("zpType: " + zpType);
        yield return StartCoroutine(Require(dic, action));
    }
    //优惠券信息
    public IEnumerator GetPriceCount(Action<ZpPriceCount>action)
    {
        // Coupon count of this player; the request takes no parameters.
        var dic = new Dictionary<string, object>
        {
            {"api", "zp"},
            {"c", "zzzCount"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    //zp首页数据信息
    public IEnumerator GetZPData(Action<ZpData> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "zp"},
            {"c", "zzzMsg"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    //购买英雄
    public IEnumerator BuyHero(string heroid,Action<BuyHero>action)
    {
        // Buys the hero by its id under the wine api.
        var dic = new Dictionary<string, object>
        {
            {"api", "wine"},
            {"c", "buyGeneral"},
            {"general_id",heroid}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region SyncRes

    /// <summary>
    /// Sends a socket heartbeat when the socket exists and is connected, then the HTTP heartbeat
    /// with slice set. The socket heartbeat uses the default needlogin, so WaitNetSendMsg drops it
    /// until socket login completes.
    /// </summary>
    public IEnumerator SyncResRequire(Action<SyncResRes> action, int id)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "role"},
            {"c", "heartbeat"},
            {"id", id},
        };
        if (Socket != null && Socket.Connected)
        {
            NetSendMsg(new HeartSendMsg());
        }
        yield return StartCoroutine(Require(dic, action, true));
    }

    #endregion

    #region Task

    /// <summary>
    /// Sent with slice set; the reply lists the received tasks.
    /// </summary>
    public IEnumerator GetRecivedTasks(Action<RecivedTasksRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "tasks"},
        };
        yield return StartCoroutine(Require(dic, action, true));
    }

    public IEnumerator ReciveTask(string taskid, Action<TaskReciveRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "receiveTask"},
            {"task_id", taskid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// The action may be null, in which case no callback name or receiver is passed on.
    /// </summary>
    public IEnumerator SubmitTask(string taskid, Action<TaskSubmitRes> action=null)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "finishTask"},
            {"task_id", taskid},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    public IEnumerator GetDailyTaskInfo(Action<EveryDayTasksRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "getDailyTaskInfo"},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Sends the task id with the finishDailtTask command exactly as written.
    /// </summary>
    public IEnumerator CompleteDailyTask(Action<TaskSubmitRes> action, string taskId)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "finishDailtTask"},
            {"task_id", taskId},
        };
        yield return StartCoroutine(Require(dic, action));
    }

    /// <summary>
    /// Returns the achievement state; the same AchievementRes type backs the cache updated by
    /// ADDtoAchievemt.
    /// </summary>
    public IEnumerator GetAchievementInfo(Action<AchievementRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "getAchievementInfo"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    public IEnumerator FinishAchievementTask(Action<TaskSubmitRes> action, string taskId)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "task"},
            {"c", "finishAchievementTask"},
            {"task_id", taskId}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion
    #region DaySign
    /// <summary>
    /// Signs in for today; the month view comes from GetDaySignInfo and GetDaySignMonthInfo.
    /// </summary>
    public IEnumerator DaySign(Action<DaySignRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "dSign"},
            {"c", "sign"}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    public IEnumerator GetDaySignInfo(Action<DaySignInfoRes> action)
    {
        var dic = new Dictionary<string, object>
        {
            {"api", "dSign"},
            {"c", "getSign"}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    public IEnumerator GetDaySignMonthInfo(Action<DaySignAllRewardsRes>action)
    {
        Dictionary<string,object>dic = new Dictionary<string, object>
        {
            {"api","dSign"},
            {"c","awards"},
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #region Friend_简略信息
    /// <summary>
    /// Wrapper that starts the visit request so callers need not run the coroutine themselves.
    /// </summary>
    public void GetFriendHomeInfo(string uid,Action<FriendHomeRes> action)
    {
        StartCoroutine(GetFriendHomeInfoRequire(uid,action));
    }
    public IEnumerator GetFriendHomeInfoRequire(string uid,Action<FriendHomeRes>action)
    {
        Dictionary<string,object>dic = new Dictionary<string, object>
        {
            {"api","friend"},
            {"c","visit"},
            {"target_uid",uid}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    /// <summary>
    /// Maps the building type to the server's collect type: GoldMaker is 1 and FoodMaker is 2. Any
    /// other type ends the coroutine without a request, so the action is never called.
    /// </summary>
    public IEnumerator HelpFriendCollect(string uid,EmBuildType type , Action<ResColletRes> action)
    {
        int ctype = -1;
        switch (type)
        {
            case EmBuildType.GoldMaker:
                ctype = 1;
                break;
            case EmBuildType.FoodMaker:
                ctype = 2;
                break;
            default:
                break;
        }
        if (ctype == -1)
            yield break;
        Dictionary<string,object> dic = new Dictionary<string,object>
        {
            {"api","friend"},
            {"c","visiterHelp"},
            {"target_uid",uid},
            {"type",ctype}
        };
        yield return StartCoroutine(Require(dic, action));
    }
    #endregion

    #endregion

    #region ILoading


    /// <summary>
    /// True while the inherited request counter is above zero, so loading screens can wait on
    /// pending HTTP requests.
    /// </summary>
    public bool Loading
    {
        get
        {
            return ReqCount > 0;
        }
    }

    #endregion
}
