/*
 * Runs the new-player guide. It waits until the game is ready, then restores the saved guide and
 * step from the local account, or uses fixed default IDs when there is no account. Level-up and
 * map-node-complete messages first load the guide config once through a coroutine. They then look
 * up a guide and step for the new level or the finished battle node, record it, and show the
 * scene's GuidePanel. Guide writes the current pair both to the properties and to the account, so
 * progress persists whenever an account exists.
 */
using LingKingLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手指引管理类
/// </summary>
public class GuideManager : MonoBehaviour,IMsgLevelUp,IMsgMapNodeComplete
{
    private GameUIManager m_ui;     //界面上的元素
    /// <summary>
    /// Loaded lazily by WaitLoadCfg and null until then; each handler yields to that coroutine
    /// before reading it.
    /// </summary>
    private GuideCfg m_cfg;
    private bool m_loading;

    //当前在引导哪一个?开关
    public String CurGuide
    {
        get;
        private set;
    }
    public String CurGuideStep
    {
        get;
        private set;
    }
    
    //开始
    IEnumerator Start()
    {
        // Polls once per frame; GetComponent and the account data are read only after GameManager
        // reports ready.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        m_ui = GetComponent<GameUIManager>();
        // The defaults are not saved back here, because Guide persists only when SAccount is
        // non-null.
        string curguide = LocalStoreData.SAccount != null ? LocalStoreData.SAccount.GuideCurIndex : "1001";
        string curstep = LocalStoreData.SAccount != null ? LocalStoreData.SAccount.GuideCurIndexStep : "1002";
        Guide(curguide,curstep);
    }

    void Awake()
    {
    }

    private System.Collections.IEnumerator WaitLoadCfg()
    {
        // Once the config has loaded, later calls return at once, so the file is read a single
        // time per component.
        if (m_cfg != null)
            yield break;
        if (m_loading)
            yield break;
        Loader loader = new Loader("cfg", EmResType.Guide, 9999f, ConfigManager.ResKey);
        // Nesting the loader's coroutine means m_cfg is assigned only after Load finishes;
        // GetContent yields null if nothing of type GuideCfg was produced.
        yield return StartCoroutine(loader.Load());
        m_cfg = loader.GetContent<GuideCfg>();
        Debug.Log(m_cfg == null);
        yield return 1;
        m_loading = false;
    }
    /// <summary>
    /// 最大等级提升的消息
    /// </summary>
    public IEnumerator OnLevelUp()
    {
        yield return StartCoroutine(WaitLoadCfg());
        int nowlv = PlayerData.Lv;
        // The level is used as a string key; a null result means no guide starts at this level.
        GuidelMapper guide = m_cfg.GetStepIDByLevel(nowlv.ToString());
        if (guide == null)
        {
            yield break;
        }
        GuideAndShow(guide.GuideID, guide.StepID);
    }
    private void GuideAndShow(string gid, string step)
    {
        Guide(gid, step);
        // Searches the whole scene for a GuidePanel; if none exists the step is still recorded but
        // nothing is shown.
        GuidePanel gp = UnityEngine.Object.FindObjectOfType<GuidePanel>();
        if (gp != null)
            gp.Show();
    }
    /// <summary>
    /// 开始引导步骤
    /// </summary>
    /// <param name="gid"></param>
    /// <param name="step"></param>
    public void Guide(String gid, String step)
    {
        CurGuide = gid;
        CurGuideStep = step;
        if (LocalStoreData.SAccount != null)
        {
            LocalStoreData.SAccount.GuideCurIndex = gid;
            LocalStoreData.SAccount.GuideCurIndexStep = step;
        }
    }
    public IEnumerator OnMapNodeComplete(IBattleArg arg)
    {
        Debug.Log("OnMapNodeComplete");
        // The cast on the next line depends on this ArgType check; other battle kinds never
        // trigger a guide.
        if (arg.ArgType == EmBattleArgType.PVENormal)
        {
            string nodeid = ((PVEBattleArg)arg).ChildID;

            yield return StartCoroutine(WaitLoadCfg());
            GuidelMapper guide = m_cfg.GetStepIDByBattle(nodeid);
            if (guide == null)
            {
                yield break;
            }
            // The node ID must be a numeric string. The guide shows only when the stored current
            // level is at or below it: with CurLevel 5, node "5" shows the guide, while with
            // CurLevel 6 it is skipped.
            int curid = int.Parse(nodeid);
            if (LocalStoreData.SLevel.CurLevel <= curid)
            {
                GuideAndShow(guide.GuideID, guide.StepID);
                Debug.Log("OnMapNodeCompleteEnd");
            }
        }
    }

    /// <summary>
    /// 跳转到下一个引导步骤
    /// </summary>
    /// <param name="step"></param>
    public void Next(EGuideStepsConfigItem step)
    {
        // Stays within the same GuideID and moves to the step named by NextID.
        GuideAndShow(step.GuideID, step.NextID);
    }
}
