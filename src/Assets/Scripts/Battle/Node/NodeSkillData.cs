/// <summary>
/// 战场节点的技能数据，由 SkillConfigItem 与技能等级生成
/// </summary>
public class NodeSkillData
{
    /// <summary>
    /// 技能配置ID
    /// </summary>
    public string CfgID;

    /// <summary>
    /// 技能类型 "2" 被动（光环） "3" 大招
    /// </summary>
    public string SkillType;

    public int Level;

    public float CD;

    /// <summary>
    /// 概率
    /// </summary>
    public float SkillProb;

    public int BufferID;

    /// <summary>
    /// 目标 1 自身 2 目标 3敌方区域 4友方区域
    /// </summary>
    public int TargetType;

    public int SeachType;

    /// <summary>
    /// 技能范围
    /// </summary>
    public float AtkAreaX;
    public int AtkAreaY;
}
