/*
 * Fills six labels with a hero's growth stats scaled by a star-level multiplier. ShuaxinLab reads
 * the model's growth values and the hero's star level, and GetStarXishu turns the star level into
 * the factor.
 */
using UnityEngine;
using LingKingLib;

public class HeroPartner : MonoBehaviour
{
    public UILabel Lab_atk;

    public UILabel Lab_def;

    public UILabel Lab_crt;

    public UILabel Lab_hit;

    public UILabel Lab_dge;

    public UILabel Lab_hp;

    public void ShuaxinLab(GameData.RedHeroData rhd)
    {
        // Each value is growth times the star factor, shown with one decimal: star 3 gives 2.0, so
        // a GrowAtk of 12.5 shows "25.0".
        var xishu = GetStarXishu((int)rhd.BattleData.StarLevel);
        var gameData = rhd.ModelData;
        Lab_atk.text = (gameData.GrowAtk*xishu).ToString("0.0");
        Lab_def.text = (gameData.GrowDef*xishu).ToString("0.0");
        Lab_crt.text = (gameData.GrowCrt*xishu).ToString("0.0");
        Lab_hit.text = (gameData.GrowHit*xishu).ToString("0.0");
        Lab_dge.text = (gameData.GrowDge*xishu).ToString("0.0");
        Lab_hp.text = (gameData.GrowHp*xishu).ToString("0.0");
    }
    /// <summary>
    /// Stars 1 to 5 map to 1, 1.5, 2, 2.5 and 3; any other value, such as 0 or 6, falls back to 1.
    /// </summary>
    float GetStarXishu(int lv)
    {
        if (lv==1)
        {
            return 1f;
        }
        else if(lv == 2)
        {
            return 1.5f;
        }
        else if(lv == 3)
        {
            return 2f;
        }
        else if(lv == 4)
        {
            return 2.5f;
        }
        else if(lv == 5)
        {
            return 3f;
        }
        else
        {
            return 1f;
        }
        
    }
}
