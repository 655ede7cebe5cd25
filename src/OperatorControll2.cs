/*
 * Fills one activity reward row for a daily energy-use goal (type 1) or a stage-clear goal (type
 * 2). It sets progress text, one of three state objects, and a single reward icon. Progress comes
 * from mission_done and claims from mission_info in the shared progress object. The keys match
 * those OnGetBussinessRewardRes in EventsOperators writes. OnClickEquip shows a tooltip for item
 * icons.
 */
using UnityEngine;
using GameData;
public class OperatorControll2 : MonoBehaviour 
{
    public UIForwardEvents M_ufe;
    public UISprite Spr_icon;
    public UISprite Spr_frame;
    public UILabel Lab_count;
    public UILabel[] Labs;
    public GameObject[] M_State;
    public BussinessInfoConfig M_bs_config;

    /// <summary>
    /// target_id as a string, kept so the stage label can be built.
    /// </summary>
    public string Tar_id;

    /// <summary>
    /// The state objects are M_State[1] for a recorded claim, M_State[0] for a goal reached but
    /// unclaimed, and M_State[2] for a goal not reached. Only one is activated, so a fresh row is
    /// expected.
    /// </summary>
    public void Show(BussinessInfoConfig bs_config, BussinessReward bs_reward, BussinessInfoRes bs_infos)
    {
        M_bs_config = bs_config;
        // Energy-use goal: the claim key is the row's GameObject name. Progress is the value under
        // key "-1" in mission_done, compared as an integer with done_value.
        if (bs_config.type == 1)
        {
            Labs[0].text = "每日消耗体力";


            // When mission_info exists but has no claim, the same progress checks run as in the
            // branch with no mission_info.
            if (bs_infos.mission_info != null)
            {
                if (bs_infos.mission_info.ContainsKey(name))
                {
                    M_State[1].SetActive(true);
                    Labs[1].text = bs_config.done_value + "/" + bs_config.done_value + "(已完成)";
                }
                else if(bs_infos.mission_done!=null)
                {
                    // A missing "-1" entry counts as zero progress.
                    if (bs_infos.mission_done.ContainsKey("-1"))
                    {
                        // A full goal shows done_value over itself. For example, progress 130
                        // against a goal of 100 is shown as "100/100" rather than "130/100".
                        if (int.Parse(bs_infos.mission_done["-1"]) >= bs_config.done_value)
                        {
                            M_State[0].SetActive(true);
                            Labs[1].text = bs_config.done_value + "/" + bs_config.done_value + "(已完成)";
                        }
                        else
                        {
                            M_State[2].SetActive(true);
                            Labs[1].text = bs_infos.mission_done["-1"] + "/" + bs_config.done_value;
                        }
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                        Labs[1].text = "0" + "/" + bs_config.done_value;
                    }
                }
                else
                {
                    M_State[2].SetActive(true);
                    Labs[1].text = "0" +"/" + bs_config.done_value;
                }
            }
            else if(bs_infos.mission_done!=null)
            {
                // Same progress rules as above, used when there is no claim record at all.
                if (bs_infos.mission_done.ContainsKey("-1"))
                {
                    if (int.Parse(bs_infos.mission_done["-1"]) >= bs_config.done_value)
                    {
                        M_State[0].SetActive(true);
                        Labs[1].text = bs_config.done_value + "/" + bs_config.done_value + "(已完成)";
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                        Labs[1].text = bs_infos.mission_done["-1"] + "/" + bs_config.done_value;
                    }

                }
                else
                {
                    M_State[2].SetActive(true);
                    Labs[1].text = "0" + "/" + bs_config.done_value;
                }
            }
            else
            {
                M_State[2].SetActive(true);
                Labs[1].text = "0" + "/" + bs_config.done_value;
            }
            
        }
        else if (bs_config.type == 2)
        {
            // Stage-clear goal: progress is looked up under target_id and the claim under
            // bussiness_id.
            Tar_id = bs_config.target_id.ToString();
            //条件ID
            int tar_id = bs_config.target_id;
            MapHardConfigItem mh_cfg = ConfigManager.GetConfig<MapHardConfigItem>(tar_id);
            
            // The label is built from digits of the target id. Characters 1 and 2 form the first
            // number and the last character the second. For example, "10312" gives "03" and "2",
            // which become "3-2" after the leading zero is dropped. The id needs at least three
            // digits.
            string hh1 = Tar_id.Substring(1, 2);
            string hh2 = Tar_id.Substring(Tar_id.Length - 1, 1);

            // Only a single leading zero is dropped, so "10" stays "10".
            if (hh1.Substring(0, 1) == "0")
            {
                
                hh1 = hh1.Substring(1, 1);
            }
                

            // The configured stage name from MapHardConfigItem is appended after the number. The
            // config must exist for this target.
            string Tar_id2 = hh1 + "-" + hh2;
            Labs[0].text = "通关" + Tar_id2 + mh_cfg.Name; 

            //当前状态
            if (bs_infos.mission_info != null)
            {
                // A recorded claim shows the cleared text and the claimed state.
                if (bs_infos.mission_info.ContainsKey(bs_config.bussiness_id.ToString()))
                {
                    Labs[1].text = "已通关";
                    M_State[1].SetActive(true);
                }
                else if(bs_infos.mission_done!=null)
                {
                    // The stored count is compared with done_value. A full count shows done_value
                    // over itself.
                    if (bs_infos.mission_done.ContainsKey(bs_config.target_id.ToString()))
                    {
                        int num = int.Parse(bs_infos.mission_done[bs_config.target_id.ToString()]);
                        if (num >= bs_config.done_value)
                        {
                            M_State[0].SetActive(true);
                            Labs[1].text = bs_config.done_value + "/" + bs_config.done_value;
                        }
                        else
                        {
                            M_State[2].SetActive(true);
                            Labs[1].text = num + "/" + bs_config.done_value;
                        }
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                        Labs[1].text = "0" + "/" + bs_config.done_value;
                    }
                }
                else
                {
                    M_State[2].SetActive(true);
                    Labs[1].text = "0" + "/" + bs_config.done_value;
                }
            }
            else if(bs_infos.mission_done!=null)
            {
                // Same progress rules as above, used when there is no claim record.
                if (bs_infos.mission_done.ContainsKey(bs_config.target_id.ToString()))
                {
                    int num = int.Parse(bs_infos.mission_done[bs_config.target_id.ToString()]);
                    if (num >= bs_config.done_value)
                    {
                        M_State[0].SetActive(true);
                        Labs[1].text = bs_config.done_value + "/" + bs_config.done_value;
                    }
                    else
                    {
                        M_State[2].SetActive(true);
                        Labs[1].text = num + "/" + bs_config.done_value;
                    }
                }
                else
                {
                    M_State[2].SetActive(true);
                    Labs[1].text = "0" + "/" + bs_config.done_value;
                }
            }
            else
            {
                M_State[2].SetActive(true);
                Labs[1].text = "0" + "/" + bs_config.done_value;
            }
           
          
        }

        // Only one reward is shown: the first non-zero amount of gold, wine and gold2 in that
        // order, or the first item when all are zero. Currency rewards show an empty count label
        // and the basic frame.
        if (bs_reward.gold > 0)
        {
            Labs[2].text = "奖励" + bs_reward.gold + "金币";
            Spr_icon.spriteName = "5500003";
            Spr_frame.spriteName = "frame1";
            Lab_count.text = string.Empty;
        }
        else if (bs_reward.wine > 0)
        {
            Labs[2].text = "奖励" + bs_reward.wine + "酒";
            Spr_icon.spriteName = "5500002";
            Spr_frame.spriteName = "frame1";
            Lab_count.text = string.Empty;
        }
        else if (bs_reward.gold2 > 0)
        {
            Labs[2].text = "奖励" + bs_reward.gold2 + "元宝";
            Spr_icon.spriteName = "5500001";
            Spr_frame.spriteName = "frame1";
            Lab_count.text = string.Empty;

        }
        else if (bs_reward.item_ids != null)
        {
            // Only the first item and count are displayed. The frame uses the item's grade, so
            // grade 3 gives "frame3". Without a config the text label is left unchanged.
            Spr_icon.spriteName = bs_reward.item_ids[0];
            Lab_count.text = bs_reward.counts[0];
            PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(bs_reward.item_ids[0]);
            if (cfg != null)
            {
                Spr_frame.spriteName = "frame" + cfg.Grade;
                Labs[2].text = "奖励" + cfg.Name + "*" + bs_reward.counts[0];
            }
            else
                Spr_frame.spriteName = "frame1";
        }
    }

    //道具的显示界面
    public void OnClickEquip(GameObject sender)
    {
        
        string spr = ObjectHelp.GetChildComponent<UISprite>(sender.transform, "spicon").spriteName;
        
        if (spr == "5500003" || spr == "5500002" || spr == "5500001")
        {
            
            return;
        }
        else
        {
            PropConfigItem cfg = ConfigManager.GetConfig<PropConfigItem>(spr);
            int count = int.Parse(ObjectHelp.GetChildComponent<UILabel>(sender.transform, "lbcount").text);
            if (cfg != null)
            {
                GameData.ModelPropData data = new GameData.ModelPropData(spr, count, cfg.Grade);
                GameUIManager gUIm = AppRoot.GetInstance<GameUIManager>();
                gUIm.ShowPropTip(data);
            }
        }

    }
}
