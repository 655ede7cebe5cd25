using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LingKingLib
{
    /// <summary>
    /// 资源加解密
    /// </summary>
    public static class Cryptography
    {
        /// <summary>
        /// DES解密（CBC，PKCS7填充）。密钥与向量均取密钥字符串UTF8编码的前8个字节（不足补0）
        /// </summary>
        /// <param name="data">密文</param>
        /// <param name="key">密钥字符串</param>
        /// <returns>明文</returns>
        public static byte[] DESDecrypt(byte[] data, string key)
        {
            var rgbKey = new byte[8];
            var bts = Encoding.UTF8.GetBytes(key);
            System.Array.Copy(bts, rgbKey, System.Math.Min(bts.Length, rgbKey.Length));

            using (var des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (var decryptor = des.CreateDecryptor(rgbKey, rgbKey))
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                    {
                        cs.Write(data, 0, data.Length);
                        cs.FlushFinalBlock();
                    }
                    return ms.ToArray();
                }
            }
        }
    }
}
