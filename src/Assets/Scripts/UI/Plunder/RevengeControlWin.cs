/*
 * Fills one revenge row with the opponent's name, level, time and sex icon, using sex plus 4999000
 * as the sprite name. It also keeps the opponent's uid.
 */
using UnityEngine;

public class RevengeControlWin : MonoBehaviour
{
    public UISprite Frame;
    public UISprite IconSex;
    public UILabel Name;
    public UILabel Level;
    public UILabel Time;

    public string Uid
    {
        get;
        private set;
    }
    public void ShowData(LogRevenge hateData)
    {
        Uid = hateData.uid;
        Name.text = hateData.name;
        IconSex.spriteName = (hateData.sex + 4999000).ToString();
        Level.text = hateData.level.ToString();
        Time.text = hateData.time;
    }
    
}
