/*
 * Defines the model table and its row, which parses one text row for a hero or unit model into
 * identity, skill IDs, combat stats, bonus stats, growth rates, partner IDs and kingdom. Init
 * reads cells by fixed index and leaves many positions unread, so the column order in the source
 * table must match these indexes exactly.
 */
using System;

[CfgType(EmCfgType.ModelData)]
public class ModelConfig : ConfigData<ModelConfigItem>
{
}

[Serializable]
[CfgType(EmCfgType.ModelData)]
public class ModelConfigItem : ConfigItem
{
    public string Name;

    public string DefaultModel;

    public string Des;

    // 等级上限
    public int LevelMax;

    public int Star;

    public int Grade;

    public int SellGold;

    public int SellPoint;

    public string DieMsg;

    public int HeroType;

    public int CD;

    public int BigSkillID;

    public int LitSkillID;

    public int LitSkillID2;

    public int PsvSkillID;

    // 武勇
    public int Power;

    public float Hit;

    public float Dge;

    public float Crit;

    public float AtkX;

    public int AtkY;

    public float AtkRate;

    public float MoveSpeed;

    public float AtkMax;

    public float Def;

    public float HP;

    public int UseLv;

    public bool AutoBigSkill;

    public int DrinkMaxCount;

    public int NeedGoldBond;

    public int CanBuy;

    public float HeAtk;

    public float HeDef;

    public float HeHp;

    public float HeHit;

    public float HeDge;

    public float HeCrit;

    public string HeName;

    public string HeDes;

    public int CostPopulation;

    public int UnlockLevel;

    public int NeedCount;

    /// <summary>
    /// Allocated here with four slots so Init can write into it by index, and Init fills all four.
    /// </summary>
    public int[] Partner = new int[4];

    public bool IsMan;

    public EmHeroKindom Kingdom;

    public EmHeroAtrType AtrType;

    public float GrowHp;

    public float GrowAtk;

    public float GrowDef;

    public float GrowHit;

    public float GrowDge;

    public float GrowCrt;

    public string HeroTypeDes;

    /// <summary>
    /// Needs at least 67 cells. Cells 10, 17, 18, 22, 25 to 27, 29, 30, 38 and 40 are skipped.
    /// </summary>
    public override void Init(string[] contents)
    {
        ID = contents[0];
        Name = contents[1];
        DefaultModel = contents[2];
        Des = contents[3];
        LevelMax = Convert.ToInt32(contents[4]);
        Star = Convert.ToInt32(contents[5]);
        Grade = Convert.ToInt32(contents[6]);
        SellGold = Convert.ToInt32(contents[7]);
        SellPoint = Convert.ToInt32(contents[8]);
        DieMsg = contents[9];
        // Read from cell 11 and cast straight to the enum, so a number with no named member still
        // casts without error.
        AtrType = (EmHeroAtrType)Convert.ToInt32(contents[11]);
        HeroType = Convert.ToInt32(contents[12]);
        CD = Convert.ToInt32(contents[13]);
        BigSkillID = Convert.ToInt32(contents[14]);
        LitSkillID = Convert.ToInt32(contents[15]);
        LitSkillID2 = Convert.ToInt32(contents[16]);
        UseLv = Convert.ToInt32(contents[19]);
        // True only when the cell parses to 1.
        AutoBigSkill = Convert.ToInt32(contents[20]) == 1;
        DrinkMaxCount = Convert.ToInt32(contents[21]);

        NeedGoldBond = Convert.ToInt32(contents[23]);
        CanBuy = Convert.ToInt32(contents[24]); // 0表示不可购买 1表示可购买
        Power = Convert.ToInt32(contents[28]);
        Hit = Convert.ToSingle(contents[31]);
        Dge = Convert.ToSingle(contents[32]);
        Crit = Convert.ToSingle(contents[33]);
        AtkX = Convert.ToSingle(contents[34]);
        AtkY = Convert.ToInt32(contents[35]);
        AtkRate = Convert.ToSingle(contents[36]);
        MoveSpeed = Convert.ToSingle(contents[37]);
        // HP comes from cell 39 and AtkMax from cell 41, out of field declaration order.
        HP = Convert.ToSingle(contents[39]);
        AtkMax = Convert.ToSingle(contents[41]);
        Def = Convert.ToSingle(contents[42]);
        HeAtk = Convert.ToSingle(contents[43]);
        HeDef = Convert.ToSingle(contents[44]);
        HeHp = Convert.ToSingle(contents[45]);

        // Hit, crit and dodge bonuses read cells 46, 47 and 48 in that order, which differs from
        // the order the fields are declared in.
        HeHit = Convert.ToSingle(contents[46]);
        HeCrit = Convert.ToSingle(contents[47]);
        HeDge = Convert.ToSingle(contents[48]);


        HeName = contents[49];
        HeDes = contents[50];
        CostPopulation = Convert.ToInt32(contents[51]);
        UnlockLevel = Convert.ToInt32(contents[52]);
        NeedCount = Convert.ToInt32(contents[53]);
        Partner[0] = Convert.ToInt32(contents[54]);
        Partner[1] = Convert.ToInt32(contents[55]);
        Partner[2] = Convert.ToInt32(contents[56]);
        Partner[3] = Convert.ToInt32(contents[57]);
        // Compares text directly, so only the exact string "1" is true; " 1" or "01" are false,
        // unlike the numeric flags above.
        IsMan = contents[58] == "1";
        // Cast from int the same way, with no range check.
        Kingdom = (EmHeroKindom)Convert.ToInt32(contents[59]);
        GrowHp = Convert.ToSingle(contents[60]);
        GrowAtk = Convert.ToSingle(contents[61]);
        GrowDef = Convert.ToSingle(contents[62]);
        GrowHit = Convert.ToSingle(contents[63]);
        GrowDge = Convert.ToSingle(contents[64]);
        GrowCrt = Convert.ToSingle(contents[65]);
        HeroTypeDes = contents[66];


    }
} 
