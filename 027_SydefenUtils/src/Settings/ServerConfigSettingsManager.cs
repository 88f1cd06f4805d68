/*
 * Holds the process-wide server settings instance and the two routines that fill its store.
 * SetDefaultValues writes a typed default for each key it lists, and UpdateConfigValuesFromFile
 * overlays values read from the XML file named by ConfigFile. The overlay reads each key as text
 * with ReadValueFromFile, converts it to the type the getters in the Fetch part cast to, and
 * stores it with SetConfigValue. Each key has its own try block, so one bad entry only loses that
 * key. Keys the file lacks or that fail to convert keep whatever was stored before, so running
 * SetDefaultValues first gives each key it writes a fallback.
 */
using Sydefen.Definitions;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Sydefen.Utils.Settings
{
    public partial class ServerConfigSettingsManager : SettingsManager, IServerSettingsManager, ISettingsManager
    {
        #region Singelton
        /// <summary>
        /// Static, so every caller of Singleton shares the one instance stored here.
        /// </summary>
        private static IServerSettingsManager _GSM;

        /// <summary>
        /// Creates the instance on first access and returns the same one afterwards. The property
        /// type is IServerSettingsManager, so callers see only the interface members.
        /// </summary>
        public static IServerSettingsManager Singleton
        {
            get
            {
                if (_GSM == null)
                {
                    _GSM = new ServerConfigSettingsManager();
                }
                return _GSM;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Liest alle erwarteten Einstellungen in eine XML Datei ein
        /// </summary>
        public override void UpdateConfigValuesFromFile()
        {
            // Returns before changing any value when the file does not exist or OpenXMLFile
            // reports failure, so previously stored values, such as the defaults, stay as they
            // were.
            if (File.Exists(ConfigFile))
            {
                if (_SettingsManager.OpenXMLFile(ConfigFile) == false)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            #region Expert
            // Most entries follow one pattern: read the text, convert it, store it. With TryParse
            // a bad value is skipped silently; with XmlConvert or Convert a bad value throws, is
            // logged and skipped.
            try
            {
                // Stored as short because GetThreadPoolWorkerMinValue casts to short. Text such as
                // "40000" exceeds short.MaxValue 32767, fails TryParse, and leaves the key
                // unchanged; a null read also fails TryParse.
                string valueMin = _SettingsManager.ReadValueFromFile("Expert/ThreadPoolWorkerMinValue");
                short shortMin;
                if (short.TryParse(valueMin, out shortMin))
                {
                    _SettingsManager.SetConfigValue("Expert/ThreadPoolWorkerMinValue", shortMin);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // Same short conversion for the IOC-thread key read by GetThreadPoolUiMinValue.
                string valueMin = _SettingsManager.ReadValueFromFile("Expert/ThreadPoolIOCThreadMinValue");
                short shortMin;
                if (short.TryParse(valueMin, out shortMin))
                {
                    _SettingsManager.SetConfigValue("Expert/ThreadPoolIOCThreadMinValue", shortMin);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // bool.TryParse accepts "True" or "false" in any letter case, with surrounding
                // whitespace, but not "1" or "0", so a file value of "1" leaves the key unchanged.
                string sValue = _SettingsManager.ReadValueFromFile("Expert/DebugQueryOptimized");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Expert/DebugQueryOptimized", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            //Plotter
            try
            {
                // Same TryParse pattern; GetPlotterLoadBufferSetting casts this key to bool.
                string sValue = _SettingsManager.ReadValueFromFile("Plotter/LoadBufferOnStart");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Plotter/LoadBufferOnStart", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Plotter/LoadBufferUseDensify");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Plotter/LoadBufferUseDensify", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                // No emptiness check or conversion: whatever ReadValueFromFile returns, including
                // null or an empty string, replaces the stored certificate entry.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerRestPortSSLCert");
                _SettingsManager.SetConfigValue("Startup/ServerRestPortSSLCert", sValue);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerRestPortSSLDefault");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerRestPortSSLDefault", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // GetRESTPortSSLMode casts this key to bool without a catch, so only a parsed bool
                // is stored here.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerRestPortSSL");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerRestPortSSL", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // Logged through DebugError, unlike the Error level used by its neighbours.
                string sValue = _SettingsManager.ReadValueFromFile("Esankey/UploadDelay");
                int iValue;
                if (int.TryParse(sValue, out iValue))
                {
                    _SettingsManager.SetConfigValue("Esankey/UploadDelay", iValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            try
            {
                // An int is stored because GetTest casts to int; text failing int.TryParse keeps
                // the default 0.
                string sValue = _SettingsManager.ReadValueFromFile("Expert/Test");
                int iValue;
                if (int.TryParse(sValue, out iValue))
                {
                    _SettingsManager.SetConfigValue("Expert/Test", iValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Expert/OptimizedCommunicationStrategy");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Expert/OptimizedCommunicationStrategy", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                // GetInitDelayForMassDpDrivers casts to int, so only a parsed int is stored; text
                // that fails int.TryParse leaves the earlier value.
                string sValue = _SettingsManager.ReadValueFromFile("Expert/InitDelayForMassDatapointDrivers");
                int iValue;
                if (int.TryParse(sValue, out iValue))
                {
                    _SettingsManager.SetConfigValue("Expert/InitDelayForMassDatapointDrivers", iValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Expert/AddACOHeader");
                bool bValue;
                if (bool.TryParse(sValue, out bValue))
                {
                    _SettingsManager.SetConfigValue("Expert/AddACOHeader", bValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                // XmlConvert.ToInt32 accepts an optional sign and surrounding whitespace, and
                // throws on anything else, for example "1,000", "abc" or a null read. The catch
                // logs it, and the key keeps its earlier value, which is 300 after
                // SetDefaultValues.
                _SettingsManager.SetConfigValue("Expert/FolderView", XmlConvert.ToInt32(_SettingsManager.ReadValueFromFile("Expert/FolderView")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // Same XmlConvert conversion as FolderView, for the "NumberOfAppoinments" key as
                // spelled.
                _SettingsManager.SetConfigValue("Expert/NumberOfAppoinments", XmlConvert.ToInt32(_SettingsManager.ReadValueFromFile("Expert/NumberOfAppoinments")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                // XmlConvert.ToBoolean accepts only "true", "false", "1" and "0" after trimming
                // whitespace, and it is case-sensitive, so the text is lowercased first: "True"
                // becomes "true", and "1" stores true. A null read throws at ToLower and is
                // logged.
                _SettingsManager.SetConfigValue("Expert/UserActionLogging", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Expert/UserActionLogging").ToLower()));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                _SettingsManager.SetConfigValue("Startup/SaveNetValues", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/SaveNetValues").ToLower()));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // ToLower leaves digits as they are. Negative numbers are stored unchanged here,
                // for example "-5" stores -5; GetNetValueInterval clamps them when reading.
                _SettingsManager.SetConfigValue("Startup/SaveNetValuesIntervall", XmlConvert.ToInt32(_SettingsManager.ReadValueFromFile("Startup/SaveNetValuesIntervall").ToLower()));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            #endregion Expert

            #region UserInterface
            try
            {
                // Convert.ToInt32 of a null string stores 0, while "" or non-numeric text throws
                // FormatException and is logged as a warning.
                _SettingsManager.SetConfigValue("UserInterface/Language", Convert.ToInt32(_SettingsManager.ReadValueFromFile("UserInterface/Language")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion UserInterface

            #region Common
            #region Logging
            try
            {
                // A null read passes the two comparisons below, because null equals neither
                // string.Empty nor "". The following ToLower then throws, the catch logs a
                // warning, and the key stays unchanged. Only a real empty string skips the store
                // without an exception.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/Logging/EnableLogging"));
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/Logging/EnableLogging").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }

            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/Logging/LogFilePathName"));
                if (sValue != string.Empty && sValue != "")
                {
                    // Reads the file a second time rather than reusing sValue; ToString on a
                    // string returns it unchanged.
                    _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", _SettingsManager.ReadValueFromFile("Common/Logging/LogFilePathName").ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }

            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Common/Logging/LogLevel");
                if (sValue != string.Empty && sValue != "")
                {
                    // Enum.Parse without ignoreCase needs a TraceLevel member name in its exact
                    // case, such as "Warning"; "warning" throws. Numeric text also parses, so "3"
                    // becomes TraceLevel.Info. The enum itself is stored, the same type as the
                    // TraceLevel.Error default.
                    _SettingsManager.SetConfigValue("Common/Logging/LogLevel", System.Enum.Parse(typeof(TraceLevel), sValue));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion Logging
            #region AutoStart
            try
            {
                // The raw path text is stored, since GetSolutionToLoad casts this key to string.
                string sValue = _SettingsManager.ReadValueFromFile("Common/AutoStart/SolutionFile");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Common/AutoStart/SolutionFile", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Common/AutoStart/ProjectID");
                if (sValue != string.Empty && sValue != "")
                {
                    // Turns the text into the PPCID type that GetProjectID casts to. Any exception
                    // from the parse is logged as a warning and leaves the key unchanged.
                    Definitions.IDs.PPCID ID = Definitions.IDs.PPCID.Parse(sValue);
                    _SettingsManager.SetConfigValue("Common/AutoStart/ProjectID", ID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Common/AutoStart/ActivateDatabase");
                if (sValue != string.Empty && sValue != "")
                {
                    // Convert.ToBoolean accepts "True" or "False" in any case, with surrounding
                    // whitespace; "1" throws FormatException and is logged.
                    _SettingsManager.SetConfigValue("Common/AutoStart/ActivateDatabase", Convert.ToBoolean(sValue));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Common/AutoStart/Logging");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Common/AutoStart/Logging", Convert.ToBoolean(sValue));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion AutoStart
            #endregion Common
            #region Startup
            #region WCFListener
            try
            {
                // The address and ports under Startup are stored as raw text, because
                // GetWCFCommunicationIPAddress and the port getters cast to string.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerIP");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Startup/ServerIP", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerPort");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Startup/ServerPort", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerRestPort");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Startup/ServerRestPort", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                // Convert.ToString of a string returns it unchanged. The check uses this copy, and
                // the value is then read again from the file for conversion.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Startup/ServerRestPortOpen"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    // Converted with XmlConvert.ToBoolean after ToLower, as for UserActionLogging.
                    // A failure here logs at Error level, while most listener entries log
                    // warnings.
                    _SettingsManager.SetConfigValue("Startup/ServerRestPortOpen", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/ServerRestPortOpen").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerDownloadPort");
                if (sValue != string.Empty && sValue != "")
                {
                    _SettingsManager.SetConfigValue("Startup/ServerDownloadPort", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion WCFListener
            #region Komponentenlistener
            try
            {
                // Same double-read and XmlConvert pattern as ServerRestPortOpen, for the flag read
                // by GetWebSocketPortIsOpen.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketPortOpen"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketPortOpen", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketPortOpen").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            try
            {
                // string.IsNullOrEmpty also rejects null here, so a missing port leaves the
                // default "8004" in place.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerWebsocketPort");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketPort", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                // Stored even though GetWebsocketUseTls returns a constant false.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketUseTls"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseTls", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketUseTls").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketUseIPv6"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseIPv6", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/ServerWebsocketUseIPv6").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerWebsocketCertificatePath");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePath", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                // Skipped when empty, so an empty file entry keeps the default password written by
                // SetDefaultValues.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/ServerWebsocketCertificatePwd");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePwd", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion Komponentenlistener

            #region SOL
            //autostart
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/PingServer/AutoStart");
                if (!string.IsNullOrEmpty(sValue))
                {
                    // Converted with Convert.ToBoolean, so "1" or "yes" throws and is logged; only
                    // true/false words in any case are stored.
                    _SettingsManager.SetConfigValue("Startup/PingServer/AutoStart", Convert.ToBoolean(sValue));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //portalhostname
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/PingServer/PortalHostname");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/PingServer/PortalHostname", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //portalport
            try
            {
                // There is no null check before Convert.ToInt32, so a null read stores 0 as the
                // portal port. The same holds below for PingInterval, PingWait, PortalServerIndex
                // and Plotter/CircularBufferSize.
                _SettingsManager.SetConfigValue("Startup/PingServer/PortalPort", Convert.ToInt32(_SettingsManager.ReadValueFromFile("Startup/PingServer/PortalPort")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //username
            try
            {
                string sValue = _SettingsManager.ReadValueFromFile("Startup/PingServer/PortalUsername");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/PingServer/PortalUsername", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //password
            try
            {
                // Stored only when non-empty, so an empty entry in the file cannot clear a
                // password stored earlier.
                string sValue = _SettingsManager.ReadValueFromFile("Startup/PingServer/PortalPassword");
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Startup/PingServer/PortalPassword", sValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //pinginterval
            try
            {
                // Replaces the default 300 with 0 on a null read, as with PortalPort.
                _SettingsManager.SetConfigValue("Startup/PingServer/PingInterval", Convert.ToInt32(_SettingsManager.ReadValueFromFile("Startup/PingServer/PingInterval")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            //pingwait
            try
            {
                _SettingsManager.SetConfigValue("Startup/PingServer/PingWait", Convert.ToInt32(_SettingsManager.ReadValueFromFile("Startup/PingServer/PingWait")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #region PortalServerIndex
            try
            {
                _SettingsManager.SetConfigValue("Startup/PingServer/PortalServerIndex", Convert.ToInt32(_SettingsManager.ReadValueFromFile("Startup/PingServer/PortalServerIndex")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion PortalServerIndex
            //PortalUseSSL
            try
            {
                // Convert.ToBoolean of a null string returns false, so a null read stores false
                // over the default true. Non-boolean text throws and is logged.
                _SettingsManager.SetConfigValue("Startup/PingServer/PortalUseSSL", Convert.ToBoolean(_SettingsManager.ReadValueFromFile("Startup/PingServer/PortalUseSSL")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion SOL
            #region Plotter
            #region Plotter Setting
            try
            {
                // There is no presence check: a missing value throws at ToLower and is logged at
                // Error level, keeping the default true.
                _SettingsManager.SetConfigValue("Plotter/ExportUseUpdateIntervalAvg", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Plotter/ExportUseUpdateIntervalAvg").ToLower()));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // Convert.ToInt32 of a null read stores 0 over the default 150, which
                // GetPlotterCircularBufferLoadSize then returns.
                _SettingsManager.SetConfigValue("Plotter/CircularBufferSize", Convert.ToInt32(_SettingsManager.ReadValueFromFile("Plotter/CircularBufferSize")));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            #endregion Plotter Setting
            #endregion Plotter
            #region ExpertMode
            try
            {
                // Unlike the other CYTEZA integers, non-empty text that int.TryParse rejects is
                // replaced with 10000 rather than skipped, so "10s" stores 10000. An empty or null
                // read leaves the key unchanged.
                string sValue = _SettingsManager.ReadValueFromFile("Expert/CYTEZASendDataLoopTimeout");
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value = 10000;
                    int valueInt;
                    if (int.TryParse(sValue, out valueInt))
                    {
                        value = valueInt;
                    }
                    _SettingsManager.SetConfigValue("Expert/CYTEZASendDataLoopTimeout", value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            try
            {
                // The key is "CytezaUserQueueForDataSend", in this case, as read by
                // GetCYTEZAQueueTelegramsToSend.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CytezaUserQueueForDataSend"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Expert/CytezaUserQueueForDataSend", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Expert/CytezaUserQueueForDataSend").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            //Reconnect
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/CYTEZAUseStaticReconnectTimer"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Expert/CYTEZA/CYTEZAUseStaticReconnectTimer", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/CYTEZAUseStaticReconnectTimer").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            //ReconnectInterval
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Reconnect/ReconnectInterval"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value;
                    // Text that fails int.TryParse is skipped, leaving the earlier value, such as
                    // 30000 from the defaults.
                    if (int.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectInterval", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            //ReconnectUseAwait
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Reconnect/ReconnectUseAwait"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    // bool.TryParse rather than XmlConvert, so "1" is ignored here while the
                    // neighbouring CYTEZAUseStaticReconnectTimer accepts it.
                    bool value;
                    if (bool.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseAwait", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Reconnect/ReconnectUseDelay"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    bool value;
                    if (bool.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseDelay", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Reconnect/ReconnectDelay"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value;
                    if (int.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectDelay", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // The key keeps the spelling "CYTEZAUseAutoReconnet", the same one
                // GetUseAutoReconnect reads.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/CYTEZAUseAutoReconnet"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    _SettingsManager.SetConfigValue("Expert/CYTEZA/CYTEZAUseAutoReconnet", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/CYTEZAUseAutoReconnet").ToLower()));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            //Heartbeat
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Heartbeat/HeartbeatInterval"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value;
                    if (int.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatInterval", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Heartbeat/HeartbeatUseAwait"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    bool value;
                    if (bool.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseAwait", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // The key is spelled "HeartbeatUseDealy", matching GetCYTEZAHeartbeatUseDelay and
                // the defaults.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Heartbeat/HeartbeatUseDealy"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    bool value;
                    if (bool.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseDealy", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // The key is spelled "HeartbeatDealy"; unparsable text keeps the earlier value,
                // 2000 after SetDefaultValues.
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Heartbeat/HeartbeatDealy"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value;
                    if (int.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatDealy", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                string sValue = Convert.ToString(_SettingsManager.ReadValueFromFile("Expert/CYTEZA/Heartbeat/HeartCalcInterval"));
                if (!string.IsNullOrEmpty(sValue))
                {
                    bool value;
                    if (bool.TryParse(sValue, out value))
                    {
                        _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartCalcInterval", value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            try
            {
                // Same fallback as the send-loop timeout: unparsable non-empty text stores 10000,
                // whereas SetDefaultValues writes -1, so a file entry of "auto" turns -1 into
                // 10000.
                string sValue = _SettingsManager.ReadValueFromFile("Plotter/AppBufferSize");
                if (!string.IsNullOrEmpty(sValue))
                {
                    int value = 10000;
                    int valueInt;
                    if (int.TryParse(sValue, out valueInt))
                    {
                        value = valueInt;
                    }
                    _SettingsManager.SetConfigValue("Plotter/AppBufferSize", value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            #endregion ExpertMode
            #endregion Startup
        }

        /// <summary>
        /// Setzt alle Einstellungen auf Default Werte
        /// </summary>
        public override void SetDefaultValues()
        {
            #region UserInterface
            // Overwrites each listed key without checking what is stored, so calling this after
            // UpdateConfigValuesFromFile discards values loaded from the file. The language is
            // stored as an int, the type the loader produces with Convert.ToInt32.
            _SettingsManager.SetConfigValue("UserInterface/Language", 1031); // 1033 Englisch 1031 Deutsch
            #endregion UserInterface

            #region Common
            #region Logging
            _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", false);
            // Stored as the TraceLevel enum, the same type the loader produces with Enum.Parse.
            _SettingsManager.SetConfigValue("Common/Logging/LogLevel", TraceLevel.Error);
            // Path.Combine inserts a separator between the service folder and the file name when
            // needed.
            _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", Path.Combine(Definitions.Paths.PathDef.SydefenServiceFolder, "SydefenServerV3.log"));
            #endregion Logging
            #region AutoStart
            _SettingsManager.SetConfigValue("Common/AutoStart/SolutionFile", "");
            // The default PPCID value, of the type GetProjectID casts to and the loader produces
            // with PPCID.Parse.
            _SettingsManager.SetConfigValue("Common/AutoStart/ProjectID", default(Definitions.IDs.PPCID));
            _SettingsManager.SetConfigValue("Common/AutoStart/ActivateDatabase", true);
            _SettingsManager.SetConfigValue("Common/AutoStart/Logging", false);
            #endregion AutoStart
            #endregion Common

            #region Startup
            #region WCFListener
            // Address and ports are strings, because the WCF getters cast this group to string.
            _SettingsManager.SetConfigValue("Startup/ServerIP", "127.0.0.1");
            _SettingsManager.SetConfigValue("Startup/ServerPort", "9959");
            _SettingsManager.SetConfigValue("Startup/ServerDownloadPort", "9960");
            _SettingsManager.SetConfigValue("Startup/ServerRestPort", "8003");
            _SettingsManager.SetConfigValue("Startup/ServerRestPortOpen", true);
            // The SSL flag starts false, so GetRESTPortSSLMode reads false until the file sets it.
            _SettingsManager.SetConfigValue("Startup/ServerRestPortSSL", false);
            _SettingsManager.SetConfigValue("Startup/ServerRestPortSSLDefault", true);
            // An empty string, which the loader replaces with whatever the file returns for this
            // key, even null.
            _SettingsManager.SetConfigValue("Startup/ServerRestPortSSLCert", string.Empty);
            // The loader has no entry for "Project/DefaultPath", so only this value is written for
            // it in this file.
            _SettingsManager.SetConfigValue("Project/DefaultPath", Definitions.Paths.PathDef.EditorProjectDataPath);
            #region Komponenten_Listener
           _SettingsManager.SetConfigValue("Startup/ServerWebsocketPort", "8004");
           _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseTls", false);
           _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseIPv6", false);
           // The install location and file name are joined by plain concatenation, so the path is
           // well formed only when GetInstallLocation ends with a separator.
           _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePath", Utils.Registries.RegistryFunctions.GetInstallLocation() + @"SydefenCert.cer");
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePwd", "CERTIFICATE_PASSWORD_PLACEHOLDER");
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketPortOpen", true);
            #endregion Komponenten_Listener
            #region SOL
            _SettingsManager.SetConfigValue("Startup/PingServer/AutoStart", false);
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalHostname", "portal.example");
            // Port, interval, wait and index are ints, the type their PingServer getters cast to.
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalPort", 8182);
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalUsername", string.Empty);
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalPassword", string.Empty);
            _SettingsManager.SetConfigValue("Startup/PingServer/PingInterval", 300);
            _SettingsManager.SetConfigValue("Startup/PingServer/PingWait", 10);
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalServerIndex", 1);
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalUseSSL", true);
            #endregion SOL
            #region Plotter Setting
            // 150 is also the fallback of GetPlotterCircularBufferLoadSize.
            _SettingsManager.SetConfigValue("Plotter/CircularBufferSize", 150);
            _SettingsManager.SetConfigValue("Plotter/ExportUseUpdateIntervalAvg", true);
            _SettingsManager.SetConfigValue("Plotter/LoadBufferOnStart", true);
            _SettingsManager.SetConfigValue("Plotter/LoadBufferUseDensify", true);
            _SettingsManager.SetConfigValue("Startup/SaveNetValues", true);
            // An int, the type GetNetValueInterval casts to before clamping negatives to 0.
            _SettingsManager.SetConfigValue("Startup/SaveNetValuesIntervall", 10);
            #endregion Plotter Setting
            #endregion WCFListener

            #region ExpertMode
            // FolderView 300 and NumberOfAppoinments 1000 below match the fallbacks in their
            // guarded getters.
            _SettingsManager.SetConfigValue("Expert/UserActionLogging", false);
            _SettingsManager.SetConfigValue("Expert/AddACOHeader", false);
            _SettingsManager.SetConfigValue("Expert/FolderView", 300);
            _SettingsManager.SetConfigValue("Expert/NumberOfAppoinments", 1000);
            _SettingsManager.SetConfigValue("Expert/OptimizedCommunicationStrategy", false);
            _SettingsManager.SetConfigValue("Expert/Test", 0);
            // Esankey/UploadDelay is an int; GetEsankeyUploadDelay casts without a catch.
            _SettingsManager.SetConfigValue("Esankey/UploadDelay", 1000);
            // 10000 is also the value the loader stores for non-numeric timeout text.
            _SettingsManager.SetConfigValue("Expert/CYTEZASendDataLoopTimeout", 10000);
            //Reconnect
            _SettingsManager.SetConfigValue("Expert/CYTEZA/CYTEZAUseStaticReconnectTimer", true);
            // Stored under the spelling "CYTEZAUseAutoReconnet" that the loader and
            // GetUseAutoReconnect share.
            _SettingsManager.SetConfigValue("Expert/CYTEZA/CYTEZAUseAutoReconnet", false);
            // CYTEZA timing values here are plain ints. The loader replaces them only with text that
            // int.TryParse accepts.
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectInterval", 30000);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseAwait", true);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseDelay", false);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Reconnect/ReconnectDelay", 100);
            //Heartbeat
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatInterval", 1000);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseAwait", true);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseDealy", true);
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatDealy", 2000);
            // HeartCalcInterval is a bool despite the name, read by
            // GetCYTEZAHeartbeatCalcInterval.
            _SettingsManager.SetConfigValue("Expert/CYTEZA/Heartbeat/HeartCalcInterval", true);
            _SettingsManager.SetConfigValue("Expert/CytezaUserQueueForDataSend", true);
            // -1 is the default, while the loader stores 10000 for unparsable text.
            _SettingsManager.SetConfigValue("Plotter/AppBufferSize", -1);
            // Stored as an int literal, while the loader stores a short and
            // GetThreadPoolWorkerMinValue casts to short inside a try whose fallback is also 100.
            _SettingsManager.SetConfigValue("Expert/ThreadPoolWorkerMinValue", 100);
            _SettingsManager.SetConfigValue("Expert/ThreadPoolIOCThreadMinValue", 100);
            #endregion ExpertMode
            #endregion Startup
        }
        #endregion Public Methods
    }
}
