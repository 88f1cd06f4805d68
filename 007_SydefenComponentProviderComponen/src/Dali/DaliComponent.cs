/*
 * Holds the settings and wiring of a DALI component. Each public property reads and writes a value
 * that the base component keeps under a string key. InitStaticProperties registers those keys with
 * their types and defaults, then creates the shared properties through which commands arrive and
 * states are published. Input points are bound to SPHandler_ and receive-handler methods, while
 * output points are kept in fields for later writes. The data store methods name each instance's
 * store from AutoIncrementID and pass the accessor on to _db, and the private fields hold timers,
 * timeouts, delays, error flags and debug switches as running state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Timers;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Configuration;
using Sydefen.DataPackets.Communication.DataStore;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.AsyncSupport;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.Serializing;
using Sydefen.Resources;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.AccFactory;
using Sydefen.Utils.Database.Dali;
using Sydefen.Utils.EMailTools;
using Sydefen.Utils.Serializing;

using DaliLed = Sydefen.Definitions.Dali.DaliChannel.LedState;
using EmergencyOperatingMode = Sydefen.Definitions.Dali.DaliChannel.EmOpModeState;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.Dali
{
    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region Properties

        /// <summary>
        /// All properties in this region share one pattern: the getter unboxes base.GetValue(key)
        /// to the declared type and the setter stores through base.SetValue(key). The unboxing cast
        /// only succeeds if the stored object has exactly that type, which is why
        /// InitStaticProperties registers every default with a matching type, such as the new
        /// EmailAccountData used here.
        /// </summary>
        public EmailAccountData _PropertyEmailAccountSettings
        {
            get { return (EmailAccountData)base.GetValue("EMailSettings"); }
            set { base.SetValue("EMailSettings", value); }
        }

        /// <summary>
        /// The value is in minutes, so the registered default of 120 means two hours.
        /// </summary>
        public int _PropertyFirstDurationTestMinTime
        {
            get { return (int)base.GetValue("FirstDurationTestMinTime"); }
            set { base.SetValue("FirstDurationTestMinTime", value); }
        }

        /// <summary>
        /// Registered with an empty string default, so the cast to string succeeds before any
        /// address has been set.
        /// </summary>
        public string _PropertyEmailSendTo
        {
            get { return (string)base.GetValue("EMailSendTo"); }
            set { base.SetValue("EMailSendTo", value); }
        }

        /// <summary>
        /// CC and BCC follow the same pattern as the To list, each under its own key with an empty
        /// string default.
        /// </summary>
        public string _PropertyEmailSendCc
        {
            get { return (string)base.GetValue("EMailSendCC"); }
            set { base.SetValue("EMailSendCC", value); }
        }

        public string _PropertyEmailSendBcc
        {
            get { return (string)base.GetValue("EMailSendBCC"); }
            set { base.SetValue("EMailSendBCC", value); }
        }

        /// <summary>
        /// Defaults to false in InitStaticProperties.
        /// </summary>
        public bool _PropertyEmailSendOnEachResult
        {
            get { return (bool)base.GetValue("EMailSendOnEachResult"); }
            set { base.SetValue("EMailSendOnEachResult", value); }
        }

        /// <summary>
        /// Registered with the IS_CHANNELLIST flag and an empty DaliChannelList default, so the
        /// getter returns a list object unless a null is stored through the setter.
        /// </summary>
        public DaliChannelList _PropertyChannels
        {
            get { return (DaliChannelList)base.GetValue("DaliChannels"); }
            set { base.SetValue("DaliChannels", value); }
        }
        /// <summary>
        /// Unboxing needs an exact type match, so the default is registered as (ushort)(60); a
        /// plain int 60 would make this cast throw InvalidCastException. As a ushort the delay can
        /// be at most 65535, which in seconds is about 18.2 hours.
        /// </summary>
        public ushort _PropertyInterGroupDelay
        {
            get { return (ushort)base.GetValue("InterGroupDelay"); }
            set { base.SetValue("InterGroupDelay", value); }
        }

        /// <summary>
        /// Registered as (ushort)(10), following the same exact-type rule as InterGroupDelay.
        /// </summary>
        public ushort _PropertyIntraGroupDelay
        {
            get { return (ushort)base.GetValue("IntraGroupDelay"); }
            set { base.SetValue("IntraGroupDelay", value); }
        }

        /// <summary>
        /// This and the two startup switches below all default to true.
        /// </summary>
        public bool _PropertyStopTestsOnStartup
        {
            get { return (bool)base.GetValue("StopAllTestsOnStart"); }
            set { base.SetValue("StopAllTestsOnStart", value); }
        }

        public bool _PropertyRequestTestResultsOnStartup
        {
            get { return (bool)base.GetValue("RequestTestResultsOnStartup"); }
            set { base.SetValue("RequestTestResultsOnStartup", value); }
        }
        public bool _PropertyRequestStatesOnStartup
        {
            get { return (bool)base.GetValue("RequestStatesOnStartup"); }
            set { base.SetValue("RequestStatesOnStartup", value); }
        }

        /// <summary>
        /// Backed by the key StateRequestDelay, not a key matching the property name, so search by
        /// that key when tracing where it is set.
        /// </summary>
        public int _PropertyBatchRequestDelay
        {
            get { return (int)base.GetValue("StateRequestDelay"); }
            set { base.SetValue("StateRequestDelay", value); }
        }

        public int _PropertyStateRequestInterval
        {
            get { return (int)base.GetValue("StateRequestInterval"); }
            set { base.SetValue("StateRequestInterval", value); }
        }

        /// <summary>
        /// Defaults to false under StateRequestStopWhenTestStarted.
        /// </summary>
        public bool _PropertyStopStateRequestsIfTestStarted
        {
            get { return (bool)base.GetValue("StateRequestStopWhenTestStarted"); }
            set { base.SetValue("StateRequestStopWhenTestStarted", value); }
        }

        /// <summary>
        /// Defaults to MailEncoding.UTF8.
        /// </summary>
        public MailEncoding _Property_EmailEncoding
        {
            get { return (MailEncoding)base.GetValue("MailEncoding"); }
            set { base.SetValue("MailEncoding", value); }
        }

        /// <summary>
        /// Defaults to Seperators.Semicolon.
        /// </summary>
        public Seperators _Property_CsvSeperator
        {
            get { return (Seperators)base.GetValue("CsvSeperator"); }
            set { base.SetValue("CsvSeperator", value); }
        }

        #endregion Properties

        #region Debug

        /// <summary>
        /// Unassigned bool fields start as false, so every debug switch here is off until code sets
        /// it, and the two simulator timers stay null until they are created.
        /// </summary>
        private bool DebugEnablePenetrationTest;

        private bool DebugSimulateTestResponses;
        private Timer DebugTestResponseSimulatorTimer;

        private bool DebugDischargeStateMessages;
        private Timer DebugStateMessageSimulatorTimer;

        private bool DebugDischargeTimeout;

        #endregion Debug

        #region VarilabesContent

        private bool _RequestStatusIndependenOfRunningState;

        private bool _stopRequested;
        #region Timeouts

        /// <summary>
        /// All values are in milliseconds, the unit System.Timers.Timer uses for Interval. 60000 ms
        /// is one minute and 14400000 ms is four hours; even the 48-hour value stays far below
        /// int's limit of 2147483647.
        /// </summary>
        private const int TimeoutBatStateRequest = 60000;
        private const int TimeoutFunctionalTest = 600000;
        private const int TimeoutDurationTestDebugMode = 14400000;
        private const int TimeoutDurationTest = 172800000;

        #endregion Timeouts

        #region Timers

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread unless a
        /// SynchronizingObject is set, so callbacks of these timers can run at the same time as
        /// shared property handlers.
        /// </summary>
        private Timer _cyclicLocalHistoryCleanupTimer;
        private Timer _testTimeoutTimer; // Can be 14400000 ms (long test in debugging mode), 172800000 ms (48h for long duration test) or 600000ms(10 min for functional test)

        private Timer _partialDurationTestStopTimer;  // For stopping partial duration test after the given duration

        private const bool DebugPartialDurationSeconds = false; // This is a little bit dirty, shall only be used for debugging partial duration test in a reasonable time

        /// <summary>
        /// Runtime copies of the delays, kept as ushort like the InterGroupDelay and
        /// IntraGroupDelay settings and the SPInterGroupDelay and SPIntraGroupDelay points.
        /// </summary>
        private ushort _interGroupDelay; // In seconds, this delay is added between two requests to the driver (the longer one is taken)
        private ushort _intraGroupDelay; // In seconds, this delay is added after each response and before the next request within a batch process, cyclic requests are not delayed

        /// <summary>
        /// Four collective error flags, one per error kind; each kind also has a bool output shared
        /// property registered in InitStaticProperties.
        /// </summary>
        private bool _errorSummaryEmergencyLight;
        private bool _errorSummaryEmergencyLightConverter;
        private bool _errorSummaryEmergencySign;
        private bool _errorSummaryDaliLight;

        private bool _colectiveNotivicationsActive;
        private bool _notificationAcknowledged;

        private Timer _batchProcessingNextTestTimer;

        private Timer _customListProcessingNextTestTimer;
        private Timer _operatingTimeIncrementTimer;
        private Timer _cyclicStatusRequestTimer;

        #endregion Timers

        private ISmtpClient _smtpClient;

        #region SharedProperties

        #region Output

        /// <summary>
        /// These fields are assigned only in InitStaticProperties, so they are null before it runs,
        /// and any write through them at that point would throw NullReferenceException.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutCurrentFunctionalTest;
        private SharedProperty _spOutCurrentDurationTest;
        private SharedProperty _spOutCurrentPartialDurationTest;
        private SharedProperty _spOutCurrentBatCheck;

        private SharedProperty _spOutViewNotification;
        private SharedProperty _spOutAccousticNotification;
        /// <summary>
        /// Although it sits in the Output region, this field holds an input point: it is registered
        /// with an accepted type array and the handler SPHandler_CollectiveAcknowledgement.
        /// </summary>
        private SharedProperty _spInCollectiveAcknowledgement;
        private SharedProperty _spOutErrorEmergencyLight;
        private SharedProperty _spOutErrorEmergencyLightConverter;
        private SharedProperty _spOutErrorEmergencySign;
        private SharedProperty _spOutErrorDaliLight;

        /// <summary>
        /// The start-all inputs accept a bool, while the ForGroup variants accept a byte, the same
        /// type as _currentBatchProcessingGroup.
        /// </summary>
        private SharedProperty _spInStartAllBatStates;
        private SharedProperty _spInStartAllDurationTests;
        private SharedProperty _spInStartAllPartialDurationTests;
        private SharedProperty _spInStartAllFunctionalTests;
        private SharedProperty _spInStartBatStatesForGroup;
        private SharedProperty _spInStartDurationTestsForGroup;
        private SharedProperty _spInStartPartialDurationTestsForGroup;
        private SharedProperty _spInStartFunctionalTestsForGroup;

        /// <summary>
        /// Both delay points are readable and writable, typed ushort in each direction.
        /// </summary>
        private SharedProperty _spInStopAllTests;
        private SharedProperty _spInOutInterGroupDelay;
        private SharedProperty _spInOutIntraGroupDelay;

        private SharedProperty _spOutHistory;

        private SharedProperty _spInPrintHistory;

        private SharedProperty _spOutTestFinishedResultLog;

        /// <summary>
        /// One bool output per batch kind: functional, duration, partial duration and battery
        /// check.
        /// </summary>
        private SharedProperty _spOutFunctionalTestBatchActive;
        private SharedProperty _spOutDurationTestBatchActive;
        private SharedProperty _spOutPartialDurationTestBatchActive;
        private SharedProperty _spOutBatCheckBatchActive;

        #endregion Output

        #region Input,Output

        /// <summary>
        /// Registered as SPDaliDisplay; it publishes DaliToManagerData and accepts either
        /// DaliToManagerData or DaliCommandPacket, and both input types are delivered to
        /// SPDaliManagerReceiveHandler.
        /// </summary>
        private SharedProperty _spInOutDaliManager;

        /// <summary>
        /// Each address point is a string in both directions, and each has its own
        /// SPHandler_Send…Adresses method.
        /// </summary>
        private SharedProperty _spInOutSendToAddresses;
        private SharedProperty _spInOutSendCcAddresses;
        private SharedProperty _spInOutSendBccAddresses;

        #endregion Input,Output

        #endregion SharedProperties

        /// <summary>
        /// volatile makes every read see the latest write from another thread, which matters with
        /// pool-thread timer callbacks, but it does not make a read followed by a write atomic.
        /// </summary>
        private volatile bool _PenetrationOn;

        /// <summary>
        /// A byte, so group numbers range from 0 to 255, matching the byte payload of the ForGroup
        /// start inputs.
        /// </summary>
        private byte _currentBatchProcessingGroup;

        /// <summary>
        /// Volatile for the same cross-thread visibility reason as _PenetrationOn.
        /// </summary>
        private volatile bool cyclicRequestsRunning;

        // DelayedSendDataToManagerTimer Variables
        private System.Timers.Timer delayedSendDataToManagerTimer;
        /// <summary>
        /// Starts null and has the same DaliToManagerData type that SPDaliDisplay publishes.
        /// </summary>
        private DaliToManagerData DelayedDataToManagerData = null;

        #endregion VarilabesContent

        #region ConfigValuesContent

        /// <summary>
        /// Starts null, so it must be assigned before any member of it is used.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;

        #endregion ConfigValuesContent

        #region Membership

        /// <summary>
        /// The store name is the prefix plus AutoIncrementID: for example, ID 7 gives "DaliDB7".
        /// Two instances get different names as long as their IDs differ.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "DaliDB" + this.AutoIncrementID.ToString();
        }

        /// <summary>
        /// Passes the same AutoIncrementID as a string, without the DaliDB prefix, together with
        /// the accessor to _db.Initialize.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _db.Initialize(AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            _db.Uninitialize();
        }

        #endregion Membership

        #region SydefenComponentBase

        /// <summary>
        /// Calls the base version first, then registers each configuration key with its type, flag
        /// and default, and finally creates the shared properties. Output points use the overload
        /// that takes a single value type. Input points pass an array of accepted types plus a
        /// handler, and two-way points pass the value type, the accepted types and a handler. Each
        /// property getter above depends on its key being registered here with the exact type its
        /// cast expects.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            base.AddProperty("DaliChannels", typeof(Sydefen.Definitions.Dali.DaliChannelList), SydefenComponent.PdPropertyFlags.IS_CHANNELLIST, new Sydefen.Definitions.Dali.DaliChannelList());
            base.AddProperty("EMailSettings", typeof(Sydefen.Definitions.Mailer.EmailAccountData), SydefenComponent.PdPropertyFlags.NULL, new Sydefen.Definitions.Mailer.EmailAccountData());

            // in minutes, this value is used as minimum for the first functional duration test
            base.AddProperty("FirstDurationTestMinTime", typeof(int), SydefenComponent.PdPropertyFlags.NULL, 120);

            base.AddProperty("EMailSendTo", typeof(string), SydefenComponent.PdPropertyFlags.NULL, "");
            base.AddProperty("EMailSendCC", typeof(string), SydefenComponent.PdPropertyFlags.NULL, "");
            base.AddProperty("EMailSendBCC", typeof(string), SydefenComponent.PdPropertyFlags.NULL, "");
            base.AddProperty("EMailSendOnEachResult", typeof(bool), SydefenComponent.PdPropertyFlags.NULL, false);

            base.AddProperty("InterGroupDelay", typeof(ushort), SydefenComponent.PdPropertyFlags.NULL, (ushort)(60));
            base.AddProperty("IntraGroupDelay", typeof(ushort), SydefenComponent.PdPropertyFlags.NULL, (ushort)(10));

            base.AddProperty("StopAllTestsOnStart", typeof(bool), SydefenComponent.PdPropertyFlags.NULL, true);
            base.AddProperty("RequestTestResultsOnStartup", typeof(bool), SydefenComponent.PdPropertyFlags.NULL, true);
            base.AddProperty("RequestStatesOnStartup", typeof(bool), SydefenComponent.PdPropertyFlags.NULL, true);

            // StateRequestInterval defaults to 1 and StateRequestDelay, which
            // _PropertyBatchRequestDelay reads, defaults to 100.
            base.AddProperty("StateRequestInterval", typeof(int), SydefenComponent.PdPropertyFlags.NULL, 1);
            base.AddProperty("StateRequestDelay", typeof(int), SydefenComponent.PdPropertyFlags.NULL, 100);

            base.AddProperty("StateRequestStopWhenTestStarted", typeof(bool), SydefenComponent.PdPropertyFlags.NULL, false);

            base.AddProperty("MailEncoding", typeof(Sydefen.Definitions.Mailer.MailEncoding), SydefenComponent.PdPropertyFlags.NULL, Sydefen.Definitions.Mailer.MailEncoding.UTF8);
            base.AddProperty("CsvSeperator", typeof(Seperators), SydefenComponent.PdPropertyFlags.NULL, Seperators.Semicolon);

            // String outputs for debug text and for the current functional, duration, partial
            // duration and battery check test; only the value type is passed, with no handler.
            _spOutDebug = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPDebug",
                typeof(string),
                null,
                true
                );

            _spOutCurrentFunctionalTest = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCurrentFunctionalTest",
                typeof(string),
                null,
                true
                );

            _spOutCurrentDurationTest = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCurrentDurationTest",
                typeof(string),
                null,
                true
                );

            _spOutCurrentPartialDurationTest = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCurrentPartialDurationTest",
                typeof(string),
                null,
                true
                );

            _spOutCurrentBatCheck = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCurrentBatCheck",
                typeof(string),
                null,
                true
                );

            _spOutAccousticNotification = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveAccousticNotification",
                typeof(bool),
                null,
                true
                );

            // Unlike the outputs around it, this point is registered with a handler, so a bool
            // written to SPCollectiveAcknowledgement is delivered to
            // SPHandler_CollectiveAcknowledgement.
            _spInCollectiveAcknowledgement = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveAcknowledgement",
                new Type[] { typeof(bool) },
                SPHandler_CollectiveAcknowledgement,
                null,
                true,
                false
                );

            _spOutErrorEmergencyLight = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveErrorEmergencyLight",
                typeof(bool),
                null,
                true
                );

            _spOutErrorEmergencyLightConverter = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveErrorEmergencyLightConverter",
                typeof(bool),
                null,
                true
                );

            _spOutErrorEmergencySign = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveErrorEmergencySign",
                typeof(bool),
                null,
                true
                );

            // Unlike its neighbours, this name has no SP prefix; keep the string exactly as
            // written, because it is the name the point is registered under.
            _spOutErrorDaliLight = base.SharedProperties.AddSharedProperty(
                GetID,
                "CollectiveErrorDaliLight",
                typeof(bool),
                null,
                true
                );

            _spOutViewNotification = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPCollectiveViewNotification",
                typeof(bool),
                null,
                true
                );
            _spInStartAllBatStates = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartAllBatStateTests",
                new Type[] { typeof(bool) },
                SPHandler_StartBatStateAll,
                null,
                true,
                false
                );

            _spInStartAllDurationTests = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartAllDurationTests",
                new Type[] { typeof(bool) },
                SPHandler_StartDurationTestsAll,
                null,
                true,
                false
                );

            _spInStartAllFunctionalTests = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartAllFunctionalTests",
                new Type[] { typeof(bool) },
                SPHandler_StartFunctionalTestsAll,
                null,
                true,
                false
                );

            _spInStartAllPartialDurationTests = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartAllPartialDurationTests",
                new Type[] { typeof(bool) },
                SPHandler_StartPartialDurationTestsAll,
                null,
                true,
                false
                );

            // The group inputs take a byte group number instead of the bool used by the start-all
            // inputs.
            _spInStartBatStatesForGroup = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartBatStateTestsForGroup",
                new Type[] { typeof(byte) },
                SPHandler_StartBatStateGroup,
                null,
                true,
                false
                );

            _spInStartDurationTestsForGroup = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartDurationTestsForGroup",
                new Type[] { typeof(byte) },
                SPHandler_StartDurationTestsGroup,
                null,
                true,
                false
                );

            _spInStartFunctionalTestsForGroup = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartFunctionalTestsForGroup",
                new Type[] { typeof(byte) },
                SPHandler_StartFunctionalTestsGroup,
                null,
                true,
                false
                );

            _spInStartPartialDurationTestsForGroup = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStartPartialDurationTestsForGroup",
                new Type[] { typeof(byte) },
                SPHandler_StartPartialDurationTestsGroup,
                null,
                true,
                false
                );

            // A bool written to SPStopAllTests goes to SPHandler_StopAllTests.
            _spInStopAllTests = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPStopAllTests",
                new Type[] { typeof(bool) },
                SPHandler_StopAllTests,
                null,
                true,
                false
                );

            // Declares ushort for both output and input, matching _interGroupDelay and
            // _intraGroupDelay.
            _spInOutInterGroupDelay = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPInterGroupDelay",
                typeof(ushort),
                new Type[] { typeof(ushort)},
                SPHandler_InterGroupDelay,
                null,
                true,
                false
                );

            _spInOutIntraGroupDelay = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPIntraGroupDelay",
                typeof(ushort),
                new Type[] { typeof(ushort) },
                SPHandler_IntraGroupDelay,
                null,
                true,
                false
                );

            _spOutTestFinishedResultLog = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPTestFinishedLog",
                typeof(string),
                null,
                true
                );

            _spOutFunctionalTestBatchActive = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPFunctionalBatchRunning",
                typeof(bool),
                null,
                true
                );

            _spOutDurationTestBatchActive = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPDurationBatchRunning",
                typeof(bool),
                null,
                true
                );

            _spOutPartialDurationTestBatchActive = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPPartialDurationBatchRunning",
                typeof(bool),
                null,
                true
                );

            _spOutBatCheckBatchActive = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPBatCheckBatchRunning",
                typeof(bool),
                null,
                true
                );

            // Two payload types arrive through this one point, and both reach the same receive
            // handler.
            _spInOutDaliManager = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPDaliDisplay",
                typeof(Sydefen.Definitions.Dali.DaliToManagerData),
                new Type[] { typeof(Sydefen.Definitions.Dali.DaliToManagerData), typeof(DaliCommandPacket) },
                SPDaliManagerReceiveHandler,
                null,
                true,
                false
                );

            _spInOutSendToAddresses = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPSendToAddresses",
                typeof(string),
                new Type[] { typeof(string) },
                SPHandler_SendToAdresses,
                null,
                true,
                false
                );

            _spInOutSendCcAddresses = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPSendCCAddresses",
                typeof(string),
                new Type[] { typeof(string) },
                SPHandler_SendCCAdresses,
                null,
                true,
                false
                );

            _spInOutSendBccAddresses = base.SharedProperties.AddSharedProperty(
                GetID,
                "SPSendBCCAddresses",
                typeof(string),
                new Type[] { typeof(string) },
                SPHandler_SendBCCAdresses,
                null,
                true,
                false
                );

            // The returned SharedProperty is not kept in a field, so this input is reached only
            // through its handler SPHandler_ExportAllData.
            base.SharedProperties.AddSharedProperty(
                GetID,
                "ExportAllData",
                new Type[] { typeof(bool) },
                SPHandler_ExportAllData,
                null,
                true,
                false
                );

        }

        /// <summary>
        /// Returns true for every instance, whatever its state.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        #endregion SydefenComponentBase

        #region WeavingSupported

        /// <summary>
        /// Hands building to DaliConnectionComponentInfoCreator.Create and passes the Lazy list
        /// without evaluating it, so the list is built only if its Value is read.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return DaliConnectionComponentInfoCreator.Create(this, lst);
        }

        #endregion WeavingSupported

        /// <summary>
        /// Keeps everything up to and including the last '#' of spName and appends the localized
        /// text for resKey. For example, in "A#B#old" the last '#' is at index 3, so the result is
        /// "A#B#" plus the resource string. If spName has no '#', LastIndexOf returns -1 and
        /// Substring(0, -1) throws ArgumentOutOfRangeException. That error, a null spName or a
        /// failing resource lookup is logged, and the original name is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string translatedName;
            try
            {
                // Ordinal comparison matches the '#' character exactly, without culture-specific
                // rules.
                int separatorIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                translatedName = spName.Substring(0, separatorIndex) + "#";
                translatedName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                translatedName = spName;
            }
            return translatedName;
        }
    }
}
