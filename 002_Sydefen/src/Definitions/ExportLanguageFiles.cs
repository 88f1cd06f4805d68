using System.Text;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Writes the translations of one language (lcid), collected in sbContent, into a language file
    /// under exportPath; true when it was written.
    /// </summary>
    public delegate bool ExportLanguageFiles(StringBuilder sbContent, int lcid, string exportPath);
}
