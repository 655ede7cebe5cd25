using UnityEngine;

/// <summary>
/// 飞行攻击物（箭、投掷物、挂在模型上的武器）：碰到对方节点时按普通攻击结算
/// </summary>
[AddComponentMenu("SGZ/Battle/FlyAttack")]
public class FlyAttack : MonoBehaviour
{
    /// <summary>
    /// 攻击者
    /// </summary>
    public BattleNode BNode;

    /// <summary>
    /// 攻击者阵营，同阵营不受伤
    /// </summary>
    public int Side;

    /// <summary>
    /// 出手延迟，之前碰到的不算
    /// </summary>
    public float Delay;

    /// <summary>
    /// 命中后销毁
    /// </summary>
    public bool NeedDestroy;

    private float m_time;

    internal void Update()
    {
        m_time += Time.deltaTime;
    }

    internal void OnTriggerEnter(Collider other)
    {
        HitNode(other.gameObject);
    }

    internal void OnCollisionEnter(Collision collision)
    {
        HitNode(collision.collider.gameObject);
    }

    private void HitNode(GameObject go)
    {
        if (m_time < Delay || BNode == null)
        {
            return;
        }
        BattleNode target = go.GetComponent<BattleNode>();
        if (target == null || target.Side == Side || target.Hp <= 0)
        {
            return;
        }
        HurtAction hurt = target.GetComponent<HurtAction>();
        if (hurt == null)
        {
            return;
        }
        HurtAction.HurtInfo hits = hurt.BeAttatk(BNode, null, true);
        if (hits != null)
        {
            target.AddDefAngry(hits.Value);
            if (hits.Kill)
            {
                BNode.AddDeadAngry(target.OriData.HeroType == 0);
            }
        }
        if (NeedDestroy)
        {
            Destroy(gameObject);
        }
    }
}
