/*
 * Holds shared UI identifiers: a Guid for each editor window or form, parsed from braced literals
 * when the class is first used, and the bare file names of three configuration files.
 */
using System;

using Sydefen.Definitions;
using System.Windows.Forms;


namespace Sydefen.Editor.Definitions
{
    public class UIDefinitions
    {
		/// <summary>
		/// The Guid constructor throws FormatException on a malformed literal; because these run in
		/// the static initializer, the first use of UIDefinitions would then fail with
		/// TypeInitializationException.
		/// </summary>
		public static Guid COMPONENT_PROPERTIES_WINDOW_GUID = new Guid("{175E745B-F7B6-4a00-9154-D6270FD55A0F}");
		public static Guid DATAPOINTLIST_WINDOW_GUID = new Guid("{6455F6D0-C129-4113-A030-F81F6BC39CE5}");
		public static Guid COMPONENTS_WINDOW_GUID = new Guid("{7706A564-40C3-4d65-BBA3-34ECF0BBFE5D}");
		/// <summary>
		/// Differs from COMPONENT_PROPERTIES_WINDOW_GUID only in its first digit, as HISTORY and
		/// DATAPOINTLIST do, so copying one literal as a template needs care to keep each value
		/// unique.
		/// </summary>
		public static Guid PROJECT_WINDOW_GUID = new Guid("{275E745B-F7B6-4a00-9154-D6270FD55A0F}");
		public static Guid HISTORY_WINDOW_GUID = new Guid("{3455F6D0-C129-4113-A030-F81F6BC39CE5}");
		public static Guid COMMUNICATION_WINDOW_GUID = new Guid("{4706A564-40C3-4d65-BBA3-34ECF0BBFE5D}"); 
		public static Guid NETWORKS_WINDOW_GUID = new Guid("{5706A564-40C3-4d65-BBA3-34ECF0BBFE5D}");
		public static Guid LOGGER_WINDOW_GUID = new Guid("{016D1B7B-FACC-428b-A92C-EB1D9184BC2F}");
		public static Guid COLORS_WINDOW_GUID = new Guid("{AFE03D03-AD7A-42d3-9ECA-806947F2F5AE}");
		public static Guid FILES_WINDOW_GUID = new Guid("{5C94D93F-FB9D-4af2-8BD4-77B336081CDC}");
		public static Guid LAYER_CONTROL_WINDOW_GUID = new Guid("{54CB480A-9638-4259-B207-D7263F22B5AB}");
		public static Guid TRANSLATORDICITONARY_CONTROL_WINDOW_GUID = new Guid("{537CDE40-5160-4D55-B53B-04EA17D3EEC0}");
		public static Guid PROGRAMSETTINGSFORM_GUID = new Guid("{DD9F9EC4-F166-4EB4-A23E-90B93DFFEC88}");
        
        public static string DOCKING_WINDOWS_CONFIG_FILENAME = "DockingWindowsConfiguration.xml";
        public static string MOST_RECENT_FILES_INI_FILENAME = "EditorRecentFiles.ini";
        public static string WINDOWS_CONFIG_FILENAME = "WindowsColumnsConfiguration.xml";
    }
}
