using System.Collections.Generic;

/// <summary>
/// 防守阵型（加密后存于服务器的 formation）
/// </summary>
public class PvPDefData
{
    public List<RedHeroDefItem> redheros;

    public List<BlackHeroDefItem> blackheros;
}
