/*
 * Drives a three-tab task window (main, daily and achievement tasks): each tab fills its grid with
 * rows built from a task prefab, using cached server responses when present or requesting them
 * through NetworkManager. Row clicks either jump to another UI via GetTaskAction or submit the
 * task; the submit coroutines share one busy flag and record the clicked row in m_lastSubTaskId
 * and m_lastTaskControll, which the response callbacks then read. Each callback grants rewards,
 * updates the shared CacheData and LocalStoreData state, removes the row, relays out the grid and
 * refreshes the three tab red points from stored counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// 任务面板
/// </summary>
public class TaskPanel2 : PopUIPanel
{
	#region 变量部分

	/// <summary>
	/// Indexed 0, 1 and 2 for the main, daily and achievement tabs, in the same order as PanelType.
	/// </summary>
	public UISprite[] Spr_redPoints;
	private NetworkManager m_net = null;
	/// <summary>
	/// Selected tab; ShowPanel reads it, so it must be set before ShowPanel runs.
	/// </summary>
	private PanelType m_ftype = PanelType.Zhuxian;

	/// <summary>
	/// Panel1 to Panel3 are toggled by SetVisible using the PanelType value as the list index, so
	/// their order must match the enum.
	/// </summary>
	public GameObject Panel1;
	public GameObject Panel2;
	public GameObject Panel3;

	//主线任务 : 1
	//日常任务 : 2
	//荣誉任务 : 3

	public UIGrid Grid1;
	/// <summary>
	/// Grid1 holds main task rows, Grid2 daily rows and Grid3 achievement rows; each AddControl
	/// overload picks its grid.
	/// </summary>
	public UIGrid Grid2;
	public UIGrid Grid3;
	public UILabel[] Lab_townBtn;

	/// <summary>
	/// Set when the main tab has been built; ShowPanel skips a rebuild while it is true, and
	/// CloseSetting clears it.
	/// </summary>
	private bool m_isZhuxian = false;

	#endregion

	#region 成员部分

	
	/// <summary>
	/// Template cloned for every row; it must carry TaskControll, UIForwardEvents and
	/// UIButtonMessage components, since AddControl fetches all three.
	/// </summary>
	public GameObject Prefab_task;
	private CacheData m_cacheData = null;
	/// <summary>
	/// Id of the row whose submit is pending; the daily and achievement callbacks and DealValue
	/// read it after the response arrives.
	/// </summary>
	private string m_lastSubTaskId = null;
	/// <summary>
	/// Row removed by the submit callbacks once the server answers.
	/// </summary>
	private TaskControll m_lastTaskControll = null;


	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Services are resolved before base.Awake so they exist before any show or click handler can
	/// use them.
	/// </summary>
	internal override void Awake()
	{
		m_cacheData = AppRoot.GetInstance<CacheData>();
		m_net = AppRoot.GetInstance<NetworkManager>();
		base.Awake();
	}

	#endregion

	#region PopUIBase

	/// <summary>
	/// Builds or shows the current tab before the base class shows the panel.
	/// </summary>
	public override void OnUIShow(object[] args)
	{
		ShowPanel();
		base.OnUIShow(args);
	}
	protected override void OnClose()
	{
		ShowMainUI();
		base.OnClose();
	}
	#endregion

	#region 成员函数

	/// <summary>
	/// Clearing the three built flags makes the next ShowPanel rebuild whichever tab is selected.
	/// </summary>
	internal void CloseSetting()
	{
		m_isZhuxian = false;
		m_isDay = false;
		m_isAchievement = false;
	}
	/// <summary>
	/// Called for tab checkboxes; only the newly checked one acts, so the unchecking event of the
	/// old tab is ignored. A name other than btn_1 to btn_3 keeps the previous tab but still calls
	/// ShowPanel.
	/// </summary>
	internal void OnOperationSelect(UICheckbox sender)
	{
		if (sender.isChecked)
		{
			switch (sender.name)
			{
				case "btn_1":
					m_ftype = PanelType.Zhuxian;
					break;
				case "btn_2":
					m_ftype = PanelType.Richang;
					break;
				case "btn_3":
					m_ftype = PanelType.Rongyu;
					break;
			}
			ShowPanel();
		}
	}

	/// <summary>
	/// Shows the selected panel, then builds its rows only on first visit, so switching back to a
	/// tab does not duplicate rows.
	/// </summary>
	private void ShowPanel()
	{
		SetVisible(m_ftype);
		switch (m_ftype)
		{
			case PanelType.Zhuxian:
				if (!m_isZhuxian)
				{
					InitZhuxian();
				}
				break;
			case PanelType.Richang:
				if (!m_isDay)
				{
					InitEveryDay();
				}
				break;
			case PanelType.Rongyu:
				if (!m_isAchievement)
				{
					InitAchievement();
				}
				break;
		}
	}

	private void SetVisible(PanelType childType)
	{
		// PanelType values 0, 1 and 2 index this list, so exactly one panel is active, e.g.
		// Richang (1) activates Panel2 only.
		var PanelList = new List<GameObject>() { Panel1, Panel2, Panel3 };
		for (int i = 0; i < PanelList.Count; i++)
		{
			PanelList[i].SetActive(i == (int)childType);
		}
	}
	/// <summary>
	/// Daily task handler: marks the daily data as loaded, stores today's date as year, month and
	/// day joined by underscores without padding, caches the response and persists it as JSON
	/// before building the rows.
	/// </summary>
	private void OnGetDailyTaskInfoRes(EveryDayTasksRes obj)
	{
		CacheData.IsFirstOpenEveryDay = true;
		//存储时间
		DateTime nowThisDay = DateTime.Now;
		string date = string.Concat(nowThisDay.Year, "_", nowThisDay.Month, "_", nowThisDay.Day);
		LocalStoreData.SDate.SetString("SDate", date);
		CacheData.Task_everydayRes = obj;
		string body = JsonMapper.ToJson(obj);
		LocalStoreData.STaskEveryDay.SetString("EveryDay", body);

		CacheData cache = AppRoot.GetInstance<CacheData>();
		if (obj.dailyInfos != null)
		{
			// Each dailyInfos key and value must parse as an int, or int.Parse throws and the tab
			// is left unbuilt.
			foreach (var item in obj.dailyInfos)
			{
				string num = item.Key;
				string val = item.Value;
				cache.InitEvery1(int.Parse(num), int.Parse(val));
			}
		}

		int completeCount = 0;
		int completedCount = 0;
		
		if (obj.finishInfos != null)
		{
			completeCount = obj.finishInfos.Count;
		}
		if (obj.dailyInfos != null)
		{
			completedCount = obj.dailyInfos.Count;
		}
		int anyDayTaskCompletedCount=0;

		TaskEveryDayConfig tedc = ConfigManager.GetConfigs<TaskEveryDayConfig>();
		
		//求等级满足的任务
		foreach (TaskEveryDayConfigItem item1 in tedc.Datas)
		{
			// Both level bounds are inclusive; tasks outside the player's range get no row.
			if ((PlayerData.Lv >= item1.Min_lv) && (PlayerData.Lv <= item1.Max_lv))
			{
				bool isComplete = false;
				//已领取的任务需要先排除
				if (completeCount != 0)
				{
					// finishInfos is keyed by config ID and holds tasks already claimed, which get
					// no row.
					if (obj.finishInfos!=null && obj.finishInfos.ContainsKey(item1.ID))
					{
						continue;
					}
				}
				int val1 = 0;
				if (completedCount > 0)
				{
					if (obj.dailyInfos!=null)
					{
						foreach (var item2 in obj.dailyInfos)
						{
							// CheckComplete copies progress counters into TaskManager as a side
							// effect; the loop stops at the entry whose key matches this task's
							// CompleteType, so entries after it are not copied on this pass.
							CheckComplete(item2.Key, item2.Value);
							if (item2.Key == item1.CompleteType.ToString())
							{
								val1 = int.Parse(item2.Value);
								break;
							}
						}
					}
				}

				// Completion comes from CacheData, filled by InitEvery1 above, not from the parsed
				// value.
				isComplete = cache.GetCompleteState(item1.CompleteType);
				AddControl(item1, isComplete);
				if (isComplete)
				{
					anyDayTaskCompletedCount++;
				}
			}
		}
		// The count of completed, unclaimed, level-eligible tasks drives the daily tab's red
		// point.
		LocalStoreData.SRedPoint.IsAnyDayTaskCompleted = anyDayTaskCompletedCount;
		Grid2.Reposition();
		ShuaxinRedPoints();
	}
	/// <summary>
	/// Maps a dailyInfos key "1" to "10" to one TaskManager counter; other keys are ignored, and a
	/// non-numeric value makes int.Parse throw.
	/// </summary>
	void CheckComplete(string type,string val)
	{
		TaskManager manager = AppRoot.GetInstance<TaskManager>();
		switch (type)
		{
			case "1":
				manager.m_huodongCount = int.Parse(val);
				break;
			case "2":
				manager.m_putongCount = int.Parse(val);
				break;
			case "3":
				manager.m_lveduoCount = int.Parse(val);
				break;
			case "4":
				manager.m_leagueGxCount = int.Parse(val);
				break;
			case "5":
				manager.m_buyTiliCount = int.Parse(val);
				break;
			case "6":
				manager.m_qianliCount = int.Parse(val);
				break;
			case "7":
				manager.m_baifangCount = int.Parse(val);
				break;
			case "8":
				manager.m_heroslCount = int.Parse(val);
				break;
			case "9":
				manager.m_helpfriendCount = int.Parse(val);
				break;
			case "10":
				manager.m_saodangCount = int.Parse(val);
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Accepts every task in TaskBasicConfig2.Lines2 one at a time, waiting for each request to
	/// finish before the next, then fetches the accepted list, which re-enters OnGetRecivedTasks.
	/// </summary>
	private IEnumerator RequireTask()
	{
		TaskBasicConfig2 cfg = ConfigManager.GetConfigs<TaskBasicConfig2>();
		foreach (var node in cfg.Lines2)
		{
			yield return StartCoroutine(m_net.ReciveTask(node.ID, OnReciveTaskRes22));
		}
		StartCoroutine(m_net.GetRecivedTasks(OnGetRecivedTasks));
	}
	private void OnReciveTaskRes22(TaskReciveRes obj)
	{
	}
	/// <summary>
	/// Each red point is shown only while its stored counter is above zero, so counters that go to
	/// zero or below hide it.
	/// </summary>
	private void ShuaxinRedPoints()
	{
		if (LocalStoreData.SRedPoint.IsAnyMainTaskCompleted > 0)
			Spr_redPoints[0].enabled = true;
		else
			Spr_redPoints[0].enabled = false;
		if (LocalStoreData.SRedPoint.IsAnyDayTaskCompleted > 0)
			Spr_redPoints[1].enabled = true;
		else
			Spr_redPoints[1].enabled = false;
		if (LocalStoreData.SRedPoint.IsAnyAchiveCompleted > 0)
			Spr_redPoints[2].enabled = true;
		else
			Spr_redPoints[2].enabled = false;
	}
	/// <summary>
	/// Uses the cached main-task response when it has a task map; otherwise requests it from the
	/// server.
	/// </summary>
	private void InitZhuxian()
	{
		m_isZhuxian = true;
		if (CacheData.Task_zhuxianRes!=null && CacheData.Task_zhuxianRes.tasks!=null)
		{
			OnGetRecivedTasks(CacheData.Task_zhuxianRes);
		}
		else
		{
			StartCoroutine(m_net.GetRecivedTasks(OnGetRecivedTasks));
		}
	}
	/// <summary>
	/// A maxId of -1 with no tasks triggers RequireTask to accept the configured starting tasks
	/// instead of building rows.
	/// </summary>
	private void OnGetRecivedTasks(RecivedTasksRes obj)
	{
		if (obj.maxId == -1)
		{
			if (obj.tasks == null || obj.tasks.Count == 0)
			{
				StartCoroutine(RequireTask());
				return ;
			}
		}
		if (obj.tasks != null)
		{
			// Reset before the rows are added, because each AddControl for a complete task
			// increments this counter.
			LocalStoreData.SRedPoint.IsAnyMainTaskCompleted = 0;
			CacheData.Task_zhuxianRes = obj;
			
			foreach (var node in obj.tasks)
			{
				// Each received task's task_id is looked up in TaskBasicConfigItem2 to build its
				// row.
				TaskBasicConfigItem2 taskNode = ConfigManager.GetConfig<TaskBasicConfigItem2>(node.Value.task_id);
				AddControl(taskNode);
			}
				
			Grid1.Reposition();
		}
		ShuaxinRedPoints();
	}
	/// <summary>
	/// Decides whether a main task condition is met; tj1 and tj2 are the config's Com_type1 and
	/// Com_type2. Type 4 and any unknown type fall to default and return false.
	/// </summary>
	private bool CheckZhuxianIsComplete(int type,int tj1,int tj2)
	{
		switch (type)
		{
			case 1:
				return PlayerData.Lv >= tj1;
			case 2:
				// tj1 is used as the building key and tj2 as the level it must reach.
				return LocalStoreData.SBuilding.GetBuildingLevel(tj1.ToString()) >= tj2;
			case 3:
				return tj1 <= LocalStoreData.SLevel.CurLevel;
			case 5:
				// When a data set is not loaded yet the check returns false and starts a fetch;
				// its callback runs ShuaxinZhuxianShow for this type so rows can switch to the
				// submit button later.
				if (m_cacheData.FriendUidDatas.list != null)
				{
					return tj1 <= m_cacheData.FriendUidDatas.list.Count;
				}
				else
				{
					StartCoroutine(m_net.GetFriendList(OnGetFriendRes));
					return false;
				}
			case 6:
				if (m_cacheData.EmployDatas.employs != null)
				{
					return tj1 <= m_cacheData.EmployDatas.employs.Count;
				}
				else
				{
					StartCoroutine(m_net.GetRegisterEmploy(InitEmployGrid));
					return false;
				}
			// Types 7, 8, 9 and 11 count heroes meeting threshold tj1 and need at least tj2 of
			// them; e.g. tj1 = 3, tj2 = 2 with hero levels 5, 3, 1 gives sum 2, so true.
			case 7:
				if (PlayerData.RedHeros != null)
				{
					int sum = 0;
					foreach (var item in PlayerData.RedHeros)
					{
						if (item.BattleData.Level >= tj1)
						{
							sum++;
						}
					}
					if (sum >= tj2)
						return true;
					return false;
				}
				else
				{
					StartCoroutine(InitHero());
					return false;
				}
			case 8:
				if (PlayerData.RedHeros != null)
				{
					int sum = 0;
					foreach (var item in PlayerData.RedHeros)
					{
						if (item.BattleData.Quality >= tj1)
						{
							sum++;
						}
					}
					if (sum >= tj2)
						return true;
					return false;
				}
				else
				{
					StartCoroutine(InitHero());
					return false;
				}
			case 9:
				if (PlayerData.RedHeros != null)
				{
					int sum = 0;
					foreach (var item in PlayerData.RedHeros)
					{
						if (item.BattleData.StarLevel >= tj1)
						{
							sum++;
						}
					}
					if (sum >= tj2)
						return true;
					return false;
				}
				else
				{
					StartCoroutine(InitHero());
					return false;
				}
			case 10:
				// Only the number of heroes is compared with tj1; tj2 is not used here.
				if (PlayerData.RedHeros !=null)
				{
					if (PlayerData.RedHeros.Length >= tj1)
						return true;
					return false;
				}
				else
				{
					StartCoroutine(InitHero());
					return false;
				}
			case 11:
				if (PlayerData.RedHeros != null)
				{
					// A hero counts once when any of its three skill levels reaches tj1, e.g. tj1
					// = 5 with skill levels (1, 6, 2) adds one, not two.
					int sum = 0;
					foreach (var item in PlayerData.RedHeros)
					{
						if (item.BattleData.BigSkillLvl >= tj1)
						{
							sum++;
						}
						else if (item.BattleData.SmallSkillLvl >= tj1)
						{
							sum++;
						}
						else if (item.BattleData.SmallSkillLv2 >= tj1)
						{
							sum++;
						}
						
					}
					if (sum >= tj2)
						return true;
					return false;
				}
				else
				{
					StartCoroutine(InitHero());
					return false;
				}
			case 12:
				if (PlayerData.RoleData.league_name != string.Empty)
				{
					return true;
				}
				return false;
			default:
				return false;
		}
	}
	private void OnGetFriendRes(FriendRes obj)
	{
		m_cacheData.FriendUidDatas = obj;
		ShuaxinZhuxianShow(5);
	}
	void InitEmployGrid(EmployRes obj)
	{
		m_cacheData.EmployDatas = obj;
		ShuaxinZhuxianShow(6);
	}
	/// <summary>
	/// Waits for hero data, then rechecks every hero-based condition type so rows left incomplete
	/// by the first check can update.
	/// </summary>
	private IEnumerator InitHero()
	{
		yield return StartCoroutine(PlayerData.WaitGetHero());
		ShuaxinZhuxianShow(7);
		ShuaxinZhuxianShow(8);
		ShuaxinZhuxianShow(9);
		ShuaxinZhuxianShow(10);
		ShuaxinZhuxianShow(11);
	}
	/// <summary>
	/// Walks all Grid1 rows and swaps button 0 for button 1 on rows whose CompleteType equals type
	/// and whose condition is now met; rows of other types are left alone.
	/// </summary>
	private void ShuaxinZhuxianShow(int type)
	{
		int childCount = Grid1.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			// Every child of Grid1 is assumed to be a task row with a TaskControll component.
			TaskControll control = Grid1.transform.GetChild(i).GetComponent<TaskControll>();
			TaskBasicConfigItem2 cfgItem = ConfigManager.GetConfig<TaskBasicConfigItem2>(control.TaskID);
			if (type == cfgItem.CompleteType && CheckZhuxianIsComplete(cfgItem.CompleteType, cfgItem.Com_type1, cfgItem.Com_type2))
			{
				control.Btns[0].SetActive(false);
				control.Btns[1].SetActive(true);
			}
		}
	}
	/// <summary>
	/// btn1 and btn2 sit two levels below the row, so parent.parent reaches its TaskControll; btn1
	/// jumps to the task's target UI and btn2 submits. A click on the row itself submits only when
	/// the row reports Submitable.
	/// </summary>
	internal void OnTaskControllClick(GameObject sender)
	{
		if (sender.name == "btn1")
		{
			var control = sender.transform.parent.parent.GetComponent<TaskControll>();
			TaskBasicConfigItem2 cfgItem = ConfigManager.GetConfig<TaskBasicConfigItem2>(control.TaskID);
			GetTaskAction(cfgItem.GotoType,cfgItem.GotoId,cfgItem.Com_type1);
			return;
		}
		if (sender.name == "btn2")
		{
			var control = sender.transform.parent.parent.GetComponent<TaskControll>();
			m_lastSubTaskId = control.TaskID;
			m_lastTaskControll = control;
			StartCoroutine(WaitSubmitTask(control.TaskID));
		}
		else
		{
			var control = sender.transform.GetComponent<TaskControll>();
			if (control.Submitable)
			{
				m_lastSubTaskId = control.TaskID;
				m_lastTaskControll = control;
				StartCoroutine(WaitSubmitTask(control.TaskID));
			}
		}
	}
	/// <summary>
	/// Shared by the main, daily and achievement submit coroutines, so only one submit request runs
	/// at a time and clicks during it are dropped.
	/// </summary>
	bool m_submitting = false;
	IEnumerator WaitSubmitTask(string mTaskID)
	{
		if (m_submitting)
		{
			yield break;
		}
		m_submitting = true;
		// The flag is cleared only after the network coroutine completes.
		yield return StartCoroutine(m_net.SubmitTask(mTaskID, OnSubmitSuccess));
		m_submitting = false;
	}
	/// <summary>
	/// Main task submit callback: lowers the main red point counter, drops the task from the cached
	/// response, grants the rewards, removes the row and adds any follow-up tasks returned by the
	/// server.
	/// </summary>
	private void OnSubmitSuccess(TaskSubmitRes obj)
	{
		LocalStoreData.SRedPoint.IsAnyMainTaskCompleted--;
		if (CacheData.Task_zhuxianRes.tasks != null && CacheData.Task_zhuxianRes.tasks.ContainsKey(m_lastTaskControll.TaskID))
		{
			CacheData.Task_zhuxianRes.tasks.Remove(m_lastTaskControll.TaskID);
		}
		DealValue(obj);
		// Deactivating first hides the row at once, since Destroy only takes effect at the end of
		// the frame.
		m_lastTaskControll.gameObject.SetActive(false);
		Destroy(m_lastTaskControll.gameObject);
		Grid1.Reposition();
		if (obj.newTasks!=null)
		{
			foreach (var item in obj.newTasks)
			{
				OnReciveTaskRes(item.task_id);
			}
		}
		ShuaxinRedPoints();
	}
	/// <summary>
	/// Adds a placeholder TaskRes to the cache when the task map exists and lacks the id; a row is
	/// added either way.
	/// </summary>
	private void OnReciveTaskRes(string taskId)
	{
		if (CacheData.Task_zhuxianRes.tasks != null && ! CacheData.Task_zhuxianRes.tasks.ContainsKey(taskId))
		{
			TaskRes res = new TaskRes();
			res.task_id = taskId;
			CacheData.Task_zhuxianRes.tasks.Add(taskId, res);
		}
		TaskBasicConfigItem2 taskNode = ConfigManager.GetConfig<TaskBasicConfigItem2>(taskId);
		AddControl(taskNode);
		Grid1.Reposition();
	}
	
	/// <summary>
	/// Fields are negated reward amounts, e.g. gold 100, gold_bond 5, food 0 give Gold -100, Ingot
	/// -5, Food 0.
	/// </summary>
	private PlayerCost GetTaskRewardCost(TaskSubmitRes res)
	{
		PlayerCost cost = new PlayerCost()
		{
			Gold = -res.gold,
			Ingot = -res.gold_bond,
			Food = -res.food
		};

		return cost;
	}

	/// <summary>
	/// Built flags for the daily and achievement tabs, cleared by CloseSetting like m_isZhuxian.
	/// </summary>
	private bool m_isDay = false;
	private bool m_isAchievement = false;
	/// <summary>
	/// Requests daily data unless a previous response has set IsFirstOpenEveryDay and a cached
	/// response exists, in which case the cached copy is rebuilt directly.
	/// </summary>
	private void InitEveryDay()
	{
		m_isDay = true;
		if (!CacheData.IsFirstOpenEveryDay)
		{
			StartCoroutine(m_net.GetDailyTaskInfo(OnGetDailyTaskInfoRes));
		}
		else
		{
			if (CacheData.Task_everydayRes == null)
			{
				StartCoroutine(m_net.GetDailyTaskInfo(OnGetDailyTaskInfoRes));
			}
			else
			{
				OnGetDailyTaskInfoRes(CacheData.Task_everydayRes);
			}
		}
	}
	/// <summary>
	/// Same three-way click handling as OnTaskControllClick, but for daily rows and the daily
	/// submit request.
	/// </summary>
	internal void OnDayControllClick(GameObject sender)
	{
		switch (sender.name)
		{
			case "btn1":
				{
					var control = sender.transform.parent.parent.GetComponent<TaskControll>();
					TaskEveryDayConfigItem cfgItem = ConfigManager.GetConfig<TaskEveryDayConfigItem>(control.TaskID.ToString());
					GetTaskAction(cfgItem.GotoType, cfgItem.GotoId, cfgItem.Com_type1);
				}
				break;
			case "btn2":
				{
					var control = sender.transform.parent.parent.GetComponent<TaskControll>();
					m_lastSubTaskId = control.TaskID;
					m_lastTaskControll = control;
					StartCoroutine(WaitCompleteDailyTask(control.TaskID));
				}
				break;
			default:
				{
					var control = sender.transform.GetComponent<TaskControll>();
					if (control.Submitable)
					{
						m_lastSubTaskId = control.TaskID;
						m_lastTaskControll = control;
						StartCoroutine(WaitCompleteDailyTask(control.TaskID));
					}
				}
				break;
		}
	}
	IEnumerator WaitCompleteDailyTask(string mTaskID)
	{
		if (m_submitting)
		{
			yield break;
		}
		m_submitting = true;
		yield return StartCoroutine(m_net.CompleteDailyTask(OnCompleteDailyTaskRes, mTaskID));
		m_submitting = false;
	}
	/// <summary>
	/// Daily claim callback: records the task as claimed with value "1", persists the updated
	/// response, recounts the red point, shows reward popups, resets the matching TaskManager
	/// counter and removes the row.
	/// </summary>
	private void OnCompleteDailyTaskRes(TaskSubmitRes obj)
	{
		if (CacheData.Task_everydayRes != null)
		{
			if (CacheData.Task_everydayRes.finishInfos != null)
			{
				if (! CacheData.Task_everydayRes.finishInfos.ContainsKey(m_lastTaskControll.TaskID))
				{
					CacheData.Task_everydayRes.finishInfos.Add(m_lastTaskControll.TaskID, "1");
				}
			}
			else
			{
				// A null finishInfos is replaced by a new map so the claimed id is still recorded.
				CacheData.Task_everydayRes.finishInfos = new Dictionary<string, string>();
				CacheData.Task_everydayRes.finishInfos.Add(m_lastTaskControll.TaskID, "1");
			}
			//存储
			string body = JsonMapper.ToJson(CacheData.Task_everydayRes);
			LocalStoreData.STaskEveryDay.SetString("EveryDay", body);

			int anyDayTaskCompletedCount = 0;
			CacheData cache = AppRoot.GetInstance<CacheData>();
			// The recount runs only when dailyInfos exists; otherwise the daily counter is set to
			// 0.
			if (CacheData.Task_everydayRes != null && CacheData.Task_everydayRes.dailyInfos != null)
			{
				TaskEveryDayConfig tedc = ConfigManager.GetConfigs<TaskEveryDayConfig>();
				//求等级满足的任务
				foreach (TaskEveryDayConfigItem item1 in tedc.Datas)
				{
					if ((PlayerData.Lv >= item1.Min_lv) && (PlayerData.Lv <= item1.Max_lv))
					{
						bool isComplete = false;
						//已领取的任务需要先排除
						if (CacheData.Task_everydayRes.finishInfos != null && CacheData.Task_everydayRes.finishInfos.ContainsKey(item1.ID))
						{
							// Claimed tasks, now including the one just submitted, are left out of
							// the count.
							continue;
						}
						isComplete = cache.GetCompleteState(item1.CompleteType);
						if (isComplete)
							anyDayTaskCompletedCount++;
					}
				}
			}
			LocalStoreData.SRedPoint.IsAnyDayTaskCompleted = anyDayTaskCompletedCount;
		}
		// One popup per non-zero currency reward, each with its own fixed prop id and label.
		if (obj.gold!=0)
		{
			Debug.Log(obj.gold);
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500003",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500003", "获得金币*" + obj.gold, 0);
		}
		if (obj.food!=0)
		{
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500002",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500002", "获得酒*" + obj.food, 0);
		}
		if (obj.gold_bond!=0)
		{
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500001",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500001", "获得元宝*" + obj.gold_bond, 0);
		}

		// Must use the stored task id, as the response does not carry it.
		initEveryDayCount(m_lastSubTaskId);

		PlayerCost cost = GetTaskRewardCost(obj);
		PlayerData.Cost(cost);

		if (obj.bagItems!=null)
		{
			// All returned bag items are added to the player, but the loop below shows a popup
			// only for the first one.
			PlayerData.AddProp(obj.bagItems.Values.ToArray());
			foreach (var node in obj.bagItems)
			{
				GameData.BagPropData bgp = new GameData.BagPropData(node.Value);
				GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
				uimanager.ShowGetPropPanel(bgp, null, null,
					string.Empty, string.Empty, 0);
				break;
			}
		}
		
		PlayerData.Exp += obj.exp;
		if (obj.role!=null)
			PlayerData.SetData(obj.role);
		m_lastTaskControll.gameObject.SetActive(false);
		Destroy(m_lastTaskControll.gameObject);
		Grid2.Reposition();
		ShuaxinRedPoints();
	}
	/// <summary>
	/// For the task ids listed, zeroes the matching TaskManager counter and sets its paired flag;
	/// any other id changes nothing.
	/// </summary>
	private void initEveryDayCount(string taskId)
	{
		TaskManager manager = AppRoot.GetInstance<TaskManager>();
		switch (taskId)
		{
			case "9200101":
				manager.m_chibiCount = 0;
				manager.ischibi = true;
				break;
			case "9200201":
				manager.m_huodongCount = 0;
				manager.isHuodong = true;
				break;
			case "9200301":
				manager.m_putongCount = 0;
				manager.isputong = true;
				break;
			case "9200401":
				manager.m_lveduoCount = 0;
				manager.islveduo = true;
				break;
			case "9200501":
				manager.m_leagueGxCount = 0;
				manager.isleagueGx = true;
				break;
			case "9200601":
				manager.m_buyTiliCount = 0;
				manager.isbuyTili = true;
				break;
			case "9200701":
				manager.m_qianliCount = 0;
				manager.isQianli = true;
				break;
			case "9200801":
				manager.m_baifangCount = 0;
				manager.isBaifang = true;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Routes a task's go action; actionType 0 does nothing, and an actionId a type does not handle
	/// closes the task panel, which also shows the main UI through OnClose. An unknown actionType
	/// closes it too.
	/// </summary>
	public void GetTaskAction(int actionType, int actionId,int tj1)
	{
		if (actionType == 0)
			return;
		//建筑升级
		if (actionType == 1)
		{
			switch (actionId)
			{
				//碉堡
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildCastalLevelUpUI);
					break;
				//金矿
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildGoldMakerLevelUpUI);
					break;
				//俘虏营
				case 3:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildFoodMakerLevelUpUI);
					break;
				//兵营
				case 4:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildCampLevelUpUI);
					break;
				//城墙
				case 5:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildWallLevelUpUI);
					break;
				default:
					OnClose();
					break;
			}
		}
		//副本
		else if (actionType == 2)
		{
			Debug.Log(int.Parse("03"));
			// When the task's level condition tj1 is already reached, the map for actionId is
			// opened at once.
			if (tj1 <= LocalStoreData.SLevel.CurLevel)
			{
				LocalStoreData.SLevel.CurAreaMap = actionId;
				GameManager.LoadLevel("Game_MapS1", true, false);
				return;
			}
			int tj = LocalStoreData.SLevel.CurLevel;
			// Digits 2 and 3 of CurLevel are compared with actionId, e.g. CurLevel 10305 gives
			// "03", so 3; actionId 2 loads the map, actionId 4 shows the not-open message.
			int curid = int.Parse(tj.ToString().Substring(1, 2));
			if (curid >= actionId)
			{
				LocalStoreData.SLevel.CurAreaMap = actionId;
				GameManager.LoadLevel("Game_MapS1", true, false);
			}
			else
			{
				GameUIManager manager = AppRoot.GetInstance<GameUIManager>();
				manager.ShowWord("该关卡还未开放");
			}
		}
		//武将
		else if (actionType == 3)
		{
			switch (actionId)
			{
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
					break;
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
					break;
				case 3:
					GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
					break;
				case 4:
					GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
					break;
				default:
					OnClose();
					break;
			}
		}
		//体力界面
		else if (actionType == 4)
		{
			switch (actionId)
			{
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.StrenthUI);
					break;
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.StrenthUI);
					break;
				case 3:
					GameUIManager.Show(EmMainUIBtnFuncType.StrenthUI);
					break;
				default:
					OnClose();
					break;
			}
		}
		//武将招募&百将台
		else if (actionType == 5)
		{
			// actionId 1 opens SummonView and any other value opens MountainView, so this type
			// never closes the panel.
			EmMainUIBtnFuncType type = actionId == 1 ? 
				EmMainUIBtnFuncType.SummonView : EmMainUIBtnFuncType.MountainView;
			GameUIManager.Show(type);
		}
		//挖宝
		else if (actionType == 6)
		{
			switch (actionId)
			{
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.FriendUI);
					break;
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.FriendUI);
					break;
				case 3:
					GameUIManager.Show(EmMainUIBtnFuncType.FriendUI);
					break;
				default:
					OnClose();
					break;
			}
		}
		//干将坊 & 抽奖
		else if (actionType == 7)
		{
			switch (actionId)
			{
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildBarUI);
					break;
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildBarUI);
					break;
				case 3:
					GameUIManager.Show(EmMainUIBtnFuncType.BuildBarUI);
					break;
				//抽奖
				case 4:
					GameUIManager.Show(EmMainUIBtnFuncType.Lottery);
					break;
				default:
					OnClose();
					break;
			}
		}

		//联盟
		else if (actionType == 8)
		{
			// Below level 20 only a message is shown and nothing opens.
			if (PlayerData.Lv < 20)
			{
				GameUIManager manager = AppRoot.GetInstance<GameUIManager>();
				manager.ShowWord("需要主角达到20级");
				return ;  
			}
			switch (actionId)
			{
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.LeagueUi);
					break;
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.LeagueUi);
					break;
				default:
					OnClose();
					break;
			}
		}
		//商店
		else if (actionType == 9)
		{
			if (actionId == 1)
			{
				GameUIManager.Show(EmMainUIBtnFuncType.ShopUi);
			}
			else
			{
				OnClose();
			}
		}
		//VIP
		else if (actionType == 10)
		{
			if (actionId == 1)
			{
				GameUIManager.Show(EmMainUIBtnFuncType.VipUi);
			}
			else
			{
				OnClose();
			}
		}
		//煮酒论英雄
		else if (actionType == 11)
		{
			switch (actionId)
			{
				//精英
				case 1:
					GameUIManager.Show(EmMainUIBtnFuncType.SpecialBattle);
					break;
				//日常
				case 2:
					GameUIManager.Show(EmMainUIBtnFuncType.DialyBattle);
					break;
				//火烧楼船
				case 3:
					GameManager.LoadLevel("Game_Burning", false, false);
					break;
				//武将碎片
				case 4:
					GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
					uiManager.ShowInsUI<BattlePiece>("wujaingsuipian", 100);
					break;
				default:
					OnClose();
					break;
			}
		}
		//攻伐洛阳
		else if (actionType == 12)
		{
			// Below level 11 only a message is shown, whatever actionId is.
			if (PlayerData.Lv >= 11)
			{
				switch (actionId)
				{
					case 1:
						GameUIManager.Show(EmMainUIBtnFuncType.ToPvPScene);
						break;
					default:
						OnClose();
						break;
				}
			}
			else
			{
				GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
				gm.ShowWord("主角必须达到11级");
			}
		}
		//兑换卷轴
		else if (actionType == 13)
		{
			// An actionId other than 1 does nothing here, unlike the other types.
			if (actionId == 1)
			{
				GameUIManager.Show(EmMainUIBtnFuncType.BuyEngryUI);
			}
		}
		else
		{
			OnClose();
		}
	}
	#endregion

	#region 成就部分

	/// <summary>
	/// Uses the cached achievement response when present, otherwise requests it; unlike the daily
	/// tab there is no first-open check.
	/// </summary>
	private void InitAchievement()
	{
		m_isAchievement = true;
		if (CacheData.Task_chengjiuRes == null)
		{
			StartCoroutine(m_net.GetAchievementInfo(OnGetAchievementInfoRes));
		}
		else
		{
			OnGetAchievementInfoRes(CacheData.Task_chengjiuRes);
		}
	}

	private AchievementRes m_nowAchRes;
	/// <summary>
	/// Counts unclaimed achievements the player can claim, storing the count in TaskManager, then
	/// builds a row for each achievement not yet claimed whose prerequisite, if any, is done.
	/// </summary>
	private void OnGetAchievementInfoRes(AchievementRes obj)
	{
		CacheData.Task_chengjiuRes = obj;
		m_nowAchRes = obj;
		TaskManager manager = AppRoot.GetInstance<TaskManager>();
		if (obj.uncommitted == null)
		{
			manager.AnyAchieveCompletedCount = 0;
		}
		else
		{
			int anyAchieveCompletedCount = 0;
			foreach (var item in obj.uncommitted)
			{
				TaskAchievementConfigItem config = ConfigManager.GetConfig<TaskAchievementConfigItem>(item.Key);
				// An uncommitted achievement counts when the role level is within its inclusive
				// range and it has no prerequisite ("-1") or its prerequisite is already
				// completed.
				if (PlayerData.RoleData.level >= config.Min_lv && PlayerData.RoleData.level <= config.Max_lv)
				{
					if (config.Qianxu == "-1")
					{
						anyAchieveCompletedCount++;
						continue;
					}
					if (obj.completed!=null && obj.completed.ContainsKey(config.Qianxu))
					{
						anyAchieveCompletedCount++;
					}
				}
			}
			manager.AnyAchieveCompletedCount = anyAchieveCompletedCount;
		}


		TaskAchievementConfig cfg = ConfigManager.GetConfigs<TaskAchievementConfig>();
		foreach (var node in cfg.Datas)
		{
			// Root achievements need the player level in range; those already completed are
			// skipped and those in uncommitted get a completed row.
			if (node.Qianxu == "-1")
			{
				TaskAchievementConfigItem tci = ConfigManager.GetConfig<TaskAchievementConfigItem>(node.ID);
				if ((PlayerData.Lv >= tci.Min_lv) && (PlayerData.Lv <= tci.Max_lv))
				{
					bool isComplete = false;
					if (obj.completed != null && obj.completed.ContainsKey(node.ID))
					{
						continue;
					}
					if (obj.uncommitted != null && obj.uncommitted.ContainsKey(node.ID))
					{
						isComplete = true;
					}
					AddControl(node, isComplete);
				}
			}
			else
			{
				// Chained achievements appear only after their prerequisite is in completed; their
				// level range is not checked here.
				if (obj.completed!=null)
				{
					bool isComplete = false;
					if (obj.completed.ContainsKey(node.Qianxu.ToString()))
					{
						if (obj.completed.ContainsKey(node.ID))
						{
							continue;
						}
						if (obj.uncommitted != null && obj.uncommitted.ContainsKey(node.ID))
						{
							isComplete = true;
						}
						AddControl(node, isComplete);	
					}
				}
			}
			// These two calls run once per config entry, inside the loop.
			Grid3.Reposition();
			ShuaxinRedPoints();
		}
	}
	
	#endregion

	#region 添加控件
	
	/// <summary>
	/// Main rows decide completion themselves and raise the main red point counter for each
	/// complete one.
	/// </summary>
	private TaskControll AddControl(TaskBasicConfigItem2 cfg)
	{
		bool isComplete = CheckZhuxianIsComplete(cfg.CompleteType, cfg.Com_type1, cfg.Com_type2);
		if (isComplete)
			LocalStoreData.SRedPoint.IsAnyMainTaskCompleted++;
		return AddControl(cfg.ID, (EmTaskType)cfg.TaskType, cfg.Icon, cfg.Name, cfg.Des, cfg.AwardDes, isComplete, Grid1, OnTaskControllClick);
	}
	private TaskControll AddControl(TaskEveryDayConfigItem cfg, bool isComplete)
	{
		return AddControl(cfg.ID, (EmTaskType)cfg.TaskType, cfg.Icon, cfg.Name, cfg.Des, cfg.AwardDes, isComplete, Grid2, OnDayControllClick);
	}
	private TaskControll AddControl(TaskAchievementConfigItem cfg, bool isComplete)
	{
		return AddControl(cfg.ID, (EmTaskType)cfg.TaskType, cfg.Icon, cfg.Name, cfg.Des, cfg.AwardDes, isComplete, Grid3, OnAchControllClick);
	}
	/// <summary>
	/// Clones the row prefab under grid, resets scale and puts it at local z -1, forwards its
	/// events to the grid's parent object and wires the buttons and the row's UIButtonMessage to
	/// this object.
	/// </summary>
	private TaskControll AddControl(string taskid,EmTaskType type,string icon,string title,string des,string awarddes,bool iscompleted,UIGrid grid,Action<GameObject> funcname)
	{
		// UIButtonMessage calls by method name, so funcname must be a method of this component to
		// be reached.
		string funcStr = funcname.Method.Name;
		GameObject go = (GameObject)GameObject.Instantiate(Prefab_task);
		go.transform.parent = grid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0, 0, -1);
		var taskControl = go.GetComponent<TaskControll>();
		var forwardEvents = go.GetComponent<UIForwardEvents>();
		forwardEvents.target = grid.transform.parent.gameObject;
		taskControl.ShowData(taskid,type, icon, title, des,awarddes, iscompleted);
		taskControl.SetBtnsTarget(this.gameObject, funcStr);
		var mess = go.GetComponent<UIButtonMessage>();
		mess.target = this.gameObject;
		mess.functionName = funcStr;
		

		return taskControl;
	}
	
	
	#endregion

	/// <summary>
	/// Same three-way click handling as the other tabs, for achievement rows and the achievement
	/// finish request.
	/// </summary>
	public void OnAchControllClick(GameObject sender)
	{
		if (sender.name == "btn1")
		{
			var control = sender.transform.parent.parent.GetComponent<TaskControll>();
			TaskAchievementConfigItem cfgItem = ConfigManager.GetConfig<TaskAchievementConfigItem>(control.TaskID);
			GetTaskAction(cfgItem.GotoType, cfgItem.GotoId, cfgItem.Com_type1);
		}
		else if (sender.name == "btn2")
		{
			var control = sender.transform.parent.parent.GetComponent<TaskControll>();
			m_lastSubTaskId = control.TaskID;
			m_lastTaskControll = control;
			StartCoroutine(WaitFinishAchievementTask(control.TaskID));
		}
		else
		{
			var control = sender.transform.GetComponent<TaskControll>();

			if (control.Submitable)
			{
				m_lastSubTaskId = control.TaskID;
				m_lastTaskControll = control;
				StartCoroutine(WaitFinishAchievementTask(control.TaskID));
			}
		}
	}
	IEnumerator WaitFinishAchievementTask(string mTaskID)
	{
		if (m_submitting)
		{
			yield break;
		}
		m_submitting = true;
		yield return StartCoroutine(m_net.FinishAchievementTask(OnFinishAchievementTaskRes, mTaskID));
		m_submitting = false;
	}
	/// <summary>
	/// Achievement claim callback: DealValue moves the id to completed, the counter drops by one,
	/// and rows are added for every achievement whose prerequisite is the one just claimed.
	/// </summary>
	private void OnFinishAchievementTaskRes(TaskSubmitRes obj)
	{
		DealValue(obj);
		TaskManager manager = AppRoot.GetInstance<TaskManager>();
		manager.AnyAchieveCompletedCount--;
		Dictionary<string, TaskControll> tmp = new Dictionary<string, TaskControll>();
		
		TaskAchievementConfig cfg = ConfigManager.GetConfigs<TaskAchievementConfig>();
		//这个添加的可能已经withcompleted
		foreach (var node in cfg.Datas)
		{
			if (node.Qianxu == m_lastSubTaskId)
			{
				TaskControll tcontrol = AddControl(node, false);
				// tmp.Add throws if two config entries share an ID.
				tmp.Add(node.ID, tcontrol);
			}
		}
		// The claimed row is only deactivated here, not destroyed.
		m_lastTaskControll.gameObject.SetActive(false);
		if (tmp.Count > 0)
		{
			if (CacheData.Task_chengjiuRes.uncommitted != null)
			{
				foreach (var item in tmp)
				{
					// Follow-up achievements already met on the server are marked completed and
					// raise the counter again, e.g. claiming one that unlocks two met ones leaves
					// the count up by one overall.
					if (CacheData.Task_chengjiuRes.uncommitted.ContainsKey(item.Key))
					{
						TaskControll tcontrol = tmp[item.Key];
						tcontrol.SetCompleted();
						manager.AnyAchieveCompletedCount++;
					}
				}
			}
		}
			
		Grid3.Reposition();
		ShuaxinRedPoints();
	}
	/// <summary>
	/// Grants a submit response: shows currency popups, moves m_lastSubTaskId from uncommitted to
	/// completed in the achievement cache when present there, applies currency as a negated cost,
	/// adds items and experience and applies the returned role data. Main task submits also call
	/// it, so m_lastSubTaskId must parse as an int.
	/// </summary>
	private void DealValue(TaskSubmitRes obj)
	{
		if (obj.gold != 0)
		{
			Debug.Log(obj.gold);
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500003",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500003", "获得金币*" + obj.gold, 0);
		}
		if (obj.food != 0)
		{
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500002",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500002", "获得酒*" + obj.food, 0);
		}
		if (obj.gold_bond != 0)
		{
			GameData.ResPropData baseProp = new GameData.ResPropData
			{
				RealID = "5500001",
			};
			GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
			uimanager.ShowGetPropPanel(baseProp, null, null,
				"5500001", "获得元宝*" + obj.gold_bond, 0);
		}
		string iid_achievement = m_lastSubTaskId.ToString();
		Achievement newObj = new Achievement();
		newObj.uid = PlayerData.RoleData.uid;
		newObj.task_id = int.Parse(iid_achievement);
		newObj.done_time = string.Empty;
		// The cache is changed only when the id is in uncommitted, so ids of other task kinds
		// leave it as is.
		if (CacheData.Task_chengjiuRes != null && CacheData.Task_chengjiuRes.uncommitted != null && CacheData.Task_chengjiuRes.uncommitted.ContainsKey(iid_achievement))
		{
			CacheData.Task_chengjiuRes.uncommitted.Remove(iid_achievement);
			if (CacheData.Task_chengjiuRes.completed == null)
			{
				CacheData.Task_chengjiuRes.completed = new Dictionary<string, Achievement>();
				CacheData.Task_chengjiuRes.completed.Add(iid_achievement, newObj);
			}
			else
			{
				if (CacheData.Task_chengjiuRes.completed.ContainsKey(iid_achievement))
				{
					CacheData.Task_chengjiuRes.completed[iid_achievement] = newObj;
				}
				else
				{
					CacheData.Task_chengjiuRes.completed.Add(iid_achievement, newObj);
				}
			}	
		}
		PlayerCost cost = GetTaskRewardCost(obj);
		PlayerData.Cost(cost);
		if (obj.bagItems!=null)
		{
			foreach (var node in obj.bagItems)
			{
				SerData.SerBagPropData spd = node.Value;
				// The old count is read before AddProp below so the popup shows the change, e.g.
				// old 3 and new item_count 8 give 5.
				int oldCount = PlayerData.GetCountByBindex(spd.b_index);
				int changCount = Mathf.Abs(spd.item_count - oldCount);
				GameData.BagPropData bgp = new GameData.BagPropData(spd);
				GameUIManager uimanager = AppRoot.GetInstance<GameUIManager>();
				uimanager.ShowGetPropPanel(bgp, null, null,
					string.Empty, string.Empty, changCount);
				break;
			}
			PlayerData.AddProp(obj.bagItems.Values.ToArray());
		}
		PlayerData.Exp += obj.exp;
		if (obj.role!=null)
			PlayerData.SetData(obj.role);
	}


	/// <summary>
	/// Iterates from the last child down and destroys every child of trs.
	/// </summary>
	private void ClearChild(Transform trs)
	{
		int count = trs.childCount;
		for (int i = count - 1; i >= 0; i--)
		{
			Destroy(trs.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// Values are list indexes in SetVisible and match the red point order, so they must stay 0, 1
	/// and 2.
	/// </summary>
	public enum PanelType
	{
		Zhuxian = 0,
		Richang = 1,
		Rongyu = 2,
	}
}
