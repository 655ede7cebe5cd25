// Stand-in for UIWidget (NGUI 2.x): base of the widgets. Keeps colour, alpha and depth; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Size of the widget in its own units, before the transform's scale (as NGUI 2.x measures widgets).
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    // NGUI scales the widget to its pixel size; without art there is no pixel size, so the scale stays.
    public virtual void MakePixelPerfect()
    {
    }
}
