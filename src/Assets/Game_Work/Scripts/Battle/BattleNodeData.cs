using System.Collections.Generic;

/// <summary>
/// 战场节点数据（武将、士兵、建筑），由 BattleNodeGenerater 生成，BattleNode.OriData 持有
/// </summary>
public class BattleNodeData
{
    #region Fields
    /// <summary>
    /// 等级
    /// </summary>
    public int Lv;

    /// <summary>
    /// 模型缩放
    /// </summary>
    public float Size = 1f;

    /// <summary>
    /// 加载的模型
    /// </summary>
    public string ModelID;

    /// <summary>
    /// 配置的默认模型
    /// </summary>
    public string DefaultModel;

    /// <summary>
    /// 原始模型
    /// </summary>
    public string OriModel;

    /// <summary>
    /// 模型配置ID
    /// </summary>
    public string CfgID;

    /// <summary>
    /// 攻击范围
    /// </summary>
    public float AtkAreaX;
    public int AtkAreaY;

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AtkRate;

    public float MoveSpeed;

    public string Name;

    /// <summary>
    /// 武将ID（general_id）
    /// </summary>
    public int HeroID;

    /// <summary>
    /// 0 武将，其他为士兵，-1 建筑
    /// </summary>
    public int HeroType;

    /// <summary>
    /// 自动释放大招
    /// </summary>
    public bool AutoSkill;

    public bool IsBoss;

    public List<NodeSkillData> Skills;

    public SoundConfigItem Sound;

    public TssSdtInt MaxHp;
    public TssSdtInt HP;
    public TssSdtInt AtkMax;
    public TssSdtInt Def;
    public TssSdtFloat Dge;
    public TssSdtFloat Crt;
    public TssSdtFloat Hit;

    /// <summary>
    /// 初始怒气
    /// </summary>
    public float Angry;

    /// <summary>
    /// 每秒回怒
    /// </summary>
    public float SecondAngry;

    /// <summary>
    /// 攻击回怒
    /// </summary>
    public float AttAngry;

    /// <summary>
    /// 受击回怒
    /// </summary>
    public float DefAngry;
    #endregion

    #region Methods
    public BattleNodeData()
    {
    }

    public BattleNodeData(int lv, float size, string modelID, string defaultModel, string oriModel, string cfgID,
        float atkAreaX, int atkAreaY, float atkRate, float moveSpeed, string name, int heroID, int heroType,
        bool autoSkill, List<NodeSkillData> skills, SoundConfigItem sound)
    {
        Lv = lv;
        Size = size;
        ModelID = modelID;
        DefaultModel = defaultModel;
        OriModel = oriModel;
        CfgID = cfgID;
        AtkAreaX = atkAreaX;
        AtkAreaY = atkAreaY;
        AtkRate = atkRate;
        MoveSpeed = moveSpeed;
        Name = name;
        HeroID = heroID;
        HeroType = heroType;
        AutoSkill = autoSkill;
        Skills = skills;
        Sound = sound;
    }
    #endregion
}
