/*
 * Encrypts strings with AES under a fixed built-in key and IV and returns Base64 text; Decrypt
 * reverses this. Both directions treat text as UTF-16 bytes, so Decrypt only round-trips Encrypt's
 * output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public static class SecurityHelper
    {
        /// <summary>
        /// 32 bytes, so AES runs with a 256-bit key; the 16-byte IV matches the AES block size.
        /// </summary>
        private static readonly byte[] _Key = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static readonly byte[] _Iv = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static string Encrypt(string plainText)
            => EncryptToBase64(plainText, _Key, _Iv);

        /// <summary>
        /// Bad Base64, wrong padding and other errors are swallowed, and the caller gets an empty
        /// string instead of an exception.
        /// </summary>
        public static string Decrypt(string encryptText)
        {
            try
            {
                return DecryptFromBase64(encryptText, _Key, _Iv);
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string EncryptToBase64(string plainText, byte[] key, byte[] iv)
        {
            var data = Encoding.Unicode.GetBytes(plainText);

            using var aes = new AesManaged();
            using var enc = aes.CreateEncryptor(key, iv);
            using var ms = new MemoryStream();
            using var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            // Closing the crypto stream flushes the final padded block into ms before ToArray;
            // without this the last block would be missing. E.g. "ab" is 4 bytes, padded to one
            // 16-byte block, giving 24 Base64 characters.
            cs.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        private static string DecryptFromBase64(string base64Text, byte[] key, byte[] iv)
        {
            var data = Convert.FromBase64String(base64Text);

            using var aes = new AesManaged();
            using var dec = aes.CreateDecryptor(key, iv);
            using var ms = new MemoryStream(data, false);
            using var memoryStream = new MemoryStream();
            using (var cs = new CryptoStream(ms, dec, CryptoStreamMode.Read))
            {
                byte[] buffer = new byte[4096];

                int length = 0;
                // Reads decrypted data in 4096-byte chunks until Read returns 0.
                while ((length = cs.Read(buffer, 0, 4096)) > 0)
                    memoryStream.Write(buffer, 0, length);
            }
            var buff = memoryStream.ToArray();
            return Encoding.Unicode.GetString(buff);
        }
    }
}
