using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Encryption of secrets kept in solution files (passwords, keys): AES with a key derived from
    /// a passphrase (PBKDF2). The result is base64 text holding the random IV and the cipher text.
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] DEFAULT_SALT = Encoding.ASCII.GetBytes("Sydefen.Definitions.Crypto");

        private const string EMAILER_KEY = "Sydefen.Emailer";
        private const string QRCODE_KEY = "Sydefen.QRCode";

        /// <summary>
        /// An empty text (no password set) stays empty, so Decrypt gives it back as it was.
        /// </summary>
        public static string EncryptStringAES(string plainText, string sharedSecret, byte[] salt = null)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }
            using (Aes aes = CreateAes(sharedSecret, salt))
            {
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(BitConverter.GetBytes(aes.IV.Length), 0, sizeof(int));
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses EncryptStringAES: an empty text gives an empty text (the components decrypt their
        /// still empty password property when they start). Throws when the text is no such cipher
        /// or the secret is wrong.
        /// </summary>
        public static string DecryptStringAES(string cipherText, string sharedSecret, byte[] salt = null)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            byte[] bytes = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes(sharedSecret, salt))
            {
                int ivLength = BitConverter.ToInt32(bytes, 0);
                byte[] iv = new byte[ivLength];
                Array.Copy(bytes, sizeof(int), iv, 0, ivLength);
                aes.IV = iv;
                int offset = sizeof(int) + ivLength;
                using (MemoryStream ms = new MemoryStream(bytes, offset, bytes.Length - offset))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Encrypts with the given key (EncryptStringAES without salt).
        /// </summary>
        public static string EncryptString(string plainText, string key)
        {
            return EncryptStringAES(plainText, key);
        }

        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex, used as a short stable key of names.
        /// </summary>
        public static string GetMD5(string sInput)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sInput ?? string.Empty));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Key of the mail components' passwords in the solution files.
        /// </summary>
        public static string GetEmailerKey()
        {
            return EMAILER_KEY;
        }

        /// <summary>
        /// Key of the QR code components' texts in the solution files.
        /// </summary>
        public static string GetQRCodeKey()
        {
            return QRCODE_KEY;
        }

        private static Aes CreateAes(string sharedSecret, byte[] salt)
        {
            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException("sharedSecret");
            }
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, salt ?? DEFAULT_SALT, 1000))
            {
                aes.Key = key.GetBytes(aes.KeySize / 8);
            }
            return aes;
        }
    }
}
