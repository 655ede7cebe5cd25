/*
 * One item slot in a smelting list: Show fills it from a bag entry, Init clears it, and a click or
 * a held press forwards to SmeltPanel2.OnClickAdd.
 */
using UnityEngine;

public class SmeltItem : MonoBehaviour {

	public UISprite Spr_icon;
	public UISprite Spr_frame;
	public UISprite Spr_tip;
	public UILabel Lab_num;
	//一个道具List哪many；现在有
	public int M_count1;
	public int M_count2;
	public int Bindex;
	public SmeltPanel2 Sp2;
	private bool isPress = false;


	/// <summary>
	/// 道具显示
	/// </summary>
	/// <param name="bpd">背包数据中對應的道具</param>
	public void Show(GameData.BagPropData bpd,int num1 = 0)
	{
		PropUIData p = GetComponentInChildren<PropUIData> ();

		if(p!=null)
		{
			p.Prop = bpd;
		}
		
		Bindex = bpd.Index;
		Spr_icon.enabled = true;
		Spr_frame.enabled = true;
		M_count1 = num1;
		M_count2 = bpd.Count;
		PropConfigItem prop = ConfigManager.GetConfig<PropConfigItem>(bpd.RealID);
		Spr_icon.spriteName = bpd.RealID;
		Spr_frame.spriteName = "frame" + prop.Grade;
		// M_count1 is the chosen amount and M_count2 the bag amount; choosing 3 of 10 shows "3/10"
		// with the tip visible.
		if(M_count1==0) {
			Spr_tip.gameObject.SetActive(false);
			Lab_num.text = M_count2.ToString();
		}else {
			Spr_tip.gameObject.SetActive(true);
			Lab_num.text = M_count1 + "/" + M_count2;
		}
	}

	public void Init()
	{
		Spr_icon.enabled = false;
		Spr_frame.enabled = false;
		Spr_tip.gameObject.SetActive(false);
		M_count1 = 0;
		M_count2 = 0;
		Lab_num.text = string.Empty;
	}

	public void OnClick() {
		Sp2.OnClickAdd(this);
	}

	public void OnPress() {
		// Flips once on press and once on release; while held, add starts after 1 second and
		// repeats every 0.07 seconds.
		isPress=!isPress;
		if (isPress) {
			InvokeRepeating("add", 1f, 0.07f);
		} else {
			if (IsInvoking("add")) {
				CancelInvoke("add");
			}
		}
	}

	void add() {
		Sp2.OnClickAdd(this);
	}

	void OnDisable() {
		// Resetting the flag lets the next press start repeating again.
		isPress = false;
	}
}
