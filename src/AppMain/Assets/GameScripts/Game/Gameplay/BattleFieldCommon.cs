using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场基类：按战斗参数创建战场（背景、节点模型），管理战场节点与胜负状态
/// </summary>
public abstract class BattleFieldCommon : MonoBehaviour
{
    #region 设置
    /// <summary>
    /// 战场节点预制（BattleNode、AvatarCreator、HurtAction）
    /// </summary>
    public GameObject NodeLoader;

    /// <summary>
    /// 拖放武将上场的特效
    /// </summary>
    public GameObject AddGenNodeEftPrefab;

    /// <summary>
    /// Boss 身上的特效
    /// </summary>
    public GameObject BossEftPrefab;

    /// <summary>
    /// 战场摄像机动画，结束时关闭
    /// </summary>
    public GameObject CameraAni;

    /// <summary>
    /// 战场左边界，右边的单位越过它即离开战场
    /// </summary>
    public float Xmin = -20f;

    /// <summary>
    /// 战场右边界，左边的单位越过它即离开战场
    /// </summary>
    public float Xmax = 20f;

    /// <summary>
    /// 大招特写界面
    /// </summary>
    [SerializeField]
    protected CameraSkillUI m_effectUI;
    #endregion

    private BattleUI m_ui;
    private int m_nodeCount;

    #region 属性
    /// <summary>
    /// 战斗参数
    /// </summary>
    public IBattleArg Arg { get; private set; }

    /// <summary>
    /// 战场上的节点
    /// </summary>
    public List<BattleNode> Nodes { get; private set; }

    /// <summary>
    /// 战斗结算数据
    /// </summary>
    public BattleConsumeBase Consume { get; protected set; }

    /// <summary>
    /// 战斗已开始
    /// </summary>
    public bool GameStart { get; protected set; }

    /// <summary>
    /// 战斗已结束
    /// </summary>
    public bool GameOver { get; protected set; }

    /// <summary>
    /// 是否胜利
    /// </summary>
    public bool IsWin { get; protected set; }

    /// <summary>
    /// 战斗界面
    /// </summary>
    public BattleUI UI
    {
        get
        {
            if (m_ui == null)
            {
                m_ui = GetComponent<BattleUI>();
            }
            return m_ui;
        }
    }
    #endregion

    #region 创建战场
    /// <summary>
    /// 创建战场
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    protected IEnumerator CreateBattle(IBattleArg arg)
    {
        Arg = arg;
        Nodes = new List<BattleNode>();
        GameStart = false;
        GameOver = false;
        IsWin = false;
        yield return StartCoroutine(OnCreateBattle(arg));
    }

    /// <summary>
    /// 各种战场的创建
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    protected abstract IEnumerator OnCreateBattle(IBattleArg arg);

    /// <summary>
    /// 绘制战场背景
    /// </summary>
    /// <param name="bgname"></param>
    /// <returns></returns>
    protected IEnumerator DrawBg(string bgname)
    {
        GameObject pref = Resources.Load("BattleBg/" + bgname) as GameObject;
        GameObject go = (GameObject)Instantiate(pref);
        yield return 1;
        OnDrawBg(go);
    }

    /// <summary>
    /// 绘制战场附加
    /// </summary>
    /// <param name="go"></param>
    protected virtual void OnDrawBg(GameObject go)
    {
    }

    /// <summary>
    /// 显示战斗界面
    /// </summary>
    protected void InitUI()
    {
        UI.ShowUI();
    }

    /// <summary>
    /// 创建节点的模型与AI
    /// </summary>
    /// <param name="loader">节点（NodeLoader 的实例）</param>
    /// <param name="pos"></param>
    /// <param name="isleft"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    protected IEnumerator CreateModel(GameObject loader, Vector3 pos, bool isleft, BattleNodeData data)
    {
        loader.collider.enabled = false;
        loader.transform.position = pos;
        AvatarCreator avatar = loader.GetComponent<AvatarCreator>();
        avatar.Angle = new Vector3(0, isleft ? 90 : -90, 0);
        avatar.Scale = new Vector3(data.Size, data.Size, data.Size);
        yield return StartCoroutine(avatar.CreateModel(data.ModelID, false));
        if (this is BattleField)
        {
            //布阵战场上的节点不战斗,不加AI(同BattleUIPanelCommon.WaitDrag)
            yield return StartCoroutine(avatar.AddAI(data.DefaultModel));
        }
        avatar.PlayAni(EmAnimation.Idle11);
        loader.collider.enabled = true;
    }
    #endregion

    #region 节点
    /// <summary>
    /// 节点加入战场
    /// </summary>
    /// <param name="data"></param>
    /// <param name="isleft"></param>
    /// <param name="row"></param>
    /// <param name="node"></param>
    /// <param name="index">在 Nodes 中的位置，-1 为末尾</param>
    protected void AddNode(BattleNodeData data, bool isleft, int row, BattleNode node, int index = -1)
    {
        //建筑保留场景中的名字，其余节点取唯一的名字
        if (data.HeroType != -1)
        {
            m_nodeCount++;
            node.name = string.Format("{0}_{1}", data.CfgID, m_nodeCount);
        }
        node.Init(this, data, isleft, row);
        if (index >= 0 && index <= Nodes.Count)
        {
            Nodes.Insert(index, node);
        }
        else
        {
            Nodes.Add(node);
        }
        if (GameStart && !GameOver)
        {
            node.ReStart();
        }
    }

    /// <summary>
    /// 战场删除节点
    /// </summary>
    /// <param name="node"></param>
    public virtual void DelNode(BattleNode node)
    {
        if (node == null || Nodes == null)
        {
            return;
        }
        node.Hp = 0;
        Nodes.Remove(node);
        Destroy(node.gameObject, node.DeadDelay);
    }

    /// <summary>
    /// 按名字取建筑等静态节点
    /// </summary>
    /// <param name="nodename"></param>
    /// <returns></returns>
    public BattleNode GetStaticNode(string nodename)
    {
        if (Nodes == null)
        {
            return null;
        }
        foreach (BattleNode node in Nodes)
        {
            if (node != null && node.name == nodename)
            {
                return node;
            }
        }
        return null;
    }
    #endregion

    #region 结束
    /// <summary>
    /// 放弃战斗
    /// </summary>
    public void GiveUp()
    {
        if (GameOver)
        {
            return;
        }
        IsWin = false;
        GameOver = true;
    }

    /// <summary>
    /// 战场退出，回到战斗前的场景
    /// </summary>
    public virtual void BattleExit()
    {
        Time.timeScale = 1;
        GameManager.LoadLevel(Arg.BackLevel, true);
    }
    #endregion
}
