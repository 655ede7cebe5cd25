/*
 * Keeps the app's PlayerPrefs-backed stores in one static place. SGame uses keys that do not
 * depend on an account and exists from the first use of the class. Init builds each per-account
 * store for one account and server pair and puts ten of them in s_datas. MakeData, HaveData and
 * ClearAllAboutThisAccount depend on those stores, so Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客户端数据
/// </summary>
public static class LocalStoreData
{
	/// <summary>
	/// Starts empty, so calling MakeData or ClearAllAboutThisAccount before Init does nothing.
	/// </summary>
	private static List<PlayerStoreData> s_datas = new List<PlayerStoreData>();

	static LocalStoreData()
    {
		SGame = new SGameData();
    }

	/// <summary>
	/// Calling Init again replaces every store with new instances for the given pair, which drops
	/// the old instances' caches and tracked key lists.
	/// </summary>
	public static void Init(string account, string server)
    {
		SAccount = new SAccountData(account, server);
		SLevel = new SLevelData(account, server);
		SBuilding = new SBuildingData(account, server);
		STeam = new STeamData(account, server);
		SSoftBoot = new SSoftBootData(account, server);
		SLottery = new SLotteryData(account, server);
		SSign = new SSignData(account, server);
		SDate = new SDateData(account, server);
		STaskEveryDay = new STaskEveryDayData(account, server);
		SLeague = new SLeagueData(account, server);
		SOneClickSlider = new SOneClickSliderData(account, server);
		SOperator = new SOperatorData(account, server);
		SRole = new SRoleData(account, server);
		SRedPoint = new SRedPointData(account, server);
		// Only the stores placed here are marked by MakeData and cleared by
		// ClearAllAboutThisAccount.
		s_datas = new List<PlayerStoreData>() {
			SAccount,
			SLevel,
			SBuilding,
			STeam,
			SSoftBoot,
			SLottery,
			SLeague,
			SOneClickSlider,
			SOperator,
			SRole
		};
    }

	/// <summary>
	/// Reads SAccount, which is null until Init runs, so using this before Init throws.
	/// </summary>
	public static bool HaveData
    {
        get
        {
			return SAccount.HaveData();
        }
    }

	public static void MakeData()
    {
        foreach (var data in s_datas)
        {
			data.MakeData();
        }
    }




	//已登录的账户
	public static SGameData SGame
    {get;private set; }
	//未登录账户
	public static SAccountData SAccount
    {get;private set; }

	public static SLevelData SLevel
    {get;private set; }

	public static SBuildingData SBuilding
    {get;private set; }

	public static STeamData STeam
    {get;private set; }

	public static SSoftBootData SSoftBoot
    {get;private set; }

	public static SLotteryData SLottery
    {get;private set; }

	public static SLeagueData SLeague
    {get;private set; }

	public static SOneClickSliderData SOneClickSlider
    {get;private set; }

	public static SOperatorData SOperator
    {get;private set; }

	public static SSignData SSign
    {get;private set; }

	public static SDateData SDate
    {get; private set; }

	public static STaskEveryDayData STaskEveryDay
    {get;private set; }

	public static SRoleData SRole
    {get;private set; }

	//任务红点
	public static SRedPointData SRedPoint
	{get;private set; }


	/// <summary>
	/// Removes every PlayerPrefs entry, including the app-level SGame values and the data of other
	/// accounts.
	/// </summary>
	public static void ClearAll()
    {
        Debug.Log("ClearAll");
		PlayerPrefs.DeleteAll();
    }

	/// <summary>
	/// Reads the three app values before DeleteAll and writes them back afterwards; everything else
	/// is removed.
	/// </summary>
	public static void ClearAllExceptApp()
    {
        Debug.Log("ClearAllExceptAccount");
        string account = SGame.Account;
        string server = SGame.Server;
        string version = SGame.Version;
        PlayerPrefs.DeleteAll();
        SGame.Account = account;
        SGame.Server = server;
        SGame.Version = version;
    }

	public static void ClearAllAboutThisAccount()
    {
        Debug.Log("ClearAllAboutThisAccount");
        foreach (PlayerStoreData data in s_datas)
        {
            data.ClearAll();
        }
    }

}
