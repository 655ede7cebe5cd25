using UnityEngine;

/// <summary>
/// 界面容器: 记下界面预设名与层级, 界面显示后持有它的实例
/// </summary>
public class SUIContainer
{
    public SUIContainer(string name, int layer)
    {
        Name = name;
        Layer = layer;
    }

    /// <summary>
    /// 界面预设名(Resources/UI下)
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 层级, 见ELayerType
    /// </summary>
    public int Layer { get; private set; }

    /// <summary>
    /// 显示出来的界面实例, 未显示时为null
    /// </summary>
    public GameObject UI { get; internal set; }

    /// <summary>
    /// 取界面实例上的脚本
    /// </summary>
    public T GetPanel<T>() where T : Component
    {
        if (UI == null)
            return null;
        return UI.GetComponent<T>();
    }

    /// <summary>
    /// 界面实例上的面板脚本
    /// </summary>
    internal virtual SUIPanel BindPanel(GameObject ui)
    {
        return ui.GetComponent<SUIPanel>();
    }
}

/// <summary>
/// 指定面板类型的界面容器: 预设上没有面板脚本时挂上T
/// </summary>
public class SUIContainer<T> : SUIContainer where T : SUIPanel
{
    public SUIContainer(string name, int layer)
        : base(name, layer)
    {
    }

    /// <summary>
    /// 取界面实例上的面板脚本
    /// </summary>
    public T GetPanel()
    {
        return GetPanel<T>();
    }

    internal override SUIPanel BindPanel(GameObject ui)
    {
        var panel = base.BindPanel(ui);
        if (panel == null)
            panel = ui.AddComponent<T>();
        return panel;
    }
}
