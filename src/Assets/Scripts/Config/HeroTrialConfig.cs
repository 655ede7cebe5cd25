
/// <summary>
/// Holds hero trial rows. The three difficulty fields and three star fields are copied as raw text
/// from columns 1 to 6 with no parsing, so any format inside them is left to whatever reads them.
/// </summary>
[CfgType(EmCfgType.HeroTrial)]
public class HeroTrialConfig : ConfigData<HeroTrialItemConfig>
{
	
}

[System.Serializable]
[CfgType(EmCfgType.HeroTrial)]
public class HeroTrialItemConfig : ConfigItem
{
    public string Difficult1;
    public string Difficult2;
    public string Difficult3;

    public string Star1;
    public string Star2;
    public string Star3;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Difficult1 = contents[1];
        Difficult2 = contents[2];
        Difficult3 = contents[3];
        Star1 = contents[4];
        Star2 = contents[5];
        Star3 = contents[6];
    }
}
