/*
 * Encodes user data into string packages. Plain Base64 of UTF-16 text is reversible, and a hashed
 * variant is one-way. User packages join a user name and a hashed check value with a "<Separator>"
 * marker before AES encryption with the USER_INFO resource key. Full-access flags are stored the
 * same way, behind a time prefix. Each To method has a matching From method, except
 * ToDataExPackage.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.Rights;

namespace Sydefen.Utils.UserManagement
{
	public class UMUtils
	{
		
		private const string FULL_ACCESS_SEPARATOR = "<FASep>";

		#region Public Methods

		public static byte[] ComputeHash(string sPassword)
		{
			return UserManagerDef.ComputeHash(sPassword);
		}

		public static string ToDataPackage(string sInput)
		{
			// UTF-16 little-endian bytes, so "A" becomes 41 00 and then "QQA=".
			byte[] pswBytes = System.Text.Encoding.Unicode.GetBytes(sInput);
			return System.Convert.ToBase64String(pswBytes);
		}

		public static string FromDataPackage(string sInput)
		{
			byte[] pswBytes = System.Convert.FromBase64String(sInput);
			return System.Text.Encoding.Unicode.GetString(pswBytes);
		}

		public static string ToDataExPackage(string sInput)
		{
      // The result is a Base64 hash, which FromDataPackage cannot turn back into the input.
      byte[] pswBytes = ComputeHash(sInput);
			return System.Convert.ToBase64String(pswBytes);
		}

    // --- User Package

		public static string ToUserPackage(string sUserName, string sCheck)
		{
			if (sUserName == null) throw new ArgumentNullException("sUserName");
			if (sCheck == null) throw new ArgumentNullException("sCheck");

      // Only the Base64 hash of the check value goes into the package, so FromUserPackage later
      // yields that hash, not the original text.
      string chkValue = System.Convert.ToBase64String(ComputeHash(sCheck));
			string sValue = sUserName + "<Separator>" + chkValue;
			string usrInfo = Crypto.EncryptStringAES(sValue, UtilsRes.USER_INFO, null);
			return usrInfo;
		}

    public static string ToUserPackageEx(string sUserName, string sCheckCoded)
    {
      if (sUserName == null) throw new ArgumentNullException("sUserName");

      // Expects an already encoded check value; null is packaged as an empty one.
      string chkValue = sCheckCoded ?? "";
      string sValue = sUserName + "<Separator>" + chkValue;
      string usrInfo = Crypto.EncryptStringAES(sValue, UtilsRes.USER_INFO, null);
      return usrInfo;
    }

		public static void FromUserPackage(string sPackage, ref string sUserName, ref string sCheck)
		{
			if (sPackage == null) throw new ArgumentNullException("sPackage");

			string decodedString = Crypto.DecryptStringAES(sPackage, UtilsRes.USER_INFO, null);
			// The split happens at the first marker, so a user name that contains "<Separator>"
			// would be cut short. If no marker is found, both ref arguments keep their incoming
			// values.
			int pos = decodedString.IndexOf("<Separator>");
			if (pos != -1)
			{
				sUserName = decodedString.Substring(0, pos);
				sCheck = decodedString.Substring(pos + ("<Separator>".Length), decodedString.Length - pos - ("<Separator>".Length));
			}

		}

		#region PasswordData

		public static string ToFullAccess(bool bFullAccess)
		{
			// The current local time text leads the value; FromFullAccess reads only what follows
			// the separator, so the time part does not matter when decoding.
			string uuidNamespace = System.DateTime.Now.ToString();
			uuidNamespace += FULL_ACCESS_SEPARATOR + bFullAccess.ToString(System.Globalization.CultureInfo.InvariantCulture);
			return Crypto.EncryptStringAES(uuidNamespace, UtilsRes.USER_INFO, null);
		}

		public static bool FromFullAccess(string sValue)
		{
			bool bFullAccess = false;

			string decValue = Crypto.DecryptStringAES(sValue, UtilsRes.USER_INFO, null);
			int pos = decValue.IndexOf(FULL_ACCESS_SEPARATOR);
			// A value with no separator decodes as no full access.
			if (pos != -1)
			{
				// The remainder must read "True" or "False", as written by ToFullAccess with the
				// invariant culture; Convert.ToBoolean throws FormatException on anything else.
				bFullAccess = System.Convert.ToBoolean(decValue.Substring(pos + FULL_ACCESS_SEPARATOR.Length, decValue.Length - pos - FULL_ACCESS_SEPARATOR.Length));
			}
			return bFullAccess;
		}

		#endregion

		#endregion

	}
}
