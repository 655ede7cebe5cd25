/*
 * Fills one reward slot: the name label, the icon sprite, a frame sprite named "frame" plus the
 * quality, and the count text.
 */
using UnityEngine;

public class BcPriceUI : MonoBehaviour
{
    public UISprite Img;
    public UISprite FrameImg;
    public UILabel Count;
    public UILabel Name;

    public void SetData(string wname,string name,string fname,string count)
    {
        Name.text = wname;
        Img.spriteName = name;
        FrameImg.spriteName = "frame" + fname;
        Count.text = count;
    }
}
