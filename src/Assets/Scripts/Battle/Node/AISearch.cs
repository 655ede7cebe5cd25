/*
 * Finds what lies ahead of a node by casting horizontal rays along the battlefield's rows 0–2.
 * GetTargetsIn turns an area type into a set of rows: 3 covers all rows, 1 only the node's row,
 * and 2 the node's row plus its neighbours. Any other area type returns no hits. GetTargetsAround9
 * filters a node list down to nearby rows and x positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AI查找目标
/// </summary>
public static class AISearch
{
    /// <summary>
    /// [目标在同一个Row]炮兵技能，无视关卡障碍
    /// </summary>
    private static IEnumerable<RaycastHit> GetHits(int row, float x, float orix, float dir)
    {
        List<RaycastHit> list = new List<RaycastHit>();

        // A zero or negative range, or a row outside 0–2, gives an empty list instead of casting.
        if (x <= 0)
        {
            return list;
        }

        if (row < 0 || row >= 3)
        {
            return list;
        }
        float y = BattleNode.GetRowPos(row);
        // The ray starts at the node's x, at height 0.5 and at the row's z position, and points
        // along x by dir for the given range. The hits come back unsorted.
        Vector3 start = new Vector3(orix, 0.5f, y);
        RaycastHit[] hit = Physics.RaycastAll(start, new Vector3(dir, 0, 0), x);

        if (hit != null)
        {
            list.AddRange(hit);
        }

        return list;
    }
    public static List<RaycastHit> GetTargetsIn(int areay, float arex, int row, float orix, float dir)
    {
        List<RaycastHit> target = new List<RaycastHit>();
        if (areay == 3)//远程
        {
            target.AddRange(GetHits(0, arex, orix, dir));
            target.AddRange(GetHits(1, arex, orix, dir));
            target.AddRange(GetHits(2, arex, orix, dir));
        }
        else if (areay == 1)//近战
        {
            target.AddRange(GetHits(row, arex, orix, dir));
        }
        else if (areay == 2)//弓兵
        {
            // Any row other than 0 or 1 takes this last branch and searches rows 1 and 2.
            if (row == 0)
            {
                target.AddRange(GetHits(0, arex, orix, dir));
                target.AddRange(GetHits(1, arex, orix, dir));
            }
            else if (row == 1)
            {
                target.AddRange(GetHits(0, arex, orix, dir));
                target.AddRange(GetHits(1, arex, orix, dir));
                target.AddRange(GetHits(2, arex, orix, dir));
            }
            else
            {
                target.AddRange(GetHits(1, arex, orix, dir));
                target.AddRange(GetHits(2, arex, orix, dir));
            }
        }
        return target;
    }

    public static List<BattleNode> GetTargetsAround9(int orirow, float orix, List<BattleNode> nodes)
    {
        List<BattleNode> target = new List<BattleNode>();
        foreach (BattleNode node in nodes)
        {
            // A node at row 1 and x 10 matches rows 0–2 with x from 7 to 13 inclusive.
            if (Mathf.Abs(node.Row - orirow) <= 1)
            {
                if (Mathf.Abs(node.transform.position.x - orix) <= 3)
                {
                    target.Add(node);
                }
            }
        }
        return target;
    }
}
