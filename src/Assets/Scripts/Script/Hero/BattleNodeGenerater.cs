/*
 * Builds the BattleNodeData records used in battle from several kinds of source: building levels
 * and HP tables, defense items, red and black hero data, and raw model configs. Every public
 * GetDataFrom overload looks up config rows through ConfigManager and then fills the node's
 * fields. The private Append helpers overwrite the node's combat values, sound and skills. The
 * hero overloads that take server dictionaries or HeroData wrap their input and forward to the
 * RedHeroData or BlackHeroData overloads. Most overloads return null when the config row or
 * dictionary entry they need is missing; the building-table overload instead returns a node with
 * defaults.
 */
using System.Collections.Generic;
using GameData;
using SerData;

public static class BattleNodeGenerater
{
    /// <summary>
    /// Builds a building node from level and HP tables. Levels are keyed by the enum's numeric
    /// value as a string, while HPs are keyed by the enum itself.
    /// </summary>
    public static BattleNodeData GetDataFrom(EmBuildType type,Dictionary<string, int> lvs, Dictionary<EmBuildType, int> hps)
    {
        var skey = ((int) type).ToString();
        // A building with no saved level falls back to level 0, and a missing HP falls back to 0.
        var lv = 0;
        if (lvs.ContainsKey(skey))
        {
            lv = lvs[skey];
        }
        var hp = 0;
        if (hps.ContainsKey(type))
        {
            hp = hps[type];
        }
        var data = new BattleNodeData()
        {
            Lv = lv,
            MaxHp = hp,
            HP = hp, 
            HeroType = -1,
        };
        // The config id joins the type number and the level, so a type with numeric value 3 at
        // level 5 looks up "3_5".
        var cfgid = skey + "_" + lv;
        var item = ConfigManager.GetConfig<BuildingConfigItem>(cfgid);
        if (item != null)
        {
            // When the config row exists, MaxHp comes from the config but HP keeps the saved
            // current value. Without a row, both stay at the saved HP and no attack values are
            // set.
            data.MaxHp = item.Hp;
            data.HP = hp;
            data.AtkMax = (int) item.AtkMax;
            if (type == EmBuildType.Castle)
            {
                SetCastleAtkArea(data, item.AtkX);
            }
        }
        return data;
    }

    /// <summary>
    /// Unlike the table-based overload, this one returns null when no config row exists for
    /// "type_level". When a row exists, HP starts full.
    /// </summary>
    public static BattleNodeData GetDataFrom(EmBuildType emBuildType,int lv)
    {
        var skey = ((int) emBuildType).ToString();
        var cfgid = skey + "_" + lv;
        var item = ConfigManager.GetConfig<BuildingConfigItem>(cfgid);
        if (item != null)
        {
            var data = new BattleNodeData()
            {
                Lv = lv,
                MaxHp = item.Hp,
                HP = item.Hp,
                HeroType = -1,
                AtkMax = (int) item.AtkMax
            };
            if (emBuildType == EmBuildType.Castle)
            {
                SetCastleAtkArea(data, item.AtkX);
            }
            return data;
        }
        return null;
    }

    /// <summary>
    /// Only the horizontal range comes from the caller; the vertical range is fixed at 3 and the
    /// attack rate at 0.5.
    /// </summary>
    static void SetCastleAtkArea(BattleNodeData res, float x)
    {
        res.AtkAreaX = x;
        res.AtkAreaY = 3;
        res.AtkRate = 0.5f;
    }

    /// <summary>
    /// Overwrites every combat stat at once, so it must run after the BattleNodeData constructor or
    /// its values would be replaced.
    /// </summary>
    private static void AppendValueData(int maxHp,int hp,int atkMax,int def,float dge,float crt,float hit,BattleNodeData nodeData)
    {
        nodeData.MaxHp = maxHp;
        nodeData.HP = hp;
        nodeData.AtkMax = atkMax;
        nodeData.Def = def;
        nodeData.Dge = dge;
        nodeData.Crt = crt;
        nodeData.Hit = hit;
    }

    private static void AppendSoundData(string modelname,BattleNodeData nodeData)
    {
        // The sound config is keyed by model name and stored exactly as GetConfig returns it.
        var so = ConfigManager.GetConfig<SoundConfigItem>(modelname);
        nodeData.Sound = so;
    }
    /// <summary>
    /// Pairs ids and lvs by index, so lvs must be at least as long as ids. A slot with level 0 or
    /// an unknown skill id is dropped. Skills is always replaced with a new list, even when that
    /// list is empty.
    /// </summary>
    private static void AppendSkillData(BattleNodeData nodeData,int[] ids,int[] lvs)
    {
        var nskill = new List<NodeSkillData>();
        for (var i = 0; i < ids.Length; i++)
        {
            var sklid = ids[i];
            var lv = lvs[i];
            if (lv == 0) continue;

            var skillData = GetSkillData(sklid, lv);
            if (skillData != null)
            {
                nskill.Add(skillData);
            }
        }
        nodeData.Skills = nskill;
    }
    private static NodeSkillData GetSkillData(int sklid, int lv)
    {
        // The skill config row is looked up by numeric id. Range, buffer, cooldown, probability
        // and targeting are copied from it, and only Level comes from the caller.
        var sitem = ConfigManager.GetConfig<SkillConfigItem>(sklid);
        if (sitem == null)
        {
            return null;
        }
        var sklData = new NodeSkillData()
        {
            AtkAreaX = sitem.X,
            AtkAreaY = sitem.RowType,
            BufferID = sitem.BufferID,
            CD = sitem.CD,
            CfgID = sitem.ID,
            SkillProb = sitem.Prob,
            TargetType = sitem.TargetType,
            SeachType = sitem.SeachType,
            SkillType = sitem.SkillType,
            Level = lv
        };
        return sklData;
    }
    /// <summary>
    /// Builds a non-model defense node that starts at full HP. A castle gets a fixed horizontal
    /// range of 6 instead of a config value.
    /// </summary>
    public static BattleNodeData GetDataFrom(BattleDefItem item, EmBuildType emBuildType)
    {
        var data = new BattleNodeData()
        {
            Lv = item.Lv,
            Size = item.Size,
            IsBoss = false,
            HeroType = -1
        };
        if (emBuildType == EmBuildType.Castle)
        {
            SetCastleAtkArea(data, 6);
        }
        AppendValueData(item.MaxHp, item.MaxHp, item.AtkMax, item.Def, item.Dge, item.Crt, item.Hit, data);
        return data;
    }

    public static BattleNodeData GetDataFrom(BattleDefItem item)
    {
        // Returns null when the item has no model config, so callers must handle a missing node.
        var mitem = ConfigManager.GetConfig<ModelConfigItem>(item.CfgID);
        if (mitem == null)
        {
            return null;
        }
        var data = new BattleNodeData(item.Lv, item.Size, mitem.DefaultModel, mitem.DefaultModel,
            mitem.DefaultModel, item.CfgID, mitem.AtkX, mitem.AtkY, mitem.AtkRate, mitem.MoveSpeed, mitem.Name, -1,
            mitem.HeroType, mitem.AutoBigSkill, null, null) {IsBoss = item.IsBoss};
        AppendValueData(item.MaxHp, item.MaxHp, item.AtkMax, item.Def, item.Dge, item.Crt, item.Hit, data);
        var skillids=new List<int>{mitem.BigSkillID};
        // Small skills unlock by level: at level 10 the node has the big skill and the first small
        // skill, and at level 30 or above it also has the second.
        if(item.Lv >= 2)
            skillids.Add(mitem.LitSkillID);
        if(item.Lv >= 30)
            skillids.Add(mitem.LitSkillID2);
        // All three slots share the item's level, so a level-0 item keeps no skills at all.
        AppendSkillData(data, skillids.ToArray(), new[] { item.Lv, item.Lv, item.Lv });
        AppendSoundData(mitem.DefaultModel, data);
        return data;
    }

    public static BattleNodeData GetDataFrom(RedHeroData data)
    {
        // Starts the hero at full HP and zero rage.
        return GetDataFrom(data, data.BattleData.HpMax, 0);
    }
    /// <summary>
    /// 生成红色英雄数据
    /// </summary>
    /// <param name="sp">怒气初始值</param>
    public static BattleNodeData GetDataFrom(RedHeroData data,int hp,int sp)
    {
        var hbdata = data.BattleData;
        var mdata = data.ModelData;//红色英雄模型数据
        var lv = hbdata.Level;
        // Level 0 is treated as level 1 so that node level and stat lookups never see zero.
        if (lv == 0) lv = 1;
        var nodedata = new BattleNodeData(lv, 1f, data.ModelName, mdata.DefaultModel, mdata.DefaultModel, mdata.ID, mdata.AtkX, mdata.AtkY, mdata.AtkRate, mdata.MoveSpeed, mdata.Name,data.BattleData.GeneralID, mdata.HeroType, mdata.AutoBigSkill, null, null);
        AppendValueData(hbdata.HpMax, hp, hbdata.Atk, hbdata.Def, hbdata.Dge, hbdata.Crit, hbdata.Hit, nodedata);
        nodedata.Angry = sp;
        var skillids = new List<int> { mdata.BigSkillID };
        // Small skills unlock by quality, not by level: Wondering adds the first one and Myth adds
        // the second.
        if (data.BattleData.Quality >= Quaity.Wondering)
            skillids.Add(mdata.LitSkillID);
        if (data.BattleData.Quality >= Quaity.Myth)
            skillids.Add(mdata.LitSkillID2);
        // Each slot uses its own skill level, so a small skill that is unlocked by quality but
        // still at level 0 is dropped.
        AppendSkillData(nodedata, skillids.ToArray(), new int[] { hbdata.BigSkillLvl, hbdata.SmallSkillLvl ,hbdata.SmallSkillLv2});
        AppendSoundData(data.Sound, nodedata);
        return nodedata;
    }

    public static BattleNodeData GetDataFrom(IDefItem defitem, Dictionary<string, SerBlackHeroData> datas)
    {
        // Server records are keyed by the defense item's id as a string; an id that is absent
        // yields null.
        var cfgid = defitem.ID.ToString();
        if (!datas.ContainsKey(cfgid))
        {
            return null;
        }
        var data = datas[cfgid];
        var heroData = new BlackHeroData(new BlackHeroBattleData(data));
        // The static type is BlackHeroData, so this resolves to the BlackHeroData overload
        // directly.
        return GetDataFrom(heroData);
    }
    /// <summary>
    /// 获取英雄场景节点数据
    /// </summary>
    public static BattleNodeData GetDataFrom(IDefItem defitem,Dictionary<string,SerRedHeroData> datas,int? sex = null)
    {
        // Same lookup as the black-hero overload, but it builds a red hero, which therefore starts
        // at full HP with zero rage.
        var cfgid = defitem.ID.ToString();
        if (!datas.ContainsKey(cfgid))
        {
            return null;
        }
        var data = datas[cfgid];
        var heroData = new RedHeroData(new RedHeroBattleData(data));
        var nodeData = GetDataFrom(heroData);
        // Only the player's own hero, and only when a sex is given, swaps its model. The model
        // index is quality minus one, so quality 3 selects index 2.
        if (nodeData.CfgID == PlayerData.PlayerHeroID.ToString() && sex.HasValue)
        {
            nodeData.ModelID = PlayerData.GetPlayerModel(sex.Value, data.quality-1);
        }
        
        return nodeData;
    }
    public static BattleNodeData GetDataFrom(HeroData data)
    {
        // Dispatches on IsHero. The object must really be the matching subclass for the cast to
        // succeed.
        return data.IsHero ? GetDataFrom((RedHeroData)data) : GetDataFrom((BlackHeroData)data);
    }
    /// <summary>
    /// A black hero's stats are the soldier-level multipliers applied to the model's base values.
    /// No skill data is appended here.
    /// </summary>
    public static BattleNodeData GetDataFrom(BlackHeroData data)
    {
        var lv = data.BattleData.Level;
        if (lv == 0) lv = 1;
        var mdata = data.ModelData;
        var nodedata = new BattleNodeData(lv, 1f, data.ModelName, mdata.DefaultModel, mdata.DefaultModel, mdata.ID, mdata.AtkX, mdata.AtkY, mdata.AtkRate, mdata.MoveSpeed, mdata.Name, data.BattleData.GeneralID, mdata.HeroType, mdata.AutoBigSkill, null, null);
        //计算士兵数值
        var slv = ConfigManager.GetConfig<SoldierLevelConfigItem>(lv);
        // Example: a level multiplier of 2.5 on a model HP of 100 gives 250; each product is
        // truncated to int.
        var hp = (int)(slv.HP*mdata.HP);
        var atk = (int)(slv.Atk*mdata.AtkMax);
        var def = (int)(slv.Def*mdata.Def);
        var dge = (int)(slv.Dge*mdata.Dge);
        var crt = (int)(slv.Crit*mdata.Crit);
        var hit = (int)(slv.Hit*mdata.Hit);
        AppendValueData(hp, hp, atk, def, dge,crt,hit, nodedata);
        AppendSoundData(mdata.DefaultModel, nodedata);
        return nodedata;
    }

    /// <summary>
    /// Builds a node straight from a model config. Hero type 0 uses linear growth; any other type
    /// uses the soldier-level table.
    /// </summary>
    public static BattleNodeData GetDataFrom(ModelConfigItem mdata,int lv,int id,int skilllv1,int skilllv2,int skilllv3)
    {
        if (lv == 0) lv = 1;
        var nodedata = new BattleNodeData(lv, 1f, mdata.DefaultModel, mdata.DefaultModel, mdata.DefaultModel, mdata.ID, mdata.AtkX, mdata.AtkY, mdata.AtkRate, mdata.MoveSpeed, mdata.Name, id, mdata.HeroType, mdata.AutoBigSkill, null, null);
        //计算数值
        if (mdata.HeroType == 0)
        {
            // Example: level 10 with GrowHp 20 and base HP 100 gives (int)(10*20+100) = 300.
            var hp = (int) (lv*mdata.GrowHp + mdata.HP);
            var atk = (int) (lv*mdata.GrowAtk + mdata.AtkMax);
            var def = (int) (lv*mdata.GrowDef + mdata.Def);
            var dge = (int)(lv * mdata.GrowDge + mdata.Dge);
            var crt = (int)(lv*mdata.GrowCrt + mdata.Crit);
            var hit = (int)(lv*mdata.GrowHit + mdata.Hit);
            AppendValueData(hp, hp, atk, def, dge,crt,hit, nodedata);
        }
        else
        {
            //士兵
            var slv = ConfigManager.GetConfig<SoldierLevelConfigItem>(lv);
            // Same soldier scaling as the BlackHeroData overload, here driven by the passed level.
            var hp = (int)(slv.HP*mdata.HP);
            var atk = (int)(slv.Atk*mdata.AtkMax);
            var def = (int)(slv.Def*mdata.Def);
            var dge = (int)(slv.Dge*mdata.Dge);
            var crt = (int)(slv.Crit*mdata.Crit);
            var hit = (int)(slv.Hit*mdata.Hit);
            AppendValueData(hp, hp, atk, def, dge,crt,hit, nodedata);
        }
        //技能id
        var skillids = new List<int> { mdata.BigSkillID };
        // Unlocking is tested against the skill levels themselves, not the node level: the first
        // small skill needs skill level 2 or more, and the second needs skill level 30 or more.
        if (skilllv2 >= 2)
            skillids.Add(mdata.LitSkillID);
        if (skilllv3 >= 30)
            skillids.Add(mdata.LitSkillID2);
        // Each slot's level comes from its argument, so a zero level drops that skill even after
        // the unlock test passes.
        AppendSkillData(nodedata, skillids.ToArray(), new[] { skilllv1, skilllv2, skilllv3 });
        AppendSoundData(mdata.DefaultModel, nodedata);
        return nodedata;
    }
}
