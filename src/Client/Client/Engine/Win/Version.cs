/// <summary>
/// 游戏版本号 "阶段.补丁.开发.资源" (PhaseVersion.PatchVersion.DevVersion.ResVersion).
/// 前三段为客户端版本, 客户端版本不同需整包更新(URL), 只有资源版本不同则下载资源补丁
/// </summary>
public class Version
{
    public Version(string version)
    {
        string[] parts = (version ?? string.Empty).Split('.');
        PhaseVersion = Part(parts, 0);
        PatchVersion = Part(parts, 1);
        DevVersion = Part(parts, 2);
        ResVersion = Part(parts, 3);
    }

    public int PhaseVersion { get; private set; }

    public int PatchVersion { get; private set; }

    public int DevVersion { get; private set; }

    public int ResVersion { get; private set; }

    /// <summary>
    /// 整包更新的地址
    /// </summary>
    public string URL { get; set; }

    public string ClientVersion
    {
        get { return PhaseVersion + "." + PatchVersion + "." + DevVersion; }
    }

    public string FullVersion
    {
        get { return ClientVersion + "." + ResVersion; }
    }

    // 缺少或不是数字的一段为0
    private static int Part(string[] parts, int index)
    {
        int value;
        if (index < parts.Length && int.TryParse(parts[index], out value))
        {
            return value;
        }
        return 0;
    }
}
