/*
 * Supplies file-dialog filter strings from the FileFilter resource table embedded in this
 * assembly. A static ResourceManager is created on the first read of Singleton and reused after
 * that. Each property passes its own key to it, so the text follows the thread's current UI
 * culture. A key that is absent from that culture and all its fallbacks yields null.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Sydefen.Resources
{
	public class FileFilter
	{
		/// <summary>
		/// Stores the singleton instance
		/// </summary>
		private static ResourceManager _FileFilterRes;

		/// <summary>
		/// Public, so callers can also look up keys that have no property of their own here.
		/// </summary>
		public static ResourceManager Singleton
		{

			get
			{
				// Create Singleton
				if (_FileFilterRes == null)
				{
					// GetExecutingAssembly gives this library's assembly, which holds the embedded
					// table, whichever assembly makes the call.
					Assembly currentAssembly = Assembly.GetExecutingAssembly();
					// The base name must match the namespace-qualified name of the embedded
					// resources; a mismatch surfaces as MissingManifestResourceException on the
					// first GetString, not when the manager is created.
					_FileFilterRes = new ResourceManager("Sydefen.Resources.FileFilter", currentAssembly);
				}
				return _FileFilterRes;
			}

		}

		/// <summary>
		/// SAVE_PROJECT_FILTER	 Project files (*.eiprj)|*.eiprj|All files (*.*)|*.*
		/// </summary>
		public static string SAVE_PROJECT_FILTER
		{
			get {
				return Singleton.GetString("SAVE_PROJECT_FILTER");
			}
		}

		/// <summary>
		/// OPEN_SOLUTION_FILTER	 eibD Desktop solution files (*.eisln)|*.eisln
		/// </summary>
		public static string OPEN_SOLUTION_FILTER
		{
			get {
				return Singleton.GetString("OPEN_SOLUTION_FILTER");
			}
		}

		/// <summary>
		/// OPEN_PROJECT_FILTER	 eibD Desktop project files (*.eiprj)|*.eiprj
		/// </summary>
		public static string OPEN_PROJECT_FILTER
		{
			get {
				return Singleton.GetString("OPEN_PROJECT_FILTER");
			}
		}

		/// <summary>
		/// SAVE_PAGE_FILTER	 eibD Desktop page files (*.eipag)|*.eipag
		/// </summary>
		public static string SAVE_PAGE_FILTER
		{
			get
			{
				return Singleton.GetString("SAVE_PAGE_FILTER");
			}
		}

        /// <summary>
        /// SAVE_PAGE_AS_FILTER   eibD Panel page files (*.eipag)|*.eipag
        /// </summary>
        public static string SAVE_PAGE_AS_FILTER
        {
            get
            {
                return Singleton.GetString("SAVE_PAGE_FILTER");
            }
        }

        /// <summary>
        /// OPEN_PAGE_FILTER	 eibD Desktop page files (*.eipag)|*.eipag
        /// </summary>
        public static string OPEN_PAGE_FILTER
		{
			get {
				return Singleton.GetString("OPEN_PAGE_FILTER");
			}
		}


		public static string OPEN_LOGFILE_FILTER
		{
			get
			{
				return Singleton.GetString("OPEN_LOGFILE_FILTER");
			}
		}

		public static string OPEN_IMAGE_FILE_FILTER
		{
			get
			{
				return Singleton.GetString("OPEN_IMAGE_FILE_FILTER");
			}
		}

		public static string SAVE_IMAGE_FILE_FILTER
		{
			get
			{
				return Singleton.GetString("SAVE_IMAGE_FILE_FILTER");
			}
		}

		public static string IMPORT_SYDEFEN_LANGUAGE_FILE_FILTER
		{
			get
			{
				return Singleton.GetString("IMPORT_SYDEFEN_LANGUAGE_FILE_FILTER");
			}
		}

		public static string EXPORT_FROM_DEV_EXPRESS_CONTROL
		{
			get
			{
				return Singleton.GetString("EXPORT_FROM_DEV_EXPRESS_CONTROL");
			}
		}

		public static string EXECUTABLE_FILES
		{
			get
			{
				return Singleton.GetString("EXECUTABLE_FILES");
			}
		}

		public static string DONGLE_FILES
		{
			get
			{
				return Singleton.GetString("DONGLE_FILES");
			}

		}

		public static string DONGLE_HARDWARE_FILES
		{
			get
			{
				return Singleton.GetString("DONGLE_HARDWARE_FILES");
			}
		}

		public static string CSV_FILE_FILTER
		{
			get
			{
				return Singleton.GetString("CSV_FILE_FILTER");
			}
		}
        

        /// <summary>
        /// Like every property here, the result depends on the UI culture in effect at the moment
        /// of the call, so a string cached by a caller keeps the old language after a culture
        /// switch.
        /// </summary>
        public static string IMPORT_COMPONENTS_FILTER
        {
            get
            {
                return Singleton.GetString("IMPORT_COMPONENTS_FILTER");
            }
        }

	}
}
