using UnityEngine;

/// <summary>
/// 3D技能特效:记下施放者,特效上的碰撞体打中敌人时通知施放者
/// </summary>
public class Skill3D : MonoBehaviour
{
    public BattleNode bNode;

    /// <summary>
    /// 设置施放者
    /// </summary>
    /// <param name="node">施放者</param>
    /// <param name="isLeft">朝左(翻转特效)</param>
    public void SetSkillData(BattleNode node, bool isLeft)
    {
        bNode = node;
        foreach (SkillCollider sc in GetComponentsInChildren<SkillCollider>())
        {
            sc.SetShooterBattleNode(node);
        }
        if (isLeft)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }
}
