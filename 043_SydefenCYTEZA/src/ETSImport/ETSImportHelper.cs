namespace Sydefen.CYTEZA.ETSImport
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using Sydefen.Definitions;

    /// <summary>
    /// Password hashing for importing protected planning-tool projects.
    /// </summary>
    public class ETSImportHelper
    {
        /**
         * Returns the ETS 6 project hash for a given password (pwd). The implemented algorithm is PBKDF2 (RFC2898) with the constant salt "21.project.ets.cyteza.org" using 65536 iterations and 32 bytes returned HashSize.
         * @param pwd - The password as string variable.
         */
        const string salt = "21.project.ets.cyteza.org";
        /// <summary>
        /// Returns an empty string on any failure, which callers cannot tell apart from a real hash
        /// except by its emptiness.
        /// </summary>
        public static string GetETS6PasswordHash(string pwd)
        {
            string hash_base64 = string.Empty;
            try
            {
                //get UTF-16LE bytes from the pwd string
                byte[] utf16_pwd = new UnicodeEncoding(false, false).GetBytes(pwd);
                //get UTF-8 without BOM bytes from the salt
                byte[] utf8_salt = new UTF8Encoding(false).GetBytes(salt);
                hash_base64 = CalculateHash(utf16_pwd, utf8_salt);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            return hash_base64;
        }

        /**
         * This function returns the ETS 6 password hash for a given UTF16LE password byte array and a UTF8 salt byte array.
         */
        private static string CalculateHash(byte[] Utf16Pwd, byte[] Utf8Salt, int Iterations = 65536, int HashSize = 32)
        {
            string hash_base64 = string.Empty;
            Rfc2898DeriveBytes DeriveBytesFunc = null;
            try
            {
                // PBKDF2 with SHA-256; 32 derived bytes give a 44-character Base64 string.
                DeriveBytesFunc = new Rfc2898DeriveBytes(Utf16Pwd, Utf8Salt, Iterations, HashAlgorithmName.SHA256);
                byte[] hash = DeriveBytesFunc.GetBytes(HashSize);
                //convert hash to string using BASE64 (same as Convert.ToBase64String)
                hash_base64 = System.Convert.ToBase64String(hash);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            finally
            {
                if (DeriveBytesFunc != null)
                {
                    DeriveBytesFunc.Dispose();
                }
            }

            return hash_base64;
        }
    }
}
