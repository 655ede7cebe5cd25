/*
 * Healer AI that replaces the attack-target search, so its attacks are aimed at damaged allies.
 * Within the node's attack area it collects nodes that are on the same side, alive, below max HP,
 * not buildings and carrying a HurtAction. The lowest-HP one becomes the main target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("SGZ/Battle/AI/AIDocterUnit")]
public class AIDocterUnit : AINormalUnit
{
    protected override ActionCheckInfo GetAttackTargets()
    {
        List<BattleNode> target = GetHpLostFriendTargets(Node.AtkAreaY, Node.AtkAreaX, Node.Row);

        if (target == null || target.Count <= 0)
        {
            return null;
        }

        ActionCheckInfo info = new ActionCheckInfo();

        info.Targets = target;

        if (target.Count == 1)
        {
            info.MainTarget = target[0];
        }
        else
        {
            // An ascending sort by Hp puts the most wounded first; for example, allies at 30 and
            // 80 HP make the 30 HP one the main target.
            target.Sort((node1, node2) =>
            {
                return node1.Hp.CompareTo(node2.Hp);
            });

            if (target[0].Hp == target[0].HpMax)
            {
                return null;
            }

            info.MainTarget = target[0];
        }

        return info;
    }
    private List<BattleNode> GetHpLostFriendTargets(int areay, float areax, int row)
    {
        var list = AISearch.GetTargetsIn(areay, areax, row, transform.position.x, MoveDir);
        List<BattleNode> target = new List<BattleNode>();

        foreach (var item in list)
        {
            BattleNode node = item.collider.GetComponent<BattleNode>();

            // Skips non-battle colliders, enemies and anyone at or above max HP.
            if (node == null || node.Side != Node.Side || node.Hp >= node.HpMax)
            {
                continue;
            }
            else
            {
                if (BattleField.Building.Contains(node.name))
                {
                    continue;
                }

                HurtAction behurt = node.GetComponent<HurtAction>();
                // If the healer itself is at 0 HP or below, every candidate is skipped, so it gets
                // no targets at all.
                if (behurt == null || Node.Hp <= 0 || node.Hp <= 0)
                {
                    continue;
                }
                // Hits from several row raycasts are concatenated, so this keeps each node only
                // once.
                if (!target.Contains(node))
                {
                    target.Add(node);
                }
            }
        }

        return target;
    }
}
