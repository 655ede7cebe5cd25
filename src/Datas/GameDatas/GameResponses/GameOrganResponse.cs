/*
 * Defines periodic sync replies for cooldowns and HP. SyncResRes bundles three cooldown timers,
 * current resources, energy, a two-level string-keyed heart map of ints and marquee messages into
 * one reply. Marquee splits its messages into a system list, which has time window and repeat
 * settings, and a list of ordinary-user entries.
 */
using System;
using System.Collections.Generic;
using SerData;

/// <summary>
/// Adds no members beyond those in GameResponseBase.
/// </summary>
[Serializable]
public class SyncCDRes : GameResponseBase
{
}

/// <summary>
/// One cooldown, made of a time value and a can_use flag; Times holds three of these.
/// </summary>
[Serializable]
public class CDRes
{
	public int time;
	public bool can_use;
}

[Serializable]
public class SyncHPRes : GameResponseBase
{
	public int hp;
	public int hpMax;
}

public class SyncResRes : GameResponseBase
{
	//冷
	public Times times { get; set; }

	//资源
	public GameRes resource { get; set; }

	//体力
	public int energy { get; set; }

	//心情
	public Dictionary<string, Dictionary<string, int>> heart_info { get; set; }
    
	public Marquee marquee { get; set; }
}

public class Marquee
{
    /// <summary>
    /// 系统信息
    /// </summary>
    public List<Marquee_System> system { get; set; }

    /// <summary>
    /// 普通用户的
    /// </summary>
    public List<Marquee_Normal> normal { get; set; }
}

public class Marquee_System
{
    public int id { get; set; }
    public int sys_id { get; set; }
    public string content { get; set; }
    /// <summary>
    /// Each bound arrives in both a numeric form and a string form, and the code does not link the
    /// two.
    /// </summary>
    public long time_start { get; set; }
    public string startTime { get; set; }
    public long time_end { get; set; }
    public string endTime { get; set; }    
    /// <summary>
    /// 是否快速处理,
    /// 跑马灯,如果发现本身已经有别的一跑马灯了应该放弃当前阶段的
    /// </summary>
    public int expire { get; set; }
    /// <summary>
    /// 重复的次数-1为无限次数
    /// </summary>
    public int repeat_count { get; set; }
    public int interval { get; set; }

}

public class Marquee_Normal
{
	public int id { get; set; }
    public string r_name { get; set; }
    public string uid { get; set; }
	public int type { get; set; }
    /// <summary>
    /// Elements are typed object, so readers must cast each one to whatever the deserializer
    /// produced.
    /// </summary>
    public List<object> target_value { get; set; }

}

public class Times
{
	//建设冷却时间
	public CDRes build_cooling_time { get; set; }

	//探索冷却时间
	public CDRes weapon_cooling_time { get; set; }

	//侵袭冷却时间
	public CDRes general_cooling_time { get; set; }
}

public class GameRes
{
	public int food { get; set; }

	public int gold { get; set; }

	public int tokens { get; set; }

	public int gold_bond { get; set; }
}
