/*
 * Hashes passwords with MD5 and sends configuration values through AESEncrypt's Base64 helpers,
 * passing the same second argument for encryption and decryption.
 */
using System.Security.Cryptography;
using System.Text;

namespace Fennemex.Common
{
    /// <summary>
    /// 客户端密钥：密码摘要及配置项加解密
    /// </summary>
    public static class ClientKey
    {
        /// <summary>
        /// MD5摘要（32位小写十六进制）
        /// </summary>
        public static string GetMD5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                // Null input hashes like an empty string. Each of the 16 digest bytes becomes two
                // lowercase hex digits, so the result is always 32 characters.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public static string AESEncrypt(string input)
        {
            return Common.AESEncrypt.EncryptToBase64(input, string.Empty);
        }

        public static string AESDecrypt(string input)
        {
            return Common.AESEncrypt.DecryptFromBase64(input, string.Empty);
        }
    }
}
