/// <summary>
/// 轮盘奖励类型(TableField的奖励预设:道具、装备、金币、酒、元宝)
/// </summary>
public enum PriceType
{
    Item,
    Equip,
    Gold,
    Wine,
    YuanBao,
}
