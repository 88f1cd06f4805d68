/*
 * Gives static, typed access to localized UI strings. Each property looks up its own name as a key
 * through one shared ResourceManager, which Singleton creates on first use over resources in the
 * executing assembly. Lookups are not cached, so every read follows the current UI culture at that
 * moment. SydefenSolutionInfoCreator reads the default-name strings here to build numbered names.
 */
using System.Reflection;
using System.Resources;

namespace Sydefen.UI
{
	public class SydefenUIRes
	{
		#region static Members

		/// <summary>
		/// Null until Singleton is first read; afterwards it holds the one manager that every
		/// property uses.
		/// </summary>
		static System.Resources.ResourceManager _SydefenUiRes = null;

		#endregion

		#region static Properties

		public static ResourceManager Singleton
		{
			get
			{
				// The manager is built on the first access and then reused, so no resource lookup
				// happens before a property is read.
				if (_SydefenUiRes == null)
				{
					// GetExecutingAssembly returns the assembly containing this code, so the
					// resources must be embedded in the same assembly as this class.
					Assembly myAssembly = Assembly.GetExecutingAssembly();
					// The base name must match the embedded resources' full name exactly.
					// GetString returns null for a key missing from the found resources, and
					// throws MissingManifestResourceException when no resource set matches this
					// base name.
					_SydefenUiRes = new System.Resources.ResourceManager("Sydefen.UI.SydefenUiRes", myAssembly);
				}
				return _SydefenUiRes;
			}
		}

		#region strings

		public static string IMAGEBRUSH_BTN_PATHCHANGE_CONTENT
		{
			// Every string property follows this pattern: the key passed to GetString is the
			// property's own name. Renaming a property without renaming its resource entry makes
			// it return null.
			get { return Singleton.GetString("IMAGEBRUSH_BTN_PATHCHANGE_CONTENT"); }
		}

		public static string OPEN_FILE_DIALOG_FILTER_CERTIFICATE
		{
			get { return Singleton.GetString("OPEN_FILE_DIALOG_FILTER_CERTIFICATE"); }
		}

		#region ExEd solution info creation

		public static string DELETE_SP_FROM_EXISTING_NET_AND_CREATE_NEW_NET
		{
			get { return Singleton.GetString("DELETE_SP_FROM_EXISTING_NET_AND_CREATE_NEW_NET"); }
		}

		public static string ADD_SP_TO_NET
		{
			get { return Singleton.GetString("ADD_SP_TO_NET"); }
		}

		#endregion

		#region creation folder tree

		public static string ERROR_CREATING_SOLUTION_FOLDER
		{
			get { return Singleton.GetString("ERROR_CREATING_SOLUTION_FOLDER"); }
		}

		public static string ERROR_CREATING_PROJECT_FOLDER
		{
			get { return Singleton.GetString("ERROR_CREATING_PROJECT_FOLDER"); }
		}

		public static string ERROR_CREATING_PAGE_FOLDER
		{
			get { return Singleton.GetString("ERROR_CREATING_PAGE_FOLDER"); }
		}

		public static string PROJECT_ALREADY_EXISTS
		{
			get { return Singleton.GetString("PROJECT_ALREADY_EXISTS"); }
		}

        public static string SOLUTION_ALREADY_EXISTS
        {
            get { return Singleton.GetString("SOLUTION_ALREADY_EXISTS"); }
        }

        public static string PAGE_ALREADY_EXISTS
        {
            get { return Singleton.GetString("PAGE_ALREADY_EXISTS"); }
        }

        public static string PROJECTINFO_NOT_AVAILABLE
		{
			get { return Singleton.GetString("PROJECTINFO_NOT_AVAILABLE"); }
		}


		/// <summary>
		/// SydefenSolutionInfoCreator uses this as the prefix for project names, followed by a
		/// three-digit number.
		/// </summary>
		public static string PROJECT_DEFAULT_NAME
		{
			get { return Singleton.GetString("PROJECT_DEFAULT_NAME"); }
		}

		#endregion

		public static string SOLUTION_NAME_EMPTY
		{
			get { return Singleton.GetString("SOLUTION_NAME_EMPTY"); }
		}

		public static string ASK_SAVE_ACTIVE_PAGE
		{
			get { return Singleton.GetString("ASK_SAVE_ACTIVE_PAGE"); }
		}

		public static string ASK_DELETE_ACTIVE_PAGE
		{
			get { return Singleton.GetString("ASK_DELETE_ACTIVE_PAGE"); }
		}

		/// <summary>
		/// Prefix for the solution name built by SydefenSolutionInfoCreator, which always appends
		/// "001".
		/// </summary>
		public static string SOLUTION_DEFAULT_NAME
		{
			get { return Singleton.GetString("SOLUTION_DEFAULT_NAME"); }
		}

        /// <summary>
        /// Prefix for page names in SydefenSolutionInfoCreator; numbering restarts at "001" in
        /// every project.
        /// </summary>
        public static string PAGE_DEFAULT_NAME
        {
            get { return Singleton.GetString("PAGE_DEFAULT_NAME"); }
        }

        public static string NO_PROJECT_NAME
        {
            get { return Singleton.GetString("NO_PROJECT_NAME"); }
        }

		public static string ERROR_FILE_DOESNT_EXIST
		{
			get { return Singleton.GetString("ERROR_FILE_DOESNT_EXIST"); }
		}

		public static string ERROR_DIRECTORY_DOESNT_EXIST
		{
			get { return Singleton.GetString("ERROR_DIRECTORY_DOESNT_EXIST"); }
		}

		public static string ASK_DELETE_LAYER
		{
			get { return Singleton.GetString("ASK_DELETE_LAYER"); }
		}


		#region language export

		public static string LANGUAGE_EXPORT_FILE_ALREADY_EXISTS_CREATED_BACKUP
		{
			get { return Singleton.GetString("LANGUAGE_EXPORT_FILE_ALREADY_EXISTS_CREATED_BACKUP"); }
		}

		public static string LANGUAGE_EXPORT_FILE_SUCCESSFULLY_CREATED
		{
			get { return Singleton.GetString("LANGUAGE_EXPORT_FILE_SUCCESSFULLY_CREATED"); }
		}

		public static string LANGUAGE_EXPORT_RESULT
		{
			get { return Singleton.GetString("LANGUAGE_EXPORT_RESULT"); }
		}

		public static string ERROR_IMPORTING_LANGUAGE
		{
			get { return Singleton.GetString("ERROR_IMPORTING_LANGUAGE"); }
		}

		public static string ERROR_IMPORTING_LANGUAGE_WRONG_FILENAME
		{
			get { return Singleton.GetString("ERROR_IMPORTING_LANGUAGE_WRONG_FILENAME"); }
		}

		public static string ERROR_IMPORTING_LANGUAGE_WRONG_CONTENT
		{
			get { return Singleton.GetString("ERROR_IMPORTING_LANGUAGE_WRONG_CONTENT"); }
		}

		public static string IMPORT_SUCCESSFUL
		{
			get { return Singleton.GetString("IMPORT_SUCCESSFUL"); }
		}

		public static string OVERWRITE_EXISTING_LANGUAGE
		{
			get { return Singleton.GetString("OVERWRITE_EXISTING_LANGUAGE"); }
		}

		#endregion

        #region solution tree
        public static string NO_MORE_PROJECTS_CAN_BE_CREATED
        {
            get { return Singleton.GetString("NO_MORE_PROJECTS_CAN_BE_CREATED"); }
        }
        #endregion

        public static string SHARED_PROPERTY_TYPE_MISMATCH
        {
            get { return Singleton.GetString("SHARED_PROPERTY_TYPE_MISMATCH"); }
        }


        public static string ERROR_SOLUTION_NAME_CONTAINS_UNALLOWED_CHARS
        {
            get { return Singleton.GetString("ERROR_SOLUTION_NAME_CONTAINS_UNALLOWED_CHARS"); }
        }

        public static string HINT_CREATE_COMP
        {
            get { return Singleton.GetString("HINT_CREATE_COMP"); }
        }

        #endregion

        #endregion

    }
}
