/*
 * Converts text to AES ciphertext and back, with each method building its own cipher in ECB mode
 * with PKCS7 padding, keyed by the UTF-8 bytes of AES_KEY. Because every method uses the same
 * settings, ciphertext from any encrypt method can be read by either decrypt method.
 * EncryptToBase64 pairs with DecryptFromBase64 through Base64 text, while Encrypt0 and Encrypt
 * return raw bytes for Decrypt. Nothing is shared between calls but the two static fields, and
 * each cipher is cleared once its work is done.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;


namespace Fennemex.Common
{
    /// <summary>
    /// 使用AES加密算法
    /// </summary>
    public class AESEncrypt
    {

        //AES加密的密钥和向量
        private static readonly string AES_TYPE = "YOUR_AES_TYPE";
        /// <summary>
        /// The UTF-8 byte length of this string must be 16, 24 or 32, because every method assigns
        /// those bytes as the AES key and the Key setter rejects other sizes.
        /// </summary>
        private static readonly string AES_KEY = "YOUR_AES_KEY_16B";

        /// <summary>
        /// 使用AES加密
        /// </summary>
        /// <param name="input">需要加密的字符串</param>
        /// <param name="key">加密密钥</param>
        /// <returns></returns>
        public static string EncryptToBase64(string input, string key)
        {
            // Returned as the empty string if encryption throws, since the catch below swallows
            // the exception.
            string output = string.Empty;


            byte[] toEncryptArray = Encoding.UTF8.GetBytes(input);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Padding = PaddingMode.PKCS7;
            // PKCS7 pads to whole 16-byte blocks, so 5 UTF-8 bytes become one 16-byte block and
            // exactly 16 bytes become 32. ECB encrypts each block on its own, so equal input
            // always gives equal output.
            rDel.Mode = CipherMode.ECB;


            byte[] keyArray = Encoding.UTF8.GetBytes(AES_KEY);
            rDel.Key = keyArray;


            // ECB does not use an IV, so this all-zero value does not affect the result.
            rDel.IV = new byte[16];


            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, rDel.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(toEncryptArray, 0, toEncryptArray.Length);
                        // Writes the padded last block, so ms holds the complete ciphertext before
                        // it is read.
                        cs.FlushFinalBlock();

                        // A 16-byte ciphertext becomes 24 Base64 characters.
                        output = Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
            catch { }
            finally
            {
                // Runs whether or not encryption succeeded, so the cipher's key material is always
                // cleared.
                rDel.Clear();
            }


            return output;
        }

        /// <summary>
        /// 使用AES加密。
        /// </summary>
        /// <param name="input">需要加密的字符串</param>
        /// <param name="key">加密密钥</param>
        public static byte[] Encrypt0(string input, string key)
        {
            // Stays empty when encryption fails, since the exception is swallowed below.
            byte[] output = { };
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(input);
            byte[] keyArray = Encoding.UTF8.GetBytes(AES_KEY);

            RijndaelManaged rDel = new RijndaelManaged();

            rDel.Padding = PaddingMode.PKCS7;
            rDel.Mode = CipherMode.ECB;

            rDel.Key = keyArray;
            rDel.IV = new byte[16];

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, rDel.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(toEncryptArray, 0, toEncryptArray.Length);
                        cs.FlushFinalBlock();
                        // Taken after FlushFinalBlock, so the padded final block is included.
                        output = ms.ToArray();
                    }
                }
            }
            catch
            { }
            finally
            {
                rDel.Clear();
            }


            return output;
        }

        /// <summary>
        /// 使用AES加密。
        /// </summary>
        /// <param name="input">需要加密的字符串</param>
        /// <param name="key">加密密钥</param>
        public static byte[] Encrypt(string input, string key)
        {
            byte[] output = { };
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(input);
            byte[] keyArray = Encoding.UTF8.GetBytes(AES_KEY);

            // Uses the same key, mode and padding as Encrypt0, so the bytes match Encrypt0 for the
            // same input. TransformFinalBlock pads and encrypts the whole input in one call, with
            // no stream.
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Key = keyArray;
                aes.Padding = PaddingMode.PKCS7;

                try
                {
                    output = aes.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                }
                catch { }
                finally
                {
                    aes.Clear();
                }
            }


            return output;
        }


        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="input">需要解密的字符串</param>
        /// <param name="key">解密密钥</param>
        /// <returns></returns>
        public static string DecryptFromBase64(string input, string key)
        {
            string output = string.Empty;
            // Null or empty input returns the empty string without decrypting. Malformed Base64
            // throws from FromBase64String, because that call sits outside the try.
            if (!string.IsNullOrEmpty(input))
            {
                byte[] toEncryptArray = Convert.FromBase64String(input);

                RijndaelManaged rDel = new RijndaelManaged();
                byte[] keyArray = Encoding.UTF8.GetBytes(AES_KEY);
                rDel.Key = keyArray;
                rDel.Mode = CipherMode.ECB;
                rDel.Padding = PaddingMode.PKCS7;

                rDel.IV = new byte[16];




                // This block has only a finally and no catch, so a wrong key, bad padding or a
                // length that is not a multiple of 16 throws to the caller, unlike Decrypt, which
                // returns empty.
                try
                {
                    using (var encryptedStream = new MemoryStream(toEncryptArray))
                    {
                        using (var decryptedStream = new CryptoStream(encryptedStream, rDel.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            // Decrypted text is always shorter than the ciphertext, because PKCS7
                            // strips at least one byte. For example, 32 cipher bytes yield at most
                            // 31, so a buffer of the length plus 32 always fits.
                            var accumulatedBlock = new byte[toEncryptArray.Length + 32];

                            // The count returned by this one Read decides how many decrypted bytes
                            // are copied out and decoded as UTF-8.
                            var currentCount = decryptedStream.Read(accumulatedBlock, 0, toEncryptArray.Length + 32);
                            var actualDataBytes = new byte[currentCount];
                            Array.Copy(accumulatedBlock, 0, actualDataBytes, 0, currentCount);
                            output = Encoding.UTF8.GetString(actualDataBytes);
                        }
                    }
                }
                finally
                {
                    rDel.Clear();
                }



            }

            return output;
        }

        /// <summary>
        /// AES解密。
        /// </summary>
        /// <param name="encryptedBytes">需要解密的字节数组</param>
        /// <param name="key">解密密钥</param>
        public static string Decrypt(byte[] encryptedBytes, string key)
        {
            string output = string.Empty;

            // Null input returns the empty string without building a cipher.
            if (encryptedBytes != null)
            {
                byte[] keyArray = Encoding.UTF8.GetBytes(AES_KEY);

                RijndaelManaged rDel = new RijndaelManaged();
                rDel.Mode = CipherMode.ECB;
                rDel.Padding = PaddingMode.PKCS7;
                rDel.Key = keyArray;
                rDel.IV = new byte[16];

                // Any decryption failure is caught below and leaves output empty instead of
                // throwing.
                try
                {
                    using (var encryptedStream = new MemoryStream(encryptedBytes))
                    {
                        using (var decryptedStream = new CryptoStream(encryptedStream, rDel.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            var accumulatedBlock = new byte[encryptedBytes.Length + 32];

                            // Runs once, because break follows the first Read, so the result comes
                            // from a single Read just as in DecryptFromBase64.
                            while (true)
                            {
                                var currentCount = decryptedStream.Read(accumulatedBlock, 0, accumulatedBlock.Length);
                                var actualDataBytes = new byte[currentCount];
                                Array.Copy(accumulatedBlock, 0, actualDataBytes, 0, currentCount);
                                output = Encoding.UTF8.GetString(actualDataBytes);
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    rDel.Clear();
                }
            }
            return output;
        }
    }
}
