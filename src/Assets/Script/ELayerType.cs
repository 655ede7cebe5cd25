/// <summary>
/// 界面层级(SUIContainer的layer), 数值越大越靠前; 界面放在SUIManager.Root下 z = -layer 处
/// </summary>
public enum ELayerType
{
    Window = 100,   // 窗口: 主界面与各功能界面, 同层只开一个
    Tip = 300,      // 提示框, 确认框
    SoftBoot = 390, // 软引导
    Guide = 400,    // 新手引导
    Loading = 500,  // 网络等待, 消息框
}
