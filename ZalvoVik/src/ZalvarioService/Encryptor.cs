using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalvarioService
{
    /// <summary>
    /// Encrypts the text exchanged with the licence web service: AES with a random IV that leads
    /// the cipher text, written out as Base64.
    /// </summary>
    internal static class Encryptor
    {
        private static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("ZalvarioService.Encryptor"));

        /// <summary>
        /// Encrypts text.
        /// </summary>
        /// <param name="text">Plain text</param>
        /// <returns>Base64 of the IV and the cipher text.</returns>
        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypts what Encrypt gave.
        /// </summary>
        /// <param name="text">Base64 of the IV and the cipher text.</param>
        /// <returns>Plain text</returns>
        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = key;
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
