#region Using Directives

using System;
using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using Sydefen.Utils;
using Sydefen.Utils.Mailer;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Database.FaultManager;
using Sydefen.Utils.CommunicationFacade;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.EMailTools;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Serialization;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.FaultManagerDisplay;

using Sydefen.Component.Communication.Facade;

using Sydefen.Layer.Communication.Definitions.ComponentMessage;
using Sydefen.Definitions.Data;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SpModeAndLog;
using Sydefen.Definitions.DataPoint;
using Sydefen.ComponentModel.Facade;
using Sydefen.Descriptions;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.DataPackets.Bluetooth.Alarm;
using SerializableKeyValuePairs = Sydefen.Definitions.SerializableKeyValuePairs;

#endregion

namespace Sydefen.ComponentProvider.Components.FaultManager
{
    /// <summary>
    /// Semantic manager for Alarm functionality
    /// </summary>
    public class FaultManagerComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region members / properties

        /// <summary>
        /// Threshold checked after every input value: once more than this many messages wait in the
        /// confirmation-pending dictionary, so from the 151st unconfirmed message on, the input
        /// handler runs a collective acknowledgement that confirms all of them at once.
        /// </summary>
        private const int MAX_MESSAGES_BEFORE_AUTO_CONFIRM = 150;

        /// <summary>
        /// Any address containing this text is treated as a push target: SendNotification gathers
        /// such addresses into one packet for the external notification sender, and SendEmail
        /// leaves them out of the To, CC and BCC lists.
        /// </summary>
        private const string mailAdressSuffixPushNotification = "@local";

        //Collective handling
        private SharedProperty SPInCollectiveDeactivation;
        /// <summary>
        /// Receives the SMTP client's info and error texts and the note that a mail was skipped for
        /// lack of a To address.
        /// </summary>
        public SharedProperty SPOutMailDebug;
        /// <summary>
        /// Carries the names of all definitions currently in the active map, joined by "; ",
        /// rebuilt by UpdateCurrentlyActiveErrorsSP after each trigger and end.
        /// </summary>
        public SharedProperty SPOutAllActiveAlarms;
        /// <summary>
        /// Carries a text of the current local date and time, the translated state word and the
        /// definition name for the latest trigger, confirmation or end.
        /// </summary>
        public SharedProperty SPOutLastEvent;
        /// <summary>
        /// Receives one NotificationRequestNetPacket per notification that has push addresses.
        /// </summary>
        private SharedProperty SPOutExternalNotificationSender;

        /// <summary>
        /// Checks each definition's cyclic timeout every 5000 ms. Created in InitFaultManager but
        /// started only in SendValuesAfterAllComponentsAreTurnedOn or SimulationOff; its handler
        /// stops it during a scan and restarts it unless a stop was requested.
        /// </summary>
        private System.Timers.Timer _CyclicMonitoringTimer;
        /// <summary>
        /// Scans the parked IDs for expired parking; its interval comes from the field below.
        /// </summary>
        private System.Timers.Timer _CyclicParkingCheckTimer;
        /// <summary>
        /// 60000 ms, so an expired parking time is noticed up to one minute late.
        /// </summary>
        private int _CyclicParkingCheckIntervallMs = 60000;

        /// <summary>
        /// Created on demand when a definition enters the pending out-of-range state and set back
        /// to null when the queue empties, so null means no delayed check is running and the next
        /// queued definition creates a fresh timer.
        /// </summary>
        private System.Timers.Timer QueueTimer_MinTimeOutOfRange;

        /// <summary>
        /// The blink cycle keeps the light on for 1000 ms and off for 500 ms; the blink handler
        /// swaps the timer interval between these two values on each tick, giving a 1.5 s cycle.
        /// </summary>
        private int _CollectiveViewNotificationOnTime = 1000;
        private int _CollectiveViewNotificationOffTime = 500;
        /// <summary>
        /// Current phase of the shared blink; every blinking output, collective, per priority and
        /// per channel, is sent this value, so they all blink in step.
        /// </summary>
        private bool _CollectiveViewNotificationLightOn = false;
        /// <summary>
        /// Checked by the blink handler so a tick that arrives after
        /// DisableCollectiveViewNotificationBlink does nothing.
        /// </summary>
        private bool _CollectiveViewNotificationTimerRunning = false;
        private System.Timers.Timer _CollectiveViewNotificationTimer = null;
        /// <summary>
        /// Set by UpdateCollectiveNotifictations while the collective state needs attention; only
        /// then does the blink handler send the phase to the collective view output.
        /// </summary>
        private bool _CollectiveViewNotificationBlinkActive = false;
        /// <summary>
        /// Per-priority blink flags for the WithBlinkOption outputs, set and cleared by the same
        /// rules as the collective flag and read by the blink handler.
        /// </summary>
        private bool _CollectiveViewNotificationBlinkActivePrioHigh = false;
        private bool _CollectiveViewNotificationBlinkActivePrioMid = false;
        private bool _CollectiveViewNotificationBlinkActivePrioLow = false;
        private bool _CollectiveViewNotificationBlinkActivePrioNeutral = false;

        private bool _GlobalDisabled = false;

        /// <summary>
        /// Last states sent on the collective and per-priority blink outputs; an output is resent
        /// only when the newly computed state differs, so unchanged outputs are not sent on every
        /// recalculation.
        /// </summary>
        private NotificationStates lastCollectiveNotificationState;
        private NotificationStates lastCollectiveNotificationStatePrioHigh;
        private NotificationStates lastCollectiveNotificationStatePrioMid;
        private NotificationStates lastCollectiveNotificationStatePrioLow;
        private NotificationStates lastCollectiveNotificationStatePrioNeutral;
        /// <summary>
        /// Last values sent on the on/off-only summary outputs, compared the same way so each
        /// summary is sent only on change.
        /// </summary>
        private bool lastSummaryHighPrioActive;
        private bool lastSummaryMidPrioActive;
        private bool lastSummaryLowPrioActive;
        private bool lastSummaryInfoPrioActive;
        /// <summary>
        /// Last per-priority counts sent; a count output is sent only when the number changed.
        /// </summary>
        private uint lastSummaryHighPrioActiveCount;
        private uint lastSummaryMidPrioActiveCount;
        private uint lastSummaryLowPrioActiveCount;
        private uint lastSummaryInfoPrioActiveCount;

        //Data
        private object lockDefinitionList = new object();
        /// <summary>
        /// In-memory copy of history records keyed by database ID; a trigger adds a record, confirm
        /// and end update it in place, user log entries are appended to it, and SendEmail reads its
        /// log for the mail body.
        /// </summary>
        public SortedList<long, FaultManagerDBRecord> _FaultMessagesHistory = new SortedList<long, FaultManagerDBRecord>();
        private object lockHistory = new object();
        /// <summary>
        /// Messages still waiting for a confirmation, keyed by database ID; the collective
        /// acknowledgement, the automatic confirmation and the per-channel confirmations drain it.
        /// </summary>
        public Dictionary<long, FaultManagerMessage> _FaultMessagesConfirmationPending = new Dictionary<long, FaultManagerMessage>();
        private object lockConfirmationPending = new object();
        /// <summary>
        /// Messages whose pending confirmation is done but whose fault is still present, plus
        /// parked messages; when such a message ends it returns to pending unless both trigger and
        /// end are already confirmed.
        /// </summary>
        private Dictionary<long, FaultManagerMessage> _FaultMessagesConfirmedActiveOrParked = new Dictionary<long, FaultManagerMessage>();
        private object lockConfirmedActiveOrParked = new object();
        /// <summary>
        /// Maps a definition identifier to the database ID of its current active message, so each
        /// definition has at most one active message; a new trigger overwrites the previous ID.
        /// </summary>
        private Dictionary<string, long> _FaultMessagesErrorActiveIDs = new Dictionary<string, long>();
        private object lockErrorActive = new object();
        /// <summary>
        /// Database IDs of parked messages, scanned by the parking timer; removing a message from
        /// the confirmed dictionary also removes its ID here.
        /// </summary>
        private List<long> _FaultMessagesCurrentParkedIDs = new List<long>();
        private object lockParked = new object();
        /// <summary>
        /// Database layer for history entries; bound to this instance by ConnectToDataStore, its
        /// consumer task runs between TurnOn and TurnOff.
        /// </summary>
        private FaultManagerDatabaseAccessLayer _DB = new FaultManagerDatabaseAccessLayer();
        /// <summary>
        /// Definitions that reported OutOfRange_to_pending; the one-second timer re-checks them
        /// until they turn into a fault, while an OK input removes them without a message.
        /// </summary>
        private List<FaultManagerMessageDefinition> QueuedMessages_MinTimeOutOfRangeCheck = new List<FaultManagerMessageDefinition>();
        /// <summary>
        /// Serializes the per-channel input, confirmation and disable handlers and the delayed
        /// out-of-range check.
        /// </summary>
        private readonly object _Lock = new object();

        /// <summary>
        /// Input: a true value confirms every pending message at once; false does nothing.
        /// </summary>
        public SharedProperty SPInCollectiveAcknowledgement { get; set; }

        /// <summary>
        /// Per-priority outputs that blink with the shared phase while messages of that priority
        /// need attention, stay on when none need attention, and are off when none are present.
        /// </summary>
        public SharedProperty SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption { get; set; }
        public SharedProperty SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption { get; set; }
        public SharedProperty SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption { get; set; }
        public SharedProperty SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption { get; set; }

        /// <summary>
        /// Per-priority outputs that are true while at least one definition of that priority is in
        /// the active map, whether confirmed or not.
        /// </summary>
        public SharedProperty SPOutCollectiveHighPriorityErrorsActiveNotificationOnOffOnly { get; set; }
        public SharedProperty SPOutCollectiveMidPriorityErrorsActiveNotificationOnOffOnly { get; set; }
        public SharedProperty SPOutCollectiveLowPriorityErrorsActiveNotificationOnOffOnly { get; set; }
        public SharedProperty SPOutCollectiveInfoPriorityErrorsActiveNotificationOnOffOnly { get; set; }

        /// <summary>
        /// Per-priority counts of definitions that currently have an active message.
        /// </summary>
        public SharedProperty SPOutCollectiveHighPriorityErrorsActiveCount { get; set; }
        public SharedProperty SPOutCollectiveMidPriorityErrorsActiveCount { get; set; }
        public SharedProperty SPOutCollectiveLowPriorityErrorsActiveCount { get; set; }
        public SharedProperty SPOutCollectiveInfoPriorityErrorsActiveCount { get; set; }

        /// <summary>
        /// Collective view output for all non-Info messages; the acoustic output beside it is true
        /// only while a message needs attention.
        /// </summary>
        public SharedProperty SPOutCollectiveViewNotification { get; set; }
        public SharedProperty SPOutCollectiveAccousticNotification { get; set; }

        /// <summary>
        /// Two-way channel to the display: receives action requests and sends message lists and
        /// changed definitions.
        /// </summary>
        public SharedProperty SPInOutDisplay { get; set; }

        //public properties
        public FaultManagerMessageDefinitionList _MessageDefinitions
        {
            // Stored in the component's property bag under "MessageDefinitions", so each read goes
            // through GetValue and a cast and sees whatever list was last set there.
            get
            {
                return (FaultManagerMessageDefinitionList)GetValue("MessageDefinitions");
            }
            set
            {
                // Replaces the stored value under the same key; the per-definition shared
                // properties are not touched, which is why updates go through
                // MessageDefinitionsUpdate.
                SetValue("MessageDefinitions", value);
            }
        }

        /// <summary>
        /// Account settings for storing the SMTP login data.  for usagepls call InitSmtpClient() for reinitialisation of the smtp client
        /// </summary>
        public EmailAccountData EmailAccountSettings
        {
            get { return (EmailAccountData)GetValue("EmailAccountSettings"); }
            set { SetValue("EmailAccountSettings", value); }
        }

        /// <summary>
        /// Handed to the SMTP client on each InitSmtpClient call; TriggerMailEncoding changes only
        /// the property, so the client keeps its encoding until it is next reinitialized.
        /// </summary>
        public MailEncoding _Property_EmailEncoding
        {
            get { return (MailEncoding)GetValue("MailEncoding"); }
            set { SetValue("MailEncoding", value); }
        }

        #endregion

        #region DatastoreAccess
        /// <summary>
        /// The identifier includes AutoIncrementID, so each fault manager instance gets its own
        /// data store name.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "FaultManagerDB" + AutoIncrementID;
        }

        /// <summary>
        /// Binds the database layer to this instance's AutoIncrementID and the given access object.
        /// </summary>
        public void ConnectToDataStore(Utils.Database.IDatabaseAccess acc)
        {
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// Releases the database binding; the consumer task is stopped separately in TurnOff.
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }
        #endregion

        #region communication with component-framework (initialization)
        /// <summary>
        /// Registers the configuration properties and the fixed shared properties. The
        /// per-definition channel properties cannot be added here because they depend on the
        /// definition list, which InitDynamicProperties loads.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            //Properties
            AddProperty("EmailAccountSettings", typeof(EmailAccountData), (ushort)SendBehavior.Default, new EmailAccountData());
            // Mail encoding defaults to UTF-8 without a byte order mark.
            AddProperty("MailEncoding", typeof(MailEncoding), (ushort)SendBehavior.Default, MailEncoding.UTF8_WITHOUT_BOM);
            // Only the definition list uses OnModelChanged; the other two properties use the
            // default send behavior.
            AddProperty("MessageDefinitions", typeof(FaultManagerMessageDefinitionList), (ushort)SendBehavior.OnModelChanged, new FaultManagerMessageDefinitionList());

            //Shared Properties
            SharedProperties.AddSharedProperty(GetID, "SmtpAccountName", new Type[] { typeof(string) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_SmtpAccountName),
                    null, true, true);
            // Account name and password arrive as strings; each write rebuilds the SMTP client and
            // stores the credentials in the runtime config store.
            SharedProperties.AddSharedProperty(GetID, "SmtpAccountPwd", new Type[] { typeof(string) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_SmtpAccountPwd),
                    null, true, true);
            // The bool inputs are read through the numeric converter and Convert.ToBoolean, so any
            // nonzero value counts as true.
            SPInCollectiveAcknowledgement = SharedProperties.AddSharedProperty(GetID, "CollectiveAcknowledgement", new Type[] { typeof(bool) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CollectiveAcknowledgement),
                    null, true, false);
            SPInCollectiveDeactivation = SharedProperties.AddSharedProperty(GetID, "CollectiveDeactivation", new Type[] { typeof(bool) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CollectiveDeactivation),
                    null, true, true);
            // Output-only properties: a send type is given and there is no receive handler.
            SPOutCollectiveAccousticNotification = SharedProperties.AddSharedProperty(GetID, "CollectiveAccousticNotification", typeof(bool),
                    null, true);
            SPOutCollectiveViewNotification = SharedProperties.AddSharedProperty(GetID, "CollectiveViewNotification", typeof(bool),
                    null, true);
            SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption = SharedProperties.AddSharedProperty(GetID, "CollectiveInfoPriorityErrorNotificationWithBlinkOption", typeof(bool),
                    null, true);
            SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption = SharedProperties.AddSharedProperty(GetID, "CollectiveErrorsActiveNotificationWithBlinkOption", typeof(bool),
                    null, true);
            SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption = SharedProperties.AddSharedProperty(GetID, "CollectiveMidPriorityErrorsActiveNotificationWithBlinkOption", typeof(bool),
                    null, true);
            SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption = SharedProperties.AddSharedProperty(GetID, "CollectiveLowPriorityErrorsActiveNotificationWithBlinkOption", typeof(bool),
                    null, true);
            SPOutCollectiveInfoPriorityErrorsActiveNotificationOnOffOnly = SharedProperties.AddSharedProperty(GetID, "CollectiveInfoNotification", typeof(bool),
                    null, true);
            SPOutCollectiveHighPriorityErrorsActiveNotificationOnOffOnly = SharedProperties.AddSharedProperty(GetID, "CollectiveErrorsActiveNotification", typeof(bool),
                    null, true);
            SPOutCollectiveMidPriorityErrorsActiveNotificationOnOffOnly = SharedProperties.AddSharedProperty(GetID, "CollectiveMidPriorityErrorsActiveNotification", typeof(bool),
                    null, true);
            SPOutCollectiveLowPriorityErrorsActiveNotificationOnOffOnly = SharedProperties.AddSharedProperty(GetID, "CollectiveLowPriorityErrorsActiveNotification", typeof(bool),
                    null, true);
            SPOutCollectiveHighPriorityErrorsActiveCount = SharedProperties.AddSharedProperty(GetID, "CollectiveHighPriorityErrorsActiveCount", typeof(uint),
                    null, true);
            SPOutCollectiveMidPriorityErrorsActiveCount = SharedProperties.AddSharedProperty(GetID, "CollectiveMidPriorityErrorsActiveCount", typeof(uint),
                    null, true);
            SPOutCollectiveLowPriorityErrorsActiveCount = SharedProperties.AddSharedProperty(GetID, "CollectiveLowPriorityErrorsActiveCount", typeof(uint),
                    null, true);
            SPOutCollectiveInfoPriorityErrorsActiveCount = SharedProperties.AddSharedProperty(GetID, "CollectiveInfoPriorityErrorsActiveCount", typeof(uint),
                    null, true);
            SPOutMailDebug = SharedProperties.AddSharedProperty(GetID, "FaultManager_MailDebug", typeof(string),
                    null, true);
            SPOutAllActiveAlarms = SharedProperties.AddSharedProperty(GetID, "FaultManager_AllActiveAlarms", typeof(string),
                null, true);
            SPOutLastEvent = SharedProperties.AddSharedProperty(GetID, "FaultManager_LastAlarm", typeof(string),
                null, true);
            SPOutExternalNotificationSender = SharedProperties.AddSharedProperty(GetID, "ExternalNotificationSender", typeof(NotificationRequestNetPacket), null, true);

            // Display is the only fixed property that both sends and receives
            // FaultManagerToDisplayData, which carries an action code and its payload.
            SPInOutDisplay = SharedProperties.AddSharedProperty(GetID, "Display", typeof(FaultManagerToDisplayData),
                new Type[] { typeof(FaultManagerToDisplayData) },
                new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_Display),
                null, true, false);
        }

        /// <summary>
        /// Gives the per-definition folder properties a translated display name and copies it to
        /// the property itself when one was produced. Names with none of the four folder prefixes
        /// leave the info object unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing to fill without a name or an info object to write into.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            // Example: a name of the form "SpFolderDisable#Pump1" becomes the translated text for
            // the disable folder followed by "#Pump1".
            if (spName.StartsWith("SpFolderViewNotifications"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "FaultManager.SpFolderViewNotifications");
            }
            else if (spName.StartsWith("SpFolderConfirmations"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "FaultManager.SpFolderConfirmations");
            }
            else if (spName.StartsWith("SpFolderAlarminput"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "FaultManager.SpFolderAlarminput");
            }
            else if (spName.StartsWith("SpFolderDisable"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "FaultManager.SpFolderDisable");
            }
            // Sp ist da, und Anzeigename des Info-Objektes ist nicht leer - Anzeigenamen in der Sp setzen
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything after the first '#' and prefixes it with the translated folder text and
        /// '#'. Without a '#', IndexOf returns -1 and the whole name is kept, so "Abc" becomes the
        /// translated text plus "#Abc". Any exception falls back to the untranslated name.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string res;
            try
            {
                int idx = spName.IndexOf("#", StringComparison.Ordinal);
                string mod = spName.Substring(idx + 1, spName.Length - idx - 1);
                res = PDRes.GetString(resKey) + "#" + mod;
            }
            catch (Exception e)
            {
                // Falling back to the raw name keeps the property labelled even when translation
                // fails.
                SimpleTrace.Error(e.ToString());
                res = spName;
            }
            return res;
        }

        /// <summary>
        /// Loads the stored definitions first, then creates four shared properties for each one,
        /// named from the definition name and a folder prefix; the receive handlers later strip the
        /// same prefix from the property name to find their definition.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            MessageDefinitionsLoad();

            foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
            {
                // Alarm input: send and receive types come from the definition, and received
                // values go to SPHandler_ValueChannelReceived.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderAlarminput"),
                    fmmd.GetTypeSending(), fmmd.GetTypeReceiving(),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueChannelReceived),
                    null, false, false);
                // View notification: bool output without a receive handler; SetNotificationSP
                // finds it again by rebuilding the same name.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderViewNotifications"),
                    typeof(bool), (Type[])null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);
                // Confirmation: input only, accepting a boolean data point value or a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderConfirmations"),
                    (Type)null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueConfirmationReceived),
                    null, false, false);
                // Disable: input only, with the same accepted types as the confirmation input.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(fmmd.Name, "SpFolderDisable"),
                    (Type)null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DisableMessage),
                    null, false, false);
            }
        }

        /// <summary>
        /// Runs after loading: restores stored surrogates, publishes the patched properties, loads
        /// SMTP credentials, copies property IDs into the definitions, restores the runtime lists
        /// and repairs them. The definitions must already be loaded when RuntimeValuesLoad runs,
        /// because it marks the definitions of restored active messages as faulted.
        /// </summary>
        public override void AfterLoad()
        {
            SharedPropertyBagXmlSerializableSurrogate surrogate =
                ConfigValuesLoad("SharedPropertySurrogate") as SharedPropertyBagXmlSerializableSurrogate;
            if (surrogate != null)
            {
                SharedPropertySurrogates = surrogate;
            }
            // we should always do this, even if we didn't get a surrogate value from the database
            SharedPropertySurrogates.SPBag = SharedProperties;
            // Patching runs before publishing, so the published set is the patched one.
            SharedProperties.PatchSharedProperties(SharedPropertySurrogates);

            ComponentCommunicationFacade.Singleton.PublishSharedProperties(ID.ToProjID(), SharedProperties);

            // Creates or reinitializes the SMTP client even when no stored credentials exist.
            SMTPConfigDbLoad();

            // Set SpIDs in MesageDefinitions after PatchSharedProperties
            foreach (FaultManagerMessageDefinition messageDef in _MessageDefinitions.Values)
            {
                // Looked up with the definition name as internal name; a definition without a
                // matching property keeps its previous SPID.
                SharedProperty desSp = SharedProperties.GetSharedPropertyByInternalName(messageDef.Name);
                if (desSp != null)
                {
                    messageDef.SPID = desSp.SPID;
                }
            }

            // Restores active map, parked IDs and both message dictionaries from the runtime
            // store.
            RuntimeValuesLoad();

            // A false result means inconsistencies were found and repaired; it is only traced.
            if (!PerformPlausiCheckOnMessageLists())
            {
                SimpleTrace.Info("Faultmanager - > Plausibility Check of messages . . .");
            }
        }
        #endregion

        #region communication with component-framework (surrogate handling)
        /// <summary>
        /// Persists the surrogates; errors are traced so a failure does not abort the save.
        /// </summary>
        public override void OnSave()
        {
            try
            {
                SpSurrogateStore();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Adds each user-manager user to the definition's selected users, selected by default,
        /// unless already present. "Gast" and "Guest" are matched against each other, so if either
        /// spelling is already listed the other is not added. Existing entries are never removed or
        /// changed.
        /// </summary>
        private void SetSelectedUserList(FaultManagerMessageDefinition fmmd, UserManagerInfo umi)
        {
            try
            {
                foreach (EiSUser eisUser in umi.Users)
                {
                    //Find user in selected list
                    SelectedUser su = fmmd.SelectedUsers.FirstOrDefault(u => u.UserName.Equals(eisUser.Name));
                    if (su == null)
                    {
                        if (eisUser.Name.Equals("Gast"))
                        {
                            su = fmmd.SelectedUsers.FirstOrDefault(u => u.UserName.Equals("Guest"));
                            if (su == null)
                            {
                                fmmd.SelectedUsers.Add(new SelectedUser() { Selected = true, UserName = eisUser.Name });
                            }
                        }
                        else if (eisUser.Name.Equals("Guest"))
                        {
                            su = fmmd.SelectedUsers.FirstOrDefault(u => u.UserName.Equals("Gast"));
                            if (su == null)
                            {
                                fmmd.SelectedUsers.Add(new SelectedUser() { Selected = true, UserName = eisUser.Name });
                            }
                        }
                        else
                        {
                            fmmd.SelectedUsers.Add(new SelectedUser() { Selected = true, UserName = eisUser.Name });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // Order: base first, then the stop flag so a running monitoring scan does not restart
            // its timer, then blinking, both cyclic timers, the message collections and finally
            // the SMTP client.
            base.Dispose();
            _StopRequested = true;
            DisableCollectiveViewNotificationBlink();
            _CyclicMonitoringTimer.Elapsed -= CyclicMonitoringTimer_Elapsed;
            _CyclicMonitoringTimer.Stop();
            _CyclicMonitoringTimer.Dispose();
            _CyclicParkingCheckTimer.Elapsed -= CyclicParkingCheckTimer_Elapsed;
            _CyclicParkingCheckTimer.Stop();
            _CyclicParkingCheckTimer.Dispose();
            // The collections become null; the parking handler checks its ID list for null and
            // only traces in that case.
            _FaultMessagesConfirmationPending = null;
            _FaultMessagesConfirmedActiveOrParked = null;
            _FaultMessagesCurrentParkedIDs = null;
            _FaultMessagesErrorActiveIDs = null;
            _FaultMessagesHistory = null;
            if (_SmtpClient != null)
            {
                _SmtpClient.Dispose();
            }
        }

        /// <summary>
        /// Creates the blink, parking and monitoring timers and then starts the database consumer;
        /// the monitoring timer is only created here and started later.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            InitFaultManager();
            if (_DB != null)
            {
                _DB.StartConsumerTask();
            }
        }

        /// <summary>
        /// Stops the database consumer; the timers keep running until Dispose.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            _DB.StopConsumerTask();
        }

        #region surrogate storage stuff

        /// <summary>
        /// Writes the surrogates under "SharedPropertySurrogate", the key AfterLoad reads back;
        /// errors are traced.
        /// </summary>
        private void SpSurrogateStore()
        {
            try
            {
                // save stuff inside database
                ConfigValuesStore("SharedPropertySurrogate", SharedPropertySurrogates);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        #endregion

        #region coupling (overrides)
        /// <summary>
        /// Runs once every component is on: syncs the selected users of each definition, persists
        /// and sends the lists, resets each definition's cyclic check, then starts the monitoring
        /// timer and sends the current notification and active-alarm outputs.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            //Create user inforamtion with email adresses of each user
            //->Mapping of this adresses for each alert           
            UserManagerInfo umi = new UserManagerInfo();

            // Fills umi with the project's users.
            ComponentModelFacade.Singleton.FillUserManagerInfo( ID.ToProjID(), umi);

            foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
            {
                SetSelectedUserList(fmmd, umi);
            }

            // Stores the runtime values and sends the lists to the display.
            MessageListsUpdated();

            foreach (FaultManagerMessageDefinition md in _MessageDefinitions.Values)
            {
                // The cyclic checks are reset before the monitoring timer is started, so its first
                // scan works from the reset state.
                md.CyclicCheckReset();
            }

            _CyclicMonitoringTimer.Start();
            // Only outputs whose computed state differs from the last sent value are sent.
            UpdateCollectiveNotifictations();
            UpdateCurrentlyActiveErrorsSP();
        }

        //this gets called from System.Timer
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            SendListsToDisplay();
        }

        /// <summary>
        /// Restarts cyclic monitoring when simulation ends.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            _CyclicMonitoringTimer.Start();
        }
        #endregion

        /// <summary>
        /// The base class gets the first chance; only names it rejects are handled here, and
        /// unknown names return false. The SMTP client is rebuilt only when the new account
        /// settings were accepted.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool res = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (res == false)
            {
                switch (sInternalPropertyName)
                {
                    case "EmailAccountSettings":
                        res = TriggerEmailAccountSettings(value, ref errorMessage);
                        if (res == true)
                        {
                            InitSmtpClient();
                        }
                        break;
                    case "MessageDefinitions":
                        res = TriggerMessageDefinitions(value, ref errorMessage);
                        break;
                    case "MailEncoding":
                        res = TriggerMailEncoding(value, ref errorMessage);
                        break;
                    default:
                        res = false;
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// The cast throws on a value of another type; the exception text goes into ErrorMessage
        /// and false is returned. The SMTP client is not reinitialized here.
        /// </summary>
        public bool TriggerMailEncoding(object Value, ref string ErrorMessage)
        {
            bool res = false;

            try
            {
                _Property_EmailEncoding = (MailEncoding)Value;
                res = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return res;
        }

        /// <summary>
        /// Applies the list through MessageDefinitionsUpdate, which also adjusts the channel
        /// properties, stores the list and resends the lists.
        /// </summary>
        public bool TriggerMessageDefinitions(object Value, ref string ErrorMessage)
        {
            bool res = false;

            try
            {
                MessageDefinitionsUpdate((FaultManagerMessageDefinitionList)Value);
                res = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return res;
        }

        /// <summary>
        /// Stores the settings and then writes user name and password separately to the runtime
        /// config store, from where SMTPConfigDbLoad restores them on the next load.
        /// </summary>
        public bool TriggerEmailAccountSettings(object Value, ref string ErrorMessage)
        {
            bool res = false;

            try
            {
                EmailAccountSettings = (EmailAccountData)Value;
                SMTPConfigDbStore();
                res = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return res;
        }

        #region shared property handlers

        /// <summary>
        /// Only a value that converts to a string is used: it replaces the SMTP user, the client is
        /// disposed and reinitialized, and the credentials are stored.
        /// </summary>
        private void SpHandler_SmtpAccountName(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                string accountName = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (accountName != null)
                {
                    EmailAccountSettings.SMTP_User = accountName;
                    if (_SmtpClient != null)
                    {
                        _SmtpClient.Dispose();
                    }
                    InitSmtpClient();
                    SMTPConfigDbStore();
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced.
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Like the account name handler, this one calls SMTPConfigDbStore, so a password set here
        /// is written to the config store.
        /// </summary>
        private void SpHandler_SmtpAccountPwd(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                // Same conversion rule as the account name: a value that does not convert to a
                // string is ignored.
                string accountPassword = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (accountPassword != null)
                {
                    EmailAccountSettings.SMTP_Password = accountPassword;
                    if (_SmtpClient != null)
                    {
                        _SmtpClient.Dispose();
                    }
                    InitSmtpClient();
                    SMTPConfigDbStore();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the global disable flag on every definition. When the flag goes from true to false,
        /// a definition that is not disabled on its own, saw a fault while disabled and is still in
        /// the fault state is raised now with its last value, so the suppressed alarm still
        /// appears.
        /// </summary>
        private void SPHandler_CollectiveDeactivation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool state = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));

            foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
            {
                // The condition reads the old flag before it is overwritten, so the late trigger
                // only happens on a true-to-false change.
                if (fmmd.GlobalDisabled && !state && !fmmd.Disabled && fmmd.FaultStateDetectedDuringDisabled && fmmd.LastValueState == MalfunctionMessageValueStates.Fault_state)
                {
                    MessageAlertTriggered(fmmd, timestamp, fmmd.LastValue);
                }
                fmmd.GlobalDisabled = state;
            }
        }

        /// <summary>
        /// A false value does nothing. On true, every pending message is confirmed with the
        /// collective user text; the keys are copied first because confirming removes entries from
        /// the dictionary being iterated. Afterwards the retrigger flag is cleared on all confirmed
        /// messages and the outputs are recomputed.
        /// </summary>
        private void SPHandler_CollectiveAcknowledgement(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool state = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));

            if (state)
            {
                List<long> toConfirm = new List<long>(_FaultMessagesConfirmationPending.Keys);
                foreach (long id in toConfirm)
                {
                    // Passing true skips the per-message list update; one update follows after the
                    // loop.
                    MessageConfirm(id, PDRes.GetString("FaultManager.CollectiveUserEntry"), timestamp, true);
                }
                MessageListsUpdated();
                foreach (FaultManagerMessage fmm in _FaultMessagesConfirmedActiveOrParked.Values)
                {
                    fmm._Retriggered = false;
                }
                UpdateCollectiveNotifictations();
            }
        }

        /// <summary>
        /// Dispatches display requests by action code. A value that is not
        /// FaultManagerToDisplayData is traced and ignored; ActionCallbacksActive and unknown codes
        /// do nothing.
        /// </summary>
        private void SPHandler_Display(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            FaultManagerToDisplayData data = null;
            try
            {
                data = (FaultManagerToDisplayData)value;
            }
            catch
            {
                SimpleTrace.Error("FaultManager - Error converting Shared Property <Display>");
            }

            if (data != null)
            {
                switch (data.DisplayActions)
                {
                    case FaultmanagerDisplayActionRequests.ActionCallbacksActive:
                        break;
                    case FaultmanagerDisplayActionRequests.MessageConfirmed:
                        // The confirming user comes from the display data instead of a fixed
                        // resource text.
                        MessageConfirm(data.MessageConfirmedData.ID, data.MessageConfirmedData.User, timestamp);
                        break;
                    case FaultmanagerDisplayActionRequests.MessageParked:
                        MessagePark(data.MessageParkedData.ID, data.MessageParkedData.ParkingTime);
                        break;
                    case FaultmanagerDisplayActionRequests.MessageUnparkAll:
                        UnparkAllMessages();
                        break;
                    case FaultmanagerDisplayActionRequests.MessageHistoryExportRequested:
                        ExportHistory(data.ImportExportData.Path);
                        break;
                    case FaultmanagerDisplayActionRequests.MessageDefinitionsExportRequested:
                        ExportMessageDefinitions(data.ImportExportData.Path);
                        break;
                    case FaultmanagerDisplayActionRequests.MessageDefinitionsImportRequested:
                        ImportMessageDefinitions(data.ImportExportData.Path);
                        break;
                    case FaultmanagerDisplayActionRequests.MessageDefinitionsUpdated:
                        // Applies the new definitions and then echoes them to the display as a
                        // FaultManagerMessageDefinitionChanged value.
                        MessageDefinitionsUpdate(data.MessageDefinitions);
                        SendMessageDefinitionsUpdateToWpf(data);
                        break;
                    case FaultmanagerDisplayActionRequests.PrintEmailRequest:
                        // Print-mail requests go through the same notification path as automatic
                        // mails, including push addresses.
                        SendNotification(data.PrintMailData.message, data.PrintMailData.protocolType, timestamp);
                        break;
                    case FaultmanagerDisplayActionRequests.PrintReportRequest:
                        PrintReport(data.PrintMailData.message, data.PrintMailData.protocolType, timestamp);
                        break;
                    case FaultmanagerDisplayActionRequests.CreateUserLogEntry:
                        AddUserLogEntry(data.AddUserLogEntryData.MessageDbId, data.AddUserLogEntryData.NewEntry);
                        break;
                    case FaultmanagerDisplayActionRequests.CreateUserLogEntryInHistory:
                        // The history variant also writes the entry to the database and does not
                        // resend the lists.
                        AddUserLogEntry(data.AddUserLogEntryData.MessageDbId, data.AddUserLogEntryData.NewEntry, true);
                        break;
                    case FaultmanagerDisplayActionRequests.RequestMessageLists:
                        SendListsToDisplay();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sends only the changed definitions, not the message lists.
        /// </summary>
        private void SendMessageDefinitionsUpdateToWpf(FaultManagerToDisplayData data)
        {
            SPInOutDisplay.SendValue(new FaultManagerMessageDefinitionChanged() { FmMsgDefs = data.MessageDefinitions });
        }

        /// <summary>
        /// Write message definitions to xml file
        /// </summary>
        /// <param name="path"></param>
        private void ExportMessageDefinitions(string path)
        {
            // The writer is opened before the try; once open it is closed in finally even when
            // serialization fails.
            TextWriter tw = new StreamWriter(path);
            try
            {
                // The serializer is built from the runtime type of the list.
                XmlSerializer xs = new XmlSerializer(_MessageDefinitions.GetType());
                xs.Serialize(tw, _MessageDefinitions);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManager: Error exporting message definitions " + ex.ToString());
            }
            finally
            {
                tw.Close();
            }
        }

        /// <summary>
        /// Reads a definition list from XML, applies it and stores it while holding the definition
        /// lock, then resends the lists, also after a failed import.
        /// </summary>
        private void ImportMessageDefinitions(string path)
        {
            TextReader tr = new StreamReader(path);
            try
            {
                XmlSerializer xs = XmlSerializerProvider.Singleton.GetSerializer(typeof(FaultManagerMessageDefinitionList));
                // Monitor locks are reentrant, so MessageDefinitionsUpdate taking the same lock
                // again on this thread does not block.
                lock (lockDefinitionList)
                {
                    FaultManagerMessageDefinitionList newList = (FaultManagerMessageDefinitionList)xs.Deserialize(tr);
                    MessageDefinitionsUpdate(newList);
                    MessageDefinitionsStore();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManager: Error importing message definitions " + ex.ToString());
            }
            finally
            {
                tr.Close();
            }
            MessageListsUpdated();
        }

        /// <summary>
        /// Write history list to csv file
        /// </summary>
        /// <param name="path"></param>
        private void ExportHistory(string path)
        {
            // Writes one semicolon-separated line per history record, in database ID order because
            // the history is a SortedList.
            using (StreamWriter sw = File.CreateText(path))
            {
                lock (lockHistory)
                {
                    foreach (FaultManagerDBRecord dbr in _FaultMessagesHistory.Values)
                    {
                        // Field order: name, definition ID, value, triggered, trigger confirmed,
                        // confirming user, finished, end confirmed, end-confirming user.
                        string txt = dbr.DefinitionName.ToString() + ";"
                            + dbr.DefinitionId.ToString() + ";"
                            + dbr.ErrorValue.ToString() + ";"
                            + dbr.TriggeredTimeStamp.ToString() + ";"
                            + dbr.TriggerConfirmedTimeStamp.ToString() + ";"
                            + dbr.TriggerConfirmedUser.ToString() + ";"
                            + dbr.FinishedTimeStamp.ToString() + ";"
                            + dbr.FinishConfirmedTimeStamp.ToString() + ";"
                            + dbr.FinishConfirmedUser.ToString();

                        sw.WriteLine(txt);
                    }
                }
            }
        }

        /// <summary>
        /// Asks each confirmed message to stop parking while holding the lock and collects the IDs
        /// where StopParking returns true; they are unparked after the loop because UnparkMessage
        /// moves entries out of the dictionary being iterated.
        /// </summary>
        private void UnparkAllMessages()
        {
            List<long> toUnpark = new List<long>();
            lock (lockConfirmedActiveOrParked)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> fmc in _FaultMessagesConfirmedActiveOrParked)
                {
                    if (fmc.Value.StopParking())
                    {
                        toUnpark.Add(fmc.Key);
                    }
                }
            };
            foreach (long id in toUnpark)
            {
                UnparkMessage(id);
            }
        }

        /// <summary>
        /// Finds the definition whose name matches the property name with the disable prefix
        /// removed. When its own disable flag goes from true to false while no global disable is
        /// set, a fault seen during the disabled time that is still present is raised now. Unknown
        /// property names are traced.
        /// </summary>
        private void SPHandler_DisableMessage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                lock (_Lock)
                {
                    FaultManagerMessageDefinition def = null;
                    foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
                    {
                        if (fmmd.Name == HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpFolderDisable"))
                        {
                            def = fmmd;
                            break;
                        }
                    }
                    if (def != null)
                    {
                        // Any nonzero numeric value disables the definition.
                        bool disable = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (def.Disabled && !disable && !def.GlobalDisabled && def.FaultStateDetectedDuringDisabled && def.LastValueState == MalfunctionMessageValueStates.Fault_state)
                        {
                            MessageAlertTriggered(def, timestamp, def.LastValue);
                        }
                        def.Disabled = disable;
                    }
                    else
                    {
                        SimpleTrace.Error("Faultmanager: MessageDefinition for the triggered SP not found (" + sharedProperty.Name + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// SP Receives Confirmation per Message
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ValueConfirmationReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Confirming a channel confirms every pending message of its definition, not only the
            // newest, and clears the retrigger flag on its confirmed messages; false values do
            // nothing.
            try
            {
                lock (_Lock)
                {
                    FaultManagerMessageDefinition def = null;
                    foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
                    {
                        // Matches using the "SpFolderConfirmations" prefix, the folder this
                        // property lives in.
                        if (fmmd.Name == HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpFolderConfirmations"))
                        {
                            def = fmmd;
                            break;
                        }
                    }

                    if (def != null)
                    {
                        bool acknowledge = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        if (acknowledge)
                        {
                            // IDs are collected first because MessageConfirm removes entries from
                            // the pending dictionary.
                            List<long> toConfirm = new List<long>();
                            foreach (KeyValuePair<long, FaultManagerMessage> fmmc in _FaultMessagesConfirmationPending)
                            {
                                // The definition ID is compared as a string.
                                if (fmmc.Value.DefinitionId == def.ID.ToString())
                                {
                                    toConfirm.Add(fmmc.Key);
                                }
                            }
                            foreach (long id in toConfirm)
                            {
                                // Each confirmation resends the lists, since the collective flag
                                // stays false.
                                MessageConfirm(id, PDRes.GetString("FaultManager.SingleUserEntry"), timestamp);
                            }
                            foreach (KeyValuePair<long, FaultManagerMessage> fmmc in _FaultMessagesConfirmedActiveOrParked)
                            {
                                if (fmmc.Value.DefinitionId == def.ID.ToString())
                                {
                                    fmmc.Value._Retriggered = false;
                                }
                            }
                            UpdateCollectiveNotifictations();
                        }
                    }
                    else
                    {
                        SimpleTrace.Error("Faultmanager: MessageDefinition for the triggered SP not found (" + sharedProperty.Name + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// SP Receives Alarminput per Message
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ValueChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The whole input path runs under _Lock, so it never overlaps with the confirmation,
            // disable or delayed-queue handlers.
            lock (_Lock)
            {
                try
                {
                    FaultManagerMessageDefinition def = null;
                    foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
                    {
                        if (fmmd.Name == HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpFolderAlarminput"))
                        {
                            def = fmmd;
                            break;
                        }
                    }
                    if (def != null)
                    {
                        #region process received value
                        // Each input is converted to double before the definition checks it;
                        // CheckValue returns the resulting state transition.
                        double val = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        MalfunctionMessageValueStateTransitions transition = def.CheckValue(val);
                        switch (transition)
                        {
                            // The definition is waiting out its minimum out-of-range time: it is
                            // queued once and the one-second checker is started if none is
                            // running.
                            case MalfunctionMessageValueStateTransitions.OutOfRange_to_pending:
                                if (!QueuedMessages_MinTimeOutOfRangeCheck.Contains(def))
                                {
                                    QueuedMessages_MinTimeOutOfRangeCheck.Add(def);
                                }
                                StartQueueCheckTimer_MinTimeOutOfRange();
                                break;
                            // A direct fault raises a new message with the received value and the
                            // input's timestamp.
                            case MalfunctionMessageValueStateTransitions.OK_to_fault:
                                MessageAlertTriggered(def, timestamp, val);
                                break;
                            // Confirmed messages of this definition still in the trigger state are
                            // marked as retriggered; no message is ended here.
                            case MalfunctionMessageValueStateTransitions.Fault_to_OK:
                                foreach (FaultManagerMessage fmmc in _FaultMessagesConfirmedActiveOrParked.Values)
                                {
                                    if (fmmc.DefinitionId.Equals(def.GetIdentifier()) && fmmc.MessageState == MalfunctionMessageState.TriggerMessage)
                                    {
                                        fmmc._Retriggered = true;
                                    }
                                }
                                UpdateCollectiveNotifictations();
                                break;
                            // A definition that is not queued had already become a real fault, so
                            // its message is ended; one still queued recovered before the delay
                            // ran out and is dropped from the queue without any message.
                            case MalfunctionMessageValueStateTransitions.OutOfRange_to_OK:
                                if (!QueuedMessages_MinTimeOutOfRangeCheck.Contains(def))
                                //transition coming from fault state
                                {
                                    MessageAlertEnded(def, timestamp);
                                }
                                else //transition coming from out of range state.. remove it from pending queue
                                {
                                    QueuedMessages_MinTimeOutOfRangeCheck.Remove(def);
                                }
                                break;
                        }

                        //confirm all alarms automatically if too many messages are waiting for confirmation
                        if ((_FaultMessagesConfirmationPending != null) && (_FaultMessagesConfirmationPending.Count 
                                                                            > MAX_MESSAGES_BEFORE_AUTO_CONFIRM))
                        {
                            // Reuses the collective handler with true, the current time and no
                            // property, so all pending messages are confirmed in one pass.
                            this.SPHandler_CollectiveAcknowledgement( true , DateTime.Now , null );
                            SimpleTrace.Warning("AUTO CONFIRMATION STARTET: MORE THAN 200 MESSAGE ARE NOT CONFIRMED . . .");
                        }

                        #endregion
                    }
                    else
                    {
                        SimpleTrace.Error("Faultmanager: MessageDefinition for the triggered SP not found (" + sharedProperty.Name + ")");
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Start only timer if needed
        /// </summary>
        private void StartQueueCheckTimer_MinTimeOutOfRange()
        {
            // Creates the timer only when none exists, so repeated calls while a check is running
            // do nothing; it ticks every 1000 ms until the queue is empty.
            if (QueueTimer_MinTimeOutOfRange == null)
            {
                QueueTimer_MinTimeOutOfRange = new System.Timers.Timer();
                QueueTimer_MinTimeOutOfRange.Interval = 1000;
                QueueTimer_MinTimeOutOfRange.Elapsed += new System.Timers.ElapsedEventHandler(QueueTimer_MinTimeOutOfRange_Elapsed);
                QueueTimer_MinTimeOutOfRange.Start();
            }
        }

        /// <summary>
        /// Re-evaluates each queued definition with its last value: those now reporting OK_to_fault
        /// raise a message stamped with the current time, the rest stay queued. Once the queue is
        /// empty the timer is stopped and released, and exceptions during the check are discarded.
        /// </summary>
        private void QueueTimer_MinTimeOutOfRange_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (_Lock)
            {
                try
                {
                    List<FaultManagerMessageDefinition> pendingMessages = new List<FaultManagerMessageDefinition>();
                    foreach (FaultManagerMessageDefinition def in QueuedMessages_MinTimeOutOfRangeCheck)
                    {
                        // Re-checking with the stored last value lets the definition decide
                        // whether the pending state has become a fault without a new input
                        // arriving.
                        if (def.CheckValue(def.LastValue) != MalfunctionMessageValueStateTransitions.OK_to_fault)
                        {
                            pendingMessages.Add(def);
                        }
                        else
                        {
                            MessageAlertTriggered(def, DateTime.Now, def.LastValue);
                        }
                    }
                    // Replacing the list instead of removing inside the loop avoids changing the
                    // collection being enumerated.
                    QueuedMessages_MinTimeOutOfRangeCheck = pendingMessages;
                }
                catch (Exception ) { }
            }
            // Runs outside the lock, after the queue has been replaced.
            if (QueuedMessages_MinTimeOutOfRangeCheck.Count == 0 && QueueTimer_MinTimeOutOfRange != null)
            {
                QueueTimer_MinTimeOutOfRange.Stop();
                QueueTimer_MinTimeOutOfRange = null;
            }
        }

        /// <summary>
        /// Bring materialized alerts back to new after channel triggered with ok
        /// </summary>
        /// <param name="messageDefinition"></param>
        private void BringMessageBackToNewIfRequired(FaultManagerMessageDefinition messageDefinition)
        {
            try
            {
                lock (lockConfirmedActiveOrParked)
                {
                    foreach (long val in _FaultMessagesConfirmedActiveOrParked.Keys)
                    {
                        if (_FaultMessagesConfirmedActiveOrParked[val].DefinitionId == messageDefinition.ID.ToString())
                        {
                            bool noParked = true;
                            if (_FaultMessagesCurrentParkedIDs != null)
                            {
                                if (_FaultMessagesCurrentParkedIDs.Contains(_FaultMessagesConfirmedActiveOrParked[val].DBID))
                                {
                                    noParked = false;
                                }
                            }
                            if (noParked)
                            {
                                UnparkMessage(val);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        #region FaultManager implementation

        /// <summary>
        /// Set by Dispose and cleared by InitFaultManager; volatile so the monitoring timer's
        /// thread sees the change and stops restarting itself.
        /// </summary>
        private volatile bool _StopRequested;

        /// <summary>
        /// Starts blinking and the parking check at once but only creates the monitoring timer;
        /// starting it is left to the later start-up steps.
        /// </summary>
        public void InitFaultManager()
        {
            _StopRequested = false;
            EnableCollectiveViewNotificationBlink();

            _CyclicParkingCheckTimer = new System.Timers.Timer();
            _CyclicParkingCheckTimer.Interval = _CyclicParkingCheckIntervallMs;
            _CyclicParkingCheckTimer.Elapsed += CyclicParkingCheckTimer_Elapsed;
            _CyclicParkingCheckTimer.Start();

            _CyclicMonitoringTimer = new System.Timers.Timer();
            _CyclicMonitoringTimer.Interval = 5000;
            _CyclicMonitoringTimer.Elapsed += CyclicMonitoringTimer_Elapsed;
        }

        /// <summary>
        /// Checks the history entries for RTF content
        /// </summary>
        /// <param name="FmMsgHistory"></param>
        private void ConvertFaultMesagesHistoryRtfToHtml(SortedList<long, FaultManagerDBRecord> FmMsgHistory)
        {
            foreach (FaultManagerDBRecord dbr in FmMsgHistory.Values)
            {
                //InfoTxt
                IsRtf(dbr.DefinitionDetailInfo);
                //UserLogEntries
                for (int i = 0; i < dbr.UserLogEntries.Count; i++)
                {
                    IsRtf(dbr.UserLogEntries[i].LogMessage);
                }
            }
        }

        private bool IsRtf(string s)
        {
            return s.StartsWith("{\\rtf");
        }

        /// <summary>
        /// New fault...
        /// </summary>
        /// <param name="messageDefinition"></param>
        /// <param name="timestamp"></param>
        /// <param name="currentVal"></param>
        private void MessageAlertTriggered(FaultManagerMessageDefinition messageDefinition, DateTime timestamp, double currentVal)
        {
            // Builds the message, sends mail and report, then queues the history entry; the
            // returned database ID keys the history, the active map and the message dictionaries.
            // If queuing throws, the ID stays 0, and a later failure finds 0 already in the
            // history and only traces a warning.
            FaultManagerMessage newMessage = new FaultManagerMessage(messageDefinition, timestamp, currentVal);

            SendMailIfRequested(newMessage, timestamp);
            PrintReportIfRequested(newMessage, timestamp);

            long dbid = 0;

            try
            {
                dbid = _DB.AddNewHistoryEntryQueued(newMessage, messageDefinition.Name);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManager - Error creating a new Log-Entry in the database " + ex.ToString());
            }
                        
            // The history record copies the message's initial state; confirm and end later update
            // this same record in place.
            FaultManagerDBRecord fmdbr = new FaultManagerDBRecord();
            fmdbr.DBID = dbid;
            fmdbr.DefinitionName = messageDefinition.Name;
            fmdbr.DefinitionId = newMessage.DefinitionId;
            fmdbr.MessagePriority = newMessage.MessagePriority;
            fmdbr.ErrorState = newMessage.MessageState;
            fmdbr.ErrorValue = newMessage.CurrentFaultValue;
            fmdbr.TriggeredTimeStamp = timestamp;
            fmdbr.ConfirmationState = newMessage.ConfirmationState;
            fmdbr.FinishConfirmedTimeStamp = newMessage.FinishConfirmedTimeStamp;
            fmdbr.FinishConfirmedUser = newMessage.FinishConfirmedUser;
            lock (lockHistory)
            {
                if (!_FaultMessagesHistory.ContainsKey(dbid))
                {
                    _FaultMessagesHistory.Add(dbid, fmdbr);
                }
                else
                {
                    SimpleTrace.Warning("Faultmanager - History - Entry with the id " + dbid.ToString() + " already exists in the list.");
                }
            }
            newMessage.DBID = dbid;

            // The definition identifier keys the active map; a new trigger for a definition with
            // an active message replaces that ID.
            string msgid = messageDefinition.GetIdentifier();

            MessageListCurrentAdd(msgid, dbid);

            // ConfirmationState is a flag set, so only the trigger bit is tested: a message
            // created with its trigger already confirmed goes straight to the confirmed
            // dictionary, otherwise it waits for confirmation.
            if ((newMessage.ConfirmationState & MalfunctionMessageState.TriggerMessage) == MalfunctionMessageState.TriggerMessage)
            {
                lock (lockConfirmedActiveOrParked)
                {
                    MessageListAdd(_FaultMessagesConfirmedActiveOrParked, dbid, newMessage);
                }

            }
            else
            {
                lock (lockConfirmationPending)
                {
                    MessageListAdd(_FaultMessagesConfirmationPending, dbid, newMessage);
                }
            }

            // Order: outputs, then persisted lists and display, then the active-alarm text and the
            // last-event text.
            UpdateCollectiveNotifictations();
            MessageListsUpdated();
            UpdateCurrentlyActiveErrorsSP();

            // Uses the current local time, not the input timestamp.
            SPOutLastEvent.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + PDRes.GetString("FaultManager.StateTriggered") + " - " + messageDefinition.Name);
        }

        /// <summary>
        ///     Confirms a message.
        /// </summary>
        /// <param name="id">Message's id.</param>
        /// <param name="user"></param>
        /// <param name="timestamp"></param>
        /// <param name="bCollective">True if called by collective confirmation</param>
        private void MessageConfirm(long id, string user, DateTime timestamp, bool bCollective = false)
        {
            // Confirms a pending message: if its definition still exists, the message is updated
            // with it and a missing name is filled in; mail, report and the database record
            // follow, then the history copy. If the message is still the active one of some
            // definition it moves to the confirmed dictionary, otherwise it has ended and is
            // dropped. An unknown ID is only traced.
            if (_FaultMessagesConfirmationPending.ContainsKey(id))
            {
                FaultManagerMessageDefinition definition = null;
                if (_MessageDefinitions.Contains(_FaultMessagesConfirmationPending[id].DefinitionId))
                {
                    definition = _MessageDefinitions[_FaultMessagesConfirmationPending[id].DefinitionId];
                    if (string.IsNullOrEmpty(_FaultMessagesConfirmationPending[id].MessageName))
                    {
                        _FaultMessagesConfirmationPending[id].MessageName = definition.Name;
                    }
                    _FaultMessagesConfirmationPending[id].ConfirmMessage(timestamp, user, definition);
                }

                SendMailIfRequested(_FaultMessagesConfirmationPending[id], timestamp);
                PrintReportIfRequested(_FaultMessagesConfirmationPending[id], timestamp);
                try
                {
                    _DB.UpdateHistoryEntry(_FaultMessagesConfirmationPending[id]);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("FaultManager - Error updating a Log-Entry in the database " + ex.ToString());
                }
                if (_FaultMessagesHistory.ContainsKey(id))
                {
                    FaultManagerMessage alert = _FaultMessagesConfirmationPending[id];
                    lock (lockHistory)
                    {
                        FaultManagerDBRecord fmdbr = _FaultMessagesHistory[id];
                        fmdbr.ConfirmationState = alert.ConfirmationState;
                        fmdbr.TriggerConfirmedTimeStamp = alert.TriggerConfirmedTimeStamp;
                        fmdbr.TriggerConfirmedUser = alert.TriggerConfirmedUser;
                        fmdbr.FinishConfirmedTimeStamp = alert.FinishConfirmedTimeStamp;
                        fmdbr.FinishConfirmedUser = alert.FinishConfirmedUser;
                        fmdbr.DefinitionDetailInfo = alert.MessageDetailInfo;
                    }
                }
                else
                {
                    SimpleTrace.Warning("Faultmanager - History - Entry with the id " + id.ToString() + " not found.");
                }

                lock (lockConfirmationPending)
                {
                    // ContainsValue scans the active map for this database ID; a match means the
                    // fault is still present.
                    if (_FaultMessagesErrorActiveIDs.ContainsValue(id))
                    {
                        lock (lockConfirmedActiveOrParked)
                        {
                            // Locks are taken pending first, then confirmed, the same order
                            // MessagePark and UnparkMessage use.
                            MessageListMoveMessage(id, _FaultMessagesConfirmationPending, _FaultMessagesConfirmedActiveOrParked);
                        }
                    }
                    else
                    {
                        MessageListRemove(_FaultMessagesConfirmationPending, id);
                    }
                }
                UpdateCollectiveNotifictations();
                // A collective confirmation skips this per-message update and sends one at the
                // end.
                if (bCollective == false)
                {
                    MessageListsUpdated();
                }

                if (definition != null)
                {
                    SPOutLastEvent.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + PDRes.GetString("FaultManager.StateConfirmed") + " - " + definition.Name);
                }
            }
            else
            {
                SimpleTrace.Error("FaultManager - Ended fault message not found in the NEW message list");
            }
        }

        /// <summary>
        /// Parks the message
        /// </summary>
        /// <param name="id"></param>
        /// <param name="parkingTime"></param>
        private void MessagePark(long id, MalfunctionMessageParkingPeriods parkingTime)
        {
            // Only a pending message can be parked, and only while its definition still has an
            // active fault, so an ended message stays pending. The message is parked with its
            // definition's settings, its ID is added to the parked list and it moves to the
            // confirmed dictionary, where the parking timer later finds it.
            if (_FaultMessagesConfirmationPending.ContainsKey(id))
            {
                //check active state, parking only if message is also ative
                if (_MessageDefinitions.Contains(_FaultMessagesConfirmationPending[id].DefinitionId))
                {
                    string key = _FaultMessagesConfirmationPending[id].DefinitionId;
                    // Returning here leaves the message pending and unchanged.
                    if (!_FaultMessagesErrorActiveIDs.ContainsKey(key))
                    {
                        return;
                    }
                }
                foreach (var item in _FaultMessagesErrorActiveIDs.Keys)
                {
                    if (_MessageDefinitions.Contains(_FaultMessagesConfirmationPending[id].DefinitionId))
                    {
                        FaultManagerMessageDefinition definition = _MessageDefinitions[_FaultMessagesConfirmationPending[id].DefinitionId];
                        _FaultMessagesConfirmationPending[id].ParkMessage(parkingTime, definition);
                    }
                }
                SendMailIfRequested(_FaultMessagesConfirmationPending[id], DateTime.Now);
                PrintReportIfRequested(_FaultMessagesConfirmationPending[id], DateTime.Now);
                MessageListParkedAdd(id);
                lock (lockConfirmationPending)
                {
                    lock (lockConfirmedActiveOrParked)
                    {
                        MessageListMoveMessage(id, _FaultMessagesConfirmationPending, _FaultMessagesConfirmedActiveOrParked);
                    }
                }
                UpdateCollectiveNotifictations();
                MessageListsUpdated();
            }
            else
            {
                SimpleTrace.Error("FaultManager - Ended fault message not found in the NEW message list");
            }
        }

        /// <summary>
        /// Adds to the target before removing from the source; if the target already holds the ID,
        /// a warning is traced and the source entry is still removed. Moving out of the confirmed
        /// dictionary also drops the ID from the parked list.
        /// </summary>
        private void MessageListMoveMessage(long messageId, Dictionary<long, FaultManagerMessage> fromList, Dictionary<long, FaultManagerMessage> toList)
        {
            MessageListAdd(toList, messageId, fromList[messageId]);
            MessageListRemove(fromList, messageId);
        }

        /// <summary>
        /// A duplicate ID is not overwritten; the existing entry stays and a warning is traced.
        /// </summary>
        private void MessageListAdd(Dictionary<long, FaultManagerMessage> list, long messageId, FaultManagerMessage message)
        {
            if (!list.ContainsKey(messageId))
            {
                list.Add(messageId, message);
            }
            else
            {
                SimpleTrace.Warning("FaultManager - element with the id " + messageId.ToString() + " already exists in the list.");
            }
        }

        /// <summary>
        /// Insert or overwrite: the definition always points to its newest message ID.
        /// </summary>
        private void MessageListCurrentAdd(string messageDefinitionId, long messageId)
        {
            lock (lockErrorActive)
            {
                if (!_FaultMessagesErrorActiveIDs.ContainsKey(messageDefinitionId))
                {
                    _FaultMessagesErrorActiveIDs.Add(messageDefinitionId, messageId);
                }
                else
                {
                    _FaultMessagesErrorActiveIDs[messageDefinitionId] = messageId;
                }
            }
        }

        private void MessageListCurrentRemove(string messageDefinitionId)
        {
            lock (lockErrorActive)
            {
                if (_FaultMessagesErrorActiveIDs.ContainsKey(messageDefinitionId))
                {
                    _FaultMessagesErrorActiveIDs.Remove(messageDefinitionId);
                }
            }
        }

        /// <summary>
        /// Keeps the parked list free of duplicates.
        /// </summary>
        private void MessageListParkedAdd(long id)
        {
            lock (lockParked)
            {
                if (!_FaultMessagesCurrentParkedIDs.Contains(id))
                {
                    _FaultMessagesCurrentParkedIDs.Add(id);
                }
            }
        }

        private void MessageListParkedRemove(long id)
        {
            lock (lockParked)
            {
                if (_FaultMessagesCurrentParkedIDs.Contains(id))
                {
                    _FaultMessagesCurrentParkedIDs.Remove(id);
                }
            }
        }

        /// <summary>
        /// Leaving the confirmed dictionary means the message is no longer parked, so its parked ID
        /// is dropped too; removal from the pending dictionary leaves the parked list alone.
        /// </summary>
        private void MessageListRemove(Dictionary<long, FaultManagerMessage> list, long messageId)
        {
            list.Remove(messageId);
            if (list == _FaultMessagesConfirmedActiveOrParked)
            {
                MessageListParkedRemove(messageId);
            }
        }

        /// <summary>
        /// Stops the timer during the scan so scans cannot overlap, raises a message for each
        /// definition whose cyclic check timed out into a fault, and restarts the timer only when
        /// no stop was requested. A scan longer than 5 s delays the next one instead of queuing it.
        /// </summary>
        private void CyclicMonitoringTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _CyclicMonitoringTimer.Stop();
            lock (lockDefinitionList)
            {
                try
                {
                    foreach (FaultManagerMessageDefinition messageDef in _MessageDefinitions.Values)
                    {
                        if (messageDef.CyclicCheckTimedOut() == MalfunctionMessageValueStateTransitions.OK_to_fault)
                        {
                            // A timeout has no received value, so 0 is recorded.
                            MessageAlertTriggered(messageDef, DateTime.Now, 0);
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException )
                {
                    //most of the times when the timer elapses is the most time when an abortion of the thread is requested
                    //it is the easiest way to ignore the ThreadAbort exeception
                    System.Threading.Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
            if (!_StopRequested)
            {
                _CyclicMonitoringTimer.Start();
            }
        }

        /// <summary>
        /// Copies the parked IDs under their lock and unparks each one whose parking time has
        /// elapsed; the copy is needed because UnparkMessage removes IDs from the parked list. An
        /// ID with no entry in the confirmed dictionary is traced and stays in the list.
        /// </summary>
        private void CyclicParkingCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (_FaultMessagesCurrentParkedIDs != null)
                {
                    List<long> toUnpark;
                    lock (lockParked)
                    {
                        toUnpark = new List<long>(_FaultMessagesCurrentParkedIDs);
                    }
                    foreach (long val in toUnpark)
                    {
                        if (_FaultMessagesConfirmedActiveOrParked.ContainsKey(val))
                        {
                            if (_FaultMessagesConfirmedActiveOrParked[val].ParkingElapsed())
                            {
                                UnparkMessage(val);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("FaultManager - Parked Message not found in the active list");
                        }
                    }
                }
                else
                {
                    SimpleTrace.Error("FaultManager - Parked ID list is null");
                }
            }
            //this can happen often here since this thread is running most of the time
            catch (System.Threading.ThreadAbortException )
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clears the parked state and moves the message from the confirmed dictionary back to
        /// pending, which also drops its parked ID; outputs and lists are then refreshed. A missing
        /// definition is only traced and the message is still moved.
        /// </summary>
        private void UnparkMessage(long id)
        {
            if (_FaultMessagesConfirmedActiveOrParked.ContainsKey(id))
            {
                FaultManagerMessageDefinition definition = new FaultManagerMessageDefinition();
                try
                {
                    if (_MessageDefinitions.Contains(_FaultMessagesConfirmedActiveOrParked[id].DefinitionId))
                    {
                        definition = _MessageDefinitions[_FaultMessagesConfirmedActiveOrParked[id].DefinitionId];
                    }
                    else
                    {
                        SimpleTrace.Error("FaultManager - Messagedefinition not found");
                    }

                    if (_FaultMessagesConfirmedActiveOrParked.ContainsKey(id))
                    {
                        // Same lock order as confirm and park: pending first, then confirmed.
                        lock (lockConfirmationPending)
                        {
                            lock (lockConfirmedActiveOrParked)
                            {
                                _FaultMessagesConfirmedActiveOrParked[id].UnParkMessage();
                                MessageListMoveMessage(id, _FaultMessagesConfirmedActiveOrParked, _FaultMessagesConfirmationPending);
                            }
                        }
                        UpdateCollectiveNotifictations();

                        MessageListsUpdated();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("FaultManager - Error unparking message (" + ex.Message + ")");
                }
            }
            else
            {
                SimpleTrace.Error("FaultManager - Message not found in the active list");
            }
        }

        /// <summary>
        /// Looks up the definition's active message ID and finishes it in whichever dictionary
        /// holds it; without an active entry the ID stays 0 and the lookups below use 0. Afterwards
        /// the lists, the active-alarm text and the last-event text are sent.
        /// </summary>
        private void MessageAlertEnded(FaultManagerMessageDefinition messageDefinition, DateTime timestamp)
        {
            long id = 0;
            if (_FaultMessagesErrorActiveIDs.ContainsKey(messageDefinition.GetIdentifier()))
            {
                id = _FaultMessagesErrorActiveIDs[messageDefinition.GetIdentifier()];
            }
            else
            {
                SimpleTrace.Error("FaultManager - Ended fault message not found in the current active message list");
            }
            if (_FaultMessagesConfirmationPending.ContainsKey(id))
            {
                lock (lockConfirmationPending)
                {
                    FinishMessage(_FaultMessagesConfirmationPending, messageDefinition, timestamp, id);
                }
            }
            else if (_FaultMessagesConfirmedActiveOrParked.ContainsKey(id))
            {
                lock (lockConfirmedActiveOrParked)
                {
                    FinishMessage(_FaultMessagesConfirmedActiveOrParked, messageDefinition, timestamp, id);
                }
            }
            else
            {
                SimpleTrace.Error("FaultManager - Ended fault message not found in one of the message lists");
                // fault message of the definiton is in the active list, but not in the message lists, so remove it from the definition active list
                MessageListCurrentRemove(messageDefinition.GetIdentifier());
            }

            MessageListsUpdated();
            UpdateCurrentlyActiveErrorsSP();

            SPOutLastEvent.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + PDRes.GetString("FaultManager.StateEnded") + " - " + messageDefinition.Name);
        }

        /// <summary>
        /// Ends the message, removes its definition from the active map, sends mail and report,
        /// updates database and history, then places it. From the confirmed dictionary it returns
        /// to pending unless trigger and end are both confirmed, in which case it is removed; in
        /// the pending dictionary it is removed only once both are confirmed. Example: a confirmed
        /// trigger with unconfirmed end masks to TriggerMessage alone, not both flags, so it goes
        /// back to pending to await the end confirmation.
        /// </summary>
        private void FinishMessage(Dictionary<long, FaultManagerMessage> list, FaultManagerMessageDefinition definition, DateTime timeStamp, long id)
        {
            // Both flags together mark a message as fully confirmed.
            MalfunctionMessageState mfms = MalfunctionMessageState.TriggerMessage | MalfunctionMessageState.EndMessage;

            list[id].EndMessage(definition, timeStamp);

            // After this the definition no longer counts as active, so it cannot be parked and a
            // new trigger starts a fresh entry.
            MessageListCurrentRemove(definition.GetIdentifier());
            SendMailIfRequested(list[id], timeStamp);
            PrintReportIfRequested(list[id], timeStamp);
            try
            {
                _DB.UpdateHistoryEntry(list[id]);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManager - Error updating a Log-Entry in the database " + ex.ToString());
            }
            lock (lockHistory)
            {
                if (_FaultMessagesHistory.ContainsKey(id))
                {
                    FaultManagerDBRecord record = _FaultMessagesHistory[id];
                    record.FinishedTimeStamp = timeStamp;
                    record.ErrorState = list[id].MessageState;
                    record.ConfirmationState = list[id].ConfirmationState;
                    record.FinishConfirmedTimeStamp = list[id].FinishConfirmedTimeStamp;
                    record.FinishConfirmedUser = list[id].FinishConfirmedUser;
                }
                else
                {
                    SimpleTrace.Warning("Faultmanager - History - Entry with the id " + id.ToString() + " not found.");
                }
            }
            if (list == _FaultMessagesConfirmedActiveOrParked)
            {
                if ((list[id].ConfirmationState & mfms) != mfms)
                {
                    MessageListMoveMessage(id, _FaultMessagesConfirmedActiveOrParked, _FaultMessagesConfirmationPending);
                }
                else
                {
                    MessageListRemove(_FaultMessagesConfirmedActiveOrParked, id);
                }
            }
            else
            {
                //only end message should be in lists 2 or 3, therefore we only check for confirmation...
                if ((list[id].ConfirmationState & mfms) == mfms)
                {
                    MessageListRemove(list, id);
                }
            }
            UpdateCollectiveNotifictations();
        }

        /// <summary>
        /// Mail only when the message carries RequestMail; the protocol type is always EMail here.
        /// </summary>
        private void SendMailIfRequested(FaultManagerMessage message, DateTime timestamp)
        {
            if (message.RequestMail)
            {
                SendNotification(message, FaultmanagerProtocolType.EMail, timestamp);
            }
        }

        /// <summary>
        /// Report printing only when the message carries RequestReportPrint, always with the EMail
        /// protocol type.
        /// </summary>
        private void PrintReportIfRequested(FaultManagerMessage message, DateTime timestamp)
        {
            if (message.RequestReportPrint)
            {
                PrintReport(message, FaultmanagerProtocolType.EMail, timestamp);
            }
        }

        /// <summary>
        /// Example: active definitions named A and B give "A; B; " with a trailing separator, in
        /// the dictionary's enumeration order; none give an empty string, which is still sent.
        /// Active IDs without a definition are skipped.
        /// </summary>
        private void UpdateCurrentlyActiveErrorsSP()
        {
            string alarms = "";
            foreach (var activ in _FaultMessagesErrorActiveIDs.Keys)
            {
                if (_MessageDefinitions.Contains(activ))
                {
                    alarms = alarms + _MessageDefinitions[activ].Name + "; ";
                }
            }
            SPOutAllActiveAlarms.SendValue(alarms);
        }

        /// <summary>
        /// Recomputes every notification output from the two message dictionaries. Each message's
        /// state is folded into a maximum per channel, for all non-Info messages together and per
        /// priority, with parked messages counted as NoAttentionNeeded. Outputs are sent only when
        /// a maximum differs from the last one sent. The on/off summaries and counts use the active
        /// map instead, so they follow the fault itself rather than its confirmation.
        /// </summary>
        private void UpdateCollectiveNotifictations()
        {
            // States are compared with < and >, so the order of the enum decides which state wins.
            NotificationStates CollectiveState = NotificationStates.NoneActive;
            NotificationStates CollectiveStatePrioHigh = NotificationStates.NoneActive;
            NotificationStates CollectiveStatePrioMid = NotificationStates.NoneActive;
            NotificationStates CollectiveStatePrioLow = NotificationStates.NoneActive;
            NotificationStates CollectiveStatePrioNeutral = NotificationStates.NoneActive;

            // One entry per definition name; definitions with the same name share an entry.
            Dictionary<string, NotificationStates> ChanelNotifications = new Dictionary<string, NotificationStates>();
            foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
            {
                if (!ChanelNotifications.ContainsKey(fmmd.Name))
                {
                    ChanelNotifications.Add(fmmd.Name, NotificationStates.NoneActive);
                }
            }

            // Pending messages: every priority feeds its own maximum, but Info messages never
            // raise the collective state.
            foreach (FaultManagerMessage alert in _FaultMessagesConfirmationPending.Values)
            {
                FaultManagerMessageDefinition definition = null;
                if (_MessageDefinitions.Contains(alert.DefinitionId))
                {
                    definition = _MessageDefinitions[alert.DefinitionId];
                }

                NotificationStates state = alert.GetState(definition);
                // Indexes the definitions again only when the Contains guard above found the
                // definition, so a pending message whose definition was deleted is skipped here.
                if (definition != null && ChanelNotifications.ContainsKey(_MessageDefinitions[alert.DefinitionId].Name))
                {
                    if (ChanelNotifications[_MessageDefinitions[alert.DefinitionId].Name] < state)
                    {
                        ChanelNotifications[_MessageDefinitions[alert.DefinitionId].Name] = state;
                    }
                }
                if (alert.MessagePriority != MalfunctionMessagePriority.Info && state > CollectiveState)
                {
                    CollectiveState = state;
                }
                if (alert.MessagePriority == MalfunctionMessagePriority.High && state > CollectiveStatePrioHigh)
                {
                    CollectiveStatePrioHigh = state;
                }
                if (alert.MessagePriority == MalfunctionMessagePriority.Mid && state > CollectiveStatePrioMid)
                {
                    CollectiveStatePrioMid = state;
                }
                if (alert.MessagePriority == MalfunctionMessagePriority.Low && state > CollectiveStatePrioLow)
                {
                    CollectiveStatePrioLow = state;
                }
                if (alert.MessagePriority == MalfunctionMessagePriority.Info && state > CollectiveStatePrioNeutral)
                {
                    CollectiveStatePrioNeutral = state;
                }
            }

            // Confirmed or parked messages whose definition is gone are skipped entirely.
            foreach (long dbid in _FaultMessagesConfirmedActiveOrParked.Keys)
            {
                FaultManagerMessage alert = _FaultMessagesConfirmedActiveOrParked[dbid];
                FaultManagerMessageDefinition definition = null;
                if (_MessageDefinitions.Contains(alert.DefinitionId))
                {
                    definition = _MessageDefinitions[alert.DefinitionId];

                    NotificationStates state = alert.GetState(definition);
                    // A parked message counts as handled: the collective light stays on but
                    // neither blinks nor sounds.
                    if (_FaultMessagesCurrentParkedIDs.Contains(dbid))
                    {
                        state = NotificationStates.NoAttentionNeeded;
                    }
                    if (ChanelNotifications.ContainsKey(definition.Name))
                    {
                        if (ChanelNotifications[definition.Name] < state)
                        {
                            ChanelNotifications[definition.Name] = state;
                        }
                    }
                    if (alert.MessagePriority != MalfunctionMessagePriority.Info && state > CollectiveState)
                    {
                        CollectiveState = state;
                    }
                    if (alert.MessagePriority == MalfunctionMessagePriority.High && state > CollectiveStatePrioHigh)
                    {
                        CollectiveStatePrioHigh = state;
                    }
                    if (alert.MessagePriority == MalfunctionMessagePriority.Mid && state > CollectiveStatePrioMid)
                    {
                        CollectiveStatePrioMid = state;
                    }
                    if (alert.MessagePriority == MalfunctionMessagePriority.Low && state > CollectiveStatePrioLow)
                    {
                        CollectiveStatePrioLow = state;
                    }
                    if (alert.MessagePriority == MalfunctionMessagePriority.Info && state > CollectiveStatePrioNeutral)
                    {
                        CollectiveStatePrioNeutral = state;
                    }
                }
            }

            // Per-channel outputs: both attention states start blinking from the current phase,
            // NoAttentionNeeded is steady on, NoneActive is off. Indexing by name works because
            // the first loop added every definition name.
            foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
            {
                if (fmmd._LastNotificationState != ChanelNotifications[fmmd.Name])
                {
                    switch (ChanelNotifications[fmmd.Name])
                    {
                        case NotificationStates.NoneActive:
                            fmmd._NotificationBlinkActive = false;
                            SetNotificationSP(fmmd, false);
                            break;
                        case NotificationStates.NeedsAttention:
                        case NotificationStates.NeedsAttentionSolid:
                            fmmd._NotificationBlinkActive = true;
                            SetNotificationSP(fmmd, _CollectiveViewNotificationLightOn);
                            break;
                        case NotificationStates.NoAttentionNeeded:
                            fmmd._NotificationBlinkActive = false;
                            SetNotificationSP(fmmd, true);
                            break;
                    }
                    fmmd._LastNotificationState = ChanelNotifications[fmmd.Name];
                }
            }


            // The acoustic output is true only for the attention states, so NoAttentionNeeded
            // silences it while the light stays on.
            if (lastCollectiveNotificationState != CollectiveState)
            {
                switch (CollectiveState)
                {
                    case NotificationStates.NoneActive:
                        _CollectiveViewNotificationBlinkActive = false;
                        _CollectiveViewNotificationLightOn = false;
                        SPOutCollectiveViewNotification.SendValue(false);
                        SPOutCollectiveAccousticNotification.SendValue(false);
                        break;
                    case NotificationStates.NeedsAttention:
                    case NotificationStates.NeedsAttentionSolid:
                        _CollectiveViewNotificationBlinkActive = true;
                        // The light is switched on at once so the blink starts with an on phase.
                        _CollectiveViewNotificationLightOn = true;
                        SPOutCollectiveViewNotification.SendValue(_CollectiveViewNotificationLightOn);
                        SPOutCollectiveAccousticNotification.SendValue(true);
                        break;
                    case NotificationStates.NoAttentionNeeded:
                        _CollectiveViewNotificationBlinkActive = false;
                        _CollectiveViewNotificationLightOn = true;
                        SPOutCollectiveViewNotification.SendValue(true);
                        SPOutCollectiveAccousticNotification.SendValue(false);
                        break;
                }
                lastCollectiveNotificationState = CollectiveState;
            }

            // Per-priority blink outputs follow the collective mapping, without an acoustic part
            // and without resetting the shared phase.
            if (lastCollectiveNotificationStatePrioHigh != CollectiveStatePrioHigh)
            {
                switch (CollectiveStatePrioHigh)
                {
                    case NotificationStates.NoneActive:
                        _CollectiveViewNotificationBlinkActivePrioHigh = false;
                        SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption.SendValue(false);
                        break;
                    case NotificationStates.NeedsAttention:
                    case NotificationStates.NeedsAttentionSolid:
                        _CollectiveViewNotificationBlinkActivePrioHigh = true;
                        SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                        break;
                    case NotificationStates.NoAttentionNeeded:
                        _CollectiveViewNotificationBlinkActivePrioHigh = false;
                        SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption.SendValue(true);
                        break;
                }
                lastCollectiveNotificationStatePrioHigh = CollectiveStatePrioHigh;
            }

            if (lastCollectiveNotificationStatePrioMid != CollectiveStatePrioMid)
            {
                switch (CollectiveStatePrioMid)
                {
                    case NotificationStates.NoneActive:
                        _CollectiveViewNotificationBlinkActivePrioMid = false;
                        SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption.SendValue(false);
                        break;
                    case NotificationStates.NeedsAttention:
                    case NotificationStates.NeedsAttentionSolid:
                        _CollectiveViewNotificationBlinkActivePrioMid = true;
                        SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                        break;
                    case NotificationStates.NoAttentionNeeded:
                        _CollectiveViewNotificationBlinkActivePrioMid = false;
                        SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption.SendValue(true);
                        break;
                }
                lastCollectiveNotificationStatePrioMid = CollectiveStatePrioMid;
            }

            if (lastCollectiveNotificationStatePrioLow != CollectiveStatePrioLow)
            {
                switch (CollectiveStatePrioLow)
                {
                    case NotificationStates.NoneActive:
                        _CollectiveViewNotificationBlinkActivePrioLow = false;
                        SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption.SendValue(false);
                        break;
                    case NotificationStates.NeedsAttention:
                    case NotificationStates.NeedsAttentionSolid:
                        _CollectiveViewNotificationBlinkActivePrioLow = true;
                        SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                        break;
                    case NotificationStates.NoAttentionNeeded:
                        _CollectiveViewNotificationBlinkActivePrioLow = false;
                        SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption.SendValue(true);
                        break;
                }
                lastCollectiveNotificationStatePrioLow = CollectiveStatePrioLow;
            }

            if (lastCollectiveNotificationStatePrioNeutral != CollectiveStatePrioNeutral)
            {
                switch (CollectiveStatePrioNeutral)
                {
                    case NotificationStates.NoneActive:
                        _CollectiveViewNotificationBlinkActivePrioNeutral = false;
                        SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption.SendValue(false);
                        break;
                    case NotificationStates.NeedsAttention:
                    case NotificationStates.NeedsAttentionSolid:
                        _CollectiveViewNotificationBlinkActivePrioNeutral = true;
                        SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                        break;
                    case NotificationStates.NoAttentionNeeded:
                        _CollectiveViewNotificationBlinkActivePrioNeutral = false;
                        SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption.SendValue(true);
                        break;
                }
                lastCollectiveNotificationStatePrioNeutral = CollectiveStatePrioNeutral;
            }


            // sammelmeldungen mit prioritäten
            bool SummaryHighPrioActive = false;
            bool SummaryMidPrioActive = false;
            bool SummaryLowPrioActive = false;
            bool SummaryInfoPrioActive = false;
            // A definition counts as active while it is in the active map, whether its message is
            // pending, confirmed or parked.
            foreach (string msgid in _FaultMessagesErrorActiveIDs.Keys)
            {
                if (_MessageDefinitions.Contains(msgid))
                {
                    FaultManagerMessageDefinition definition = _MessageDefinitions[msgid];
                    switch (definition.MessagePriority)
                    {
                        case MalfunctionMessagePriority.High:
                            SummaryHighPrioActive = true;
                            break;
                        case MalfunctionMessagePriority.Mid:
                            SummaryMidPrioActive = true;
                            break;
                        case MalfunctionMessagePriority.Low:
                            SummaryLowPrioActive = true;
                            break;
                        case MalfunctionMessagePriority.Info:
                            SummaryInfoPrioActive = true;
                            break;
                    }
                }
            }
            // Each summary output is sent only when its value changed since the last call.
            if (lastSummaryHighPrioActive != SummaryHighPrioActive)
            {
                SPOutCollectiveHighPriorityErrorsActiveNotificationOnOffOnly.SendValue(SummaryHighPrioActive);
            }
            if (lastSummaryMidPrioActive != SummaryMidPrioActive)
            {
                SPOutCollectiveMidPriorityErrorsActiveNotificationOnOffOnly.SendValue(SummaryMidPrioActive);
            }
            if (lastSummaryLowPrioActive != SummaryLowPrioActive)
            {
                SPOutCollectiveLowPriorityErrorsActiveNotificationOnOffOnly.SendValue(SummaryLowPrioActive);
            }
            if (lastSummaryInfoPrioActive != SummaryInfoPrioActive)
            {
                SPOutCollectiveInfoPriorityErrorsActiveNotificationOnOffOnly.SendValue(SummaryInfoPrioActive);
            }
            lastSummaryHighPrioActive = SummaryHighPrioActive;
            lastSummaryMidPrioActive = SummaryMidPrioActive;
            lastSummaryLowPrioActive = SummaryLowPrioActive;
            lastSummaryInfoPrioActive = SummaryInfoPrioActive;


            // sammelmeldung error count
            uint SummaryHighPrioActiveCount = 0;
            uint SummaryMidPrioActiveCount = 0;
            uint SummaryLowPrioActiveCount = 0;
            uint SummaryInfoPrioActiveCount = 0;
            // Counts definitions, not messages: the active map has one entry per definition, so
            // two active High definitions and one Info give counts 2, 0, 0 and 1.
            foreach (string msgid in _FaultMessagesErrorActiveIDs.Keys)
            {
                if (_MessageDefinitions.Contains(msgid))
                {
                    FaultManagerMessageDefinition definition = _MessageDefinitions[msgid];
                    switch (definition.MessagePriority)
                    {
                        case MalfunctionMessagePriority.High:
                            SummaryHighPrioActiveCount++;
                            break;
                        case MalfunctionMessagePriority.Mid:
                            SummaryMidPrioActiveCount++;
                            break;
                        case MalfunctionMessagePriority.Low:
                            SummaryLowPrioActiveCount++;
                            break;
                        case MalfunctionMessagePriority.Info:
                            SummaryInfoPrioActiveCount++;
                            break;
                    }
                }
            }
            if (lastSummaryHighPrioActiveCount != SummaryHighPrioActiveCount)
            {
                SPOutCollectiveHighPriorityErrorsActiveCount.SendValue(SummaryHighPrioActiveCount);
            }
            if (lastSummaryMidPrioActiveCount != SummaryMidPrioActiveCount)
            {
                SPOutCollectiveMidPriorityErrorsActiveCount.SendValue(SummaryMidPrioActiveCount);
            }
            if (lastSummaryLowPrioActiveCount != SummaryLowPrioActiveCount)
            {
                SPOutCollectiveLowPriorityErrorsActiveCount.SendValue(SummaryLowPrioActiveCount);
            }
            if (lastSummaryInfoPrioActiveCount != SummaryInfoPrioActiveCount)
            {
                SPOutCollectiveInfoPriorityErrorsActiveCount.SendValue(SummaryInfoPrioActiveCount);
            }
            lastSummaryHighPrioActiveCount = SummaryHighPrioActiveCount;
            lastSummaryMidPrioActiveCount = SummaryMidPrioActiveCount;
            lastSummaryLowPrioActiveCount = SummaryLowPrioActiveCount;
            lastSummaryInfoPrioActiveCount = SummaryInfoPrioActiveCount;
        }

        /// <summary>
        /// Set notification SP if active
        /// </summary>
        /// <param name="def"></param>
        /// <param name="value"></param>
        private void SetNotificationSP(FaultManagerMessageDefinition def, bool value)
        {
            // Rebuilds the view notification property name from the definition name; if no such
            // property exists nothing is sent.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(def.Name, "SpFolderViewNotifications"));
            if (sp != null)
            {
                sp.SendValue(value);
            }
        }

        private bool AnyConfirmationPending()
        {
            bool result = false;
            lock (lockConfirmationPending)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> fmmc in _FaultMessagesConfirmationPending)
                {
                    if (_MessageDefinitions.Contains(fmmc.Value.DefinitionId) && _MessageDefinitions[fmmc.Value.DefinitionId].MessagePriority != MalfunctionMessagePriority.Info)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        private bool ActiveAlertsConfirmationPending()
        {
            bool result = false;
            lock (lockConfirmationPending)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> fmmc in _FaultMessagesConfirmationPending)
                {
                    if (_MessageDefinitions.Contains(fmmc.Value.DefinitionId) && _MessageDefinitions[fmmc.Value.DefinitionId].MessagePriority != MalfunctionMessagePriority.Info && fmmc.Value.MessageState == MalfunctionMessageState.TriggerMessage)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        private bool AlertsActive(MalfunctionMessagePriority priority)
        {
            bool result = false;
            lock (lockErrorActive)
            {
                foreach (KeyValuePair<string, long> item in _FaultMessagesErrorActiveIDs)
                {
                    if (_MessageDefinitions.Contains(item.Key) && _MessageDefinitions[item.Key].MessagePriority == priority)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        private bool InfoConfirmationPending()
        {
            bool result = false;
            lock (lockConfirmationPending)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> fmmc in _FaultMessagesConfirmationPending)
                {
                    if (_MessageDefinitions.Contains(fmmc.Value.DefinitionId) && _MessageDefinitions[fmmc.Value.DefinitionId].MessagePriority == MalfunctionMessagePriority.Info)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends a user log entry to the history copy and to the message in whichever dictionary
        /// holds it. With HistoryEntry true it is also written to the database and the lists are
        /// not resent; otherwise the lists are persisted and sent.
        /// </summary>
        private void AddUserLogEntry(long id, FaultManagerMessageUserLog entry, bool HistoryEntry = false)
        {
            if (HistoryEntry)
            {
                _DB.AddUserLogEntry(id, entry);
            }

            // history
            if (_FaultMessagesHistory.ContainsKey(id))
            {
                _FaultMessagesHistory[id].UserLogEntries.Add(entry);
            }

            // conf pending
            if (_FaultMessagesConfirmationPending.ContainsKey(id))
            {
                lock (lockConfirmationPending)
                {
                    _FaultMessagesConfirmationPending[id].AddUserLogEntry(entry.User, entry.LogMessage, entry.TimeStamp);
                }
            }
            else if (_FaultMessagesConfirmedActiveOrParked.ContainsKey(id))
            {
                lock (lockConfirmedActiveOrParked)
                {
                    _FaultMessagesConfirmedActiveOrParked[id].AddUserLogEntry(entry.User, entry.LogMessage, entry.TimeStamp);
                }
            }

            // send updated lists to display
            if (!HistoryEntry)
            {
                MessageListsUpdated();
            }
        }

        /// <summary>
        /// Persists the runtime lists, ignoring any failure, then sends the lists to the display;
        /// the state changes above end here.
        /// </summary>
        private void MessageListsUpdated()
        {
            try
            {
                RuntimeValuesStore();
            }
            catch (Exception)
            {
            }

            SendListsToDisplay();
        }

        /// <summary>
        /// Sends the definitions and both message dictionaries to the display; history is left null
        /// and the database layer object is passed instead.
        /// </summary>
        private void SendListsToDisplay()
        {
            try
            {
                FaultManagerToDisplayData data = new FaultManagerToDisplayData();

                // set data sender
                data.Sender = FaultmanagerDataSender.FaultManager;

                data.MessageDefinitions = _MessageDefinitions;

                data.FaultMessagesConfirmedActive = _FaultMessagesConfirmedActiveOrParked;
                data.FaultMessagesConfirmationPending = _FaultMessagesConfirmationPending;
                data.FaultMessageHistory = null;

                data.FaultManagerDbAccess = _DB;
                SPInOutDisplay.SendValue(data);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        ///     Starts the blink timer of the view notifications.
        /// </summary>
        private void EnableCollectiveViewNotificationBlink()
        {
            // An existing timer is stopped first, so repeated calls leave one running timer; the
            // first tick comes after the on time.
            if (_CollectiveViewNotificationTimer != null)
            {
                DisableCollectiveViewNotificationBlink();
            }
            _CollectiveViewNotificationTimer = new System.Timers.Timer();
            _CollectiveViewNotificationTimer.Elapsed += CollectiveViewNotificationTimer_Elapsed;
            _CollectiveViewNotificationTimer.Interval = _CollectiveViewNotificationOnTime;
            _CollectiveViewNotificationTimer.Start();
            _CollectiveViewNotificationTimerRunning = true;
        }

        /// <summary>
        ///     Stops the blink timer of the view notifications.
        /// </summary>
        private void DisableCollectiveViewNotificationBlink()
        {
            // The running flag set to false makes any tick already on its way do nothing.
            if (_CollectiveViewNotificationTimer != null)
            {
                _CollectiveViewNotificationTimer.Elapsed -= CollectiveViewNotificationTimer_Elapsed;
                _CollectiveViewNotificationTimer.Stop();
                _CollectiveViewNotificationTimer.Dispose();
            }
            _CollectiveViewNotificationTimerRunning = false;
        }

        /// <summary>
        /// Each tick flips the shared phase and sets the next interval to that phase's length:
        /// after switching off it waits 500 ms, after switching on 1000 ms. The new phase is sent
        /// only to outputs whose blink flag is set, collective, per priority and per channel.
        /// </summary>
        private void CollectiveViewNotificationTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (_CollectiveViewNotificationTimerRunning)
                {
                    if (_CollectiveViewNotificationLightOn)
                    {
                        _CollectiveViewNotificationLightOn = false;
                        _CollectiveViewNotificationTimer.Interval = _CollectiveViewNotificationOffTime;
                    }
                    else
                    {
                        _CollectiveViewNotificationLightOn = true;
                        _CollectiveViewNotificationTimer.Interval = _CollectiveViewNotificationOnTime;
                    }
                    if (_CollectiveViewNotificationBlinkActive)
                    {
                        SPOutCollectiveViewNotification.SendValue(_CollectiveViewNotificationLightOn);
                    }
                    if (_CollectiveViewNotificationBlinkActivePrioHigh)
                    {
                        SPOutCollectiveHighPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                    }
                    if (_CollectiveViewNotificationBlinkActivePrioMid)
                    {
                        SPOutCollectiveMidPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                    }
                    if (_CollectiveViewNotificationBlinkActivePrioLow)
                    {
                        SPOutCollectiveLowPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                    }
                    if (_CollectiveViewNotificationBlinkActivePrioNeutral)
                    {
                        SPOutCollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption.SendValue(_CollectiveViewNotificationLightOn);
                    }
                    foreach (FaultManagerMessageDefinition fmmd in _MessageDefinitions.Values)
                    {
                        if (fmmd._NotificationBlinkActive)
                        {
                            SetNotificationSP(fmmd, _CollectiveViewNotificationLightOn);
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException )
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region mailing functionality
        /// <summary>
        /// Created by the first InitSmtpClient call and reused afterwards; while null, SendEmail's
        /// null-conditional call queues nothing.
        /// </summary>
        private ISmtpClient _SmtpClient = null;

        /// <summary>
        /// Builds SMTP settings from the account data and initializes the single client with the
        /// current encoding. Handlers are removed before being added, so repeated calls keep
        /// exactly one registration each.
        /// </summary>
        public void InitSmtpClient()
        {
            SmtpSettings settings = new SmtpSettings(EmailAccountSettings.SMTP_Server, EmailAccountSettings.SMTP_Port,
                EmailAccountSettings.SMTP_Auth, EmailAccountSettings.SMTP_SSL, EmailAccountSettings.SMTP_FetchMailBeforeSend,
                EmailAccountSettings.EMail_Address, EmailAccountSettings.YourName, EmailAccountSettings.SMTP_User,
                EmailAccountSettings.SMTP_Password, EmailAccountSettings.SMTP_SendDelay, false);

            if (_SmtpClient == null)
            {
                _SmtpClient = new SmtpClientImplementation_AegisImplizitMail();
            }
            _SmtpClient.Init(settings, 10, _Property_EmailEncoding);

            //register Callbacks
            _SmtpClient.OnSmtpError -= SmtpClient_OnSmtpError;
            _SmtpClient.OnSmtpError += SmtpClient_OnSmtpError;
            _SmtpClient.OnSmtpInfo -= _SmtpClient_OnSmtpInfo;
            _SmtpClient.OnSmtpInfo += _SmtpClient_OnSmtpInfo;
        }

        /// <summary>
        /// SMTP info and error texts are both forwarded unchanged to the mail debug output.
        /// </summary>
        private void _SmtpClient_OnSmtpInfo(MailerInfoEventArgs args)
        {
            SPOutMailDebug.SendValue(args.message);
        }

        private void SmtpClient_OnSmtpError(MailerInfoEventArgs args)
        {
            SPOutMailDebug.SendValue(args.message);
        }

        //will send:
        //                          -Push notifications to the local addresses
        //                          -E-Mail to the mail addresses
        private void SendNotification(FaultManagerMessage message, FaultmanagerProtocolType protocolType, DateTime timestamp)
        {
            // Nothing is sent when the definition is gone or has no mail settings. Push addresses
            // are gathered without duplicates from To, CC and BCC and sent as one packet; the full
            // subject then goes to SendEmail, which leaves push addresses out.
            if (!_MessageDefinitions.Contains(message.DefinitionId))
            {
                return;
            }
            FaultManagerMessageDefinition definition = _MessageDefinitions[message.DefinitionId];

            if (definition.EMailSettings == null)
            {
                return;
            }

            List<string> pushNotifications = new List<string>();
            foreach (string address in definition.EMailSettings.ToAddresses)
            {
                if (address.Contains(mailAdressSuffixPushNotification))
                {
                    if (!pushNotifications.Contains(address))
                    {
                        pushNotifications.Add(address);
                    }
                }
            }

            foreach (string address in definition.EMailSettings.CCAddresses)
            {
                if (address.Contains(mailAdressSuffixPushNotification))
                {
                    if (!pushNotifications.Contains(address))
                    {
                        pushNotifications.Add(address);
                    }
                }
            }

            foreach (string address in definition.EMailSettings.BCCAddresses)
            {
                if (address.Contains(mailAdressSuffixPushNotification))
                {
                    if (!pushNotifications.Contains(address))
                    {
                        pushNotifications.Add(address);
                    }
                }
            }

            string subjectDetails = "";
            string subjectDetailShort = "";
            // The subject names the state and whether that state is confirmed: a trigger checks
            // the trigger bit, an end checks the end bit. A message in neither state gets no state
            // text.
            if (message.MessageState == MalfunctionMessageState.TriggerMessage)
            {
                subjectDetails += PDRes.GetString("FaultManager.StateTriggered");
                subjectDetailShort += PDRes.GetString("FaultManager.StateTriggeredShort");
                if ((message.ConfirmationState & (MalfunctionMessageState.TriggerMessage)) == 0)
                {
                    subjectDetails += " (" + PDRes.GetString("FaultManager.Unconfirmed") + ")";
                    subjectDetailShort += " " + PDRes.GetString("FaultManager.Unconfirmed");
                }
                else
                {
                    subjectDetails += " (" + PDRes.GetString("FaultManager.Confirmed") + ")";
                    subjectDetailShort += " " + PDRes.GetString("FaultManager.Confirmed");
                }
            }
            else if (message.MessageState == MalfunctionMessageState.EndMessage)
            {
                subjectDetails += PDRes.GetString("FaultManager.StateEnded");
                subjectDetailShort += PDRes.GetString("FaultManager.StateEndedShort");
                if ((message.ConfirmationState & (MalfunctionMessageState.EndMessage)) == 0)
                {
                    subjectDetails += " (" + PDRes.GetString("FaultManager.Unconfirmed") + ")";
                    subjectDetailShort += " " + PDRes.GetString("FaultManager.Unconfirmed");
                }
                else
                {
                    subjectDetails += " (" + PDRes.GetString("FaultManager.Confirmed") + ")";
                    subjectDetailShort += " " + PDRes.GetString("FaultManager.Confirmed");
                }
            }
            // Example: a last value of 12.34567 appears as 12.346, rounded to three decimals.
            subjectDetails += string.Format(" ({0}={1})", PDRes.GetString("FaultManager.LastValue"), Math.Round(definition.LastValue, 3));
            subjectDetailShort += string.Format(" ({0}={1})", PDRes.GetString("FaultManager.LastValue"), Math.Round(definition.LastValue, 3));
            
            // Priority mapping: High to PRIO_HIGH, Low to PRIO_LOW, Info to PRIO_NONE; any other
            // priority, including Mid, keeps PRIO_MEDIUM.
            if (pushNotifications.Count > 0)
            {
                string message2 = definition.Name + " - " + subjectDetailShort;
                Sydefen.Component.Definitions.Communication.NotificationRequestNetPacket.Priorities prio = Sydefen.Component.Definitions.Communication.NotificationRequestNetPacket.Priorities.PRIO_MEDIUM;
                // Prio:
                //    High = 3
                //    Mid = Medium
                //    Low = 1
                //    None = 0
                if (definition.MessagePriority == MalfunctionMessagePriority.High)
                    prio = Sydefen.Component.Definitions.Communication.NotificationRequestNetPacket.Priorities.PRIO_HIGH;
                else if(definition.MessagePriority == MalfunctionMessagePriority.Low)
                    prio = Sydefen.Component.Definitions.Communication.NotificationRequestNetPacket.Priorities.PRIO_LOW;
                else if ( definition.MessagePriority == MalfunctionMessagePriority.Info)
                    prio = Sydefen.Component.Definitions.Communication.NotificationRequestNetPacket.Priorities.PRIO_NONE;

                SPOutExternalNotificationSender.SendValue(new NotificationRequestNetPacket()
                { AutoIdSender = AutoIncrementID, Adresses = pushNotifications, Message = message2, Title = definition.Name , Priority = prio });
            }


            //Send Email
            SendEmail(message, definition, protocolType, timestamp, subjectDetails);
        }

        /// <summary>
        /// Builds the mail from the definition's address lists without push addresses or
        /// duplicates. Only To addresses decide whether a mail is sent: with none, the debug output
        /// says so and CC or BCC alone are not used. The body lists trigger, trigger confirmation,
        /// end, end confirmation, the last value, the detail info with linked files and the user
        /// log.
        /// </summary>
        private void SendEmail(FaultManagerMessage message, FaultManagerMessageDefinition definition, FaultmanagerProtocolType protocolType, DateTime timestamp, string subjectDetails)
        {
            MailData mailData = new MailData();
            bool insertEmailAddress = false;
            foreach (string address in definition.EMailSettings.ToAddresses)
            {
                if ( !address.Contains( mailAdressSuffixPushNotification ) && !mailData.ToAddresses.Contains(address))
                {
                    mailData.ToAddresses.Add(address);
                    insertEmailAddress = true;
                }
            }
            foreach (string address in definition.EMailSettings.CCAddresses)
            {
                if (!address.Contains(mailAdressSuffixPushNotification) && !mailData.CCAddresses.Contains(address))
                {
                    mailData.CCAddresses.Add(address);
                }
            }
            foreach (string address in definition.EMailSettings.BCCAddresses)
            {
                if (!address.Contains(mailAdressSuffixPushNotification) && !mailData.BCCAddresses.Contains(address))
                {
                    mailData.BCCAddresses.Add(address);
                }
            }

            if (!insertEmailAddress)
            {
                SPOutMailDebug.SendValue("No To-Address defined. Do not send mail.");
                return;
            }

            mailData.Subject = timestamp.ToLongTimeString() + " - " + definition.Name + " - " + subjectDetails;
            mailData.Body = PDRes.GetString("FaultManager.AlertTriggerd") + message.TriggeredTimeStamp.ToString();
            mailData.Body += Environment.NewLine;
            mailData.Body += Environment.NewLine;
            mailData.Body += PDRes.GetString("FaultManager.TriggerConfirmed");
            // A confirmation is shown only when its bit is set and its timestamp differs from the
            // null date; otherwise "..." is written.
            if ((message.ConfirmationState & (MalfunctionMessageState.TriggerMessage)) != 0 && message.TriggerConfirmedTimeStamp != FaultManagerMisc.NULL_DATE_TIME)
            {
                mailData.Body = (mailData.Body + " " + message.TriggerConfirmedTimeStamp.ToString() + " " + PDRes.GetString("FaultManager.ByUser") + " <" + message.TriggerConfirmedUser + ">");
            }
            else
            {
                mailData.Body += "...";
            }
            mailData.Body += Environment.NewLine;
            mailData.Body += Environment.NewLine;

            mailData.Body += PDRes.GetString("FaultManager.AlarmEnded");
            if (message.MessageState == MalfunctionMessageState.EndMessage)
            {
                mailData.Body += message.FinishedTimeStamp.ToString();
            }
            else
            {
                mailData.Body += PDRes.GetString("FaultManager.AlarmNotEndedYet");
            }
            mailData.Body += Environment.NewLine;
            mailData.Body += Environment.NewLine;

            mailData.Body += PDRes.GetString("FaultManager.AlertEndConfirmed");
            if ((message.ConfirmationState & (MalfunctionMessageState.EndMessage)) != 0 && message.FinishConfirmedTimeStamp != FaultManagerMisc.NULL_DATE_TIME)
            {
                mailData.Body = (mailData.Body + " " + message.FinishConfirmedTimeStamp.ToString() + " " + PDRes.GetString("FaultManager.ByUser") + " <" + message.FinishConfirmedUser + ">");
            }
            else
            {
                mailData.Body += "...";
            }
            mailData.Body += Environment.NewLine;
            mailData.Body += Environment.NewLine;

            mailData.Body += string.Format("Current Value: {0}", definition.LastValue);
            mailData.Body += Environment.NewLine + PDRes.GetString("FaultManager.SpacerLine") + Environment.NewLine + Environment.NewLine;
            // Links in the detail info that point to existing files become attachments, each file
            // once.
            if (_MessageDefinitions.Contains(message.DefinitionId))
            {
                List<string> files = new List<string>();
                mailData.Body += CleanRtfAndGetFileList(_MessageDefinitions[message.DefinitionId].MalfunctionDetailedInfo, out files);
                foreach (string file in files)
                {
                    if (!mailData.FileAttachements.Contains(file))
                    {
                        mailData.FileAttachements.Add(file);
                    }
                }
            }
            mailData.Body += Environment.NewLine + Environment.NewLine + PDRes.GetString("FaultManager.SpacerLine") + Environment.NewLine + Environment.NewLine;
            mailData.Body = mailData.Body + PDRes.GetString("FaultManager.Log") + Environment.NewLine;
            // The log comes from the in-memory history; a message without a history record gets
            // only the log heading.
            if (_FaultMessagesHistory.ContainsKey(message.DBID))
            {
                if (_FaultMessagesHistory[message.DBID].UserLogEntries.Count == 0)
                {
                    mailData.Body += PDRes.GetString("FaultManager.LogNoEntries");
                }
                else
                {
                    foreach (var item in _FaultMessagesHistory[message.DBID].UserLogEntries)
                    {
                        List<string> files = new List<string>();
                        mailData.Body += item.TimeStamp.ToString() + " (" + item.User + "): " + CleanRtfAndGetFileList(item.LogMessage, out files) + Environment.NewLine + Environment.NewLine;
                        foreach (string file in files)
                        {
                            if (!mailData.FileAttachements.Contains(file))
                            {
                                mailData.FileAttachements.Add(file);
                            }
                        }
                    }
                }
            }

            try
            {
                // Queued only when a client exists; queuing errors are traced.
                _SmtpClient?.AddMessageToQueue(mailData, true);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts the HTML to plain text and examines each link pair, where index 1 is the target
        /// and index 0 the text searched for in the output. A file target that exists is returned
        /// in files; any other parsed link gets its absolute URI appended after its text. Links
        /// that do not parse stay as converted, and on an exception the text built so far is
        /// returned.
        /// </summary>
        private string CleanRtfAndGetFileList(string HtmlString, out List<string> files)
        {
            string rs = string.Empty;
            files = new List<string>();
            try
            {
                List<string[]> links = Sydefen.Utils.HtmlHelper.DocumentLinksEx(HtmlString);

                rs = Sydefen.Utils.HtmlHelper.ConvertHtml(HtmlString);

                // if this fails we cant do much about it
                if (links != null)
                {
                    foreach (string[] link in links)
                    {
                        Uri uri;

                        bool success = Uri.TryCreate(link[1], UriKind.RelativeOrAbsolute, out uri);
                        if (success)
                        {
                            // The path is URL-decoded, so an escaped space becomes a real space
                            // before the existence check.
                            string fileName = Sydefen.Utils.HtmlHelper.HtmlUrlDecode(uri.AbsolutePath);
                            if (uri.IsFile)
                            {
                                if (System.IO.File.Exists(fileName))
                                {
                                    files.Add(fileName);
                                }
                                else
                                {
                                    rs = rs.Replace(link[0], link[0] + "(" + PDRes.GetString("FaultManager.FollowLink") + uri.AbsoluteUri + ")");
                                }
                            }
                            else
                            {
                                rs = rs.Replace(link[0], link[0] + "(" + PDRes.GetString("FaultManager.FollowLink") + uri.AbsoluteUri + ")");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return rs;
        }
        #endregion
        #region reports
        private void PrintReport(FaultManagerMessage message, FaultmanagerProtocolType protocolType, DateTime timestamp)
        {
            if (!_MessageDefinitions.Contains(message.DefinitionId))
            {
                return;
            }
            FaultManagerMessageDefinition definition = _MessageDefinitions[message.DefinitionId];
            switch (protocolType)
            {
                case FaultmanagerProtocolType.Report1:
                    break;
                case FaultmanagerProtocolType.Report2:
                    break;
                case FaultmanagerProtocolType.Report3:
                    break;
                case FaultmanagerProtocolType.Report4:
                    break;
                case FaultmanagerProtocolType.EMail:
                    break;
            }
        }
        #endregion
        #endregion

        #region definitionlist handling
        /// <summary>
        /// Sets the new definition list, trims the channel shared properties and stores the definitions.
        /// </summary>
        /// <param name="newList"></param>
        public void MessageDefinitionsUpdate(FaultManagerMessageDefinitionList newList)
        {
            // Under the definition lock the trimmer is handed the three receive handlers, the new
            // and current lists and the communication facade; the definitions and surrogates are
            // then stored. The lists are resent after the lock is released.
            lock (lockDefinitionList)
            {
                FaultManagerChannelSharedPropertyCandidateListTrimmer.Trim(
                    new GetComponentIDDelegate(GetID),
                    SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueChannelReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ValueConfirmationReceived),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DisableMessage),
                    newList, _MessageDefinitions, ComponentCommunicationFacade.Singleton);
                MessageDefinitionsStore();

                SpSurrogateStore();
            }
            MessageListsUpdated();
        }

        /// <summary>
        /// Replaces the definitions only when a stored list exists; a missing value or any load
        /// error keeps the current list.
        /// </summary>
        private void MessageDefinitionsLoad()
        {
            try
            {
                FaultManagerMessageDefinitionList list =
                    (FaultManagerMessageDefinitionList)ConfigValuesLoad("MessageDefinitions");

                if (list != null)
                {
                    _MessageDefinitions = list;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Errors are swallowed, and ConfigValuesStore itself skips the write when no config store
        /// is connected.
        /// </summary>
        private void MessageDefinitionsStore()
        {
            try
            {
                // save stuff inside database
                ConfigValuesStore("MessageDefinitions", _MessageDefinitions);

            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region runtime values load & store
        /// <summary>
        /// Saves four runtime values, active map, parked IDs, pending and confirmed dictionaries,
        /// each copied into a serializable list under its own lock; RuntimeValuesLoad reads the
        /// same four names. Errors are swallowed.
        /// </summary>
        private void RuntimeValuesStore()
        {
            try
            {
                SerializableStringLongKeyValuePairList ba_errorActiveMessageIds = new SerializableStringLongKeyValuePairList();
                lock (lockErrorActive)
                {
                    foreach (KeyValuePair<string, long> item in _FaultMessagesErrorActiveIDs)
                    {
                        ba_errorActiveMessageIds.Add(new SerializableKeyValuePairs.SerializableStringLongKeyValuePair(item));
                    }
                }
                SetRTValue("ErrorActiveMessageIds", ba_errorActiveMessageIds);

                lock (lockParked)
                {
                    SetRTValue("ParkedMessageIds", _FaultMessagesCurrentParkedIDs);
                }

                SerializableLongMessageKeyValuePairList ba_ConfirmationPendingList = new SerializableLongMessageKeyValuePairList();
                lock (lockConfirmationPending)
                {
                    foreach (KeyValuePair<long, FaultManagerMessage> item in _FaultMessagesConfirmationPending)
                    {
                        ba_ConfirmationPendingList.Add(new SerializableKeyValuePairs.SerializableLongMessageKeyValuePair(item));
                    }
                }
                SetRTValue("ConfirmationPendingList", ba_ConfirmationPendingList);

                SerializableLongMessageKeyValuePairList ba_ActiveOrParkedList = new SerializableLongMessageKeyValuePairList();
                lock (lockConfirmedActiveOrParked)
                {
                    foreach (KeyValuePair<long, FaultManagerMessage> item in _FaultMessagesConfirmedActiveOrParked)
                    {
                        ba_ActiveOrParkedList.Add(new SerializableKeyValuePairs.SerializableLongMessageKeyValuePair(item));
                    }
                }
                SetRTValue("ActiveOrParkedList", ba_ActiveOrParkedList);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restores the four runtime values, each replacing its list only when a stored value
        /// exists. Every restored active entry puts its definition back into the fault state with
        /// its delay marked as passed, and each restored message is queued to the database layer
        /// under its definition's name.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            SerializableStringLongKeyValuePairList ErrorActiveMessageIds = new SerializableStringLongKeyValuePairList();
            ErrorActiveMessageIds = (SerializableStringLongKeyValuePairList)GetRTValue("ErrorActiveMessageIds");
            if (ErrorActiveMessageIds != null)
            {
                _FaultMessagesErrorActiveIDs.Clear();
                foreach (var item in ErrorActiveMessageIds)
                {
                    _FaultMessagesErrorActiveIDs.Add(item.Key, item.Value);

                    //set state variable (especially after application crash)
                    if (_MessageDefinitions.Contains(item.Key))
                    {
                        _MessageDefinitions[item.Key].LastValueState = MalfunctionMessageValueStates.Fault_state;
                        _MessageDefinitions[item.Key].AlreadyTriggeredAfterDelay = true;
                    }
                }
            }
            List<long> tmpFaultMessagesCurrentParkedIDs = (List<long>)GetRTValue("ParkedMessageIds");
            if (tmpFaultMessagesCurrentParkedIDs != null)
            {
                _FaultMessagesCurrentParkedIDs = tmpFaultMessagesCurrentParkedIDs;
            }

            SerializableLongMessageKeyValuePairList ConfirmationPendingList = new SerializableLongMessageKeyValuePairList();
            ConfirmationPendingList = (SerializableLongMessageKeyValuePairList)GetRTValue("ConfirmationPendingList");
            if (ConfirmationPendingList != null)
            {
                _FaultMessagesConfirmationPending.Clear();
                foreach (var item in ConfirmationPendingList)
                {
                    _FaultMessagesConfirmationPending.Add(item.Key, item.Value);
                    _DB.AddEntryToQueue(item.Key, item.Value, GetNameFromId(item.Value.DefinitionId));
                }
            }

            SerializableLongMessageKeyValuePairList ActiveOrParkedList = new SerializableLongMessageKeyValuePairList();
            ActiveOrParkedList = (SerializableLongMessageKeyValuePairList)GetRTValue("ActiveOrParkedList");
            if (ActiveOrParkedList != null)
            {
                _FaultMessagesConfirmedActiveOrParked.Clear();
                foreach (var item in ActiveOrParkedList)
                {
                    _FaultMessagesConfirmedActiveOrParked.Add(item.Key, item.Value);
                    _DB.AddEntryToQueue(item.Key, item.Value, GetNameFromId(item.Value.DefinitionId));
                }
            }
        }

        /// <summary>
        /// Scans all definitions; the last one whose ID equals the given value wins, and no match
        /// gives an empty string.
        /// </summary>
        private string GetNameFromId(string DefinitionId)
        {
            string res = string.Empty;
            foreach (var item in _MessageDefinitions.Values)
            {
                if (item.ID.Equals(DefinitionId))
                {
                    res = item.Name;
                }
            }
            return res;
        }

        /// <summary>
        /// Check for unsymmetric entries in the message lists
        /// </summary>
        private bool PerformPlausiCheckOnMessageLists()
        {
            // Repairs the restored lists in order: drops active entries without a message, resets
            // definitions without an active entry to OK, drops parked IDs without a message,
            // re-checks active entries against triggered messages, re-adds parked messages missing
            // from the parked list and drops messages without a definition. Returns false if any
            // repair was needed or an exception occurred.
            bool allClear = true;

            try
            {
                List<string> toRemove = new List<string>();
                foreach (var val in _FaultMessagesErrorActiveIDs)
                {
                    if (!_FaultMessagesConfirmationPending.ContainsKey(val.Value) && !_FaultMessagesConfirmedActiveOrParked.ContainsKey(val.Value))
                    {
                        toRemove.Add(val.Key);
                        allClear = false;
                    }
                }
                foreach (string val in toRemove)
                {
                    _FaultMessagesErrorActiveIDs.Remove(val);
                }
                foreach (FaultManagerMessageDefinition def in _MessageDefinitions.Values)
                {
                    if (!_FaultMessagesErrorActiveIDs.ContainsKey(def.GetIdentifier()))
                    {
                        // Any definition not in the active map is set to OK, undoing the fault
                        // state RuntimeValuesLoad set for entries removed above.
                        def.LastValueState = MalfunctionMessageValueStates.OK_state;
                    }
                }
                List<long> toRemoveLong = new List<long>();
                foreach (long val in _FaultMessagesCurrentParkedIDs)
                {
                    if (!_FaultMessagesConfirmationPending.ContainsKey(val) && !_FaultMessagesConfirmedActiveOrParked.ContainsKey(val))
                    {
                        toRemoveLong.Add(val);
                        allClear = false;
                    }
                }
                foreach (long val in toRemoveLong)
                {
                    _FaultMessagesCurrentParkedIDs.Remove(val);
                }


                // Triggered messages add missing active entries; a second triggered message for a
                // definition that points to another ID is removed.
                if (!CheckActiveMessageList(_FaultMessagesConfirmationPending))
                {
                    allClear = false;
                };
                if (!CheckActiveMessageList(_FaultMessagesConfirmedActiveOrParked))
                {
                    allClear = false;
                }

                foreach (FaultManagerMessage activePMsg in _FaultMessagesConfirmedActiveOrParked.Values)
                {
                    if (activePMsg.IsParked() && !_FaultMessagesCurrentParkedIDs.Contains(activePMsg.DBID))
                    {
                        _FaultMessagesCurrentParkedIDs.Add(activePMsg.DBID);
                        allClear = false;
                    }
                }

                if (!CheckMessageDefinitionsExists(_FaultMessagesConfirmationPending))
                {
                    allClear = false;
                }
                if (!CheckMessageDefinitionsExists(_FaultMessagesConfirmedActiveOrParked))
                {
                    allClear = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManager - Error during plausibility check (" + ex.Message + ")");
                allClear = false;
            }

            return allClear;
        }

        /// <summary>
        /// Check if message and error list contain same entries
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool CheckActiveMessageList(Dictionary<long, FaultManagerMessage> list)
        {
            // Only messages still in the trigger state are checked. Example: triggered messages 5
            // and 7 for one definition whose active entry is 7: 7 matches, 5 is removed by its
            // DBID and the result is false. A missing active entry is added from the first
            // triggered message seen and is not counted as a problem.
            List<long> toRemove = new List<long>();
            bool allOk = true;
            foreach (FaultManagerMessage pMsg in list.Values)
            {
                if (pMsg.MessageState == MalfunctionMessageState.TriggerMessage)
                {
                    if (!_FaultMessagesErrorActiveIDs.ContainsKey(pMsg.DefinitionId))
                    {
                        _FaultMessagesErrorActiveIDs.Add(pMsg.DefinitionId, pMsg.DBID);
                    }
                    else if (pMsg.DBID != _FaultMessagesErrorActiveIDs[pMsg.DefinitionId])
                    {
                        toRemove.Add(pMsg.DBID);
                        allOk = false;
                    }
                }
            }
            foreach (long val in toRemove)
            {
                list.Remove(val);
            }
            return allOk;
        }

        /// <summary>
        /// Check if all messages also have a corresponding definition
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool CheckMessageDefinitionsExists(Dictionary<long, FaultManagerMessage> list)
        {
            // Removes every message whose definition ID is no longer in the definitions, using its
            // DBID as key, and returns false if any was found.
            List<long> toRemove = new List<long>();
            bool allOk = true;
            foreach (FaultManagerMessage pMsg in list.Values)
            {
                if (!_MessageDefinitions.Contains(pMsg.DefinitionId))
                {
                    toRemove.Add(pMsg.DBID);
                    allOk = false;
                }
            }
            foreach (long val in toRemove)
            {
                list.Remove(val);
            }
            return allOk;
        }
        #endregion

        #region ConfigDBmanager access implementation
        /// <summary>
        /// Runtime config store for definitions, surrogates, runtime lists and SMTP credentials;
        /// null until connected.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Values are keyed by this instance's AutoIncrementID and the given name.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);

        }

        /// <summary>
        /// Skipped silently when no store is connected.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Only MessageDefinitions is reported as a config property name.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList strList = new StringList();
            strList.Add("MessageDefinitions");

            return strList;
        }

        /// <summary>
        /// This function gets called on present time during "Load"
        /// to set last SMTP login name and password from database
        /// </summary>
        private void SMTPConfigDbLoad()
        {
            // Stored credentials, if any, replace user and password in the account settings before
            // the client is rebuilt; without them the client is still initialized from the current
            // settings.
            try
            {
                EmailSMTPCredentials dbCreds = _RTConfigValues.GetValue(AutoIncrementID, "EmailSMTPCredentials") as EmailSMTPCredentials;

                if (dbCreds != null)
                {
                    //Account settings
                    EmailAccountSettings.SMTP_Password = dbCreds.Pwd;
                    EmailAccountSettings.SMTP_User = dbCreds.UserName;

                    if (_SmtpClient != null)
                    {
                        _SmtpClient.Dispose();
                    }
                }
                InitSmtpClient();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void SMTPConfigDbStore()
        {
            // Stores only user name and password, under "EmailSMTPCredentials", which
            // SMTPConfigDbLoad reads back on the next load.
            try
            {
                _RTConfigValues.SetValue(AutoIncrementID, "EmailSMTPCredentials", new EmailSMTPCredentials
                {
                    UserName = EmailAccountSettings.SMTP_User,
                    Pwd = EmailAccountSettings.SMTP_Password
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion
    }

}
