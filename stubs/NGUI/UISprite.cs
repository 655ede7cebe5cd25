// Stand-in for UISprite (NGUI 2.x, with the game's Greyed switch): keeps the sprite name, fill amount and grey state.
using System;
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mGreyed = false;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Math.Min(1f, Math.Max(0f, value)); }
    }

    public bool Greyed
    {
        get { return mGreyed; }
        set { mGreyed = value; }
    }
}
