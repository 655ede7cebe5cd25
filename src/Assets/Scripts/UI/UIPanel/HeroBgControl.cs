/*
 * Styles a hero background from an integer quality. Each of the three helpers maps the quality
 * onto thresholds to set a number label, a background tint and a tip sprite. Quality 7, for
 * example, gives a pink tint, tip "1115" and label "+1".
 */
using UnityEngine;

public class HeroBgControl : MonoBehaviour {

    public UILabel Lab_num;
    public UISprite Spr_bg;
    public UISprite Spr_tip;


    public void Show(int heroQuilaty)
    {
        Lab_num.text = GetNumStr(heroQuilaty);
        Spr_bg.color = GetPinjieColor(heroQuilaty);
        Spr_tip.spriteName =  GetTipName(heroQuilaty);
    }
    /// <summary>
    /// The bands are below 2, 2, 3, 4–5, 6–8, and 9 or above; zero and negative values fall into
    /// the first band.
    /// </summary>
    Color GetPinjieColor(int lv)
    {
        if (lv < 2)
            return new Color(0.99f, 0.97f, 0.88f);
        else if (lv < 3)
            return new Color(1f, 0.87f, 0.22f);
        else if (lv < 4)
            return new Color(0.705f, 0.99f, 0.34f);
        else if (lv < 6)
            return new Color(0.36f, 0.815f, 1f);
        else if (lv < 9)
            return new Color(1f, 0.4f, 0.83f);
        else return new Color(1f, 0.52f, 0f);
    }

    /// <summary>
    /// Uses the same bands as GetPinjieColor, so the tint and the tip sprite always change
    /// together.
    /// </summary>
    string GetTipName(int lv)
    {
        if (lv < 2)
            return "1111";
        else if (lv < 3)
            return "1112";
        else if (lv < 4)
            return "1113";
        else if (lv < 6)
            return "1114";
        else if (lv < 9)
            return "1115";
        else return "1116";
    }

    /// <summary>
    /// Only 5 and 7 give "+1", 8 gives "+2", 10 gives "+1", 11 gives "+2", and 12 or above gives
    /// "+3"; every other value below 12 gives an empty label.
    /// </summary>
    string GetNumStr(int lv)
    {
        if (lv < 2)
            return string.Empty;
        else if (lv < 3)
            return string.Empty;
        else if (lv < 4)
            return string.Empty;
        else if (lv < 5)
            return string.Empty;
        else if (lv < 6)
            return "+1";
        else if (lv < 7)
            return string.Empty;
        else if (lv < 8)
            return "+1";
        else if (lv < 9)
            return "+2";
        else if (lv < 10)
            return string.Empty;
        else if (lv < 11)
            return "+1";
        else if (lv < 12)
            return "+2";
        else return "+3";
    }
}
