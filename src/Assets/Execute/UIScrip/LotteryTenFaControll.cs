/*
 * Shows one slot of a ten-draw lottery result. Show fills the icon, frame and count from a reward.
 * StartMove then flies the slot into its grid place. For hero rewards it chooses between a
 * new-hero display and a piece count, and hands the result to LotteryPanel half a second later.
 * Show must run before StartMove, which reads the reward and server hero list that Show stores.
 */
using UnityEngine;
using SerData;
using GameData;
using System.Collections.Generic;

public class LotteryTenFaControll : MonoBehaviour
{
    public LotteryPanel Lp;

    public UILabel Lab_count;

    public UISprite Spr_icon;

    public UISprite Spr_frame;

    private Reward m_reward;

    private List<SerRedHeroData> m_srhd;

    private SerRedHeroData Srhd = null;

    private bool m_newHeroPiece = false;

    public void Show(Reward reward,List<SerRedHeroData>srhd)
    {
        // Reset so values from an earlier reward do not carry over.
        m_newHeroPiece = false;
        Srhd = null;
        m_reward = reward;
        m_srhd = srhd;
        Lab_count.text = reward.count.ToString();
        PropConfigItem config = ConfigManager.GetConfig<PropConfigItem>((int)reward.item_id);
        // These three ids share one icon sprite.
        if (reward.item_id == 5500060 || reward.item_id == 5500061 || reward.item_id == 5500062)
        {
            Spr_icon.spriteName = "5500060";
        }
        else
        {
            Spr_icon.spriteName = config.Icon;
        }
        // Ids whose decimal text starts with "42000" get the piece frame; others use the config's
        // grade frame.
        if(reward.item_id.ToString().Substring(0,5)=="42000")
        {
            Spr_frame.spriteName = "framepis";
        }
        else
        {
            Spr_frame.spriteName = "frame" + config.Grade.ToString();            
        }

    }

    public void StartMove()
    {
        Huandong();
        if(m_reward.is_general==1)
        {
            if (m_srhd != null)
            {
                // The loop does not break, so the last entry with a matching general_id wins.
                foreach(SerRedHeroData item in m_srhd)
                {
                    if(item.general_id==m_reward.item_id)
                    {
                        Srhd = item;
                    }
                }
            }
            RedHeroData herodata = PlayerData.GetRedHero(m_reward.item_id);
            // With no red hero of this id in PlayerData, the frame uses the server quality and the
            // count is blanked; otherwise the reward is shown as pieces.
            if (herodata == null)
            {
                if (Srhd != null)
                {
                    Spr_frame.spriteName = "frame" + Srhd.quality.ToString();
                }
                Lab_count.text = string.Empty;
            }
            else
            {
                Spr_frame.spriteName = "framepis";
                m_newHeroPiece = true;
                ModelConfigItem newhero = ConfigManager.GetConfig<ModelConfigItem>(m_reward.item_id);
                Lab_count.text = GetHeroToPieces(newhero.Star);
            }
            Invoke("ShowTenHero", 0.5f);
        }
    }

    /// <summary>
    /// Maps a star count to a piece count, e.g. 3 stars gives "12"; any star count outside 1 to 5
    /// shows "???".
    /// </summary>
    private string GetHeroToPieces(int starNum)
    {
        switch(starNum)
        {
            case 1:
                return "5";
            case 2:
                return "8";
            case 3:
                return "12";
            case 4:
                return "20";
            case 5:
                return "35";
            default:
                return "???";
        }
    }

    private void ShowTenHero()
    {
        Lp.ShowTenFaHero(m_reward.item_id,Srhd,m_newHeroPiece);
    }

    private void Huandong()
    {
        // The game object's name must parse as an int and serves as the slot index. Slot 7 is
        // column 7 % 5 = 2 and row 7 / 5 = 1, so it springs to x = -196 + 2 * 98 = 0 and y = 100 -
        // 1 * 100 = 0.
        int num = int.Parse(name);
        transform.localPosition = new Vector3(0f, 210f);
        TweenRotation.Begin(this.gameObject, 0.2f, new Vector3(0f, 0f, 720f), Tweener.Method.Linear);
        TweenScale.Begin(this.gameObject, 0.15f, Vector3.one);
        float x = -196 + (num % 5) * 98;
        float y = 100 - (num / 5) * 100;
        SpringPosition.Begin(base.gameObject, new Vector3(x, y, 0f), 10f);
    }

    private void OnDisable()
    {
        // Returning to the start point at zero scale makes the next StartMove grow and fly the
        // slot in from the same spot.
        transform.localPosition = new Vector3(0f, 210f);
        transform.localScale = Vector3.zero;
    }

}
