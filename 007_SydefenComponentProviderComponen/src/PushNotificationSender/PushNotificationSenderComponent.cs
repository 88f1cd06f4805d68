/*
 * Drives notification delivery through one configured service: Pushover, Prowl, redOne or the
 * Sydefen portal. Configuration properties hold channels and recipients, and for every channel the
 * component creates shared properties. Some receive message text, trigger values, placeholder
 * values and attachments; others publish error, debug and delivery-state flags. Incoming values
 * are traced from the shared property name back to a channel through a name-to-ID map, formatted,
 * and handed to SendNotification on a background task, which calls the service-specific sender
 * once per recipient and logs each attempt to a history database. Timers run periodic connection
 * checks, acknowledgement polling and portal emergency resends, while redOne call events arrive
 * through a client callback and move each channel through a state machine. Switching the driver on
 * starts InitPushNotificationSender; switching it off, leaving simulation, turning off or
 * disposing queues CleanUp on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.PushNotificationSender;
using Sydefen.ComponentUtils.PushNotificationSender.Pushover;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.ComponentUtils.PushNotificationSender.Prowl;
using Sydefen.ComponentUtils.PushNotificationSender.redOne;
using Sydefen.ComponentUtils;
using Sydefen.Component.Definitions.Converter;
using Sydefen.Utils;
using System.IO;
using Sydefen.Utils.Formatting;
using Sydefen.Utils.Serialization;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Common;
using Sydefen.DataPackets.TelegramFormat;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.Components.PushNotificationSender
{
    /// <summary>
    /// Component that sends notifications through one configured service (Pushover, Prowl, redOne
    /// or the Sydefen portal). Each channel gets its own set of shared properties, and the service
    /// in use decides which extra per-channel properties exist.
    /// </summary>
    public class PushNotificationSenderComponent : SydefenComponent, IDataStoreAccess
    {
        /// <summary>
        /// Connection to the redOne server. InitRedOne creates it, or replaces an existing one, and
        /// CleanUp closes it. It stays null until the first InitRedOne, so SendNotification_RedOne
        /// checks for null before using it.
        /// </summary>
        private ComponentUtils.PushNotificationSender.redOne.redOne _redOneClient;
        /// <summary>
        /// Portal client. It is created by InitSydefenPushService during init, or on demand at the
        /// first send. CleanUp sets it to null, so the next send rebuilds it from the current
        /// configuration.
        /// </summary>
        private ComponentUtils.PushNotificationSender.SydefenPortal.SydefenPortalPushNotification _sydefenClient;
        /// <summary>
        /// Each timer field is null while stopped. Every *_Start method stops an existing instance
        /// first, so each field holds at most one running timer.
        /// </summary>
        private System.Timers.Timer _TimerResendMessage;
        private System.Timers.Timer _TimerAcknowledgeCheck;
        private System.Timers.Timer _TimerConnectionCheck;
        /// <summary>
        /// CleanUp sets this flag and InitPushNotificationSender clears it. The timer callbacks
        /// read it, so a tick that races with shutdown neither runs a connection check nor restarts
        /// the acknowledgement timer.
        /// </summary>
        private bool _StopRequested = false;

        /// <summary>
        /// History store for sent notifications, usable between ConnectToDataStore and
        /// DisconnectFromDataStore. A channel keeps the row ID returned by AddNewHistoryEntry in
        /// DBID, so later state changes update that same row.
        /// </summary>
        private Sydefen.Utils.Database.PushNotificationSender.PushNotificationSenderDatabaseAccessLayer _DB = new PushNotificationSenderDatabaseAccessLayer();

        /// <summary>
        /// Runtime on/off state of the driver. AfterLoad and TurnOn load it from the DriverOnOff
        /// property, and the SpDriverOnOff shared property and the DriverOnOff trigger change it.
        /// SendNotification refuses to send while it is false.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Result of the last CheckConnection. ServiceStatus is sent only when this value flips.
        /// Under redOne, a false value makes the next check rebuild the client before asking the
        /// server.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// Maps a channel name to its channel ID as a string. Shared property handlers only know a
        /// property name, so they strip the suffix and use this map to find the channel in
        /// _Property_Channels. FillChannelMap rebuilds it whenever the channel list is loaded or
        /// changed.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        /// <summary>
        /// Snapshot of the configured service, taken right before CleanUp is queued. CleanUp reads
        /// this field rather than the live property, so it tears down the client type that was
        /// active when shutdown started.
        /// </summary>
        private Sydefen.Definitions.PushNotificationSender.ServiceType _serviceType = ServiceType.SydefenPortal;

        /// <summary>
        /// Component-wide outputs. DebugInfo and DebugError carry the text written by
        /// PrintMessageToDebugSp, LastNotification holds a timestamped summary of the last
        /// successful send, ServiceStatus holds the connection state, and SpDriverOnOff mirrors the
        /// driver switch.
        /// </summary>
        private SharedProperty _spOutDebugInfo;
        private SharedProperty _spOutDebugError;
        private SharedProperty _spOutLastMessage;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutServiceState;

        /// <summary>
        /// Input that accepts a NotificationRequestNetPacket. SPHandler_ExternalNotificationRequest
        /// sends it through a temporary channel built for the request, not through a configured
        /// one.
        /// </summary>
        private SharedProperty _spInExternalNotification;

        /// <summary>
        /// Typed wrappers around the stored property values. Each getter casts whatever is stored
        /// under its key, so every key must match one registered in InitStaticProperties, or the
        /// cast fails.
        /// </summary>
        public PushNotificationSenderChannelList _Property_Channels
        {
            get { return (PushNotificationSenderChannelList)this.GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public RecipientList _Property_Recipients
        {
            get { return (RecipientList)this.GetValue("Recipients"); }
            set { SetValue("Recipients", value); }
        }

        public ServiceConfiguration _Property_Service
        {
            get { return (ServiceConfiguration)this.GetValue("ServiceConfig"); }
            set { SetValue("ServiceConfig", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)this.GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Timeout in seconds. Each service call multiplies it by 1000, so the default of 5 becomes
        /// 5000 ms; the portal and redOne clients receive it when they are constructed.
        /// </summary>
        public int _Property_Timeout
        {
            get { return (int)this.GetValue("Timeout"); }
            set { SetValue("Timeout", value); }
        }

        /// <summary>
        /// Connection check interval in minutes. TimerConnectionCheck_Start turns the default 5
        /// into 300000 ms, and a value of 0 or less disables the periodic check.
        /// </summary>
        public int _Property_ServiceCheckInterval
        {
            get { return (int)this.GetValue("ServiceCheckInterval"); }
            set { SetValue("ServiceCheckInterval", value); }
        }

        /// <summary>
        /// Fixed identifier under which this component's history store is addressed through
        /// IDataStoreAccess.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "PushNotificationDB";
        }

        /// <summary>
        /// Binds the history layer to the given database access, passing this component's
        /// AutoIncrementID as a string key.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _DB.Initialize(this.AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        /// <summary>
        /// Registers the configuration properties with their defaults (empty channel and recipient
        /// lists, 5 s timeout, 5 min check interval, driver off) and the fixed shared properties.
        /// Per-channel shared properties are added later in InitDynamicProperties, because they
        /// depend on the channel list and the chosen service.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("Channels", typeof(Sydefen.Definitions.PushNotificationSender.PushNotificationSenderChannelList), (ushort)(ChannelPropertyTypes.CPT_Serializable |
                                                                                                                 ChannelPropertyTypes.CPT_CYTEZACollection),
                                                                                                                    new Sydefen.Definitions.PushNotificationSender.PushNotificationSenderChannelList());
            this.AddProperty("Recipients", typeof(Sydefen.Definitions.PushNotificationSender.RecipientList), (ushort)(ChannelPropertyTypes.CPT_Serializable), new Sydefen.Definitions.PushNotificationSender.RecipientList());
            this.AddProperty("ServiceConfig", typeof(Sydefen.Definitions.PushNotificationSender.ServiceConfiguration), (ushort)(ChannelPropertyTypes.CPT_Serializable), new Sydefen.Definitions.PushNotificationSender.ServiceConfiguration());
            this.AddProperty("Timeout", typeof(int), (ushort)(ChannelPropertyTypes.CPT_None), 5);
            this.AddProperty("ServiceCheckInterval", typeof(int), (ushort)(ChannelPropertyTypes.CPT_None), 5);
            this.AddProperty("DriverOnOff", typeof(bool), (ushort)(ChannelPropertyTypes.CPT_OnOffSwitch | ChannelPropertyTypes.CPT_CYTEZACollection), false);

            // Two-way switch that accepts bool or DataPointBooleanValue.
            // SendValuesAfterAllComponentsAreTurnedOn echoes the current driver state back on it.
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(this.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
                                                                           new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                                           SPHandler_DriverOnOff, null);

            _spOutDebugInfo = this.SharedProperties.AddSharedProperty(this.GetID, "DebugInfo", typeof(string), null, true);
            _spOutDebugError = this.SharedProperties.AddSharedProperty(this.GetID, "DebugError", typeof(string), null, true);
            _spOutServiceState = this.SharedProperties.AddSharedProperty(this.GetID, "ServiceStatus", typeof(DataPointBooleanValue), null, true);
            _spOutLastMessage = this.SharedProperties.AddSharedProperty(this.GetID, "LastNotification", typeof(string), null, true);
            _spInExternalNotification = this.SharedProperties.AddSharedProperty(this.GetID, "ExternalNotification", 
                                                                                                    new Type[] { typeof(NotificationRequestNetPacket) }, 
                                                                                                    SPHandler_ExternalNotificationRequest, null);
            // Gives the channel list the current service and recipients, and gives the recipient
            // list the service configuration. AfterLoad, TurnOn and the triggers renew these
            // links, because each of the three properties can be replaced on its own.
            _Property_Channels.ServiceType = _Property_Service.Service;
            _Property_Channels.Recipients = _Property_Recipients;

            this._Property_Recipients.ServiceConfig = _Property_Service;
        }

        /// <summary>
        /// Publishes the initial driver state and ServiceStatus false; the status stays false until
        /// a CheckConnection succeeds. When the driver is on, initialization runs on a task, so
        /// this call does not wait on network access.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
            _spOutServiceState.SendValue(new DataPointBooleanValue(false));

            if (_DriverActivated)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    InitPushNotificationSender();
                });

                if (_Property_Service.Service == ServiceType.redOne)
                {
                    // update SPs
                    foreach (PushNotificationSenderChannel ch in _Property_Channels.Values)
                    {
                        RedOneUpdateMessageState(ch, ch.RedOneMessageState);
                    }

                    // The pause sits between starting the background init, whose InitRedOne
                    // creates _redOneClient, and RedOneGetMessageStates, which calls that client
                    // for every channel that has a stored message.
                    System.Threading.Thread.Sleep(500);

                    RedOneGetMessageStates();
                }
            }
        }

        /// <summary>
        /// Supplies display names for per-channel shared properties. The suffix at the end of the
        /// internal name selects a resource key, and TranslateDynSpName keeps the part up to the
        /// last '#' and appends the translated text. A name that matches no suffix leaves spinf
        /// untouched.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            // The suffix tests do not overlap. A name ending in SpSuffixMessageTrigger,
            // SpSuffixMessageAbort or SpSuffixMessageDebug does not end in SpSuffixMessage, so the
            // order of the branches does not change the result.
            if (spName.EndsWith("SpSuffixMessage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixMessage");
            }
            else if (spName.EndsWith("SpSuffixMessageTrigger"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixMessageTrigger");
            }
            else if (spName.EndsWith("SpSuffixValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixValue");
            }
            else if (spName.EndsWith("SpSuffixError"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixError");
            }
            else if (spName.EndsWith("SpSuffixEmergencyAcknowledgePending"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixEmergencyAcknowledgePending");
            }
            else if (spName.EndsWith("SpSuffixMessageAbort"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixMessageAbort");
            }
            else if (spName.EndsWith("SpSuffixMessageSourceGone"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixMessageSourceGone");
            }
            else if (spName.EndsWith("SpSuffixCallStart"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixCallStart");
            }
            else if (spName.EndsWith("SpSuffixCallDone"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixCallDone");
            }
            else if (spName.EndsWith("SpSuffixCallConfirmed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixCallConfirmed");
            }
            else if (spName.EndsWith("SpSuffixMessageDebug"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixMessageDebug");
            }
            else if (spName.EndsWith("SpSuffixCallRejected"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixCallRejected");
            }
            else if (spName.EndsWith("SpSuffixCallAborted"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixCallAborted");
            }
            else if (spName.EndsWith("SpSuffixAttachment"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "PushNotificationSender.SpSuffixAttachment");
            }

            // The translated name is also written onto the shared property when one exists, so the
            // property and the returned info carry the same display name.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Example: for "Alarm#SpSuffixMessage" the result is "Alarm#" followed by the resource
        /// text. A name without '#' makes LastIndexOf return -1, Substring throws, and the catch
        /// traces the error and returns the name unchanged.
        /// </summary>
        static private string TranslateDynSpName(string spName, string resKey)
        {
            String translatedName;

            try
            {
                int lastIndexOfDot = spName.LastIndexOf('#');
                translatedName = spName.Substring(0, lastIndexOfDot) + "#";
                translatedName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                translatedName = spName;
            }

            return translatedName;
        }

        /// <summary>
        /// Snapshots the service before queuing CleanUp, so the background cleanup acts on the
        /// service that was active. Base processing continues without waiting for the cleanup to
        /// finish.
        /// </summary>
        public override void SimulationOff()
        {
            _serviceType = this._Property_Service.Service;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Stops all activity: sets the stop flag, stops the three timers, closes the redOne
        /// connection or drops the portal client, and reports the service as down. It runs on a
        /// background task, so exceptions are traced rather than thrown, and the elapsed time is
        /// written to the trace log.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int tick = Environment.TickCount;
            try
            {
                // The flag is set before the timers stop. An Elapsed handler already in flight
                // then either returns early (connection check) or does not restart its timer
                // (acknowledgement check).
                _StopRequested = true;

                TimerResendMessage_Stop();
                TimerAcknowledgeCheck_Stop();
                TimerConnectionCheck_Stop();

                // Uses the snapshot taken by the caller, not the current property. Pushover and
                // Prowl need no teardown, because their client objects are created inside each
                // call.
                if (_serviceType == ServiceType.redOne)
                {
                    if (_redOneClient != null)
                    {
                        _redOneClient.Close();
                    }
                }
                else if (_serviceType == ServiceType.SydefenPortal)
                {
                    _sydefenClient = null;
                }

                // Clearing the flag means the next CheckConnection sees a change and resends
                // ServiceStatus; under redOne it also makes that check rebuild the client.
                _Connected = false;

                if (_spOutServiceState != null)
                {
                    _spOutServiceState.SendValue(new DataPointBooleanValue(false));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - tick));

            PrintMessageToDebugSp("Clean up done.", false, null, true);
        }

        /// <summary>
        /// Creates shared properties for every configured channel. Five exist under every service
        /// (message, trigger, value, debug, error), and further ones depend on the current service.
        /// Names come from HelperFunctions.GetSpNameFromChannelName, and the handlers reverse that
        /// with GetChannelNameFromSpName to find the channel.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (PushNotificationSenderChannel i in this._Property_Channels.Values)
            {
                // Message input whose accepted types come from the channel. Any value it receives
                // is sent as the notification text.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessage"),
                                                                    i.GetTypeSending(),
                                                                    i.GetTypeReceiving(),
                                                                    SPHandler_ChannelValueReceived);

                // Trigger input that accepts any type. SPHandler_ChannelTriggerReceived uses the
                // channel's trigger mode to decide whether to send the channel's fixed text.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessageTrigger"),
                                                                    null,
                                                                    new Type[] { typeof(object) },
                                                                    SPHandler_ChannelTriggerReceived);

                // Stores the value that fills a {{format}} placeholder in the channel text; it
                // never sends anything by itself.
                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixValue"),
                                                                    null,
                                                                    new Type[] { typeof(object) },
                                                                    SPHandler_Value);

                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessageDebug"),
                                                                    typeof(string),
                                                                    null);

                this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixError"),
                                                                    typeof(DataPointBooleanValue));

                ///////////////////////////////////////////////////////////
                // service specific dynamic properties
                if (_Property_Service.Service == ServiceType.Pushover)
                {
                    // Under Pushover, only priority 2 channels get the acknowledge-pending
                    // property. This matches the priority 2 checks in SendNotification_Pushover,
                    // CheckAcknowledge and CancelEmergencyRetries.
                    if (i.Priority == 2)
                    {
                        // Emergency, so stop retry pending state
                        this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixEmergencyAcknowledgePending"),
                                                                typeof(DataPointBooleanValue),
                                                                new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                                SPHandler_StopAcknowledgePendingReceived);
                    }
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixAttachment"),
                                                                        null,
                                                                        new Type[] { typeof(string) },
                                                                        SPHandler_Attachment);
                }
                else if (_Property_Service.Service == ServiceType.SydefenPortal)
                {
                    // Sydefen
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixEmergencyAcknowledgePending"),
                                                                typeof(DataPointBooleanValue),
                                                                new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                                SPHandler_StopAcknowledgePendingReceived);
                    // Under the portal, every channel gets acknowledge-pending, abort,
                    // call-confirmed and attachment properties, whatever its priority. Abort stops
                    // resends and clears the pending flag.
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessageAbort"),
                                                                        null,
                                                                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                                        SPHandler_MessageAbort);
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallConfirmed"),
                                                                        typeof(DataPointBooleanValue));
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixAttachment"),
                                                                        null,
                                                                        new Type[] { typeof(string) },
                                                                        SPHandler_Attachment);
                }
                else if (_Property_Service.Service == ServiceType.redOne)
                {
                    // redOne channels get abort and source-gone inputs plus one flag per call
                    // state. RedOneUpdateMessageState clears the flag of the previous state and
                    // sets the flag of the new one.
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessageAbort"),
                                                                        null,
                                                                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                                        SPHandler_MessageAbort);
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixMessageSourceGone"),
                                                                        typeof(DataPointBooleanValue),
                                                                        new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                                                                        SPHandler_MessageGone);
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallStart"),
                                                                        typeof(DataPointBooleanValue));
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallDone"),
                                                                        typeof(DataPointBooleanValue));
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallConfirmed"),
                                                                        typeof(DataPointBooleanValue));
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallRejected"),
                                                                        typeof(DataPointBooleanValue));
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(i.Name, "SpSuffixCallAborted"),
                                                                        typeof(DataPointBooleanValue));
                }
            }
        }

        /// <summary>
        /// Restores runtime data after the configuration is loaded. Order matters: FillChannelMap
        /// must run before RuntimeValuesLoad, because RuntimeValuesLoad finds channels by name
        /// through that map.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // get own SPIDs for channels and datastore
            foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
            {
                // Looks for a shared property whose internal name equals the channel name and, if
                // one exists, copies its SPID onto the channel.
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }

            this._DriverActivated = this._Property_DriverOnOff;
            FillChannelMap();

            this._Property_Channels.ServiceType = _Property_Service.Service;
            this._Property_Channels.Recipients = _Property_Recipients;

            RuntimeValuesLoad();

            this._Property_Recipients.ServiceConfig = _Property_Service;
        }

        /// <summary>
        /// Asks the redOne server for the state of each channel's last message and applies every
        /// result other than NoMessage.
        /// </summary>
        private void RedOneGetMessageStates()
        {
            foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
            {
                MessageStates msgState = RedOneGetMessageState(ch);
                if (msgState != MessageStates.NoMessage)
                {
                    RedOneUpdateMessageState(ch, msgState);
                }
            }
        }

        /// <summary>
        /// A LastMessageId of -1 together with an empty LastCallId marks a channel with no redOne
        /// message yet. Such a channel reports NoMessage without contacting the server.
        /// </summary>
        private MessageStates RedOneGetMessageState(PushNotificationSenderChannel channel)
        {
            string sError;
            MessageStates res = MessageStates.NoMessage;

            if (channel.LastMessageId != -1 && channel.LastCallId != "")
            {
                res = _redOneClient.MessageGetState(channel.LastCallId, out sError, channel.LastMessageId, true);
            }

            return res;
        }

        /// <summary>
        /// Same shutdown path as TurnOff: snapshot the service, queue CleanUp, then run the base
        /// dispose. CleanUp runs on a task, so it can still be running after base.Dispose returns.
        /// </summary>
        public override void Dispose()
        {
            _serviceType = this._Property_Service.Service;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        #region Trigger

        /// <summary>
        /// Reloads the driver flag and relinks the channels to the current service and recipients.
        /// The service itself is started from SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._DriverActivated = this._Property_DriverOnOff;

            this._Property_Channels.ServiceType = _Property_Service.Service;
            this._Property_Channels.Recipients = _Property_Recipients;
        }

        /// <summary>
        /// Snapshots the service and queues CleanUp before the base turn-off, without waiting for
        /// the cleanup.
        /// </summary>
        public override void TurnOff()
        {
            _serviceType = this._Property_Service.Service;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// Handles configuration changes pushed by property name. The base class gets the first
        /// chance; only when it returns false are this component's properties checked, and an
        /// unknown name still returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!ret)
            {
                if (sInternalPropertyName == "Channels")
                {
                    ret = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Recipients")
                {
                    ret = TriggerRecipients(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ServiceConfig")
                {
                    ret = TriggerServiceConfigChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Timeout")
                {
                    ret = TriggerTimeoutChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ServiceCheckInterval")
                {
                    ret = TriggerCheckIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return ret;
        }

        /// <summary>
        /// Converts the value with Convert.ToBoolean and updates both the stored property and the
        /// runtime flag. A value that cannot be converted leaves both unchanged and returns the
        /// exception text through ErrorMessage.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                this._DriverActivated = this._Property_DriverOnOff;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToInt16 limits accepted values to -32768..32767; a larger value throws
        /// OverflowException, which is traced and reported through ErrorMessage. No running timer
        /// is touched, so a new interval takes effect the next time TimerConnectionCheck_Start
        /// runs.
        /// </summary>
        private bool TriggerCheckIntervalChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                this._Property_ServiceCheckInterval = Convert.ToInt16(Value);
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same conversion rules as the check interval. Service calls read _Property_Timeout on
        /// every use, while the portal and redOne clients take it when they are constructed.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                this._Property_Timeout = Convert.ToInt16(Value);
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// The old service is read before the property is replaced, so SetDynamicSharedProperties
        /// receives both the previous and the new service. A value that is not a
        /// ServiceConfiguration fails the cast and is reported.
        /// </summary>
        private bool TriggerServiceConfigChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                ServiceType currentService = this._Property_Service.Service;
                this._Property_Service = (ServiceConfiguration)Value;
                SetDynamicSharedProperties(this._Property_Channels, currentService, this._Property_Service.Service);

                this._Property_Channels.ServiceType = _Property_Service.Service;
                this._Property_Recipients.ServiceConfig = _Property_Service;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Reconciles the shared properties against the new list, relinks recipients and service,
        /// and rebuilds the name map. Old and new service are both passed as the current channel
        /// list's service type. The return value is the result of SetDynamicSharedProperties.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                PushNotificationSenderChannelList newList = (PushNotificationSenderChannelList)Value;

                ret = SetDynamicSharedProperties(newList, this._Property_Channels.ServiceType, this._Property_Channels.ServiceType);
                this._Property_Channels.Recipients = this._Property_Recipients;
                this._Property_Channels.ServiceType = _Property_Service.Service;

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Replaces the recipient list and links it to the channels and to the service
        /// configuration. A value of another type fails the cast, which is traced and reported.
        /// </summary>
        private bool TriggerRecipients(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                this._Property_Recipients = (RecipientList)Value;
                this._Property_Channels.Recipients = this._Property_Recipients;
                this._Property_Channels.Recipients.ServiceConfig = _Property_Service;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ret;
        }

        #endregion //Trigger

        #region SharedProperties

        /// <summary>
        /// Delegates to PushNotificationChannelSharedPropertyCandidateListTrimmer.Trim, passing
        /// every per-channel handler, the new and the current channel list, and both service types.
        /// Any exception is traced and turns into false.
        /// </summary>
        private bool SetDynamicSharedProperties(PushNotificationSenderChannelList newList, ServiceType oldService, ServiceType newService)
        {
            bool ret = true;
            try
            {
                PushNotificationChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties,
                                                                               this.SPHandler_ChannelValueReceived,
                                                                               this.SPHandler_ChannelTriggerReceived,
                                                                               this.SPHandler_StopAcknowledgePendingReceived,
                                                                               this.SPHandler_MessageGone,
                                                                               this.SPHandler_MessageAbort,
                                                                               this.SPHandler_Attachment,
                                                                               this.SPHandler_Value,
                                                                               _Property_Service.Service, newList,
                                                                               this._Property_Channels,
                                                                               this.CommunicationFacade,
                                                                               oldService,
                                                                               newService);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Acts on edges only: going from off to on starts InitPushNotificationSender, going from
        /// on to off snapshots the service and queues CleanUp. A repeated value only rewrites the
        /// flag, and non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                bool b = Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (b && !_DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        InitPushNotificationSender();
                    });
                }
                else if (!b && _DriverActivated)
                {
                    _serviceType = this._Property_Service.Service;
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                _DriverActivated = b;
            }
        }

        /// <summary>
        /// Turns an external request into a one-off channel. Only addresses ending in the active
        /// service's name are used, and the part before '@' becomes the recipient; for example,
        /// "user1@pushover" yields "user1" while Pushover is active.
        /// </summary>
        private void SPHandler_ExternalNotificationRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PushNotificationSenderChannel externalMsgChannel;

            try
            {
                NotificationRequestNetPacket externalNotification = value as NotificationRequestNetPacket;
                if (externalNotification == null)
                {
                    return;
                }

                string targetSearch = "none";
                // Any service value without a case keeps targetSearch at "none", so only addresses
                // ending in "none" would match.
                switch (this._Property_Service.Service)
                {
                    case ServiceType.SydefenPortal:
                        targetSearch = "sydefen";
                        break;
                    case ServiceType.Prowl:
                        targetSearch = "prowl";
                        break;
                    case ServiceType.Pushover:
                        targetSearch = "pushover";
                        break;
                    case ServiceType.redOne:
                        targetSearch = "redone";
                        break;
                }

                externalMsgChannel = new PushNotificationSenderChannel();
                bool targetFound = false;
                // An address that ends with the service name but has no '@' makes IndexOf return
                // -1 and Substring throw; the outer catch then drops the whole request.
                foreach (string recpt in externalNotification.Adresses)
                {
                    if (recpt.EndsWith(targetSearch))
                    {
                        targetFound = true;
                        externalMsgChannel.OverwriteRecipientAddresses.Add(recpt.Substring(0, recpt.IndexOf("@")));
                    }
                }

                // A request with no matching address sends nothing.
                if (targetFound)
                {
                    // Maps the request priority onto the numbers the active sender expects. redOne
                    // gets 8, 6, 5 or 4 for Emergency, High, Normal and Low; every other service
                    // gets -2, -1, 0 or 1. Any other priority keeps 0.
                    int priority = 0;
                    if (externalNotification.Priority == NotificationRequestNetPacket.Priorities.Emergency)
                    {
                        if (_Property_Service.Service == ServiceType.redOne)
                        {
                            priority = 8;
                        }
                        else
                        {
                            priority = -2;
                        }
                    }
                    else if (externalNotification.Priority == NotificationRequestNetPacket.Priorities.High)
                    {
                        if (_Property_Service.Service == ServiceType.redOne)
                        {
                            priority = 6;
                        }
                        else
                        {
                            priority = -1;
                        }
                    }
                    else if (externalNotification.Priority == NotificationRequestNetPacket.Priorities.Normal)
                    {
                        if (_Property_Service.Service == ServiceType.redOne)
                        {
                            priority = 5;
                        }
                        else
                        {
                            priority = 0;
                        }
                    }
                    else if (externalNotification.Priority == NotificationRequestNetPacket.Priorities.Low)
                    {
                        if (_Property_Service.Service == ServiceType.redOne)
                        {
                            priority = 4;
                        }
                        else
                        {
                            priority = 1;
                        }
                    }
                    // The request title becomes the channel name, which the senders pass on as the
                    // notification title or, for Prowl, the description. The request's message is
                    // sent as the text.
                    externalMsgChannel.Name = externalNotification.Title;
                    externalMsgChannel.Priority = priority;
                    externalMsgChannel.AddChannelName = true;
                    externalMsgChannel.Trigger = SendTrigger.Always;
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        SendNotification(externalMsgChannel, externalNotification.Message);
                    });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Uses the channel's Trigger mode to decide whether an incoming value sends the channel's
        /// fixed TextToSend. Always sends on every value; OnTrue sends on true, a non-zero number
        /// or a non-empty string; OnFalse sends on false, zero or an empty string. A value of any
        /// other kind never sends under OnTrue or OnFalse.
        /// </summary>
        private void SPHandler_ChannelTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PushNotificationSenderChannel channel;
            // The handler only has the shared property, so it strips the suffix to get the channel
            // name and looks it up in the name map. A name missing from the map, or an ID no
            // longer in the list, is ignored.
            string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageTrigger");
            if (_channelMapNameToId.ContainsKey(name))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[name]))
                {
                    channel = _Property_Channels[_channelMapNameToId[name]];

                    bool sendNotification = false;
                    if (channel.Trigger == SendTrigger.Always)
                    {
                        sendNotification = true;
                    }
                    else if (channel.Trigger == SendTrigger.OnTrue)
                    {
                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                            {
                                sendNotification = true;
                            }
                        }
                        else if (SydefenValueChecker.IsNumeric(value))
                        {
                            if (Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) != 0)
                            {
                                sendNotification = true;
                            }
                        }
                        else if (SydefenValueChecker.IsString(value))
                        {
                            if (!String.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))))
                            {
                                sendNotification = true;
                            }
                        }
                    }
                    else if (channel.Trigger == SendTrigger.OnFalse)
                    {
                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == false)
                            {
                                sendNotification = true;
                            }
                        }
                        else if (SydefenValueChecker.IsNumeric(value))
                        {
                            if (Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) == 0)
                            {
                                sendNotification = true;
                            }
                        }
                        else if (SydefenValueChecker.IsString(value))
                        {
                            if (String.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))))
                            {
                                sendNotification = true;
                            }
                        }
                    }

                    // Placeholder example: "Temp {{0.0}} C" gives the placeholder "{{0.0}}" and
                    // the format "0.0". Every occurrence of that exact placeholder is replaced
                    // with channel.Value formatted by SydefenValueFormatter, and a second,
                    // different placeholder is left as it is.
                    string msg = channel.AddChannelName ? String.Format("{0}: {1}", channel.Name, channel.TextToSend) : channel.TextToSend;
                    try
                    {
                        if (msg.Contains("{{") && msg.Contains("}}"))
                        {
                            int indexOfOpen = msg.IndexOf("{{");
                            int indexOfClose = msg.IndexOf("}}") + 2;
                            // Guards text where the first }} comes before the first {{. For "}}
                            // {{", indexOfClose is 2 and indexOfOpen is 3, so nothing is replaced.
                            if (indexOfClose > indexOfOpen)
                            {
                                string placeholder = msg.Substring(indexOfOpen, indexOfClose - indexOfOpen);
                                string format = placeholder.Substring(2, placeholder.Length - 4);

                                string valAsStr = SydefenValueFormatter.GetFormattedValue(channel.Value, format);
                                msg = msg.Replace(placeholder, valAsStr);
                            }
                        }
                    }
                    catch { }
                    

                    // Formatting errors are swallowed above, and the unformatted text is sent
                    // instead. Sending runs on a task, so the shared property callback returns at
                    // once, and the task captures the finished text.
                    if (sendNotification)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            SendNotification(channel, msg);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Sends whatever arrives on the message input as the notification text. The value is
        /// converted to a string according to its kind: string, boolean (for example "True"),
        /// numeric, or Convert.ToString for anything else. No trigger mode applies to this path.
        /// </summary>
        private void SPHandler_ChannelValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PushNotificationSenderChannel channel;
            string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessage");
            if (_channelMapNameToId.ContainsKey(name))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[name]))
                {
                    channel = _Property_Channels[_channelMapNameToId[name]];
                    string valueS = null;

                    if (SydefenValueChecker.IsString(value))
                    {
                        valueS = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    }
                    else if (SydefenValueChecker.IsBoolean(value))
                    {
                        valueS = Convert.ToString(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    }
                    else if (SydefenValueChecker.IsNumeric(value))
                    {
                        valueS = Convert.ToString(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    }
                    else
                    {
                        valueS = Convert.ToString(value);
                    }

                    if (valueS == null)
                    {
                        // not convertable -> don't send
                        return;
                    }

                    string msg = channel.AddChannelName ? String.Format("{0}: {1}", channel.Name, valueS) : valueS;

                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        SendNotification(channel, msg);
                    });
                }
            }
        }

        /// <summary>
        /// Only stores the value on the channel; a later trigger uses it to fill the {{format}}
        /// placeholder.
        /// </summary>
        private void SPHandler_Value(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixValue");
            if (_channelMapNameToId.ContainsKey(name))
            {
                if (_Property_Channels.Contains(_channelMapNameToId[name]))
                {
                    PushNotificationSenderChannel channel = _Property_Channels[_channelMapNameToId[name]];
                    channel.Value = value;
                }
            }
        }

        /// <summary>
        /// Stores a string attachment on the channel for the next send and ignores non-string
        /// values. Only the Pushover and portal senders receive it.
        /// </summary>
        private void SPHandler_Attachment(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string valueS = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixAttachment");
                if (_channelMapNameToId.ContainsKey(name))
                {
                    if (_Property_Channels.Contains(_channelMapNameToId[name]))
                    {
                        PushNotificationSenderChannel channel = _Property_Channels[_channelMapNameToId[name]];
                        channel.Attachment = valueS;
                    }
                }
            }
        }

        /// <summary>
        /// Writing false to the acknowledge-pending property requests that emergency retries stop;
        /// true is ignored. The cancel runs on a task because it may contact the service.
        /// </summary>
        private void SPHandler_StopAcknowledgePendingReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PushNotificationSenderChannel channel;
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == false)
                {
                    string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixEmergencyAcknowledgePending");
                    if (_channelMapNameToId.ContainsKey(name))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[name]))
                        {
                            channel = _Property_Channels[_channelMapNameToId[name]];
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                return CancelEmergencyRetries(channel);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True on the abort input ends the channel's pending message. Under redOne the server is
        /// asked to abort the call, on the calling thread. Under the portal, resends are cancelled
        /// on a task and the acknowledge-pending flag is cleared. Other services do nothing.
        /// </summary>
        private void SPHandler_MessageAbort(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PushNotificationSenderChannel channel;
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                {
                    string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageAbort");
                    if (_channelMapNameToId.ContainsKey(name))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[name]))
                        {
                            channel = _Property_Channels[_channelMapNameToId[name]];

                            if (_Property_Service.Service == ServiceType.redOne)
                            {
                                RedOneMessageAbort(channel);
                            }
                            else if (_Property_Service.Service == ServiceType.SydefenPortal)
                            {
                                System.Threading.Tasks.Task.Run(() =>
                                {
                                    return CancelEmergencyRetries(channel);
                                });
                                // The flag is cleared here right away. For the portal,
                                // CancelEmergencyRetries only resets EmergencyRetryExpireTime and
                                // does not touch this property.
                                SharedProperty spAcknowledgePending = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixEmergencyAcknowledgePending"));
                                if (spAcknowledgePending != null)
                                {
                                    spAcknowledgePending.SendValue(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True on the source-gone input calls RedOneMessageSouceGone for the channel; this
        /// property is created for redOne channels only.
        /// </summary>
        private void SPHandler_MessageGone(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value) == true)
                {
                    string name = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageSourceGone");
                    if (_channelMapNameToId.ContainsKey(name))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[name]))
                        {
                            PushNotificationSenderChannel channel = _Property_Channels[_channelMapNameToId[name]];

                            // RedOne only for now
                            RedOneMessageSouceGone(channel);
                        }
                    }
                }
            }
        }

        #endregion //SharedProperties

        #region RedOne

        /// <summary>
        /// Refuses when there is nothing to abort: no message, a message already rejected, or one
        /// already signed or done. Otherwise it asks the server to abort the last call and message.
        /// The method itself does not change RedOneMessageState.
        /// </summary>
        private bool RedOneMessageAbort(PushNotificationSenderChannel channel)
        {
            bool success = false;
            string error = string.Format("Error abort message {0}: ", channel.Name);

            if (channel.RedOneMessageState == MessageStates.NoMessage)
            {
                PrintMessageToDebugSp("No message pending.");
                return false;
            }

            if (channel.RedOneMessageState == MessageStates.Rejected)
            {
                PrintMessageToDebugSp("Message already rejected.");
                return false;
            }

            if (channel.RedOneMessageState == MessageStates.Signed ||
                channel.RedOneMessageState == MessageStates.Done)
            {
                PrintMessageToDebugSp("This notification is already acknowledged or received.");
                return false;
            }

            // The out parameter overwrites the prepared error text and is printed as the result
            // whether or not the abort succeeded.
            try
            {
                success = _redOneClient.MessageAbort(channel.LastCallId, out error, channel.LastMessageId, true);
                PrintMessageToDebugSp("Abort Result: " + error);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("RedOneMessageAbort() Exception: " + ex.Message, true, channel);
            }
            return success;
        }

        /// <summary>
        /// Same state guards as RedOneMessageAbort, then reports the last call and message as gone
        /// to the server. The channel state is not changed here.
        /// </summary>
        private bool RedOneMessageSouceGone(PushNotificationSenderChannel channel)
        {
            bool success = false;
            string error = string.Format("Error message gone {0}: ", channel.Name);

            if (channel.RedOneMessageState == MessageStates.NoMessage)
            {
                PrintMessageToDebugSp("No message pending.");
                return false;
            }

            if (channel.RedOneMessageState == MessageStates.Rejected)
            {
                PrintMessageToDebugSp("Message already rejected.");
                return false;
            }

            if (channel.RedOneMessageState == MessageStates.Signed ||
                channel.RedOneMessageState == MessageStates.Done)
            {
                PrintMessageToDebugSp("This notification is already acknowledged or received.");
                return false;
            }

            try
            {
                success = _redOneClient.MessageGone(channel.LastCallId, out error, channel.LastMessageId, true);
                PrintMessageToDebugSp("Gone Result: " + error);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("RedOneMessageSouceGone() Exception: " + ex.Message, true, channel);
            }
            return success;
        }

        /// <summary>
        /// Starts the configured service: the acknowledgement timer for Pushover and the portal,
        /// the portal client and its resend timer for the portal, or the redOne connection for
        /// redOne. Prowl needs no setup. Then it starts the connection timer and runs one immediate
        /// check, whose result goes to the debug outputs and the trace log.
        /// </summary>
        private void InitPushNotificationSender()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int tick = Environment.TickCount;
            try
            {
                _StopRequested = false;

                if (_Property_Service.Service == ServiceType.Pushover || _Property_Service.Service == ServiceType.SydefenPortal)
                {
                    TimerAcknowledgeCheck_Start();
                }

                if (_Property_Service.Service == ServiceType.SydefenPortal)
                {
                    InitSydefenPushService();
                    TimerResendMessage_Start();
                }

                if (_Property_Service.Service == ServiceType.redOne)
                {
                    InitRedOne();
                }

                TimerConnectionCheck_Start();
                // The first check runs synchronously, so ServiceStatus is published right after
                // init rather than after the first timer interval.
                if (CheckConnection())
                {
                    PrintMessageToDebugSp("Init done.", false, null, true);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed.", true, null, true);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - tick));
        }

        /// <summary>
        /// Builds the portal client from the configured server, user and password, converting the
        /// timeout from seconds to milliseconds.
        /// </summary>
        private void InitSydefenPushService()
        {
            _sydefenClient = new ComponentUtils.PushNotificationSender.SydefenPortal.SydefenPortalPushNotification(_Property_Service.SydefenPortalserver, _Property_Service.SydefenUser, _Property_Service.SydefenPassword, _Property_Timeout * 1000);
        }

        /// <summary>
        /// Replaces any existing redOne connection. The message callback is subscribed only when
        /// Connect succeeds; on failure the error goes to the debug output and the trace log. While
        /// _Connected stays false, CheckConnection calls this method again.
        /// </summary>
        private void InitRedOne()
        {
            if (_redOneClient != null)
            {
                _redOneClient.Close();
            }

            // The encoding comes from EncodingHelper, given the configured name and a numeric
            // fallback argument.
            _redOneClient = new ComponentUtils.PushNotificationSender.redOne.redOne(_Property_Service.RedOneServer, _Property_Service.RedOnePort, _Property_Timeout * 1000, _Property_Service.RedOneMessageSource, _Property_Service.RedOneUseEscapeSequences, EncodingHelper.GetEncoding(_Property_Service.RedOneEncoding, 1252));
            string error;
            if (_redOneClient.Connect(out error, true))
            {
                _redOneClient.OnMessageReceived += new RedOneMessageReceivedDelegate(_redOneClient_OnMessageReceived);
            }
            else
            {
                string errorText = "Error initiating redOne.";
                if (!(string.IsNullOrEmpty(error)))
                {
                    errorText += " " + error;
                }
                PrintMessageToDebugSp(errorText, true, null, true);
            }

            // Fixed pause on the calling thread after connecting, before the caller continues.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Every redOne message is echoed to the debug output. A message with a positive messageId
        /// is matched against each channel's LastMessageId, and only the first matching channel is
        /// updated.
        /// </summary>
        private void _redOneClient_OnMessageReceived(RedOneMessageReceivedEventArgs Args)
        {
            string debugmsg = "Message of type " + Args.MessageType.ToString() + " received: " + Args.ReceivedString;
            PrintMessageToDebugSp(debugmsg);

            if (Args.messageId > 0)
            {
                foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
                {
                    if (ch.LastMessageId == Args.messageId)
                    {
                        RedOneUpdateState(ch, Args, debugmsg);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Derives a channel's new state from a redOne call event: CallStart means Sending,
        /// CallReject means Rejected, CallSign means Signed, and CallDone depends on the result
        /// code. Any other message type keeps the current state and logs only the generic text.
        /// </summary>
        private void RedOneUpdateState(PushNotificationSenderChannel channel, RedOneMessageReceivedEventArgs Args, string unspecificDebugMessage)
        {
            MessageStates newMsgState = channel.RedOneMessageState;
            string debugMsg = unspecificDebugMessage;

            MessageDetailCallEvent details = (MessageDetailCallEvent)Args.MessageDetails;

            if (Args.MessageType == MessageType.CallStart)
            {
                newMsgState = MessageStates.Sending;
                debugMsg = "Call started. CallId=" + details.CallId + " / ClientId=" + details.ClinetId.ToString();
            }
            else if (Args.MessageType == MessageType.CallDone)
            {
                debugMsg = "Call done. CallId=" + details.CallId + " / ClientId=" + details.ClinetId.ToString() + " / State=" + details.CurrentState.ToString() + " / Result=" + details.ResultCode.ToString();
                
                // Result codes for a finished call: Canceld gives Aborted, SourceGone gives
                // SourceGone, Done gives Sent, OK gives Signed, and anything else gives Error.
                switch (details.ResultCode)
                {
                    case ResultCodes.Canceld:
                        newMsgState = MessageStates.Aborted;
                        break;
                    case ResultCodes.SourceGone:
                        newMsgState = MessageStates.SourceGone;
                        break;
                    case ResultCodes.Done:
                        newMsgState = MessageStates.Sent;
                        break;
                    case ResultCodes.OK:
                        newMsgState = MessageStates.Signed;
                        break;
                    default: // error
                        newMsgState = MessageStates.Error;
                        break;
                }
            }
            else if (Args.MessageType == MessageType.CallReject)
            {
                newMsgState = MessageStates.Rejected;
                debugMsg = "Call rejected. CallId=" + details.CallId + " / ClientId=" + details.ClinetId.ToString() + " / SignCode=" + details.SignCode + " / State=" + details.CurrentState.ToString() + " / Result=" + details.ResultCode.ToString();
            }
            else if (Args.MessageType == MessageType.CallSign)
            {
                newMsgState = MessageStates.Signed;
                debugMsg = "Call signed. CallId=" + details.CallId + " / ClientId=" + details.ClinetId.ToString() + " / SignCode=" + details.SignCode + " / State=" + details.CurrentState.ToString() + " / Result=" + details.ResultCode.ToString();
            }

            RedOneUpdateMessageState(channel, newMsgState);
            PrintMessageToDebugSp(debugMsg, false, channel);
        }

        /// <summary>
        /// Moves a channel between states and keeps its flag properties in line. The old state's
        /// flag is sent null, the new state's flag is sent true, and then the state and the history
        /// row are updated. Example: going from Sending to Signed clears CallStart and sets
        /// CallConfirmed. NoMessage has no flag, so moving to it only clears, and an unchanged
        /// state does nothing.
        /// </summary>
        private void RedOneUpdateMessageState(PushNotificationSenderChannel channel, MessageStates newMessageState)
        {
            if (channel.RedOneMessageState != newMessageState)
            {
                // Remove old state
                SharedProperty sp = null;
                switch (channel.RedOneMessageState)
                {
                    case MessageStates.Sending:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallStart"));
                        break;
                    case MessageStates.Sent:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallDone"));
                        break;
                    case MessageStates.Signed:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallConfirmed"));
                        break;
                    case MessageStates.Rejected:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallRejected"));
                        break;
                    case MessageStates.Aborted:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallAborted"));
                        break;
                    case MessageStates.SourceGone:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageSourceGone"));
                        break;
                    case MessageStates.Error:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixError"));
                        break;
                }
                if (sp != null)
                {
                    sp.SendValue(null);
                }

                // Add new state
                sp = null;
                switch (newMessageState)
                {
                    case MessageStates.Sending:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallStart"));
                        break;
                    case MessageStates.Sent:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallDone"));
                        break;
                    case MessageStates.Signed:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallConfirmed"));
                        break;
                    case MessageStates.Rejected:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallRejected"));
                        break;
                    case MessageStates.Aborted:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallAborted"));
                        break;
                    case MessageStates.SourceGone:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageSourceGone"));
                        break;
                    case MessageStates.Error:
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixError"));
                        break;
                }
                if (sp != null)
                {
                    sp.SendValue(new DataPointBooleanValue(true));
                }

                // set state
                channel.RedOneMessageState = newMessageState;
                _DB.UpdateHistoryEntry(channel.DBID, newMessageState);
            }
        }

        #endregion //RedOne

        #region Timer

        /// <summary>
        /// Starts the periodic connection check. The interval is in minutes, so 5 gives 5 * 60 *
        /// 1000 = 300000 ms. A value of 0 or less leaves the timer null, and only the check at init
        /// runs.
        /// </summary>
        private void TimerConnectionCheck_Start()
        {
            if (_TimerConnectionCheck != null)
            {
                TimerConnectionCheck_Stop();
            }

            if (_Property_ServiceCheckInterval > 0)
            {
                _TimerConnectionCheck = new System.Timers.Timer();
                _TimerConnectionCheck.Interval = _Property_ServiceCheckInterval * 60 * 1000; // check interval in minutes
                _TimerConnectionCheck.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerConnectionCheck_Elapsed);
                _TimerConnectionCheck.Elapsed += new System.Timers.ElapsedEventHandler(this._TimerConnectionCheck_Elapsed);
                _TimerConnectionCheck.Start();
            }
        }

        /// <summary>
        /// Detaches the handler, stops the timer and drops the reference; when no timer exists it
        /// does nothing.
        /// </summary>
        private void TimerConnectionCheck_Stop()
        {
            if (_TimerConnectionCheck != null)
            {
                _TimerConnectionCheck.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerConnectionCheck_Elapsed);
                _TimerConnectionCheck.Stop();
                _TimerConnectionCheck = null;
            }
        }

        /// <summary>
        /// Skips the check after shutdown or while the driver is off. Otherwise the check runs on a
        /// task, so a slow network call does not hold the timer thread.
        /// </summary>
        private void _TimerConnectionCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_StopRequested)
            {
                return;
            }

            if (!_DriverActivated)
            {
                return;
            }

            System.Threading.Tasks.Task.Run(() =>
            {
                return CheckConnection();
            });
        }

        /// <summary>
        /// Tests whether the active service can be reached, prints the outcome, and sends
        /// ServiceStatus only when the result differs from _Connected. Pushover calls
        /// CheckLicenseCredits with the API token, the portal calls CheckAlive, Prowl validates the
        /// provider settings and the user, and redOne asks the server.
        /// </summary>
        private bool CheckConnection()
        {
            // Test Connection

            bool success = false;
            PrintMessageToDebugSp("Connection check.");

            if (_Property_Service.Service == ServiceType.Pushover)
            {
                // Check log in state
                Pushover po = new Pushover(_Property_Service.PushoverApiToken);
                string result = "";

                System.Net.HttpStatusCode httpStatus = new System.Net.HttpStatusCode();
                int monthlyRequestsRemaining = 0;
                PushResponse response = po.CheckLicenseCredits(_Property_Timeout * 1000, out result, out httpStatus, out monthlyRequestsRemaining);

                // Pushover counts as reachable only when the response status is 1. A null response
                // means no usable answer, and the returned text is printed as the error.
                if (response != null)
                {
                    if (response.Status == 1)
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                    PrintMessageToDebugSp(result, true);
                }
            }
            else if (_Property_Service.Service == ServiceType.SydefenPortal)
            {
                // Without a portal client the check fails without contacting the server, for
                // example after CleanUp has set the client to null.
                if (_sydefenClient != null)
                {
                    bool status;
                    string info;
                    _sydefenClient.CheckAlive(out status, out info);
                    success = status;
                    if (!status)
                    {
                        PrintMessageToDebugSp(info, true);
                    }
                }
            }
            else if (_Property_Service.Service == ServiceType.Prowl)
            {
                ProwlClientConfiguration clientConfig = new ProwlClientConfiguration();
                clientConfig.ApiKeychain = "_dummy_";      // not needed
                clientConfig.ApplicationName = _Property_Service.PrawlApplicationName;
                // An empty application name falls back to "Sydefen", the same rule
                // SendNotification_Prowl uses.
                if (clientConfig.ApplicationName == "")
                {
                    clientConfig.ApplicationName = "Sydefen";
                }
                clientConfig.ProviderKey = _Property_Service.PrawlProviderKey;
                clientConfig.BaseUrl = "https://api.prowlapp.com/publicapi";
                bool clientCreated = false;
                success = false;
                try
                {
                    // Validate throws on an invalid configuration; the exception is reported and
                    // the check fails without a network call.
                    clientConfig.Validate();
                    clientCreated = true;
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Prowl Validation Error: " + ex.Message, true);
                }

                if (clientCreated)
                {
                    ProwlClient pClient = new ProwlClient(clientConfig);
                    string error = "";
                    bool isValid = pClient.ValidateUser((_Property_Timeout * 1000), out error);

                    if (!isValid)
                    {
                        PrintMessageToDebugSp(error, true);
                    }

                    if (isValid)
                    {
                        success = true;
                    }
                }
            }
            else if (_Property_Service.Service == ServiceType.redOne)
            {
                if (!_Connected)
                {
                    // Connection was invalid before, reinit for the new check
                    InitRedOne();
                }

                // InitRedOne always constructs a client even when Connect fails, so CheckServer
                // still runs and reports the failure.
                string statusmsg;
                success = _redOneClient.CheckServer(out statusmsg);
            }

            if (success)
            {
                PrintMessageToDebugSp("Connection check succeed.");
            }
            else
            {
                PrintMessageToDebugSp("Connection check failed.", true);
            }

            // Publishing only on change keeps ServiceStatus quiet between checks. CleanUp and
            // SendValuesAfterAllComponentsAreTurnedOn send false directly, so a later successful
            // check differs from _Connected and publishes true.
            if (_Connected != success)
            {
                if (this._spOutServiceState != null)
                {
                    _spOutServiceState.SendValue(new DataPointBooleanValue(success));
                }
            }
            _Connected = success;
            return success;
        }

        /// <summary>
        /// Used for the portal only. The resend interval is in seconds, so 30 gives 30000 ms; a
        /// value of 0 or less disables resending.
        /// </summary>
        private void TimerResendMessage_Start()
        {
            if (_TimerResendMessage != null)
            {
                TimerResendMessage_Stop();
            }

            if (_Property_Service.SydefenResendInterval > 0)
            {
                _TimerResendMessage = new System.Timers.Timer();
                _TimerResendMessage.Interval = _Property_Service.SydefenResendInterval * 1000; // resend interval in seconds
                _TimerResendMessage.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerResendMessage_Elapsed);
                _TimerResendMessage.Elapsed += new System.Timers.ElapsedEventHandler(this._TimerResendMessage_Elapsed);
                _TimerResendMessage.Start();
            }
        }

        private void TimerResendMessage_Stop()
        {
            if (_TimerResendMessage != null)
            {
                _TimerResendMessage.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerResendMessage_Elapsed);
                _TimerResendMessage.Stop();
                _TimerResendMessage = null;
            }
        }

        /// <summary>
        /// The acknowledgement check has no setting and ticks every 60000 ms.
        /// </summary>
        private void TimerAcknowledgeCheck_Start()
        {
            if (_TimerAcknowledgeCheck != null)
            {
                TimerAcknowledgeCheck_Stop();
            }

            _TimerAcknowledgeCheck = new System.Timers.Timer();
            _TimerAcknowledgeCheck.Interval = 60 * 1000;   // check every minute
            _TimerAcknowledgeCheck.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerAcknowledgeCheck_Elapsed);
            _TimerAcknowledgeCheck.Elapsed += new System.Timers.ElapsedEventHandler(this._TimerAcknowledgeCheck_Elapsed);
            _TimerAcknowledgeCheck.Start();
        }

        private void TimerAcknowledgeCheck_Stop()
        {
            if (_TimerAcknowledgeCheck != null)
            {
                _TimerAcknowledgeCheck.Elapsed -= new System.Timers.ElapsedEventHandler(this._TimerAcknowledgeCheck_Elapsed);
                _TimerAcknowledgeCheck.Stop();
                _TimerAcknowledgeCheck = null;
            }
        }

        /// <summary>
        /// Resends priority 2 portal messages to all of the channel's recipients, reusing LastValue
        /// and the same message ID, while the expiry window is open. EmergencyRetryExpireTime holds
        /// the send tick plus the expire time, so subtracting the expire time gives back the send
        /// tick. Example: with a 600 s expiry and a send at tick 1000000, the stored value is
        /// 1600000, and IsTimeoutEllapsed receives 1000000 and 600000 ms.
        /// </summary>
        private void _TimerResendMessage_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
            {
                if (ch.Priority == 2)
                {
                    int timeRemaining = (ch.EmergencyRetryExpireTime - (_Property_Service.SydefenResendExpireTime * 1000));
                    if (!TimeFunctions.IsTimeoutEllapsed(timeRemaining, _Property_Service.SydefenResendExpireTime * 1000))
                    {
                        foreach (int i in ch.RecipientIds)
                        {
                            string receiverId = GetRecipientId(i);
                            SendNotification_Sydefen(ch, receiverId, ch.LastValue, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The timer is stopped during the pass so a slow check cannot overlap the next tick, and
        /// it is restarted afterwards unless CleanUp has requested a stop. Only channels with
        /// AcknowledgePending set are checked.
        /// </summary>
        private void _TimerAcknowledgeCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _TimerAcknowledgeCheck.Stop();
            foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
            {
                if (ch.AcknowledgePending)
                {
                    CheckAcknowledge(ch);
                }
            }
            if (!_StopRequested)
            {
                _TimerAcknowledgeCheck.Start();
            }
        }

        #endregion //Timer

        /// <summary>
        /// Handles confirmation packets from the view model. When a PushNotificationSenderTcdp's
        /// MessageId equals a pending channel's SydefenLastMessageId, the history row is marked
        /// Signed, the pending state is cleared, EmergencyRetryExpireTime is set to int.MinValue,
        /// acknowledge-pending is sent false and CallConfirmed true. Other packet types are
        /// ignored.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            try
            {
                if (value is PushNotificationSenderTcdp)
                {
                    PushNotificationSenderTcdp cp = (PushNotificationSenderTcdp)value;
                    foreach (PushNotificationSenderChannel ch in this._Property_Channels.Values)
                    {
                        if (ch.AcknowledgePending)
                        {
                            if (ch.SydefenLastMessageId.Equals(cp.MessageId))
                            {
                                _DB.UpdateHistoryEntry(ch.DBID, MessageStates.Signed);
                                ch.AcknowledgePending = false;
                                ch.AcknowledgeReceipt = "";
                                ch.EmergencyRetryExpireTime = int.MinValue;

                                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixEmergencyAcknowledgePending"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointBooleanValue(false));
                                }

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixCallConfirmed"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointBooleanValue(true));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) // Parsing error
            {
                PrintMessageToDebugSp("Error parsing received Confirmation Packet.", true);
                return;
            }
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return PushNotificationSenderConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Sends one notification to every recipient of a channel plus any override addresses, and
        /// returns true only if no attempt failed. Recipients are collected by service-specific ID,
        /// so two internal recipients with the same ID get one message; under Pushover their device
        /// lists are joined, so "phone" and "tablet" become "phone,tablet". Runtime IDs are
        /// persisted at the end.
        /// </summary>
        private bool SendNotification(PushNotificationSenderChannel channel, object value)
        {
            // While the driver is off nothing is sent, and the channel's error flag is set.
            if (!_DriverActivated)
            {
                PrintMessageToDebugSp("Driver deactivated.", true, channel);
                SetErrorSp(channel, true);
                return false;
            }

            bool success = true;

            Dictionary<string, string> recipients = new Dictionary<string, string>();
            foreach (int i in channel.RecipientIds)
            {
                string recipientId = GetRecipientId(i);

                if (!recipients.ContainsKey(recipientId))
                {
                    recipients.Add(recipientId, "");
                }

                if (_Property_Service.Service == ServiceType.Pushover)
                {
                    string devices = GetRecipientDevices(i);
                    if (!string.IsNullOrEmpty(devices))
                    {
                        if (!string.IsNullOrEmpty(recipients[recipientId]))
                        {
                            recipients[recipientId] += ",";
                        }

                        recipients[recipientId] += devices;
                    }
                }
            }

            // Override addresses come from external requests and are used directly as service IDs.
            foreach (string s in channel.OverwriteRecipientAddresses)
            {
                recipients.Add(s, s);
            }

            foreach (string key in recipients.Keys)
            {
                bool sentSuccess = false;

                // An empty key comes from GetRecipientId when no recipient has the stored ID. It
                // is reported on the debug outputs and skipped without changing the overall
                // result.
                if (String.IsNullOrEmpty(key))
                {
                    PrintMessageToDebugSp("Recipient with id " + key + "  not found.", true, channel);
                }
                else
                {
                    try
                    {
                        switch (_Property_Service.Service)
                        {
                            case ServiceType.Prowl:
                                sentSuccess = SendNotification_Prowl(channel, key, value); break;
                            case ServiceType.Pushover:
                                sentSuccess = SendNotification_Pushover(channel, key, value, recipients[key], channel.Attachment); break;
                            case ServiceType.redOne:
                                sentSuccess = SendNotification_RedOne(channel, key, value); break;
                            case ServiceType.SydefenPortal:
                                sentSuccess = SendNotification_Sydefen(channel, key, value, false, channel.Attachment); break;
                        }
                        channel.Attachment = null;

                        // A history row is written for every attempt, successful or not.
                        // channel.DBID keeps the last one, and RedOneUpdateMessageState and the
                        // acknowledgement handling later update that row.
                        channel.DBID = _DB.AddNewHistoryEntry(channel.Name, key, channel.LastMessageId.ToString(), sentSuccess);

                        if (!sentSuccess)
                        {
                            PrintMessageToDebugSp("SendNotification() Error for recipient " + key, true, channel);
                            success = false;
                        }
                        else
                        {
                            string deviceString = "";
                            if (!string.IsNullOrEmpty(recipients[key]))
                            {
                                deviceString = " (" + recipients[key] + ")";
                            }
                            PrintMessageToDebugSp("SendNotification() succeed for recipient " + key + deviceString, false, channel);
                            // LastNotification receives the local date and time, the channel name
                            // and the sent value.
                            _spOutLastMessage.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": Channel " + channel.Name + " -> " + value.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("SendNotification() Exception for recipient with id " + key + " " + Environment.NewLine + ex.Message, true, channel);
                        success = false;
                    }
                }
            }

            // Persists DBID, LastMessageId and LastCallId for all channels so AfterLoad can
            // restore them, then sets the channel's error flag to the inverse of the overall
            // result.
            RuntimeValuesStore();
            SetErrorSp(channel, !success);
            return success;
        }

        /// <summary>
        /// Sends through the portal. A first send gets a new GUID as its message ID, while a resend
        /// reuses SydefenLastMessageId, so a confirmation arriving in DataReceivedFromViewModel
        /// matches the same ID. The client is created on demand if it is null.
        /// </summary>
        private bool SendNotification_Sydefen(PushNotificationSenderChannel channel, string recipient, object value, bool emergencyResend, string attachment = null)
        {
            bool success = false;

            try
            {
                if (_sydefenClient == null)
                {
                    InitSydefenPushService();
                }

                NotificationPriority priority = NotificationPriority.Low;
                try
                {
                    priority = (NotificationPriority)channel.Priority;
                }
                catch { }

                string pushMessageId = Guid.NewGuid().ToString();
                if (emergencyResend)
                {
                    pushMessageId = channel.SydefenLastMessageId;
                }

                // LastValue is kept so the resend timer can send the same content again.
                channel.LastValue = value;
                channel.SydefenLastMessageId = pushMessageId;
                string text;
                var result = _sydefenClient.SendMessage(channel.Name, value.ToString(), recipient, priority, pushMessageId, GetID().ToString(), GetID().ToPageID().ToString(), attachment, out var response, out text, out var url);
                string err = "";
                if (response != null)
                {
                    if (response.Succsess)
                    {
                        err = "Successfully sent";
                        success = true;

                        // Only a first send starts acknowledgement tracking: the pending flag and
                        // receipt are set and acknowledge-pending is sent true. For priority 2 the
                        // resend window runs until the current tick plus SydefenResendExpireTime
                        // seconds, so 300 s gives TickCount + 300000.
                        if (!emergencyResend)
                        {
                            channel.AcknowledgePending = true;
                            channel.AcknowledgeReceipt = recipient;

                            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixEmergencyAcknowledgePending"));
                            if (sp != null)
                            {
                                sp.SendValue(new DataPointBooleanValue(true));
                            }

                            if (channel.Priority == 2)
                            {
                                channel.EmergencyRetryExpireTime = Environment.TickCount + _Property_Service.SydefenResendExpireTime * 1000;
                            }
                        }
                        else
                        {
                            // On a resend the response may report a confirmation. The first
                            // confirmed result sends acknowledge-pending false and CallConfirmed
                            // true.
                            if (response.Results != null && response.Results.Count > 0)
                            {
                                foreach (var res in response.Results)
                                {
                                    if (res.confirmed)
                                    {
                                        SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixEmergencyAcknowledgePending"));
                                        sp?.SendValue(false);
                                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCallConfirmed"));
                                        if (sp == null)
                                        {
                                            break;
                                        }
                                        sp.SendValue(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed response collects its message and each per-result message into
                        // one error text.
                        err = "Send failed: ";
                        if (!string.IsNullOrEmpty(response.Message))
                        {
                            err += response.Message;
                        }
                        if (response.Results != null)
                        {
                            foreach (var res in response.Results)
                            {
                                err += Environment.NewLine + res.msg;
                            }
                        }
                    }
                }
                else
                {
                    // Without a parsed response, the client's text is used, or a fixed text when
                    // that is empty.
                    err = string.IsNullOrEmpty(text) ? "Undefined Error." : text;
                }

                if (!string.IsNullOrEmpty(err))
                {
                    PrintMessageToDebugSp(err, true, channel);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SydefenSendNotification() Exception: " + ex.Message, true, channel);
            }

            return success;
        }

        /// <summary>
        /// Sends through redOne. On success the server's message and call IDs replace the channel's
        /// last IDs, which later events and abort or source-gone requests are matched against. The
        /// state is then reset to NoMessage, which clears the previous state's flag.
        /// </summary>
        private bool SendNotification_RedOne(PushNotificationSenderChannel channel, string recipient, object value)
        {
            bool success = false;

            if (_redOneClient == null)
            {
                PrintMessageToDebugSp("RedOneSendNotification() Error: RedOne not initilized", true, channel);
                return false;
            }

            string sError;
            long messageId;
            string callId;
            try
            {
                redOneNotificationPriority priority = unchecked((redOneNotificationPriority)(-999));
                try
                {
                    priority = (redOneNotificationPriority)channel.Priority;
                }
                catch { }

                messageId = -1;
                string text = "";
                // This prefix depends on the service setting RedOneAddChannelNameToMessage,
                // separate from the channel's AddChannelName used by the shared property handlers,
                // so both prefixes can appear.
                if (_Property_Service.RedOneAddChannelNameToMessage)
                {
                    text = channel.Name + " -> ";
                }

                text += value.ToString();

                success = _redOneClient.MessageSend(recipient, text, out sError, out callId, out messageId, priority, true);
                if (success)
                {
                    channel.LastMessageId = messageId;
                    channel.LastCallId = callId;
                }
                RedOneUpdateMessageState(channel, MessageStates.NoMessage);

                if (!(success) && !String.IsNullOrEmpty(sError))
                {
                    PrintMessageToDebugSp(sError, true, channel);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SendNotificationWithRedOne() Exception: " + ex.Message, true, channel);
            }
            return success;
        }

        /// <summary>
        /// Sends through Pushover with the channel name as title, the configured retry and expire
        /// settings, and the optional device list and attachment. Status 1 means success. For
        /// priority 2, a returned receipt starts acknowledgement tracking, which the minute timer
        /// follows through CheckAcknowledge.
        /// </summary>
        private bool SendNotification_Pushover(PushNotificationSenderChannel channel, string recipient, object value, string devices = null, string attachment = null)
        {
            bool success = false;
            try
            {
                NotificationPriority priority = NotificationPriority.Low;
                try
                {
                    priority = (NotificationPriority)channel.Priority;
                }
                catch { }

                Pushover po = new Pushover(_Property_Service.PushoverApiToken);
                PushResponse response = po.PushNotification(channel.Name, value.ToString(), _Property_Timeout * 1000, recipient,
                                                                            priority,
                                                                            _Property_Service.PushoverRetryInterval, _Property_Service.PushoverExpireTime, devices,
                                                                            attachment);
                string info = "";
                if (!string.IsNullOrEmpty(response.Info))
                {
                    info = "Info: " + response.Info;
                }

                // Error texts are appended one per line after any info text, and that combined
                // text is printed as an error.
                if (response.Status != 1)
                {
                    if (response.Errors != null)
                    {
                        if (!string.IsNullOrEmpty(info))
                        {
                            info += Environment.NewLine;
                        }
                        info += "Error(s): ";

                        foreach (string e in response.Errors)
                        {
                            info += e + Environment.NewLine;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(response.Receipt))
                    {
                        if (channel.Priority == 2)
                        {
                            channel.AcknowledgePending = true;
                            channel.AcknowledgeReceipt = response.Receipt;

                            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixEmergencyAcknowledgePending"));
                            if (sp != null)
                            {
                                sp.SendValue(new DataPointBooleanValue(true));
                            }
                        }
                    }
                    success = true;
                }

                if (!string.IsNullOrEmpty(info))
                {
                    PrintMessageToDebugSp(info, true, channel);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("PushoverSendNotification() Exception: " + ex.Message, true, channel, true);
            }
            return success;
        }

        /// <summary>
        /// Polls the acknowledgement state of a Pushover priority 2 message by its receipt. When it
        /// is acknowledged, the history row becomes Signed and the pending state and flag are
        /// cleared; errors from the receipt or request response are printed. Other priorities and
        /// the portal return false without a request.
        /// </summary>
        private bool CheckAcknowledge(PushNotificationSenderChannel channel)
        {
            bool success = false;
            string error = "Error checking acknowledge state.";
            try
            {
                if (_Property_Service.Service == ServiceType.Pushover)
                {
                    if (channel.Priority != 2)
                    {
                        // Emergency only
                        return false;
                    }
                    Pushover po = new Pushover(_Property_Service.PushoverApiToken);
                    object response = null;
                    success = po.CheckEmergencyAcknowledged(channel.AcknowledgeReceipt, _Property_Timeout * 1000, out response);
                    if (success)
                    {
                        // The out object is read as a ReceiptCheckResponse when the request
                        // succeeded and as a PushResponse when it failed.
                        ReceiptCheckResponse receiptResponse = (ReceiptCheckResponse)response;
                        if (receiptResponse == null || receiptResponse.Status != 1)
                        {
                            if (receiptResponse != null && receiptResponse.Errors != null)
                            {
                                foreach (string s in receiptResponse.Errors)
                                {
                                    error += s + Environment.NewLine;
                                }
                                PrintMessageToDebugSp(error, true, channel);
                            }
                        }
                        else
                        {
                            if (receiptResponse.Acknowledged == 1)
                            {
                                _DB.UpdateHistoryEntry(channel.DBID, MessageStates.Signed);
                                channel.AcknowledgePending = false;
                                channel.AcknowledgeReceipt = "";

                                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixEmergencyAcknowledgePending"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointBooleanValue(false));
                                }
                            }
                        }
                    }
                    else
                    {
                        PushResponse pushResponse = (PushResponse)response;
                        if (pushResponse != null && pushResponse.Errors != null)
                        {
                            foreach (string s in pushResponse.Errors)
                            {
                                error += s + Environment.NewLine;
                            }
                            PrintMessageToDebugSp(error, true, channel);
                        }
                    }
                }
                else if (_Property_Service.Service == ServiceType.SydefenPortal)
                {
                    // Not supported for now
                    return false;
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("CheckEmergencyAcknowlege() Exception: " + ex.Message, true, channel);
            }
            return success;
        }

        /// <summary>
        /// Stops retries of a pending emergency message and refuses when nothing is pending.
        /// Pushover cancels by receipt and clears the pending state on status 1. The portal only
        /// sets EmergencyRetryExpireTime to int.MinValue, leaving AcknowledgePending set and
        /// returning false.
        /// </summary>
        private bool CancelEmergencyRetries(PushNotificationSenderChannel channel)
        {
            bool success = false;
            string error = string.Format("Error canceling emergency notification {0}: ", channel.Name);

            if (!channel.AcknowledgePending)
            {
                PrintMessageToDebugSp("This notification is already acknowledged or not triggered yet.");
                return false;
            }

            try
            {
                if (_Property_Service.Service == ServiceType.Pushover)
                {
                    if (channel.Priority != 2)
                    {
                        PrintMessageToDebugSp("Cancelation only valid for emergency priority messages.");
                        return false;
                    }
                    Pushover po = new Pushover(_Property_Service.PushoverApiToken);
                    object poResponse = null;
                    success = po.CancelEmergencyRetries(channel.AcknowledgeReceipt, _Property_Timeout * 1000, out poResponse);
                    PushResponse response = (PushResponse)poResponse;
                    if (response == null || response.Status != 1)
                    {
                        if (response != null && response.Errors != null)
                        {
                            foreach (string s in response.Errors)
                            {
                                error += s + Environment.NewLine;
                            }
                        }
                        PrintMessageToDebugSp(error, true, channel);
                    }
                    else if (response.Status == 1)
                    {
                        channel.AcknowledgePending = false;
                        channel.AcknowledgeReceipt = "";
                        PrintMessageToDebugSp(string.Format("Emergency Notification Retry successfully canceled for notification {0}", channel.Name), false, channel);
                    }
                }
                else if (_Property_Service.Service == ServiceType.SydefenPortal)
                {
                    // not available right now
                    channel.EmergencyRetryExpireTime = int.MinValue;
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("CancelEmergencyRetriesWithPushover() Exception: " + ex.Message, true, channel);
            }
            return success;
        }

        /// <summary>
        /// Sends through Prowl, using the recipient string as the API key along with the configured
        /// provider key and application name. An invalid configuration is reported and returns
        /// false without a request. The channel name becomes the description and the value becomes
        /// the event text.
        /// </summary>
        private bool SendNotification_Prowl(PushNotificationSenderChannel channel, string recipient, object value)
        {
            bool success = false;

            ProwlClientConfiguration clientConfig = new ProwlClientConfiguration();
            clientConfig.ApiKeychain = recipient;
            clientConfig.ApplicationName = _Property_Service.PrawlApplicationName;
            if (clientConfig.ApplicationName == "")
            {
                clientConfig.ApplicationName = "Sydefen";
            }
            clientConfig.ProviderKey = _Property_Service.PrawlProviderKey;
            clientConfig.BaseUrl = "https://api.prowlapp.com/publicapi";
            bool clientCreated = false;
            try
            {
                clientConfig.Validate();
                clientCreated = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Prowl Validation Error: " + ex.Message, true, channel);
            }

            if (clientCreated)
            {
                ProwlClient pClient = new ProwlClient(clientConfig);
                ProwlNotification notification = new ProwlNotification();
                notification.Description = channel.Name;
                notification.Event = value.ToString();
                NotificationPriority priority = NotificationPriority.Normal;
                try
                {
                    priority = (NotificationPriority)channel.Priority;
                }
                catch { }
                notification.Priority = priority;

                string error;
                try
                {
                    success = pClient.PostNotification(notification, _Property_Timeout * 1000, out error);
                    if (!success)
                    {
                        PrintMessageToDebugSp("Prowl Push Error: " + error, true, channel);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Prowl Push Error: " + ex.Message, true, channel);
                }
            }
            return success;
        }

        #region Recipients

        /// <summary>
        /// Searches the recipient list by internal ID and returns the first match's
        /// service-specific ID, or an empty string when nothing matches; SendNotification reports
        /// an empty ID as not found.
        /// </summary>
        public string GetRecipientId(int recipientInternalId)
        {
            string s = "";
            foreach (Recipient i in this._Property_Recipients.Values)
            {
                if (i.ID == recipientInternalId)
                {
                    s = i.ServiceSpecificRecipientId;
                    break;
                }
            }

            return s;
        }

        /// <summary>
        /// Same lookup, returning the device list; an empty result adds nothing to the joined
        /// Pushover device string.
        /// </summary>
        public string GetRecipientDevices(int recipientInternalId)
        {
            string s = "";
            foreach (Recipient i in this._Property_Recipients.Values)
            {
                if (i.ID == recipientInternalId)
                {
                    s = i.Devices;
                    break;
                }
            }

            return s;
        }

        /// <summary>
        /// Same lookup, returning the recipient's Name, or an empty string when no recipient has
        /// the ID.
        /// </summary>
        public string GetRecipientName(int recipientInternalId)
        {
            string s = "";
            foreach (Recipient i in this._Property_Recipients.Values)
            {
                if (i.ID == recipientInternalId)
                {
                    s = i.Name;
                    break;
                }
            }

            return s;
        }

        #endregion //Recipients

        /// <summary>
        /// Sends the channel's error flag; a null channel, or a channel without the property, does
        /// nothing.
        /// </summary>
        private void SetErrorSp(PushNotificationSenderChannel channel, bool isError)
        {
            if (channel != null)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixError"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointBooleanValue(isError));
                }
            }
        }

        /// <summary>
        /// Stores three parallel lists keyed by channel name through SetRTValue. Because the keys
        /// are names rather than IDs, a renamed channel gets nothing back in RuntimeValuesLoad.
        /// </summary>
        private void RuntimeValuesStore()
        {
            SerializableStringLongKeyValuePairList dbIds = new SerializableStringLongKeyValuePairList();
            SerializableStringLongKeyValuePairList messageIds = new SerializableStringLongKeyValuePairList();
            SerializableStringStringKeyValuePairList callIds = new SerializableStringStringKeyValuePairList();

            foreach (PushNotificationSenderChannel i in _Property_Channels.Values)
            {
                KeyValuePair<string, long> kvp0 = new KeyValuePair<string, long>(i.Name, i.DBID);
                dbIds.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(kvp0));

                KeyValuePair<string, long> kvp1 = new KeyValuePair<string, long>(i.Name, i.LastMessageId);
                messageIds.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(kvp1));

                KeyValuePair<string, string> kvp2 = new KeyValuePair<string, string>(i.Name, i.LastCallId);
                callIds.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringStringKeyValuePair(kvp2));
            }

            SetRTValue("dbIds", dbIds);
            SetRTValue("messageIds", messageIds);
            SetRTValue("callIds", callIds);
        }

        /// <summary>
        /// Reads the three lists back and applies each entry to the channel with that name through
        /// the name map. Missing lists and unknown names are skipped, and FillChannelMap must have
        /// run first.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            SerializableStringLongKeyValuePairList dbIds = new SerializableStringLongKeyValuePairList();
            SerializableStringLongKeyValuePairList messageIds = new SerializableStringLongKeyValuePairList();
            SerializableStringStringKeyValuePairList callIds = new SerializableStringStringKeyValuePairList();

            dbIds = (SerializableStringLongKeyValuePairList)GetRTValue("dbIds");
            messageIds = (SerializableStringLongKeyValuePairList)GetRTValue("messageIds");
            callIds = (SerializableStringStringKeyValuePairList)GetRTValue("callIds");

            if (dbIds != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair kvp in dbIds)
                {
                    if (_channelMapNameToId.ContainsKey(kvp.Key))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[kvp.Key]))
                        {
                            _Property_Channels[_channelMapNameToId[kvp.Key]].DBID = kvp.Value;
                        }
                    }
                }
            }

            if (messageIds != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair kvp in messageIds)
                {
                    if (_channelMapNameToId.ContainsKey(kvp.Key))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[kvp.Key]))
                        {
                            _Property_Channels[_channelMapNameToId[kvp.Key]].LastMessageId = kvp.Value;
                        }
                    }
                }
            }

            if (callIds != null)
            {
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringStringKeyValuePair kvp in callIds)
                {
                    if (_channelMapNameToId.ContainsKey(kvp.Key))
                    {
                        if (_Property_Channels.Contains(_channelMapNameToId[kvp.Key]))
                        {
                            _Property_Channels[_channelMapNameToId[kvp.Key]].LastCallId = kvp.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes text to DebugError or DebugInfo and, when traceLog is set, to the trace log with
        /// a prefix. When a channel is given, the text also goes to that channel's debug property.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool error = false, PushNotificationSenderChannel channel = null, bool traceLog = false)
        {
            string messageText = message;
            if (error)
            {
                if (traceLog)
                {
                    SimpleTrace.Error("PushNotificationSender: " + messageText);
                }

                if (_spOutDebugError != null)
                {
                    _spOutDebugError.SendValue(messageText);
                }
            }
            else
            {
                if (traceLog)
                {
                    SimpleTrace.Info("PushNotificationSender: " + messageText);
                }

                if (_spOutDebugInfo != null)
                {
                    _spOutDebugInfo.SendValue(messageText);
                }
            }

            if (channel != null)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageDebug"));
                if (sp != null)
                {
                    sp.SendValue(messageText);
                }
            }
        }

        /// <summary>
        /// Rebuilds the name-to-ID map from the current channel list. If two channels share a name,
        /// the first one wins, and the other cannot be reached through the shared property
        /// handlers.
        /// </summary>
        private void FillChannelMap()
        {
            this._channelMapNameToId.Clear();
            foreach (PushNotificationSenderChannel pnsc in this._Property_Channels.Values)
            {
                if (!this._channelMapNameToId.ContainsKey(pnsc.Name))
                {
                    this._channelMapNameToId.Add(pnsc.Name, pnsc.ID.ToString());
                }
            }
        }
    }
}
