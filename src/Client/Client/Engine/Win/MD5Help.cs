using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5
/// </summary>
public static class MD5Help
{
    /// <summary>
    /// 文本(UTF8)的MD5, 32位小写十六进制
    /// </summary>
    public static string CalMd5(string str)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
