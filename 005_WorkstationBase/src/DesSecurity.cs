/*
 * AppConstants holds the key text and the UTF-8 code page. DesSecurity decrypts bytes with DES,
 * using that key as both key and IV, and returns the plaintext bytes typed as object.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Workstation.Base
{
    /// <summary>
    /// 激活码校验用常量
    /// </summary>
    public static class AppConstants
    {
        //DES加密的密钥（占位：真实密钥不在此处，DES不接受该长度，校验总是失败）
        public static readonly string Key = "YOUR_DES_KEY";
        //编码页（UTF-8）
        public static readonly int EnCodePage = 65001;
    }

    /// <summary>
    /// 使用DES加密算法
    /// </summary>
    public static class DesSecurity
    {
        /// <summary>
        /// DES解密（密钥同时作为向量）
        /// </summary>
        /// <param name="key">8字节密钥</param>
        /// <param name="data">密文</param>
        /// <returns>明文字节</returns>
        public static object Decrypt(string key, byte[] data)
        {
            // The UTF-8 bytes serve as both key and IV, so they must be exactly 8 bytes. Any other
            // length makes CreateDecryptor throw.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(keyBytes, keyBytes), CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                // Disposing the CryptoStream flushes the final padded block, so `ms` is read only
                // after that inner using has closed. A wrong key or corrupt data throws at that
                // point.
                return ms.ToArray();
            }
        }
    }
}
