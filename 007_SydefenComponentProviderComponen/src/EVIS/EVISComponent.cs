/*
 * Drives a bus of card and PIN readers over a serial port through EVIS_Wrapper, checks each
 * presented card id or PIN against an in-memory user table, and reports each result as shared
 * properties, reader LED and sound commands, and database history rows. At load time the driver
 * flag and the user table are restored from runtime values. Once all components are on, InitEVIS
 * opens the port on a background task, syncs every configured reader, starts polling and starts a
 * 10 s timer whose CheckConnection re-syncs readers and reopens the port. Polled reader states
 * arrive in _evis_OnStateReceived, which publishes per-reader status properties only when they
 * change (cached in LastSpValues) and grants or denies access on a PIN or on the rising edge of
 * the time-access bit. Input properties import and export the user table as
 * "name;cardId;userId;readers" lines and write access-log CSV files filtered from the database.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Protocols;
using Sydefen.ComponentUtils.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.EVIS;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Project;
using Sydefen.Definitions.Project.PersistencyObjectModel;
using Sydefen.DMX.Provider;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.DataPacket;
using Sydefen.Utils.DynamicObjectDesigner.TypeConverterEditors.AdvancedPropertyGridEditors;
using Sydefen.Utils.EVIS;
using Sydefen.Definitions.Evis;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.EVIS;
using Sydefen.Utils.FileSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.EVIS
{
    /// <summary>
    /// Component for one reader bus; it implements IDataStoreAccess so that the host can attach the
    /// history database through ConnectToDataStore before any access is logged or exported.
    /// </summary>
    public class EVISComponent : SydefenComponent, IDataStoreAccess
    {
        /// <summary>
        /// Records whether a credential was typed as a PIN or read from a card; the only use in
        /// this class is the PIN flag passed to AddNewHistoryEntry.
        /// </summary>
        private enum AccessType
        {
            Card,
            Pin
        }

        /// <summary>
        /// Runtime on/off switch for the driver. It starts as true, but AfterLoad and TurnOn
        /// overwrite it from the DriverOnOff property. The startup path, the timer and
        /// CheckConnection read it, and SPHandler_DriverOnOff compares it with the incoming value
        /// to detect an off-to-on or on-to-off change.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Open wrapper for the serial bus, or null when no port is open. InitEVIS creates it and
        /// attaches the event handlers; CleanUp closes it and sets it back to null, and
        /// CheckConnection treats null as a request to initialise again.
        /// </summary>
        private EVIS_Wrapper _evis;
        /// <summary>
        /// Readers that answered the sync command. Their addresses make up the polling list.
        /// CleanUp empties it, and CheckConnection replaces it with a new list instead of editing
        /// it in place.
        /// </summary>
        private List<EVISScanner> SyncedReader = new List<EVISScanner>();
        /// <summary>
        /// Periodic connection check, created by TimerCheck_Start and thrown away by
        /// TimerCheck_Stop.
        /// </summary>
        private Timer _TimerCheck;
        /// <summary>
        /// User table keyed by card unique id or PIN string, with the default case-sensitive
        /// comparer. ImportUser clears and refills it, IsValidCardIdOrPin reads it, and ExportUser
        /// writes it back out as lines.
        /// </summary>
        private Dictionary<string, UserData> UserData = new Dictionary<string, UserData>();
        /// <summary>
        /// History store for access events; it is usable once ConnectToDataStore has initialised it
        /// with this component's id.
        /// </summary>
        private EVISDatabaseAccessLayer _DB = new EVISDatabaseAccessLayer();

        #region Shared Property
        /// <summary>
        /// Component-wide shared properties. Fields named _spOut are only sent by this class,
        /// fields named _spIn carry a handler that runs when another component writes to them, and
        /// the in/out driver switch does both.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInUserImportFile;
        private SharedProperty _spInUserExportFile;
        private SharedProperty _spInUserImportCsv;
        private SharedProperty _spInUserExportCsvTrigger;
        private SharedProperty _spOutUserExportCsv;
        /// <summary>
        /// Pulsed true and then false after 500 ms on each granted access, so consumers can react
        /// to the edge even when the card id repeats.
        /// </summary>
        private SharedProperty _spOutAccessTrigger;
        private SharedProperty _spOutLastAccessCardUniqueId;
        private SharedProperty _spOutLastAccessCardUserId;
        private SharedProperty _spOutLastAccessInternalUserName;
        private SharedProperty _spOutLastAccessInternalUserId;
        private SharedProperty _spOutLastAccessReader;
        /// <summary>
        /// Denied counterpart of the access trigger, pulsed the same way by TriggerAccessDeniedSPs.
        /// </summary>
        private SharedProperty _spOutAccessDeniedTrigger;
        private SharedProperty _spOutLastAccessDeniedCardUniqueId;
        private SharedProperty _spOutLastAccessDeniedCardUserId;
        private SharedProperty _spOutLastAccessDeniedInternalUserName;
        private SharedProperty _spOutLastAccessDeniedInternalUserId;
        private SharedProperty _spOutLastAccessDeniedReader;
        private SharedProperty _spInExportAccessLogAll;
        private SharedProperty _spInExportAccessLogAllForCardUniqueId;
        private SharedProperty _spInExportAccessLogAllForCardUserId;
        private SharedProperty _spInExportAccessLogAllForInternalUserId;
        #endregion

        #region Properties

        /// <summary>
        /// Configured readers. Like the other property wrappers, it reads and writes the component
        /// value store by a string key, and that key must match the one registered in
        /// InitStaticProperties.
        /// </summary>
        public EVISScannerList _Property_Scanner
        {
            get { return (EVISScannerList)GetValue("Scanner"); }
            set { 
                SetValue("Scanner", value);
            }
        }
        
        /// <summary>
        /// Configured users. TranslateDynSpNameUser looks up a display user name here by numeric
        /// ID, and SetDynamicSharedPropertiesUser compares this list with an incoming one.
        /// </summary>
        public EVISUserList _Property_User
        {
            get { return (EVISUserList)GetValue("User"); }
            set
            {
                SetValue("User", value);
            }
        }

        /// <summary>
        /// Protocol mode stored under "Protocol"; the default is ASCII_Mode.
        /// </summary>
        public Protocoll _Property_Protocol
        {
            get { return (Protocoll)GetValue("Protocol"); }
            set
            {
                SetValue("Protocol", value);
            }
        }

        /// <summary>
        /// Persisted driver switch. _DriverActivated is copied from it in AfterLoad, TurnOn and
        /// TriggerDriverOnOff.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }
        /// <summary>
        /// Serial port number. InitEVIS prefixes it with "COM", so the default 1 opens "COM1".
        /// </summary>
        public int _Property_ComPort
        {
            get { return (int)GetValue("ComPort"); }
            set { SetValue("ComPort", value); }
        }
        /// <summary>
        /// Baud rate enum stored under the key "BAUDRate"; InitEVIS casts it to int before handing
        /// it to the wrapper.
        /// </summary>
        public BaudRates _Property_BaudRate
        {
            get { return (BaudRates)GetValue("BAUDRate"); }
            set { SetValue("BAUDRate", value); }
        }
        /// <summary>
        /// Communication timeout stored under "CommunicationTimeout" (default 500) and passed to
        /// the wrapper's Init.
        /// </summary>
        public int _Property_Timeout
        {
            get { return (int)GetValue("CommunicationTimeout"); }
            set { SetValue("CommunicationTimeout", value); }
        }
        /// <summary>
        /// Delay handed to StartPolling (default 200).
        /// </summary>
        public int _Property_PollingDelay
        {
            get { return (int)GetValue("PollingDelay"); }
            set { SetValue("PollingDelay", value); }
        }
        #endregion

        /// <summary>
        /// Builds a store name unique per component instance by appending AutoIncrementID, so an id
        /// of 7 gives "EvisDB7".
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "EvisDB" + AutoIncrementID.ToString();
        }

        /// <summary>
        /// Opens the history store through the given access object, keyed by the same
        /// AutoIncrementID used in GetDataStoreIdentifier.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// Releases the history store; ExportLog and the access triggers write through _DB and
        /// expect it to be connected.
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        /// <summary>
        /// Registers the persisted settings with their defaults (driver off, COM1, 500 timeout, 200
        /// polling delay, 9600 baud, ASCII mode) and then the component-wide shared properties. The
        /// output properties take no handler; the input properties name the SPHandler method that
        /// runs when they are written.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Scanner", typeof(EVISScannerList), 0, new EVISScannerList());
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("Protocol", typeof(Sydefen.Definitions.EVIS.Protocoll), 0, Protocoll.ASCII_Mode);
            AddProperty("ComPort", typeof(int), 0, 1);
            AddProperty("CommunicationTimeout", typeof(int), 0, 500);
            AddProperty("PollingDelay", typeof(int), 0, 200);
            AddProperty("BAUDRate", typeof(Sydefen.Definitions.EVIS.BaudRates), 0, BaudRates.BAUD9600);

            // The driver switch accepts a plain bool or a DataPointBooleanValue.
            // SPHandler_DriverOnOff handles incoming writes, and
            // SendValuesAfterAllComponentsAreTurnedOn sends the current state back out on the same
            // property.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spOutAccessTrigger = SharedProperties.AddSharedProperty(GetID, "AccessTrigger", typeof(bool), null, true);
            _spOutLastAccessCardUniqueId = SharedProperties.AddSharedProperty(GetID, "AccsessLastCardUniqueId", typeof(string), null, true);
            _spOutLastAccessCardUserId = SharedProperties.AddSharedProperty(GetID, "AccsessLastCardUserId", typeof(int), null, true);
            _spOutLastAccessInternalUserName = SharedProperties.AddSharedProperty(GetID, "AccsessLastInternalUserName", typeof(string), null, true);
            _spOutLastAccessInternalUserId = SharedProperties.AddSharedProperty(GetID, "AccsessLastInternalUserId", typeof(int), null, true);
            _spOutLastAccessReader = SharedProperties.AddSharedProperty(GetID, "AccsessLastReader", typeof(string), null, true);
            _spOutAccessDeniedTrigger = SharedProperties.AddSharedProperty(GetID, "AccessDeniedTrigger", typeof(bool), null, true);
            _spOutLastAccessDeniedCardUniqueId = SharedProperties.AddSharedProperty(GetID, "AccsessDeniedLastCardUniqueId", typeof(string), null, true);
            _spOutLastAccessDeniedCardUserId = SharedProperties.AddSharedProperty(GetID, "AccsessDeniedLastCardUserId", typeof(int), null, true);
            _spOutLastAccessDeniedInternalUserName = SharedProperties.AddSharedProperty(GetID, "AccsessDeniedLastInternalUserName", typeof(string), null, true);
            _spOutLastAccessDeniedInternalUserId = SharedProperties.AddSharedProperty(GetID, "AccsessDeniedLastInternalUserId", typeof(int), null, true);
            _spOutLastAccessDeniedReader = SharedProperties.AddSharedProperty(GetID, "AccsessDeniedLastReader", typeof(string), null, true);
            _spInUserImportFile = SharedProperties.AddSharedProperty(GetID, "SpImportUser", new Type[] { typeof(string) }, SPHandler_ImportUserFile, null, true, false);
            _spInUserExportFile = SharedProperties.AddSharedProperty(GetID, "SpExportUser", new Type[] { typeof(string) }, SPHandler_ExportUserFile, null, true, false);
            _spInUserImportFile = SharedProperties.AddSharedProperty(GetID, "ImportUserCsv", new Type[] { typeof(string) }, SPHandler_ImportUserCsv, null, true, false);
            // Any value written here triggers an export of the user table as text onto
            // ExportUserCsv; the value itself is not read.
            _spInUserExportCsvTrigger = SharedProperties.AddSharedProperty(GetID, "ExportUserCsvTrigger", new Type[] { typeof(object) }, SPHandler_ExportUserCsvTrigger, null, true, false);
            _spOutUserExportCsv = SharedProperties.AddSharedProperty(GetID, "ExportUserCsv", typeof(string), null, true);
            _spInExportAccessLogAll = SharedProperties.AddSharedProperty(GetID, "ExportLogAll", new Type[] { typeof(object) }, SPHandler_ExportLogAll, null, true, false);
            _spInExportAccessLogAllForCardUniqueId = SharedProperties.AddSharedProperty(GetID, "ExportLogAllForCardUniqueId", new Type[] { typeof(string) }, SPHandler_ExportLogAllForCardUniqueId, null, true, false);
            // Card user id exports accept either an int or a numeric string; the handler parses
            // both and rejects strings that are not valid int32 values.
            _spInExportAccessLogAllForCardUserId = SharedProperties.AddSharedProperty(GetID, "ExportLogAllForCardUserId", new Type[] { typeof(int), typeof(string) }, SPHandler_ExportLogAllForCardUserId, null, true, false);
            _spInExportAccessLogAllForInternalUserId = SharedProperties.AddSharedProperty(GetID, "ExportLogAllForInternalUserId", new Type[] { typeof(int), typeof(string) }, SPHandler_ExportLogAllForInternalUserId, null, true, false);
        }

        /// <summary>
        /// Runs InitEVIS on a thread-pool task so that opening the port and syncing each reader,
        /// which can wait on communication timeouts, do not hold up the host's startup sequence.
        /// The driver state is published immediately in either case.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitEVIS();
                });
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Gives each per-reader dynamic property a display name. The text before the last
        /// occurrence of the matching suffix is kept, and the suffix is replaced by the localized
        /// string under "EVIS." + suffix. For example, a name ending in "SpSuffixReaderSynced"
        /// keeps its prefix and gains the text for key "EVIS.SpSuffixReaderSynced". The first
        /// suffix in the chain that matches wins, and names with no listed suffix keep whatever
        /// display name spinf already holds.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // The property is looked up before the suffix chain so that the computed name can be
            // copied onto it at the end.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.EndsWith("SpSuffixReaderSynced"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderSynced");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderSynced")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderFwVersion"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderFwVersion");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderFwVersion")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusButtonPressed"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusButtonPressed");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusButtonPressed")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusCashDataAvailable"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusCashDataAvailable");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusCashDataAvailable")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusDataCarrierAvalable"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusDataCarrierAvalable");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusDataCarrierAvalable")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusDataCarrierMoveOk"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusDataCarrierMoveOk");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusDataCarrierMoveOk")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusDataCarrierStuck"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusDataCarrierStuck");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusDataCarrierStuck")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusEvisPassive"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusEvisPassive");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusEvisPassive")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusSpecificApplicationAvailable"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusSpecificApplicationAvailable");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusSpecificApplicationAvailable")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusTimeAccessDataAvailable"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusTimeAccessDataAvailable");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusTimeAccessDataAvailable")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusInfo"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusInfo");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusInfo")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderStatusInfoText"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderStatusInfoText");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStatusInfoText")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetected"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetected");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetected")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetectedTrigger"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetectedTrigger");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedTrigger")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetectedCardUniqueId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetectedCardUniqueId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedCardUniqueId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetectedCardUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetectedCardUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedCardUserId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetectedInternalUserName"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetectedInternalUserName");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedInternalUserName")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderValidCardDetectedInternalUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderValidCardDetectedInternalUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedInternalUserId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetected"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetected");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetected")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedTrigger"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetectedTrigger");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedTrigger")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedCardUniqueId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetectedCardUniqueId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedCardUniqueId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedCardUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetectedCardUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedCardUserId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedInternalUserName"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetectedInternalUserName");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedInternalUserName")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedInternalUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderInvalidCardDetectedInternalUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedInternalUserId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderExportAllAccessData"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderExportAllAccessData");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAllAccessData")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderExportAccessDataForCardUniqueId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderExportAccessDataForCardUniqueId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAccessDataForCardUniqueId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderExportAccessDataForCardUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderExportAccessDataForCardUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAccessDataForCardUserId")) + resName;
            }
            else if (spName.EndsWith("SpSuffixReaderExportAccessDataForInternalUserId"))
            {
                var resName = PDRes.GetString("EVIS.SpSuffixReaderExportAccessDataForInternalUserId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAccessDataForInternalUserId")) + resName;
            }

            // Only a non-empty result is copied onto the live property, so a lookup that produced
            // nothing does not blank its display name.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Rewrites a user-related property name for display. It splits on the last two '#'
        /// characters, appends the user name to a numeric id and localizes the suffix and the users
        /// midfix. For example, "A#MiscValues.SPPartial_User#12#S", with user 12 named U1, becomes
        /// "A#&lt;users text&gt;#12 (U1)#&lt;text for S&gt;". With fewer than two '#' characters,
        /// Substring receives -1 and throws, and the original name is returned.
        /// </summary>
        private string TranslateDynSpNameUser(string spName, string resKeySuffix)
        {
            string translatedSpName = "";

            try
            {
                int lastIdx = spName.LastIndexOf("#", StringComparison.Ordinal);
                string spTemp = spName.Substring(0, lastIdx);
                lastIdx = spTemp.LastIndexOf("#", StringComparison.Ordinal);
                string spPostfix1 = spTemp.Substring(0, lastIdx);
                string strID = spTemp.Substring(lastIdx + 1, spTemp.Length - lastIdx - 1);
                int userId = 0;
                string displayId = strID;
                // A non-numeric id segment is shown as it is, without a user name; a numeric id
                // that matches no configured user also gets no name.
                if (int.TryParse(strID, out userId))
                {
                    string userName = "";
                    foreach (EVISUser user in _Property_User.Values)
                    {
                        if (user.ID == userId)
                        {
                            userName = user.UserName;
                            break;
                        }
                    }
                    if (userName != "")
                    {
                        displayId += " (" + userName + ")";
                    }
                }
                translatedSpName = spPostfix1 + "#" + displayId + "#" + PDRes.GetString(resKeySuffix);
                translatedSpName = translatedSpName.Replace("#MiscValues.SPPartial_User#", "#" + PDRes.GetString("EVIS.SpMidfixUsers") + "#");
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                translatedSpName = spName;
            }

            return translatedSpName;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#', then appends the localized midfix
        /// (only when a key is given) and the localized suffix, so "A#B#C" with both keys becomes
        /// "A#B#&lt;mid&gt;#&lt;suffix&gt;". A name without '#' throws in Substring and is returned
        /// unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string translatedSpName;

            try
            {
                var lastIdx = spName.LastIndexOf("#", StringComparison.Ordinal);
                translatedSpName = spName.Substring(0, lastIdx) + "#";
                if (!string.IsNullOrEmpty(resKeyMidFix))
                {
                    translatedSpName += PDRes.GetString(resKeyMidFix) + "#";
                }
                translatedSpName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                translatedSpName = spName;
            }

            return translatedSpName;
        }

        /// <summary>
        /// Starts CleanUp on a background task and calls the base without waiting for it, so
        /// closing the port does not delay leaving simulation.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Closes the port, detaches the handlers and forgets which readers were synced. With
        /// completeShutdown false, which the port-closed handler uses, the check timer keeps
        /// running, so CheckConnection can reopen the port later. The default also stops the timer,
        /// which ends automatic reconnects.
        /// </summary>
        private void CleanUp(bool completeShutdown = true, bool print = true)
        {
            if (_evis != null)
            {
                _evis.Close();
                _evis.OnPortClosed -= new PortClosedDelegate(_evis_OnPortClosed);
                _evis.OnStateReceived -= new StateDelegate(_evis_OnStateReceived);
                _evis = null;
            }
            // Emptying the list means that after the next successful init every configured reader
            // is synced again, not only the ones that were lost.
            SyncedReader.Clear();

            if (completeShutdown)
            {
                TimerCheck_Stop();
                if (print)
                {
                    PrintMessageToDebugSp("Clean up done.", false);
                }
            }
        }

        /// <summary>
        /// Handles one polled state from one reader address. After logging, it publishes each
        /// status bit and the status info only when they change, reports pressed buttons, checks an
        /// entered PIN, and compares the time-access bit with its previous value. On a rising edge
        /// it checks the card id; on a falling edge it clears the per-reader result flags and
        /// acknowledges the data to the reader.
        /// </summary>
        private void _evis_OnStateReceived(StateEventArgs Args)
        {
            string err = "";
            SharedProperty sp;
            string validUserName = "";
            int validUserId = -1;

            // A null status carries nothing to evaluate, so it is only logged.
            if (Args.Status == null)
            {
                PrintMessageToDebugSp("State-Changed Received from Address" +  Args.Address + " with status = null", true);
                return;
            }
            // The eight status bits are logged from bit 7 down to bit 0, so "(10000100)" means
            // that only the time-access and button bits are set.
            PrintMessageToDebugSp("State-Changed Received from Address " + Args.Address + 
                " (" + GetBit(Args.Status.Bit7_TimeAccessDataAvailable) 
                + GetBit(Args.Status.Bit6_DataCarrierMoveOk) 
                + GetBit(Args.Status.Bit5_SpecificApplicationAvailable) 
                + GetBit(Args.Status.Bit4_DataCarrierStuck) 
                + GetBit(Args.Status.Bit3_DataCarrierAvalable) 
                + GetBit(Args.Status.Bit2_ButtonPressed) 
                + GetBit(Args.Status.Bit1_CashDataAvailable) 
                + GetBit(Args.Status.Bit0_EvisPassive) + ") Status = "
                + Args.Status.StatusInfo
                + " unique card id = \"" + Args.Status.UniqueCardId
                + "\" card user id = " + Args.Status.UserId, false);

            // States from an address that matches no configured scanner are logged above and
            // otherwise ignored.
            EVISScanner scanner = GetScannerChannel(Args.Address);
            if(scanner !=null)
            {
                string TimeAccessDataAvailableSpName = HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusTimeAccessDataAvailable");
                bool bLastTimeAccessDataAvailable = false;
                bool bTimeAccessDataAvailable = Args.Status.Bit7_TimeAccessDataAvailable;
                bool bButtonPressed = Args.Status.Bit2_ButtonPressed;
                
                // The previous time-access value must be read from the cache before the
                // UpdateSpIfchanged calls below overwrite it; otherwise the rising and falling
                // edge checks would compare the new value with itself and never fire.
                if (LastSpValues.ContainsKey(TimeAccessDataAvailableSpName))
                {
                    bLastTimeAccessDataAvailable = (bool)LastSpValues[TimeAccessDataAvailableSpName];
                }
                // Each bit goes through the change cache, so a reader polled every cycle with an
                // unchanged status sends nothing to the shared properties.
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusButtonPressed"), Args.Status.Bit2_ButtonPressed);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusCashDataAvailable"), Args.Status.Bit1_CashDataAvailable);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierAvalable"), Args.Status.Bit3_DataCarrierAvalable);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierMoveOk"), Args.Status.Bit6_DataCarrierMoveOk);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierStuck"), Args.Status.Bit4_DataCarrierStuck);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusEvisPassive"), Args.Status.Bit0_EvisPassive);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusSpecificApplicationAvailable"), Args.Status.Bit5_SpecificApplicationAvailable);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusTimeAccessDataAvailable"), Args.Status.Bit7_TimeAccessDataAvailable);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusInfo"), Args.Status.StatusInfo);
                UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusInfoText"), GetStatusInfoText(Args.Status.StatusInfo));

                // Button codes are joined with " / " for the debug output only, for example "1 /
                // 4".
                if(Args.Status.ButtonsPressed != null && Args.Status.ButtonsPressed.Length > 0)
                {
                    string temp = "";
                    foreach (var b in Args.Status.ButtonsPressed)
                    {
                        if (temp != "")
                        {
                            temp += " / ";
                        }
                        temp += b;
                    }
                    PrintMessageToDebugSp("Pressed Buttons: " + temp, false);
                }
                // Any non-empty PIN string is checked against the same user table as cards, so a
                // PIN works only if some user's card id field holds that PIN and the reader is
                // allowed for that user.
                if (Args.Status.Pin != "")
                {
                    PrintMessageToDebugSp("PIN Entered.", false);
                    if (IsValidCardIdOrPin(scanner, Args.Status.Pin, out validUserName, out validUserId))
                    {
                        TriggerAccessGrantedSPs(AccessType.Pin, scanner.Name, scanner.Address, Args.Status.Pin, -1, validUserName, validUserId);
                        // The trigger methods already block for 500 ms; this second pause keeps
                        // the Valid or Invalid flag true for another 500 ms before it is reset,
                        // because PIN entries have no falling time-access edge to clear it.
                        System.Threading.Thread.Sleep(500);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetected"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                    }
                    else 
                    {
                        TriggerAccessDeniedSPs(AccessType.Pin, scanner.Name, scanner.Address, Args.Status.Pin, -1, validUserName, validUserId);
                        System.Threading.Thread.Sleep(500);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetected"));
                        if (sp != null)
                        {
                            sp.SendValue(false);
                        }
                    }
                }
                // Rising edge: the bit was false (or never cached) and is now true. The card is
                // evaluated once per presentation, because later polls with the bit still true
                // fail this test.
                if (!bLastTimeAccessDataAvailable && bTimeAccessDataAvailable)
                {
                    if (Args.Status.UniqueCardId != null)
                    {
                        if (IsValidCardIdOrPin(scanner, Args.Status.UniqueCardId, out validUserName, out validUserId))
                        {
                            TriggerAccessGrantedSPs(AccessType.Card, scanner.Name, scanner.Address, Args.Status.UniqueCardId, Args.Status.UserId, validUserName, validUserId);
                        }
                        else 
                        {
                            TriggerAccessDeniedSPs(AccessType.Card, scanner.Name, scanner.Address, Args.Status.UniqueCardId, Args.Status.UserId, validUserName, validUserId);
                        }
                    }
                }
                else if(bLastTimeAccessDataAvailable && !bTimeAccessDataAvailable)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetected"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetected"));
                    if (sp != null)
                    {
                        sp.SendValue(false);
                    }
                    // Tells the reader that the time-access data was handled, using control bit 1;
                    // the error text is not checked.
                    _evis.Command_ControllReader(Args.Address, ControlValues.Bit1_AcknowledgeTimeAccessData, out err);
                }
            }
        }

        /// <summary>
        /// Publishes a granted access. The per-reader flag, trigger, card id or PIN, card user id
        /// and internal user properties are set first, each skipped when the property does not
        /// exist, followed by the component-wide "last access" properties. The reader then gets its
        /// sound and green LED commands, and after 500 ms the component trigger falls. A history
        /// row is written last. _evis must be non-null here, which holds when it is called from the
        /// state handler.
        /// </summary>
        private void TriggerAccessGrantedSPs(AccessType accessType, string scannerName, byte scannerAddress, string cardIdOrPin, int userId, string internalUserName, int internalUserId)
        {
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetected"));
            if (sp != null)
            {
                sp.SendValue(true);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedTrigger"));
            if (sp != null)
            {
                sp.SendValue(true);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedCardUniqueId"));
            if (sp != null)
            {
                sp.SendValue(cardIdOrPin);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedCardUserId"));
            if (sp != null)
            {
                sp.SendValue(userId);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedInternalUserName"));
            if (sp != null)
            {
                sp.SendValue(internalUserName);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderValidCardDetectedInternalUserId"));
            if (sp != null)
            {
                sp.SendValue(internalUserId);
            }
            _spOutAccessTrigger.SendValue(true);
            _spOutLastAccessCardUniqueId.SendValue(cardIdOrPin);
            _spOutLastAccessCardUserId.SendValue(userId);
            _spOutLastAccessInternalUserName.SendValue(internalUserName);
            _spOutLastAccessInternalUserId.SendValue(internalUserId);
            // The reader is reported as name plus address in brackets, for example "Door (3)".
            _spOutLastAccessReader.SendValue(scannerName + " (" + scannerAddress + ")");

            string error;
            // Hardware feedback; the argument values are passed to the wrapper as they are, and
            // errors are ignored so a failed LED command cannot block the grant.
            _evis.Command_SummerControl(scannerAddress, 0, out error);
            _evis.Command_LEDControl(scannerAddress, LED.LEDGreen, 3, 5, 5, out error);
            System.Threading.Thread.Sleep(500);
            _spOutAccessTrigger.SendValue(false);

            // The access type sets the PIN flag of the history row, and the last two arguments are
            // true, false here and false, true in the denied path.
            _DB.AddNewHistoryEntry(accessType == AccessType.Pin, cardIdOrPin, userId, internalUserId, internalUserName, scannerName, scannerAddress, true, false);
        }

        /// <summary>
        /// Mirror of TriggerAccessGrantedSPs for a refused credential. It sets the Invalid*
        /// per-reader properties and the component-wide "last access denied" properties, sends
        /// sound value 1 and the red LED, pulses the denied trigger for 500 ms and logs the history
        /// row with the opposite pair of flags.
        /// </summary>
        private void TriggerAccessDeniedSPs(AccessType accessType, string scannerName, byte scannerAddress, string cardIdOrPin, int userId, string internalUserName, int internalUserId)
        {
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetected"));
            if (sp != null)
            {
                sp.SendValue(true);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedTrigger"));
            if (sp != null)
            {
                sp.SendValue(true);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
            if (sp != null)
            {
                sp.SendValue(cardIdOrPin);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedCardUserId"));
            if (sp != null)
            {
                sp.SendValue(userId);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
            if (sp != null)
            {
                sp.SendValue(internalUserName);
            }
            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(scannerName, scannerAddress, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
            if (sp != null)
            {
                sp.SendValue(internalUserId);
            }
            _spOutAccessDeniedTrigger.SendValue(true);
            _spOutLastAccessDeniedCardUniqueId.SendValue(cardIdOrPin);
            _spOutLastAccessDeniedCardUserId.SendValue(userId);
            _spOutLastAccessDeniedInternalUserName.SendValue(internalUserName);
            _spOutLastAccessDeniedInternalUserId.SendValue(internalUserId);
            _spOutLastAccessDeniedReader.SendValue(scannerName + " (" + scannerAddress + ")");

            string error;
            _evis.Command_SummerControl(scannerAddress, 1, out error);
            _evis.Command_LEDControl(scannerAddress, LED.LEDRed, 3, 5, 5, out error);
            System.Threading.Thread.Sleep(500);
            _spOutAccessDeniedTrigger.SendValue(false);

            _DB.AddNewHistoryEntry(accessType == AccessType.Pin, cardIdOrPin, userId, internalUserId, internalUserName, scannerName, scannerAddress, false, true);
        }

        /// <summary>
        /// Looks up the card id or PIN as an exact, case-sensitive key. The result is true only
        /// when the key exists and the reader's address is in that user's allowed list. The user
        /// name and id are returned even when the reader is not allowed, so a denial still reports
        /// who it was; an unknown key gives "" and -1.
        /// </summary>
        private bool IsValidCardIdOrPin(EVISScanner scanner, string cardIdOrPin, out string internalUserName, out int internalUserId)
        {
            internalUserName = "";
            internalUserId = -1;
            bool isActivePin = false;
            bool isUserCard = false;
            if ( UserData.ContainsKey(cardIdOrPin))
            {
                UserData userData = UserData[cardIdOrPin];
                isUserCard = userData.AllowedReaderAdresses.Contains(scanner.Address);
                internalUserName = userData.Name;
                internalUserId = userData.UserId;
            }
            return isActivePin || isUserCard;
        }

        /// <summary>
        /// Maps a reader status byte to localized text from resource keys named after its hex
        /// value, for example 0x0A to "EVIS.StatusInfo_0x0A". Codes not listed give an empty
        /// string, which is still published as the status text.
        /// </summary>
        private string GetStatusInfoText(byte value)
        {
            string result = "";

            switch(value)
            {
                case 0x00:
                    result = PDRes.GetString("EVIS.StatusInfo_0x00");
                    break;
                case 0x01:
                    result = PDRes.GetString("EVIS.StatusInfo_0x01");
                    break;
                case 0x04:
                    result = PDRes.GetString("EVIS.StatusInfo_0x04");
                    break;
                case 0x05:
                    result = PDRes.GetString("EVIS.StatusInfo_0x05");
                    break;
                case 0x0A:
                    result = PDRes.GetString("EVIS.StatusInfo_0x0A");
                    break;
                case 0x0B:
                    result = PDRes.GetString("EVIS.StatusInfo_0x0B");
                    break;
                case 0x0C:
                    result = PDRes.GetString("EVIS.StatusInfo_0x0C");
                    break;
                case 0x0F:
                    result = PDRes.GetString("EVIS.StatusInfo_0x0F");
                    break;
                case 0x14:
                    result = PDRes.GetString("EVIS.StatusInfo_0x14");
                    break;
                case 0x15:
                    result = PDRes.GetString("EVIS.StatusInfo_0x15");
                    break;
                case 0x16:
                    result = PDRes.GetString("EVIS.StatusInfo_0x16");
                    break;
                case 0x1E:
                    result = PDRes.GetString("EVIS.StatusInfo_0x1E");
                    break;
                case 0x1F:
                    result = PDRes.GetString("EVIS.StatusInfo_0x1F");
                    break;
                case 0x20:
                    result = PDRes.GetString("EVIS.StatusInfo_0x20");
                    break;
                case 0x21:
                    result = PDRes.GetString("EVIS.StatusInfo_0x21");
                    break;
                case 0x22:
                    result = PDRes.GetString("EVIS.StatusInfo_0x22");
                    break;
                case 0x23:
                    result = PDRes.GetString("EVIS.StatusInfo_0x23");
                    break;
                case 0x24:
                    result = PDRes.GetString("EVIS.StatusInfo_0x24");
                    break;
                case 0x25:
                    result = PDRes.GetString("EVIS.StatusInfo_0x25");
                    break;
                case 0x26:
                    result = PDRes.GetString("EVIS.StatusInfo_0x26");
                    break;
                case 0x27:
                    result = PDRes.GetString("EVIS.StatusInfo_0x27");
                    break;
                case 0x28:
                    result = PDRes.GetString("EVIS.StatusInfo_0x28");
                    break;
                case 0x29:
                    result = PDRes.GetString("EVIS.StatusInfo_0x29");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the first configured scanner whose bus address matches, or null. If two scanners
        /// share an address, the first one in the list handles every event.
        /// </summary>
        private EVISScanner GetScannerChannel(byte address)
        {
            foreach(EVISScanner scanner in _Property_Scanner.Values)
            {
                if(scanner.Address == address)
                {
                    return scanner;
                }
            }

            return null;
        }

        /// <summary>
        /// Formats one status bit as "1" or "0" for the debug line in _evis_OnStateReceived.
        /// </summary>
        private string GetBit(bool set)
        {
            if (set) return "1";
            return "0";
        }

        /// <summary>
        /// Raised by the wrapper when the port goes away. The null check skips the handling when
        /// CleanUp has already run. CleanUp(false) keeps the timer alive, so CheckConnection
        /// retries InitEVIS on each tick, and every reader's Synced flag and firmware text are
        /// reset through the change cache.
        /// </summary>
        private void _evis_OnPortClosed(System.EventArgs Args)
        {
            if (_evis != null)
            {
                PrintMessageToDebugSp("Com Port was closed.", true);
                CleanUp(false);

                foreach (EVISScanner scanner in _Property_Scanner.Values)
                {
                    UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderSynced"), false);
                    UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderFwVersion"), "");
                }
            }
        }

        /// <summary>
        /// Creates the per-reader shared properties for each configured scanner, named by
        /// HelperFunctions.GetScannerSpNameFromChannelName from the scanner name, address and a
        /// suffix. GetAdditionalInfo, UpdateSpIfchanged, the trigger methods and GetReaderChannel
        /// rebuild the same names to find these properties, so the suffixes here must match theirs
        /// exactly.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Part of the shared properties are created at runtime after initialization:
            base.InitDynamicProperties();

            foreach (EVISScanner scanner in _Property_Scanner.Values)
            {
                // Status and result properties have no handler and are only sent by this
                // component.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderSynced"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderFwVersion"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusButtonPressed"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusCashDataAvailable"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierAvalable"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierMoveOk"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusDataCarrierStuck"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusEvisPassive"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusSpecificApplicationAvailable"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusTimeAccessDataAvailable"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusInfo"), typeof(byte), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderStatusInfoText"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetected"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedTrigger"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedCardUserId"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderValidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetected"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedTrigger"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedCardUserId"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);
                // The four export inputs share handlers across all readers; each handler finds its
                // reader by rebuilding the name from sharedProperty.Name through GetReaderChannel.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAllAccessData"), null, new Type[] { typeof(object) }, SPHandler_ExportLogAllForReader, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"), null, new Type[] { typeof(string) }, SPHandler_ExportLogForCardUniqueIdForReader, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForCardUserId"), null, new Type[] { typeof(string), typeof(int) }, SPHandler_ExportLogForCardUserIdForReader, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetScannerSpNameFromChannelName(scanner.Name, scanner.Address, "SpSuffixReaderExportAccessDataForInternalUserId"), null, new Type[] { typeof(string), typeof(int) }, SPHandler_ExportLogForInternalUserIdForReader, null, false, false);
            }
        }

        /// <summary>
        /// After a project is loaded, each scanner takes the SPID of the shared property whose
        /// internal name equals the scanner's name, where one exists. The driver flag is then
        /// synced from the persisted switch, and the user table is restored from runtime values.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var scanner in _Property_Scanner.Values)
            {
                var spScanner = SharedProperties.GetSharedPropertyByInternalName(scanner.Name);
                if (spScanner != null)
                {
                    scanner.SPID = spScanner.SPID;
                }
            }

            _DriverActivated = _Property_DriverOnOff;

            RuntimeValues_Load();
        }

        /// <summary>
        /// CleanUp runs on a background task while the base disposal continues straight away.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Only refreshes the driver flag; opening the port is left to
        /// SendValuesAfterAllComponentsAreTurnedOn, which runs once all components are on.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Closes the port and stops the timer on a background task, so turning off does not wait
        /// on the serial port.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// The base gets the first chance to handle the write; only when it returns false is the
        /// name dispatched to this class's setters. An unknown name returns false with errorMessage
        /// left as the base set it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (retVal == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Scanner":
                        retVal = TriggerScannerChanged(value, ref errorMessage);
                        break;
                    case "User":
                        retVal = TriggerUserChanged(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        retVal = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "ComPort":
                        retVal = TriggerComPort(value, ref errorMessage);
                        break;
                    case "BAUDRate":
                        retVal = TriggerBaudRate(value, ref errorMessage);
                        break;
                    case "Protocol":
                        retVal = TriggerProtocol(value, ref errorMessage);
                        break;
                    case "PollingDelay":
                        retVal = TriggerDelay(value, ref errorMessage);
                        break;
                    case "CommunicationTimeout":
                        retVal = TriggerTimeout(value, ref errorMessage);
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// A direct cast, so a value that is not a BaudRates throws InvalidCastException, which is
        /// reported through ErrorMessage and returns false.
        /// </summary>
        private bool TriggerBaudRate(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_BaudRate = (BaudRates)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        private bool TriggerProtocol(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_Protocol = (Protocoll)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        /// <summary>
        /// Convert.ToInt16 accepts numbers and numeric strings from -32768 to 32767, so "3" stores
        /// 3. Larger values or text throw and are reported through ErrorMessage. The new port
        /// number is used the next time InitEVIS runs; an open port is not reopened here.
        /// </summary>
        private bool TriggerComPort(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_ComPort = Convert.ToInt16(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        /// <summary>
        /// Same Int16 conversion and error path as the port setter; the new polling delay is passed
        /// to StartPolling on the next InitEVIS.
        /// </summary>
        private bool TriggerDelay(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_PollingDelay = Convert.ToInt16(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        /// <summary>
        /// Same conversion; the timeout reaches the wrapper only through the next Init call.
        /// </summary>
        private bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_Timeout = Convert.ToInt16(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }
        /// <summary>
        /// Stores the switch and copies it into _DriverActivated; it starts or stops nothing
        /// itself. The flag is read by the startup path, the timer and the runtime switch handler.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Casts the new reader list and lets the trimmer adjust the per-reader dynamic properties;
        /// any failure, including a wrong value type, returns false with the message.
        /// </summary>
        private bool TriggerScannerChanged(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                EVISScannerList scannerList = (EVISScannerList)Value;

                retVal = SetDynamicSharedPropertiesScanner(scannerList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        private bool TriggerUserChanged(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                EVISUserList userList = (EVISUserList)Value;

                retVal = SetDynamicSharedPropertiesUser(userList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Passes both the new and the current user list, plus the reader list, to the trimmer,
        /// which adjusts the user-related dynamic properties. An exception is traced and turned
        /// into false.
        /// </summary>
        private bool SetDynamicSharedPropertiesUser(EVISUserList newList)
        {
            bool bResult = true;
            try
            {
                // do update dynamicSharedProperty
                EVISUserSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newList, _Property_User, ComponentCommunicationFacade.Singleton, _Property_Scanner);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// The trimmer receives the four per-reader export handlers so that properties it creates
        /// for new readers are wired the same way InitDynamicProperties wires them.
        /// </summary>
        private bool SetDynamicSharedPropertiesScanner(EVISScannerList newList)
        {
            bool bResult = true;
            try
            {
                // do update dynamicSharedProperty
                EvisScannerSharedPropertyCandidateListTrimmer.Trim(GetID,
                                                                   SharedProperties,
                                                                   SPHandler_ExportLogAllForReader,
                                                                   SPHandler_ExportLogForCardUniqueIdForReader,
                                                                   SPHandler_ExportLogForCardUserIdForReader,
                                                                   SPHandler_ExportLogForInternalUserIdForReader,
                                                                   newList,
                                                                   _Property_Scanner,
                                                                   ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bResult = false;
            }

            return bResult;
        }

        private void SPHandler_ExportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                List<string> lines = ExportUser(true);

                try
                {
                    if (!Path.IsPathRooted(filename))
                    {
                        filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + filename;
                    }
                    File.WriteAllLines(filename, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Error during export of user data: " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Replaces the user table from a text file given by path, which is used as it is without
        /// the Export folder. The result is saved into runtime values at once, so it survives a
        /// reload. A missing file is reported and the current table is kept.
        /// </summary>
        private void SPHandler_ImportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                if (File.Exists(filename))
                {
                    string[] lines = File.ReadAllLines(filename);

                    ImportUser(lines);
                    RuntimeValues_Save();
                }
                else
                {
                    PrintMessageToDebugSp("Error importing file " + filename + " - File not found.", true);
                }
            }
        }

        /// <summary>
        /// Produces the same text as the file export, header included, joined with the platform
        /// newline, and sends it on ExportUserCsv.
        /// </summary>
        private void SPHandler_ExportUserCsvTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            List<string> lines = ExportUser(true);
            _spOutUserExportCsv.SendValue(string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// Imports a user table from a string. "\r\n" is turned into "\n" before splitting, so
        /// "a\r\nb" gives the lines "a" and "b". The table is then saved to runtime values as the
        /// file import does.
        /// </summary>
        private void SPHandler_ImportUserCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string data = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                string[] lines = data.Replace("\r\n", "\n").Split('\n');

                ImportUser(lines);
                RuntimeValues_Save();
            }
        }

        /// <summary>
        /// Reverse lookup for shared export handlers: the property name is rebuilt for each
        /// configured reader with the given suffix and compared ordinally with the name that fired.
        /// It returns null when no reader matches, and the handlers then do nothing.
        /// </summary>
        private EVISScanner GetReaderChannel(string spName, string suffix)
        {
            EVISScanner readerChannel = null;

            foreach (EVISScanner reader in _Property_Scanner.Values)
            {
                string rSpName = HelperFunctions.GetScannerSpNameFromChannelName(reader.Name, reader.Address, suffix);
                if (rSpName.Equals(spName))
                {
                    readerChannel = reader;
                    break;
                }
            }

            return readerChannel;
        }

        /// <summary>
        /// Exports every history row of this reader's address. Unlike the other per-reader exports,
        /// the reader name goes into the file name without spaces being replaced.
        /// </summary>
        private void SPHandler_ExportLogAllForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var readerChannel = GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAllAccessData");
            if (readerChannel == null)
            {
                return;
            }
            string name = readerChannel.Name;
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_reader_" + name + "_" + GetTimestampForFile() + ".csv";
            ExportLog(filename, readerChannel.Address, null);
        }
        /// <summary>
        /// Filters the reader's history by card unique id or PIN. Spaces in the reader name become
        /// '-' and invalid characters in the id become '_' in the file name; values that are not
        /// strings do nothing.
        /// </summary>
        private void SPHandler_ExportLogForCardUniqueIdForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var readerChannel = GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAccessDataForCardUniqueId");
            if (readerChannel == null)
            {
                return;
            }
            string name = readerChannel.Name;
            string cardId = "";
            if (SydefenValueChecker.IsString(value))
            {
                cardId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\Feig_log_all_for_reader_" + name.Replace(" ", "-") + "_cardId_" + ToFileNamePart(cardId) + "_" + GetTimestampForFile() + ".csv";
                ExportLog(filename, readerChannel.Address, cardId);
            }
        }

        /// <summary>
        /// A numeric string or a number selects the card user id. A string that fails to parse
        /// leaves userId at 0, because TryParse writes 0 on failure, so "abc" exports rows filtered
        /// by id 0. Other value types return without exporting.
        /// </summary>
        private void SPHandler_ExportLogForCardUserIdForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var readerChannel = GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAccessDataForCardUserId");
            if (readerChannel == null)
            {
                return;
            }
            string name = readerChannel.Name;
            long userId = -1;
            if (SydefenValueChecker.IsString(value))
            {
                string strUserId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                long.TryParse(strUserId, out userId);
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                userId = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else
            {
                return;
            }
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + string.Format("Feig_log_all_for_reader_{0}_UserId_{1}_{2}.csv", name.Replace(" ", "-"), userId, GetTimestampForFile());
            ExportLog(filename, readerChannel.Address, null, userId);
        }

        /// <summary>
        /// Parsed like the card user id handler, but the id is passed as the internal user id with
        /// the card user id filter left at -1.
        /// </summary>
        private void SPHandler_ExportLogForInternalUserIdForReader(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var readerChannel = GetReaderChannel(sharedProperty.Name, "SpSuffixReaderExportAccessDataForInternalUserId");
            if (readerChannel == null)
            {
                return;
            }
            string name = readerChannel.Name;
            long userId = -1;
            if (SydefenValueChecker.IsString(value))
            {
                string strUserId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                long.TryParse(strUserId, out userId);
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                userId = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else
            {
                return;
            }
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + string.Format("Feig_log_all_for_reader_{0}_UserId_{1}_{2}.csv", name.Replace(" ", "-"), userId, GetTimestampForFile());
            ExportLog(filename, readerChannel.Address, null, -1, userId);
        }

        /// <summary>
        /// Exports every row in the store; with all filters at their defaults, ExportLog asks
        /// GetRows for the unfiltered set.
        /// </summary>
        private void SPHandler_ExportLogAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\evis_log_all_data_" + GetTimestampForFile() + ".csv";
            ExportLog(filename);
        }
        /// <summary>
        /// Filters by card id across all readers by passing -1 as the reader address; values that
        /// are not strings do nothing.
        /// </summary>
        private void SPHandler_ExportLogAllForCardUniqueId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string cardId = "";
            if (SydefenValueChecker.IsString(value))
            {
                cardId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\evis_log_all_for_unique_id_" + ToFileNamePart(cardId) + "_" + GetTimestampForFile() + ".csv";
                ExportLog(filename, -1, cardId);
            }
        }

        /// <summary>
        /// A string that does not parse as int32 is reported and nothing is exported. A value that
        /// is neither string nor number leaves userId at -1, the same value ExportLog uses as its
        /// default for this filter.
        /// </summary>
        private void SPHandler_ExportLogAllForCardUserId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            int userId = -1;
            if (SydefenValueChecker.IsString(value))
            {
                string strUserId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!int.TryParse(strUserId, out userId))
                {
                    PrintMessageToDebugSp("Error converting " + strUserId + " to a valid user id (int32).", true);
                    return;
                }
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                userId = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\evis_log_all_for_card_user_id_" + userId.ToString() + "_" + GetTimestampForFile() + ".csv";
            ExportLog(filename, -1, null, userId);
        }

        /// <summary>
        /// Same parsing as the card user id export, but the id is passed in the internal user id
        /// position.
        /// </summary>
        private void SPHandler_ExportLogAllForInternalUserId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            int userId = -1;
            if (SydefenValueChecker.IsString(value))
            {
                string strUserId = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!int.TryParse(strUserId, out userId))
                {
                    PrintMessageToDebugSp("Error converting " + strUserId + " to a valid user id (int32).", true);
                    return;
                }
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                userId = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            string filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\evis_log_all_for_internal_user_id_" + userId.ToString() + "_" + GetTimestampForFile() + ".csv";
            ExportLog(filename, -1, null, -1, userId);
        }

        /// <summary>
        /// Produces a file-name timestamp such as "yyyy_MM_dd_HH_mm_ss", which sorts
        /// chronologically as text; the resolution is one second.
        /// </summary>
        private string GetTimestampForFile()
        {
            return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
        }

        /// <summary>
        /// Replaces each character that the platform forbids in file names with '_', so "12/34"
        /// becomes "12_34".
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c, '_');
            }
            return value;
        }

        /// <summary>
        /// Writes matching history rows as ';'-separated CSV, with a header taken from the first
        /// record and rows in ascending key order from the SortedList. The defaults -1 and null are
        /// handed to GetRows for filters that are not set. When no rows match, no file is written.
        /// A missing target directory is created, and any exception is reported on the Debug
        /// property.
        /// </summary>
        private void ExportLog(string filename, int readerAddress = -1, string cardUniqueId = null, long cardUserId = -1, long internalUserId = -1)
        {
            SortedList<long, EvisDBRecord> SortedByKey = _DB.GetRows(readerAddress, cardUniqueId, cardUserId, internalUserId);

            if (SortedByKey.Count > 0)
            {
                List<string> lines = new List<string>();
                lines.Add(SortedByKey.Values[0].GetCsvHeader(";"));
                foreach (EvisDBRecord record in SortedByKey.Values)
                {
                    lines.Add(record.GetCsv(";"));
                }

                try
                {
                    if (!Path.IsPathRooted(filename))
                    {
                        filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + filename;
                    }

                    FileInfo fi = new FileInfo(filename);
                    if (!Directory.Exists(fi.Directory.FullName))
                    {
                        Directory.CreateDirectory(fi.Directory.FullName);
                    }

                    File.WriteAllLines(filename, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Export Exception: " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Stores the user table without header lines under the runtime key "userData", one line
        /// per user, each ending in "\n". RuntimeValues_Load splits on the same character, and the
        /// empty piece after the last newline is skipped by ImportUser's blank-line rule.
        /// </summary>
        private void RuntimeValues_Save()
        {
            List<string> lines = ExportUser(false);
            string allLines = "";
            foreach (string line in lines)
            {
                allLines += line + "\n";
            }
            SetRTValue("userData", allLines);
        }

        /// <summary>
        /// Restores the user table saved by RuntimeValues_Save; it is called from AfterLoad, so
        /// cards are checked against the persisted table before any import has run.
        /// </summary>
        private void RuntimeValues_Load()
        {
            var value = (string)GetRTValue("userData");

            string[] lines = value.Split('\n');
            ImportUser(lines);
        }

        /// <summary>
        /// Parses lines of the form name;cardId;userId;addresses into the user table. Blank lines
        /// and lines starting with '#' are skipped, and a later '#' cuts off a trailing note. For
        /// example, "U1;AB12;7;1, 3 # desk" adds card "AB12" for user 7, allowed on readers 1 and
        /// 3. The table is cleared first, so an input in which every line fails leaves no users at
        /// all.
        /// </summary>
        private void ImportUser(string[] lines)
        {
            // userName;cardId;userId;Reader1,...ReaderN
            UserData.Clear();
            List<string> failed = new List<string>();
            foreach (string line in lines)
            {
                bool bAddFailed = false;
                try
                {
                    if (line.Trim() != "" && !line.Trim().StartsWith("#"))
                    {
                        int idx = line.IndexOf("#");
                        string cleanLine = line;
                        if (idx != -1)
                        {
                            cleanLine = line.Substring(0, idx);
                        }
                        cleanLine = cleanLine.Trim();

                        string[] parts = cleanLine.Split(';');
                        // A line without exactly four fields is listed in the report and skipped.
                        if (parts.Length == 4)
                        {
                            UserData userData = new UserData();
                            userData.Name = parts[0].Trim();
                            userData.UniqueCardId = parts[1].Trim();
                            // A user id that is not an int is listed in the report, but processing
                            // of the line continues.
                            if (!int.TryParse(parts[2].Trim(), out userData.UserId))
                            {
                                failed.Add(line);
                                bAddFailed = true;
                            }

                            string[] readers = parts[3].Split(',');
                            foreach (string reader in readers)
                            {
                                // Empty pieces, as from "1,3,", are skipped. Each address must
                                // parse as a byte from 0 to 255, so "300" marks the line as failed
                                // while the valid addresses are still added.
                                if (!string.IsNullOrEmpty(reader))
                                {
                                    byte add = 0;
                                    if (byte.TryParse(reader.Trim(), out add))
                                    {
                                        userData.AllowedReaderAdresses.Add(add);
                                    }
                                    else
                                    {
                                        if (!bAddFailed)
                                        {
                                            failed.Add(line);
                                        }
                                        bAddFailed = true;
                                    }
                                }
                            }

                            // Card ids and PINs must be unique; the first line with a given id is
                            // kept and each later duplicate is reported with a "CardID/PIN already
                            // exists" prefix.
                            if (UserData.ContainsKey(userData.UniqueCardId))
                            {
                                failed.Add("CardID/PIN already exists: " + line);
                                bAddFailed = true;
                            }
                            else
                            {
                                UserData.Add(userData.UniqueCardId, userData);
                            }
                        }
                        else
                        {
                            failed.Add(line);
                        }
                    }
                }
                catch
                {
                    if (!bAddFailed)
                    {
                        failed.Add(line);
                    }
                    bAddFailed = true;
                }
            }

            // Every failed line is reported in a single Debug message that is also written to the
            // error trace; a clean import sends only a short success note.
            if (failed.Count > 0)
            {
                string failedList = "";
                foreach (string f in failed)
                {
                    failedList += f + Environment.NewLine;
                }
                PrintMessageToDebugSp("Found some errors in the following lines: \r\n" + failedList, true);
            }
            else
            {
                PrintMessageToDebugSp("Import succeeded.", false);
            }
        }

        /// <summary>
        /// Turns the user table back into import lines. The optional header lines start with '#',
        /// so ImportUser skips them and an exported file can be imported again unchanged. A user
        /// with readers 1 and 3 becomes "U1;AB12;7;1,3", and users come out in dictionary order.
        /// </summary>
        private List<string> ExportUser(bool addHeader)
        {
            List<string> lines = new List<string>();
            if (addHeader)
            {
                lines.Add(@"#User Data defined in Sydefen. Date = " + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString());
                lines.Add(@"#userName;cardId;userId;Reader1,...ReaderN");
                lines.Add("");
            }
            foreach (UserData userData in UserData.Values)
            {
                string readers = "";
                foreach (byte add in userData.AllowedReaderAdresses)
                {
                    int addInt = add;
                    if (readers != "")
                    {
                        readers += ",";
                    }
                    readers += addInt;
                }
                lines.Add(userData.Name + ";" + userData.UniqueCardId + ";" + userData.UserId +";" + readers);
            }
            return lines;
        }

        /// <summary>
        /// Starts or stops the driver only on a change: true while off starts InitEVIS on a task,
        /// false while on starts CleanUp on a task, and a repeated value does nothing. The flag is
        /// updated at once, before the background work finishes, and values that are not boolean
        /// are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (on == true && _DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitEVIS();
                    });
                }
                else if (on == false && _DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                _DriverActivated = on;
            }
        }

        /// <summary>
        /// Opens the bus from scratch. Any existing wrapper is cleaned up first, a new one is
        /// created and its three events are attached, and then Init runs with "COM" plus the port
        /// number, the baud rate and the timeout. On success each configured reader is synced and
        /// the ones that answer are polled. The result is true whenever the port opened, even if no
        /// reader synced.
        /// </summary>
        private bool InitEVIS(bool print = true)
        {
            bool result = false;

            try
            {
                // create
                if (_evis != null)
                {
                    CleanUp(print);
                }
                _evis = new EVIS_Wrapper();

                // Register Event
                _evis.OnPortClosed += new PortClosedDelegate(_evis_OnPortClosed);
                _evis.OnStateReceived += new StateDelegate(_evis_OnStateReceived);
                _evis.OnDebug += new DebugDelegate(_evis_OnDebug);

                // Init
                if (_evis.Init("COM" + _Property_ComPort, (int)_Property_BaudRate, _Property_Timeout, 5000, out string error))
                {
                    PrintMessageToDebugSp("Init done. Now sync readers...", false);

                    // Readers that fail to sync are left out of the polling list; CheckConnection
                    // tries them again on later ticks.
                    foreach (EVISScanner scanner in _Property_Scanner.Values)
                    {
                        if (SyncReader(scanner, true, out _))
                        {
                            SyncedReader.Add(scanner);
                        }
                    }

                    // Duplicate addresses are removed before polling, so each bus address is
                    // queried once per cycle.
                    _evis.StartPolling(GetActiveReaderAddresses(SyncedReader), _Property_PollingDelay);

                    result = true;
                }
                else
                {
                    if (print)
                    {
                        PrintMessageToDebugSp("Init failed: " + error, true);
                    }

                    // not initialized -> cleanup
                    CleanUp(print);
                }

                // The timer is started after the success and the failure branch alike, so a port
                // that cannot be opened is retried every 10 s by CheckConnection. An exception
                // thrown before this point skips it.
                TimerCheck_Start();
            }
            catch (Exception ex)
            {
                if (print)
                {
                    PrintMessageToDebugSp("Init failed: " + ex.Message, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Passes wrapper diagnostics to the Debug property and the error trace, tagged with the
        /// reader address.
        /// </summary>
        private void _evis_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp("Debug Message from EVIS wrapper for Reader " + Args.Address + ": " + Args.Message, true);
        }

        /// <summary>
        /// Sends the sync command to one reader and publishes its Synced flag and firmware version
        /// through the change cache. When no wrapper exists, or the command fails, it publishes
        /// false and an empty version, and the error text is returned to the caller.
        /// </summary>
        private bool SyncReader(EVISScanner reader, bool print, out string error)
        {
            error = "";
            string fwVersion = "";
            bool state = false;
            if (_evis != null)
            {
                if (_evis.Command_SyncReader(reader.Address, out fwVersion, out error))
                {
                    state = true;

                    if (print)
                    {
                        PrintMessageToDebugSp("Synced reader " + reader.Name + " (" + reader.Address + ")", false);
                    }
                }
                else if(print)
                {
                    PrintMessageToDebugSp("Error syncing reader " + reader.Name + " (" + reader.Address + "): " + error, true);
                }
            }
            UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(reader.Name, reader.Address, "SpSuffixReaderSynced"), state);
            UpdateSpIfchanged(HelperFunctions.GetScannerSpNameFromChannelName(reader.Name, reader.Address, "SpSuffixReaderFwVersion"), fwVersion);
            return state;
        }

        /// <summary>
        /// Sends a value only when it differs from the last one cached for that property name. The
        /// first value for a name is always sent, and a later value is sent when Equals on the
        /// boxed values fails, so sending true twice produces one send. The cache is updated even
        /// when no property with that name exists.
        /// </summary>
        private void UpdateSpIfchanged(string spName, object value)
        {
            
            bool spUpdated = false;
            if (!LastSpValues.ContainsKey(spName))
            {
                spUpdated = true;
                LastSpValues.Add(spName, value);
            }
            else if (!LastSpValues[spName].Equals(value))
            {
                spUpdated = true;
                LastSpValues[spName] = value;
            }

            if (spUpdated)
            {
                SharedProperty spToUpdate = SharedProperties.GetSharedPropertyByInternalName(spName);
                if (spToUpdate != null)
                {
                    spToUpdate.SendValue(value);
                }
            }
        }

        /// <summary>
        /// Replaces any running timer with a new one that fires every 10,000 ms.
        /// System.Timers.Timer repeats by default and raises Elapsed on a thread-pool thread.
        /// </summary>
        private void TimerCheck_Start()
        {
            if (_TimerCheck != null)
            {
                TimerCheck_Stop();
            }

            _TimerCheck = new Timer();
            _TimerCheck.Interval = 10000;
            _TimerCheck.Elapsed -= _TimerCheck_Elapsed;
            _TimerCheck.Elapsed += _TimerCheck_Elapsed;
            _TimerCheck.Start();
        }

        /// <summary>
        /// Detaches and stops the timer and drops the reference, so a later TimerCheck_Start begins
        /// from a fresh instance.
        /// </summary>
        private void TimerCheck_Stop()
        {
            if (_TimerCheck != null)
            {
                _TimerCheck.Elapsed -= _TimerCheck_Elapsed;
                _TimerCheck.Stop();
                _TimerCheck = null;
            }
        }
        /// <summary>
        /// Ticks are ignored while the driver is switched off.
        /// </summary>
        private void _TimerCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!_DriverActivated)
            {
                return;
            }

            CheckConnection();
        }

        /// <summary>
        /// Runs on each timer tick. Without a wrapper it first tries a quiet InitEVIS and gives up
        /// for this tick if that fails. It then syncs configured readers that are not yet synced
        /// and checks that synced readers still respond. The polling list is rebuilt only when
        /// something changed. For example, with readers 1, 2 and 3 configured and 1 and 2 synced,
        /// if 3 now answers and 2 is silent, the new list is 3, 1 and polling switches to [3, 1].
        /// </summary>
        private void CheckConnection()
        {
            if (!_DriverActivated)
            {
                return;
            }
            if (_evis == null)
            {
                bool bInitDone = InitEVIS(false);
                if (!bInitDone)
                {
                    return;
                }
            }
            string error;
            bool bStateChanged = false;
            List<EVISScanner> newSyncedList = new List<EVISScanner>();
            try
            {
                // readers could have been power cycled -> check, if some reader on the bus are not synced, but configured in the reader list
                foreach (EVISScanner reader in _Property_Scanner.Values)
                {
                    bool bSynced = false;
                    foreach (var r in SyncedReader)
                    {
                        if (r.Address == reader.Address)
                        {
                            bSynced = true;
                            break;
                        }
                    }
                    // Readers are matched by address, so a power-cycled reader that lost its sync
                    // is picked up here on the next tick.
                    if (!bSynced)
                    {
                        if (SyncReader(reader, false, out error))
                        {
                            bStateChanged = true;
                            PrintMessageToDebugSp("Reader " + reader.Name + " (" + reader.Address + ") is now synced.", false);

                            if (!newSyncedList.Contains(reader))
                            {
                                newSyncedList.Add(reader);
                            }
                        }
                    }
                }
                // now check if already synced readers are still working
                foreach (EVISScanner reader in SyncedReader)
                {
                    // A reader that stops responding is left out of the new list and becomes a
                    // sync candidate on the following tick.
                    if (!_evis.CheckConnection(reader.Address))
                    {
                        bStateChanged = true;
                        PrintMessageToDebugSp("Reader " + reader.Name + " (" + reader.Address + ") not responding.", true);
                    }
                    else if (!newSyncedList.Contains(reader))
                    {
                        newSyncedList.Add(reader);
                    }
                }
                // Reassigning the list instead of editing it keeps the loops above from iterating
                // a collection that changes under them; the wrapper gets the new addresses only
                // when there was a change.
                if (bStateChanged)
                {
                    SyncedReader = new List<EVISScanner>(newSyncedList);
                    List<byte> addresses = GetActiveReaderAddresses(SyncedReader);
                    _evis.UpdatePollingList(addresses);
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Collects distinct bus addresses in list order, so readers with addresses 3, 1, 3 give
        /// [3, 1].
        /// </summary>
        private List<byte> GetActiveReaderAddresses(List<EVISScanner> readerList)
        {
            List<byte> addresses = new List<byte>();
            foreach (EVISScanner evisScanner in readerList)
            {
                if (!addresses.Contains(evisScanner.Address))
                {
                    addresses.Add(evisScanner.Address);
                }
            }
            return addresses;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Hands the building of the connection data point description to
        /// EVISConnectionComponentInfoCreator.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return EVISConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Sends a message to the Debug property, once it has been created. With traceLog true the
        /// message also goes to the error trace with an "EVIS: " prefix, which the callers use for
        /// failures.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string debug = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(debug);
            }

            if (traceLog)
            {
                SimpleTrace.Error("EVIS: " + message);
            }
        }

        private void ProcessData(string receivedString)
        {
        }

        public override bool IsConnection()
        {
            return true;
        }

        public volatile bool _MessageReceived = false;
        /// <summary>
        /// Last value sent per dynamic property name, used by UpdateSpIfchanged for change
        /// detection and by _evis_OnStateReceived as the previous time-access bit. Entries survive
        /// CleanUp, so after a reconnect a value equal to the cached one is not sent again.
        /// </summary>
        private Dictionary<string, object> LastSpValues = new Dictionary<string, object>();
    }
}
