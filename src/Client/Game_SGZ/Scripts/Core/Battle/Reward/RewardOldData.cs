/*
 * Holds a RoleData and a list of hero battle data. The list starts empty rather than null.
 */
using System.Collections.Generic;
using GameData;

public class RewardOldData
{
	public RoleData OldRole;
    public List<RedHeroBattleData> OldHeros = new List<RedHeroBattleData>();
}
