/// <summary>
/// 任务类型
/// </summary>
public enum EmTaskType
{
    /// <summary>主线任务</summary>
    Main = 1,
}

/// <summary>
/// 任务子类型（任务配置中的数字）
/// </summary>
public enum EmTaskChildType
{
}

/// <summary>
/// 任务跳转行为
/// </summary>
public enum EmTaskAction
{
    None,
    OpenBuildingFactoryUI,
    OpenBuildingBarUI,
    OpenBuildingInfoUI,
    OpenShueishaUI,
    OpenHeroUI,
    OpenBagUI,
    OpenStrenthUI,
    OpenMapAreaUI,
    OpenMapWorldUI,
}
