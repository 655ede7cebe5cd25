/*
 * Shows the hero won from a draw: portrait loaded from Resources, name, a star row and an optional
 * tip. When server hero data is given and the player lacks that hero, it also adds the hero to the
 * player's data. Each time the object is enabled, its collider stays on for the first 0.7 seconds.
 */
using UnityEngine;

public class LotteryBarwin : MonoBehaviour 
{
    public UILabel Lab_tip;

    public BoxCollider M_box;

    public UITexture M_texture;

    public UILabel Name;

    public GameObject[] Stars;
    public void Show(int heroId, SerData.SerRedHeroData Srhd, bool NewHeroPiece)
    {
        Lab_tip.enabled = NewHeroPiece;
        ModelConfigItem config = ConfigManager.GetConfig<ModelConfigItem>(heroId);
        M_texture.mainTexture = Resources.Load("HeroImage/" + config.DefaultModel) as Texture;
        Name.text = config.Name;

        int numOfStars = Stars.Length;
        int star = config.Star;

        // Turns on the first config.Star stars; with five stars and Star 3, indices 0 to 2 show
        // and 3 to 4 hide.
        for (int i = 0; i < numOfStars; i++)
        {
            if (i < star)
            {
                Stars[i].SetActive(true);
            }
            else
            {
                Stars[i].SetActive(false);
            }
        }

        if(Srhd != null)
        {
            GameData.RedHeroData rhd = PlayerData.GetRedHero(Srhd.general_id);
            if (rhd == null)
            {
                PlayerData.AddHero(new GameData.RedHeroBattleData(Srhd));
            }
        }
    }

    void OnEnable()
    {
        M_box.enabled = true;
        Invoke("CloseBox", 0.7f);
    }

    void OnDisable()
    {
        // Cancels any pending CloseBox and re-enables the collider, so the next enable starts from
        // the same state.
        if (IsInvoking("CloseBox"))
        {
            CancelInvoke("CloseBox");
        }
        M_box.enabled = true;
    }


    void CloseBox()
    {
        M_box.enabled = false;
    }
}
