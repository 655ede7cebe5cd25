/*
 * Handles bag item buttons. DealProp caches the prop and calls OnDealProp, which by default passes
 * the prop to CallBack. NetViewBtn subclasses replace this with a server request whose reply goes
 * to Action.
 */
using System;

public class ViewBtn
{
    protected GameData.IProp Cache;

    public Action<GameData.IProp> CallBack { get; set; }

    public virtual string BtnName { get; set; }

    public void DealProp(GameData.IProp prop, int count = 1)
    {
        Cache = prop;
        OnDealProp(prop, count);
    }

    protected virtual void OnDealProp(GameData.IProp prop, int count = 1)
    {
        CallBack(prop);
    }
}

public abstract class NetViewBtn<T> : ViewBtn where T : GameResponseBase
{
    protected Action<T> Action;

    protected NetViewBtn(Action<T> action)
    {
        Action = action;
    }

    protected override void OnDealProp(GameData.IProp prop, int count = 1)
    {
    }
}
