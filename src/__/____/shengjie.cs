/*
 * Shows the rank-up panel. Show fills the honor, pay and post labels, sets the old and new rank
 * sprites, shows sub-rank sprites named "1_" plus the parsed number, and raises them for three
 * fixed rank images. Closing the panel loads the town level.
 */
using UnityEngine;

public class shengjie : SUIMaskPanel
{

	public UILabel NewHonor;
	public UILabel NewPay;
	public UILabel NewPost;
	public UILabel Post;
	public UILabel Yuanbao;
	public GameObject Oldguanjie;
	public GameObject Newguanjie;
	public GameObject Xiaoguanjie;
	public GameObject Newxiaoguanjian;
	public GameObject BG;

	
	void Start()
	{
	}

	void Update()
	{
	}

	public void Show(int honoer, int money, int newmoney, string name, string nextguanjie, string oldxiaoguanjie, string newxiaoguanjie, string guanjieImg, string newguanjieImg)
	{
		NewPost.text = nextguanjie;
		Post.text = name;
		NewHonor.text = honoer.ToString();
		NewPay.text = newmoney.ToString();
		Yuanbao.text = money.ToString();
		// int.Parse throws on a sub-rank string that is not a number.
		int newv = int.Parse(newxiaoguanjie);
		int oldv = int.Parse(oldxiaoguanjie);
		Oldguanjie.GetComponent<UISprite>().spriteName = guanjieImg;
		Oldguanjie.GetComponent<UISprite>().MakePixelPerfect();
		Newguanjie.GetComponent<UISprite>().spriteName = newguanjieImg;
		Newguanjie.GetComponent<UISprite>().MakePixelPerfect();
		// Both sub-ranks non-zero shows both, for example old 2 and new 3 give "1_2" and "1_3"; an
		// old value of 0 hides both; an old value with a new value of 0 shows only the old one.
		if (newv != 0 && oldv != 0)
		{
			Xiaoguanjie.GetComponent<UISprite>().spriteName = "1_" + oldv;
			Xiaoguanjie.GetComponent<UISprite>().MakePixelPerfect();
			Newxiaoguanjian.GetComponent<UISprite>().spriteName = "1_" + newv;
			Newxiaoguanjian.GetComponent<UISprite>().MakePixelPerfect();
		}
		else if (oldv == 0)
		{
			Xiaoguanjie.SetActive(false);
			Newxiaoguanjian.SetActive(false);
		}
		else if (oldv != 0 && newv == 0)
		{
			Xiaoguanjie.GetComponent<UISprite>().spriteName = "1_" + oldv;
			Xiaoguanjie.GetComponent<UISprite>().MakePixelPerfect();
			Newxiaoguanjian.SetActive(false);
		}
		// Rank images "101", "201" and "301" raise the old sub-rank to y 23.78778; all others use
		// y 0.7076378.
		if (guanjieImg == "101" || guanjieImg == "201" || guanjieImg == "301")
			Xiaoguanjie.transform.localPosition = new Vector3(-161f, 23.78778f, 0);
		else
			Xiaoguanjie.transform.localPosition = new Vector3(-161f, 0.7076378f, 0);
		// The same placement rule applies to the new sub-rank, keyed on the new rank image.
		if (newguanjieImg == "101" || newguanjieImg == "201"|newguanjieImg == "301")
			Newxiaoguanjian.transform.localPosition =
				new Vector3(160.0308f, 23.78778f, 0);
		else
			Newxiaoguanjian.transform.localPosition =
				new Vector3(160.0308f, 0.7076378f, 0);
		

	}

	protected override void OnClose()
	{
			// Returns to the town level through GameManager.LoadLevel with both flags false.
			GameManager.LoadLevel(GameManager.TownTag, false, false);
	}
}
