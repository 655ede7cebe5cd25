// Stand-in for TweenPosition (NGUI 2.x): moves its object's localPosition to `to`.
using UnityEngine;

public class TweenPosition : Tweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.Finish();
        return comp;
    }

    protected override void OnFinish()
    {
        transform.localPosition = to;
    }
}
