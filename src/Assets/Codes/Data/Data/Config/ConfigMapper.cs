/*
 * Maps each configuration table kind in EmCfgType to the class that holds that table, and lets
 * callers look a kind up from its class. The static constructor fills the map once, before any
 * member of CfgMapper is first used, and GetKey then searches it by value. CfgTypeAttribute tags a
 * class with its table kind, storing it as an int in the base attribute and casting it back on
 * read.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 游戏配置表映射
/// </summary>
public class CfgMapper
{
    /// <summary>
    /// 映射静态表Id与对应类型
    /// </summary>
    public static Dictionary<EmCfgType, Type> Maps;

    /// <summary>
    /// 初始化
    /// </summary>
    static CfgMapper()
    {
        // Each key appears once; a duplicate key here would make the dictionary initializer throw
        // during type initialization. If one class were listed under two keys, GetKey would return
        // whichever entry enumeration reaches first.
        Maps = new Dictionary<EmCfgType, Type>()
        {
            { EmCfgType.ModelData,typeof(ModelConfig)},
            { EmCfgType.SkillData,typeof(SkillConfig)},
            { EmCfgType.PropData,typeof(PropConfig)},
            { EmCfgType.EquipmentData,typeof(EquipmentConfig)},
            { EmCfgType.MapHardData,typeof(MapHardConfig)},
            { EmCfgType.BuildingData,typeof(BuildingConfig)},
            { EmCfgType.BuildingOpenData,typeof(BuildingOpenConfig)},
            { EmCfgType.LevelData,typeof(LevelConfig)},
            { EmCfgType.SkillListData,typeof(SkillListConfig)},
            { EmCfgType.SoundData,typeof(SoundConfig)},
            { EmCfgType.ShueishaData,typeof(ShueishaConfig)},
            { EmCfgType.BgmData,typeof(BgmConfig)},
            {EmCfgType.TaskBasicData,typeof(TaskBasicConfig)},
            { EmCfgType.HeroOpenData,typeof(HeroOpenConfig)},
            {EmCfgType.SoldierLevelData,typeof(SoldierLevelConfig)},
            {EmCfgType.BuffData,typeof(BuffConfig)},
            {EmCfgType.EquipRebuildData,typeof(EquipRebuildConfig)},
            {EmCfgType.PairsData,typeof(PairsConfig)},
            { EmCfgType.LeagueData,typeof(LeagueConfig)},
            {EmCfgType.TaskEveryDayData,typeof(TaskEveryDayConfig)},
            { EmCfgType.TaskBasicData2,typeof(TaskBasicConfig2)},
            { EmCfgType.TaskAchievementData,typeof(TaskAchievementConfig)},
            { EmCfgType.OneClickSoliderData,typeof(OneClickSoliderConfig)},
            { EmCfgType.AccessData,typeof(AccessConfig)},
            { EmCfgType.MapStarData,typeof(MapStarConfig)},
            { EmCfgType.HeroListData,typeof(HeroListConfig)},
            { EmCfgType.EquipCompoundData,typeof(EquipCompoundConfig)},
            { EmCfgType.HeroEquipmentData,typeof(HeroEquipLevelConfig)},
            { EmCfgType.RankData,typeof(RankConfig)},
            { EmCfgType.SoliderLevelLimitData,typeof(SoliderLevelLimitConfig)},
            { EmCfgType.Reward,typeof(RewardConfig)},
            { EmCfgType.TipData,typeof(TipDataConfig)},
            { EmCfgType.HeroTrial,typeof(HeroTrialConfig)}
        };
    }

    /// <summary>
    /// 获取key
    /// </summary>
    /// <param name="type"></param>
    public static EmCfgType GetKey(Type type)
    {
        // Linear scan over all entries, because the dictionary is keyed by kind, not by class.
        foreach (var item in Maps)
        {
            if (item.Value == type)
            {
                return item.Key;
            }
        }

        // Returned for any type that has no entry, including null.
        return EmCfgType.None;
    }
}

/// <summary>
/// 游戏配置表类型注解
/// </summary>
[AttributeUsageAttribute(AttributeTargets.Class, AllowMultiple = false)]
public class CfgTypeAttribute : ConfigTypeAttribute
{
    /// <summary>
    /// Stores the kind as its underlying int so the base attribute can hold it; CfgType casts it
    /// back.
    /// </summary>
    public CfgTypeAttribute(EmCfgType type) : base((int)type)
    {
    }

    public EmCfgType CfgType { get { return (EmCfgType)base.Type; } }
}
