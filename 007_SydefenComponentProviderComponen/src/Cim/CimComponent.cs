/*
 * Runs an HTTP endpoint that takes CIM-style XML messages by POST and answers them from a tree of
 * configured channels. It also mirrors channel values and device commands onto shared properties.
 * Configuration changes flow through TriggerValue into the lookups rebuilt by FillChannelMap.
 * Incoming shared-property values are cached on channels; request handlers read them for replies
 * or push command values out. InitCim binds an optional TLS certificate, starts the accept loop
 * feeding ProcessRequest on the thread pool, and starts a background thread that posts subscribed
 * readings to reply addresses. CleanUp stops both; the subscription and load-control tables are
 * shared across threads under their own locks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Cim;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.CertificateHelper;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentProvider.Components.Cim
{
	/// <summary>
	/// <para type="description">CIM Server</para>
	/// </summary>
	public class CimComponent : SydefenComponent
	{
		#region macros
		#endregion

		#region attributes

		/// <summary>
		/// Error conditions reported in CIM replies; each member is turned into a code string and a
		/// description through _ErrorCodes. CreateResponse_Error(CimErrorCodes) indexes that table
		/// directly, so a member with no entry there makes the lookup throw KeyNotFoundException.
		/// </summary>
		public enum CimErrorCodes
		{
            Success,
            PartialResult_AadditionalResultsConveyedInSeparateMessages,
            PartialResult_NoFurtherResultsToFollow,
            SimpleAcknowledgement,
            NounElementNotFoundInMessage,
            RevisionElementNotFoundInMessage,
            VerbElementNotFoundInMessage,
            MandatoryHeaderElementsMissing,
            MandatoryRequestElementsMissing,
            MandatoryPayloadElementsMissing,
            FormatOfRequestDoesNotValidateAgainstSchema,
            UnsupportedRevisionInMessageHeader,
            MeterRCDSwitchMismatchN,
            InvalidFeeder,
            FeederSubstationMismatchI,
            InvalidMeter,
            InvalidNoun,
            InvalidReadingType,
            InvalidSubstation,
            SwitchSubstationMismatchI,
            InvalidVerb,
            UnsupportedReadingType,
            PayloadMismatch,
            InvalidUsagePoint,
            MeterUsagePointMismatchN,
            InvalidSource,
            InvalidRequestID,
            InvalidServiceLocation,
            MeterServiceLocationMismatch,
            ComModuleMeterMismatchN,
            InvalidCustomerAccount,
            InvalidServiceSupplier,
            CustomerAccountServiceSupplierMismatchN,
            InvalidCustomer,
            CustomerAccountMismatchN,
            InvalidCustomerAgreement,
            CustomerAccountCustomerAgreementMismatchN,
            CustomerAgreementUsagePointMismatchN,
            CustomerAccountUsagePointMismatchN,
            ServiceSupplierUsagePointMismatchN,
            ObjectRelationshipMismatch,
            InvalidComModule,
            InvalidServiceCategory,
            InvalidUsagePointLocation,
            InvalidPricingStructur,
            TooManyItemsInRequest,
            TooManyPendingRequests,
            TooManyReadingTypesInRequest,
            RequestTimedOut,
            ServiceNotAvailable,
            LocalErrorInProcessing,
            UnableToProcessTheRequestHighSystemActivityLevel,
            UnableToProcessRequestTransactionNotAttempted,
            UnableToProcessTheRequestTransactionAttemptedAndFailed,
            UnableToProcessTheRequestMultipleErrorTypesEncountered,
            SomeOrAllOfTheRequestedReadingTypesAreUnavailableInMDMS,
            SomeOrAllOfTheRequestedReadingTypesAreUnavailableInAMI,
            SomeOrAllOfTheRequestedDataIsUnavailable,
            UnableToProcessTheRequestMandatoryFieldMissing,
            TransactionAbortedToMaintainTransactionalIntegrity,
            UnableToProcessRequestFunctionalityNotSupported,
            FailureDueToSecurity,
            RequestCanceledPerBusinessRule,
            RequestPlacedOnHoldPerBusinessRule,
            RequestReleasedFromBusinessRuleHold,
            RequestRescheduledPerBusinessRule,
            RequestCanceledByUser,
            TemporaryAuthenticationFailure,
            AuthenticationRequired,
            AuthenticationMechanismInsufficient,
            AuthenticationFailure,
            ActionNotAuthorizedForUser,
            AuthenticationMechanismRequiresencryption,
            PolicyViolation
        }

        /// <summary>
        /// Pending load-control record held in _loadControls. UpdateThreadFunction collects it once
        /// 300000 ms have passed since TimeStamp. It then groups it by ReplyAddress and MessageId
        /// through SendLoadControlResult and removes it using Channel.CimId and IssureId as keys.
        /// </summary>
        private class LoadControl
        {
            /// <summary>
            /// Holds an Environment.TickCount reading, not a clock time; the update thread compares
            /// it with the current tick count.
            /// </summary>
            public int TimeStamp; //timestamp, when the load control was set
            public string MessageId; //subscription id (message id in the request)
            public string ReplyAddress; //reply address URL
            public string IssureId;
            public CimChannel Channel;
        }

        /// <summary>
        /// One accelerated-sending request for one site. ProcessSubscription stores it as
        /// _subscriptions[Site][SubscriptionId]. The update thread posts a readings message
        /// whenever Interval seconds have passed since LastTimeStamp and drops the entry once End
        /// lies in the past.
        /// </summary>
        private class Subscription
        {
            /// <summary>
            /// Environment.TickCount value in milliseconds, set at creation and again each time the
            /// entry falls due, so the first message goes out about one Interval after subscribing.
            /// </summary>
            public int LastTimeStamp; //timestamp, when subscription was last sent
            public string SubscriptionId; //subscription id (message id in the request)
            public string ReplyAddress; //reply address URL
            public string Site; //site mRID
            public DateTime Start; //start of accelerated sending
            public DateTime End; //end of accelerated sending
            public int Interval; //time intervall in seconds
        }

        /// <summary>
        /// Ends the loop in UpdateThreadFunction; CleanUp sets it and InitCim clears it before
        /// starting a new update thread.
        /// </summary>
        private bool StopRequested;

        /// <summary>
        /// True only while the update thread is inside one pass of its loop and false during its
        /// one-second sleep; CleanUp polls it to wait until the thread is between passes.
        /// </summary>
        private bool UpdateThreadWorking = false;
        private Thread UpdateThread = null;

        /// <summary>
        /// Checked by CreateListener before each blocking GetContext call; StartListening clears it
        /// and StopListening sets it, but a loop already blocked in GetContext only leaves once the
        /// listener is stopped and the call throws.
        /// </summary>
        private bool StopProcessRequest = false;
        /// <summary>
        /// Result of the last StartListening, written by the init task and read from other threads,
        /// hence volatile; also published through the ListenerRunning shared property.
        /// </summary>
        private volatile bool ServerRunning;

        /// <summary>
        /// Set from the DebugVerbose shared property; while false, PrintMessageToDebugSp drops
        /// every message flagged verboseOnly.
        /// </summary>
        private bool Verbose = false;

        private Dictionary<string, List<CimChannel>> _mapTopicTochannel;

        private Dictionary<SharedPropertyID, CimChannel> _mapSpIdToChannel;

        /// <summary>
        /// Path segment POST requests must target: ProcessRequest accepts /cim exactly and anything
        /// beginning with /cim/.
        /// </summary>
        private const string cimUrlResource = "cim";

        /// <summary>
        /// Credentials for outgoing POSTs to reply addresses; InitCim builds them only when
        /// RemoteUseAuthentication is set, otherwise the field keeps its previous value, null at
        /// first.
        /// </summary>
        private Authentication RemoteAuthentication;

        /// <summary>
        /// Table from CimErrorCodes to the code string and text written into replies. Codes are
        /// kept as strings such as 2.10 because they are only written out as text. Reply builders
        /// also read .Code directly, for example 5.1 in the MeterReadSchedule reply and 0.1 in the
        /// EndDeviceControl reply.
        /// </summary>
        private Dictionary<CimErrorCodes, CimErrorCodeDetails> _ErrorCodes = new Dictionary<CimErrorCodes, CimErrorCodeDetails> {
            {CimErrorCodes.Success, new CimErrorCodeDetails { Code = "0.0", Details = "Success / No errors" } },
            {CimErrorCodes.PartialResult_AadditionalResultsConveyedInSeparateMessages, new CimErrorCodeDetails { Code = "0.1", Details = "Partial result (additional results conveyed in separate messages)" } },
            {CimErrorCodes.PartialResult_NoFurtherResultsToFollow, new CimErrorCodeDetails { Code = "0.2", Details = "Partial result (no further results to follow)" } },
            {CimErrorCodes.SimpleAcknowledgement, new CimErrorCodeDetails { Code = "0.3", Details = "Simple acknowledgement" } },
            {CimErrorCodes.NounElementNotFoundInMessage, new CimErrorCodeDetails { Code = "1.1", Details = "Noun element(s) not found in message" } },
            {CimErrorCodes.RevisionElementNotFoundInMessage, new CimErrorCodeDetails { Code = "1.2", Details = "Revision element not found in message" } },
            {CimErrorCodes.VerbElementNotFoundInMessage, new CimErrorCodeDetails { Code = "1.3", Details = "Verb element(s) not found in message" } },
            {CimErrorCodes.MandatoryHeaderElementsMissing, new CimErrorCodeDetails { Code = "1.5", Details = "Mandatory Header elements missing" } },
            {CimErrorCodes.MandatoryRequestElementsMissing, new CimErrorCodeDetails { Code = "1.6", Details = "Mandatory Request elements missing" } },
            {CimErrorCodes.MandatoryPayloadElementsMissing, new CimErrorCodeDetails { Code = "1.7", Details = "Mandatory Payload elements missing" } },
            {CimErrorCodes.FormatOfRequestDoesNotValidateAgainstSchema, new CimErrorCodeDetails { Code = "1.8", Details = "Format of request does not validate against schema" } },
            {CimErrorCodes.UnsupportedRevisionInMessageHeader, new CimErrorCodeDetails { Code = "1.9", Details = "Unsupported Revision in message Header" } },
            {CimErrorCodes.MeterRCDSwitchMismatchN, new CimErrorCodeDetails { Code = "2.1", Details = "Meter / RCD switch mismatch N" } },
            {CimErrorCodes.InvalidFeeder, new CimErrorCodeDetails { Code = "2.2", Details = "Invalid Feeder(s)" } },
            {CimErrorCodes.FeederSubstationMismatchI, new CimErrorCodeDetails { Code = "2.3", Details = "Feeder / Substation mismatch I" } },
            {CimErrorCodes.InvalidMeter, new CimErrorCodeDetails { Code = "2.4", Details = "Invalid Meter(s)" } },
            {CimErrorCodes.InvalidNoun, new CimErrorCodeDetails { Code = "2.5", Details = "Invalid Noun" } },
            {CimErrorCodes.InvalidReadingType, new CimErrorCodeDetails { Code = "2.6", Details = "Invalid ReadingType(s)" } },
            {CimErrorCodes.InvalidSubstation, new CimErrorCodeDetails { Code = "2.7", Details = "Invalid Substation(s)" } },
            {CimErrorCodes.SwitchSubstationMismatchI, new CimErrorCodeDetails { Code = "2.8", Details = "Switch / Substation mismatch I" } },
            {CimErrorCodes.InvalidVerb, new CimErrorCodeDetails { Code = "2.9", Details = "Invalid Verb" } },
            {CimErrorCodes.UnsupportedReadingType, new CimErrorCodeDetails { Code = "2.10", Details = "Unsupported Reading Type(s)" } },
            {CimErrorCodes.PayloadMismatch, new CimErrorCodeDetails { Code = "2.11", Details = "Payload mismatch" } },
            {CimErrorCodes.InvalidUsagePoint, new CimErrorCodeDetails { Code = "2.12", Details = "Invalid UsagePoint(s)" } },
            {CimErrorCodes.MeterUsagePointMismatchN, new CimErrorCodeDetails { Code = "2.13", Details = "Meter / UsagePoint mismatch N" } },
            {CimErrorCodes.InvalidSource, new CimErrorCodeDetails { Code = "2.14", Details = "Invalid Source" } },
            {CimErrorCodes.InvalidRequestID, new CimErrorCodeDetails { Code = "2.15", Details = "Invalid Request ID(s)" } },
            {CimErrorCodes.InvalidServiceLocation, new CimErrorCodeDetails { Code = "2.16", Details = "Invalid ServiceLocation(s)" } },
            {CimErrorCodes.MeterServiceLocationMismatch, new CimErrorCodeDetails { Code = "2.17", Details = "Meter / ServiceLocation mismatch*" } },
            {CimErrorCodes.ComModuleMeterMismatchN, new CimErrorCodeDetails { Code = "2.18", Details = "ComModule / Meter mismatch* N" } },
            {CimErrorCodes.InvalidCustomerAccount, new CimErrorCodeDetails { Code = "2.19", Details = "Invalid CustomerAccount(s)" } },
            {CimErrorCodes.InvalidServiceSupplier, new CimErrorCodeDetails { Code = "2.20", Details = "Invalid ServiceSupplier(s)" } },
            {CimErrorCodes.CustomerAccountServiceSupplierMismatchN, new CimErrorCodeDetails { Code = "2.21", Details = "CustomerAccount / ServiceSupplier mismatch N" } },
            {CimErrorCodes.InvalidCustomer, new CimErrorCodeDetails { Code = "2.22", Details = "Invalid Customer(s)" } },
            {CimErrorCodes.CustomerAccountMismatchN, new CimErrorCodeDetails { Code = "2.23", Details = "Customer / CustomerAccount mismatch N" } },
            {CimErrorCodes.InvalidCustomerAgreement, new CimErrorCodeDetails { Code = "2.24", Details = "Invalid CustomerAgreement(s)" } },
            {CimErrorCodes.CustomerAccountCustomerAgreementMismatchN, new CimErrorCodeDetails { Code = "2.25", Details = "CustomerAccount / CustomerAgreement mismatch N" } },
            {CimErrorCodes.CustomerAgreementUsagePointMismatchN, new CimErrorCodeDetails { Code = "2.26", Details = "CustomerAgreement / UsagePoint mismatch N" } },
            {CimErrorCodes.CustomerAccountUsagePointMismatchN, new CimErrorCodeDetails { Code = "2.27", Details = "CustomerAccount / UsagePoint mismatch N" } },
            {CimErrorCodes.ServiceSupplierUsagePointMismatchN, new CimErrorCodeDetails { Code = "2.28", Details = "ServiceSupplier / UsagePoint mismatch N" } },
            {CimErrorCodes.ObjectRelationshipMismatch, new CimErrorCodeDetails { Code = "2.29", Details = "Object relationship mismatch" } },
            {CimErrorCodes.InvalidComModule, new CimErrorCodeDetails { Code = "2.30", Details = "Invalid ComModule(s)" } },
            {CimErrorCodes.InvalidServiceCategory, new CimErrorCodeDetails { Code = "2.31", Details = "Invalid Service Category(ies)" } },
            {CimErrorCodes.InvalidUsagePointLocation, new CimErrorCodeDetails { Code = "2.32", Details = "Invalid UsagePointLocation(s)" } },
            {CimErrorCodes.InvalidPricingStructur, new CimErrorCodeDetails { Code = "2.33", Details = "Invalid PricingStructure(s)" } },
            {CimErrorCodes.TooManyItemsInRequest, new CimErrorCodeDetails { Code = "3.1", Details = "Too many items in request" } },
            {CimErrorCodes.TooManyPendingRequests, new CimErrorCodeDetails { Code = "3.2", Details = "Too many pending requests" } },
            {CimErrorCodes.TooManyReadingTypesInRequest, new CimErrorCodeDetails { Code = "3.3", Details = "Too many ReadingTypes in request" } },
            {CimErrorCodes.RequestTimedOut, new CimErrorCodeDetails { Code = "4.1", Details = "Request timed out" } },
            {CimErrorCodes.ServiceNotAvailable, new CimErrorCodeDetails { Code = "4.2", Details = "Service not available" } },
            {CimErrorCodes.LocalErrorInProcessing, new CimErrorCodeDetails { Code = "4.3", Details = "Local error in processing" } },
            {CimErrorCodes.UnableToProcessTheRequestHighSystemActivityLevel, new CimErrorCodeDetails { Code = "5.1", Details = "Unable to process the request - high system activity level" } },
            {CimErrorCodes.UnableToProcessRequestTransactionNotAttempted, new CimErrorCodeDetails { Code = "5.2", Details = "Unable to process request -transaction not attempted" } },
            {CimErrorCodes.UnableToProcessTheRequestTransactionAttemptedAndFailed, new CimErrorCodeDetails { Code = "5.3", Details = "Unable to process the request - transaction attempted and failed" } },
            {CimErrorCodes.UnableToProcessTheRequestMultipleErrorTypesEncountered, new CimErrorCodeDetails { Code = "5.4", Details = "Unable to process the request - multiple error types encountered" } },
            {CimErrorCodes.SomeOrAllOfTheRequestedReadingTypesAreUnavailableInMDMS, new CimErrorCodeDetails { Code = "5.5", Details = "Some or all of the requested reading types are unavailable in MDMS" } },
            {CimErrorCodes.SomeOrAllOfTheRequestedReadingTypesAreUnavailableInAMI, new CimErrorCodeDetails { Code = "5.6", Details = "Some or all of the requested reading types are unavailable in AMI" } },
            {CimErrorCodes.SomeOrAllOfTheRequestedDataIsUnavailable, new CimErrorCodeDetails { Code = "5.7", Details = "Some or all of the requested data is unavailable" } },
            {CimErrorCodes.UnableToProcessTheRequestMandatoryFieldMissing, new CimErrorCodeDetails { Code = "5.8", Details = "Unable to process the request � mandatory field(s) missing" } },
            {CimErrorCodes.TransactionAbortedToMaintainTransactionalIntegrity, new CimErrorCodeDetails { Code = "5.9", Details = "Transaction aborted to maintain transactional integrity" } },
            {CimErrorCodes.UnableToProcessRequestFunctionalityNotSupported, new CimErrorCodeDetails { Code = "5.10", Details = "Unable to process request � functionality not supported" } },
            {CimErrorCodes.FailureDueToSecurity, new CimErrorCodeDetails { Code = "5.11", Details = "Failure due to security" } },
            {CimErrorCodes.RequestCanceledPerBusinessRule, new CimErrorCodeDetails { Code = "6.1", Details = "Request canceled per business rule" } },
            {CimErrorCodes.RequestPlacedOnHoldPerBusinessRule, new CimErrorCodeDetails { Code = "6.2", Details = "Request placed on hold per business rule" } },
            {CimErrorCodes.RequestReleasedFromBusinessRuleHold, new CimErrorCodeDetails { Code = "6.3", Details = "Request released from business rule hold" } },
            {CimErrorCodes.RequestRescheduledPerBusinessRule, new CimErrorCodeDetails { Code = "6.4", Details = "Request rescheduled per business rule" } },
            {CimErrorCodes.RequestCanceledByUser, new CimErrorCodeDetails { Code = "6.5", Details = "Request canceled by user" } },
            {CimErrorCodes.TemporaryAuthenticationFailure, new CimErrorCodeDetails { Code = "7.1", Details = "Temporary authentication failure" } },
            {CimErrorCodes.AuthenticationRequired, new CimErrorCodeDetails { Code = "7.2", Details = "Authentication Required" } },
            {CimErrorCodes.AuthenticationMechanismInsufficient, new CimErrorCodeDetails { Code = "7.3", Details = "Authentication mechanism insufficient" } },
            {CimErrorCodes.AuthenticationFailure, new CimErrorCodeDetails { Code = "7.4", Details = "Authentication failure" } },
            {CimErrorCodes.ActionNotAuthorizedForUser, new CimErrorCodeDetails { Code = "7.5", Details = "Action not authorized for user" } },
            {CimErrorCodes.AuthenticationMechanismRequiresencryption, new CimErrorCodeDetails { Code = "7.6", Details = "Authentication mechanism requiresencryption" } },
            {CimErrorCodes.PolicyViolation, new CimErrorCodeDetails { Code = "7.7", Details = "Policy violation" } }
        };

        /// <summary>
        /// Pair written into error replies: CreateResponse_Error puts Code into Error/code and
        /// Details into the details element.
        /// </summary>
        public class CimErrorCodeDetails
        {
            public string Code;
            public string Details;
        }

        /// <summary>
        /// InitCim replaces this with a fresh HttpListener each time, since one closed by CleanUp
        /// cannot be started again; CreateListener, StopListening and CleanUp all act on whichever
        /// instance the field holds when they run.
        /// </summary>
        private System.Net.HttpListener _RestServer = new System.Net.HttpListener();

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Channel ID to its path of names joined by #, built by getFullHirarchicalNames; used as
        /// the shared-property name prefix, with ParentId#Name as fallback when a channel has no
        /// entry.
        /// </summary>
        private Dictionary<int, string> _fullHirarchiecalNames = new Dictionary<int, string>();
        /// <summary>
        /// Lookup for EndDeviceControl requests by mRID; when two channels share a CimId,
        /// FillChannelMap keeps the first one in list order.
        /// </summary>
        private Dictionary<string, CimChannel> allChannelsByCimId = new Dictionary<string, CimChannel>();
        /// <summary>
        /// Maps the value shared-property name of each AnalogOut channel back to its channel, so
        /// SpHandler_ValueReceived knows where to cache an incoming value.
        /// </summary>
        private Dictionary<string, CimChannel> allChannelsBySpName = new Dictionary<string, CimChannel>();
        /// <summary>
        /// Channels of type Property, rebuilt by FillChannelMap; the reply builders start here and
        /// walk Childs three levels down: site, its children, the usage-point channels below those,
        /// then their value channels.
        /// </summary>
        private List<CimChannel> _sites = new List<CimChannel>();

        /// <summary>
        /// Pending load controls, outer key a channel CimId and inner key an issuer id, as used by
        /// the removal in UpdateThreadFunction; that code touches it only while holding
        /// _loadControlsLock.
        /// </summary>
        private Dictionary<string, Dictionary<string, LoadControl>> _loadControls = new Dictionary<string, Dictionary<string, LoadControl>>();
        private object _loadControlsLock = new object();

        /// <summary>
        /// _subscriptions[site][subscriptionId]; request threads through ProcessSubscription and
        /// the update thread both change it, in each case while holding _subscriptionsLock.
        /// </summary>
        private Dictionary<string, Dictionary<string, Subscription>> _subscriptions = new Dictionary<string, Dictionary<string, Subscription>>();
        private object _subscriptionsLock = new object();

        #endregion

        #region properties

        /// <summary>
        /// Typed view of the component property store: reads and writes go through GetValue and
        /// SetValue under the key Channels, and the cast throws if another type was stored under
        /// that key.
        /// </summary>
        public CimChannelList _Property_Channels
		{
			get { return (CimChannelList)GetValue("Channels"); }
			set	{ SetValue("Channels",value); }
		}

        public DeviceControlCommandList _Property_DeviceControlCommands
        {
            get { return (DeviceControlCommandList)GetValue("DeviceControlCommands"); }
            set { SetValue("DeviceControlCommands", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool) GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig) GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Stored under the key MaxAcceleratedSubscriptionQueueSize, default 10.
        /// ProcessSubscription refuses new entries once the total across all sites reaches this
        /// value minus one.
        /// </summary>
        public int _Property_MaxSubscriptionQueueSize
        {
            get { return (int) GetValue("MaxAcceleratedSubscriptionQueueSize"); }
            set { SetValue("MaxAcceleratedSubscriptionQueueSize", value); }
        }


        /// <summary>
        /// Text written into each NameTypeAuthority/name element of the EndDeviceConfig reply;
        /// empty by default.
        /// </summary>
        public string _Property_NameTypeAuthority
        {
            get { return (string) GetValue("NameTypeAuthority"); }
            set { SetValue("NameTypeAuthority", value); }
        }


        #endregion

        #region constructors

        public CimComponent()
        {
        }
        #endregion

        #region methods


        #region initializations
        /// <summary>
        /// Registers the persisted properties with their defaults, then creates the fixed shared
        /// properties. DriverOnOff and DebugVerbose get handlers for incoming values; the others
        /// only carry output.
        /// </summary>
        public override void InitStaticProperties()
		{
			base.InitStaticProperties();

		    AddProperty("Channels",typeof(CimChannelList), ComponentPropertyType.None, new CimChannelList());
		    AddProperty("DeviceControlCommands", typeof(DeviceControlCommandList), ComponentPropertyType.None, new DeviceControlCommandList());
		    AddProperty("Connection", typeof(ConnectionConfig), ComponentPropertyType.None, new ConnectionConfig());
		    AddProperty("DriverOnOff", typeof(bool), ComponentPropertyType.None, false);
		    AddProperty("MaxAcceleratedSubscriptionQueueSize", typeof(int), ComponentPropertyType.None, 10);
		    AddProperty("NameTypeAuthority", typeof(string) , ComponentPropertyType.None, "");

            // These are the names the rest of the code publishes on: ListenerRunning carries the
            // server state, Debug the text from PrintMessageToDebugSp, LastRequest and
            // LastResponse the latest exchange.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new []{ typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);
            _spOutServerState = SharedProperties.AddSharedProperty(this.GetID, "ListenerRunning", typeof(bool), null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(this.GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _spOutLastRequest = SharedProperties.AddSharedProperty(this.GetID, "LastRequest", typeof(string), null, true);
            _spOutLastResponse = SharedProperties.AddSharedProperty(this.GetID, "LastResponse", typeof(string), null, true);

            // Repeated in AfterLoad, TurnOn and the Channels and DeviceControlCommands trigger
            // handlers, so the link holds again wherever either list object may have been
            // replaced.
            _Property_Channels.DeviceControlCommands = _Property_DeviceControlCommands;
		}
        private SharedProperty _spOutDebug;
	    private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutServerState;
        private SharedProperty _spOutLastRequest;
        private SharedProperty _spOutLastResponse;

	    private bool DriverActivated = true;
        /// <summary>
        /// Starts the server on a pool task only when the driver is switched on, so this call
        /// returns without waiting for certificate binding or listener start; the on/off state is
        /// published in both cases.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

		    if (DriverActivated)
		    {
		        Task.Factory.StartNew(() => { InitCim(); } );
		    }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Builds display names for dynamic shared properties by swapping the raw markers for
        /// localized text. For example, a name ending in SpNameSuffix_Value gets that tail replaced
        /// by the Cim.SpNameSuffix_Value resource. Exceptions from the lookup are swallowed, and a
        /// non-empty result is also copied onto the shared property when one exists.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null) return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                if (spName.EndsWith("SpNameSuffix_Value"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_Value", PDRes.GetString("Cim.SpNameSuffix_Value"));
                }

                if (spName.Contains("Folder_DeviceControl"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Folder_DeviceControl", PDRes.GetString("Cim.Folder_DeviceControl"));
                }
            }
            catch (Exception)
            {
                //ignored 
            }

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName)) sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps everything before the last underscore, adds # and then the localized text for
        /// resKeySuffix. For example, Site_Meter_Value becomes Site_Meter# followed by that text. A
        /// name without an underscore gives LastIndexOf -1, Substring throws, and the original name
        /// is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string spNewName;
            try
            {
                int pos = spName.LastIndexOf("_", StringComparison.Ordinal);

                spNewName = spName.Substring(0, pos) + "#";
                spNewName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                spNewName = spName;
            }

            return spNewName;
        }


        /// <summary>
        /// CleanUp runs on a pool task so this call does not sit through its wait of up to five
        /// seconds for the update thread.
        /// </summary>
        public override void SimulationOff()
		{
            Task.Factory.StartNew(() => { CleanUp(); });

		    base.SimulationOff();
		}

        /// <summary>
        /// Stops the background work in order. It flags the update thread, clears the published
        /// listener state, waits for the thread, then aborts and closes the listener. Closing makes
        /// the blocked GetContext in CreateListener throw, which ends that loop.
        /// </summary>
        private void CleanUp()
        {

            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tickCount = Environment.TickCount;

            try
            {
                StopRequested = true;

                if (_spOutServerState != null)
                {
                    // Publishes null here, whereas StopListening publishes false.
                    _spOutServerState.SendValue(null);
                }

                //wait for the update thread to end
                int tickCount2 = Environment.TickCount;
                // Polls every 100 ms for at most 5000 ms; the update thread clears
                // UpdateThreadWorking before each sleep, so the wait ends as soon as its current
                // pass finishes.
                while (UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(tickCount2, 5000))
                {
                    Thread.Sleep(100);
                }
                // Only a thread still inside a pass after five seconds is aborted; otherwise it
                // leaves its loop by itself because StopRequested is already set.
                if (UpdateThreadWorking)
                {
                    UpdateThread?.Abort();
                }
                UpdateThread = null;

                // Abort drops queued and open connections before Close releases the listener.
                _RestServer?.Abort();
                _RestServer?.Close();
            }
            catch (Exception exception)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exception.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tickCount}ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Rebuilds the name and channel maps, then creates one value shared property per AnalogOut
        /// channel and one per resolvable capability of each DeviceControl channel. Names come from
        /// the channel's full path, e.g. Site#Inverter#Meter, or from ParentId#Name such as 7#Meter
        /// when no path could be computed.
        /// </summary>
        public override void InitDynamicProperties()
		{
            base.InitDynamicProperties();

            FillChannelMap(getFullHirarchicalNames(_Property_Channels));

            foreach (var ch in _Property_Channels.Values)
            {
                string namePrefix = $"{ch.ParentId}#{ch.Name}";
                if (_fullHirarchiecalNames.ContainsKey(ch.ID))
                {
                    namePrefix = _fullHirarchiecalNames[ch.ID];
                }

                if (ch.ChannelType == ChannelTypes.AnalogOut)
                {
                    string spValueSmTypName = HelperFunctions.GetSpNameFromChannelName(namePrefix, "SpNameSuffix_Value");
                    SharedProperties.AddSharedProperty(GetID, spValueSmTypName, ch.GetTypeSending(), ch.GetTypeReceiving(), SpHandler_ValueReceived, null, false);
                }
                else if (ch.ChannelType == ChannelTypes.DeviceControl)
                {
                    // Capabilities holds command IDs; an ID that matches no entry in the command
                    // list is skipped and gets no shared property.
                    foreach (int capa in ch.Capabilities)
                    {
                        var deviceCommand = GetCommand(capa, _Property_DeviceControlCommands);
                        if (deviceCommand == null) continue;
                        string spName = HelperFunctions.GetSpNameFromDeviceCommand(namePrefix, deviceCommand.Name);
                        // Command shared properties get no receive handler; values only go out
                        // through them, from HandleRequest_ControlDevices.
                        SharedProperties.AddSharedProperty(GetID, spName, typeof(DataPointValue), null, null, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by ID over the command list, returning the first match or null, so every
        /// caller must handle a capability ID that no command defines.
        /// </summary>
        private static DeviceControlCommand GetCommand(int commandId, DeviceControlCommandList deviceControlCommands)
        {
            DeviceControlCommand deviceCommand = null;

            foreach (var c in deviceControlCommands.Values)
            {
                if (c.ID.Equals(commandId))
                {
                    deviceCommand = c;
                    break;
                }
            }

            return deviceCommand;
        }

        /// <summary>
        /// Links each channel to the shared property whose internal name equals the channel name,
        /// restores the driver switch from the stored property and re-links the command list.
        /// </summary>
        public override void AfterLoad()
		{
			base.AfterLoad();

            foreach (var ch in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();

            _Property_Channels.DeviceControlCommands = _Property_DeviceControlCommands;
        }

        #endregion

        #region Module- Handling


        public override void Dispose()
		{
		    Task.Factory.StartNew(() => { CleanUp(); });

            base.Dispose();
		}

		/// <summary>
		/// Refreshes state only; the listener is started later by
		/// SendValuesAfterAllComponentsAreTurnedOn or by a change of the DriverOnOff shared
		/// property.
		/// </summary>
		public override void TurnOn()
		{
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
            _Property_Channels.DeviceControlCommands = _Property_DeviceControlCommands;
		}

		public override void TurnOff()
		{
            Task.Factory.StartNew(() => { CleanUp(); });

            base.TurnOff();
		}

		/// <summary>
		/// Gives the base class the first chance; only when it reports failure is the property name
		/// matched here, and an unknown name leaves success false with whatever message the base
		/// set.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool success =  base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!success)
			{
                if (sInternalPropertyName == "Channels")
                {
                    success = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceControlCommands")
                {
                    success = TriggerDeviceControlCommands(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    success = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NameTypeAuthority")
                {
                    success = TriggerNameTypeAuthority(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    success = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxAcceleratedSubscriptionQueueSize")
                {
                    success = TriggerSubscriptionQueueSize(value, ref errorMessage);
                }
            }
            return success;
        }

        /// <summary>
        /// The cast throws for a non-string value, which leaves success false and the exception
        /// text in ErrorMessage; a null value passes the cast.
        /// </summary>
        private bool TriggerNameTypeAuthority(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_NameTypeAuthority = (string)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Convert.ToInt32 accepts numbers and numeric strings, e.g. "20" becomes 20, and null
        /// becomes 0. With 0 or 1 stored, the capacity check in ProcessSubscription rejects every
        /// new subscription. Other input throws and is reported through ErrorMessage.
        /// </summary>
        private bool TriggerSubscriptionQueueSize(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MaxSubscriptionQueueSize = Convert.ToInt32(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Only stores the switch; unlike SPHandler_DriverOnOff it does not itself start or stop
        /// the server.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Computes the path names of the new list first, because the trimmer receives both the
        /// current and the new path-name maps. It then re-links commands and rebuilds the channel
        /// maps. Any exception is traced and reported through ErrorMessage.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                CimChannelList newList = (CimChannelList)Value;
                var newFullHirarichalNames = getFullHirarchicalNames(newList);
                success = SetDynamicSharedProperties(newList, newFullHirarichalNames);
                _Property_Channels.DeviceControlCommands = _Property_DeviceControlCommands;
                FillChannelMap(newFullHirarichalNames);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerDeviceControlCommands(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                DeviceControlCommandList newList = (DeviceControlCommandList)Value;
                success = SetDynamicSharedPropertiesDeviceControlCommands(newList);
                _Property_Channels.DeviceControlCommands = _Property_DeviceControlCommands;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Hands the shared-property changes for the channel list to
        /// CimChannelSharedPropertyCandidateListTrimmer with the current list and both path-name
        /// maps; any exception becomes false plus an error trace.
        /// </summary>
        private bool SetDynamicSharedProperties(CimChannelList newList, Dictionary<int, string> newFullHirarichalNames)
        {
            bool success = true;
            try
            {
                CimChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList,
                    _Property_Channels, ComponentCommunicationFacade.Singleton, _fullHirarchiecalNames, newFullHirarichalNames);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same pattern for the command list: the trimmer receives old and new commands, the
        /// channel list and the current path names, and an exception becomes false.
        /// </summary>
        private bool SetDynamicSharedPropertiesDeviceControlCommands(DeviceControlCommandList newList)
        {
            bool success = true;
            try
            {
                CimDeviceCommandsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList,
                    _Property_DeviceControlCommands, _Property_Channels, ComponentCommunicationFacade.Singleton, _fullHirarchiecalNames);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Caches an incoming value on the AnalogOut channel that owns the shared property; reply
        /// builders later read LastValue. Values are dropped while the driver is off, and names
        /// missing from allChannelsBySpName, e.g. after a channel was removed, are ignored.
        /// </summary>
        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            CimChannel channel = null;
            if (allChannelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = allChannelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool success = false;
            try
            {
                channel.LastValue = value;
                success = true;
            }
            catch (Exception exception)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(exception), false, false);
            }
        }

        /// <summary>
        /// Non-boolean values are ignored, so Verbose keeps its last state.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on a change: off to on queues InitCim, on to off queues CleanUp, and repeating
        /// the current value only stores it again. The flag is updated right after queuing, so a
        /// second switch arriving before the task runs already sees the new state.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var driverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (driverActivated && !DriverActivated)
                {
                    Task.Factory.StartNew(() => { InitCim(); });
                }
                else if (!driverActivated && DriverActivated)
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }

                DriverActivated = driverActivated;
            }
        }

        private bool StartListening(out string error, out string url)
        {
            error = url = "";

            try
            {
                _RestServer.Prefixes.Clear();

                if (_Property_Connection.UseSSL)
                {
                    url = "https://";
                }
                else
                {
                    url = "http://";
                }

                url = $"{url}{_Property_Connection.LocalIp}:{_Property_Connection.LocalPort}/";

                _RestServer.Prefixes.Add(url);
                _RestServer.AuthenticationSchemes = AuthenticationSchemes.Basic;

                // Cleared before Start so the new accept loop does not exit at once after an
                // earlier StopListening.
                StopProcessRequest = false;
                _RestServer.Start();
                //start the thread for ingoing connections
                Task.Factory.StartNew(CreateListener);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return _RestServer.IsListening;
        }

        /// <summary>
        /// Publishes false only after a running listener was actually stopped; when it was not
        /// listening, it returns early without publishing anything.
        /// </summary>
        private void StopListening()
        {
            try
            {
                ServerRunning = false;
                StopProcessRequest = true;

                if (!_RestServer.IsListening)
                {
                    return;
                }

                _RestServer.Stop();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            if (!_RestServer.IsListening)
            {
                _spOutServerState.SendValue(false);
            }
        }

        /// <summary>
        /// Blocks in GetContext for each request and hands the context to ProcessRequest on a pool
        /// thread, so slow requests do not hold up accepting. The flag is only checked between
        /// requests; stopping or closing the listener makes GetContext throw, and the catch ends
        /// the loop.
        /// </summary>
        private void CreateListener ()
        {
            try
            {
                while (true)
                {
                    if (StopProcessRequest)
                    {
                        break;
                    }

                    ThreadPool.QueueUserWorkItem(ProcessRequest, _RestServer.GetContext());
                }
            } catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Restarts the service in a fixed order. It stops the old listener, sets up outgoing
        /// credentials, binds the TLS certificate when SSL is on, creates and starts a new
        /// listener, publishes its state, and starts a new lowest-priority update thread.
        /// Exceptions are traced and stay inside this method.
        /// </summary>
        private void InitCim()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tickCount = Environment.TickCount;

            try
            {
                StopRequested = false;
                string error = "";

                //stop the http server
                StopListening();

                if (_Property_Connection.RemoteUseAuthentication)
                {
                    RemoteAuthentication = new Authentication
                    {
                        AuthenticationType = AuthenticationTypes.Password,
                        User = _Property_Connection.RemoteUser,
                        Password = _Property_Connection.RemotePassword
                    };
                }

                // HttpListener serves HTTPS through a certificate bound to the port at system
                // level, not one passed in code, so the certificate is found by subject name in
                // the local machine's personal store and bound first. A failed binding is only
                // reported; the listener is still started.
                if (_Property_Connection.UseSSL)
                {
                    try
                    {
                        string appId = "";

                        // The app id handed to the binding depends on whether the process runs as
                        // editor or as server; outside both it stays empty.
                        if (AppFunctions.IsEditor())
                        {
                            appId = "8e9cd894-db0a-4534-b060-4dd67acb7a13";
                        }
                        else if (AppFunctions.IsServer())
                        {
                            appId = "d6529472-0daf-46ff-a984-1e76cb6eafbf";
                        }
                        
                        var cert = CertificateTools.GetCertificate("SydefenCA", NameOrThumbPrint.CertificateSubjectName, StoreLocation.LocalMachine, StoreName.My);
                        if (BindCertificate(_Property_Connection.LocalPort, cert.Thumbprint, appId, out error))
                        {
                            PrintMessageToDebugSp($"Certificate successfully bound to port {_Property_Connection.LocalPort}", false, false);
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Certificate binding to port {_Property_Connection.LocalPort} failed: " + error, true, false);
                        }
                    }
                    catch (Exception e)
                    {
                        PrintMessageToDebugSp($"Certificate binding to port {_Property_Connection.LocalPort} failed: " + e.Message, true, false);
                    }
                }
                
                // A new instance is needed because CleanUp closes the previous one, and a closed
                // HttpListener cannot be started again.
                _RestServer = new System.Net.HttpListener();

                //start the http server
                ServerRunning = StartListening(out error, out var url);
                _spOutServerState.SendValue(ServerRunning);

                // The update thread is started whether or not the listener came up.
                UpdateThread = new Thread(UpdateThreadFunction);
                UpdateThread.Priority = ThreadPriority.Lowest;
                UpdateThread.Start();

                if(ServerRunning)
                    PrintMessageToDebugSp("Init done. Listening on " +url + cimUrlResource, false, false);
                else
                    PrintMessageToDebugSp("Try to listen on " + url + "cim -> Error initializing the REST server: " + error, true, false);

            }
            catch (Exception e)
            {
                SimpleTrace.Error("Component Init exception: " + Name +" -> "+ e.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tickCount}ms");
        }

        /// <summary>
        /// binds a previously added self signed certificate to a port
        /// </summary>
        /// <param name="port"></param>
        /// <param name="certificateThumbprint"></param>
        /// <param name="appId"></param>
        /// <returns></returns>
        private bool BindCertificate(int port, string certificateThumbprint, string appId, out string error)
        {
            bool result = false;
            error = "";

            //first delete the binding (if there is one)
            try
            {
                System.Diagnostics.Process pr = new System.Diagnostics.Process
                {
                    StartInfo =
                    {
                        FileName = "netsh",
                        Arguments = "http delete sslcert ipport=0.0.0.0:" + port.ToString(),
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };
                pr.Start();
                // Standard output is read to the end before WaitForExit, so the child cannot block
                // on a full output pipe; that text becomes error.
                string stderr = pr.StandardOutput.ReadToEnd();
                error = stderr;
                pr.WaitForExit();
                if (pr.ExitCode == 0)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                error = "Error binding certificate to port: " + e.Message;
            }

            //second create the binding
            try
            {
                // Thumbprint is the certificate hash netsh expects, and the app id is wrapped in
                // braces as netsh's GUID syntax requires.
                string netshCommand = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}";

                System.Diagnostics.Process pr = new System.Diagnostics.Process
                {
                    StartInfo =
                    {
                        FileName = "netsh",
                        Arguments = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}",
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };
                pr.Start();
                string stderr = pr.StandardOutput.ReadToEnd();
                error = stderr;
                pr.WaitForExit();
                if (pr.ExitCode == 0)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                error = "Error binding certificate to port: " + e.Message;
            }

            return result;
        }

        public override bool ShowInDataPointListWindow()
		{
			return false;
		}

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 2500;
        }

        /// <summary>
        /// Publishes one message on the Debug shared property. verboseOnly messages pass only while
        /// Verbose is on, and traceLog also writes the text to the error trace with a Cim: prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (verboseOnly && !Verbose) return;

            string strMessage = message;
            _spOutDebug?.SendValue(strMessage);

            if (traceLog)
            {
                SimpleTrace.Error("Cim: " + message);
            }
        }

        private void RuntimeValuesStore()
		{
		}
		private void RuntimeValuesLoad()
		{
            
        }
        #endregion

        #region xml handling

        /// <summary>
        /// Produces a path name per channel ID by calling AddWithParents for every channel;
        /// channels already named while resolving someone's parents are skipped when their own turn
        /// comes.
        /// </summary>
        Dictionary<int, string> getFullHirarchicalNames(CimChannelList list)
        {
            Dictionary<int, string> fullHirarichalNames = new Dictionary<int, string>();
            foreach (var channel in list.Values)
            {
                AddWithParents(channel, fullHirarichalNames, list);
            }
            return fullHirarichalNames;
        }

        /// <summary>
        /// Rebuilds every derived lookup from the current channel property: the ID map, the CimId
        /// and shared-property-name maps, each channel's Childs and _sites. Childs are reset first
        /// because the same channel objects pass through every rebuild and would otherwise collect
        /// duplicates. A duplicate channel ID makes the Add below throw.
        /// </summary>
        private void FillChannelMap(Dictionary<int, string> fullHirarchiecalNames)
        {
            _fullHirarchiecalNames = fullHirarchiecalNames;
            allChannelsByCimId.Clear();
            allChannelsBySpName.Clear();

            Dictionary<int, CimChannel> allChannelsById = new Dictionary<int, CimChannel>();

            foreach (var channel in _Property_Channels.Values)
            {
                //clear children
                channel.Childs = new List<CimChannel>();

                //fill currrent list
                allChannelsById.Add(channel.ID, channel);
                if (!allChannelsByCimId.ContainsKey(channel.CimId))
                {
                    allChannelsByCimId.Add(channel.CimId, channel);
                }

                if (channel.ChannelType == ChannelTypes.AnalogOut)
                {
                    // Must yield the same name InitDynamicProperties used when creating the value
                    // shared property, or incoming values would find no channel.
                    string namePrefix = $"{channel.ParentId}#{channel.Name}";
                    if (_fullHirarchiecalNames.ContainsKey(channel.ID))
                    {
                        namePrefix = _fullHirarchiecalNames[channel.ID];
                    }
                    string spValueSmTypName = HelperFunctions.GetSpNameFromChannelName(namePrefix, "SpNameSuffix_Value");
                    if (!allChannelsBySpName.ContainsKey(spValueSmTypName))
                    {
                        allChannelsBySpName.Add(spValueSmTypName, channel);
                    }
                }
            }

            _sites = new List<CimChannel>();
            //find children
            foreach (var channel in _Property_Channels.Values)
            {
                // -1 marks a root; a ParentId that matches no channel leaves that channel out of
                // every tree, so the reply builders never reach it.
                if (channel.ParentId == -1) continue;

                if (allChannelsById.ContainsKey(channel.ParentId))
                {
                    allChannelsById[channel.ParentId].Childs.Add(channel);
                }
            }

            foreach (var channel in allChannelsById.Values)
            {
                // Sites are chosen by type, not by position, so a Property channel that has a
                // parent is still listed as a site.
                if (channel.ChannelType == ChannelTypes.Property)
                {
                    _sites.Add(channel);
                }
            }
        }

        /// <summary>
        /// Recursively makes sure a parent's path exists before the child's: a root gets its own
        /// name, a child gets the parent path plus # plus its name. Site (ID 1, root), Inverter (ID
        /// 2, parent 1) and Meter (ID 3, parent 2) yield Site, Site#Inverter and
        /// Site#Inverter#Meter in any visiting order. If the parent ID is not in the list, the
        /// indexer throws and the channel gets no entry.
        /// </summary>
        private void AddWithParents(CimChannel channel, Dictionary<int, string> fullHirarchiecalNames, CimChannelList channelList)
        {
            try
            {
                if (fullHirarchiecalNames.ContainsKey(channel.ID))
                {
                    return;
                }

                if (channel.ParentId == -1)
                {
                    fullHirarchiecalNames.Add(channel.ID, channel.Name);
                }
                else if (fullHirarchiecalNames.ContainsKey(channel.ParentId) && !fullHirarchiecalNames
                             .ContainsKey(channel.ID))
                {
                    fullHirarchiecalNames.Add(channel.ID, fullHirarchiecalNames[channel.ParentId] + "#" + channel.Name);
                }
                else
                {
                    foreach (var channelParent in channelList.Values)
                    {
                        if (channelParent.ID == channel.ParentId)
                        {
                            AddWithParents(channelParent, fullHirarchiecalNames, channelList);
                            break;
                        }
                    }

                    fullHirarchiecalNames.Add(channel.ID,
                        fullHirarchiecalNames[channel.ParentId] + "#" + channel.Name);
                }
            }
            catch
            {
                //ignore
            }
        }

        #region request processing

        /// <summary>
        /// Handles one request on a pool thread: optional credential check, POST and path check,
        /// XML parse, dispatch on Header/Verb and Header/Noun. It then writes the response and
        /// updates LastRequest and LastResponse. statusCode starts at 501 and responseString empty,
        /// so a verb other than get or create is answered 501 with an empty body.
        /// </summary>
        private void ProcessRequest(object o)
        {
            var statusCode = HttpStatusCode.NotImplemented;
            string responseString = "";

            HttpListenerContext context = o as HttpListenerContext;
            if (context == null)
            {
                return;
            }

            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;

            string body = "";
            string tranferCharset = "";
            string hostAddress = "";
            string url = "";
            try
            {
                url = request.RawUrl;

                hostAddress = context.Request.RemoteEndPoint == null
				? string.Empty
				: context.Request.RemoteEndPoint.ToString();

                string[] requestUrlDivided = url.Split('/');
                
                // The listener already demands Basic credentials; only with LocalUseAuthentication
                // are they compared with the configured user, and a mismatch gets a bare 401 with
                // no body and no LastRequest update.
                if (_Property_Connection.LocalUseAuthentication)
                {
                    //check requestor identity
                    bool allowed = false;
                    if (context.User != null)
                    {
                        // The cast holds because the listener's scheme is Basic, for which
                        // HttpListener supplies an HttpListenerBasicIdentity.
                        var identity = ((HttpListenerBasicIdentity) context.User.Identity);
                        allowed = IsValidUser(ref identity);
                    }

                    if (!allowed)
                    {
                        response.StatusCode = 401; //Unauthorized
                        response.Close();
                        return;
                    }
                }

                if (request.HttpMethod.Equals("POST"))
                {
                    // Matches /cim and /cim/anything but not /cimx or /other/cim. RawUrl includes
                    // any query string, so /cim?x=1 matches neither test and gets 404.
                    if(url.StartsWith("/" + cimUrlResource + "/") || url.Equals("/" + cimUrlResource))
                    {
                        try
                        {
                            using (Stream requestStream = request.InputStream)
                            {
                                // The body is decoded with the content encoding the request
                                // declares.
                                using (StreamReader reader = new StreamReader(requestStream, request.ContentEncoding))
                                {
                                    try
                                    {
                                        //xml string
                                        string channelId = "";
                                        body = reader.ReadToEnd();
                                        // Text that is not well-formed XML makes Parse throw; the
                                        // catch below answers 500 with LocalErrorInProcessing.
                                        XElement message = XElement.Parse(body);
                                        if (message == null)
                                        {
                                            statusCode = HttpStatusCode.BadRequest;
                                            responseString = CreateResponse_Error("n.a.", "Could not parse XML");
                                        }
                                        else
                                        {
                                            XElement header = message.Element("Header");
                                            if (header == null)
                                            {
                                                statusCode = HttpStatusCode.BadRequest;
                                                responseString = CreateResponse_Error(CimErrorCodes.MandatoryHeaderElementsMissing);
                                            }
                                            else
                                            {
                                                // Verb and Noun are compared after ToLower, so Get
                                                // and GET act like get. get always goes to the
                                                // configuration handler whatever the Noun; create is
                                                // split further by Noun.
                                                XElement verb = header.Element("Verb");
                                                if (verb == null)
                                                {
                                                    statusCode = HttpStatusCode.BadRequest;
                                                    responseString = CreateResponse_Error(CimErrorCodes.VerbElementNotFoundInMessage);
                                                }
                                                else if (verb.Value.ToLower().Equals("get"))
                                                {
                                                    //handle response
                                                    if (!HandleRequest_GetConfiguration(message, out responseString, out statusCode, out channelId))
                                                    {
                                                        PrintHandlingError("getConfiguration", responseString, statusCode, channelId, body);
                                                    }
                                                }
                                                else if (verb.Value.ToLower().Equals("create"))
                                                {
                                                    // Nouns are matched as lowercase text, so
                                                    // MeterReadSchedule, EndDeviceControl and
                                                    // MeterReadings are accepted in any letter case.
                                                    XElement noun = header.Element("Noun");
                                                    if (noun == null)
                                                    {
                                                        statusCode = HttpStatusCode.BadRequest;
                                                        responseString = CreateResponse_Error(CimErrorCodes.NounElementNotFoundInMessage);
                                                    }
                                                    else if (noun.Value.ToLower().Equals("meterreadschedule"))
                                                    {
                                                        //handle response
                                                        if (!HandleRequest_MeterReadSchedule(message, header, out responseString, out statusCode, out channelId))
                                                        {
                                                            PrintHandlingError("MeterReadSchedule", responseString, statusCode, channelId, body);
                                                        }
                                                    }
                                                    else if (noun.Value.ToLower().Equals("enddevicecontrol"))
                                                    {
                                                        //handle response
                                                        if (!HandleRequest_ControlDevices(message, header, out responseString, out statusCode, out channelId))
                                                        {
                                                            PrintHandlingError("EndDeviceControl", responseString, statusCode, channelId, body);
                                                        }
                                                    }
                                                    else if (noun.Value.ToLower().Equals("meterreadings"))
                                                    {
                                                        //handle response
                                                        if (!HandleRequest_MeterReadings(message, header, out responseString, out statusCode, out channelId))
                                                        {
                                                            PrintHandlingError("MeterReadings", responseString, statusCode, channelId, body);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        statusCode = HttpStatusCode.BadRequest;
                                                        responseString = CreateResponse_Error(CimErrorCodes.InvalidNoun);
                                                    }
                                                }
                                            }
                                        }

                                        // Each handler reports a missing mandatory element through
                                        // channelId. Any such name replaces the handler's reply
                                        // with 400 MandatoryPayloadElementsMissing, even when a
                                        // partial answer had been built. The element name itself
                                        // only reaches the debug output via PrintHandlingError.
                                        if(channelId != "")
                                        {
                                            statusCode = HttpStatusCode.BadRequest;
                                            responseString = CreateResponse_Error(CimErrorCodes.MandatoryPayloadElementsMissing);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        statusCode = HttpStatusCode.InternalServerError;
                                        responseString = CreateResponse_Error(CimErrorCodes.LocalErrorInProcessing);
                                        PrintMessageToDebugSp("Error parsing request: " + ex.Message, true, false);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // Reached when opening or reading the input stream fails outside the
                            // inner handler; answered 500 with MandatoryRequestElementsMissing.
                            statusCode = HttpStatusCode.InternalServerError;
                            responseString = CreateResponse_Error(CimErrorCodes.MandatoryRequestElementsMissing);
                        }
                    }
                    else //url not valid
                    {
                        statusCode = HttpStatusCode.NotFound;
                        responseString = CreateResponse_Error("n.a.", "Invalid Request - url not valid");
                    }
                    
                }
                else //request is not a post
                {
                    statusCode = HttpStatusCode.BadRequest;
                    responseString = CreateResponse_Error("n.a.", "Invalid Request - only POST requests are supported.");
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("ProcessRequest() Exception: " + e.Message, true, false);
                statusCode = HttpStatusCode.InternalServerError;
                responseString = CreateResponse_Error(CimErrorCodes.LocalErrorInProcessing);
            }

            // Every path except the 401 one above ends here. LastRequest records caller, URL and
            // raw body, and the body is empty if reading failed.
            SendResponseString(response, statusCode, responseString);

            _spOutLastRequest?.SendValue($"{hostAddress} requested url {url} with body content \r\n {body}");
            _spOutLastResponse?.SendValue(responseString);
        }

        /// <summary>
        /// Collects point-in-time requests into requestedValues, keyed by meter mRID with a list of
        /// ReadingType refs, then answers them from cached channel values. A Readings entry counts
        /// only when timePeriod start and end hold identical text; a range sets 501 but is
        /// otherwise skipped. Missing elements are recorded by name, the last found wins, and
        /// scanning continues.
        /// </summary>
        private bool HandleRequest_MeterReadings(XElement message, XElement header, out string responseString, out HttpStatusCode statusCode, out string requiredXmlElementNotFound)
        {
            responseString = "";
            statusCode = HttpStatusCode.OK;
            requiredXmlElementNotFound = "";

            Dictionary<string, List<string>> requestedValues = new Dictionary<string, List<string>>();

            XElement payload = message.Element("Payload");
            if (payload == null)
            {
                requiredXmlElementNotFound = "Payload";
            }
            else
            {
                IEnumerable<XElement> meterReadingsElement = payload.Elements("MeterReadings");
                if (meterReadingsElement == null)
                {
                    requiredXmlElementNotFound = "MeterReadings";
                }
                else
                {
                    IEnumerable<XElement> meterReadings = meterReadingsElement.Elements("MeterReading");
                    foreach (XElement meterReading in meterReadings)
                    {
                        if (meterReading == null)
                        {
                            requiredXmlElementNotFound = "MeterReading";
                        }
                        else
                        {
                            XElement meter = meterReading.Element("Meter");
                            if (meter == null)
                            {
                                requiredXmlElementNotFound = "Meter";
                            }
                            else
                            {
                                XElement mrid = meter.Element("mRID");
                                if (mrid == null)
                                {
                                    requiredXmlElementNotFound = "mRID";
                                }
                                else
                                {
                                    IEnumerable<XElement> readingsList = meterReading.Elements("Readings");
                                    if (readingsList == null)
                                    {
                                        requiredXmlElementNotFound = "Readings";
                                    }
                                    else
                                    {
                                        foreach (XElement readings in readingsList)
                                        {
                                            XElement readingType = readings.Element("ReadingType");
                                            if (readingType == null)
                                            {
                                                requiredXmlElementNotFound = "ReadingType";
                                            }
                                            else
                                            {
                                                XAttribute refAttribute = readingType.Attribute("ref");
                                                if(refAttribute == null)
                                                {
                                                    requiredXmlElementNotFound = "ReadingType.ref";
                                                }
                                                else
                                                {
                                                    XElement timePeriod = readings.Element("timePeriod");
                                                    if(timePeriod == null)
                                                    {
                                                        requiredXmlElementNotFound = "timePeriod";
                                                    }
                                                    else
                                                    {
                                                        XElement start = timePeriod.Element("start");
                                                        if(start == null)
                                                        {
                                                            requiredXmlElementNotFound = "start";
                                                        }
                                                        else
                                                        {
                                                            XElement end = timePeriod.Element("end");
                                                            if(end == null)
                                                            {
                                                                requiredXmlElementNotFound = "end";
                                                            }
                                                            else if(start.Value.Equals(end.Value))
                                                            {
                                                                // Example: two Readings for mRID M1 with refs R1 and
                                                                // R2 give requestedValues[M1] = [R1, R2]; a ref
                                                                // requested twice is listed twice.
                                                                if(!requestedValues.ContainsKey(mrid.Value))
                                                                {
                                                                    requestedValues.Add(mrid.Value, new List<string>());
                                                                }
                                                                requestedValues[mrid.Value].Add(refAttribute.Value);
                                                            }
                                                            else
                                                            {
                                                                //cyclic reading not supported yet
                                                                statusCode = HttpStatusCode.NotImplemented;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Any collected request overrides an earlier 501 set by a range entry; with nothing
            // collected the reply is 501 UnsupportedReadingType.
            if(requestedValues.Count > 0)
            {
                if(CreateXml_MeterReadingsResponse(requestedValues, out responseString))
                {
                    statusCode = HttpStatusCode.OK;
                }
                else
                {
                    statusCode = HttpStatusCode.InternalServerError;
                    responseString = CreateResponse_Error(CimErrorCodes.LocalErrorInProcessing);
                }
            }
            else
            {
                statusCode = HttpStatusCode.NotImplemented; 
                responseString = CreateResponse_Error(CimErrorCodes.UnsupportedReadingType);
            }



            // A false result makes ProcessRequest log the exchange; a recorded missing element
            // then also replaces the reply with 400.
            return ((statusCode == HttpStatusCode.OK) && (string.IsNullOrEmpty(requiredXmlElementNotFound)));
        }

        /// <summary>
        /// For each EndDeviceControl, matches the EndDeviceControlType ref against the commands in
        /// each target device's capabilities and pushes that command's value through the device's
        /// command shared property. Devices with an unknown mRID or no matching command go into
        /// failedDevices. The reply then reports PARTIAL with one event per failed mRID, while the
        /// HTTP status stays 200.
        /// </summary>
        private bool HandleRequest_ControlDevices(XElement message, XElement header, out string responseString, out HttpStatusCode statusCode, out string requiredXmlElementNotFound)
        {
            responseString = "";
            statusCode = HttpStatusCode.OK;
            requiredXmlElementNotFound = "";

            Dictionary<string, CimChannel> failedDevices = new Dictionary<string, CimChannel>();

            XElement payload = message.Element("Payload");
            if (payload == null)
            {
                requiredXmlElementNotFound = "Payload";
            }
            else
            {
                IEnumerable<XElement> endDeviceControls = payload.Elements("EndDeviceControl");
                if (endDeviceControls == null)
                {
                    requiredXmlElementNotFound = "EndDeviceControl";
                }
                else
                {
                    foreach (XElement endDeviceControl in endDeviceControls)
                    {
                        XElement drProgramMandatoryElement = endDeviceControl.Element("drProgramMandatory");
                        XElement issuerIdElement = endDeviceControl.Element("issuerID");
                        XElement replyAddress = header.Element("ReplyAddress");
                        XElement messageId = header.Element("MessageID");

                        XElement endDeviceControlType = endDeviceControl.Element("EndDeviceControlType");
                        if (endDeviceControlType == null)
                        {
                            requiredXmlElementNotFound = "EndDeviceControlType";
                        }
                        else
                        {
                            XAttribute reference = endDeviceControlType.Attribute("ref");
                            if (reference == null)
                            {
                                requiredXmlElementNotFound = "EndDeviceControlType.ref";
                            }
                            else
                            {
                                XElement endDevices = endDeviceControl.Element("EndDevices");
                                if (endDevices == null)
                                {
                                    requiredXmlElementNotFound = "EndDevices";
                                }
                                else
                                {
                                    IEnumerable<XElement> deviceCimIds = endDevices.Elements("mRID");
                                    if (deviceCimIds != null)
                                    {
                                        foreach (XElement cimId in deviceCimIds)
                                        {
                                            string devId = cimId.Value;
                                            CimChannel target = null;

                                            // Unknown mRIDs are stored with a null channel; only
                                            // the key is used when the error payload is built.
                                            if (allChannelsByCimId.ContainsKey(devId))
                                            {
                                                target = allChannelsByCimId[devId];
                                            }

                                            if (target == null)
                                            {
                                                if (!failedDevices.ContainsKey(devId))
                                                {
                                                    failedDevices.Add(devId, null);
                                                }
                                                continue;
                                            }

                                            // Same prefix rule as InitDynamicProperties, so the
                                            // shared-property name built below matches the one
                                            // created there.
                                            string chNamePrefix = $"{target.ParentId}#{target.Name}";
                                            if (_fullHirarchiecalNames.ContainsKey(target.ID))
                                            {
                                                chNamePrefix = _fullHirarchiecalNames[target.ID];
                                            }

                                            SharedProperty sp;
                                            bool resolved = false;
                                            foreach (int capa in target.Capabilities)
                                            {
                                                var cmd = GetCommand(capa, _Property_DeviceControlCommands);
                                                // The first capability whose command reference
                                                // equals the requested ref wins. A shared property
                                                // that cannot be found still counts as resolved, so
                                                // that device is not reported as failed.
                                                if (cmd != null && cmd.CommandReference.Equals(reference.Value))
                                                {
                                                    var spName = HelperFunctions.GetSpNameFromDeviceCommand(chNamePrefix, cmd.Name);
                                                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                                                    if (sp != null)
                                                    {
                                                        sp.SendValue(cmd.Value.DataPointValue);
                                                    }
                                                    resolved = true;
                                                    break;
                                                }
                                            }

                                            if(!resolved)
                                            {
                                                PrintMessageToDebugSp("unsupported control command received for device " + target.Name + ": " + reference.Value, true, false);
                                                if (!failedDevices.ContainsKey(devId))
                                                {
                                                    failedDevices.Add(devId, target);
                                                }
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // The reply is built whether or not elements were missing; when
            // requiredXmlElementNotFound is set, ProcessRequest replaces it with 400.
            CreateXml_EndDeviceControlResponse(failedDevices, out responseString);

            return ((failedDevices.Count == 0) && (statusCode == HttpStatusCode.OK) && (string.IsNullOrEmpty(requiredXmlElementNotFound)));
        }

        /// <summary>
        /// Answers a schedule request with the current readings of the named usage points. When
        /// TimeSchedule carries a full scheduleInterval, it also adds, updates or removes the
        /// accelerated-sending subscription. TimeSchedule itself is optional; without it only the
        /// immediate readings are returned.
        /// </summary>
        private bool HandleRequest_MeterReadSchedule(XElement message, XElement header, out string responseString, out HttpStatusCode statusCode, out string requiredXmlElementNotFound)
        {
            responseString = "";
            statusCode = HttpStatusCode.OK;
            requiredXmlElementNotFound = "";

            XElement replyAddress = header.Element("ReplyAddress");
            XElement messageIdElement = header.Element("MessageID");

            XElement payload = message.Element("Payload");
            if (payload == null)
            {
                requiredXmlElementNotFound = "Payload";
            }
            else
            {
                XElement meterReadSchedule = payload.Element("MeterReadSchedule");
                if (meterReadSchedule == null)
                {
                    requiredXmlElementNotFound = "MeterReadSchedule";
                    // Returns at once with an empty reply; ProcessRequest replaces it with 400
                    // because the element name is set.
                    return false;
                }

                XElement timeSchedule = meterReadSchedule.Element("TimeSchedule");
                XElement startTime = null;
                XElement endTime = null;
                XElement recurrencePeriod = null;

                if (timeSchedule != null)
                {
                    recurrencePeriod = timeSchedule.Element("recurrencePeriod");
                    if (recurrencePeriod == null)
                    {
                        requiredXmlElementNotFound = "recurrencePeriod";
                    }
                    else
                    {
                        XElement scheduleInterval = timeSchedule.Element("scheduleInterval");
                        if (scheduleInterval == null)
                        {
                            requiredXmlElementNotFound = "scheduleInterval";
                        }
                        else
                        {
                            // start and end are only read when recurrencePeriod exists, so both
                            // being non-null further down also means a recurrence period is
                            // present.
                            startTime = scheduleInterval.Element("start");
                            endTime = scheduleInterval.Element("end");

                            if (startTime == null)
                            {
                                requiredXmlElementNotFound = "scheduleInterval.start";
                            }

                            if (endTime == null)
                            {
                                requiredXmlElementNotFound = "scheduleInterval.end";
                            }
                        }
                    }
                }

                IEnumerable<XElement> usagePoints = meterReadSchedule.Elements("UsagePoint");
                if (usagePoints == null || usagePoints.Count() == 0)
                {
                    requiredXmlElementNotFound = "UsagePoint";
                }
                else
                {
                    List<string> requestedSites = new List<string>();

                    foreach (XElement usagePoint in usagePoints)
                    {
                        XElement names = usagePoint.Element("Names");
                        if (names == null)
                        {
                            requiredXmlElementNotFound = "UsagePoint.Names";
                        }
                        else
                        {
                            XElement name = names.Element("name");
                            if (name == null)
                            {
                                requiredXmlElementNotFound = "UsagePoint.Names.name";
                            }
                            else
                            {
                                // Names/name holds the site CimId; e.g. name S1 targets the
                                // Property channel whose CimId is S1.
                                requestedSites.Add(name.Value);
                            }
                        }
                    }

                    //check if site exists, add accelerated transmission
                    bool subscriptionOk = true;

                    // A subscription failure does not fail the request; it only turns the reply
                    // into PARTIAL with code 5.1.
                    if (startTime != null && endTime != null)
                    {
                        subscriptionOk = ProcessSubscription(requestedSites, replyAddress, messageIdElement, startTime, endTime, recurrencePeriod);
                        PrintMessageToDebugSp("Added subscription for sites " + string.Join(";", requestedSites), false, true);
                    }

                    if (CreateXml_MeterReadScheduleResponse(requestedSites, subscriptionOk, out responseString))
                    {
                        statusCode = HttpStatusCode.OK;
                        PrintMessageToDebugSp("Created accelerated transmission response for sites " + string.Join(";", requestedSites), false, true);
                    }
                    else
                    {
                        // CreateXml_MeterReadScheduleResponse reports failure when none of the
                        // requested sites exists, giving 404 InvalidUsagePoint.
                        statusCode = HttpStatusCode.NotFound;
                        responseString = CreateResponse_Error(CimErrorCodes.InvalidUsagePoint);
                    }
                }
            }

            return ((statusCode == HttpStatusCode.OK) && (string.IsNullOrEmpty(requiredXmlElementNotFound)));
        }

        /// <summary>
        /// Applies one schedule to each requested site under _subscriptionsLock. An end time still
        /// ahead adds or updates the entry for the message id; one already past removes it, which
        /// is how a client unsubscribes. An unknown site or a per-site exception sets the result to
        /// false while the remaining sites are processed; a full queue sets false and ends the
        /// loop.
        /// </summary>
        private bool ProcessSubscription(List<string> requestedSites, XElement replyAddress, XElement subscriptionIdElement, XElement scheduleIntervallStart,
            XElement scheduleIntervallEnd, XElement recurrencePeriod)
        {
            bool result = true;
            string subscriptionId = subscriptionIdElement.Value;

            if (replyAddress == null)
            {
                PrintMessageToDebugSp("No reply address defined.", true, false);
                return false;
            }

            int recurancePeriodValue;
            if (recurrencePeriod != null)
            {
                // recurrencePeriod is seconds between sends, e.g. 60 means one message per minute.
                // This conversion and the Convert.ToDateTime calls below (current culture) throw
                // on unparsable text, which reaches ProcessRequest's catch and yields 500.
                recurancePeriodValue = Convert.ToInt32(recurrencePeriod.Value);
            }
            else
            {
                PrintMessageToDebugSp("Error converting recurrencePeriod.", true, false);
                return false;
            }

            DateTime startTime;

            if (scheduleIntervallStart != null)
            {
                startTime = Convert.ToDateTime(scheduleIntervallStart.Value);
            }
            else
            {
                PrintMessageToDebugSp("Error converting schedule start.", true, false);
                return false;
            }

            DateTime endTime;

            if (scheduleIntervallEnd != null)
            {
                endTime = Convert.ToDateTime(scheduleIntervallEnd.Value);
            }
            else
            {
                PrintMessageToDebugSp("Error converting schedule end.", true, false);
                return false;
            }

            lock (_subscriptionsLock)
            {
                try
                {
                    foreach (var site in requestedSites)
                    {
                        if (!CheckSiteExists(site))
                        {
                            PrintMessageToDebugSp("Subscription error. Site/UsagePoiunt " + site + " not found.", true, false);
                            result = false;
                            continue;
                        }

                        try
                        {
                            if (endTime > DateTime.Now)
                            {
                                bool subscriptionToBeAdded = true;
                                // subscriptionToBeAdded ends up true only when the site/id pair
                                // already exists, so the false branch creates a new entry and the
                                // true branch updates the existing one.
                                if (!_subscriptions.ContainsKey(site))
                                {
                                    subscriptionToBeAdded = false;
                                }
                                else if (!_subscriptions[site].ContainsKey(subscriptionId))
                                {
                                    subscriptionToBeAdded = false;
                                }

                                if (!subscriptionToBeAdded)
                                {
                                    //check capacity of subscription queue
                                    int itemsInQueue = 0;
                                    foreach(var domain in _subscriptions.Values)
                                    {
                                        itemsInQueue += domain.Count;
                                    }
                                    // Counts entries across all sites, not sites. With size 10 and
                                    // 9 entries stored, 9 >= 9 refuses the new one; updates and
                                    // removals never pass through this check.
                                    if(itemsInQueue >= _Property_MaxSubscriptionQueueSize - 1) //Last element has to be kept free for unsubscribing
                                    {
                                        PrintMessageToDebugSp("Subscription queue full - do not add any more sites/usagePoints.", true, false);
                                        result = false;
                                        break;//we can not add any more subscriptions -> leave the loop
                                    }

                                    var newSubscription = new Subscription
                                    {
                                        ReplyAddress = replyAddress.Value,
                                        SubscriptionId = subscriptionId,
                                        Site = site,
                                        Interval = recurancePeriodValue,
                                        Start = startTime,
                                        End = endTime,
                                        LastTimeStamp = Environment.TickCount
                                    };

                                    if (!_subscriptions.ContainsKey(site))
                                    {
                                        _subscriptions.Add(site, new Dictionary<string, Subscription>());
                                    }
                                    _subscriptions[site].Add(subscriptionId, newSubscription);
                                }
                                else
                                {
                                    // An update changes timing only; ReplyAddress and
                                    // LastTimeStamp keep their earlier values, so the next send is
                                    // measured from the old timestamp with the new interval.
                                    _subscriptions[site][subscriptionId].Interval = recurancePeriodValue;
                                    _subscriptions[site][subscriptionId].Start = startTime;
                                    _subscriptions[site][subscriptionId].End = endTime;
                                    _subscriptions[site][subscriptionId].SubscriptionId = subscriptionId;
                                }
                            }
                            else //remove site and subscription id from subscription queue
                            {
                                // Removing a site's last id also removes the site key, so no empty
                                // inner dictionaries remain to distort the capacity count.
                                if (_subscriptions.ContainsKey(site))
                                {
                                    if (_subscriptions[site].ContainsKey(subscriptionId))
                                    {
                                        _subscriptions[site].Remove(subscriptionId);
                                    }

                                    if (_subscriptions[site].Count == 0)
                                    {
                                        _subscriptions.Remove(site);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("Exception adding/removing/updating site/usagePoints " + site + " to/from subscription queue: " + ex.Message, true, false);
                            result = false;
                        }
                    }
                }
                catch
                {
                    //ignore
                }
            }

            return result;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of the requested name with the CimId of the Property
        /// channels collected by FillChannelMap.
        /// </summary>
        private bool CheckSiteExists(string site)
        {
            bool found = false;
            foreach (var channel in _sites)
            {
                if (channel.CimId.Equals(site))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Writes request body and reply to the trace as one error entry; newlines are stripped
        /// from both, and the missing-element name is added when one was recorded.
        /// </summary>
        private void PrintHandlingError(string requestName, string responseString, HttpStatusCode statusCode, string requiredXmlElementNotFound, string body)
        {
            string message = string.Format("Request {0} handling error:",requestName);
            string missingElement = (!string.IsNullOrEmpty(requiredXmlElementNotFound)) ? " Required xml field "+ requiredXmlElementNotFound + " not found." : "";
            PrintMessageToDebugSp(string.Format("{0}{1}\r\n -> Request: {2}\r\n <- Response: {3}", message, missingElement, body.Replace("\n",""), responseString.Replace("\r\n", "")), true, false);
        }

        /// <summary>
        /// Treats the text of Request/ID as a site CimId and answers with that site's
        /// EndDeviceConfig, or 404 InvalidUsagePoint when no site matches.
        /// </summary>
        private bool HandleRequest_GetConfiguration(XElement message, out string responseString, out HttpStatusCode statusCode, out string requiredXmlElementNotFound)
        {
            responseString = "";
            statusCode = HttpStatusCode.OK;
            requiredXmlElementNotFound = "";

            XElement request = message.Element("Request");
            if (request == null)
            {
                requiredXmlElementNotFound = "Request";
            }
            else
            {
                XElement id = request.Element("ID");
                if (id == null)
                {
                    requiredXmlElementNotFound = "ID";
                }
                else
                {
                    XAttribute idType = id.Attribute("idType");
                    XAttribute idAuthority = id.Attribute("idAuthority");
                    string cmiId = id.Value;
                    if (cmiId == null)
                    {
                        statusCode = HttpStatusCode.BadRequest;
                        responseString = CreateResponse_Error(CimErrorCodes.InvalidUsagePoint);
                    }
                    else if (CreateResponse_SiteConfig(cmiId, out responseString))
                    {
                        statusCode = HttpStatusCode.OK;
                    }
                    else
                    {
                        statusCode = HttpStatusCode.NotFound;
                        responseString = CreateResponse_Error(CimErrorCodes.InvalidUsagePoint);
                    }
                }
            }

            return ((statusCode == HttpStatusCode.OK) && (string.IsNullOrEmpty(requiredXmlElementNotFound)));
        }

        #endregion

        #region create responses
        /// <summary>
        /// Wraps the meter-readings payload in a reply. The result follows
        /// CreateXml_PayloadMeterReadings, which reports false only when no sites exist; an
        /// exception while building also returns false.
        /// </summary>
        private bool CreateXml_MeterReadingsResponse(Dictionary<string, List<string>> requestedValues, out string responseString)
        {
            bool result = false;
            responseString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "reply"),
                    new XElement("Noun", "MeterReadings")
                );

                XElement payload = CreateXml_PayloadMeterReadings(requestedValues, out result);

                XElement requestMessage = new XElement("ResponseMessage", header, payload);
                responseString = requestMessage.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Builds the unsolicited message the update thread posts: Verb created, Noun
        /// MeterReadings, and the subscription's message id, with current readings of the given
        /// sites. Returns false when none of those sites is found.
        /// </summary>
        private bool CreateXml_SubscriptionReadings(List<string> subscribedSites, string subscriptionId, out string xmlString)
        {
            bool result = false;
            xmlString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "created"),
                    new XElement("Noun", "MeterReadings"),
                    new XElement("MessageID", subscriptionId)
                    );

                XElement payload = CreateXml_PayloadMeterReadingsForSites(subscribedSites, out result);

                XElement requestMessage = new XElement("Message", header, payload);
                xmlString = requestMessage.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        private bool CreateXml_LoadControlFinishedReadings(string replyAddress, string messageId, List<LoadControl> loadControls, out string xmlString)
        {
            bool result = false;
            xmlString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "created"),
                    new XElement("Noun", "MeterReadings"),
                    new XElement("MessageID", messageId)
                    );

            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The Reply carries OK or PARTIAL from the subscription outcome, with code 0.0 or 5.1 from
        /// _ErrorCodes; the returned flag only tells whether any requested site was found.
        /// </summary>
        private bool CreateXml_MeterReadScheduleResponse(List<string> requestedSites, bool subscriptionOk, out string responseString)
        {
            bool result = false;
            responseString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "reply"),
                    new XElement("Noun", "MeterReadSchedule")
                    );

                XElement responseHeader = new XElement("Reply",
                        new XElement("Result", subscriptionOk ? "OK" : "PARTIAL"),
                        new XElement("Error", new XElement("code", (subscriptionOk ? "0.0" : _ErrorCodes[CimErrorCodes.UnableToProcessTheRequestHighSystemActivityLevel].Code)))
                        );

                XElement payload = CreateXml_PayloadMeterReadingsForSites(requestedSites, out result);

                XElement responseMessage = new XElement("ResponseMessage", header, responseHeader, payload);
                responseString = responseMessage.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// For each requested site found in _sites, walks to its usage-point grandchildren and
        /// emits one MeterReading per usage point with a Readings entry per value channel. Site S1
        /// whose one child holds U1 (2 value channels) and U2 (1) yields two MeterReadings with 2
        /// and 1 Readings. Unknown sites add nothing.
        /// </summary>
        private XElement CreateXml_PayloadMeterReadingsForSites(List<string> requestedSites, out bool atLeastOneSiteFound)
        {
            atLeastOneSiteFound = false;
            List<XElement> meterReadingList = new List<XElement>();
            // Local time in the sortable pattern yyyy-MM-ddTHH:mm:ss with no offset; one stamp is
            // shared by every reading in the message.
            string time = DateTime.Now.ToString("s");

            foreach (string requestedSite in requestedSites)
            {
                foreach (var site in _sites)
                {

                    if (site.CimId.Equals(requestedSite))
                    {
                        atLeastOneSiteFound = true;

                        //solar channel
                        foreach (var solarChannel in site.Childs)
                        {
                            //usage point channel
                            foreach (var usagePointChannel in solarChannel.Childs)
                            {
                                List<XElement> readngsList = new List<XElement>();

                                //value channels
                                foreach (var valueChannel in usagePointChannel.Childs)
                                {
                                    XElement newReadings = new XElement("Readings",
                                        new XElement("reason", "inquiry"),
                                        new XElement("timeStamp", time),
                                        new XElement("value", valueChannel.LastValue),
                                        new XElement("ReadingQualities",
                                            new XElement("ReadingQualityType", new XAttribute("ref", "2.0.0"))
                                        ),
                                        new XElement("ReadingType", new XAttribute("ref", valueChannel.RedingTypeReference)));

                                    readngsList.Add(newReadings);
                                }

                                //meter reading
                                XElement meterReading = new XElement("MeterReading",
                                    new XElement("Meter", new XElement("mRID", usagePointChannel.CimId)),
                                    readngsList
                                    );

                                meterReadingList.Add(meterReading);
                            }
                        }
                        // Stops at the first site with that CimId, so duplicates are never
                        // reported twice.
                        break;
                    }
                }
            }

            XElement payload = new XElement("Payload", new XElement("MeterReadings", meterReadingList));
            return payload;
        }

        /// <summary>
        /// Produces OK with 0.0 when nothing failed, otherwise PARTIAL with code 0.1 and a payload
        /// listing the failed devices; an exception leaves responseString empty.
        /// </summary>
        private void CreateXml_EndDeviceControlResponse(Dictionary<string, CimChannel> failedDevices, out string responseString)
        {
            responseString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "reply"),
                    new XElement("Noun", "EndDeviceControl")
                    );

                XElement responseHeader = new XElement("Reply",
                        new XElement("Result", failedDevices.Count == 0 ? "OK" : "PARTIAL"),
                        new XElement("Error", new XElement("code",
                        failedDevices.Count == 0 ? "0.0" : _ErrorCodes[CimErrorCodes.PartialResult_AadditionalResultsConveyedInSeparateMessages].Code))
                    );

                XElement responseMessage;
                if (failedDevices.Count != 0)
                {
                    XElement payload = CreateXml_PayloadEndDeviceControlError(failedDevices);
                    responseMessage = new XElement("ResponseMessage", header, responseHeader, payload);
                }
                else
                {
                    responseMessage = new XElement("ResponseMessage", header, responseHeader);
                }

                responseString = responseMessage.ToString();
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// One EndDeviceEvent per failed mRID, all with the same timestamp and the same fixed
        /// event-type reference; the null element passed in is dropped by XElement and never
        /// appears in the output.
        /// </summary>
        private XElement CreateXml_PayloadEndDeviceControlError(Dictionary<string, CimChannel> failedDevices)
        {
            List<XElement> endDeviceEventList = new List<XElement>();
            string time = DateTime.Now.ToString("s");

            foreach (var devCimId in failedDevices.Keys)
            {
                bool signaled = false;
                XElement cimEndDeviceEvent = null;
                
                XElement endDeviceEvent = new XElement("EndDeviceEvent",
                    new XElement("mRID", devCimId),
                    new XElement("createdDateTime", time),
                    cimEndDeviceEvent,
                    new XElement("EndDeviceEventType", new XAttribute("ref", "15.26.83.79"))
                );

                endDeviceEventList.Add(endDeviceEvent);
            }

            XElement payload = new XElement("Payload", endDeviceEventList);
            return payload;
        }

        /// <summary>
        /// Walks every site down to its usage points and keeps those whose CimId was requested,
        /// emitting only the value channels whose ReadingType ref was asked for. Requested meters
        /// found nowhere produce no MeterReading. atLeastOneSiteFound becomes true as soon as any
        /// site exists, regardless of matches.
        /// </summary>
        private XElement CreateXml_PayloadMeterReadings(Dictionary<string, List<string>> requestedValues, out bool atLeastOneSiteFound)
        {
            atLeastOneSiteFound = false;
            List<XElement> meterReadingList = new List<XElement>();
            string time = DateTime.Now.ToString("s");

            //site
            foreach (var site in _sites)
            {
                atLeastOneSiteFound = true;

                //solar channel
                foreach (var solarChannel in site.Childs)
                {
                    //usage point channel
                    foreach (var usagePointChannel in solarChannel.Childs)
                    {
                        //requested capabilities at the meter?
                        if (requestedValues.ContainsKey(usagePointChannel.CimId))
                        {
                            List<XElement> readngsList = new List<XElement>();

                            //value channels
                            foreach (var valueChannel in usagePointChannel.Childs)
                            {
                                if (requestedValues[usagePointChannel.CimId].Contains(valueChannel.RedingTypeReference))
                                {
                                    // A channel that never received a value is reported as the
                                    // literal text null, whereas the subscription payload leaves
                                    // value empty.
                                    string value = "null";

                                    if (valueChannel.LastValue != null)
                                    {
                                        value = valueChannel.LastValue.ToString();
                                    }

                                    XElement newReadings = new XElement("Readings",
                                        new XElement("reason", "inquiry"),
                                        new XElement("timePeriod", new XElement("end", time), new XElement("start", time)),
                                        new XElement("value", value),
                                        new XElement("ReadingQualities",
                                            new XElement("ReadingQualityType", new XAttribute("ref", "2.0.0"))
                                        ),
                                        new XElement("ReadingType", new XAttribute("ref", valueChannel.RedingTypeReference)));

                                    readngsList.Add(newReadings);
                                }
                            }

                            //meter reading
                            XElement meterReading = new XElement("MeterReading",
                                new XElement("Meter", new XElement("mRID", usagePointChannel.CimId)),
                                readngsList
                                );

                            meterReadingList.Add(meterReading);
                        }
                    }
                }
            }

            XElement payload = new XElement("Payload", new XElement("MeterReadings", meterReadingList));
            return payload;
        }

        /// <summary>
        /// Describes each usage point of the matching site as an EndDevice: capability flags named
        /// by each command's CapabilityName with duplicates dropped, two Names entries, and a
        /// Registers list of ReadingType refs. result stays false when no site matches; the XML is
        /// still built, but the caller then answers 404.
        /// </summary>
        private bool CreateResponse_SiteConfig(string id, out string responseString)
        {
            bool result = false;
            responseString = "";

            try
            {
                XElement header = new XElement("Header",
                    new XElement("Verb", "reply"),
                    new XElement("Noun", "EndDeviceConfig")
                    );

                XElement responseHeader = new XElement("Reply",
                        new XElement("Result", "OK"),
                        new XElement("Error", new XElement("code", "0.0"))
                        );

                List<XElement> deviceMixUpList = new List<XElement>();

                foreach (var site in _sites)
                {
                    if (site.CimId.Equals(id))
                    {
                        result = true;

                        //solar channel
                        foreach (var solarChannel in site.Childs)
                        {
                            //usage point channel
                            foreach (var usagePointChannel in solarChannel.Childs)
                            {
                                //capabilities
                                List<XElement> capabilities = new List<XElement>();
                                List<string> addedCapabilites = new List<string>();
                                foreach (var capas in usagePointChannel.Capabilities)
                                {
                                    var dlyCap = GetCommand(capas, _Property_DeviceControlCommands);
                                    try
                                    {
                                        if (dlyCap != null && !addedCapabilites.Contains(dlyCap.CapabilityName))
                                        {
                                            addedCapabilites.Add(dlyCap.CapabilityName);
                                            // Element names come from configuration; one that is
                                            // not a valid XML name, e.g. containing a space, makes
                                            // the constructor throw, and the catch logs it and
                                            // leaves that capability out.
                                            XElement capabilityElement =
                                                new XElement(dlyCap.CapabilityName, true);
                                            capabilities.Add(capabilityElement);
                                        }
                                    }
                                    catch
                                    {
                                        PrintMessageToDebugSp("Invalid capability name for device control command " + dlyCap.Name + " (has to be XML conform without spaces): " + dlyCap.CapabilityName, true, false);
                                    }
                                }

                                //names
                                List<XElement> names = new List<XElement>();
                                // The first Names entry carries the usage point's Name, the second
                                // the CimId of its parent channel, each tagged with the configured
                                // NameTypeAuthority.
                                XElement nameServiceLocation = new XElement("Names",
                                    new XElement("name", usagePointChannel.Name),
                                    new XElement("NameType",
                                        new XElement("name", "Group type"),
                                        new XElement("NameTypeAuthority",
                                            new XElement("name", _Property_NameTypeAuthority))
                                        )
                                    );
                                names.Add(nameServiceLocation);

                                XElement nameUsagePoint = new XElement("Names",
                                    new XElement("name", solarChannel.CimId),
                                    new XElement("NameType",
                                        new XElement("name", "Room type"),
                                        new XElement("NameTypeAuthority",
                                            new XElement("name", _Property_NameTypeAuthority))
                                        )
                                    );
                                names.Add(nameUsagePoint);

                                //channels
                                List<XElement> channelList = new List<XElement>();
                                foreach (var valueChannel in usagePointChannel.Childs)
                                {
                                    XElement channel = new XElement("Channels",
                                        new XElement("ReadingType", new XAttribute("ref", valueChannel.RedingTypeReference)));
                                    channelList.Add(channel);
                                }


                                //device
                                XElement deviceMixUp = new XElement("EndDevice",
                                    new XElement("mRID", usagePointChannel.CimId),
                                    new XElement("isPan", true),
                                    new XElement("EndDeviceInfo",
                                        new XElement("capability", capabilities)
                                    ),
                                    names,
                                    new XElement("Registers",
                                        channelList
                                        )
                                );
                                deviceMixUpList.Add(deviceMixUp);
                            }
                        }
                        break;
                    }
                }

                XElement payload = new XElement("Payload", new XElement("EndDeviceConfig", deviceMixUpList));

                XElement responseMessage = new XElement("ResponseMessage", header, responseHeader, payload);
                responseString = responseMessage.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Looks up code and text in _ErrorCodes; an enum member without an entry throws
        /// KeyNotFoundException here, and the caller receives the exception.
        /// </summary>
        private string CreateResponse_Error(CimErrorCodes cimCode)
        {
            string code = _ErrorCodes[cimCode].Code;
            string details = _ErrorCodes[cimCode].Details;

            return CreateResponse_Error(code, details);
        }

        /// <summary>
        /// Every fault reply has the same shape: Reply/Result FAILED, Error/code and details. The
        /// string overload serves messages with no table entry, which pass n.a. as the code.
        /// </summary>
        private string CreateResponse_Error(string code, string details)
        {
            XElement faultMessage = new XElement("FaultMessage",
                new XElement("Reply",
                        new XElement("Result", "FAILED")
                    ),
                new XElement("Error",
                        new XElement("code", code)
                    ),
                new XElement("details", details)
                );

            return faultMessage.ToString();
        }

        #endregion

        #endregion

        #region webserver

        /// <summary>
        /// Ordinal comparison of user name and password with the configured local credentials; both
        /// must match.
        /// </summary>
        private bool IsValidUser(ref HttpListenerBasicIdentity user)
        {
            //check credentials
            return (((user.Name == _Property_Connection.LocalUser) && (user.Password == _Property_Connection.LocalPassword)));
        }

        /// <summary>
        /// Returns the message unchanged; status does not affect the result.
        /// </summary>
        public object GetErrorMessage(int status, string message)
        {
            return message;
        }

        /// <summary>
        /// Encodes as UTF-8 and sets ContentLength64 before writing, because HttpListener needs the
        /// length before the body is sent; a write failure, e.g. from a client that already
        /// disconnected, is only traced.
        /// </summary>
        private void SendResponseString(HttpListenerResponse response, HttpStatusCode statusCode, string responseString)
        {

            try
            {
                var buffer = Encoding.UTF8.GetBytes(responseString);
                response.StatusCode = (int)statusCode;
                response.ContentLength64 = buffer.Length;
                var output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);
                output.Close();
                response.Close();
                return;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }



        #endregion

        #region accelerated meter reading handling

        /// <summary>
        /// Runs once per second until StopRequested. Under the subscription lock it finds due and
        /// expired entries, removes the expired ones and groups due sites by message id. The HTTP
        /// posts happen outside the lock, so slow reply addresses do not hold up request threads.
        /// It then collects load controls older than five minutes, reports them and removes them.
        /// </summary>
        public void UpdateThreadFunction()
        {

            // Per message id, the reply address of the first due subscription seen in this pass.
            var subscriptionSites = new Dictionary<string, string>();           //<subscriptionId, replyAddress>
            // Per message id, the sites due in this pass, so a single message covers all sites of
            // one subscription that fall due together.
            var subscriptionValues = new Dictionary<string, List<string>>();

            var loadControls = new List<LoadControl>();

            while (!StopRequested)
            {
                UpdateThreadWorking = true;
                subscriptionSites.Clear();
                subscriptionValues.Clear();

                lock (_subscriptionsLock)
                {
                    try
                    {
                        var subscriptionSitesOutdated = new Dictionary<string, List<string>>();
                        
                        foreach (var site in _subscriptions.Keys)
                        {
                            foreach (var subscription in _subscriptions[site].Values)
                            {
                                try
                                {
                                    // Expired ids are only noted here and removed after the loop,
                                    // because removing from a dictionary while enumerating it
                                    // throws.
                                    if (subscription.End < DateTime.Now)
                                    {
                                        if (!subscriptionSitesOutdated.ContainsKey(site))
                                        {
                                            subscriptionSitesOutdated.Add(site, new List<string>());
                                        }
                                        subscriptionSitesOutdated[site].Add(subscription.SubscriptionId);
                                    }
                                    else if (TimeFunctions.IsTimeoutEllapsed(subscription.LastTimeStamp, subscription.Interval * 1000))
                                    {
                                        // Interval is seconds, so Interval 30 falls due once 30000
                                        // ms of tick count have passed. The timestamp is reset
                                        // when the entry is chosen, before the send, so a failed
                                        // post is not retried until the next interval.
                                        subscription.LastTimeStamp = Environment.TickCount;
                                        string id = subscription.SubscriptionId;

                                        if (!subscriptionValues.ContainsKey(id))
                                        {
                                            subscriptionValues.Add(id, new List<string>());
                                        }
                                        subscriptionValues[id].Add(subscription.Site);

                                        if (!subscriptionSites.ContainsKey(id))
                                        {
                                            subscriptionSites.Add(id, subscription.ReplyAddress);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true, false);
                                }
                            }
                        }

                        foreach (var s in subscriptionSitesOutdated.Keys)
                        {
                            foreach (var id in subscriptionSitesOutdated[s])
                            {
                                if (_subscriptions.ContainsKey(s))
                                {
                                    if (_subscriptions[s].ContainsKey(id))
                                    {
                                        _subscriptions[s].Remove(id);
                                    }
                                    if (_subscriptions[s].Count == 0)
                                    {
                                        _subscriptions.Remove(s);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true, false);
                    }
                }

                // Posts are made after the lock is released; an exception for one subscription is
                // swallowed so the others are still sent.
                foreach (var id in subscriptionValues.Keys)
                {
                    try
                    {
                        SendAcceleratedMeterReadings(id, subscriptionSites[id], subscriptionValues[id]);
                    }
                    catch
                    {
                        //ignore
                    }
                }

                lock (_loadControlsLock)
                {
                    try
                    {
                        foreach (var plant in _loadControls.Keys)
                        {
                            foreach (var loadControl in _loadControls[plant].Values)
                            {
                                // 300000 ms is five minutes since the load control's TimeStamp.
                                if (TimeFunctions.IsTimeoutEllapsed(loadControl.TimeStamp, 300000))
                                {
                                    loadControls.Add(loadControl);
                                }
                            }
                        }

                        SendLoadControlResult(loadControls);

                        foreach (var loadControl in loadControls)
                        {
                            // The entry is looked up by the channel CimId and then the issuer id;
                            // a site key left with no entries is removed as well.
                            var loadChannel = loadControl.Channel.CimId;
                            var issuerId = loadControl.IssureId;
                            if (_loadControls.ContainsKey(loadChannel))
                            {
                                if (_loadControls[loadChannel].ContainsKey(issuerId))
                                {
                                    _loadControls[loadChannel].Remove(issuerId);
                                }
                                if (_loadControls[loadChannel].Count == 0)
                                {
                                    _loadControls.Remove(loadChannel);
                                }
                            }
                        }
                    }
                    catch
                    {
                        //ignore
                    }
                }

                UpdateThreadWorking = false;
                // This pause sets the resolution of every interval check: an Interval of 5 s fires
                // between 5 and about 6 s after the previous send.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Groups the given load controls by reply address and then by message id, so one message
        /// is built per address and id pair, each posted with the remote credentials.
        /// </summary>
        private void SendLoadControlResult(List<LoadControl> loadControls)
        {
            Dictionary<string, Dictionary<string, List<LoadControl>>> replyAdressSortedLoadControls = new Dictionary<string, Dictionary<string, List<LoadControl>>>();

            foreach (var loadControl in loadControls)
            {
                if (!replyAdressSortedLoadControls.ContainsKey(loadControl.ReplyAddress))
                {
                    replyAdressSortedLoadControls.Add(loadControl.ReplyAddress, new Dictionary<string, List<LoadControl>>());
                }
                if(!replyAdressSortedLoadControls[loadControl.ReplyAddress].ContainsKey(loadControl.MessageId))
                {
                    replyAdressSortedLoadControls[loadControl.ReplyAddress].Add(loadControl.MessageId, new List<LoadControl>());
                }
                replyAdressSortedLoadControls[loadControl.ReplyAddress][loadControl.MessageId].Add(loadControl);
            }

            foreach (var replyAddress in replyAdressSortedLoadControls.Keys)
            {
                foreach (var subscriptionId in replyAdressSortedLoadControls[replyAddress].Keys)
                {
                    string dataToBeSend;
                    if (CreateXml_LoadControlFinishedReadings(replyAddress, subscriptionId, loadControls, out dataToBeSend))
                    {
                        string result;
                        string responseError;
                        
                        if (!WebRequests.Request(replyAddress, RemoteAuthentication, null, dataToBeSend, 2000, WebRequestTypes.POST, QueryFormat.Xml, out result, out responseError))
                        {
                            PrintMessageToDebugSp("Error sending cyclic subscription xml: error=" + responseError + " / response=" + result, true, false);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error creating cyclic subscription xml - None of the subscribed sites found.", true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the created MeterReadings message for the due sites and posts it as XML to the
        /// reply address with the remote credentials and a 2000 timeout. Failures are only logged,
        /// and the subscription stays queued for its next interval.
        /// </summary>
        private void SendAcceleratedMeterReadings(string subscriptionId, string replyAddress, List<string> sites)
        {
            string dataToBeSend;
            if (CreateXml_SubscriptionReadings(sites, subscriptionId, out dataToBeSend))
            {
                string result;
                string responseError;

                if (!WebRequests.Request(replyAddress, RemoteAuthentication, null, dataToBeSend, 2000, WebRequestTypes.POST, QueryFormat.Xml, out result, out responseError))
                {
                    PrintMessageToDebugSp("Error sending cyclic subscription xml: error=" + responseError + " / response=" + result, true, false);
                }
            }
            else
            {
                PrintMessageToDebugSp("Error creating cyclic subscription xml - None of the subscribed sites found.", true, false);
            }
        }

        #endregion
        #endregion
    }
}
