/*
 * Declares the base settings contract: initialization, defaults, loading from and saving to the
 * config file, values addressed by XML path, and the logging options.
 */
using System.Collections;
using System.Diagnostics;

namespace Sydefen.Utils
{
    public interface ISettingsManager
    {
        string ProjectFolderName { get; }
        string ConfigFile { get; set; }

        void Initialize();
        void SetDefaultValues();
        void UpdateConfigValuesFromFile();

        string GetSolutionBasePath();
        void SetSolutionBasePath(string path);

        void SaveConfigValuesToFile();

        /// <summary>
        /// Values are keyed by an XML path string and returned as object, so callers cast the
        /// result.
        /// </summary>
        object GetConfigValue(string XMLPath);
        /// <summary>
        /// The Hashtable variants read or write many path-value pairs in one call.
        /// </summary>
        Hashtable GetConfigValues();
        void SetConfigValue(string XMLPath, object objValue);
        void SetConfigValues(Hashtable htValues);

        string GetLogFile();
        void SetLogFile(string sLogFile);
        /// <summary>
        /// The trace level uses System.Diagnostics.TraceLevel.
        /// </summary>
        TraceLevel GetLoggingTraceLevel();
        void SetLoggingTraceLevel(TraceLevel tl);
        bool GetLoggingEnabled();
        void SetLoggingEnabled(bool bEnable);
    }
}
