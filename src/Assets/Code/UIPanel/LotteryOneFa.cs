/*
 * Shows the result of a single draw and updates player data from it. Show spawns an effect under
 * this object, records returned props in the bag, and fills the icon, frame and description line.
 * It then walks the rewards: a hero reward opens LotteryPanel's hero panel and hides this one,
 * which triggers OnDisable to destroy the effect. With isMingjiang it also keeps the persisted
 * LotterySpecialRatio counter and shows the 280 price; otherwise it shows the 10000 gold price.
 */
using UnityEngine;

public class LotteryOneFa : MonoBehaviour 
{
    public GameObject M_texiao;

    /// <summary>
    /// The spawned effect clone, kept so OnDisable can destroy it.
    /// </summary>
    private GameObject M_texiao2;

    public LotteryPanel Lp;

    public UILabel Lab_Des;

    public UILabel Lab_count;

    public UISprite Spr_icon;

    public UISprite Spr_frame;

    public UISprite[] Spr_gold_gold2;

    public UILabel Lab_jiage;

    public void Show(LotteryRes lRes,bool isMingjiang = false)
    {
        GameObject go = (GameObject)Instantiate(M_texiao);
        // Parented to this panel and placed at a fixed local offset.
        go.transform.parent = this.transform;
        go.SetActive(true);
        M_texiao2 = go.gameObject;
        go.transform.localPosition = new Vector3(-12f, -35f, 0f);

        string countStr = string.Empty;
        if (lRes.items != null)
        {
            string itemname = string.Empty;
            // With several items, the icon, frame and name end up from the last one, and the count
            // label from the last entry of itemCounts.
            foreach (SerData.SerBagPropData data in lRes.items)
            {
                GameData.BagPropData bag = PlayerData.GetPropByIndex(data.b_index);
                if (bag != null)
                {
                    PlayerData.PropCountChangeTo(bag, data.item_count);
                }
                else
                {
                    PlayerData.AddProp(data);
                }
                PropConfigItem data1 = ConfigManager.GetConfig<PropConfigItem>(data.item_id);
                itemname = data1.Name;
                // These three IDs share the icon "5500060".
                if (data.item_id == "5500060" || data.item_id == "5500061" || data.item_id == "5500062")
                {
                    Spr_icon.spriteName = "5500060";
                }
                else
                {
                    Spr_icon.spriteName = data1.Icon;
                }
                // IDs starting with "42000" use the "framepis" frame, others "frame" plus grade;
                // Substring(0, 5) needs an ID of at least five characters.
                if (data1.ID.Substring(0, 5) == "42000")
                {
                    Spr_frame.spriteName = "framepis";
                }
                else
                {
                    Spr_frame.spriteName = "frame" + data1.Grade;
                }
            }
            foreach (int count in lRes.itemCounts)
            {
                Lab_count.text = count.ToString();
                countStr = count.ToString();
            }
            Lab_Des.text = "获得" + itemname + "*" + countStr;
        }

        

        if (isMingjiang)
        {
            foreach (Reward reward in lRes.rewards)
            {
                if (reward.is_general == 1)
                {
                    SerData.SerRedHeroData srhd = null;
                    if (lRes.generals != null)
                    {
                        // If several generals match the reward, the last match is used.
                        foreach (SerData.SerRedHeroData item in lRes.generals)
                        {
                            if (item.general_id == reward.item_id)
                            {
                                srhd = item;
                            }
                        }
                    }

                    // With server hero data, the hero panel gets it and newHeroPiece is false.
                    // Without it, the hero panel shows its tip and receives a null srhd.
                    if (srhd != null)
                    {
                        Lp.ShowGetHeroPanel(reward.item_id, srhd, false);
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        Spr_frame.spriteName = "framepis";
                        Lp.ShowGetHeroPanel(reward.item_id, srhd, true);
                        this.gameObject.SetActive(false);
                    }
                    // A hero reward resets the counter to 0. Each non-hero reward raises it by
                    // one, starting at 1 when no key exists yet. LotteryPanel shows the counter as
                    // 5% per step.
                    LocalStoreData.SLottery.SetInt("LotterySpecialRatio", 0);
                    Lp.SetSpecialRatio(0);
                }
                else
                {
                    if (!LocalStoreData.SLottery.HasKey("LotterySpecialRatio"))
                    {
                        LocalStoreData.SLottery.SetInt("LotterySpecialRatio", 1);
                        Lp.SetSpecialRatio(1);
                    }
                    else
                    {
                        LocalStoreData.SLottery.SetInt("LotterySpecialRatio",LocalStoreData.SLottery.GetInt("LotterySpecialRatio") + 1);
                        Lp.SetSpecialRatio(LocalStoreData.SLottery.GetInt("LotterySpecialRatio"));
                    }
                }
            }

            // The next-draw price shows with the second currency sprite and 280.
            Spr_gold_gold2[0].enabled = false;
            Spr_gold_gold2[1].enabled = true;
            Lab_jiage.text = "280";
        }
        else
        {
            foreach (Reward reward in lRes.rewards)
            {
                if (reward.is_general == 1)
                {
                    SerData.SerRedHeroData srhd = null;
                    if (lRes.generals != null)
                    {
                        foreach (SerData.SerRedHeroData item in lRes.generals)
                        {
                            if (item.general_id == reward.item_id)
                            {
                                srhd = item;
                            }
                        }
                    }

                    if (srhd != null)
                    {
                        Lp.ShowGetHeroPanel(reward.item_id, srhd, false);
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        Spr_frame.spriteName = "framepis";
                        Lp.ShowGetHeroPanel(reward.item_id, null, true);
                        this.gameObject.SetActive(false);
                    }
                }
            }

            // The gold sprite and 10000 price show for the non-isMingjiang draw; no ratio counter
            // is kept in this branch.
            Spr_gold_gold2[0].enabled = true;
            Spr_gold_gold2[1].enabled = false;
            Lab_jiage.text = "10000";
        }
        
    }

    void OnDisable()
    {
        // Destroys the clone made in Show; each Show makes a new one, so one clone lives per
        // display.
        if (M_texiao2 != null)
            Destroy(M_texiao2.gameObject);
    }
}
