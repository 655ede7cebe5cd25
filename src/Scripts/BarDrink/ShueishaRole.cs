/*
 * Drives a single recruit tile. It shows the hero's name, portrait and selection mask, lights one
 * star, and marks the hero as available, or as locked with a greyed portrait when the player's
 * Honor is below the hero's rank level.
 */
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;
public class ShueishaRole : MonoBehaviour
{
    public UILabel roleName;
    public int selectIndex;
    public UISprite spImg;
    public GameObject maskImg;
    public List<GameObject> stars;
    public GameObject canGet;
    public GameObject cantGet;
    public void SetShueishaUI(string name, string imgName)
    {
        roleName.text = name;
        spImg.spriteName = imgName;
    }
    public void SetMaskImgShow(bool isShow)
    {
        maskImg.SetActive(isShow);
    }
    public void CheckRoleData(ShueishaConfigItem data)
    {
        // A negative selectIndex skips the check. canGet and cantGet are only ever switched on
        // here, so both are expected to be inactive on a fresh tile.
        if (selectIndex < 0)
        {
            return;
        }
        ModelConfigItem item = ConfigManager.GetConfig<ModelConfigItem>(data.ID);
        SetStar(item.Star);
        bool isCheck = true;
        RankConfigItem rankConfigItem = ConfigManager.GetConfig<RankConfigItem>(data.CheckPoint);
        if (PlayerData.Honor < rankConfigItem.level)
        {
            isCheck = false;
        }
        if (isCheck)
        {
            canGet.SetActive(true);
            spImg.color = new Color(1f, 1f, 1f);
        }
        else
        {
            cantGet.SetActive(true);
            spImg.color = new Color(0.47f, 0.47f, 0.47f);
        }
    }
    private void SetStar(int num)
    {
        // Lights only the single star at index num - 1; for example, 3 turns on stars[2]. Values
        // outside 1 to 5 change nothing.
        switch (num)
        {
            case 1:
                stars[0].SetActive(true);
                break;
            case 2:
                stars[1].SetActive(true);
                break;
            case 3:
                stars[2].SetActive(true);
                break;
            case 4:
                stars[3].SetActive(true);
                break;
            case 5:
                stars[4].SetActive(true);
                break;
            default:
                break;
        }
    }
}
