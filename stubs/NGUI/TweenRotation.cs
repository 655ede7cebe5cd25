// Stand-in for TweenRotation (NGUI, in the game's form taking Euler angles and a method): turns its object's
// localEulerAngles to `to`.
using UnityEngine;

public class TweenRotation : Tweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenRotation Begin(GameObject go, float duration, Vector3 angles, Method method)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.method = method;
        comp.from = go.transform.localEulerAngles;
        comp.to = angles;
        comp.Finish();
        return comp;
    }

    protected override void OnFinish()
    {
        transform.localEulerAngles = to;
    }
}
