using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LingKingLib;
#if PC_VER
#elif PLATFORM_ANDROID || PLATFORM_IOS
using LinKing.Plusin;
#endif

public class GameManager : MonoBehaviour, LinKing.IGameManager, INetReciver {

#region constants

	 const uint GameID = 2535;

	const string QQAppID = "YOUR_QQ_APP_ID";
	const string WXAppID = "YOUR_WX_APP_ID";

	static public readonly Color32[] PropColors = new Color32[]{
		Color.white,		//1阶名本=白色，1阶技能书=金黄
		new Color(255/255f, 232/255f, 20/255f),
		new Color(4/255f, 255/255f, 8/255f), //3阶名本=绿色，3阶技能书=绿色
		new Color(4/255f, 174/255f, 255/255f),
		new Color(1f, 108/255f, 0),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f),
		new Color(255/255f, 13/255f, 225/255f)//1阶技能书=紫，3阶=紫色
	};
#endregion


#region properties
	public const string TownTag = "Game_Town2";
	public const string LoginTag = "Game_Login";

	static public bool GameOver { get; private set; }
	static public bool GameReady { get; private set; }
	static public bool GameCfgLoaded { get; private set; }

	public bool GuideDisable;		//屏蔽新手引导
	public bool IsDebug;
	public bool LocalTest;
	public bool IgnorSplash;
	public bool LoadFromLocal;
	public bool NeedClearCache;
	[HideInInspector]
	public List<int> TestHeroIDs;

	bool m_firstentertown;
#endregion

#region unity elements
	public GameObject LoadingGo;
	public GameObject PercentGo;
	public UITexture TxPercent;
	public UILabel LbPercent;
	public GameObject CloudGo;
	public GameObject CloudSearchGo;
    public UILabel TipMessage;
#endregion

	NetworkManager m_net;

	public static bool Logining;

	public static Color32 GetPropColor(int grade)
	{
		int c = grade - 1;
		if (c < 0)
			c = 0;
		
		return PropColors[c];
	}

	bool VersionLower()
	{
		string ver = LocalStoreData.SGame.Version;
		if (string.IsNullOrEmpty(ver))
			return true;
		
		Version localver = new Version(ver);
		Version tarver = new Version(DevelopVersion);
		
		int flag = localver.PhaseVersion.CompareTo(tarver.PhaseVersion);
		if (flag == 0) {
			flag = localver.PatchVersion.CompareTo(tarver.PatchVersion);
			if (flag == 0) {
				flag = localver.DevVersion.CompareTo(tarver.DevVersion);
				if (flag == 0) {
					flag = localver.ResVersion.CompareTo(tarver.ResVersion);
				}
			}
		}
		return flag < 0;
	}

	void Awake()
	{
		Debug.Enable = IsDebug;
		if (VersionLower()) {
			LocalStoreData.ClearAllExceptApp();
		}
		LocalStoreData.SGame.Version = DevelopVersion;
		m_net = AppRoot.GetInstance<NetworkManager>();
	}


	public bool UpdateOnAwake = true;
	public string DevelopVersion = string.Empty;

	public float DelayTime = 1f;

	string m_type = string.Empty;
	string m_bid = string.Empty;
	Dictionary<string, string> m_lst = new Dictionary<string, string>();

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(DelayTime);
		TssSdk.TssSdkInit(GameID);
		yield return StartCoroutine(LoadCfg());
		if (!LocalTest) {
			yield return StartCoroutine(WaitGotoLogin(false));
		} else {
			LocalStoreData.Init("test", "local");	// 本地测试账户的数据(登录时由PrepareData初始化)
			SetPlayerTestData();
			OnLogin();
			GameReady = true;
		}
	}

	void SetPlayerTestData()
	{
		SetPlayerRoleTestData();
		SetPlayerHeroTestData();
		SetPlayerBagTestData();
	}
	
	static void SetPlayerBagTestData()
	{
		PropConfig cfg = ConfigManager.GetConfigs<PropConfig>();
		for (int i = 0; i < 11; i++) {
			SerData.SerBagPropData p = new SerData.SerBagPropData(){ b_index = i, item_count = i, item_id = cfg.Datas[i].ID};
			PlayerData.AddProp(p);
		}
		for (int i = 11; i < 16; i++) {
			SerData.SerBagPropData p = new SerData.SerBagPropData(){ b_index = i + 1, item_count = 1, item_id = cfg.Datas[i].ID};
			PlayerData.AddProp(p);
		}
		
		SerData.SerBagPropData prop = new SerData.SerBagPropData(){ b_index = 20, item_count = 1, item_id = cfg.Datas[16].ID};
		PlayerData.AddProp(prop);
	}

	void SetPlayerHeroTestData()
	{
		if (TestHeroIDs != null) {
			foreach (int consultId in TestHeroIDs) {
				if(consultId == 0) continue;
				GameData.RedHeroBattleData data = new GameData.RedHeroBattleData(new SerData.SerRedHeroData(){ general_id = consultId, hp_max = 1000});
				PlayerData.AddHero(data);
			}
		}
		GameData.BlackHeroBattleData data1;

		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4110013,count = 100,type=4110013});
		PlayerData.AddUnit(data1);
		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4110012,count = 100,type=4110012});
		PlayerData.AddUnit(data1);
		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4110011,count = 100,type=4110011});
		PlayerData.AddUnit(data1);
		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4100001,count = 100,type=4100004});
		PlayerData.AddUnit(data1);
		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4100005,count = 100,type=4100005});
		PlayerData.AddUnit(data1);
		data1 = new GameData.BlackHeroBattleData(new SerData.SerBlackHeroData() {general_id = 4100006,count = 100,type=4100006});
		PlayerData.AddUnit(data1);
	}

	static void SetPlayerRoleTestData()
	{
		PlayerData.SetData(new RoleData(){ 
		                   sex = 1,
		                   r_name = "test",
		                   level = 3,	// 2级以下登录后进入地图(新手), 测试数据进主城
		                   gold = 1020,
		                   food = 875});
	}

	private IEnumerator LoginSuccess()
	{
		Debug.Log("LoginSuccess");
		if (PlayerData.RoleData == null) {
			//没有建立角色时候进入角色建立界面，有则直接生成
			StartCoroutine(WaitLoadLevel("Game_RoleCreate"));
		} else {
			PlayerData.InitData();//添加初始数据：率军及等级对应武将数据，
			PlayerData.ReadLocalData();
			SendMessage("OnGameInit", SendMessageOptions.DontRequireReceiver);

			BattleManager bm = AppRoot.GetInstance<BattleManager>();
			bm.ClearBurningData();
			yield return StartCoroutine(PrepareDataCheck());
			if (PlayerData.Lv <= 2) {
				StartCoroutine(WaitLoadLevel("Game_MapS1", true));
			} else {
				StartCoroutine(WaitLoadLevel(TownTag, true));
			}
		}
		m_firstentertown = false;
	}

	public void LoadFirstLevel()
	{
		StartCoroutine(WaitLoadFirstLevel());
	}

	IEnumerator WaitLoadFirstLevel()
	{
		yield return StartCoroutine(PrepareDataCheck());
		BattleManager btm = AppRoot.GetInstance<BattleManager>();
		btm.CreateTutorialsBattle();
	}

	IEnumerator LoadCfg()
	{
		ConfigManager cfg = GetComponent<ConfigManager>();
		if (cfg != null) {
			yield return StartCoroutine(cfg.LoadCfgs());
		}
		GameCfgLoaded = true;
	}

	IEnumerator PrepareDataCheck()
	{
		LoadingGo.SetActive(true);
		yield return new WaitForEndOfFrame();
		SetLoading(10, string.Empty);
		if (!LocalStoreData.HaveData) {
			LocalStoreData.MakeData();
			NetworkManager net = AppRoot.GetInstance<NetworkManager>();
			yield return StartCoroutine(net.GetMapDataRequire());
			SetLoading(20, string.Empty);
			IEnumerable<int> buildids = PlayerData.GetOpenedBuilding();
			foreach(int buildid in buildids) {
				yield return StartCoroutine(net.GetBuildInfoRequire(buildid, OnGetBuildInfo));
			}
			SetLoading(30, string.Empty);
		}
		SetLoading(100, string.Empty);
		GameReady = true;
	}

	void OnGetBuildInfo(BuildingRes obj)
	{
		string id = obj.build.build_id.ToString();
		int level = obj.build.build_level;
		//最终要绘制的等级,检查是否存在升级中的建筑没有更新的等级
		LocalStoreData.SBuilding.SetBuildingLevel(id, level);
	}

	public static void LoadLevel(string scene, bool needloading = false, bool reload = false)
	{
		GameManager gm = AppRoot.GetInstance<GameManager>();
		gm.LoadOneLevel(scene, needloading, reload);
	}

	public void LoadOneLevel(string scene, bool needloading = true, bool reload = false)
	{
		StartCoroutine(WaitLoadLevel(scene, needloading, reload));
	}

	public bool Loading { get; private set; }
	public static bool InTown { get { return Application.loadedLevelName == TownTag;}}

	public bool CloudPlaying { get; private set; }
	public void ShowCloud()
	{
		CloudPlaying = true;
		StartCoroutine(WaitShowCloud());
	}

	IEnumerator WaitShowCloud()
	{
		LoadingGo.SetActive(true);
		CloudGo.SetActive(true);
		Camera cam = LoadingGo.GetComponent<Camera>();		//去除黑屏
		cam.clearFlags = CameraClearFlags.Depth;
		Animation ani = CloudGo.GetComponent<Animation>();		//云动画隐藏
		ani[ani.clip.name].time = ani.clip.length;
		ani[ani.clip.name].speed = -1;
		ani.Play ();
		yield return new WaitForSeconds(ani.clip.length);
		CloudSearchGo.SetActive(true);
		CloudPlaying = false;
	}

	public IEnumerator WaitHideCloud()		//隐藏遮罩
	{
		CloudSearchGo.SetActive(false);
		Animation ani = CloudGo.GetComponent<Animation>();
		ani[ani.clip.name].time = 0;
		ani[ani.clip.name].speed = 1;
		ani.Play ();
		yield return new WaitForSeconds(ani.clip.length);
		CloudGo.SetActive(false);
		LoadingGo.SetActive(false);		//黑屏
	}

	public IEnumerator WaitLoadLevel(string scene, bool needloading = false, bool reload = false, bool autoClose = true)
	{
		if (Loading) yield break;
		if (!reload && Application.loadedLevelName == scene) yield break;
		Loading = true;
		float hight = 0;
		if (needloading) {
			CloudSearchGo.SetActive(false);
			CloudGo.SetActive(false);
			LoadingGo.SetActive(true);
			Camera cam = LoadingGo.GetComponent<Camera>();
			cam.clearFlags = CameraClearFlags.SolidColor;
			PercentGo.SetActive(true);
			LbPercent.text = string.Empty;
			hight = TxPercent.transform.localScale.y;
		}
		yield return new WaitForEndOfFrame();
		int maxwidth = TxPercent.mainTexture.width;
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(scene);
        TipDataConfig cfgs = ConfigManager.GetConfigs<TipDataConfig>();
        int index = UnityEngine.Random.Range(0, cfgs.Datas.Count);
        TipDataConfigItem cfg = cfgs.Datas[index];
        if (cfg != null)
        {
            TipMessage.text = cfg.Message;
        }

		if (needloading) {
			LbPercent.text = string.Format("{0}%", 100);
			TxPercent.transform.localScale = new Vector3(maxwidth, hight, 0);
			yield return new WaitForSeconds(1);
			Debug.Log(string.Format("{0} Success", scene));
			if (autoClose) {
				LoadingGo.SetActive(false);
				PercentGo.SetActive(false);
			}
		}
		BgmHelp bgm = AppRoot.GetInstance<BgmHelp>();
		bgm.Check();
		yield return 1;
		Loading = false;
		//add 商城红点等
		if (scene == TownTag && !m_firstentertown) {
			m_firstentertown = true;
			RedPointManager rpm = AppRoot.GetInstance<RedPointManager>();
			rpm.Init();
			rpm.InitNotice();
			rpm.InitHeart2();
			rpm.InitLeijiSign();
			ChatManager cm = AppRoot.GetInstance<ChatManager>();
			StartCoroutine(cm.Connect());
		}
	}

	public void SetLoading(int percent, string msg = "")
	{
		int maxwidth = TxPercent.mainTexture.width;
		float hight = TxPercent.transform.localScale.y;
		LbPercent.text = string.Format("{0}..{1}%", msg, percent);
		TxPercent.transform.localScale = new Vector3(maxwidth * percent/100f, hight, 0);
	}

	public void HideLoading() {
		LoadingGo.SetActive(false);
	}

	public static Loader CreateLoader(string fname, EmResType type)
	{
		return new Loader(fname, type, 9999, ConfigManager.ResKey);
	}

	void OnDestroy()
	{
		GameOver = true;
		StopAllCoroutines();
	}

#region login
	public static void DoLogin(LoginInfo info)
	{
		if (Logining) {
			return;
		}
		Logining = true;
		
		GameManager gm = AppRoot.GetInstance<GameManager>();
		gm.StartCoroutine(gm.WaitDoLogin(info));
	}

	IEnumerator WaitDoLogin(LoginInfo info)
	{
	    yield return StartCoroutine(VersionCheck(info));
	    if (info.Platform != EmPlatform.ACCOUNT || !string.IsNullOrEmpty(info.Token)) {
		    yield return StartCoroutine(WaitLoginLink(info));
	    } else
	    {
            yield return StartCoroutine(WaitLogin(info));
	    }
        
	}

	IEnumerator VersionCheck(LoginInfo info)
	{
		string ver = info.Server.ver;
		AutoUpdateManager auto = GetComponent<AutoUpdateManager>();
		if (auto != null && auto.enabled) {
			Version version = new Version(ver){URL = info.Server.updateUrl};
			yield return StartCoroutine(auto.LoadReses(version));
			while(auto.Loading) {
				yield return 1;
			}
		}
	}

	IEnumerator WaitLoginLink(LoginInfo info)
	{
        PrepareData(info.Account, info.Server);
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        yield return StartCoroutine(net.LoginLink(info, OnLoginResponse));
	}

	IEnumerator WaitLogin(LoginInfo info)
	{
		PrepareData(info.Account, info.Server);
		NetworkManager net = AppRoot.GetInstance<NetworkManager>();
		yield return StartCoroutine(net.Login(info.Account, info.Token, OnLoginResponse));
	}

	private void PrepareData(string account, ServerInfoItem serverinfo)
	{
		if (serverinfo == null) return;
		LocalStoreData.Init(account, serverinfo.api);
		string api = serverinfo.api;
		string host = serverinfo.socket_host;
		int port = serverinfo.socket_port;
		string serverstr = api + "," + host + "," + port;
		string oldserver = LocalStoreData.SGame.Server;
		if (account != LocalStoreData.SGame.Account || serverstr != oldserver) {
			LocalStoreData.ClearAllExceptApp();
		}
		LocalStoreData.SGame.Server = serverstr;
		LocalStoreData.SGame.Account = account;
		NetworkManager net = AppRoot.GetInstance<NetworkManager>();
		net.Init(api, host, port);
	}

	internal void OnLogin()
	{
		if (!IgnorSplash) {
			StartCoroutine(LoginSuccess());
		}
	}

	bool m_splashend;
	public void StopSplash()
	{
		m_splashend = true;
	}

	public static void Logined()
	{
		GameManager gm = AppRoot.GetInstance<GameManager>();
		gm.OnLogin();
	}
#endregion

	public static void EnterHome(bool needload = false)
	{
		LoadLevel(TownTag, needload);
	}

	public static FriendHomeRes FriendInfo {get; private set;}

	public static void EnterFriendHome(string uid)
	{
		GameManager gm = AppRoot.GetInstance<GameManager>();
		gm.GoEnterFriendHome(uid);
	}

	public void GoEnterFriendHome(string uid)
	{
		FriendInfo = null;
		NetworkManager net = AppRoot.GetInstance<NetworkManager>();
		net.GetFriendHomeInfo(uid, OnGetFriendInfo);
	}

	void OnGetFriendInfo(FriendHomeRes obj)
	{
		FriendInfo = obj;
		LoadLevel("Game_TownFriend", true);
	}

	public static void InitTssSdk(string openid, EmPlatform platform)
	{
	}

	public void OnNetRevierError(GameResponseBase response)
	{
		Logining = false;
	}

	public void OnGameInit() {
	}

	public void GotoLogin(bool ishand)
	{
		StartCoroutine(WaitGotoLogin(ishand));
	}

	IEnumerator WaitGotoLogin(bool ishand)
	{
		yield return StartCoroutine(WaitLoadLevel(LoginTag, false, true, true));
		LoginPanel panel = GameObject.FindObjectOfType<LoginPanel>();
		if (panel != null) {
			panel.StartLogin(ishand);
		}
	}

	void OnLoginResponse(SerData.RoleRes response)
	{
		if (!string.IsNullOrEmpty(response.oldDeviceTag) && response.oldDeviceTag != AppRoot.Device) {
            LocalStoreData.ClearAllExceptApp();
		}
		m_net.SetSession(response.sessionToken);
		LocalStoreData.SAccount.Token = response.token;
		LoginSuccess(response);
	}

	private void LoginSuccess(SerData.RoleRes data)
	{
		PlayerData.SetData(data);

		Logined();

		RedPointManager rpm = AppRoot.GetInstance<RedPointManager>();
		rpm.Lottery_res = data.lottery_info;
		rpm.HeartInfo = data.heart_info;

		if (data.isSign == 1)
		{
			rpm.SignRes = 1;
		}

		CacheData.League_lv = data.league_level;
	}

	public void HideCloud()
	{
		Debug.Log("HideCloud");
		StartCoroutine(WaitHideCloud());	// 去除黑屏
	}
}
