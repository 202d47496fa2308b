/*
 * Encrypts strings with AES to Base64 text and back, and produces MD5 hex digests of strings and
 * serialized objects. The key and IV are loaded once by the static constructor through
 * KeyStore.LoadKeys, before any member is first used. Every Encrypt and Decrypt call uses that
 * same pair, so the same text always encrypts to the same Base64 string. Decrypt only reverses
 * output made with the same key and IV.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace VirtualMailer.Helpers
{
    internal static class Encryption
    {
        internal static byte[] Key;
        private static byte[] IV;

        static Encryption()
        {
            KeyStore.LoadKeys(out Key, out IV);
        }

        /// <summary>
        /// Returns "" for null or empty input and null on any failure, such as invalid Base64 or a
        /// padding error, so callers must tell the two results apart.
        /// </summary>
        public static string Decrypt(string stringToDecrypt)
        {
            if (string.IsNullOrEmpty(stringToDecrypt))
                return "";

            try
            {
                byte[] bytes = Convert.FromBase64String(stringToDecrypt);

                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    aes.IV = IV;

                    using var ms = new MemoryStream();
                    // The decryptor is applied while writing; FlushFinalBlock processes the last
                    // block and removes the padding before ms is read.
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytes, 0, bytes.Length);
                        cs.FlushFinalBlock();
                    }

                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Mirror of Decrypt: the UTF-8 bytes are encrypted and returned as Base64, with "" for
        /// empty input and null if encryption throws.
        /// </summary>
        public static string Encrypt(string stringToEncrypt)
        {
            if (string.IsNullOrEmpty(stringToEncrypt))
                return "";

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(stringToEncrypt);

                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    aes.IV = IV;

                    using var ms = new MemoryStream();
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytes, 0, bytes.Length);
                        cs.FlushFinalBlock();
                    }

                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Hashes the UTF-16 bytes of the text, so the result differs from a hash of its UTF-8
        /// bytes; the output is 32 uppercase hex characters, two for each of the 16 digest bytes.
        /// </summary>
        internal static string GetMD5Hash(string input)
        {
            if (string.IsNullOrEmpty(input)) return "";
            return GetMd5Hash(Encoding.Unicode.GetBytes(input));
        }
        internal static string GetMd5Hash(byte[] buffer)
        {
            using var md5 = new MD5CryptoServiceProvider();
            byte[] data = md5.ComputeHash(buffer);
            var sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("X2"));
            }

            return sBuilder.ToString();
        }
        /// <summary>
        /// Hashes an object's BinaryFormatter serialization, so equal hashes need equal serialized
        /// state; returns null if the object cannot be serialized.
        /// </summary>
        internal static string GetHash(object ob)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(ms, ob);
                    return GetMd5Hash(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
