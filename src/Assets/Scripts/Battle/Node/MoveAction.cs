using UnityEngine;

/// <summary>
/// 移动：向对方前进，右边的单位越过战场左边界即为逃走
/// </summary>
[AddComponentMenu("SGZ/Battle/Action/MoveAction")]
public class MoveAction : BattleNodeAction
{
    public override void OnActive()
    {
        StartCoroutine(Node.PlayAni(EmAnimation.Run11, 0));
    }

    internal void Update()
    {
        if (Node == null || Node.Hp <= 0)
        {
            return;
        }
        Node.transform.position += new Vector3(MoveDir * Node.MoveSpeed * Time.deltaTime, 0, 0);
        if (!Node.IsLeft && !Node.InBattleGround)
        {
            ((BattleField)Node.Battle).EnemyRunAway(Node);
        }
    }
}
