/*
 * Typed read and write accessors over the settings store in _SettingsManager, each bound to one
 * slash-separated key such as "Expert/CYTEZA/Reconnect/ReconnectInterval". Getters fetch the
 * stored object with GetConfigValue and cast it to their return type, so they rely on
 * UpdateConfigValuesFromFile and SetDefaultValues having stored a value of that exact type under
 * the identical key. Some getters wrap the read in a try block, log the exception and return a
 * fixed default. The rest let a missing or mistyped entry throw to the caller. Setters pass the
 * value to SetConfigValue, a few after replacing empty or negative input.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Settings
{
    public partial class ServerConfigSettingsManager
    {
        /// <summary>
        /// The cast needs a boxed short under this key, which the loader stores when the file text
        /// passes short.TryParse. A null entry or a stored value of another type makes the cast
        /// throw; DebugError logs it and the result stays at 100.
        /// </summary>
        public short GetThreadPoolWorkerMinValue()
        {
            short defValue = 100;
            try
            {
                defValue = (short)_SettingsManager.GetConfigValue("Expert/ThreadPoolWorkerMinValue");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return defValue;
        }

        /// <summary>
        /// Same pattern as GetThreadPoolWorkerMinValue, but for the
        /// "Expert/ThreadPoolIOCThreadMinValue" key, again returning 100 when the read or the cast
        /// fails.
        /// </summary>
        public short GetThreadPoolUiMinValue()
        {
            short defValue = 100;
            try
            {
                defValue = (short)_SettingsManager.GetConfigValue("Expert/ThreadPoolIOCThreadMinValue");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return defValue;
        }

        /// <summary>
        /// Getters without a try block return the cast result directly. A null entry makes a bool
        /// or int cast throw NullReferenceException, and a value of another type throws
        /// InvalidCastException; either reaches the caller. String getters return null for a null
        /// entry instead.
        /// </summary>
        public bool GetRESTPortSSLMode()
        {
            return (bool)_SettingsManager.GetConfigValue("Startup/ServerRestPortSSL");
        }

        public int GetWriteNetBufferSize()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/WriteNetBufferSize");
        }

        public bool GetStoreNetEmptyNetsMode()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/StoreEmptyNets");
        }

        /// <summary>
        /// The defaults store true for both LoadBuffer flags, and the loader replaces them only
        /// with text that bool.TryParse accepts.
        /// </summary>
        public bool GetPlotterLoadBufferSetting()
        {
            return (bool)_SettingsManager.GetConfigValue("Plotter/LoadBufferOnStart");
        }

        public bool GetPlotterLoadBufferUseDensify()
        {
            return (bool)_SettingsManager.GetConfigValue("Plotter/LoadBufferUseDensify");
        }

        /// <summary>
        /// The defaults store -1 here. The loader replaces it with the file value, or with 10000
        /// when the file text is non-empty but not an integer.
        /// </summary>
        public int GetPlotterAppBufferSize()
        {
            return (int)_SettingsManager.GetConfigValue("Plotter/AppBufferSize");
        }

        public bool GetCYTEZAQueueTelegramsToSend()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CytezaUserQueueForDataSend");
        }

        /// <summary>
        /// The loader falls back to 10000 when the file text is present but not an integer, the
        /// same number SetDefaultValues stores.
        /// </summary>
        public int GetCYTEZASendDataLoopTimeout()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/CYTEZASendDataLoopTimeout");
        }

        public bool GetUseStaticReconnectTimer()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/CYTEZAUseStaticReconnectTimer");
        }

        /// <summary>
        /// The key keeps the spelling "CYTEZAUseAutoReconnet". This getter, the loader and
        /// SetDefaultValues must all use the identical string, so a rename has to touch all three.
        /// </summary>
        public bool GetUseAutoReconnect()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/CYTEZAUseAutoReconnet");
        }

        public int GetCYTEZAReconnectInterval()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/CYTEZA/Reconnect/ReconnectInterval");
        }

        public bool GetCYTEZAReconnectUseAwait()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseAwait");
        }

        public bool GetCYTEZAReconnectUseDelay()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/Reconnect/ReconnectUseDelay");
        }

        public int GetCYTEZAReconnectDelay()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/CYTEZA/Reconnect/ReconnectDelay");
        }

        public int GetCYTEZAHeartbeatInterval()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatInterval");
        }

        public bool GetCYTEZAHeartbeatUseAwait()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseAwait");
        }

        /// <summary>
        /// The Heartbeat keys "HeartbeatUseDealy" and "HeartbeatDealy" are spelled this way in the
        /// getters, the loader and the defaults alike, and must stay identical across all three.
        /// </summary>
        public bool GetCYTEZAHeartbeatUseDelay()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatUseDealy");
        }

        public int GetCYTEZAHeartbeatDelay()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/CYTEZA/Heartbeat/HeartbeatDealy");
        }

        public bool GetCYTEZAHeartbeatCalcInterval()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/CYTEZA/Heartbeat/HeartCalcInterval");
        }

        /// <summary>
        /// Returns the stored flag straight from inside the try. bResult is reached only when the
        /// read or the cast throws, so a missing or non-bool entry yields true.
        /// </summary>
        public bool GetMongoSydeFenStandardSetting()
        {
            bool bResult = true;
            try
            {
                return (bool)_SettingsManager.GetConfigValue("DBSettings/MongodCfg/SydefenStandard");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bResult;
        }

        public string GetMongoDbBindIp()
        {
            string sBindIp = "127.0.0.1";
            try
            {
                if ((bool)_SettingsManager.GetConfigValue("DBSettings/MongodCfg/SydefenStandard"))
                {
                    sBindIp = GetWCFCommunicationIPAddress();
                    return sBindIp;
                }

                string sMongodIP = _SettingsManager.GetConfigValue("DBSettings/MongodCfg/bindIp") as string;
                if (!string.IsNullOrEmpty(sMongodIP))
                {
                    sBindIp = sMongodIP;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return sBindIp;
        }

        public void SetMongoDbBindIp(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                _SettingsManager.SetConfigValue("DBSettings/MongodCfg/bindIp", value);
            }
            else
            {
                _SettingsManager.SetConfigValue("DBSettings/MongodCfg/bindIp", "127.0.0.1");
            }
        }

        /// <summary>
        /// In SydefenStandard mode the port is fixed at "27017" and the stored "port" entry is
        /// ignored. Otherwise a non-empty string entry replaces it, and any exception also yields
        /// "27017".
        /// </summary>
        public string GetMongoDbPort()
        {
            string sPort = "27017";
            try
            {
                if ((bool)_SettingsManager.GetConfigValue("DBSettings/MongodCfg/SydefenStandard"))
                {
                    return sPort;
                }

                string sMongodPort = _SettingsManager.GetConfigValue("DBSettings/MongodCfg/port") as string;
                if (!string.IsNullOrEmpty(sMongodPort))
                {
                    sPort = sMongodPort;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return sPort;
        }

        /// <summary>
        /// Mirrors SetMongoDbBindIp: null or empty input stores "27017".
        /// </summary>
        public void SetMongoDbPort(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                _SettingsManager.SetConfigValue("DBSettings/MongodCfg/port", value);
            }
            else
            {
                _SettingsManager.SetConfigValue("DBSettings/MongodCfg/port", "27017");
            }
        }

        /// <summary>
        /// Unlike most guarded getters, this one logs through SimpleTrace.Error. A missing or
        /// non-bool "DBSettings/Journaling" entry returns true.
        /// </summary>
        public bool GetJournalingOnOff()
        {
            bool bResult = true;
            try
            {
                bResult = (bool)_SettingsManager.GetConfigValue("DBSettings/Journaling");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        public string GetReplSetName()
        {
            return (string)_SettingsManager.GetConfigValue("DBSettings/MongoClient/replsetname");
        }

        /// <summary>
        /// Splits the same "replsetname" entry that GetReplSetName returns on ';' and copies the
        /// parts in order, keeping empty ones: "a;;b" gives ["a", "", "b"]. A null entry returns an
        /// empty list. An empty string gives one empty element, because Split returns [""] for it.
        /// A non-string entry throws in the cast, is logged, and the empty list comes back.
        /// </summary>
        public List<string> GetReplSetMember()
        {
            List<string> Result = new List<string>();
            try
            {
                string replsetname = (string)_SettingsManager.GetConfigValue("DBSettings/MongoClient/replsetname");
                string[] split = replsetname?.Split(';');
                if (split == null || split.Length == 0)
                {
                    return Result;
                }

                for (int i = 0; i < split.Length; ++i)
                {
                    Result.Add(split[i]);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return Result;
        }

        /// <summary>
        /// Parses the stored object's ToString() as a ConnectionType member name. Enum.Parse here
        /// is case-sensitive and also accepts numeric text, even for a number no member has. A null
        /// entry or an unknown name throws into the catch, which keeps ConnectionType.Direct.
        /// </summary>
        public ConnectionType GetConnectionType()
        {
            ConnectionType result = ConnectionType.Direct;
            try
            {
                result = (ConnectionType)Enum.Parse(typeof(ConnectionType), _SettingsManager.GetConfigValue("DBSettings/MongoClient/contype").ToString());
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same parsing as GetConnectionType, falling back to AuthMechanism.NONE when the entry is
        /// null or not a recognised name.
        /// </summary>
        public AuthMechanism GetAuthMechanism()
        {
            AuthMechanism result = AuthMechanism.NONE;
            try
            {
                result = (AuthMechanism)Enum.Parse(typeof(AuthMechanism), _SettingsManager.GetConfigValue("DBSettings/MongoClient/authmech").ToString());
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        public string GetAuthPwd()
        {
            return (string)_SettingsManager.GetConfigValue("DBSettings/MongoClient/pwd");
        }

        public string GetAuthUser()
        {
            return (string)_SettingsManager.GetConfigValue("DBSettings/MongoClient/user");
        }

        public string GetAuthDb()
        {
            return (string)_SettingsManager.GetConfigValue("DBSettings/MongoClient/authdb");
        }

        public bool GetPerformAuth()
        {
            return (bool)_SettingsManager.GetConfigValue("DBSettings/MongoClient/useauth");
        }

        /// <summary>
        /// Reads the same SydefenStandard flag that decides whether GetMongoDbBindIp and
        /// GetMongoDbPort ignore their own entries. Here a missing entry throws instead of
        /// defaulting to true.
        /// </summary>
        public bool GetUseSydefenDbDefault()
        {
            return (bool)_SettingsManager.GetConfigValue("DBSettings/MongodCfg/SydefenStandard");
        }

        public bool GetAddACOHeaderSetting()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/AddACOHeader");
        }

        /// <summary>
        /// Null or an empty string gives 20. Any other value must be a boxed int, because this cast
        /// is outside a try: a different type, such as non-numeric text, throws to the caller. The
        /// loader stores an int here only after int.TryParse succeeds.
        /// </summary>
        public int GetInitDelayForMassDpDrivers()
        {
            var delay = _SettingsManager.GetConfigValue("Expert/InitDelayForMassDatapointDrivers");
            var value = (delay != null && !"".Equals(delay) ? (int)delay : 20);
            return value;
        }

        public void SetAddACOHeaderSetting(bool bValue)
        {
            _SettingsManager.SetConfigValue("Expert/AddACOHeader", bValue);
        }

        public int GetEsankeyUploadDelay()
        {
            return (int)_SettingsManager.GetConfigValue("Esankey/UploadDelay");
        }

        public int GetTest()
        {
            return (int)_SettingsManager.GetConfigValue("Expert/Test");
        }

        public bool GetCommunicationStrategySetting()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/OptimizedCommunicationStrategy");
        }

        /// <summary>
        /// Defaults to 300, the value SetDefaultValues stores. The loader converts this key with
        /// XmlConvert.ToInt32, so file text it rejects leaves the earlier value in place.
        /// </summary>
        public int GetEWSImportFolderView()
        {
            int result = 300;
            try
            {
                result = (int)_SettingsManager.GetConfigValue("Expert/FolderView");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same as GetEWSImportFolderView with 1000, for the "Expert/NumberOfAppoinments" key as
        /// spelled.
        /// </summary>
        public int GetEWSImportNumAppts()
        {
            int result = 1000;
            try
            {
                result = (int)_SettingsManager.GetConfigValue("Expert/NumberOfAppoinments");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Logs at Error level and returns false, the same value SetDefaultValues stores, when the
        /// entry is missing or not a bool.
        /// </summary>
        public bool GetServerUserActionLogging()
        {
            bool result = false;
            try
            {
                result = (bool)_SettingsManager.GetConfigValue("Expert/UserActionLogging");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return result;
        }

        public bool GetNetValueSaveSetting()
        {
            bool bResult = false;
            try
            {
                bResult = (bool)_SettingsManager.GetConfigValue("Startup/SaveNetValues");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        public void SetNetValueSaveSetting(bool setting)
        {
            _SettingsManager.SetConfigValue("Startup/SaveNetValues", setting);
        }

        /// <summary>
        /// Clamps the stored interval so callers get no negative number: a stored -3 returns 0, and
        /// a failed read also returns 0.
        /// </summary>
        public int GetNetValueInterval()
        {
            int nResult = 0;
            try
            {
                nResult = (int)_SettingsManager.GetConfigValue("Startup/SaveNetValuesIntervall");
                if (nResult < 0)
                {
                    nResult = 0;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return nResult;
        }

        /// <summary>
        /// Negative input is stored as 0, so -5 becomes 0 and 15 stays 15. Exceptions from the
        /// store are logged and not rethrown.
        /// </summary>
        public void SetNetValueInterval(int minutes)
        {
            try
            {
                _SettingsManager.SetConfigValue("Startup/SaveNetValuesIntervall", minutes < 0 ? 0 : minutes);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public bool GetPlotterExprotAvg()
        {
            bool bResult = true;
            try
            {
                bResult = (bool)_SettingsManager.GetConfigValue("Plotter/ExportUseUpdateIntervalAvg");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// 150 equals the default written by SetDefaultValues. A null file read makes the loader
        /// store 0 here instead.
        /// </summary>
        public int GetPlotterCircularBufferLoadSize()
        {
            int nLoadSize = 150;
            try
            {
                nLoadSize = (int)_SettingsManager.GetConfigValue("Plotter/CircularBufferSize");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return nLoadSize;
        }

        public string GetSolutionToLoad()
        {
            return (string)_SettingsManager.GetConfigValue("Common/AutoStart/SolutionFile");
        }

        public void SetSolutionToLoad(string sSolutionFile)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/SolutionFile", sSolutionFile);
        }

        /// <summary>
        /// The cast requires the entry to be a PPCID, which the loader stores after PPCID.Parse and
        /// the defaults store as default(PPCID).
        /// </summary>
        public PPCID GetProjectID()
        {
            return (PPCID)_SettingsManager.GetConfigValue("Common/AutoStart/ProjectID");
        }

        public void SetProjectID(PPCID ProjID)
        {
            _SettingsManager.SetConfigValue("Common/AutoStart/ProjectID", ProjID);
        }

        /// <summary>
        /// Also the source of the MongoDB bind address in SydefenStandard mode, through
        /// GetMongoDbBindIp.
        /// </summary>
        public string GetWCFCommunicationIPAddress()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerIP");
        }

        /// <summary>
        /// Ports are stored and returned as strings, for example "9959" from the defaults, so these
        /// getters cast to string.
        /// </summary>
        public string GetWCFCommunicationPort()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerPort");
        }

        public string GetWCFDownloadPort()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerDownloadPort");
        }

        public string GetWCFCommunicationRestPort()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerRestPort");
        }

        public bool GetWCFCommunicationRestPortIsOpen()
        {
            return (bool)_SettingsManager.GetConfigValue("Startup/ServerRestPortOpen");
        }

        public void SetWCFCommunicationRestPortIsOpen(bool IsOpen)
        {
            _SettingsManager.SetConfigValue("Startup/ServerRestPortOpen", IsOpen);
        }

        public bool GetWebSocketPortIsOpen()
        {
            return (bool)_SettingsManager.GetConfigValue("Startup/ServerWebsocketPortOpen");
        }

        /// <summary>
        /// Writes through this instance's own SetConfigValue instead of the _SettingsManager field
        /// used by the other setters.
        /// </summary>
        public void SetWebSocketPortIsOpen(bool IsOpen)
        {
            this.SetConfigValue("Startup/ServerWebsocketPortOpen", IsOpen);
        }

        public string GetWebsocketPort()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerWebsocketPort");
        }

        /// <summary>
        /// Returns false without reading "Startup/ServerWebsocketUseTls", so the value stored by
        /// SetWebsocketUseTls or by the loader does not affect this result.
        /// </summary>
        public bool GetWebsocketUseTls()
        {
            return false;
        }

        /// <summary>
        /// Likewise returns false without reading "Startup/ServerWebsocketUseIPv6".
        /// </summary>
        public bool GetWebsocketUseIPv6()
        {
            return false;
        }

        public string GetCertificatePath()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerWebsocketCertificatePath");
        }

        public string GetCertificatePwd()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/ServerWebsocketCertificatePwd");
        }

        public void SetCertificatePwd(string sPwd)
        {
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePwd", sPwd);
        }

        public void SetWebsocketPort(string WsPort)
        {
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketPort", WsPort);
        }

        public void SetWebsocketUseTls(bool UseTls)
        {
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseTls", UseTls);
        }

        public void SetCertificatePath(string CertificatePath)
        {
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketCertificatePath", CertificatePath);
        }

        public void SetWebsocketUseIPv6(bool UseIPv6)
        {
            _SettingsManager.SetConfigValue("Startup/ServerWebsocketUseIPv6", UseIPv6);
        }

        /// <summary>
        /// The PingServer setters and getters share keys one to one; port, interval, wait and index
        /// are ints, and the index lives under "PortalServerIndex".
        /// </summary>
        public void SetPingServerAutoStart(bool PingServerAutoStart)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/AutoStart", PingServerAutoStart);
        }
        public void SetPingServerPortalHostName(string PortalHostName)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalHostname", PortalHostName);
        }
        public void SetPingServerPortalPort(int PortalPort)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalPort", PortalPort);
        }
        public void SetPingServerPortalUserName(string PortalUserName)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalUsername", PortalUserName);
        }
        public void SetPingServerPortalPassword(string PortalPassword)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalPassword", PortalPassword);
        }
        public void SetPingServerPingInterval(int PingInterval)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PingInterval", PingInterval);
        }
        public void SetPingServerPingWait(int PingWait)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PingWait", PingWait);
        }
        public void SetPingServerIndex(int PingServerIndex)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalServerIndex", PingServerIndex);
        }
        public void SetPingServerUseSSL(bool PingServerUseSSL)
        {
            _SettingsManager.SetConfigValue("Startup/PingServer/PortalUseSSL", PingServerUseSSL);
        }
        public bool GetPingServerAutoStart()
        {
            return (bool)_SettingsManager.GetConfigValue("Startup/PingServer/AutoStart");
        }
        public string GetPingServerPortalHostname()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/PingServer/PortalHostname");
        }
        /// <summary>
        /// The loader stores 0 here when ReadValueFromFile returns null, since Convert.ToInt32 of a
        /// null string yields 0.
        /// </summary>
        public int GetPingServerPortalPort()
        {
            return (int)_SettingsManager.GetConfigValue("Startup/PingServer/PortalPort");
        }
        public string GetPingServerPortalUsername()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/PingServer/PortalUsername");
        }
        public string GetPingServerPortalPassword()
        {
            return (string)_SettingsManager.GetConfigValue("Startup/PingServer/PortalPassword");
        }
        public int GetPingServerPingInterval()
        {
            return (int)_SettingsManager.GetConfigValue("Startup/PingServer/PingInterval");
        }
        public int GetPingServerPingWait()
        {
            return (int)_SettingsManager.GetConfigValue("Startup/PingServer/PingWait");
        }
        public int GetPingServerIndex()
        {
            return (int)_SettingsManager.GetConfigValue("Startup/PingServer/PortalServerIndex");
        }
        public bool GetPingServerUseSSL()
        {
            return (bool)_SettingsManager.GetConfigValue("Startup/PingServer/PortalUseSSL");
        }
        public bool GetDebugQueryOptimized()
        {
            return (bool)_SettingsManager.GetConfigValue("Expert/DebugQueryOptimized");
        }
    }
}
