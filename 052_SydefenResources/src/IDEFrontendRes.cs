using System;
using System.Reflection;
using System.Text;
using System.Resources;

namespace Sydefen.Resources
{
	/// <summary>
	/// Represents some essential strings and messageboxes that are not part of Settings.
	/// </summary>
	public class IDEFrontendRes
	{
		#region Singleton implementation

		/// <summary>
		/// Stores the singleton instance
		/// </summary>
		private static ResourceManager _IDE_Frontend;

		/// <summary>
		/// The public constructor has no effect. All members are static and use the shared
		/// Singleton.
		/// </summary>
		public IDEFrontendRes()
		{
		}

		/// <summary>
		/// Created on first access and shared by every property in this class.
		/// </summary>
		public static ResourceManager Singleton
		{

			get
			{
				// Create Singleton
				if (_IDE_Frontend == null)
					_IDE_Frontend = new ResourceManager("Sydefen.Resources.IDEFrontendRes",
                                Assembly.GetExecutingAssembly());
				return _IDE_Frontend;
			}

		}

		#endregion

		#region Property interface

		/// <summary>
		/// MSG_ETS_NOT_AVAILABLE	 MessageBox text - text in the first line, for String.Format (int):
		/// (No ETS available. Please check configuration settings or your ETS installation and restart eibD Desktop.)
		/// </summary>
		public static string MSG_ETS_NOT_AVAILABLE
		{
			get {
				// According to its summary, this text is meant for String.Format with an int
				// argument, so translations must keep its placeholder.
				return Singleton.GetString("MSG_ETS_NOT_AVAILABLE");
			}
		}

		/// <summary>
		/// Oberfläche	 Background configuration form caption: Oberfläche (languages!)
		/// </summary>
		public static string ELT_PreferencesAppearanceEditor_PreferencesAppearanceEditor_356_0_oberflaeche
		{
			get {
				return Singleton.GetString("ELT_PreferencesAppearanceEditor_PreferencesAppearanceEditor_356_0_oberflaeche");
			}
		}


		/// <summary>
		/// DataPointList	 
		/// </summary>
		public static string DATAPOINTLIST_NAME
		{
			get
			{
				return Singleton.GetString("DATAPOINTLIST_NAME");

			}
		}

		/// <summary>
		/// MSG_UNALLOWED_COMPONENT_FOR_CE	   This component is not allowed for Compact Edition.
		/// </summary>
		public static string MSG_UNALLOWED_COMPONENT_FOR_CE
		{
			get
			{
				return Singleton.GetString("MSG_UNALLOWED_COMPONENT_FOR_CE");
			}
		}


		/// <summary>
		/// REPORT_NETWORK_NAME	 Network name: [...]
		/// </summary>
		public static string REPORT_NETWORK_NAME
		{
			get {
				return Singleton.GetString("REPORT_NETWORK_NAME");
			}
		}


		/// <summary>
		/// REPORT_PROJECT_NAME	 Project name: [...]
		/// </summary>
		public static string REPORT_PROJECT_NAME
		{
			get {
				return Singleton.GetString("REPORT_PROJECT_NAME");
			}
		}


		/// <summary>
		/// REPORT_PAGE_NAME	 Page name: [...]
		/// </summary>
		public static string REPORT_PAGE_NAME
		{
			get {
				return Singleton.GetString("REPORT_PAGE_NAME");
			}
		}

		public static string MSG_ENTER_PAGE_NAME
		{
			get
			{
				return Singleton.GetString("MSG_ENTER_PAGE_NAME");
			}
		}

		/// <summary>
		/// FILEFILTER_EISCOMPONENTS_CONTENT (eibD component files (*.eicom)|*.eicom)
		/// </summary>
		public static string FILEFILTER_EISCOMPONENTS_CONTENT
		{
			get
			{
				return Singleton.GetString("FILEFILTER_EISCOMPONENTS_CONTENT");
			}
		}

		/// <summary>
		/// SAVE_COMPONENTS_TITLE	 Save components as...
		/// </summary>
		public static string SAVE_COMPONENTS_TITLE
		{
			get
			{
				return Singleton.GetString("SAVE_COMPONENTS_TITLE");
			}
		}


        #endregion

        /// <summary>
        /// MEDIA_EXTENSIBILITY
        /// </summary>
        public static string MEDIA_EXTENSIBILITY
        {
            get
            {
                return Singleton.GetString("MEDIA_EXTENSIBILITY");
            }
        }

		/// <summary>
		/// INIT_MEDIA_MANAGER_FAILED
		/// </summary>
		public static string INIT_MEDIA_MANAGER_FAILED
		{
			get
			{
				return Singleton.GetString("INIT_MEDIA_MANAGER_FAILED");
			}
		}

		/// <summary>
		/// MEDIA_MANAGER_PATH
		/// </summary>
		public static string MEDIA_MANAGER_PATH
		{
			get
			{
				return Singleton.GetString("MEDIA_MANAGER_PATH");
			}
		}

		/// <summary>
		/// MSG_EXPORT_SUCCESSFULL_IN_DIRECTORY
		/// </summary>
		public static string MSG_EXPORT_SUCCESSFULL_IN_DIRECTORY
		{
			get
			{
				return Singleton.GetString("MSG_EXPORT_SUCCESSFULL_IN_DIRECTORY");
			}
		}

		/// <summary>
		/// SYDEFEN_EXPORT_PREFIX
		/// </summary>
		public static string SYDEFEN_EXPORT_PREFIX
		{
			get
			{
				return Singleton.GetString("SYDEFEN_EXPORT_PREFIX");
			}
		}

		/// <summary>
		/// MSG_EXPORT_FAILED
		/// </summary>
		public static string MSG_EXPORT_FAILED
		{
			get
			{
				return Singleton.GetString("MSG_EXPORT_FAILED");
			}
		}

		/// <summary>
		/// MSG_FILE_ALREADY_EXISTS_OVERWRITE
		/// </summary>
		public static string MSG_FILE_ALREADY_EXISTS_OVERWRITE
		{
			get
			{
				return Singleton.GetString("MSG_FILE_ALREADY_EXISTS_OVERWRITE");
			}
		}

		/// <summary>
		/// MSG_EXPORT_SUCCESSFULL_IN_FILE
		/// </summary>
		public static string MSG_EXPORT_SUCCESSFULL_IN_FILE
		{
			get
			{
				return Singleton.GetString("MSG_EXPORT_SUCCESSFULL_IN_FILE");
			}
		}

		/// <summary>
		/// PLUGIN_CYTEZA_DATAPOINTLIST_R_FLAG
		/// </summary>
		public static string PLUGIN_CYTEZA_DATAPOINTLIST_R_FLAG
		{
			get
			{
				return Singleton.GetString("PLUGIN_CYTEZA_DATAPOINTLIST_R_FLAG");
			}
		}

		/// <summary>
		/// MSG_SAVE_ALL
		/// </summary>
		public static string MSG_SAVE_ALL
		{
			get
			{
				return Singleton.GetString("MSG_SAVE_ALL");
			}
		}


		/// <summary>
		/// ELT_MainForm_MainForm_2213_2_abfrage
		/// </summary>
		public static string ELT_MainForm_MainForm_2213_2_abfrage
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_2213_2_abfrage");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_307_0_plugin_wurde_nicht_initialisiert_
		/// </summary>
		public static string ELT_MainForm_MainForm_307_0_plugin_wurde_nicht_initialisiert_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_307_0_plugin_wurde_nicht_initialisiert_");
			}
		}


		/// <summary>
		/// ELT_MainForm_MainForm_2226_0_seite_
		/// </summary>
		public static string ELT_MainForm_MainForm_2226_0_seite_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_2226_0_seite_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_2226_1__speichern_unter
		/// </summary>
		public static string ELT_MainForm_MainForm_2226_1__speichern_unter
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_2226_1__speichern_unter");
			}
		}



		/// <summary>
		/// ELT_MainForm_MainForm_1611_0_lizenzinformationen_
		/// </summary>
		public static string ELT_MainForm_MainForm_1611_0_lizenzinformationen_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1611_0_lizenzinformationen_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1613_1__komponenten_erlaubt_
		/// </summary>
		public static string ELT_MainForm_MainForm_1613_1__komponenten_erlaubt_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1613_1__komponenten_erlaubt_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1615_0__komponenten_unlizensiert__
		/// </summary>
		public static string ELT_MainForm_MainForm_1615_0__komponenten_unlizensiert__
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1615_0__komponenten_unlizensiert__");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1617_0_noch_
		/// </summary>
		public static string ELT_MainForm_MainForm_1617_0_noch_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1617_0_noch_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1617_1__seiten_erlaubt_und_
		/// </summary>
		public static string ELT_MainForm_MainForm_1617_1__seiten_erlaubt_und_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1617_1__seiten_erlaubt_und_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1619_0__seiten_unlizensiert_und_
		/// </summary>
		public static string ELT_MainForm_MainForm_1619_0__seiten_unlizensiert_und_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1619_0__seiten_unlizensiert_und_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1621_1__seiten_umbenennen_erlaubt
		/// </summary>
		public static string ELT_MainForm_MainForm_1621_1__seiten_umbenennen_erlaubt
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1621_1__seiten_umbenennen_erlaubt");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1623_0__seiten_umbenennungen_unlizensiert
		/// </summary>
		public static string ELT_MainForm_MainForm_1623_0__seiten_umbenennungen_unlizensiert
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1623_0__seiten_umbenennungen_unlizensiert");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1629_0_das_projekt_ist_lizensiert_
		/// </summary>
		public static string ELT_MainForm_MainForm_1629_0_das_projekt_ist_lizensiert_
		{
			get
			{
				return Singleton.GetString("ELT_MainForm_MainForm_1629_0_das_projekt_ist_lizensiert_");
			}
		}

		/// <summary>
		/// ELT_MainForm_MainForm_1635_0_das_projekt_ist_nicht_lizensiert
		/// </summary>
		public static string ELT_MainForm_MainForm_1635_0_das_projekt_ist_nicht_lizensiert
		{
			get
			{
				// Reads the same key as ELT_MainForm_MainForm_1629_0_das_projekt_ist_lizensiert_,
				// so both properties return identical text.
				return Singleton.GetString("ELT_MainForm_MainForm_1629_0_das_projekt_ist_lizensiert_");
			}
		}


		/// <summary>
		/// MSG_STARTER_LICENSE
		/// </summary>
		public static string MSG_STARTER_LICENSE
		{
			get
			{
				return Singleton.GetString("MSG_STARTER_LICENSE");
			}
		}

		/// <summary>
		/// MSG_PROFESSIONAL_LICENSE
		/// </summary>
		public static string MSG_PROFESSIONAL_LICENSE
		{
			get
			{
				return Singleton.GetString("MSG_PROFESSIONAL_LICENSE");
			}
		}

		/// <summary>
		/// MSG_ARCHITECT_LICENSE
		/// </summary>
		public static string MSG_ARCHITECT_LICENSE
		{
			get
			{
				return Singleton.GetString("MSG_ARCHITECT_LICENSE");
			}
		}

		/// <summary>
		/// MSG_ENTERPRISE_LICENSE
		/// </summary>
		public static string MSG_ENTERPRISE_LICENSE
		{
			get
			{
				return Singleton.GetString("MSG_ENTERPRISE_LICENSE");
			}
		}


		/// <summary>
		/// MSG_LICENSE_WITHIN_SCOPE
		/// </summary>
		public static string MSG_LICENSE_WITHIN_SCOPE
		{
			get
			{
				return Singleton.GetString("MSG_LICENSE_WITHIN_SCOPE");
			}
		}

		/// <summary>
		/// MSG_LICENSE_OUT_OF_SCOPE
		/// </summary>
		public static string MSG_LICENSE_OUT_OF_SCOPE
		{
			get
			{
				return Singleton.GetString("MSG_LICENSE_OUT_OF_SCOPE");
			}
		}

		/// <summary>
		/// ELT_ProjectInfoForm_ProjectInfoForm_314_0_alle_seiten
		/// </summary>
		public static string ELT_ProjectInfoForm_ProjectInfoForm_314_0_alle_seiten
		{
			get
			{
				return Singleton.GetString("ELT_ProjectInfoForm_ProjectInfoForm_314_0_alle_seiten");
			}
		}

		/// <summary>
		/// NEEDED_LICENSE_TYPE
		/// </summary>
		public static string NEEDED_LICENSE_TYPE
		{
			get
			{
				return Singleton.GetString("NEEDED_LICENSE_TYPE");
			}
		}

		/// <summary>
		/// PROJECTFOLDERNAME
		/// </summary>
		public static string PROJECTFOLDERNAME
		{
			get
			{
				// Used as a folder name. A translated value must stay a valid path segment.
				return Singleton.GetString("PROJECTFOLDERNAME");
			}
		}

		/// <summary>
		/// "PackageInfo.metadata" 
		/// </summary>
		public static string PACKAGE_INFO
		{
			get
			{
				// Returns a file name rather than prose. A translation that changes it changes the
				// name the program uses in every culture that has one.
				return Singleton.GetString("PACKAGE_INFO");
			}
		}

		/// <summary>
		/// OBTAIN_PROJECT_LICENSE
		/// </summary>
		public static string OBTAIN_PROJECT_LICENSE
		{
			get
			{
				return Singleton.GetString("OBTAIN_PROJECT_LICENSE");
			}
		}

		/// <summary>
		/// SOLUTION_STATE_SAVED
		/// </summary>
		public static string SOLUTION_STATE_SAVED
		{
			get
			{
				return Singleton.GetString("SOLUTION_STATE_SAVED");
			}
		}

		/// <summary>
		/// SOLUTION_STATE_CHANGED
		/// </summary>
		public static string SOLUTION_STATE_CHANGED
		{
			get
			{
				return Singleton.GetString("SOLUTION_STATE_CHANGED");
			}
		}

		/// <summary>
		/// AUTOSAVE_MINUTES_ABBREVIATION
		/// </summary>
		public static string AUTOSAVE_MINUTES_ABBREVIATION
		{
			get
			{
				// The abbreviation appears next to a number of minutes. Keep it short enough for
				// the space where it is shown.
				return Singleton.GetString("AUTOSAVE_MINUTES_ABBREVIATION");
			}
		}

		/// <summary>
		/// AUTOSAVE_YES
		/// </summary>
		public static string AUTOSAVE_YES
		{
			get
			{
				return Singleton.GetString("AUTOSAVE_YES");
			}
		}

		/// <summary>
		/// AUTOSAVE_NO
		/// </summary>
		public static string AUTOSAVE_NO
		{
			get
			{
				return Singleton.GetString("AUTOSAVE_NO");
			}
		}

		/// <summary>
		/// AUTOSAVE_ASK_AGAIN
		/// </summary>
		public static string AUTOSAVE_ASK_AGAIN
		{
			get
			{
				return Singleton.GetString("AUTOSAVE_ASK_AGAIN");
			}
		}

		/// <summary>
		/// MSG_PRODOMO_LICENSE
		/// </summary>
		public static string MSG_PRODOMO_LICENSE
		{
			get
			{
				return Singleton.GetString("MSG_PRODOMO_LICENSE");
			}
		}
	}
}
