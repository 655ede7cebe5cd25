// Stand-in for UIPanel (NGUI 2.x): keeps its alpha; nothing is drawn or clipped.
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Math.Min(1f, Math.Max(0f, value)); }
    }
}
