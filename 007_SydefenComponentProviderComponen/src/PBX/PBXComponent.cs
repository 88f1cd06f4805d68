/*
 * Runs a SydefenPBX SIP server as a component. Its Activate, Port and UserAccountList properties
 * and the SpInStartPBX input start and stop the server, and text the server raises goes out on
 * SPOutPBXMessages. User accounts live in a PBXDatabaseAccessLayer that IDataStoreAccess binds to
 * a data store; the accounts come from tab-separated text or from UserAccountList. StartSipServer
 * builds a fresh server, hands it the accounts and starts it, while StopSipServer stops and
 * discards it; IsRunning makes a repeated start or stop do nothing. TurnOn starts the server when
 * Activate is true, and Dispose stops it.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Attributes;
using Sydefen.ComponentProvider.ViewModelInvisible.PBX;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PBX;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.PBX;
using Ozeki.Network;
using Ozeki.VoIP;
using Ozeki.VoIP.SDK.Protection;
using System;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.PBX
{
    public class PBXComponent : SydefenComponent, IDataStoreAccess
    {
        #region Properties

        /// <summary>
        /// Activate, Port and UserAccountList read and write through GetValue and SetValue under
        /// the names that InitStaticProperties registers with AddProperty.
        /// </summary>
        public bool Activate
        {
            get { return (bool)GetValue("Activate"); }
            set { SetValue("Activate", value); }
        }

        public int Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        public PBXUserAccountList UserAccountList
        {
            get { return (PBXUserAccountList)GetValue("UserAccountList"); }
            set { SetValue("UserAccountList", value); }
        }

        #endregion Properties

        #region Members

        private int _Port = 5060;
        /// <summary>
        /// Replaced on each StartSipServer and set to null by DeInitPBX, so after a stop no server
        /// instance exists until the next start.
        /// </summary>
        private SydefenPBX _SipServer;
        private PBXDatabaseAccessLayer _DbAccessLayer = new PBXDatabaseAccessLayer();
        private SharedProperty _SPOutPBXMessages;
        /// <summary>
        /// Set only after Start has been called; it guards StartSipServer and StopSipServer against
        /// running twice.
        /// </summary>
        private bool IsRunning = false;

        #endregion Members

        public PBXComponent()
        {
            SimpleTrace.Error("========== PBX CTOR");
            SetLicense();
        }

        public void SetLicense()
        {
            try
            {
                SimpleTrace.Log("========== PBX SetLicense");
                // The license is set only when the license manager's current LicenseType differs
                // from the enum's default value.
                if (LicenseManager.Instance.LicenseType != default(Ozeki.VoIP.SDK.Protection.LicenseType))
                {
                    string ozekiLicence = @"<OZEKI_LICENSE_ID>";
                    string ozekiLicenceKey = @"<OZEKI_LICENSE_KEY>";
                    LicenseManager.Instance.SetLicense(ozekiLicence, ozekiLicenceKey);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            SimpleTrace.DebugError("========== PBX InitStaticProperties");

            // Defaults are Activate true, port 5060 and an empty account list.
            AddProperty("Activate", typeof(bool), 0, true);
            AddProperty("Port", typeof(int), 0, 5060);
            AddProperty("UserAccountList", typeof(PBXUserAccountList), 0, new PBXUserAccountList());

            // Carries the strings that the server raises through its OnSendMessage event.
            _SPOutPBXMessages = SharedProperties.AddSharedProperty(GetID, "SPOutPBXMessages"
                    , typeof(string)
                    , null
                    , true);

            // Sending true starts the exchange and sending false stops it; the value goes through
            // SydefenValueConverter, so both bool and DataPointBooleanValue are accepted.
            SharedProperties.AddSharedProperty(GetID, "SpInStartPBX"
                , new System.Type[] { typeof(bool), typeof(DataPointBooleanValue) }
                , SpInStartPBXReceived
                , null
                , true
                , true
                );

            SharedProperties.AddSharedProperty(GetID, "SpInImportAccounts"
                , new System.Type[] { typeof(string) }
                , SpInImportAccountsRecieved
                , null
                , true
                , false
                );

            // A server already exists after this call, so AfterLoad can hand it the account store
            // before any start.
            InitPBX();
        }

        /// <summary>
        /// Sendet einen csv text mit tab getrennen Daten zum Import
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timeStamp"></param>
        /// <param name="sp"></param>
        public void SpInImportAccountsRecieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string _csvText = value as string;
                if (_csvText != null)
                {
                    // Only the data store is updated here; unlike TriggerUserAccountList, this
                    // does not stop or restart the server.
                    _DbAccessLayer.ImportDataFromCsv(_csvText, '\t');
                    _DbAccessLayer.GetUserInfoContainer();
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        public void SpInReInitialize(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Only a value the converter turns into true triggers ReInitialize; false does
                // nothing.
                bool _bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_bValue == true)
                {
                    ReInitialize();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void SpInStartPBXReceived(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                bool _bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_bValue == true)
                {
                    StartSipServer();
                }
                else
                {
                    StopSipServer();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void InitPBX()
        {
            try
            {
                SimpleTrace.DebugError("========== PBX InitPBX");
                // The two numbers are the same ones that ReInitialize passes to Reinitialize.
                _SipServer = new SydefenPBX(NetworkAddressHelper.GetLocalIP().ToString(), 20000, 20500);
                _SipServer.Port = Port;
                // Removing the handler before adding it keeps exactly one subscription on this
                // instance.
                _SipServer.OnSendMessage -= _SipServer_OnSendMessage;
                _SipServer.OnSendMessage += _SipServer_OnSendMessage;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void DeInitPBX()
        {
            try
            {
                // The early return makes a second call, or a call before any server exists, do
                // nothing.
                if (_SipServer == null)
                {
                    return;
                }
                _SipServer.Stop();
                _SipServer.OnSendMessage -= _SipServer_OnSendMessage;
                _SipServer = null;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Hands the account store to the server once the component has been loaded, before
            // TurnOn can start it.
            InitPBXUserInfo();
        }

        private void InitPBXUserInfo()
        {
            try
            {
                // The store goes to the server first; only if the server then reports zero
                // accounts are accounts imported from the UserAccountList property.
                _SipServer.SetUserInfo(_DbAccessLayer);
                if (_SipServer.UserAccountCount() == 0)
                {
                    // Load the userinfo from AS propertertes
                    _DbAccessLayer.ImportDataFromComponentProperty(UserAccountList);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void _SipServer_OnSendMessage(string message)
        {
            _SPOutPBXMessages.SendValue(message);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
           base.SendValuesAfterAllComponentsAreTurnedOn();
        }

        private void ReInitialize()
        {
            // Applies the current Port to the existing server without creating a new one.
            _SipServer.Port = Port;
            _SipServer.Reinitialize(20000, 20500);
        }

        private void StartSipServer()
        {
            if (IsRunning == false)
            {
                // A new server is built on each start, so a Port changed while stopped takes
                // effect on the next start.
                InitPBX();
                InitPBXUserInfo();
                _SipServer.Start();
                IsRunning = true;
            }
        }

        private void StopSipServer()
        {
            if (IsRunning == true)
            {
                _SipServer.Stop();
                DeInitPBX();
                IsRunning = false;
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            if (Activate == true)
            {
                StartSipServer();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The handler is removed first; StopSipServer below acts only when IsRunning is true.
            if (_SipServer != null)
            {
                _SipServer.OnSendMessage -= _SipServer_OnSendMessage;
            }
            StopSipServer();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // For the three names handled here, the base result is replaced; any other name keeps
            // the base result.
            var bResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (sInternalPropertyName == "Activate")
            {
                bResult = TriggerActivate(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "Port")
            {
                bResult = TriggerPort(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "UserAccountList")
            {
                bResult = TriggerUserAccountList(value, ref errorMessage);
            }

            return bResult;
        }

        private bool TriggerUserAccountList(object value, ref string errorMessage)
        {
            bool bResult = true;

            try
            {
                if (value is PBXUserAccountList)
                {
                    // The list is written, imported, and then the server is restarted when Activate
                    // is true or it was running, so the new accounts take effect. The 50 ms pause
                    // comes between Stop and Start.
                    UserAccountList = (PBXUserAccountList)value;
                    _DbAccessLayer.ImportDataFromComponentProperty(UserAccountList);
                    bool wasRunning = IsRunning;
                    StopSipServer();
                    // Stop and Start bracket this pause. The restart checks the earlier running
                    // state as well as Activate, so a server started through SpInStartPBX while
                    // Activate is false still comes back.
                    Thread.Sleep(50);
                    if (Activate == true || wasRunning)
                    {
                        StartSipServer();
                    }
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            return bResult;
        }

        private bool TriggerPort(object value, ref string errorMessage)
        {
            bool bResult = true;

            try
            {
                // A value that is not an int leaves Port unchanged and still returns true. A new
                // port reaches the server only when StartSipServer builds one or ReInitialize
                // runs.
                if (value is int)
                {
                    Port = (int)value;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                Definitions.SimpleTrace.Error(ex.ToString());
            }
            return bResult;
        }

        private bool TriggerActivate(object value, ref string errorMessage)
        {
            bool bResult = true;

            try
            {
                // A value that is not a bool is ignored and still returns true.
                if (value is bool)
                {
                    Activate = (bool)value;
                    // The server is started when Activate is true and stopped when it is false.
                    if (Activate == true)
                    {
                        StartSipServer();
                    }
                    else
                    {
                        StopSipServer();
                    }
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            return bResult;
        }

        public string GetDataStoreIdentifier()
        {
            // For example, AutoIncrementID 7 gives "PbxDB7".
            return "PbxDB" + AutoIncrementID;
        }

        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // The store is keyed by the bare AutoIncrementID text, without the PbxDB prefix that
            // GetDataStoreIdentifier adds.
            _DbAccessLayer.Initialize(AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            _DbAccessLayer.Uninitialize();
        }

        public override int GetComponentLicenseValue()
        {
            return 200;
        }
    }
}
