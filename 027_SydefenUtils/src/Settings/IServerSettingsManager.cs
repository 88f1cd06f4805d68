/*
 * Declares the server-side settings contract on top of ISettingsManager, with typed getters for
 * communication ports, websocket, ping server, plotter, MongoDB connection and authentication,
 * CYTEZA connection tuning and thread-pool minimums. Most values can only be read through this
 * interface. Eleven setters cover the values callers may change, among them the solution to load,
 * the project ID, the MongoDB bind address and port, and the certificate password.
 */
using Sydefen.Definitions.Database;
using Sydefen.Definitions.IDs;

namespace Sydefen.Utils.Settings
{

    public interface IServerSettingsManager : ISettingsManager
    {
        string GetSolutionToLoad();
        void SetSolutionToLoad(string sSolutionFile);

        PPCID GetProjectID();
        void SetProjectID(PPCID ProjID);

        /// <summary>
        /// The IP address and these ports come back as strings, while the ping server portal port
        /// is an int, so callers parse these before numeric use.
        /// </summary>
        string GetWCFCommunicationIPAddress();
        string GetWCFCommunicationPort();
        string GetWCFCommunicationRestPort();
        string GetWCFDownloadPort();
        string GetWebsocketPort();
        bool GetWebsocketUseTls();
        bool GetWebsocketUseIPv6();

        string GetCertificatePath();

        int GetInitDelayForMassDpDrivers();

        bool GetPingServerAutoStart();
        string GetPingServerPortalHostname();
        int GetPingServerPortalPort();
        string GetPingServerPortalUsername();
        string GetPingServerPortalPassword();
        int GetPingServerPingInterval();
        int GetPingServerPingWait();
        int GetPingServerIndex();
        int GetPlotterCircularBufferLoadSize();

        bool GetNetValueSaveSetting();
        void SetNetValueSaveSetting(bool setting);

        bool GetPingServerUseSSL();
        void SetPingServerUseSSL(bool PingServerUseSSL);

        /// <summary>
        /// These open flags have their own setters, and nothing here ties them to the port values
        /// above, so each flag keeps whatever was last set.
        /// </summary>
        bool GetWebSocketPortIsOpen();
        void SetWebSocketPortIsOpen(bool IsOpen);
        bool GetWCFCommunicationRestPortIsOpen();
        void SetWCFCommunicationRestPortIsOpen(bool IsOpen);

        bool GetServerUserActionLogging();

        int GetEWSImportFolderView();

        int GetEWSImportNumAppts();

        bool GetCommunicationStrategySetting();

        int GetTest();

        int GetNetValueInterval();
        void SetNetValueInterval(int minutes);
        /// <summary>
        /// The bind IP and the port are both read and written as strings, like the communication
        /// ports.
        /// </summary>
        string GetMongoDbBindIp();
        void SetMongoDbBindIp(string value);
        string GetMongoDbPort();
        void SetMongoDbPort(string value);

        bool GetMongoSydeFenStandardSetting();

        bool GetUseSydefenDbDefault();

        string GetReplSetName();

        /// <summary>
        /// ConnectionType, AuthMechanism and PPCID come from the two Sydefen.Definitions namespaces
        /// imported at the top.
        /// </summary>
        ConnectionType GetConnectionType();

        AuthMechanism GetAuthMechanism();

        string GetAuthUser();
        string GetAuthPwd();
        string GetAuthDb();

        bool GetPerformAuth();

        bool GetPlotterExprotAvg();
        int GetEsankeyUploadDelay();

        bool GetAddACOHeaderSetting();
        void SetAddACOHeaderSetting(bool bValue);

        string GetCertificatePwd();
        void SetCertificatePwd(string sPwd);

        /// <summary>
        /// CYTEZA connection tuning. The UseAwait and UseDelay flags sit next to their interval or
        /// delay values and decide whether those values apply.
        /// </summary>
        bool GetCYTEZAQueueTelegramsToSend();      
        int GetCYTEZASendDataLoopTimeout();        
        bool GetUseStaticReconnectTimer();      
        bool GetUseAutoReconnect();             
        int GetCYTEZAReconnectInterval();          
        bool GetCYTEZAReconnectUseAwait();         
        /// <summary>
        /// Reconnect lists its UseDelay flag before its delay, but the heartbeat group puts
        /// GetCYTEZAHeartbeatDelay before GetCYTEZAHeartbeatUseDelay, so pair flags with values by
        /// name, not by position.
        /// </summary>
        bool GetCYTEZAReconnectUseDelay();         
        int GetCYTEZAReconnectDelay();             
        int GetCYTEZAHeartbeatInterval();          
        bool GetCYTEZAHeartbeatUseAwait();         
        int GetCYTEZAHeartbeatDelay();             
        bool GetCYTEZAHeartbeatUseDelay();         
        bool GetCYTEZAHeartbeatCalcInterval();     

        int GetPlotterAppBufferSize();
        int GetWriteNetBufferSize();
        bool GetRESTPortSSLMode();
        bool GetDebugQueryOptimized();
        bool GetPlotterLoadBufferSetting();
        bool GetPlotterLoadBufferUseDensify();
        /// <summary>
        /// Both thread-pool minimums are short, so no value above 32767 can be returned.
        /// </summary>
        short GetThreadPoolWorkerMinValue();
        short GetThreadPoolUiMinValue();
    }
}
