/*
 * Forwards configuration reads and writes to one GlobalSettingsManager held in _SettingsManager,
 * addressing values by slash-separated paths such as Common/Logging/LogLevel. A derived class sets
 * ConfigFile, may override SetDefaultValues and UpdateConfigValuesFromFile, and then calls
 * Initialize. Initialize loads the localized project folder name, applies the defaults, and then
 * either reads the existing file or saves the defaults. Typed helpers for the log file, the
 * logging switch, the trace level and the solution base path wrap fixed paths, so callers need not
 * know them.
 */
using System;
using System.Collections;
using Sydefen.Utils;
using Sydefen.Definitions;
using System.IO;
using System.Resources;
using System.Diagnostics;
using Sydefen.Resources;

namespace Sydefen.Utils.Settings
{
	/// <summary>
	/// Zentrale Einstellungsverwaltung
	/// </summary>
	public class SettingsManager : ISettingsManager
	{
        #region Member
        /// <summary>
        /// The value is stored in the wrapped GlobalSettingsManager, not in this class, so setting
        /// it changes the file whose existence Initialize checks.
        /// </summary>
        public string ConfigFile
        {
            get { return _SettingsManager.ConfigFile; }
            set { _SettingsManager.ConfigFile = value; }
        }
        #endregion

        /// <summary>
        /// Static and public, so one value is shared by every instance; InitStrings passes it by
        /// ref so the resource lookup can replace this default.
        /// </summary>
        public static string PROJECTFOLDERNAME = "Projektdaten";

		public SettingsManager() { }

        /// <summary>
        /// ConfigFile wird in der abgeleiteten Klasse vor Initialize gesetzt.
        /// </summary>
        public virtual void SetDefaultValues()
        {
            // Abgeleitete Klasse setzt bei Bedarf die Defaultwerte
        }

        /// <summary>
        /// ConfigFile wird in der abgeleiteten Klasse vor Initialize gesetzt.
        /// </summary>
        public virtual void UpdateConfigValuesFromFile()
        {
        }

        public virtual void Initialize()
        {
            // Runs before SetDefaultValues, so overrides that read PROJECTFOLDERNAME see the value
            // after the resource lookup.
            InitStrings();
            SetDefaultValues();
            // With no file present, the defaults just set are saved through
            // SaveConfigValuesToFile, and UpdateConfigValuesFromFile is skipped because there is
            // nothing to read.
            if (System.IO.File.Exists(ConfigFile))
            {
                UpdateConfigValuesFromFile();
            }
            else
            {
                SaveConfigValuesToFile();
            }
        }

        public void SaveConfigValuesToFile()
        {
            _SettingsManager.SaveConfigValuesToFile();
		}

        public Object GetConfigValue(String XMLPath)
        {
            return _SettingsManager.GetConfigValue(XMLPath);
		}

        public Hashtable GetConfigValues()
        {
            return _SettingsManager.GetConfigValues();
        }

        public void SetConfigValue(String XMLPath, Object objValue)
        {
            _SettingsManager.SetConfigValue(XMLPath, objValue);
		}

        public void SetConfigValues(Hashtable htValues)
        {
            _SettingsManager.SetConfigValues(htValues);
		}

        public string GetLogFile()
        {
            return (string)_SettingsManager.GetConfigValue("Common/Logging/LogFilePathName");
        }

        public void SetLogFile(string sLogFile)
        {
            _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", sLogFile);
        }

        public bool GetLoggingEnabled()
        {
            // Direct casts here and in GetLogFile and GetLoggingTraceLevel throw
            // InvalidCastException when the stored object has another type; for bool and
            // TraceLevel a null value throws as well.
            return (bool)_SettingsManager.GetConfigValue("Common/Logging/EnableLogging");
        }

        public void SetLoggingEnabled(bool bEnabled)
        {
            _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", bEnabled);
        }

        public TraceLevel GetLoggingTraceLevel()
        {
            return (TraceLevel)_SettingsManager.GetConfigValue("Common/Logging/LogLevel");
        }

        public void SetLoggingTraceLevel(TraceLevel tl)
        {
            _SettingsManager.SetConfigValue("Common/Logging/LogLevel", tl);
        }

        public string ProjectFolderName
        {
            get
            {
                return SettingsManager.PROJECTFOLDERNAME;
            }
        }

        protected void InitStrings()
        {
            // The resource base name is fixed and the assembly comes from ResUtil; the ref
            // argument lets the lookup overwrite the static field in place.
            System.Resources.ResourceManager res = new ResourceManager("Sydefen.Resources.IDEFrontendRes", ResUtil.GetAssembly());
            ResXHelper.GetString(res, "PROJECTFOLDERNAME", ref SettingsManager.PROJECTFOLDERNAME);
        }

        public string GetSolutionBasePath()
        {
            // Convert.ToString turns a null value into an empty string instead of throwing, unlike
            // the cast-based getters above.
            return Convert.ToString(_SettingsManager.GetConfigValue("Project/DefaultPath"));
        }

        public void SetSolutionBasePath(string path)
        {
            _SettingsManager.SetConfigValue("Project/DefaultPath", path);
        }

        /// <summary>
        /// GlobalSettingsManager-Instanz zur Verwaltung aller Einstellungen
        /// </summary>
        protected GlobalSettingsManager _SettingsManager = new GlobalSettingsManager();
    }
}
