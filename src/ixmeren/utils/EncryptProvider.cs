/*
 * Encrypts and decrypts settings text with AES and passes ciphertext around as Base64. Both
 * directions build their cipher through CreateAes, which derives the key and IV from the same
 * constant password and salt, so text encrypted in one run decrypts in another.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace every_back.ixmeren.utils {
    /// <summary>
    /// 設定ファイルの暗号化・復号化（AES、Base64文字列）
    /// </summary>
    public class EncryptProvider {
        private const string PASSWORD = "every_back.profile";
        private static readonly byte[] SALT = Encoding.UTF8.GetBytes("ixmeren.every_back");

        /// <summary>
        /// 文字列を暗号化します
        /// </summary>
        /// <param name="text">平文</param>
        /// <returns>暗号文（Base64）</returns>
        public static string ToEncrypt(string text) {
            using (Aes aes = CreateAes())
            using (MemoryStream ms = new MemoryStream()) {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                // The CryptoStream must be disposed before the buffer is read, because disposing
                // writes the final padded block; reading inside the inner using would lose it.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 暗号文を復号化します
        /// </summary>
        /// <param name="text">暗号文（Base64）</param>
        /// <returns>平文</returns>
        public static string ToDecrypt(string text) {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes CreateAes() {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(PASSWORD, SALT, 1000)) {
                // Key and IV come from successive bytes of one derivation, 32 then 16, giving a
                // 256-bit key and a 128-bit IV. Swapping the order would change both.
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
            }
            return aes;
        }
    }
}
