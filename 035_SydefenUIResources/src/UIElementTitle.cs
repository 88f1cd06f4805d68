/*
 * Maps a fixed set of static string properties onto entries of one embedded string table, read
 * through a single ResourceManager. Singleton builds the manager on first use and keeps it in a
 * static field, so every later property read reuses it. Each property calls GetString on every
 * read rather than caching the text. The lookup therefore uses the calling thread's current UI
 * culture at that moment, and a culture change shows up on the next read. No call order is
 * required, since Singleton creates the manager whenever it is still missing.
 */
using System.Resources;

namespace Sydefen.UI.Resources
{
    public class UIElementTitle
    {
        /// <summary>
        /// Stays null until the first Singleton read; after that it holds the one manager shared by
        /// all properties for the life of the process.
        /// </summary>
        private static ResourceManager _UIElementTitleRes;

        /// <summary>
        /// Public, so callers can also fetch keys that have no property here by calling GetString
        /// themselves on the same manager.
        /// </summary>
        public static ResourceManager Singleton
        {
            get
            {
                // Creates the manager only on the first read; later reads return the stored
                // instance unchanged.
                if (_UIElementTitleRes == null)
                {
                    System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
                    // The base name must match the embedded resources name in this assembly, which
                    // is the namespace plus UIElementTitle; if no matching resources are found,
                    // GetString throws MissingManifestResourceException rather than returning
                    // text.
                    _UIElementTitleRes = new ResourceManager("Sydefen.UI.Resources.UIElementTitle", ass);
                }

                return _UIElementTitleRes;
            }
        }

        /// <summary>
        /// The lookup key carries a _30 suffix that the property name lacks, so an entry named
        /// SERVERCONSOLE_TITLE alone would not be read; rename the key and the resource entry
        /// together.
        /// </summary>
        public static string SERVERCONSOLE_TITLE
        {
            get { return Singleton.GetString("SERVERCONSOLE_TITLE_30"); }
        }

        /// <summary>
        /// For this and the properties below, the key string equals the property name. GetString
        /// returns null when the resources are found but the key is absent, so a misspelled key
        /// yields null text rather than an exception.
        /// </summary>
        public static string COMPONENTEDITOR_APPLICATION_TITLE
        {
            get { return Singleton.GetString("COMPONENTEDITOR_APPLICATION_TITLE"); }
        }


        public static string OPEN_SOLUTION_TITLE
        {
            get { return Singleton.GetString("OPEN_SOLUTION_TITLE"); }
        }

        public static string SAVE_SOLUTION_TITLE
        {
            get { return Singleton.GetString("SAVE_SOLUTION_TITLE"); }
        }
        public static string SAVE_PROJECT_TITLE
        {
            get { return Singleton.GetString("SAVE_PROJECT_TITLE"); }
        }

        public static string OPEN_PROJECT_TITLE
        {
            get { return Singleton.GetString("OPEN_PROJECT_TITLE"); }
        }
        public static string SAVE_PAGE_TITLE
        {
            get { return Singleton.GetString("SAVE_PAGE_TITLE"); }
        }

        public static string SAVE_PAGE_AS_TITLE
        {
            get { return Singleton.GetString("SAVE_PAGE_AS_TITLE"); }
        }
        public static string OPEN_PAGE_TITLE
        {
            get { return Singleton.GetString("OPEN_PAGE_TITLE"); }
        }

        public static string INPUT_NEW_PAGE_TITLE
        {
            get { return Singleton.GetString("INPUT_NEW_PAGE_TITLE"); }
        }

        public static string INPUT_NEW_MASTER_PAGE_TITLE
        {
            get { return Singleton.GetString("INPUT_NEW_MASTER_PAGE_TITLE"); }
        }
        public static string INPUT_NEW_PROJECT_TITLE
        {
            get { return Singleton.GetString("INPUT_NEW_PROJECT_TITLE"); }
        }

        public static string SELECT_NEW_LOGFILE_TITLE
        {
            get { return Singleton.GetString("SELECT_NEW_LOGFILE_TITLE"); }
        }
        
        public static string PROJECT_WINDOW_TITLE
        {
            get { return Singleton.GetString("PROJECT_WINDOW_TITLE"); }
        }

        public static string COMPONENT_PROPERTIES_WINDOW_TITLE
        {
            get { return Singleton.GetString("COMPONENT_PROPERTIES_WINDOW_TITLE"); }
        }

        public static string COMPONENTS_WINDOW_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_WINDOW_TITLE"); }
        }

        /// <summary>
        /// The COMPONENTS_GROUP_ properties from here to COMPONENTS_GROUP_MULTIMEDIA_TITLE each
        /// read their own key, so a new group needs both a property and a matching entry in the
        /// table.
        /// </summary>
        public static string COMPONENTS_GROUP_EMOBILITY_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_EMOBILITY_TITLE"); }
        }

        public static string COMPONENTS_GROUP_ENERGYEFFICIENCY_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_ENERGYEFFICIENCY_TITLE"); }
        }

        public static string COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_TITLE"); }
        }

        public static string COMPONENTS_GROUP_COMFORT_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_COMFORT_TITLE"); }
        }

        public static string COMPONENTS_GROUP_COMMUNICATION_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_COMMUNICATION_TITLE"); }
        }

        public static string COMPONENTS_GROUP_NAVIGATION_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_NAVIGATION_TITLE"); }
        }

        public static string COMPONENTS_GROUP_SENSORS_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_SENSORS_TITLE"); }
        }

        public static string COMPONENTS_GROUP_STATIC_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_STATIC_TITLE"); }
        }

        public static string COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_TITLE"); }
        }
        public static string COMPONENTS_GROUP_SYSTEM_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_SYSTEM_TITLE"); }
        }

        public static string COMPONENTS_GROUP_DRIVER_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_DRIVER_TITLE"); }
        }
        public static string COMPONENTS_GROUP_DRIVER_MS_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_DRIVER_MS_TITLE"); }
        }
        
        public static string COMPONENTS_GROUP_IOT_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_IOT_TITLE"); }
        }

        public static string COMPONENTS_GROUP_DALI_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_DALI_TITLE"); }
        }

        public static string COMPONENTS_GROUP_MULTIMEDIA_TITLE
        {
            get { return Singleton.GetString("COMPONENTS_GROUP_MULTIMEDIA_TITLE"); }
        }

        public static string DATAPOINTLIST_WINDOW_TITLE
        {
            get { return Singleton.GetString("DATAPOINTLIST_WINDOW_TITLE"); }
        }

        public static string HISTORY_WINDOW_TITLE
        {
            get { return Singleton.GetString("HISTORY_WINDOW_TITLE"); }
        }

        public static string COMMUNICATION_WINDOW_TITLE
        {
            get { return Singleton.GetString("COMMUNICATION_WINDOW_TITLE"); }
        }

        public static string NETWORKS_WINDOW_TITLE
        {
            get { return Singleton.GetString("NETWORKS_WINDOW_TITLE"); }
        }
        public static string SELECT_DIRECTORY_TITLE
        {
            get { return Singleton.GetString("SELECT_DIRECTORY_TITLE"); }
        }

        public static string COLORS_WINDOW_TITLE
        {
            get { return Singleton.GetString("COLORS_WINDOW_TITLE"); }
        }

        public static string FILES_WINDOW_TITLE
        {
            get { return Singleton.GetString("FILES_WINDOW_TITLE"); }
        }

        public static string LAYER_CONTROL_WINDOW_TITLE
        {
            get { return Singleton.GetString("LAYER_CONTROL_WINDOW_TITLE"); }
        }

        /// <summary>
        /// Caption and description are separate keys read independently, so each can be changed or
        /// translated without the other.
        /// </summary>
        public static string WAITFORM_WORKING_OPERATION_CAPTION
        {
            get { return Singleton.GetString("WAITFORM_WORKING_OPERATION_CAPTION"); }
        }

        public static string WAITFORM_WORKING_OPERATION_DESCRIPTION
        {
            get { return Singleton.GetString("WAITFORM_WORKING_OPERATION_DESCRIPTION"); }
        }

        public static string TRANSLATORDICTIONARY_CONTROL_WINDOW_TITLE
        {
            get { return Singleton.GetString("TRANSLATORDICTIONARY_CONTROL_WINDOW_TITLE"); }
        }

        public static string TRANSLATORDICTIONARY_BASECOLUMN_TITLE
        {
            get { return Singleton.GetString("TRANSLATORDICTIONARY_BASECOLUMN_TITLE"); }
        }

        /// <summary>
        /// Title and message of this pair are looked up separately, and the property returns the
        /// stored string as is, with no formatting applied.
        /// </summary>
        public static string SOLUTION_FILE_NOT_FOUND_EXCEPTION_TITLE
        {
            get { return Singleton.GetString("SOLUTION_FILE_NOT_FOUND_EXCEPTION_TITLE"); }
        }

        public static string SOLUTION_FILE_NOT_FOUND_EXCEPTION_MESSAGE
        {
            get { return Singleton.GetString("SOLUTION_FILE_NOT_FOUND_EXCEPTION_MESSAGE"); }
        }

        /// <summary>
        /// Read through the same manager and culture as the titles, even though its name does not
        /// end in _TITLE.
        /// </summary>
        public static string DYNAMIC_SP_FOLDER
        {
            get { return Singleton.GetString("DYNAMIC_SP_FOLDER"); }
        }

        public static string IMPORT_COMPONENTS_TITLE
        {
            get { return Singleton.GetString("IMPORT_COMPONENTS_TITLE"); }
        }

        /// <summary>
        /// Like every property here, this performs a fresh lookup on each access, so callers that
        /// read it in a loop repeat the GetString call each time.
        /// </summary>
        public static string EXPORT_COMPONENTS_TITLE
        {
            get { return Singleton.GetString("EXPORT_COMPONENTS_TITLE"); }
        }
    }
}
