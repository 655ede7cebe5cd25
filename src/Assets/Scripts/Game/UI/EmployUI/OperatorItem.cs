/*
 * Shows one prop in the operator panel: the count text, an icon named by the prop id, and a frame
 * chosen from the prop's config.
 */
using UnityEngine;

/// <summary>
/// 操作台物品项
/// </summary>
public class OperatorItem : MonoBehaviour
{
	/// <summary>
	/// icon
	/// </summary>
	public UISprite Spr_icon;
	/// <summary>
	/// 外框
	/// </summary>
	public UISprite Spr_frame;
	/// <summary>
	/// 数量
	/// </summary>
	public UILabel Lab_count;

	/// <summary>
	/// 更改物品
	/// </summary>
	public void Show(string propId, string count)
	{

		Lab_count.text = count;

		// These three ids, and any id with no config entry, use the plain frame1.
		if (propId == "5500003")
		{
			Spr_icon.spriteName = propId;
			Spr_frame.spriteName = "frame1";
		}
		else if (propId == "5500002")
		{
			Spr_icon.spriteName = propId;
			Spr_frame.spriteName = "frame1";
		}
		else if (propId == "5500001")
		{
			Spr_icon.spriteName = propId;
			Spr_frame.spriteName = "frame1";
		}
		else
		{
			PropConfigItem configItem = ConfigManager.GetConfig<PropConfigItem>(propId);
			if (configItem == null)
			{
				Spr_icon.spriteName = propId;
				Spr_frame.spriteName = "frame1";
			}
			else
			{
				Spr_icon.spriteName = propId;

				// The ID needs at least five characters; ids starting with 42000 get framepis,
				// others "frame" plus Grade, e.g. Grade 3 gives frame3.
				if (configItem.ID.Substring(0, 5) == "42000")
				{
					Spr_frame.spriteName = "framepis";
				}
				else
				{
					Spr_frame.spriteName = "frame" + configItem.Grade;
				}
			}
		}
	}
}
