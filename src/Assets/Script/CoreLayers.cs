/// <summary>
/// Unity层: 数值为层号, ToString()为层名
/// </summary>
public enum CoreLayers
{
    Water = 4,
    UI = 5,
}
