/// <summary>
/// 装备提示面板的操作(GameUIManager.ShowEquipTip 的 compound 参数)
/// </summary>
public static class NewEquipTipOperation
{
    /// <summary>
    /// 仅查看,不合成
    /// </summary>
    public const int OnlyShow = 0;
}
