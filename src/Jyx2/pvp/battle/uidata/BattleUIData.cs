/*
 * Fills the unit list from the first argument's Units, cloning each entry and zeroing its Count.
 * Its unit lookup matches HeroType without the base class's Count check, and DoSupport here does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 战斗UI数据
/// </summary>
public class BattleUIData : BattleUIDataCommon
{

    public override void Init(object[] args = null)
    {
        if (args != null)
        {
            var data = (IBattleDefArg)args[0];

            BlackHeros = new List<GameData.BlackHeroData>();
            List<GameData.BlackHeroData> heros = data.Units;
            foreach (var item in heros)
            {
                // Cloning leaves the source list's counts unchanged while the copies start at
                // zero.
                GameData.BlackHeroData nhero = item.Clone();
                nhero.BattleData.Count = 0;
                BlackHeros.Add(nhero);
            }

        }
    }

    public override GameData.BlackHeroData TrySupportBlackHero(int type)
    {
        foreach (GameData.BlackHeroData item in BlackHeros)
        {
            if (item.BattleData.HeroType == type)
            {
                return item;
            }
        }
        return null;
    }
    public override void DoSupport(int type,GameData.HeroBattleData data)
    {

    }
}
