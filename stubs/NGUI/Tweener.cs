// Stand-in for Tweener (NGUI's old name of UITweener): base of the Tween* components. A tween brings its target to
// the end value at once (nothing is drawn, so the in-between frames are not played) and is then finished (disabled).
using UnityEngine;

public abstract class Tweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOutBack,
    }

    public Method method = Method.Linear;
    public float duration = 1f;

    protected static T Begin<T>(GameObject go, float duration) where T : Tweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        return comp;
    }

    protected void Finish()
    {
        OnFinish();
        enabled = false;
    }

    protected abstract void OnFinish();
}
