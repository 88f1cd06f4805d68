/*
 * Builds the file names used for solutions, projects, pages, web exports, databases and ETS4 log
 * files. Most methods return fixed names or join a prefix, an ID zero-padded to four digits and an
 * extension. The ETS4 methods build names from a component name, its PPCID text and a timestamp,
 * with the date placed so that names sort by time.
 */
using System;
using System.IO;
using System.Text;

using Sydefen.Definitions.IDs;


namespace Sydefen.Utils.Files
{
	/// <summary>
	/// Fabrik zur Erzeugung von Dateinamen.
	/// </summary>
	public class FileNameGenerator
	{
		#region Generate File Names

		#region Solution

		public static string GetSolutionFileName(string sSolutionName)
		{
			// Appends the fixed extension to the given name unchanged; a null name gives just the
			// extension.
			return sSolutionName + ".SydefenV3Solution";
		}

		#endregion

		#region Project

		public static string GetProjectFileName(PPCID ProjID)
		{
			// The ID is zero-padded to four digits. For example, 7 gives
			// "Project0007.SydefenProject". IDs above 9999 give longer names.
			return "Project" + ProjID.ProjID.ToString("0000") + ".SydefenProject";
		}

		/// <summary>
		/// Uses the same padded project number as the project file; only the extension differs.
		/// </summary>
		public static string GetStatisticsFileName(PPCID ProjID)
		{
			return "Project" + ProjID.ProjID.ToString("0000") + ".EisStat";
		}

		/// <summary>
		/// Reads the PageID member of the PPCID rather than ProjID, so page 12 gives
		/// "Page0012.SydefenPage".
		/// </summary>
		public static string GetPageFileName(PPCID PageID)
		{
			return "Page" + PageID.PageID.ToString("0000") + ".SydefenPage";
		}


		public static string GetProjectNetworkFileName()
		{
			return "Project.SydefenNet";
		}


        public static string GetSolutionNetworkFileName()
        {
            return "Solution.SydefenNet";
        }

		public static string GetPageComponentsFileName()
		{
			return "Page.SydefenComponents";
		}

		/// <summary>
		/// Joins the given directory with the fixed view model file name, so "pages" gives "pages"
		/// plus separator plus "Page.SydefenPageViewModel".
		/// </summary>
		public static string GetPageViewModelFile(string sPageDir)
		{
			return Path.Combine(sPageDir, GetPageViewModelFileName());
		}

		public static string GetPageViewModelFileName()
		{
			return "Page.SydefenPageViewModel";
		}

		public static string GetPageViewModelsFileName()
		{
			return "Page.SydefenViewModels";
		}

		public static string GetSolutionInfoFileName()
		{
			return "Solution.SydefenSolutionInfo";
		}



		public static string GetProjectUserManagementFileName()
		{
			return "Project.SydefenUser";
		}

		  #endregion

		#region Webserver Filenames
		/// <summary>
		/// Uses the same padded page stem as the page file, so HTML and CSS exports pair up by
		/// name.
		/// </summary>
		public static string GetHtmlPageViewModelFileName(PPCID PageID)
		{
			return "Page" + PageID.PageID.ToString("0000") + ".html";
		}

		public static string GetCSSPageViewModelFileName(PPCID PageID)
		{
			return "Page" + PageID.PageID.ToString("0000") + ".css";
		}
		#endregion



	 #region SydefenStataDatabase

		

        public static string GetDatabaseFileName(string sDbIdentifier)
        {
            return $"{sDbIdentifier}.EisDb";
        }
	#endregion


	#region ETS4

        // ETS4_Sydefen_1_0x10_20170104_141258_1_999999.xml

        public const string LOGFILE_FILE_COUNTER_FORMAT_STRING = "00";
        /// <summary>
        /// Line counters are padded to six digits and file counters to two; larger values simply
        /// print more digits.
        /// </summary>
        public const string LOGFILE_LINE_COUNTER_FORMAT_STRING = "000000";

        /// <summary>
        /// Appends the file counter, line counter and ".xml" to the base name. File counter 1 and
        /// line counter 42 add "_01_000042.xml".
        /// </summary>
        public static string GetETS4LogFileName(string ComponentName, PPCID idComponent, DateTime dtNow, int nFileCounter, int nLineCounter)
        {
			StringBuilder filenameBuilder = new StringBuilder();

			filenameBuilder.Append(GetETS4LogFileBaseName(ComponentName, idComponent, dtNow));
			filenameBuilder.Append("_" + nFileCounter.ToString(LOGFILE_FILE_COUNTER_FORMAT_STRING));
            filenameBuilder.Append("_" + nLineCounter.ToString(LOGFILE_LINE_COUNTER_FORMAT_STRING));
            filenameBuilder.Append(".xml");

            return filenameBuilder.ToString();
        }

        /// <summary>
        /// Forms component name, PPCID text and local time, joined by underscores, with a 24-hour
        /// time in yyyyMMdd_HHmmss form.
        /// </summary>
        public static string GetETS4LogFileBaseName(string ComponentName, PPCID idComponent, DateTime dtNow)
		{
			StringBuilder filenameBuilder = new StringBuilder();

			filenameBuilder.Append(ComponentName);

			filenameBuilder.Append("_");
			// The segment is whatever PPCID.ToString produces.
			filenameBuilder.Append(idComponent.ToString());

			filenameBuilder.Append("_");
			// dies bewirkt eine korrekte Sortierung der DAteien nach Namen, da das Datum an den Anfang des Datums gesetzt ist (auch Uhrzeit wäre möglich)
			filenameBuilder.Append(dtNow.ToString("yyyyMMdd_HHmmss"));
            return filenameBuilder.ToString();
		}

        /// <summary>
        /// Stops after the date and a trailing underscore, so the result is a prefix of every base
        /// name built for the same component and calendar day, at any time of day.
        /// </summary>
        public static string GetETS4LogFileBaseNameForFiltering(string ComponentName, PPCID idComponent, DateTime dtNow)
        {
            StringBuilder filenameBuilder = new StringBuilder();

            filenameBuilder.Append(ComponentName);

            filenameBuilder.Append("_");
            filenameBuilder.Append(idComponent.ToString());

            filenameBuilder.Append("_");
            // dies bewirkt eine korrekte Sortierung der DAteien nach Namen, da das Datum an den Anfang des Datums gesetzt ist (auch Uhrzeit wäre möglich)
            filenameBuilder.Append(dtNow.ToString("yyyyMMdd_"));
            return filenameBuilder.ToString();
        }

		#endregion


        #endregion
    }
}
