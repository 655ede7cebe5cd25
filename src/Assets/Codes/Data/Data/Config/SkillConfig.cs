/*
 * Defines the skill table and its row, which parses one text row into skill type, timing, up to
 * three buff IDs, targeting, damage coefficients, lifesteal and display fields. Init reads by
 * fixed index and skips several cells, so the source columns must stay in this order.
 */
using System;

[CfgType(EmCfgType.SkillData)]
public class SkillConfig : ConfigData<SkillConfigItem>
{
}

/// <summary>
/// 技能配置
/// </summary>
[Serializable]
[CfgType(EmCfgType.SkillData)]
public class SkillConfigItem : ConfigItem
{
    /// <summary>
    /// 技能名称
    /// </summary>
    public string SkillName;

    /// <summary>
    /// 技能类型
    /// </summary>
    public string SkillType;

    /// <summary>
    /// 技能子类型
    /// </summary>
    public string SubSkillType;

    /// <summary>
    /// 播放动作ID
    /// </summary>
    public string PlaySkillId;

    /// <summary>
    /// 击打动作ID
    /// </summary>
    public string HitSkillId;

    /// <summary>
    /// 描述
    /// </summary>
    public string Des;

    /// <summary>
    /// CD;
    /// </summary>
    public float CD;

    /// <summary>
    /// 概率
    /// </summary>
    public float Prob;

    /// <summary>
    /// Buff
    /// </summary>
    public int BufferID;

    public int BufferID2;

    public int BufferID3;

    /// <summary>
    /// 目标 1 自身 2 目标 3敌方区域 4友方区域
    /// </summary>
    public int TargetType;

    /// <summary>
    /// 伤害系数1
    /// </summary>
    public float HurtCoefficient1;

    /// <summary>
    /// 伤害系数2
    /// </summary>
    public float HurtCoefficient2;

    /// <summary>
    /// 伤害系数3
    /// </summary>
    public float HurtCoefficient3;

    /// <summary>
    /// 百分比
    /// </summary>
    public bool Percentage;

    /// <summary>
    /// 吸血百分比
    /// </summary>
    public float SuckBlood;

    public float SuckEngry;

    /// <summary>
    /// 自身百分比
    /// </summary>
    public float HurtSelf;

    public int SeachType;

    public int EffID;

    public float PlayTime;

    public float ApdHit;

    public float X;

    public int RowType;

    public string Des2;

    public bool isBinding;

    /// <summary>
    /// Needs at least 33 cells; cells 19 to 22 and 31 are never read.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        // SkillType and SubSkillType stay as text, and SkillName is read much later, from cell 24.
        SkillType = contents[1];
        SubSkillType = contents[2];
        CD = Convert.ToSingle(contents[3]);
        Prob = Convert.ToSingle(contents[4]);
        BufferID = Convert.ToInt32(contents[5]);
        BufferID2 = Convert.ToInt32(contents[6]);
        BufferID3 = Convert.ToInt32(contents[7]);
        TargetType = Convert.ToInt32(contents[8]);
        // Both float.Parse and Convert.ToSingle use the current culture, so decimal cells are read
        // with that culture's separators.
        HurtCoefficient1 = float.Parse(contents[9]);
        HurtCoefficient2 = float.Parse(contents[10]);
        HurtCoefficient3 = float.Parse(contents[11]);
        // Percentage and isBinding are true only when their cell parses to 1.
        Percentage = Convert.ToInt32(contents[12]) == 1;
        SuckBlood = float.Parse(contents[13]);
        HurtSelf = float.Parse(contents[14]);
        SeachType = Convert.ToInt32(contents[15]);
        ApdHit = Convert.ToSingle(contents[16]);
        X = Convert.ToSingle(contents[17]);
        RowType = Convert.ToInt32(contents[18]);

        // Read from cell 23, out of declaration order, just after the unread cells 19 to 22.
        SuckEngry = float.Parse(contents[23]);
        SkillName = contents[24];

        PlaySkillId = contents[25];
        HitSkillId = contents[26];

        EffID = Convert.ToInt32(contents[27]);
        PlayTime = float.Parse(contents[28]);
        isBinding = Convert.ToInt32(contents[29]) == 1;

        // Des comes from cell 30 and Des2 from cell 32; cell 31 is not read.
        Des = contents[30];
        Des2 = contents[32];
    }
}
