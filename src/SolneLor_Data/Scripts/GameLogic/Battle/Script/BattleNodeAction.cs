using UnityEngine;

/// <summary>
/// 战场节点的动作（AI 状态）：挂在节点的 AI 物体上，由 BattleNodeAI 切换，当前状态之外的动作不启用
/// </summary>
public abstract class BattleNodeAction : MonoBehaviour
{
    /// <summary>
    /// 所属节点
    /// </summary>
    protected BattleNode Node { get; private set; }

    /// <summary>
    /// 移动方向
    /// </summary>
    protected int MoveDir
    {
        get { return Node.IsLeft ? 1 : -1; }
    }

    /// <summary>
    /// 动作正在进行，进行中 AI 不做新的决定
    /// </summary>
    public virtual bool IsPlaying
    {
        get { return false; }
    }

    /// <summary>
    /// 绑定节点
    /// </summary>
    /// <param name="node"></param>
    public void Init(BattleNode node)
    {
        Node = node;
    }

    /// <summary>
    /// 成为当前状态
    /// </summary>
    public virtual void OnActive()
    {
    }

    /// <summary>
    /// 不再是当前状态
    /// </summary>
    public virtual void OnDective()
    {
    }
}
