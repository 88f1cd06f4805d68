using Sydefen.Definitions.Paths;
using Sydefen.Definitions;
using System;
using System.Windows.Forms;

namespace Sydefen.Utils.HelpSystem
{
    /// <summary>
    /// Lazily created singleton wrapper for opening the help file.
    /// </summary>
    public class HelpSystemUtils
    {

        /// <summary>
        /// Instance of the singleton.
        /// </summary>
        static HelpSystemUtils _singleton;

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static HelpSystemUtils Singleton
        {
            get
            {
                // The instance is created on first access and then reused for every later call.
                if (_singleton == null)
                {
                    _singleton = new HelpSystemUtils();
                }

                return _singleton;
            }
        }

        /// <summary>
        /// Opens the help file according to the language identifier.  
        /// Searches the sydefen installation folder.
        /// </summary>
        /// <param name="LCID">Language identifier (1031 = German)</param>
        public void ShowHelpFile(int LCID)
        {
            try
            {
                string helpFileString = System.IO.Path.Combine(PathDef.HelpFilePathDependingOnExecutingAssembly, "SCADA_30_EN.chm");
                // Only 1031 selects the German file. Every other language identifier falls back to
                // the English file.
                if (LCID == 1031)
                {
                    helpFileString = System.IO.Path.Combine(PathDef.HelpFilePathDependingOnExecutingAssembly, "SCADA_30_DE.chm");
                }
                Help.ShowHelp(null, helpFileString);
            }
            catch (Exception exc)
            {
                // Failures are only traced, so the caller never learns that the help file did not
                // open.
                SimpleTrace.Error("Error opening help file: " + exc.InnerException);
            }
        }

    }
}
