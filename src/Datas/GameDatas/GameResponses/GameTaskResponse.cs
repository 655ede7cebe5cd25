using System;
using System.Collections.Generic;
using SerData;

/// <summary>
/// Tasks are keyed by string; maxId is an int even though TaskRes.task_id is a string.
/// </summary>
[Serializable]
public class RecivedTasksRes : GameResponseBase
{
	public Dictionary<string, TaskRes> tasks;
	public int maxId;
}

//日常列表返回c2s_get_daily_list
[Serializable]
public class EveryDayTasksRes : GameResponseBase
{
	/// <summary>
	/// 已提交信息(taskid => count)
	/// </summary>
	/// <value>The finish infos.</value>
	public Dictionary<string, string> finishInfos { get; set; }

	/// <summary>
	/// 日常信息(taskid => count)
	/// </summary>
	/// <value>The daily infos.</value>
	public Dictionary<string, string> dailyInfos { get; set; }
}

//成就返回
[Serializable]
public class Achievement
{
	public string uid {
		get;
		set;
	}

	/// <summary>
	/// 任务id
	/// </summary>
	public int task_id { get; set; }

	/// <summary>
	/// 解锁时间
	/// </summary>
	public string done_time { get; set; }
}

/// <summary>
/// The counts in uncommitted arrive as strings, not ints.
/// </summary>
[Serializable]
public class AchievementRes : GameResponseBase
{
	/// <summary>
	/// 完成的成就(uid => Achievement)
	/// </summary>
	/// <value>The completed.</value>
	public Dictionary<string, Achievement> completed { get; set; }
	/// <summary>
	/// 未提交成就(uid => count)
	/// </summary>
	/// <value>The uncommitted.</value>
	public Dictionary<string, string> uncommitted { get; set; }
}

/// <summary>
/// A single accepted task, in the same shape as the entries of RecivedTasksRes.tasks.
/// </summary>
[Serializable]
public class TaskReciveRes : GameResponseBase
{
	public TaskRes task { get; set; }
}

/// <summary>
/// task_id is a string here but an int in Achievement, so matching the two needs a conversion.
/// </summary>
[Serializable]
public class TaskRes
{
	public string uid {
		get;
		set;
	}

	/// <summary>
	/// 任务id
	/// </summary>
	public string task_id { get; set; }

	/// <summary>
	/// 完成状态
	/// </summary>
	public int is_finish { get; set; }

	/// <summary>
	/// 任务进度
	/// </summary>
	public int finish_count { get; set; }

	/// <summary>
	/// 任务详情(taskinfo)
	/// </summary>
	public Dictionary<string, string> task_info { get; set; }

	/// <summary>
	/// 接取时间
	/// </summary>
	public string gettime { get; set; }
}

/// <summary>
/// 任务提交返回
/// </summary>
[Serializable]
public class TaskSubmitRes : GameResponseBase
{
	/// <summary>
	/// Reward amounts are plain ints; bag items, role data and newly accepted tasks come alongside
	/// them.
	/// </summary>
	public int gold { get; set; }
	public int gold_bond { get; set; }
	public int exp { get; set; }
	public int food { get; set; }
	/// <summary>
    /// 背包物品
    /// </summary>
    /// <value>The bag items.</value>
	public Dictionary<string, SerBagPropData> bagItems { get; set; }
    /// <summary>
    /// 武将信息
    /// </summary>
    /// <value>The role.</value>
	public RoleData role { get; set; }
    /// <summary>
    /// 新接任务
    /// </summary>
    /// <value>The new tasks.</value>
	public List<TaskRes> newTasks { get; set; }
}
