using System.Collections;
using UnityEngine;

/// <summary>
/// 界面基类
/// 由SUIManager从预设创建: Awake取控件, OnUIShow接收显示参数, Start时先OnStart再以协程执行OnWaitStart;
/// Close -> OnClose -> 移出SUIManager并销毁.
/// </summary>
public class SUIPanel : MonoBehaviour
{
    private SUIManager m_uimanager;

    #region 属性

    /// <summary>
    /// 界面预设名
    /// </summary>
    internal string UIName { get; set; }

    /// <summary>
    /// 层级, 见ELayerType
    /// </summary>
    internal int Layer { get; set; }

    /// <summary>
    /// 已调用Close, 正在关闭
    /// </summary>
    internal bool Closing { get; private set; }

    /// <summary>
    /// 管理此界面的SUIManager
    /// </summary>
    public SUIManager UIManager
    {
        get
        {
            if (m_uimanager == null)
                m_uimanager = AppRoot.GetInstance<SUIManager>();
            return m_uimanager;
        }
        internal set { m_uimanager = value; }
    }

    /// <summary>
    /// 全屏界面: 遮住整个场景, 打开时界面占住焦点
    /// </summary>
    public virtual bool FullScreen
    {
        get { return false; }
    }

    /// <summary>
    /// 界面文字
    /// </summary>
    public LocalizationConfig Local
    {
        get { return AppRoot.GetInstance<LocalizationManager>().UIData; }
    }

    #endregion

    #region 生命周期

    internal virtual void Awake()
    {
    }

    private void Start()
    {
        OnStart();
        StartCoroutine(OnWaitStart());
    }

    /// <summary>
    /// 界面开始运行(第一帧前)
    /// </summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// 界面开始运行后的协程, 可在其中等待数据
    /// </summary>
    protected virtual IEnumerator OnWaitStart()
    {
        yield break;
    }

    /// <summary>
    /// 界面显示(每次ShowUI/ShowInsTipDialog都会调用)
    /// </summary>
    public virtual void OnUIShow(params object[] args)
    {
    }

    #endregion

    #region 关闭

    public void Close()
    {
        Closing = true;
        OnClose();
    }

    protected virtual void OnClose()
    {
        SUIManager.RemovePanel(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    internal void OnCloseBtnClick(GameObject sender)
    {
        Close();
    }

    protected void DestroyObject(Object obj)
    {
        Destroy(obj);
    }

    #endregion
}
