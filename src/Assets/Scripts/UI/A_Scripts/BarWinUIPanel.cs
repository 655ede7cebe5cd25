/*
 * Result popup showing a hero image from Resources, its name and its star count, with a star
 * effect turned on half a second after start. Closing destroys the popup, hides the background
 * mask and sends a message to each of up to two objects passed into SetImg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarWinUIPanel : SUIMaskPanel
{

    public GameObject EffectStar;

    public GameObject HeroObj;
    public UITexture HeroImg;
    public UILabel Name;
    public GameObject[] Stars;
	public GameObject SendObj;
	GameObject m_sendObj;
    protected override void OnStart()
    {
        StartCoroutine(OnStarPlay());
    }

    private IEnumerator OnStarPlay()
    {
        yield return new WaitForSeconds(0.5f);
        EffectStar.SetActive(true);
    }


    public void SetImg(string id,GameObject obj=null , int heroId = 0 ,GameObject sendobj=null)
    {
        // Loads the image from Resources under HeroImage by id; a missing asset gives a null
        // texture.
        Texture temp2d = Resources.Load("HeroImage/" + id) as Texture;
        HeroImg.mainTexture = temp2d;
		SendObj = sendobj;
		m_sendObj = obj;
        // With a heroId of 0 there is no config lookup, and the name and stars keep their prefab
        // state.
        if (heroId != 0)
        {
            ModelConfigItem hero = ConfigManager.GetConfig<ModelConfigItem>(heroId);
            Name.text = hero.Name;
            int star = hero.Star;
            // Turns on the first star-count entries of Stars, so star 3 enables Stars[0] to
            // Stars[2]; values outside 1–5 enable none.
            if (star == 1)
            {
                Stars[0].SetActive(true);
            }
            else if (star == 2)
            {
                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
            }
            else if (star == 3)
            {
                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
                Stars[2].SetActive(true);
            }
            else if (star == 4)
            {
                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
                Stars[2].SetActive(true);
                Stars[3].SetActive(true);
            }
            else if (star == 5)
            {
                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
                Stars[2].SetActive(true);
                Stars[3].SetActive(true);
                Stars[4].SetActive(true);
            }
        }
    }


    internal void OnCloseBtnClick()
    {
		GameObject.Destroy(this.gameObject);
        UIManager.HideBgMask();	
		// m_sendObj, set from obj, gets OnShowTip, and SendObj, set from sendobj, gets
		// ActiveAvatar, each only if it was passed.
		if( m_sendObj )m_sendObj.SendMessage("OnShowTip");
		if( SendObj )SendObj.SendMessage("ActiveAvatar");
    }
}
