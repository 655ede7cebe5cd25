// Stand-in for UISlider (NGUI 2.x): keeps its value between 0 and 1; nothing is drawn.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [SerializeField] float rawValue = 1f;

    public float sliderValue
    {
        get { return rawValue; }
        set { rawValue = Math.Min(1f, Math.Max(0f, value)); }
    }
}
