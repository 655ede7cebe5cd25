using System.Collections;
using UnityEngine;

/// <summary>
/// 受击：挂在战场节点上，计算受到的伤害与治疗并飘字。禁用（放大招时）或移除后不再受伤
/// </summary>
[AddComponentMenu("SGZ/Battle/HurtAction")]
public class HurtAction : MonoBehaviour
{
    /// <summary>
    /// 一次受击的结果
    /// </summary>
    public class HurtInfo
    {
        /// <summary>
        /// 伤害值
        /// </summary>
        public int Value;

        /// <summary>
        /// 是否被击杀
        /// </summary>
        public bool Kill;
    }

    /// <summary>
    /// 暴击伤害倍数
    /// </summary>
    private const float c_crtRate = 2f;

    /// <summary>
    /// 飘字的高度（模型头顶）
    /// </summary>
    private const float c_msgHeight = 2.5f;

    private BattleNode m_node;

    private BattleNode Node
    {
        get
        {
            if (m_node == null)
            {
                m_node = GetComponent<BattleNode>();
            }
            return m_node;
        }
    }

    /// <summary>
    /// 被攻击。普通攻击可被闪避、可暴击；技能按技能等级的伤害系数加成。
    /// 闪避率 = 闪避 - 命中（百分比），暴击率 = 暴击（百分比），伤害 = 攻击 - 防御（至少 1），再算增伤、减伤 Buff
    /// </summary>
    /// <param name="attacker">攻击者</param>
    /// <param name="skill">技能，普通攻击为 null</param>
    /// <param name="isNormal">是否普通攻击</param>
    /// <returns>未命中或不能受伤时为 null</returns>
    public HurtInfo BeAttatk(BattleNode attacker, SkillConfigItem skill, bool isNormal)
    {
        BattleNode node = Node;
        if (!enabled || node == null || attacker == null || node.Hp <= 0)
        {
            return null;
        }
        if (isNormal)
        {
            float dodge = node.Dge - attacker.Hit;
            if (dodge > 0 && BattleRandom.Range(0f, 100f) < dodge)
            {
                ShowMsg("闪避", Color.white);
                return null;
            }
        }
        float hurt = Mathf.Max(attacker.AtkMax - node.Def, 1);
        if (skill != null)
        {
            int lv = GetSkillLevel(attacker, skill.ID);
            float coefficient = Mathf.Pow(skill.HurtCoefficient1, 2) * lv + skill.HurtCoefficient2 * lv + skill.HurtCoefficient3;
            hurt = skill.Percentage ? hurt * coefficient * 0.01f : hurt + coefficient;
        }
        bool crt = isNormal && attacker.Crt > 0 && BattleRandom.Range(0f, 100f) < attacker.Crt;
        if (crt)
        {
            hurt *= c_crtRate;
        }
        foreach (BuffAddDmg add in attacker.GetComponents<BuffAddDmg>())
        {
            hurt = add.bPercentage ? hurt * (1 + add.addDmg * 0.01f) : hurt + add.addDmg;
        }
        foreach (BuffSubDmg sub in node.GetComponents<BuffSubDmg>())
        {
            hurt = sub.bPercentage ? hurt * (1 - sub.subDmg * 0.01f) : hurt - sub.subDmg;
        }
        int value = Mathf.Max((int)hurt, 0);
        node.Hp = Mathf.Max(node.Hp - value, 0);
        ShowMsg((crt ? "暴击-" : "-") + value, Color.red);
        //吸血
        foreach (BuffVampire vampire in attacker.GetComponents<BuffVampire>())
        {
            int suck = (int)(vampire.bPercentage ? value * vampire.suckAmount * 0.01f : vampire.suckAmount);
            if (attacker.Hp > 0 && suck > 0)
            {
                attacker.Hp = Mathf.Min(attacker.Hp + suck, attacker.HpMax);
            }
        }
        //反伤
        foreach (BuffRebound rebound in node.GetComponents<BuffRebound>())
        {
            int back = (int)(rebound.bPercentage ? value * rebound.reboundNum * 0.01f : rebound.reboundNum);
            if (attacker.Hp > 0 && back > 0)
            {
                attacker.Hp = Mathf.Max(attacker.Hp - back, 0);
            }
        }
        return new HurtInfo { Value = value, Kill = node.Hp <= 0 };
    }

    /// <summary>
    /// 被治疗，治疗量为治疗者的攻击
    /// </summary>
    /// <param name="healer"></param>
    public void BeHeal(BattleNode healer)
    {
        BeHeal(healer.AtkMax);
    }

    /// <summary>
    /// 血量变化，正数治疗，负数伤害（持续伤害）
    /// </summary>
    /// <param name="value"></param>
    public void BeHeal(int value)
    {
        BattleNode node = Node;
        if (node == null || node.Hp <= 0 || value == 0)
        {
            return;
        }
        node.Hp = Mathf.Clamp(node.Hp + value, 0, node.HpMax);
        if (value > 0)
        {
            ShowMsg("+" + value, Color.green);
        }
        else
        {
            ShowMsg(value.ToString(), Color.red);
        }
    }

    /// <summary>
    /// 延迟 delay 秒后在头顶飘光环文字
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="color"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    public IEnumerator PlayHaloMsg(string msg, Color color, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        ShowMsg(msg, color);
    }

    private static int GetSkillLevel(BattleNode attacker, string skillid)
    {
        if (attacker.OriData != null && attacker.OriData.Skills != null)
        {
            foreach (NodeSkillData data in attacker.OriData.Skills)
            {
                if (data.CfgID == skillid)
                {
                    return data.Level;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// 在头顶飘字
    /// </summary>
    private void ShowMsg(string msg, Color color)
    {
        Camera cam = Camera.main;
        GameUIManager uim = AppRoot.GetInstance<GameUIManager>();
        if (cam == null || uim == null)
        {
            return;
        }
        Vector3 spos = cam.WorldToScreenPoint(transform.position + new Vector3(0, c_msgHeight, 0));
        Vector3 from = new Vector3(spos.x - Screen.width * 0.5f, spos.y - Screen.height * 0.5f, 0);
        uim.ShowWord(msg, from, from + new Vector3(0, 40, 0), color);
    }
}
