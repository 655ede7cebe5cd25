// Stand-in for TweenScale (NGUI 2.x): scales its object's localScale to `to`.
using UnityEngine;

public class TweenScale : Tweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Finish();
        return comp;
    }

    protected override void OnFinish()
    {
        transform.localScale = to;
    }
}
