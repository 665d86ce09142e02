/*
 * Encrypts and decrypts byte arrays with one AES (Rijndael) key, using ECB mode and zero padding.
 * The constructor builds the cipher and one decryption transform that is reused. Encrypt creates a
 * new encryptor and new streams on every call. Decrypt refills one shared memory stream and reads
 * it through a new CryptoStream into a 1024-byte scratch buffer. Both methods return null instead
 * of throwing when anything fails, and Dispose releases the shared stream, the last decrypting
 * stream and the cipher.
 */
namespace Fennemex.Common
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Security.Cryptography;
    using global::System.Text;
    using global::Fennemex.Utilities;

    public class AESDecryptor
    {
        private readonly byte[] _key;

        private readonly RijndaelManaged _aesAlg;

        private MemoryStream _msDecrypt;

        private CryptoStream _csDecrypt;

        private ICryptoTransform _decryptor;

        private byte[] _buffer;

        /// <summary>
        ///     获取解码器。
        /// </summary>
        public AESDecryptor(byte[] key)
        {
            // Every Decrypt call reuses this scratch buffer, so calls on one instance must not
            // overlap.
            this._buffer = new byte[1024];
            this._key = key;
            var aesAlg = new RijndaelManaged();
            {
                aesAlg.Mode = CipherMode.ECB;
            }

            {
                // Zero padding fills the last block with zero bytes. A 20-byte input encrypts to
                // 32 bytes, and it decrypts back to 32 bytes with the 12 trailing zeros still in
                // place.
                aesAlg.Padding = PaddingMode.Zeros;
            }

            {
                // Setting the key throws unless it is 16, 24 or 32 bytes long, and the constructor
                // does not catch this.
                aesAlg.Key = this._key;
            }

            this._aesAlg = aesAlg;
            var msDecrypt = new MemoryStream();

            this._msDecrypt = msDecrypt;
            // ECB uses no IV, so null is passed, and this one transform serves every Decrypt call.
            this._decryptor = this._aesAlg.CreateDecryptor(this._aesAlg.Key, null);
        }

        public byte[] Encrypt(byte[] plainData)
        {
            byte[] encrypted = null;

            // Create an encryptor to perform the stream transform.
            try
            {
                var encryptor = this._aesAlg.CreateEncryptor(this._aesAlg.Key, null);

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainData, 0, plainData.Length);
                        csEncrypt.FlushFinalBlock();
                    }

                    encrypted = msEncrypt.ToArray();

                    System.Console.WriteLine(encrypted.ToHexStr());
                }
            }
            catch (Exception)
            {
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        ///     解密数据。
        /// </summary>
        public byte[] Decrypt(byte[] cipherData)
        {
            byte[] buffer = null;

            try
            {
                // Set the stream position to the beginning of the stream.
                this._msDecrypt.SetLength(0);
                this._msDecrypt.Position = 0;
                this._msDecrypt.Write(cipherData, 0, cipherData.Length);
                this._msDecrypt.Position = 0;
                this._csDecrypt = new CryptoStream(this._msDecrypt, this._decryptor, CryptoStreamMode.Read);

                using (var memoryStream = new MemoryStream())
                {
                    while (true)
                    {
                        int num;
                        // A read that returns zero or less means the stream is exhausted, and the
                        // plaintext collected so far becomes the result.
                        if ((num = this._csDecrypt.Read(this._buffer, 0, this._buffer.Length)) <= 0)
                        {
                            var dataDecrypted = memoryStream.ToArray();
                            {
                                buffer = dataDecrypted;
                                break;
                            }
                        }

                        // Read the decrypted bytes from the decrypting stream and place them in the memory stream that is 
                        // going to be returned.
                        memoryStream.Write(this._buffer, 0, num);
                    }
                }
            }
            catch (Exception)
            {
            }

            return buffer;
        }

        /// <summary>
        ///     销毁。
        /// </summary>
        public void Dispose()
        {
            this._msDecrypt.Close();
            this._msDecrypt.Dispose();
            // _csDecrypt stays null until Decrypt has run at least once.
            if (this._csDecrypt != null)
            {
                this._csDecrypt.Clear();
            }

            if (this._csDecrypt != null)
            {
                this._csDecrypt.Dispose();
            }

            this._aesAlg.Clear();
            this._aesAlg.Dispose();
        }
    }
}
