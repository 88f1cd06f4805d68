using System;
using System.IO;

namespace Sydefen.Definitions.Paths
{
    /// <summary>
    /// Folders the programs read and write. Machine-wide data lies below the common application
    /// data folder, the user's own files below his documents folder, per-machine caches below the
    /// local application data folder and shipped files beside the program.
    /// </summary>
    public static class PathDef
    {
        #region base folders

        private const string COMPANY_FOLDER = "VellaFen GmbH";
        private const string PRODUCT_FOLDER = "Sydefen SCADA 3.0";

        /// <summary>
        /// Machine-wide data folder of all programs (settings, logs, translations).
        /// </summary>
        public static string ProgramDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), COMPANY_FOLDER, PRODUCT_FOLDER); }
        }

        /// <summary>
        /// Folder of the user's own files (projects, exports, macros).
        /// </summary>
        public static string CompanyPersonalPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), COMPANY_FOLDER, PRODUCT_FOLDER); }
        }

        private static string LocalDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), COMPANY_FOLDER, PRODUCT_FOLDER); }
        }

        /// <summary>
        /// Folder of the running program and the files shipped with it.
        /// </summary>
        public static string InstallalationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        #endregion

        #region machine-wide data

        /// <summary>
        /// Working folder of the server runtime (its log, backups and exports of components).
        /// </summary>
        public static string SydefenServiceFolder
        {
            get { return Path.Combine(ProgramDataPath, "Service"); }
        }

        public static string CommonAppDataExportPath
        {
            get { return Path.Combine(ProgramDataPath, "Export"); }
        }

        /// <summary>
        /// Files the web server hands out beside the generated pages.
        /// </summary>
        public static string ApplicationCustomWww
        {
            get { return Path.Combine(ProgramDataPath, "CustomWww"); }
        }

        /// <summary>
        /// Setups the server downloaded for its clients.
        /// </summary>
        public static string SetupDownloadFolder
        {
            get { return Path.Combine(ProgramDataPath, "Setup"); }
        }

        /// <summary>
        /// Language files of the component texts (one "xx-yy.xml" a language).
        /// </summary>
        public static string TranslationFolder
        {
            get { return Path.Combine(ProgramDataPath, "Translation"); }
        }

        /// <summary>
        /// Language files of the customer's own variables.
        /// </summary>
        public static string ProjectCustomVariablePath
        {
            get { return Path.Combine(ProgramDataPath, "CustomVariables"); }
        }

        #endregion

        #region user's files

        public static string CompanyPersonalExportPath
        {
            get { return Path.Combine(CompanyPersonalPath, "Export"); }
        }

        public static string CompanyPersonalMakroPath
        {
            get { return Path.Combine(CompanyPersonalPath, "Makros"); }
        }

        public static string CompanyPersonalScadaCompPath
        {
            get { return Path.Combine(CompanyPersonalPath, "ScadaComps"); }
        }

        /// <summary>
        /// Default folder of the editor's solutions.
        /// </summary>
        public static string EditorProjectDataPath
        {
            get { return Path.Combine(CompanyPersonalPath, "Projects"); }
        }

        /// <summary>
        /// Default folder of the images the user adds in the editor.
        /// </summary>
        public static string EditorMediaImagesCustomFolder
        {
            get { return Path.Combine(CompanyPersonalPath, "Images"); }
        }

        #endregion

        #region local caches

        /// <summary>
        /// Solutions the client downloaded from a server, one subfolder a solution.
        /// </summary>
        public static string ClientProjectDataPath
        {
            get { return Path.Combine(LocalDataPath, "ClientProjects"); }
        }

        /// <summary>
        /// Settings a view keeps for one component of one solution on this machine.
        /// </summary>
        public static string ProjectLocalPath
        {
            get { return Path.Combine(LocalDataPath, "ProjectSettings"); }
        }

        #endregion

        #region shipped files

        public static string HelpFilePathDependingOnExecutingAssembly
        {
            get { return Path.Combine(InstallalationPath, "Help"); }
        }

        public static string GetDoorPhoneRingTonesPath
        {
            get { return Path.Combine(InstallalationPath, "RingTones"); }
        }

        #endregion
    }
}
