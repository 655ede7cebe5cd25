/*
 * Holds the config row types and the Unity asset classes for guides, levels, monsters, abilities,
 * dialogs and stories. Each ConfigItem subclass fills its fields from a split row in its Init by
 * fixed column positions. Some types read a variable-length tail that ends at the first empty
 * cell, or at "0". The ScriptableObject classes hold already-built data and give linear lookups by
 * key. StoryEditor joins a story row with the dialog table to build a DialogStory.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class EGuideStepsConfigItem : ConfigItem
{
    public string StepID;
    public string GuideID;
    public int FuncType;
    public string Args;
    public string NextID;
    public string GotoID;
    public string Scene;
    public string UI;
    public float PosX;
    public float PosY;
    public int CooType;
    public int Anchor;
    public int Ori;
    public int UniqueCollider;
    public string Des;
    public int IsLeft;
    public int LvMax;
    public string TargetName;   //导引对象名

    /// <summary>
    /// Reads columns 0 to 13 and 16 to 19, and columns 14 and 15 are not read. The row needs at
    /// least 20 columns, and the numeric columns must parse, or Convert throws.
    /// </summary>
    public override void Init(string[] contents)
    {
        StepID = contents[0];
        GuideID = contents[1];
        FuncType = Convert.ToInt32(contents[2]);
        Args = contents[3];
        NextID = contents[4];
        GotoID = contents[5];
        Scene = contents[6];
        UI = contents[7];
        PosX = Convert.ToSingle(contents[8]);
        PosY = Convert.ToSingle(contents[9]);
        CooType = Convert.ToInt32(contents[10]);
        Anchor = Convert.ToInt32(contents[11]);
        Ori = Convert.ToInt32(contents[12]);
        UniqueCollider = Convert.ToInt32(contents[13]);
        Des = contents[16];
        IsLeft = Convert.ToInt32(contents[17]);
        LvMax = Convert.ToInt32(contents[18]);
        TargetName = contents[19];      
    }
}
[Serializable]
public class GuideCfg : ScriptableObject
{
    public List<GuidelMapper> LevelMappers;
    public List<GuidelMapper> BattleMappers;


    /// <summary>
    /// Returns the first level mapper whose Arg equals lv, or null if none matches.
    /// </summary>
    public GuidelMapper GetStepIDByLevel(string lv)
    {
        foreach (var guidel in LevelMappers)
        {
            if (guidel.Arg == lv) 
                return guidel;
        }

        return null;
    }

    /// <summary>
    /// Same as the level lookup, but searches the battle mappers.
    /// </summary>
    public GuidelMapper GetStepIDByBattle(string bid)
    {
        foreach (var guidel in BattleMappers)
        {
            if (guidel.Arg == bid)
                return guidel;
        }

        return null;
    }
}

[Serializable]
public class GuidelMapper
{
    public string Arg;
    public string StepID;
    public string GuideID;
}

[Serializable]
public class GuideData : ScriptableObject
{   
    public string GuideID;

    public List<EGuideStepsConfigItem> Items = new List<EGuideStepsConfigItem>();

    /// <summary>
    /// Linear scan that returns the first item with this StepID, or null.
    /// </summary>
    public EGuideStepsConfigItem GetStep(string step)
    {
        foreach (var item in Items)
        {
            if (item.StepID == step)
            {
                return item;
            }
        }
        return null;
    }
}

[Serializable]
public class BattleDefData : ScriptableObject
{
    public DialogStory StartStorys1;
    public DialogStory StartStorys2;
    public DialogStory EndStorys1;
    public DialogStory EndStorys2;
    public string[] Friends;
    public List<BattleDefItem> Items=new List<BattleDefItem>();
    public BattleDefItem Castal;    //城堡 
}

[Serializable]
public class BattleDefItem
{
    /// <summary>
    /// Index of the grid cell this unit sits in.
    /// </summary>
    public int Pos; // 格子下标

    public string CfgID;
    public int AtkMax;
    public int AtkMin;
    public float Crt;
    public int Def;
    public float Dge;
    public float Hit;
    public int MaxHp;
    public int Lv;

    public bool IsBoss;
    public float Size=1;
}

public class EAblityConfig : ConfigData<EAblityConfigItem>
{
}

[Serializable]
public class EAblityConfigItem : ConfigItem
{
    public int HeroPower;//HPMax + Atk + Def + Hit + Dge + Crit

    public List<EAblityConfigItemTypeCfg> AblityTypeCfgs = new List<EAblityConfigItemTypeCfg>();

    /// <summary>
    /// After ID and HeroPower, the row holds 8-column groups from column 2. Parsing stops at the
    /// end of the row or at an empty first cell. For example, 18 columns give groups at 2 and 10,
    /// then index reaches 18 and the loop ends.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        HeroPower = Convert.ToInt32(contents[1]);
        var index = 2;
        while (index < contents.Length && !String.IsNullOrEmpty(contents[index]))
        {
            var cfg = EAblityConfigItemTypeCfg.Create(contents, index);
            if (cfg == null) break;
            // Moves past the whole group: the type code and seven stat columns.
            index += 8;
            AblityTypeCfgs.Add(cfg);
        }
    }

    /// <summary>
    /// Returns the first group whose TypeCode matches, or null.
    /// </summary>
    public EAblityConfigItemTypeCfg GetCfgByType(string typecode)
    {
        foreach (var ablity in AblityTypeCfgs)
        {
            if (ablity.TypeCode == typecode)
                return ablity;
        }
        return null;
    }
}

public class EAblityConfigItemTypeCfg
{
    public string TypeCode;

    public int HP;
    public int AtkMin;
    public int AtkMax;
    public int Def;
    public float Hit;
    public float Dge;
    public float Crit;

    /// <summary>
    /// Reads eight columns from start. A group cut off by the end of the row throws
    /// IndexOutOfRangeException. The integer stats are parsed as floats and rounded with
    /// Mathf.RoundToInt, which rounds halves to even, so "12.5" becomes 12. Each call writes the
    /// row length and start index to the Unity log.
    /// </summary>
    public static EAblityConfigItemTypeCfg Create(string[] contents, int start)
    {
        Debug.Log(contents.Length + ":" + start);
        return new EAblityConfigItemTypeCfg()
                   {
                       TypeCode = contents[start],
                       HP = Mathf.RoundToInt(Convert.ToSingle(contents[start + 1])),
                       AtkMin = Mathf.RoundToInt(Convert.ToSingle(contents[start + 2])),
                       AtkMax = Mathf.RoundToInt(Convert.ToSingle(contents[start + 3])),
                       Def = Mathf.RoundToInt(Convert.ToSingle(contents[start + 4])),
                       Hit = Convert.ToSingle(contents[start + 5]),
                       Dge = Convert.ToSingle(contents[start + 6]),
                       Crit = Convert.ToSingle(contents[start + 7])
                   };
    }
}
public class ELevelConfig : ConfigData<ELevelConfigItem>
{
}
[Serializable]
public class ELevelConfigItem : ConfigItem
{
    public string Name;
    public string Castal;
    public string[] StartStorys=new string[2];
    public string[] EndStorys=new string[2];
    public string[] Friends = new string[15];
    public string[] Monsters = new string[20];

    /// <summary>
    /// The fixed layout needs at least 40 columns: story cells at 2 and 3, friends at 4 to 18,
    /// monsters at 19 to 38, and the castle at 39.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];

        // An "a/b" cell gives StartStorys ["a", "b"]. A cell without a slash fills both slots with
        // the same value.
        if (contents[2].Contains("/"))
        {
            var strs = contents[2].Split('/');
            StartStorys[0] = strs[0];
            StartStorys[1] = strs[1];
        }
        else
        {
            StartStorys[0] =StartStorys[1]= contents[2];
        }

        var mtxt = contents[3];
        if (mtxt.Contains("/"))
        {
            var strs = mtxt.Split('/');
            EndStorys[0] = strs[0];
            EndStorys[1] = strs[1];
        }
        else
        {
            // Writes the single end-story value to the Unity log before using it for both slots.
            Debug.Log(mtxt);
            EndStorys[0] = EndStorys[1] = mtxt;
        }

        for (int i = 0; i < Friends.Length; i++)
        {
            // Offset 4, so the 15 friend slots read columns 4 to 18.
            var fri = contents[i+4];
            Friends[i] = fri;
        }

        for (int i = 0; i < Monsters.Length; i++)
        {
            // Offset 19, so the 20 monster slots read columns 19 to 38.
            Monsters[i] = contents[i + 19];
        }

        Castal = contents[39];
    }
}

public class EMonsterConfig : ConfigData<EMonsterConfigItem>
{
}

[Serializable]
public class EMonsterConfigItem : ConfigItem
{
    public string Name;
    public string CfgID;
    public string AblityID;
    public float Size;
    public int Level;

    /// <summary>
    /// Columns 4 and 5 are not read. Size and Level come from columns 6 and 7.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        CfgID = contents[2];
        AblityID = contents[3];
        Size = Convert.ToSingle(contents[6]);
        Level = Convert.ToInt32(contents[7]);
    }
}

public class ESpecialLevelConfig : ConfigData<ESpecialLevelConfigItem>
{
}

[Serializable]
public class ESpecialLevelConfigItem : ConfigItem
{
    public string Name;//关卡名
    public string Num;//敌人数量百分比
    public string Des;//描述
    public int Time;//随机刷怪时间
    public int Usag;//随机刷怪怪物数量
    public int RdCount;//总共刷怪数
    public string[] Monsters;//实际的怪物
    public List<string> RdMonsters;//随机刷出的怪物

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        Num = contents[2];
        Des = contents[3];
        Time = Convert.ToInt32(contents[4]);
        Usag = Convert.ToInt32(contents[5]);
        RdCount = Convert.ToInt32(contents[6]);
        // Always exactly nine fixed monster slots, from columns 7 to 15, even if some cells are
        // empty.
        Monsters = new string[9];
        for (int i = 7; i < 16; i++)
        {
            Monsters[i - 7] = contents[i];
        }
        var j = 16;

        RdMonsters = new List<string>();
        // Random monsters run from column 16 until the row ends, a cell is empty, or a cell is
        // "0".
        while (j < contents.Length && !string.IsNullOrEmpty(contents[j])&&contents[j]!="0")
        {
            RdMonsters.Add(contents[j++]);
        }
    }
}

[Serializable]
public class SpecialBattleDefData : ScriptableObject
{
    public string ID;
    public string Name;//关卡名
    public string Num;//敌人数量百分比
    public string Des;//描述
    public int Time;//随机刷怪时间
    public int Usag;//随机刷怪怪物数量
    public int RdCount;//总共刷怪数
    public BattleDefItem[] Monsters;//实际的怪物
    public List<BattleDefItem> RandomMonsters;//随机刷出的怪物
}

public class ENameConfig : ConfigData<ENameConfigItem>
{
}

[Serializable]
public class ENameConfigItem : ConfigItem
{
    public override void Init(string[] contents)
    {
        ID = contents[0];
    }
}

public class EDialogConfig : ConfigData<EDialogConfigItem>
{
}

public class EDialogConfigItem : ConfigItem
{
    public string SpeakerName;
    public string TextureName;
    public EmDialogPos Pos;
    public string Content;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        TextureName = contents[1];
        SpeakerName = contents[2];
        // An empty position cell leaves Pos at the enum's default value.
        if (!string.IsNullOrEmpty(contents[3]))
        {
            Pos = (EmDialogPos) Convert.ToInt32(contents[3]);
        }
        Content = contents[4];
    }
}

public class EStoryConfig : ConfigData<EStoryConfigItem>
{
}

[Serializable]
public class EStoryConfigItem : ConfigItem
{
    public string Describe;
    public List<string> DialogIDs=new List<string>();

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Describe = contents[1];
        var i = 2;
        // Dialog ids run from column 2 until the row ends, a cell is empty, or a cell is "0".
        while (i < contents.Length && !string.IsNullOrEmpty(contents[i]) && contents[i] != "0")
        {
            var str = contents[i];
            DialogIDs.Add(str);
            i++;
        }
    }

}

/// <summary>
/// 对话编辑器(自动生成对话内容)
/// </summary>
public class StoryEditor
{
    /// <summary>
    /// Resolves every dialog id in order and keeps that order in story.Dialogs. An empty or "0" id
    /// throws a plain Exception, and an id missing from the dialog table throws from GetDialog. The
    /// story is returned only if every id resolves.
    /// </summary>
    public static DialogStory GetStory(EStoryConfigItem item, EDialogConfig mitem)
    {
        var story=new DialogStory()
                      {
                          ID = item.ID, Describe = item.Describe
                      };

        foreach (var dia in item.DialogIDs)
        {
            if (string.IsNullOrEmpty(dia) || dia == "0")
            {
                throw new Exception();
            }

            var d = GetDialog(mitem, dia);
            story.Dialogs.Add(d);
        }
        return story;
    }

    /// <summary>
    /// Copies the dialog row's fields into a new Dialog. Changing the result does not touch the
    /// config row.
    /// </summary>
    public static Dialog GetDialog(EDialogConfig mitem, string id)
    {
        var sp = mitem.GetData(id);

        if (sp == null)
        {
            throw new Exception(id+" dialog not exist");
        }

        var d = new Dialog()
                    {
                        SpeakerName = sp.SpeakerName,
                        TextureName = sp.TextureName,
                        Pos = sp.Pos,
                        Content = sp.Content
                    };
        return d;
    }
}
[Serializable]
public class DialogStory
{
    public string Title;
    public string Describe;
    public int BindTaskID = 0;

    /// <summary>
    /// Defaults to "0", the same value the story and level parsers treat as an end-of-list cell.
    /// </summary>
    public string ID="0";
    public List<Dialog> Dialogs=new List<Dialog>();

    /// <summary>
    /// 是否需要触发任务
    /// </summary>
    public EmStoryAction TaskAction=EmStoryAction.None;

}
[Serializable]
public class Dialog:SimpleDialog
{
    public EmDialogPos Pos;
}

[Serializable]
public class SimpleDialog
{
    public string SpeakerName;
    public string TextureName;
    public string Content;
}
