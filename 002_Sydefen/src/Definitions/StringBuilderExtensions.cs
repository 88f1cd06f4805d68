using System.Text;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Writes a protocol into a StringBuilder, one line a message with its level in front (the
    /// semantic checks of a solution report this way).
    /// </summary>
    public static class StringBuilderExtensions
    {
        public static void Info(this StringBuilder sb, string sMessage)
        {
            sb.AppendLine("Info: " + sMessage);
        }

        public static void Error(this StringBuilder sb, string sMessage)
        {
            sb.AppendLine("Error: " + sMessage);
        }
    }
}
