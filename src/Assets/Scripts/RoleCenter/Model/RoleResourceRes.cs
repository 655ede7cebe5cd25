/*
 * Role resource response nesting RoleResourceResData, with integer redGeneral, blackGeneral, dao,
 * qiang and nu counts.
 */
using System;

/// <summary>
/// 资源未拆分前的文案
/// </summary>
[Serializable]
public class RoleResourceRes:GameResponseBase
{
	/// <summary>
	/// 红粮
	/// </summary>
	public RoleResourceResData resources{ get; set; }

	[Serializable]
	public class RoleResourceResData
	{

		public RoleResourceResData()
		{
		}

		public int redGeneral { get; set; }
		public int blackGeneral { get; set; }
		public int dao { get; set; }
		public int qiang { get; set; }
		public int nu { get; set; }
	}
}
