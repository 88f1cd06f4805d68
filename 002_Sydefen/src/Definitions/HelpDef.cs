using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Sydefen.Definitions.Paths;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Opens the help file of the user interface's language at a topic.
    /// </summary>
    public static class HelpDef
    {
        private const string HELP_FILE_DE = "SCADA_30_DE.chm";
        private const string HELP_FILE_EN = "SCADA_30_EN.chm";

        public static void ShowHelp(Control parent, int TopicID)
        {
            string file = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? HELP_FILE_DE : HELP_FILE_EN;
            Help.ShowHelp(parent, Path.Combine(PathDef.HelpFilePathDependingOnExecutingAssembly, file), HelpNavigator.TopicId, TopicID.ToString(CultureInfo.InvariantCulture));
        }
    }
}
