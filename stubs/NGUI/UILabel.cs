// Stand-in for UILabel (NGUI 2.x, with the game's outline additions): keeps its text, colour and outline settings.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public bool EftOutline;
    public Color OutLineColor = Color.black;
    public float OutLineSize = 1f;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // Printed size in font units: the longest line in characters by the number of lines (one character = one unit).
    public override Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(mText))
            {
                return Vector2.one;
            }
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest, lines.Length);
        }
    }
}
