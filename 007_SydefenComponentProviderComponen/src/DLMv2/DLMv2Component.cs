/*
 * Runs one charging-current management component: it loads saved settings, starts the
 * load-management algorithm, and publishes channel values to an MQTT broker. AfterLoad reads
 * channel, user and mailer settings from the runtime config store.
 * SendValuesAfterAllComponentsAreTurnedOn then pushes each channel's limits to shared properties
 * and the DLM bridge, and, if the driver is active, calls InitDLM. InitDLM builds the algorithm,
 * MQTT client, history logger, optional mailer, cyclic timers and bridge registrations. Channel
 * value changes go through _channel_OnValueChanged, _mqtt_Send and AddToProcessQueue into a queue
 * that one background task at a time drains. TurnOff stores runtime values first, then starts
 * CleanUp on a separate task.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DlmBridge;
using Sydefen.Definitions.DlmBridge;
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP20;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Statistic;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.DataExchange;
using Sydefen.Utils.FTP;
using Sydefen.Utils.TimeTools;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, Component.Definitions.IDataConfigAccess, Component.Definitions.IDataStoreAccess
    {
        #region MqttQueue

        /// <summary>
        /// Set by AddToProcessQueue when it starts a drain task and cleared by that task when it
        /// finishes. It is read and written under mqttQueueRunningLock, so at most one drain task
        /// runs at a time.
        /// </summary>
        volatile bool mqttQueueRunning;

        #endregion //MqttQueue

        #region Runtime-parameters

        /// <summary>
        /// Set by ConnectToRTConfigDataStore and cleared by DisconnectFromRTConfigDataStore.
        /// ConfigValuesLoad dereferences it without a check, so it must be connected before
        /// AfterLoad runs.
        /// </summary>
        Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager _RTConfigValues;

        #endregion //Runtime-parameters

        #region DelayedInit

        bool DelayedInitStarted = false;

        #endregion //DelayedInit

        #region Algo

        const bool PrintAlgoUpdateAsOneMessage = true;

        #endregion //Algo

        #region Component-parameters

        /// <summary>
        /// Reset to false at startup and at the start of InitDLM. The delayed sharing activation in
        /// InitDLM checks it and does nothing if a stop was requested during the delay.
        /// </summary>
        bool StopRequested = false;

        SharedProperty _spOutCountdown;
        SharedProperty _spOutDebugDlmAlgorithm;
        SharedProperty _spOutDebugDlmAlgorithmVerbose;
        SharedProperty _spOutDebug;
        SharedProperty _spOutDebugMqtt;
        SharedProperty _spOutMqttConnected;
        SharedProperty _spInDebugVerbose;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spInUpdateTrigger;
        SharedProperty _spInOutDlmBridge;

        SharedProperty _spUserImport;
        SharedProperty _spUserExport;
        SharedProperty _spUserImportCsv;
        SharedProperty _spUsersExportCsv;
        SharedProperty _spOutUsersCsv;
        SharedProperty _spInOutAdminMail;
        SharedProperty _spInOutAlternativeMail;
        SharedProperty _spInSendMonthToDateLogsToAdmin;
        SharedProperty _spInSendLastMonthLogsAll;
        SharedProperty _spInExportMqttTopics;
        SharedProperty _spInStartRemainingCurrentSharingTimer;

        SharedProperty _spInOutMailerActive;
        SharedProperty _spInOutSendMailsToUserOnSuspend;
        SharedProperty _spInOutSendMailsToUserOnTxDone;

        SharedProperty _spOutAtLeastOneStationIsCharging;
        SharedProperty _spOutDistributionNames;

        SharedProperty _spIdTag_Ids;
        SharedProperty _spIdTag_Id;
        SharedProperty _spIdTag_Username;
        SharedProperty _spIdTag_ExpirationDate;
        SharedProperty _spIdTag_RestrictToChargePoints;
        SharedProperty _spIdTag_AllowedChargePoints;
        SharedProperty _spIdTag_AllowedChargePointsList;
        SharedProperty _spIdTag_ToggleAllowedChargePoint;
        SharedProperty _spIdTag_AddAllowedChargePoint;
        SharedProperty _spIdTag_RemoveAllowedChargePoint;
        SharedProperty _spIdTag_ResetAllowedChargePoints;
        SharedProperty _spIdTag_AllowedChargePointsNone;
        SharedProperty _spIdTag_AllowedChargePointsAll;
        SharedProperty _spIdTag_PvOnly;
        SharedProperty _spIdTag_KnownChargePoints;
        SharedProperty _spIdTag_RestrictByCalendar;
        SharedProperty _spIdTag_MailAddress;
        SharedProperty _spIdTag_SendMailAfterTransaction;
        SharedProperty _spIdTag_SendMonthly;
        SharedProperty _spIdTag_Priority;
        SharedProperty _spIdTag_MinCurrent;
        SharedProperty _spIdTag_MaxCurrent;
        SharedProperty _spIdTag_Store;
        SharedProperty _spIdTag_Delete;
        SharedProperty _spIdTag_TempUpdate;
        SharedProperty _spOutUserFileExported;

        SharedProperty _spInOutChargeHistoryBridge;

        SharedProperty _spInExportDataBase;
        SharedProperty _spInImportDataBase;
        SharedProperty _spInClearDataBase;
        SharedProperty _spInLimitAllStationsToMinimum;

        #endregion //Component-parameters

        #region CurrentSharingControl

        /// <summary>
        /// InitDLM forces this to true when the start-trigger property has NETID 0. The delayed
        /// activation checks it again after the wait, so clearing it in that window stops the
        /// activation.
        /// </summary>
        bool CurrentSharingActive = false;

        #endregion //CurrentSharingControl

        #region IdTags

        IdTagData currentIdTag = null;

        const string OldStationsPrefix = "z_old_";

        const string StationNotFoundPrefix = "z_notFound_";

        /// <summary>
        /// The same subfolder name is passed to both the history logger and the mailer, so both
        /// work on the same history location.
        /// </summary>
        private const string HistorySubfolder = "DLM";

        #endregion //IdTags



        #region Debug

        bool Verbose = false;
        const int DBGLVL3 = 3;

        #endregion //Debug

        #region MQTT
        /// <summary>
        /// Replaced on every successful MqttInitialize with a configured server. The drain task
        /// discards queued messages while it is null or disconnected.
        /// </summary>
        MqttClientWrapper _mqtt;

        /// <summary>
        /// Returns true only when a server is configured and Connect succeeds. An empty server name
        /// leaves any existing client untouched and returns false. Any exception is swallowed and
        /// also yields false, so InitDLM continues regardless.
        /// </summary>
        private bool MqttInitialize()
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(_Property_MqttConnection.Server))
                {
                    // The previous client is closed before the field is overwritten, so its
                    // connection is not left open once the reference is lost.
                    _mqtt?.Close(true);

                    _mqtt = new MqttClientWrapper(_Property_MqttConnection);
                    // Handlers are attached before Connect, so connection and debug events raised
                    // while connecting are not missed.
                    _mqtt.OnConnectionChanged += _mqtt_OnConnectionChanged;
                    _mqtt.OnDebug += _mqtt_OnDebug;
                    _mqtt.OnMessagePublished += _mqtt_OnMessagePublished;
                    _mqtt.OnMessageReceived += _mqtt_OnMessageReceived;
                    if (_mqtt.Connect())
                    {
                        result = true;
                        _spOutDebugMqtt?.SendValue($"Successfully connected to MQTT broker <{_Property_MqttConnection.Server}>");
                    }
                    else
                    {
                        _spOutDebugMqtt?.SendValue($"Connection failed to MQTT broker <{_Property_MqttConnection.Server}>");
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Subscribed to the static Channel.OnValueChanged in InitDLM. It publishes only while the
        /// broker is connected; changes made during an outage are not buffered, but a reconnect
        /// republishes everything through _mqtt_OnConnectionChanged. Example: ParentId 3, Name
        /// "CS1", key "Current", no hierarchical entry gives "3#CS1#Current", then "3/CS1/Current".
        /// </summary>
        private void _channel_OnValueChanged(Channel.ValueChangedEventArgs Args)
        {
            if (_mqtt != null && _mqtt.IsConnected)
            {
                string name = $"{Args.channel.ParentId}#{Args.channel.Name}";
                // A full hierarchical name, when one exists for the channel ID, takes precedence
                // over the ParentId#Name fallback.
                if (_fullHirarchiecalNames.ContainsKey(Args.channel.ID))
                {
                    name = _fullHirarchiecalNames[Args.channel.ID];
                }
                name = name + "#" + Args.key;
                _mqtt_Send(name.Replace("#", "/"), Args.value);
            }
        }

        private void _mqtt_OnMessageReceived(MqttClientWrapper.MessageReceivedArgs Args)
        {
            _spOutDebugMqtt?.SendValue($"OnMessageReceived(): {Args.topic} -> {Args.payloadString}");
        }

        private void _mqtt_OnMessagePublished(MqttClientWrapper.MessagePublishedArgs Args)
        {
            _spOutDebugMqtt?.SendValue($"OnMessagePublished(): {Args.topic} -> {Args.payloadString}");
        }
        private void _mqtt_OnDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            _spOutDebugMqtt?.SendValue($"OnDebug(): {Args.message}");
        }

        /// <summary>
        /// Runs on both connect and disconnect. Every channel resends all its events: on connect
        /// this refills the broker through _channel_OnValueChanged, and on disconnect that handler
        /// drops them because IsConnected is false.
        /// </summary>
        private void _mqtt_OnConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            _spOutDebugMqtt?.SendValue($"OnConnectionChanged(): {Args.connected}");
            _spOutMqttConnected?.SendValue(Args.connected);
            foreach (Channel channel in _Property_Channels.Values)
            {
                channel.SendAllEvents();
            }
        }
        /// <summary>
        /// Prefixes the configured base topic, e.g. base "site" plus "3/CS1/Current" gives
        /// "site/3/CS1/Current". Errors are swallowed so that a failing publish never propagates
        /// into the channel value-change event.
        /// </summary>
        private void _mqtt_Send(string name, object value)
        {
            if (string.IsNullOrEmpty(name)) return;

            //try to send to mqtt and continue if it fails
            try
            {
                string topic = _Property_MqttBaseTopic + "/" + name.Replace("#", "/");
                byte[] raw = mqtt_Encode(value);

                AddToProcessQueue(topic, raw);
            }
            catch { }
        }
        /// <summary>
        /// A null value or one whose ToString is empty yields null, which AddToProcessQueue then
        /// refuses to enqueue. Otherwise it returns the UTF-8 bytes of ToString, so numbers follow
        /// the current culture's formatting.
        /// </summary>
        private byte[] mqtt_Encode(object value)
        {
            byte[] raw = null;
            string str = "";
            if (value != null)
            {
                str = value.ToString();
            }
            if (!string.IsNullOrEmpty(str))
                raw = (Encoding.UTF8.GetBytes(str));
            return raw;
        }

        /// <summary>
        /// Enqueues the message, then decides under the lock whether a drain task must be started.
        /// Example: with MqttQueueMaxSize 1000 and 1005 items queued while no drain runs, 5 items
        /// are removed from the front before draining begins.
        /// </summary>
        private void AddToProcessQueue(string topic, byte[] raw)
        {
            // An empty topic or null payload is not queued, but the method still continues, so
            // such a call can still start draining earlier items.
            if (!string.IsNullOrEmpty(topic) && raw != null)
                _mqttQueue.Enqueue(new MqttQueueObject(topic, raw));

            bool needToRunProcess = false;
            lock (mqttQueueRunningLock)
            {
                if (!mqttQueueRunning)
                {
                    try
                    {
                        // Trimming happens only while no drain task is running, so the queue can
                        // grow past the limit during draining.
                        while (_mqttQueue.Count > MqttQueueMaxSize)
                        {
                            MqttQueueObject obj;
                            _mqttQueue.TryDequeue(out obj);
                        }
                    }
                    catch { }
                }
                // Without a client, items stay queued until a later call finds one; they may be
                // trimmed in the meantime.
                if (!mqttQueueRunning && _mqtt != null)
                {
                    if (_mqttQueue.Count > 0)
                    {
                        needToRunProcess = true;
                        mqttQueueRunning = true;
                    }
                }
            }
            if (needToRunProcess)
            {
                // The drain loop runs until the queue is empty. Items dequeued while the client is
                // missing or disconnected are discarded, not re-queued.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (true)
                        {
                            MqttQueueObject actObj = null;
                            if (_mqttQueue.Count == 0) break;

                            if (_mqttQueue.TryDequeue(out actObj))
                            {
                                if (actObj != null)
                                {
                                    if (_mqtt != null)
                                    {
                                        if (_mqtt.IsConnected)
                                        {
                                            _mqtt.Publish(actObj.Topic, actObj.Raw);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    // The flag is cleared only after the loop ends. An item enqueued after the
                    // loop saw an empty queue waits for the next AddToProcessQueue call to start a
                    // new drain.
                    lock (mqttQueueRunningLock)
                    {
                        mqttQueueRunning = false;
                    }
                });
            }
        }

        #endregion //MQTT

        #region DLM
        IDlmWrapper _dlm;
        System.Timers.Timer _SecondTimer;
        /// <summary>
        /// Passed to the algorithm's Init in InitDLM, after FillChannelMap has run.
        /// </summary>
        List<DlmChannelData> RootChannels = new List<DlmChannelData>();
        Dictionary<int, DlmChannelData> ChannelsById = new Dictionary<int, DlmChannelData>();

        /// <summary>
        /// The provider drives the minute and second callbacks; the Guids are the IDs RegisterTimer
        /// returned for them.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _minuteTimerGuid;
        private Guid _secondTimerGuid;

        //Mailing
        ChargeStationMailer _mailer;

        ChargeStationHistoryLogger _historyLogger;

        #endregion //DLM


        #region RTConfigDataStore

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Values are keyed by this component's AutoIncrementID plus the name and returned as
        /// stored objects. Callers such as AfterLoad check the exact type before using them.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// When no store is connected, the value is silently not saved.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
        }

        public Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        #endregion // RTConfigDataStore

        #region CalendarData

        /// <summary>
        /// Always returns an empty list.
        /// </summary>
        public Sydefen.Definitions.Common.StringList GetPropertyNames()
        {
            Sydefen.Definitions.Common.StringList sl = new Sydefen.Definitions.Common.StringList();

            return sl;
        }

        #endregion //Calendar Data

        #region FTP
        FtpClient _FtpClient = null;
        #endregion //FTP

        #region Appointments

        /// <summary>
        /// Runs after every component is on. It publishes current settings and measurements for all
        /// used channels, then starts the DLM only when the driver is activated. The channel loop
        /// must finish before InitDLM, because it pushes the effective limits that the bridge and
        /// shared properties then hold.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            StopRequested = false;

            this.compId = this.ID.ToString();
            this.compName = this.Name.ToString();

            // Zero measurements are fed for each of the three phase variants, so every channel
            // starts from a defined measured state before real values arrive.
            foreach (Channel channel in _Property_Channels.Values)
            {
                Handle_CurrentMeassurement(channel, Phases.Ph1x_230V, 0);
                Handle_CurrentMeassurement(channel, Phases.Ph2x_230V, 0);
                Handle_CurrentMeassurement(channel, Phases.Ph3x_230V, 0);
            }

            #region Appointments
            GenerateResourceListForCalendar();
            SendDataToCalendarEditor(false);
            #endregion //Appointments			

            SetSp(_spInOutMailerActive, _Property_EnableMailer);
            SetSp(_spInOutSendMailsToUserOnTxDone, _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
            SetSp(_spInOutSendMailsToUserOnSuspend, _Property_SendMailsConfiguration.SendToUsersOnSuspend);
            SetSp(_spInOutAlternativeMail, _PropertyEmailSendToUnknownUser);

            List<string> names = new List<string>() { "Id\tName" };
            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.UseInProject)
                {

                    if (channel.Type == ChannelTypes.ChargingStation || channel.Type == ChannelTypes.Meter)
                    {
                        string name = channel.Name;
                        if (_fullHirarchiecalNames.ContainsKey(channel.ID))
                            name = _fullHirarchiecalNames[channel.ID];

                        names.Add(channel.Name + "\t" + name);
                    }

                    // Shared-property names are built from this base plus a resource suffix key. A
                    // channel's lock, limits, priority and backup current are then mirrored to its
                    // properties.
                    var basename = GetSpNameBase(channel);

                    SetSp(this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_Lock", 0)), channel.Locked);
                    SetSp(this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_OnlySelfProduced", 0)), channel.OnlySelfProducedCurrent);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_MinCurrent", 0)), channel.MinCurrent);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_MaxCurrent", 0)), channel.MaxCurrent);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_MinCurrentEffective", 0)), channel.MinCurrent_Effective);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_MaxCurrentEffective", 0)), channel.MaxCurrent_Effective);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_Prio", 0)), channel.Priority);

                    if (channel.Type == ChannelTypes.ChargingStation || channel.Type == ChannelTypes.Meter)
                    {
                        SetSp(this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(basename, "SpSuffix_BackupCurrent", 0)), channel.BackupCurrent);
                    }

                    // The bridge receives the effective minimum and maximum and the backup current
                    // as live values.
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.MinCurrent_Live, channel.MinCurrent_Effective);
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.MaxCurrent_Live, channel.MaxCurrent_Effective);
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.MinCurrentFallback_Live, channel.BackupCurrent);

                    UpdateEffectiveLimits(channel);

                    // Meter properties are looked up by channel.Name rather than the base name
                    // used above.
                    if (channel.Type == ChannelTypes.Meter)
                    {
                        this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MeterConsumptionLastPeriod", 0))?.SendValue(channel.LastPeriodConsumption);
                        this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MeterSetLastPeriodValue", 0))?.SendValue(channel.LastPeriodMeterValue);

                        UpdateMeterData(channel);
                    }

                    if (channel.Type == ChannelTypes.Distribution)
                    {
                        UpdateParentDistribution(channel, ChangedItem.IsCharging, null);
                    }
                }



            }

            _spOutDistributionNames.SendValue(string.Join(Environment.NewLine, names));

            // The user list, known tags, channel enabling and algorithm start happen only when the
            // driver is active.
            if (DriverActivated)
            {
                _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

                SendUserListToSp();
                SendKnownIdTags(null);

                foreach (Channel channel in _Property_Channels.Values)
                {
                    if (channel.UseInProject)
                    {
                        // A used channel is enabled exactly when it is not locked.
                        channel.IsEnabled = !channel.Locked;
                    }
                }

                InitDLM();
            }
        }

        /// <summary>
        /// Replaces the last '#'-separated segment with translated text. Example: "A#B#Old", a
        /// mid-fix resolving to "Mid" and a suffix resolving to "End" give "A#B#Mid#End". A name
        /// with no '#' makes Substring throw; the error is logged and the original name returned.
        /// </summary>
        static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string name;
            try
            {
                var i = spName.LastIndexOf("#", StringComparison.Ordinal);
                name = spName.Substring(0, i) + "#";
                // The mid-fix segment is added only when its key is given and resolves to a
                // non-empty string.
                if (!string.IsNullOrEmpty(resKeyMidFix))
                {
                    var rs = PDRes.GetString(resKeyMidFix);
                    if (!string.IsNullOrEmpty(rs))
                    {
                        name = name + PDRes.GetString(resKeyMidFix) + "#";
                    }
                }
                name = name + PDRes.GetString(resKeySuffix);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                name = spName;
            }
            return name;
        }

        #endregion //Appointments

        #region private-methods

        //--------------
        //SydefenComponent overrides
        //--------------

        public override void SimulationOff()
        {
            // CleanUp runs on a pool task, and base.SimulationOff is called without waiting for it
            // to finish.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.SimulationOff();
        }

        /// <summary>
        /// Links each channel to the shared property with the same internal name and loads its
        /// appointments, then the appointments for null. After that it reads stored users and
        /// mailer flags. A stored value is used only if its type matches exactly; otherwise the
        /// loaded property value stays.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (Channel channel in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
                AppointmentsLoad(channel);
            }
            AppointmentsLoad(null);

            DriverActivated = _Property_DriverOnOff;

            object val;

            #region IdTags
            val = ConfigValuesLoad("IdTagData");
            if (val != null && val.GetType() == typeof(IdTagChannelList))
            {
                _Property_Users = (IdTagChannelList)val;
            }
            #endregion //IdTags		

            #region Mailer
            val = ConfigValuesLoad("EnableMailer");
            if (val != null && val.GetType() == typeof(bool))
            {
                _Property_EnableMailer = (bool)val;
            }
            val = ConfigValuesLoad("SendMailToUsers");
            if (val != null && val.GetType() == typeof(bool))
            {
                _Property_SendMailsConfiguration.SendToUsersAfterTxDone = (bool)val;
            }
            val = ConfigValuesLoad("SendMailOnEvSuspend");
            if (val != null && val.GetType() == typeof(bool))
            {
                _Property_SendMailsConfiguration.SendToUsersOnSuspend = (bool)val;
            }
            #endregion //Mailer

            // Assigned after the stored user list may have replaced _Property_Users, so whichever
            // list is kept references the current channels.
            _Property_Users.Stations = _Property_Channels;

            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // Das Ressourcenfreigabeprozess .dispose kann CPU 100% verbrauchen.
            // Muss separat in einem Task erfolgen, sonst stockt der ganze Prozess
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }

        /// <summary>
        /// DriverActivated is read again from the property on every turn-on.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Runtime values are stored synchronously before the cleanup task starts, so they
            // capture the state before teardown.
            RuntimeValuesStore("Measurements");
            RuntimeValuesStore("ChargeStates");
            RuntimeValuesStore("AvailableStates");
            RuntimeValuesStore("AssignedCurrents");

            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        int countDown;

        /// <summary>
        /// Builds and starts all runtime parts in order: backup, channel map, channel settings,
        /// MQTT, algorithm, history logger, mailer, timers and bridge registrations. Any exception
        /// stops the remaining steps, but it is logged, and the elapsed-time trace is still
        /// written.
        /// </summary>
        void InitDLM()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            var tickCountAtStart = Environment.TickCount;

            #region create-objects
            StopRequested = false;
            try
            {
                #region Backup
                // Exports this component to a file named after its ID and uploads it. Any failure
                // here is swallowed so initialization carries on.
                if (_Property_ActivateBackup)
                {
                    try
                    {
                        var filename = $"{Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder}\\OCPP\\ocpp_{this.ID}.ScadaComp";

                        Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.ExportComponents(filename, new Sydefen.Definitions.IDs.PPCIDList() { this.ID });
                        PrintMessageToDebugSp("Component backup done.", false, false, 1);

                        if (UploadData(filename, out string errorMsg, "text/xml"))
                        {
                            PrintMessageToDebugSp("Component upload done.", false, false, 1);
                        }
                        else
                        {
                            PrintMessageToDebugSp("Component upload failed.", false, false, 1);
                        }
                    }
                    catch { }
                }
                #endregion //Backup
                FillChannelMap(getFullHirarchicalNames(_Property_Channels));

                // The reserve and validation settings are copied onto every channel before the
                // algorithm is created and updated.
                foreach (Channel item in _Property_Channels.Values)
                {
                    item.BackupOnlyOnInvalidMeasurement = _Property_ApplyReserveOnlyOnMeasurementInvalid;
                    item.ValidationCheck = _Property_ExternalMeasurementValiation;
                }
                // The event is static, so this handler receives value changes from every Channel
                // instance.
                Channel.OnValueChanged += _channel_OnValueChanged;

                // The result is ignored, so the DLM starts even when the broker is unreachable or
                // not configured.
                MqttInitialize();
                #region InitALgo
                // The alternative algorithm takes only two of the settings. Any value other than
                // Standard or Alt falls back to the standard algorithm.
                switch (_Property_Algorithm)
                {
                    case Algorithm.Standard:
                        _dlm = new Dlm_Algo_Standard(_Property_CyclicUpdateInterval,
                                                     _Property_MinimumDeactivationTime,
                                                     _Property_OffsetSharing,
                                                     1000,
                                                     _Property_ContinuePVChargingIfStarted,
                                                     _Property_UpdateIntervalAfterReactivation);
                        break;
                    case Algorithm.Alt:
                        _dlm = new Dlm_Algo_Standard_alt(_Property_CyclicUpdateInterval,
                                                         _Property_MinimumDeactivationTime);
                        break;
                    default:
                        _dlm = new Dlm_Algo_Standard(_Property_CyclicUpdateInterval,
                                                     _Property_MinimumDeactivationTime,
                                                     _Property_OffsetSharing,
                                                     1000,
                                                     _Property_ContinuePVChargingIfStarted,
                                                     _Property_UpdateIntervalAfterReactivation);
                        break;
                }
                _dlm.Init(RootChannels);
                _dlm.OnUpdate += _dlm_OnUpdate;
                _dlm.OnDebug += _dlm_OnDebug;
                if (_spInStartRemainingCurrentSharingTimer.NETID == 0)
                {
                    CurrentSharingActive = true;
                }
                if (CurrentSharingActive)
                {
                    if (_Property_StartupDelay > 0)
                    {
                        PrintMessageToDebugSp($"Start delayed remaining current sharing ({_Property_StartupDelay} s)", false, false, 1);
                        // The startup delay is in seconds and converted to milliseconds, e.g. 30
                        // gives 30000 ms. The null-conditional call covers _dlm being null by the
                        // time the delay ends.
                        Task.Delay(TimeSpan.FromMilliseconds(_Property_StartupDelay * 1000)).ContinueWith(task =>
                        {
                            if (StopRequested) return;
                            PrintMessageToDebugSp($"Activate remaining current sharing", false, false, 1);
                            if (CurrentSharingActive)
                            {
                                _dlm?.ActivateRemainingCurrentSharing();
                            }
                        });
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Activate remaining current sharing", false, false, 1);
                        _dlm?.ActivateRemainingCurrentSharing();
                    }
                }

                // The first update runs immediately, even when remaining-current sharing is still
                // waiting for its delay.
                _dlm?.Update();
                #endregion //InitALgo

                _historyLogger = new ChargeStationHistoryLogger(HistorySubfolder);
                _historyLogger.OnDebug += _historyLogger_OnDebug;
                // A mailer is created only when mailing is enabled.
                if (_Property_EnableMailer)
                {
                    InitMailer();
                }

                _cyclicTimerProvider = new CyclicTimerProvider();
                // The minute and second callbacks are registered with intervals of 60 and 1.
                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);
                _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

                // Subscriptions are cleared under the same lock other users of the collection
                // take, before re-registering as a fetcher, so entries from an earlier
                // initialization are not kept.
                lock (DlmBridgeSubscriptions)
                {
                    try
                    {
                        DlmBridgeSubscriptions.Clear();
                    }
                    catch { }
                }
                SetSp(_spInOutDlmBridge, new DlmBridgeData(DlmBridgeDataSender.Slave, "") { DataKey = DlmBridgeDataKeys.RegisterAsFetcher }, true, false);

                // The charge-history bridge follows the same pattern: clear its subscriptions
                // under lock, then register as a fetcher.
                lock (ChargeHistoryBridgeSubscriptions)
                {
                    try
                    {
                        ChargeHistoryBridgeSubscriptions.Clear();
                    }
                    catch { }
                }
                SetSp(_spInOutChargeHistoryBridge, new Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData(Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataSender.Algorithm, "") { DataKey = Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataKeys.RegisterAsFetcher }, true, false);

                PrintMessageToDebugSp("Init done.", false, false, 1);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Error initializing DLM: {ex.Message}", false, false, 1);
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }
            #endregion //create-object
            SimpleTrace.Info(
            string.Format("Component Init done: {0} -> {1}ms"
                , this.Name, (Environment.TickCount - tickCountAtStart)));
        }

        private void _dlm_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, false, Args.verboseOnly, 1);
        }

        private void _historyLogger_OnDebug(ChargeStationHistoryLogger.DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly, 1);
        }

        /// <summary>
        /// Init runs before the recipient list is filled. Recipients come from splitting the
        /// configured string on ';'. Entries without '@' and exact duplicates are skipped; entries
        /// are not trimmed, so two identical addresses differing only by surrounding spaces both
        /// get added.
        /// </summary>
        private void InitMailer()
        {

            _mailer = new ChargeStationMailer(_PropertyEmailAccountSettings, _PropertyEmailSendToUnknownUser, IdTags, historySubfolder: HistorySubfolder);
            _mailer.OnDebug += _mailer_OnDebug;
            _mailer.Init();

            _mailer.SendToAdresses.Clear();
            var addresses = _PropertyEmailSendTo.Split(';');
            foreach (var item in addresses.Where(s => s.Contains("@")).Where(s => !_mailer.SendToAdresses.Contains(s)))
            {
                _mailer.SendToAdresses.Add(item);
            }
        }

        private void _mailer_OnDebug(ChargeStationMailer.DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly, 1);
        }
        #endregion //private-methods
    }
}
