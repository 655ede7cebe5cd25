/*
 * Settings popup showing the player's name, level, experience, hero count, league, head icon and
 * VIP level. It lets the player toggle music, return to the main UI or log out. Show keeps the two
 * music icons in step with BgmHelp.BmgOff.
 */
using GameData;
using UnityEngine;

public class SettingPanle:PopUIPanel{
	public GameObject sp_icon;
	public GameObject sp_icon1;
	public UISprite Head_icon;
	public UILabel Lab_vip;
    public UILabel LbPlayerName;
	
    public UILabel[] Lab_info;
	protected override void OnStart() {
		base.OnStart();
	}

	public override void OnUIShow(params object[] args){
		InitInfo();
		base.OnUIShow(args);
	}
    

	/// <summary>
	/// Lab_info needs at least five labels; label 1 shows current over required experience for the
	/// level, such as "350/1000".
	/// </summary>
	void InitInfo(){
		LbPlayerName.text = PlayerData.Name;
		int id = PlayerData.Lv;
		LevelConfigItem config = ConfigManager.GetConfig<LevelConfigItem> (id);
		Lab_info [0].text = id.ToString ();
		Lab_info [1].text =  string.Concat(PlayerData.Exp,"/",config.Exp);
		Lab_info [2].text = PlayerData.GetAllRedHeros().Count.ToString();
		Lab_info [3].text = 99.ToString();
		Lab_info[4].text = PlayerData.RoleData.league_name;
		Head_icon.spriteName = PlayerData.Sex == 0 ? "role_0" : "role_1" ;
		Lab_vip.text = PlayerData.Vip.ToString();
		Show();
	}

	public void btnSettingsOnClick(GameObject sender){
		BgmHelp bgm = AppRoot.GetInstance<BgmHelp> ();
			// If music is on, it is stopped; otherwise it is started. Show then updates the icons.
			if (!bgm.BmgOff) {
				bgm.StopBgmSetting ();
				bgm.StopAll ();

			} 
			else 
			{
				bgm.StartBgmSetting ();
				bgm.PlayAll ();

			}
		Show();
	}

	void Show(){
		BgmHelp bgm = AppRoot.GetInstance<BgmHelp> ();
		if (!bgm.BmgOff) {
			sp_icon.SetActive(true);
			sp_icon1.SetActive(false);
		} 
		else 
		{
			sp_icon.SetActive(false);
			sp_icon1.SetActive(true);
		}
	}

	public void btnContinueGame(GameObject sender){
		Close();
		ShowMainUI();
	}

	public void BrtOnClickLogout(GameObject sender){
		GameManager gameManager = AppRoot.GetInstance<GameManager> ();
		gameManager.GotoLogin (true);
	}
    
}
