
/// <summary>
/// Defines the equipment table. EquipmentConfig holds the rows, and EquipmentConfigItem.Init fills
/// one row's level, lifetime, power, slot and stat bonuses from fixed columns. Optional bonus cells
/// left empty keep their default of 0, while a required cell that fails to parse makes Init throw.
/// The row must reach column 21 even when the compound id is blank.
/// </summary>
[CfgType(EmCfgType.EquipmentData)]
public class EquipmentConfig : ConfigData<EquipmentConfigItem>
{
}
[System.Serializable]
[CfgType(EmCfgType.EquipmentData)]
public class EquipmentConfigItem : ConfigItem
{ 
    //等级
    public int Level;
    //有效时间
    public long KeepTime;
    //战斗力
    public float FightPower;
    //位置
    public int Part;
    //命令
    public int Cmd;
    //生命上限加成
    public int HpMaxAdd;
    //攻击上限加成
    public int AtkMaxAdd;
    //生命回复
    public int Recover;
    //防御加成
    public int DefAdd;
    //命中加成
    public float HitAdd;
    //闪避加成
    public float DgeAdd;
    //会心加成
    public float CritAdd;
    //增加杀敌数加成
    public float AtkX;
    //增加连击数加成
    public int AtkY;
    //技能特效
    public int BufferID;
    //模型ID
    public string ModelID;
    //品质
    public int Grade;
    //装备类型
    public EmEquipType EquipType;
    //名字ID
    public string ItemName;
    //合成配置ID
    public int CompoundId;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Level = System.Convert.ToInt32(contents[1]);
        KeepTime = System.Convert.ToInt64(contents[2]);
        FightPower = System.Convert.ToSingle(contents[3]);
        Part = System.Convert.ToInt32(contents[4]);
        Cmd = System.Convert.ToInt32(contents[5]);
        // Columns 6 and 8 to 13 are optional, and column 7 is never read. A blank hit cell, for
        // example, leaves HitAdd at 0.
        if (!string.IsNullOrEmpty(contents[6]))
        {
            HpMaxAdd = System.Convert.ToInt32(contents[6]);
        }

        if (!string.IsNullOrEmpty(contents[8]))
        {
            AtkMaxAdd = System.Convert.ToInt32(contents[8]);
        }

        if (!string.IsNullOrEmpty(contents[9]))
        {
            Recover = System.Convert.ToInt32(contents[9]);
        }

        if (!string.IsNullOrEmpty(contents[10]))
        {
            DefAdd = System.Convert.ToInt32(contents[10]);
        }

        if (!string.IsNullOrEmpty(contents[11]))
        {
            HitAdd = System.Convert.ToSingle(contents[11]);
        }

        if (!string.IsNullOrEmpty(contents[12]))
        {
            DgeAdd = System.Convert.ToSingle(contents[12]);
        }

        if (!string.IsNullOrEmpty(contents[13]))
        {
            CritAdd = System.Convert.ToSingle(contents[13]);
        }

        // Columns 14 to 20 have no empty check, so AtkX, AtkY, BufferID, Grade and EquipType must
        // always be filled; ModelID and ItemName are copied as text.
        AtkX = System.Convert.ToSingle(contents[14]);
        AtkY = System.Convert.ToInt32(contents[15]);
        BufferID = System.Convert.ToInt32(contents[16]);
        ModelID = contents[17];
        Grade = System.Convert.ToInt32(contents[18]);
        // The integer in column 19 is cast straight to EmEquipType, with no check that it is a
        // defined member.
        EquipType = (EmEquipType)System.Convert.ToInt32(contents[19]);
        ItemName = contents[20];
        if (!string.IsNullOrEmpty(contents[21]))
        {
            CompoundId = System.Convert.ToInt32(contents[21]);
        }
    }
   
}
