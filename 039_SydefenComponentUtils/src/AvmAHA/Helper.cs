namespace Sydefen.ComponentUtils.AvmAHA
{
  using System;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;
  using System.Xml.Linq;

  /// <summary>
  /// Helpers of the router's login (login_sid.lua): reading a node of its XML answer and
  /// answering its challenge.
  /// </summary>
  internal static class Helper
  {
    /// <summary>
    /// The text of the first element of the given name, or an empty string.
    /// </summary>
    public static string fl_Get_Value_of_Node_in_XDocument_by_NodeName(XDocument doc, string nodeName)
    {
      XElement node = doc.Descendants(nodeName).FirstOrDefault();
      return node == null ? string.Empty : node.Value;
    }

    /// <summary>
    /// The answer to a login challenge: "challenge-md5", md5 as lower case hex of the UTF-16LE
    /// bytes of "challenge-password" (characters above 255 taken as '.').
    /// </summary>
    public static string fl_GetResponse_by_TempUser_Passwort(string challenge, string password)
    {
      StringBuilder text = new StringBuilder(challenge + "-");
      foreach (char c in password ?? string.Empty)
      {
        text.Append(c > 255 ? '.' : c);
      }

      using (MD5 md5 = MD5.Create())
      {
        byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(text.ToString()));
        return challenge + "-" + string.Concat(hash.Select(b => b.ToString("x2")));
      }
    }
  }
}
