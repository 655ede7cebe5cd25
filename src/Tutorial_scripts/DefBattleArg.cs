using System.Collections.Generic;
using GameData;

/// <summary>
/// 布防界面的参数（可上阵的武将与士兵）
/// </summary>
public class DefBattleArg : IBattleDefArg
{
    public DefBattleArg(List<RedHeroData> heros, List<BlackHeroData> units)
    {
        this.Heros = heros;
        this.Units = units;
    }

    public List<RedHeroData> Heros
    {
        get;
        private set;
    }

    public List<BlackHeroData> Units
    {
        get;
        private set;
    }
}
