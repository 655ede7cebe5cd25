using System.Collections.Generic;
using SerData;

/// <summary>
/// 加密的服务器返回（message 为密文）
/// </summary>
public interface IEncRes
{
    string message { get; }
}

/// <summary>
/// 加密返回解密后的数据，tag 参与下一次的密钥
/// </summary>
public interface IEncTag
{
    string tag { get; }
}

/// <summary>
/// 战斗开始的返回
/// </summary>
public interface IStartRes
{
}

/// <summary>
/// 战斗奖励
/// </summary>
public interface IReward
{
    List<SerBagPropData> items { get; }

    List<int> itemsCount { get; }
}

/// <summary>
/// 可能带有升级数据的返回
/// </summary>
public interface ILevelUpable
{
}

/// <summary>
/// 带有倍数的返回
/// </summary>
public interface IMultipleActive
{
}

/// <summary>
/// 可以领取多个物品的返回（GetManyItem 显示）
/// </summary>
public interface IItemGetable
{
    List<SerBagPropData> BagItems { get; }

    List<int> ItemCounts { get; }

    int Gold { get; }

    int Food { get; }

    int Ingot { get; }
}

/// <summary>
/// 带有防守阵型的数据
/// </summary>
public interface IFormation
{
    string Formation { get; }
}

/// <summary>
/// 抽奖信息
/// </summary>
public interface ILotteryData
{
}
