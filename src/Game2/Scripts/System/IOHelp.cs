using System.IO;
using UnityEngine;

/// <summary>
/// 资源路径与本地保存
/// </summary>
public static class IOHelp
{
    /// <summary>
    /// 资源包文件扩展名
    /// </summary>
    private const string ResExt = ".unity3d";

    /// <summary>
    /// 更新下载的资源路径（可写目录）
    /// </summary>
    /// <param name="fname">资源名</param>
    /// <param name="restype">资源类型（目录名）</param>
    public static string GetDownloadResPath(string fname, string restype)
    {
        return Path.Combine(Path.Combine(Application.persistentDataPath, restype), fname + ResExt);
    }

    /// <summary>
    /// 随包发布的资源路径（StreamingAssets）
    /// </summary>
    /// <param name="fname">资源名</param>
    /// <param name="restype">资源类型（目录名）</param>
    public static string GetStreamResPath(string fname, string restype)
    {
        return Path.Combine(Path.Combine(Application.streamingAssetsPath, restype), fname + ResExt);
    }

    /// <summary>
    /// Resources下的资源路径，如Config/PropData
    /// </summary>
    /// <param name="fname">资源名</param>
    /// <param name="restype">资源类型</param>
    public static string GetResPathFromResource(string fname, EmResType restype)
    {
        return restype + "/" + fname;
    }

    /// <summary>
    /// 把更新包中的一个资源保存到下载目录，Loader之后从那里读取
    /// </summary>
    /// <param name="asset">资源（加密的资源包数据）</param>
    /// <param name="restype">资源类型（目录名）</param>
    public static void SaveToLocal(TextAsset asset, string restype)
    {
        var path = GetDownloadResPath(asset.name, restype);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, asset.bytes);
    }
}
