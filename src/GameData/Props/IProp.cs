namespace GameData
{
    /// <summary>
    /// 道具（背包道具、装备、配置道具、资源）
    /// </summary>
    public interface IProp
    {
        string RealID { get; }

        int Count { get; }

        int Grade { get; }

        EmPropType PropType { get; }
    }
}
