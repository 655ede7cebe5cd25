using System.Collections;
using UnityEngine;

/// <summary>
/// 死亡：播放死亡动作后从战场删除节点，之后不再切换状态
/// </summary>
[AddComponentMenu("SGZ/Battle/Action/DeathAction")]
public class DeathAction : BattleNodeAction
{
    private bool m_dead;

    public override bool IsPlaying
    {
        get { return true; }
    }

    public override void OnActive()
    {
        if (m_dead)
        {
            return;
        }
        m_dead = true;
        StartCoroutine(WaitDead());
    }

    private IEnumerator WaitDead()
    {
        yield return StartCoroutine(Node.PlayAni("die11", 0));
        //已离场（逃走）的节点不再删除
        if (Node.Battle.Nodes.Contains(Node))
        {
            Node.Battle.DelNode(Node);
        }
    }
}
