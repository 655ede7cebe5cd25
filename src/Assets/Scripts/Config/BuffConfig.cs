
//Buff表，不能指定enum
[CfgType(EmCfgType.BuffData)]
public class BuffConfig : ConfigData<BuffConfigItem>
{
}
/// <summary>
/// One buff row. Init needs at least 33 columns (0 to 32), and every numeric cell must be filled,
/// because no column is checked for emptiness and both Convert.ToInt32 and float.Parse throw on
/// empty text.
/// </summary>
[System.Serializable]
[CfgType(EmCfgType.BuffData)]
public class BuffConfigItem : ConfigItem
{ 
    //Buff名字
    public string BuffName;
    //是否需要覆盖
    public int CoverID;
    //buff类型
    public int BuffType;
    //技能id
    public string SkillID;
    //持续时间
    public int TimeOfDuration;
    //增减属性是否为百分比
    public bool Percentage;
    //增减攻击
    public bool ApdAtk;
    //增减防御
    public bool ApdDef;
    //增减生命值
    public bool ApdHp;
    //增减命中
    public bool ApdHit;
    //增减会心
    public bool ApdCrit;
    //增减闪避
    public bool ApdDge;
    //移动速度
    public bool ApdMoveSpeed;
    //攻击速度
    public bool ApdAtkSpeed;
    //吸血
    public bool SuckBlood;
    //模型缩放
    public float ModelScale;
    //禁止移动
    public bool CantMove;
    //禁止攻击
    public bool CantAttack;
    //持续加血
    public int AddHp;
    //加血次数
    public int AddCount;
    //加血间隔时间
    public float AddIntervalTime;
    //伤害减少
    public bool SubDmg;
    //伤害增加
    public bool AddDmg;
    //增加怒气
    public int AddEnergy;
    //伤害反弹
    public bool ReboundDmg;
    //系数1
    public float Coefficient1;
    //系数2
    public float Coefficient2;
    //系数3
    public float Coefficient3;
    // 光环
    public bool IsHalo;
    // 眩晕 
    public bool IsDizziness;
    // 增加武器
    public bool IsAddWeapon;


  
    //跳舞
    public bool IsDance;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        BuffName = contents[1];
        // SkillID is kept as raw text, while the other integer cells keep their parsed values.
        CoverID = System.Convert.ToInt32(contents[2]);
        BuffType = System.Convert.ToInt32(contents[3]);
        SkillID = contents[4];
        TimeOfDuration = System.Convert.ToInt32(contents[5]);
        // Each flag is true only when its cell parses to exactly 1. A cell of 0, 2 or -1 gives
        // false, so any value other than 1 switches that effect off.
        Percentage = System.Convert.ToInt32(contents[6]) == 1;
        ApdAtk = System.Convert.ToInt32(contents[7]) == 1;
        ApdDef = System.Convert.ToInt32(contents[8]) == 1;
        ApdHp = System.Convert.ToInt32(contents[9]) == 1;
        ApdHit = System.Convert.ToInt32(contents[10]) == 1;
        ApdCrit = System.Convert.ToInt32(contents[11]) == 1;
        ApdDge = System.Convert.ToInt32(contents[12]) == 1;
        ApdMoveSpeed = System.Convert.ToInt32(contents[13]) == 1;
        ApdAtkSpeed = System.Convert.ToInt32(contents[14]) == 1;
        SuckBlood = System.Convert.ToInt32(contents[15]) == 1;
        // float.Parse and Convert.ToSingle both use the current culture, so a cell such as 1.5
        // reads as one and a half only where the decimal separator is a dot.
        ModelScale = float.Parse(contents[16]);
        CantMove = System.Convert.ToInt32(contents[17]) == 1;
        CantAttack = System.Convert.ToInt32(contents[18]) == 1;
        AddHp = System.Convert.ToInt32(contents[19]);
        AddCount = System.Convert.ToInt32(contents[20]);
        // AddIntervalTime is the only float read through Convert.ToSingle; the other floats use
        // float.Parse under the same culture rules.
        AddIntervalTime = System.Convert.ToSingle(contents[21]);
        SubDmg = System.Convert.ToInt32(contents[22]) == 1;
        AddDmg = System.Convert.ToInt32(contents[23]) == 1;
        AddEnergy = System.Convert.ToInt32(contents[24]);
        ReboundDmg = System.Convert.ToInt32(contents[25]) == 1;
        // The three coefficients come from columns 26 to 28 and are stored as parsed, with no
        // range limit applied here.
        Coefficient1 = float.Parse(contents[26]);
        Coefficient2 = float.Parse(contents[27]);
        Coefficient3 = float.Parse(contents[28]);
        IsHalo = System.Convert.ToInt32(contents[29]) == 1;
        IsDizziness = System.Convert.ToInt32(contents[30]) == 1;
        IsAddWeapon = System.Convert.ToInt32(contents[31]) == 1;
        IsDance = System.Convert.ToInt32(contents[32]) == 1;
    }
}
