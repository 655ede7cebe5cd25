using System.Collections;
using GameData;
using UnityEngine;

/// <summary>
/// 战斗界面基类: 布阵界面(BattleDefUIPanel)与战斗中界面(BattleInUIPanel)
/// Init绑定战场: OnInitData -> 武将按钮 -> 兵种按钮 -> OnInitDataComplete;
/// 按住武将按钮时生成武将节点跟着鼠标拖动, 松开时交给子类的OnDragEnd放到战场上.
/// </summary>
public abstract class BattleUIPanelCommon : SUIPanel
{
    /// <summary>
    /// 武将按钮的格子
    /// </summary>
    public UIGrid RedGrid;

    /// <summary>
    /// 兵种按钮的格子
    /// </summary>
    public UIGrid BlackGrid;

    /// <summary>
    /// 拖到战场上的节点预设(带AvatarCreator与BattleNode)
    /// </summary>
    public GameObject NodePrefab;

    /// <summary>
    /// 正在从界面拖出的武将
    /// </summary>
    private HeroData m_dragdata;

    private GodViewBehivor m_godview;

    #region 属性

    /// <summary>
    /// 绑定的战场
    /// </summary>
    public BattleFieldCommon Battle { get; private set; }

    /// <summary>
    /// 界面上的武将、兵种数据(界面预设上的BattleUIDataCommon)
    /// </summary>
    protected BattleUIDataCommon Data { get; private set; }

    /// <summary>
    /// 界面所处阶段
    /// </summary>
    protected abstract EmState State { get; }

    /// <summary>
    /// 最后按下的武将按钮
    /// </summary>
    protected GameObject Selectbtn { get; private set; }

    /// <summary>
    /// 最后按下的武将类型(红将为0, 兵种为兵种类型)
    /// </summary>
    protected int Curherotype { get; private set; }

    /// <summary>
    /// 正在拖动
    /// </summary>
    public bool Draging { get; protected set; }

    /// <summary>
    /// 拖动的节点是从界面按钮拖出的(否则是战场上已有的节点)
    /// </summary>
    public bool DragFromUI { get; protected set; }

    /// <summary>
    /// 拖动中的节点
    /// </summary>
    public GameObject DragGo { get; private set; }

    /// <summary>
    /// 拖动中节点的模型配置(攻击范围)
    /// </summary>
    public ModelConfigItem HeroData { get; private set; }

    #endregion

    internal override void Awake()
    {
        base.Awake();
        Data = GetComponent<BattleUIDataCommon>();
    }

    /// <summary>
    /// 绑定战场, 初始化界面数据与按钮
    /// </summary>
    public void Init(BattleFieldCommon battle)
    {
        Battle = battle;
        OnInitData();
        InitRedHeroControl();
        InitBlackHeroControl();
        OnInitDataComplete();
    }

    #region 子类实现

    protected abstract void OnInitData();

    protected virtual void OnInitDataComplete()
    {
    }

    protected abstract void InitRedHeroControl();

    protected abstract void InitBlackHeroControl();

    /// <summary>
    /// 开始从界面拖出节点
    /// </summary>
    protected abstract void OnDragStart(GameObject loader);

    /// <summary>
    /// 松开拖动的节点
    /// </summary>
    public abstract void OnDragEnd(GameObject loader, HeroData herodata, ModelConfigItem modeldata);

    /// <summary>
    /// 倒计时, isgame: 战斗中(否则为出兵准备)
    /// </summary>
    public virtual void SetTime(int time, bool isgame)
    {
    }

    /// <summary>
    /// 资源显示, restype: 0血量 1金币 2粮食
    /// </summary>
    public virtual void SetRes(int value, bool isleft, int restype)
    {
    }

    public virtual int GetRes(bool isleft, int restype)
    {
        return 0;
    }

    public virtual void ShowChangeBtn(bool tf)
    {
    }

    #endregion

    #region 拖动

    /// <summary>
    /// 设置拖动中的节点, destroyold: 销毁原来拖动的节点(没能放下)
    /// </summary>
    protected void SetDragGO(GameObject go, ModelConfigItem modeldata, bool destroyold)
    {
        if (destroyold && DragGo != null)
        {
            Destroy(DragGo);
        }
        DragGo = go;
        HeroData = modeldata;
    }

    /// <summary>
    /// 按下武将按钮: 生成节点开始拖动
    /// </summary>
    internal void OnHeroBtnPress(GameObject sender)
    {
        if (Draging)
        {
            return;
        }
        UIHeroData uidata = sender.GetComponent<UIHeroData>();
        if (uidata == null || uidata.Data == null)
        {
            return;
        }
        BlackHeroBattleData blackdata = uidata.Data.Data as BlackHeroBattleData;
        //布阵时士兵不计数量(BattleUIData.Init清零), 战斗中没有士兵了不能再出
        if (State == EmState.Battle && blackdata != null && (int)blackdata.Count <= 0)
        {
            return;
        }
        StartCoroutine(WaitDrag(sender, uidata.Data));
    }

    /// <summary>
    /// 松开武将按钮: 放下拖动的节点
    /// </summary>
    internal void OnHeroBtnRelease(GameObject sender)
    {
        if (!Draging || !DragFromUI || sender != Selectbtn)
        {
            return;
        }
        Draging = false;
        OnDragEnd(DragGo, m_dragdata, HeroData);
    }

    private IEnumerator WaitDrag(GameObject sender, HeroData data)
    {
        Selectbtn = sender;
        Curherotype = data.Data.HeroType;
        m_dragdata = data;
        m_godview = Camera.main.GetComponent<GodViewBehivor>();

        GameObject loader = (GameObject)Instantiate(NodePrefab);
        loader.collider.enabled = false;
        AvatarCreator avatar = loader.GetComponent<AvatarCreator>();
        avatar.Angle = new Vector3(0, 90, 0);
        int zscale = State == EmState.Battle ? 1 : -1;
        avatar.Scale = new Vector3(1, 1, zscale);
        DragFromUI = true;
        Draging = true;
        SetDragGO(loader, data.ModelData, false);
        OnDragStart(loader);
        MoveDragGo();

        yield return StartCoroutine(avatar.CreateModel(data.ModelName, false));
        if ((Battle as BattleField) != null && DragGo == loader)
        {
            yield return StartCoroutine(avatar.AddAI(data.ModelData.DefaultModel));
        }
        if (DragGo != loader)
        {
            //加载中已松开
            yield break;
        }
        avatar.PlayAni(EmAnimation.Idle11);
        loader.collider.enabled = true;
        while (Draging && DragGo == loader)
        {
            MoveDragGo();
            yield return 1;
        }
    }

    /// <summary>
    /// 拖动中的节点跟随鼠标在战场上的位置
    /// </summary>
    private void MoveDragGo()
    {
        if (m_godview != null && m_godview.InCam)
        {
            DragGo.transform.position = m_godview.MousePoint.MouseWorldPoint;
        }
    }

    #endregion
}
