using UnityEngine;

//签到的一天
public class DailyDay : MonoBehaviour
{
    public UISprite SpIcon;
    public UISprite SpFrame;
    public UILabel LbCount;
    public GameObject Mask;//已签到

    /// <summary>
    /// 显示这一天的签到奖励(type 0金币 1元宝 2粮草 3物品)
    /// </summary>
    public void ShowData(SignAwardInfo reward)
    {
        if (reward.type == "3")
        {
            var itemdata = ConfigManager.GetConfig<PropConfigItem>(reward.item_id);
            SpIcon.spriteName = PropGridHelp.GetIconName(itemdata);
            if (itemdata.ID.Substring(0, 5) == "42000")
                SpFrame.spriteName = "framepis";
            else
                SpFrame.spriteName = "frame" + itemdata.Grade;
        }
        else
        {
            EmResPropType type = EmResPropType.None;
            switch (reward.type)
            {
                case "0":
                    type = EmResPropType.Gold;
                    break;
                case "1":
                    type = EmResPropType.Ingot;
                    break;
                case "2":
                    type = EmResPropType.Food;
                    break;
            }
            GameData.ResPropData data = GameData.ResPropData.GenResProp(type, System.Convert.ToInt32(reward.num));
            if (data != null)
            {
                SpIcon.spriteName = data.Icon;
            }
            SpFrame.spriteName = "frame1";
        }
        LbCount.text = reward.num;
        Mask.SetActive(false);
    }

    /// <summary>
    /// 已签到
    /// </summary>
    public void ShowMask()
    {
        Mask.SetActive(true);
    }
}
