using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 任务管理:主线任务的接取与提交,日常任务的次数统计,成就的红点计数
/// </summary>
public class TaskManager : MonoBehaviour
{
    #region 变量部分

    private NetworkManager m_net = null;

    //日常任务次数记录
    public int m_chibiCount;      //赤壁(特殊战役)
    public int m_huodongCount;    //活动关卡
    public int m_putongCount;     //普通征战
    public int m_lveduoCount;     //掠夺
    public int m_leagueGxCount;   //联盟贡献
    public int m_buyTiliCount;    //购买体力
    public int m_qianliCount;     //千里挑一
    public int m_baifangCount;    //拜访
    public int m_heroslCount;     //英雄升级
    public int m_helpfriendCount; //帮助好友
    public int m_saodangCount;    //扫荡
    public int m_equipSmeltCount; //装备熔炼

    //日常任务已领取,不再计数
    public bool ischibi;
    public bool isHuodong;
    public bool isputong;
    public bool islveduo;
    public bool isleagueGx;
    public bool isbuyTili;
    public bool isQianli;
    public bool isBaifang;
    public bool isequipSmelt;

    /// <summary>
    /// 已接取的主线任务
    /// </summary>
    public List<string> ZhuxianTaskId = new List<string>();

    //应答以方法名送到AppRoot上(NetworkManager.Require), 接取/提交时的参数先记下
    private bool m_reciveZhuxian;
    private string m_submitTaskId;

    #endregion

    #region MonoBehaviour

    internal void Awake()
    {
        m_net = GetComponent<NetworkManager>();
    }

    #endregion

    #region 成员部分

    /// <summary>
    /// 可领取的成就数(成就红点)
    /// </summary>
    public int AnyAchieveCompletedCount
    {
        get { return LocalStoreData.SRedPoint.IsAnyAchiveCompleted; }
        set { LocalStoreData.SRedPoint.IsAnyAchiveCompleted = value; }
    }

    #endregion

    #region 成员函数

    /// <summary>
    /// 接取任务
    /// </summary>
    /// <param name="taskId">任务id</param>
    /// <param name="isZhuxian">是否主线任务</param>
    public void ReciveTask(string taskId, bool isZhuxian)
    {
        m_reciveZhuxian = isZhuxian;
        StartCoroutine(m_net.ReciveTask(taskId, OnTaskReciveRes));
    }

    /// <summary>
    /// 提交任务
    /// </summary>
    public void SubmitTask(string taskId)
    {
        m_submitTaskId = taskId;
        StartCoroutine(m_net.SubmitTask(taskId, OnTaskSubmitRes));
    }

    #endregion

    #region 协议接收

    private void OnTaskReciveRes(TaskReciveRes obj)
    {
        if (m_reciveZhuxian && obj.task != null)
        {
            AddZhuxianTask(obj.task);
        }
    }

    private void OnTaskSubmitRes(TaskSubmitRes obj)
    {
        string taskId = m_submitTaskId;
        ZhuxianTaskId.Remove(taskId);
        if (CacheData.Task_zhuxianRes != null && CacheData.Task_zhuxianRes.tasks != null)
        {
            CacheData.Task_zhuxianRes.tasks.Remove(taskId);
        }

        //奖励
        PlayerCost cost = new PlayerCost()
        {
            Gold = -obj.gold,
            Ingot = -obj.gold_bond,
            Food = -obj.food
        };
        PlayerData.Cost(cost);
        if (obj.bagItems != null)
        {
            PlayerData.AddProp(obj.bagItems.Values.ToArray());
        }
        PlayerData.Exp += obj.exp;
        if (obj.role != null)
        {
            PlayerData.SetData(obj.role);
        }

        //新接任务
        if (obj.newTasks != null)
        {
            foreach (TaskRes task in obj.newTasks)
            {
                AddZhuxianTask(task);
            }
        }
    }

    private void AddZhuxianTask(TaskRes task)
    {
        if (!ZhuxianTaskId.Contains(task.task_id))
        {
            ZhuxianTaskId.Add(task.task_id);
        }
        if (CacheData.Task_zhuxianRes != null && CacheData.Task_zhuxianRes.tasks != null && !CacheData.Task_zhuxianRes.tasks.ContainsKey(task.task_id))
        {
            CacheData.Task_zhuxianRes.tasks.Add(task.task_id, task);
        }
    }

    #endregion
}
