using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理器
/// 界面预设按名字从Resources/UI加载, 实例放在Root下, z = -层级.
/// ShowUI: 打开界面, 同层的其它界面被它替换(直接销毁, 不回调OnClose);
/// ShowInsTipDialog: 在同层最上面叠加一个提示框;
/// 同名界面已打开时两者都复用它, 重新调用OnUIShow.
/// 背景遮罩放在最上面一个要遮罩的界面后面; 有遮罩或全屏界面时界面占住焦点(Fouced), 场景不响应拖动点击.
/// </summary>
public class SUIManager : MonoBehaviour
{
    /// <summary>
    /// 界面预设在Resources下的目录
    /// </summary>
    private const string c_uipath = "UI/";
    /// <summary>
    /// 场景中放界面的节点
    /// </summary>
    private const string c_rootpath = "/UI/Camera/Panel";
    /// <summary>
    /// 消息框预设
    /// </summary>
    private const string c_msgui = "msgui";
    /// <summary>
    /// 同层叠加的界面之间的z间距
    /// </summary>
    private const float c_stackgap = 10f;

    /// <summary>
    /// 打开的界面, 按层级; 每层按打开顺序, 后开的在上
    /// </summary>
    private static readonly Dictionary<int, List<SUIPanel>> s_layers = new Dictionary<int, List<SUIPanel>>();

    private GameObject m_root;
    private GameObject m_bgmask;
    /// <summary>
    /// 要背景遮罩的界面
    /// </summary>
    private readonly List<SUIPanel> m_maskowners = new List<SUIPanel>();
    /// <summary>
    /// 正在执行OnUIShow的界面
    /// </summary>
    private SUIPanel m_showing;

    #region 属性

    /// <summary>
    /// 界面的父节点(场景里的UI/Camera/Panel, 场景中没有时建一个)
    /// </summary>
    public GameObject Root
    {
        get
        {
            if (m_root == null)
                m_root = FindOrCreateRoot();
            return m_root;
        }
    }

    /// <summary>
    /// 界面是否占住了焦点: 有遮罩的界面或全屏界面打开着
    /// </summary>
    public bool Fouced
    {
        get
        {
            if (MaskOwners().Count > 0)
                return true;
            foreach (var panel in OpenPanels())
            {
                if (panel.FullScreen)
                    return true;
            }
            return false;
        }
    }

    #endregion

    #region 显示界面

    /// <summary>
    /// 打开界面, 替换同层的其它界面
    /// </summary>
    public IEnumerator ShowUI(SUIContainer uic, params object[] args)
    {
        var panel = FindPanel(uic);
        if (panel == null)
        {
            panel = CreatePanel(uic);
            if (panel == null)
                yield break;
        }
        ReplaceLayer(uic.Layer, panel);
        ShowPanel(uic, panel, args);
    }

    /// <summary>
    /// 在同层最上面叠加一个提示框
    /// </summary>
    public IEnumerator ShowInsTipDialog(SUIContainer uic, params object[] args)
    {
        var panel = FindPanel(uic);
        if (panel == null)
        {
            panel = CreatePanel(uic);
            if (panel == null)
                yield break;
        }
        ShowPanel(uic, panel, args);
    }

    /// <summary>
    /// 某层打开着的界面
    /// </summary>
    public static List<SUIPanel> GetPanelInLayer(int layer)
    {
        var list = GetLayer(layer);
        list.RemoveAll(p => p == null);//随场景销毁的界面
        return new List<SUIPanel>(list);
    }

    /// <summary>
    /// 显示错误信息
    /// </summary>
    public virtual void ShowError(string str, LogType type, string realmsg, string trace)
    {
        StartCoroutine(WaitShowError(type.ToString(), str));
    }

    private IEnumerator WaitShowError(string title, string msg)
    {
        var uic = new SUIContainer<MsgPanelCommon>(c_msgui, (int)ELayerType.Loading);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var panel = uic.GetPanel<MsgPanelCommon>();
        if (panel != null)
            panel.ShowMsg(title, msg);
    }

    private static SUIPanel FindPanel(SUIContainer uic)
    {
        foreach (var panel in GetPanelInLayer(uic.Layer))
        {
            if (panel.UIName == uic.Name)
                return panel;
        }
        return null;
    }

    private SUIPanel CreatePanel(SUIContainer uic)
    {
        var prefab = Resources.Load(c_uipath + uic.Name) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UI prefab not found: " + uic.Name);
            return null;
        }
        var go = (GameObject)Instantiate(prefab);
        go.name = uic.Name;
        go.transform.parent = Root.transform;
        go.transform.localScale = Vector3.one;
        var panel = uic.BindPanel(go);
        panel.UIName = uic.Name;
        panel.Layer = uic.Layer;
        panel.UIManager = this;
        return panel;
    }

    private void ShowPanel(SUIContainer uic, SUIPanel panel, object[] args)
    {
        var list = GetLayer(uic.Layer);
        list.Remove(panel);
        list.Add(panel);
        panel.transform.localPosition = new Vector3(0, 0, -(uic.Layer + c_stackgap * (list.Count - 1)));
        uic.UI = panel.gameObject;

        m_showing = panel;
        panel.OnUIShow(args);
        m_showing = null;
        RefreshMask();
    }

    /// <summary>
    /// 同层的其它界面被新界面替换
    /// </summary>
    private static void ReplaceLayer(int layer, SUIPanel keep)
    {
        foreach (var panel in GetPanelInLayer(layer))
        {
            if (panel == keep)
                continue;
            RemovePanel(panel);
            Destroy(panel.gameObject);
        }
    }

    /// <summary>
    /// 界面关闭, 移出管理
    /// </summary>
    internal static void RemovePanel(SUIPanel panel)
    {
        List<SUIPanel> list;
        if (!s_layers.TryGetValue(panel.Layer, out list) || !list.Remove(panel))
            return;
        if (panel.UIManager != null)
            panel.UIManager.RefreshMask();
    }

    private static List<SUIPanel> GetLayer(int layer)
    {
        List<SUIPanel> list;
        if (!s_layers.TryGetValue(layer, out list))
        {
            list = new List<SUIPanel>();
            s_layers.Add(layer, list);
        }
        return list;
    }

    /// <summary>
    /// 打开着的界面, 从下到上
    /// </summary>
    private static List<SUIPanel> OpenPanels()
    {
        var layers = new List<int>(s_layers.Keys);
        layers.Sort();
        var panels = new List<SUIPanel>();
        foreach (var layer in layers)
        {
            panels.AddRange(GetPanelInLayer(layer));
        }
        return panels;
    }

    private static GameObject FindOrCreateRoot()
    {
        Transform parent = null;
        var path = string.Empty;
        foreach (var part in c_rootpath.TrimStart('/').Split('/'))
        {
            path = path + "/" + part;
            var go = GameObject.Find(path);
            if (go == null)
            {
                go = new GameObject(part);
                go.layer = (int)CoreLayers.UI;
                go.transform.parent = parent;
            }
            parent = go.transform;
        }
        return parent.gameObject;
    }

    #endregion

    #region 背景遮罩

    /// <summary>
    /// 在正在显示的界面(不在显示过程中时为最上面的界面)后面显示背景遮罩
    /// </summary>
    public void ShowBgMask()
    {
        var owner = m_showing;
        if (owner == null)
        {
            var panels = OpenPanels();
            if (panels.Count > 0)
                owner = panels[panels.Count - 1];
        }
        if (owner != null && !m_maskowners.Contains(owner))
            m_maskowners.Add(owner);
        RefreshMask();
    }

    /// <summary>
    /// 去掉正在关闭的界面(没有时为最上面的界面)的背景遮罩
    /// </summary>
    public void HideBgMask()
    {
        var owners = MaskOwners();
        SUIPanel owner = null;
        for (var i = owners.Count - 1; i >= 0; i--)
        {
            if (owners[i].Closing)
            {
                owner = owners[i];
                break;
            }
        }
        if (owner == null && owners.Count > 0)
            owner = owners[owners.Count - 1];
        if (owner != null)
            m_maskowners.Remove(owner);
        RefreshMask();
    }

    /// <summary>
    /// 打开着的要遮罩的界面, 从下到上
    /// </summary>
    private List<SUIPanel> MaskOwners()
    {
        var owners = OpenPanels().FindAll(p => m_maskowners.Contains(p));
        m_maskowners.RemoveAll(p => !owners.Contains(p));
        return owners;
    }

    private void RefreshMask()
    {
        var owners = MaskOwners();
        if (owners.Count == 0)
        {
            if (m_bgmask != null)
                m_bgmask.SetActive(false);
            return;
        }
        var top = owners[owners.Count - 1];
        if (m_bgmask == null)
            m_bgmask = CreateBgMask();
        m_bgmask.SetActive(true);
        m_bgmask.transform.localPosition = top.transform.localPosition + new Vector3(0, 0, 1f);
    }

    private GameObject CreateBgMask()
    {
        var go = new GameObject("bgmask");
        go.layer = (int)CoreLayers.UI;
        go.transform.parent = Root.transform;
        go.transform.localScale = Vector3.one;
        go.AddComponent<BoxCollider>();//挡住下层的点击
        return go;
    }

    #endregion
}
