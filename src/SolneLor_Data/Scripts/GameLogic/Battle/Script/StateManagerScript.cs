using UnityEngine;

/// <summary>
/// 状态管理：同一物体上的状态脚本中只有当前状态启用
/// </summary>
/// <typeparam name="T">状态类型</typeparam>
public abstract class StateManagerScript<T> : MonoBehaviour where T : BattleNodeAction
{
    private T[] m_states = new T[0];

    /// <summary>
    /// 当前状态
    /// </summary>
    protected T CurState { get; private set; }

    /// <summary>
    /// 收集物体上的状态并绑定节点，全部先不启用
    /// </summary>
    /// <param name="node"></param>
    protected void InitStates(BattleNode node)
    {
        m_states = GetComponents<T>();
        foreach (T state in m_states)
        {
            state.Init(node);
            state.enabled = false;
        }
        CurState = null;
    }

    /// <summary>
    /// 切换到 TS 类型的状态，已是当前状态时不变；物体上没有该状态时返回 null
    /// </summary>
    /// <typeparam name="TS"></typeparam>
    /// <returns></returns>
    public TS SetState<TS>() where TS : T
    {
        TS cur = CurState as TS;
        if (cur != null)
        {
            return cur;
        }
        TS next = null;
        foreach (T state in m_states)
        {
            next = state as TS;
            if (next != null)
            {
                break;
            }
        }
        if (next == null)
        {
            return null;
        }
        if (CurState != null)
        {
            CurState.OnDective();
            CurState.enabled = false;
        }
        CurState = next;
        next.enabled = true;
        next.OnActive();
        return next;
    }
}
