/*
 * Collects debug text arriving on shared properties and keeps a bounded history per identifier.
 * Messages for the selected identifier are forwarded to output properties, and messages can also
 * be queued for per-identifier text files. Input comes from DebugIn and from one dynamic input per
 * configured channel, all handled by SpHandler_DebugReceived, which works out an identifier and
 * hands the text to AddDebugMessage. That method stores the text in DebugData, queues it in
 * DataToStore under a lock and sends it on DebugOut. After all components are on, InitDebugger
 * registers a minute timer and a per-second timer. The minute timer flushes DataToStore to files
 * and rotates them into backups (optionally zipped); the per-second timer publishes message
 * counters. CleanUp unregisters both timers on turn-off, simulation-off or dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.ChannelValuePacket;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Debugger;
using Sydefen.Definitions.FileLogger;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Cryptography;
using Sydefen.Utils.Linux;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.ZipTools;

namespace Sydefen.ComponentProvider.Components.Debugger
{
    /// <summary>
    /// The IDataConfigAccess members give this component a runtime config store keyed by
    /// AutoIncrementID. SPHandler_LogToFiles writes the LogToFiles toggle there, and AfterLoad
    /// reads it back, so a toggle set through the SpLogToFiles input overrides the saved property
    /// on the next load.
    /// </summary>
    public class DebuggerComponent : SydefenComponent, IDataConfigAccess
    {
        #region "IDataConfigAccess"

        /// <summary>
        /// Set by ConnectToRTConfigDataStore and reset to null by DisconnectFromRTConfigDataStore.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Reads the value stored under this component's AutoIncrementID and sName; it
            // dereferences _RTConfigValues directly, so ConnectToRTConfigDataStore must have been
            // called first.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            // The null-conditional call makes a store before connecting, or after disconnecting,
            // do nothing.
            _RTConfigValues?.SetValue(AutoIncrementID, sName, Value);
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        public StringList GetPropertyNames()
        {
            // No names are added, so the returned list is always empty.
            var allProps = new StringList();

            return allProps;
        }
        #endregion

        #region Component Specific Members

        /// <summary>
        /// Message history per identifier, constructed with _Property_MaxMessagesPerIdentifier. It
        /// is created lazily by AddDebugMessage and replaced when MaxMessagesPerIdentifier changes.
        /// </summary>
        private LimitedListDictionary DebugData;

        // storage
        private Dictionary<string, List<string>> DataToStore = new Dictionary<string, List<string>>();

        /// <summary>
        /// The input properties here are handled by the SpHandler methods registered in
        /// InitStaticProperties; the output properties are sent from AddDebugMessage, SendAllData
        /// and UpdateKnownIdentifiers.
        /// </summary>
        Sydefen.Component.Definitions.Communication.SharedProperty _spInDebug = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spInSelectedIdentifier = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spInClearSelected = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spInClearAll = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutClearDebug = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebug = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spOutKnownIdentifiers = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spInOutLogToFiles = null;

        /// <summary>
        /// Output-only statistics, sent each tick by _statisticsTimerCallback.
        /// </summary>
        Sydefen.Component.Definitions.Communication.SharedProperty _spReceivedMessagesPerSecond = null;
        Sydefen.Component.Definitions.Communication.SharedProperty _spSendMessagesPerSecond = null;

        /// <summary>
        /// Created in InitDebugger; stays null until that background task runs, which is why
        /// CleanUp uses null-conditional calls.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _minuteTimerGuid;
        private Guid _statisticsTimerGuid;


        /// <summary>
        /// Date parts at construction time. The minute timer compares them with the current date to
        /// detect a change of day, week, month or year, then overwrites them.
        /// </summary>
        int _lastDay = DateTime.Now.Day;
        DayOfWeek _lastDayOfWeek = DateTime.Now.DayOfWeek;
        int _lastMonth = DateTime.Now.Month;
        int _lastYear = DateTime.Now.Year;

        /// <summary>
        /// Identifier whose messages are forwarded live on DebugOut. "Other" is also the identifier
        /// given to DebugIn messages without a prefix.
        /// </summary>
        private string SelectedIdentifier = "Other";

        /// <summary>
        /// Incremented by the handlers and send paths; reset to zero by _statisticsTimerCallback
        /// after each publish, so each published value counts since the previous tick.
        /// </summary>
        private int receivedMessagesPerSecond = 0;
        private int sendMessagesPerSecond = 0;

        #endregion

        #region "Properties"

        /// <summary>
        /// Each property wrapper reads and writes the base property store by a string key, which
        /// must match the name registered with AddProperty in InitStaticProperties.
        /// </summary>
        public ChannelList _Property_Channels
        {
            get => (ChannelList)GetValue("Channels");
            set => SetValue("Channels", value);
        }

        public string _Property_Storage
        {
            get => (string)GetValue("Storage");
            set => SetValue("Storage", value);
        }

        public int _Property_MaxMessagesPerIdentifier
        {
            get => (int)GetValue("MaxMessagesPerIdentifier");
            set => SetValue("MaxMessagesPerIdentifier", value);
        }

        public bool _Property_AddTimestampToMessages
        {
            get => (bool)GetValue("AddTimestampToMessages");
            set => SetValue("AddTimestampToMessages", value);
        }

        public bool _Property_LogToFiles
        {
            get => (bool)GetValue("LogToFiles");
            set => SetValue("LogToFiles", value);
        }
        public bool _Property_SendAsOneStringOnAdd
        {
            get => (bool)GetValue("SendAsOneStringOnAdd");
            set => SetValue("SendAsOneStringOnAdd", value);
        }

        public bool _Property_SendAsOneStringOnReload
        {
            get => (bool)GetValue("SendAsOneStringOnReload");
            set => SetValue("SendAsOneStringOnReload", value);
        }

        /// <summary>
        /// Milliseconds slept between messages when SendAllData resends a history message by
        /// message; 0 or less means no pause.
        /// </summary>
        public int _Property_SendDelayOnReload
        {
            get => (int)GetValue("SendDelayOnReload");
            set => SetValue("SendDelayOnReload", value);
        }

        /// <summary>
        /// Checked by _minuteTimerCallback to decide whether the current tick starts a backup.
        /// </summary>
        public AutoBackupModes _Property_AutoBackup
        {
            get => (AutoBackupModes)GetValue("AutoBackup");
            set => SetValue("AutoBackup", value);
        }

        public bool _Property_ZipBackup
        {
            get => (bool)GetValue("ZipBackup");
            set => SetValue("ZipBackup", value);
        }

        #endregion

        /// <summary>
        /// For Registering Static Properties.
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base registration runs first; the component's own properties and shared
            // properties follow.
            base.InitStaticProperties();

            AddProperty("Channels", typeof(ChannelList), 0, new ChannelList());
            AddProperty("MaxMessagesPerIdentifier", typeof(int), 0, 100);
            AddProperty("AddTimestampToMessages", typeof(bool), 0, true);
            AddProperty("LogToFiles", typeof(bool), 0, false);
            // The default storage folder is a Debugger subfolder of the service folder; all file
            // paths in this class are joined with backslashes.
            string std = PathDef.SydefenServiceFolder + "\\Debugger";
            AddProperty("Storage", typeof(string), 0, std);
            AddProperty("SendAsOneStringOnAdd", typeof(bool), 0, false);
            AddProperty("SendAsOneStringOnReload", typeof(bool), 0, false);
            AddProperty("AutoBackup", typeof(AutoBackupModes), 0, AutoBackupModes.Off);
            AddProperty("ZipBackup", typeof(bool), 0, false);
            AddProperty("SendDelayOnReload", typeof(int), 0, 0);

            // Output-only properties with no handler; their values are pushed every second by the
            // statistics timer.
            _spReceivedMessagesPerSecond = base.SharedProperties.AddSharedProperty(GetID, "RecivedMessagesPerSecond", typeof(object));
            _spSendMessagesPerSecond = base.SharedProperties.AddSharedProperty(GetID, "SendMessagesPerSecond", typeof(object));

            // DebugIn shares SpHandler_DebugReceived with the dynamic channel inputs; the handler
            // tells them apart by comparing the sender with _spInDebug.
            _spInDebug = base.SharedProperties.AddSharedProperty(GetID, "DebugIn", new Type[] { typeof(string) }, SpHandler_DebugReceived);
            _spInClearSelected = base.SharedProperties.AddSharedProperty(GetID, "ClearReceived", new Type[] { typeof(object) }, SpHandler_ClearReceived);
            _spInClearAll = base.SharedProperties.AddSharedProperty(GetID, "ClearAllReceived", new Type[] { typeof(object) }, SpHandler_ClearAllReceived);
            _spInSelectedIdentifier = base.SharedProperties.AddSharedProperty(GetID, "SelectedIdentifier", new Type[] { typeof(string) }, SPHandler_IdentifierSelected);

            // DebugClear is sent true before a full resend and on clear requests, so the receiver
            // can empty its view.
            _spOutClearDebug = base.SharedProperties.AddSharedProperty(GetID, "DebugClear", typeof(object));
            // Skip internal logging because generates a large table spInternals_bak
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "DebugOut", typeof(string));
            _spOutDebug.DoNotLogToDb = true;

            _spOutKnownIdentifiers = base.SharedProperties.AddSharedProperty(GetID, "KnownIdentifiers", typeof(string));
            // SpLogToFiles is both an output (the current value is sent at startup) and an input
            // (SPHandler_LogToFiles applies and persists new values).
            _spInOutLogToFiles = base.SharedProperties.AddSharedProperty(GetID, "SpLogToFiles", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LogToFiles);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Publishes LogToFiles, which AfterLoad may have overridden from the config store.
            _spInOutLogToFiles.SendValue(_Property_LogToFiles);

            // Timer setup runs on a background task so this call returns without waiting for it.
            _ = Task.Factory.StartNew(() => { InitDebugger(); });
        }

        /// <summary>
        /// Overwrite properties human name and human property names.
        /// The default settings are stored in Info_de.xml or Info_en.xml in folder.
        /// </summary>
        /// <param name="spName">Internal property name</param>
        /// <param name="spinf">Human name properties to overwrite</param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing is changed for an empty name or a missing info object.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // Only DisplayName is taken over from spinf, and only when it is non-empty.
            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                    sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Cuts spName at its last underscore, appends "#" and the resource text for resKeySuffix.
        /// Example: "Pump_12" becomes "Pump#" followed by that text. If the resource text is empty
        /// the result is spName unchanged. If spName has no underscore, LastIndexOf returns -1,
        /// Substring throws, and the catch returns spName.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string name;

            try
            {
                int IDStart = spName.LastIndexOf("_", StringComparison.Ordinal);
                // Place holder for ID in resx because place holder is not possible in Property
                // Has to have an ID because same resource depending on different channels can not be named
                // with different English text
                name = spName.Substring(0, IDStart) + "#";

                string workName = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(workName))
                    name = name + workName;
                else
                    name = spName;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                name = spName;
            }
            return name;
        }


        public override void SimulationOff()
        {
            // Cleanup is started on a background task; base.SimulationOff runs without waiting for
            // it.
            _ = Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is used only to log how many milliseconds the cleanup took.
            int ticks = Environment.TickCount;

            try
            {
                // Null-conditional calls cover the case where InitDebugger never created the
                // provider; any exception is only traced.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
                _cyclicTimerProvider?.UnregisterRegisterTimer(_statisticsTimerGuid);
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - ticks}ms");
        }

        /// <summary>
        /// Register dynamic properties
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Channels are read from the property store as loaded, and one input is registered per
            // channel below.
            FillChannelMap();
            foreach (Channel chan in _Property_Channels.Values)
            {
                // Each channel gets a string input named after the channel and routed to
                // SpHandler_DebugReceived. Messages arriving there are filed under the channel
                // name.
                base.SharedProperties.AddSharedProperty(GetID, chan.Name, null, new Type[] { typeof(string) }, SpHandler_DebugReceived, null, false, false);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Copies the SPID of each channel's registered shared property into the Channel
            // object; a channel whose property is not found keeps its previous SPID.
            foreach (Channel chan in _Property_Channels.Values)
            {
                SharedProperty spChan = SharedProperties.GetSharedPropertyByInternalName(chan.Name);
                if (spChan != null)
                    chan.SPID = spChan.SPID;
            }
            // The config store value replaces the saved LogToFiles only if it is a bool; null or
            // any other type leaves the property as loaded.
            object LogToFiles = ConfigValuesLoad("LogToFiles");
            if (LogToFiles != null)
            {
                if (LogToFiles.GetType() == typeof(bool))
                    _Property_LogToFiles = (bool)LogToFiles;
            }
            RuntimeValuesLoad();
        }
        public override void Dispose()
        {
            _ = Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }
        public override void TurnOn()
        {
            // Start here the service
            base.TurnOn();
        }

        public override void TurnOff()
        {
            _ = Task.Factory.StartNew(() => { CleanUp(); });
            // Stop here the service
            base.TurnOff();
        }

        /// <summary>
        /// Will be called before a set property method will be called.
        /// Default content copied from base example. Do not remove base.TriggerValue(...).
        /// </summary>
        /// <param name="sInternalPropertyName">Property name without ID suffix</param>
        /// <param name="value">Values as object. Don not send null values.</param>
        /// <param name="errorMessage">Ref parameter. If exception occured and false is returned, this parameter will be filled with messages</param>
        /// <returns>False if an exception occured and sets error message</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles properties it knows. Only when it reports failure is the name
            // dispatched to a component-specific setter here. Each setter returns false and fills
            // errorMessage when conversion fails; unknown names keep the base result.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                if (sInternalPropertyName == "Channels")
                {
                    success = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxMessagesPerIdentifier")
                {
                    success = TriggerMaxMessagesPerIdentifier(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AddTimestampToMessages")
                {
                    success = TriggerAddTimestampToMessages(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "LogToFiles")
                {
                    success = TriggerLogToFiles(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendAsOneStringOnAdd")
                {
                    success = TriggerSendAsOneStringOnAdd(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendAsOneStringOnReload")
                {
                    success = TriggerSendAsOneStringOnReload(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoBackup")
                {
                    success = TriggerAutoBackup(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("ZipBackup"))
                {
                    success = TriggerZipBackup(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("SendDelayOnReload"))
                {
                    success = TriggerSendDelayOnReload(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("Storage"))
                {
                    success = TriggerStorage(value, ref errorMessage);
                }
            }

            return success;
        }

        private bool TriggerStorage(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // Convert.ToString turns null into an empty string rather than throwing.
                _Property_Storage = Convert.ToString(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerSendDelayOnReload(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // Convert.ToInt16 limits accepted values to -32768..32767; a larger value throws
                // OverflowException, which is reported and returns false.
                _Property_SendDelayOnReload = Convert.ToInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }


        private bool TriggerZipBackup(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ZipBackup = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerAutoBackup(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // This is an unboxing cast, not a conversion; a value such as a string throws
                // InvalidCastException and is reported through ErrorMessage.
                _Property_AutoBackup = (AutoBackupModes)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                // The cast throws for any other type, and the catch reports it.
                // SetDynamicSharedProperties receives both the new list and the current
                // _Property_Channels, so the dynamic inputs are reconciled against the list in
                // effect before this change.
                ChannelList newList = (ChannelList)Value;
                success = SetDynamicSharedProperties(newList);

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerMaxMessagesPerIdentifier(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_MaxMessagesPerIdentifier = Convert.ToInt32(Value);
                // Replacing DebugData discards every stored message. Histories are then resent on
                // selection only for messages received after the change.
                DebugData = new LimitedListDictionary(_Property_MaxMessagesPerIdentifier);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerAddTimestampToMessages(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_AddTimestampToMessages = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerLogToFiles(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_LogToFiles = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerSendAsOneStringOnAdd(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_SendAsOneStringOnAdd = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerSendAsOneStringOnReload(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_SendAsOneStringOnReload = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            bool success = true;
            try
            {
                // Adding and removing the per-channel inputs is delegated to the trimmer; any
                // exception is traced and turned into a false result.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_DebugReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        private void SPHandler_LogToFiles(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored. Accepted values are persisted so AfterLoad restores
            // them on the next load.
            if (Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                bool newV = Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
                _Property_LogToFiles = newV;
                ConfigValuesStore("LogToFiles", _Property_LogToFiles);
            }
        }

        private void SPHandler_IdentifierSelected(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Utils.Conversion.SydefenValueChecker.IsString(value))
            {
                string identifier = (string)Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);

                // The selection changes even when nothing is stored for it; a resend happens only
                // when history exists for the identifier.
                SelectedIdentifier = identifier;

                if (DebugData != null && DebugData.ContainsKey(identifier))
                {
                    SendAllData(identifier, _Property_SendAsOneStringOnReload);
                }
            }
        }

        private void SendAllData(string identifier, bool asSingleString)
        {
            // The clear is sent and the calling thread pauses 50 ms before the resend is started
            // on a background task.
            _spOutClearDebug.SendValue(true);
            Thread.Sleep(50);

            Task.Factory.StartNew(() =>
            {
                if (asSingleString)
                {
                    // Builds one string with each message followed by CRLF. Messages "a" and "b"
                    // give "a\r\nb\r\n", which counts as a single sent message.
                    var sendStr = "";
                    foreach (var dbgMsg in DebugData.GetValues(identifier))
                    {
                        sendStr += dbgMsg + "\r\n";
                    }
                    _spOutDebug.SendValue(sendStr);
                    sendMessagesPerSecond++;
                }
                else
                {
                    // Sends each stored message separately, pausing SendDelayOnReload ms after
                    // each when that value is positive, and counts each send.
                    foreach (string debugMessage in DebugData.GetValues(identifier))
                    {
                        _spOutDebug.SendValue(debugMessage);

                        if (_Property_SendDelayOnReload > 0)
                        {
                            Thread.Sleep(_Property_SendDelayOnReload);
                        }

                        sendMessagesPerSecond++;
                    }
                }
            });
        }

        private void SpHandler_ClearReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only the selected identifier's history is cleared, but DebugClear is sent even when
            // DebugData is null.
            DebugData?.ClearValues(SelectedIdentifier);
            _spOutClearDebug.SendValue(true);
        }

        private void SpHandler_ClearAllReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DebugData == null)
                return;

            // DebugClear is sent once per identifier, so nothing is sent when no identifiers
            // exist.
            foreach (string identifier in DebugData.GetAllKeys())
            {
                DebugData.ClearValues(identifier);
                _spOutClearDebug.SendValue(true);
            }
        }

        private void SpHandler_DebugReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string identifier = "";
            Channel channel = null;

            // Null is replaced by the text "null" so that the conversion and the Contains checks
            // below have a value to work on.
            if (value == null)
                value = "null";
            receivedMessagesPerSecond++;

            string debugMessage = (string)Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);

            // "$%&" separates an optional identifier prefix from the text. For "Pump
            // (42)$%&started" the identifier is "Pump (42)" and the message, after the cut further
            // down, is "started".
            if (debugMessage.Contains("$%&"))
            {
                identifier = debugMessage.Substring(0, debugMessage.IndexOf("$%&"));
            }

            // For channel inputs, the prefix is used only to extract a component id; the
            // identifier itself is replaced by the channel name.
            if (sharedProperty != _spInDebug)
            {
                foreach (Channel chan in _Property_Channels.Values)
                {
                    if (chan.Name.Equals(sharedProperty.Name))
                    {
                        channel = chan;
                        break;
                    }
                }

                // A message from an input that matches no configured channel is reported under the
                // debugger's own identifier and dropped.
                if (channel == null)
                {
                    AddDebuggerMessage($"Channel not found for received debug message comming from <{sharedProperty.Name}>: {value}");

                    return;
                }

                string compIdStr = "";
                try
                {
                    // The number inside the last parentheses becomes the component id. For "Pump
                    // (42)", '(' is at 5 and ')' at 8, so start 6 and length 2 give "42", which
                    // parses as a long. Non-numeric text is discarded. If ')' comes before '(',
                    // the negative length makes Substring throw, and the empty catch leaves
                    // compIdStr empty.
                    if (identifier.Contains("(") && identifier.Contains(")"))
                    {
                        int startOfId = identifier.LastIndexOf("(");
                        int endOfId = identifier.LastIndexOf(")");

                        startOfId++;

                        int length = endOfId - startOfId;

                        compIdStr = identifier.Substring(startOfId, length);
                        if (!long.TryParse(compIdStr, out long compIdLong))
                            compIdStr = "";
                    }
                }
                catch { }

                // The channel's ComponentId is overwritten only when a numeric id was found, so a
                // message without one keeps the previous id.
                identifier = channel.Name;
                if (!string.IsNullOrEmpty(compIdStr))
                {
                    channel.ComponentId = compIdStr;
                }
            }


            // Messages on DebugIn without a prefix, or with an empty one, are filed under "Other".
            if (string.IsNullOrEmpty(identifier))
                identifier = "Other";

            // IndexOf plus 3 skips the three separator characters, leaving only the text after the
            // first "$%&".
            if (debugMessage.Contains($"$%&"))
            {
                int cutT = debugMessage.IndexOf($"$%&") + 3;
                debugMessage = debugMessage.Substring(cutT, debugMessage.Length - cutT);
            }

            AddDebugMessage(identifier, debugMessage, channel);
        }

        private void AddDebuggerMessage(string message, bool trace = true)
        {
            // The debugger's own messages are filed under "DEBUGGER (ID)". Passing trace false
            // keeps routine messages such as "Init done." out of the error trace.
            AddDebugMessage($"DEBUGGER ({ID})", message, null);
            if (trace)
                SimpleTrace.Error($"DEBUGGER: {message}");
        }

        private void AddDebugMessage(string identifier, string debugMessage, Channel channel)
        {
            // Created on first use with the current MaxMessagesPerIdentifier.
            if (DebugData == null)
                DebugData = new LimitedListDictionary(_Property_MaxMessagesPerIdentifier);
            // The timestamp uses DateTime.Now in the current culture. The stamped text is what
            // gets stored, queued for files and sent.
            if (_Property_AddTimestampToMessages)
                debugMessage = $"{DateTime.Now.ToString()}: {debugMessage}";

            // The check is made before Add, so the identifier list is republished only when a new
            // identifier appears.
            bool addet = !DebugData.ContainsKey(identifier);

            DebugData.Add(identifier, debugMessage);

            if (addet)
            {
                UpdateKnownIdentifiers();
            }

            if (_Property_LogToFiles)
            {
                // Messages from channels with ExcludeFromStore set are not queued for files.
                // Messages without a channel (DebugIn and the debugger's own messages) are always
                // queued while LogToFiles is on.
                bool excludeFromStore = channel != null && channel.ExcludeFromStore;

                if (!excludeFromStore)
                {
                    // Shares this lock with the minute timer so that no message is added while the
                    // dictionary is being written out and cleared.
                    lock (DataToStore)
                    {
                        try
                        {
                            if (!DataToStore.ContainsKey(identifier))
                            {
                                DataToStore.Add(identifier, new List<string>());
                            }
                            DataToStore[identifier].Add(debugMessage);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // If nothing is stored for the current selection, for example the initial "Other"
            // before any such message, the identifier just received becomes the selection.
            if (!DebugData.ContainsKey(SelectedIdentifier))
                SelectedIdentifier = identifier;

            if (SelectedIdentifier.Equals(identifier))
            {
                // With SendAsOneStringOnAdd, every new message triggers a DebugClear and a resend
                // of the whole history as one string; otherwise only the new message is sent.
                if (_Property_SendAsOneStringOnAdd)
                {
                    SendAllData(identifier, true);
                }
                else
                {
                    _spOutDebug.SendValue(debugMessage);
                    sendMessagesPerSecond++;
                }
            }
        }

        private void UpdateKnownIdentifiers()
        {
            // Output starts with the header "ID\tComponent". Each identifier adds CRLF plus
            // "componentId\tidentifier". Example: "Other" plus channel "Pump" with ComponentId
            // "42" gives "ID\tComponent\r\nn.a.\tOther\r\n42\tPump".
            string KnownIdentifiers = "ID\tComponent";
            foreach (string identifire in DebugData.GetAllKeys())
            {
                if (KnownIdentifiers != "")
                    KnownIdentifiers += "\r\n";

                string compIDStr = "n.a.";
                Channel cannel = null;

                foreach (Channel chan in _Property_Channels.Values)
                {
                    if (chan.Name.Equals(identifire))
                    {
                        cannel = chan;
                        break;
                    }
                }

                // Channel identifiers use the ComponentId recorded by SpHandler_DebugReceived.
                // Other identifiers are parsed from their last parentheses, so "DEBUGGER (7)"
                // yields "7". Non-numeric content gives "n.a.".
                if (cannel != null)
                {
                    compIDStr = !string.IsNullOrEmpty(cannel.ComponentId) ? cannel.ComponentId : "n.a.";
                }
                else if (identifire.Contains("(") && identifire.Contains(")"))
                {
                    int startOfId = identifire.LastIndexOf("(");
                    int endOfId = identifire.LastIndexOf(")");

                    startOfId++;

                    int length = endOfId - startOfId;

                    compIDStr = identifire.Substring(startOfId, length);
                    if (!long.TryParse(compIDStr, out long compIDLong))
                        compIDStr = "n.a.";
                }

                KnownIdentifiers += $"{compIDStr}\t{identifire}";
            }

            _spOutKnownIdentifiers.SendValue(KnownIdentifiers);
        }

        private void InitDebugger()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int ticks = Environment.TickCount;

            try
            {
                // A new provider is created on each init. The intervals 60 and 1 pair with the
                // minute flush callback and the per-second statistics callback.
                _cyclicTimerProvider = new CyclicTimerProvider();

                _minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);

                _statisticsTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _statisticsTimerCallback);
            }
            catch (Exception)
            {
            }
            // Registration exceptions are swallowed above, so "Init done" is reported even if the
            // timers were not registered.
            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - ticks}ms");
            AddDebuggerMessage("Init done.", false);
        }

        private void _statisticsTimerCallback(string obj)
        {
            // The counters are sent as doubles and then reset, so each value covers one timer
            // period.
            _spReceivedMessagesPerSecond?.SendValue((double)receivedMessagesPerSecond);
            _spSendMessagesPerSecond?.SendValue((double)sendMessagesPerSecond);

            receivedMessagesPerSecond = 0;
            sendMessagesPerSecond = 0;
        }

        private void _minuteTimerCallback(string obj)
        {
            // The flush runs on a background task so the timer callback returns at once; the lock
            // keeps AddDebugMessage from queueing during the flush.
            _ = Task.Factory.StartNew(() =>
            {
                lock (DataToStore)
                {
                    try
                    {
                        // Iterates a snapshot of the keys; a failure for one identifier is
                        // reported and the remaining identifiers are still written.
                        foreach (string identifier in DataToStore.Keys.ToList())
                        {
                            try
                            {
                                LogToFile(identifier, DataToStore[identifier]);
                            }
                            catch (Exception e)
                            {
                                AddDebuggerMessage($"Exception during LogToFile() -> " + e.Message);
                            }
                        }

                        // The queue is cleared after every write attempt, whether or not that
                        // write succeeded.
                        DataToStore.Clear();

                        DateTime nowDate = DateTime.Now;
                        bool backupRequested = false;

                        // Only the configured mode is tested. Daily fires on the first tick of a
                        // new day. Weekly fires on the first tick of a Monday, for example when
                        // the last tick was a Sunday. Monthly and Yearly fire on the first tick of
                        // a new month or year.
                        if (_Property_AutoBackup == AutoBackupModes.Daily && _lastDay != nowDate.Day)
                        {
                            backupRequested = true;
                        }
                        else if (_Property_AutoBackup == AutoBackupModes.Weekly && _lastDayOfWeek != nowDate.DayOfWeek && nowDate.DayOfWeek == DayOfWeek.Monday)
                        {
                            backupRequested = true;
                        }
                        else if (_Property_AutoBackup == AutoBackupModes.Monthly && _lastMonth != nowDate.Month)
                        {
                            backupRequested = true;
                        }
                        else if (_Property_AutoBackup == AutoBackupModes.Yearly && _lastYear != nowDate.Year)
                        {
                            backupRequested = true;
                        }

                        // Runs before the backup step, so on a new day a channel with
                        // ClearOnDayChange has its file deleted first, and BackupFile then reports
                        // that no file exists for it.
                        if (_lastDay != nowDate.Day)
                        {
                            foreach (string identifier in DebugData.GetAllKeys())
                            {
                                ClearLogFile(identifier);
                            }
                        }

                        // Updated after the checks so the next tick compares against this tick's
                        // date.
                        _lastDay = DateTime.Now.Day;
                        _lastDayOfWeek = DateTime.Now.DayOfWeek;
                        _lastMonth = DateTime.Now.Month;
                        _lastYear = DateTime.Now.Year;

                        if (backupRequested)
                        {
                            AddDebuggerMessage("File Backup requested. Identifiers: " + string.Join(" | ", DebugData.GetAllKeys()));
                            foreach (string identifier in DebugData.GetAllKeys())
                            {
                                // The debugger's own identifier is never backed up; each other
                                // file is handled after a 100 ms pause, with failures reported
                                // individually.
                                if (!identifier.Equals($"DEBUGGER ({ID})"))
                                {
                                    try
                                    {
                                        Thread.Sleep(100);
                                        BackupFile(identifier, nowDate);
                                    }
                                    catch (Exception e)
                                    {
                                        AddDebuggerMessage($"Exception during BackupFile() -> " + e.Message);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        AddDebuggerMessage($"Exception during _minuteTimerCallback()-> " + e.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Gives the component folder "&lt;Storage&gt;\&lt;sanitized Name&gt; (&lt;ID&gt;)".
        /// BackupFile and LogToFile build the same folder inline.
        /// </summary>
        private string GetLogPath() => $"{_Property_Storage}\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(Name)} ({ID})";

        /// <summary>
        /// Deletes the file only for a configured channel with ClearOnDayChange. Identifiers
        /// without a channel are left alone, and any error is swallowed.
        /// </summary>
        private void ClearLogFile(string identifier)
        {
            try
            {
                foreach (Channel chan in _Property_Channels.Values)
                {
                    if (chan.Name.Equals(identifier))
                    {
                        if (!chan.ClearOnDayChange)
                            break;

                        string file = GetLogPath() + "\\" + StringFunctions.ReplaceCharactersNotAllowedInFileSystem(identifier) + ".txt";
                        File.Delete(file);
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        private void BackupFile(string identifier, DateTime dt)
        {
            string tmpFilePath = "";
            try
            {
                Channel chan = null;
                foreach (Channel c in _Property_Channels.Values)
                {
                    if (c.Name.Equals(identifier))
                    {
                        chan = c;
                        break;
                    }
                }

                // Channels marked ExcludeFromBackup are skipped with a note; identifiers without a
                // channel are still backed up.
                if (chan != null && chan.ExcludeFromBackup)
                {
                    AddDebuggerMessage($"Ignore backup for <{identifier}> as channel is excluded from backup");
                    return;
                }

                // For identifier "Pump" the source is "<folder>\Pump.txt" and the destination is
                // "<folder>\Backup\Pump\Pump.txt", renamed below with a timestamp.
                string sourceFileName = $"{_Property_Storage}\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(Name)} ({ID})\\" + StringFunctions.ReplaceCharactersNotAllowedInFileSystem(identifier) + ".txt";
                string destFilePath = $"{_Property_Storage}\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(Name)} ({ID})" + $"\\Backup\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(identifier)}" + $"\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(identifier)}.txt";
                // The temporary name sits next to the source, so the first move is a rename within
                // the same folder.
                tmpFilePath = $"{sourceFileName}.tmp";

                string dirName = Path.GetDirectoryName(destFilePath);
                string fileName = Path.GetFileNameWithoutExtension(destFilePath);
                string fileExtension = Path.GetExtension(destFilePath);
                string timestampPattern = "yyyyMMdd_HHmmss";

                // The timestamp comes from the tick's date, so the result looks like
                // "Pump_yyyyMMdd_HHmmss.txt" with the actual values.
                string newFileName = $"{fileName}_{dt.ToString(timestampPattern)}";
                string newFileFullName = $"{newFileName}{fileExtension}";
                destFilePath = Path.Combine(dirName, newFileFullName);

                // Without a source file there is nothing to rotate, for example when nothing was
                // logged since the last backup or the channel is excluded from storage.
                if (!File.Exists(sourceFileName))
                {
                    AddDebuggerMessage($"Ignore backup for <{identifier}> as file not exists (maybe identifier is excluded from file save)");
                    return;
                }

                FileInfo destInfo = new FileInfo(destFilePath);
                if (!Directory.Exists(destInfo.Directory.FullName))
                {
                    try
                    {
                        Directory.CreateDirectory(destInfo.Directory.FullName);
                    }
                    catch (Exception ex)
                    {
                        AddDebuggerMessage($"BackupFile() Exception creating backup folder: " + ex.Message);
                    }
                }

                AddDebuggerMessage($"Backup data for <{identifier}>: <{sourceFileName}> ----> {destFilePath}", false);

                // An existing backup with the same timestamped name is replaced.
                if (File.Exists(destFilePath))
                {
                    try
                    {
                        File.Delete(destFilePath);
                    }
                    catch (Exception ex)
                    {
                        AddDebuggerMessage($"BackupFile() Exception deleting backup file: " + ex.Message);
                    }
                }

                try
                {
                    // The file is moved in two steps, first to the .tmp name and then into the
                    // backup folder. Each failure is reported without stopping, and the existence
                    // check below decides whether the backup happened. The next LogToFile starts a
                    // fresh source file.
                    File.Move(sourceFileName, tmpFilePath);
                }
                catch (Exception ex)
                {
                    AddDebuggerMessage($"BackupFile() Exception moving file to backup tmp file: " + ex.Message);
                }
                try
                {
                    File.Move(tmpFilePath, destFilePath);
                }
                catch (Exception ex)
                {
                    AddDebuggerMessage($"BackupFile() Exception moving backup tmp file to backup file: " + ex.Message);
                }

                if (File.Exists(destFilePath))
                {
                    if (_Property_ZipBackup)
                    {
                        // Channels with ExcludeFromZip keep the plain .txt backup.
                        if (chan != null && chan.ExcludeFromZip)
                        {
                            AddDebuggerMessage($"Ignore zipping for <{identifier}> as channel is excluded from zip");
                            return;
                        }

                        try
                        {
                            // The zip name is the destination path with its extension replaced,
                            // e.g. "Pump_<timestamp>.zip". The .txt is deleted only after it has
                            // been added to the zip.
                            string zipFileOldName = destFilePath.Substring(0, destFilePath.LastIndexOf("."));
                            string zipFileName = zipFileOldName + ".zip";

                            ZipTools.AddFileToBackupZipContainer(zipFileName, destFilePath, destInfo.Directory.FullName);
                            AddDebuggerMessage($"Zip backup file: <{destFilePath}> ----> {zipFileName}", false);

                            File.Delete(destFilePath);
                        }
                        catch (Exception ex)
                        {
                            AddDebuggerMessage($"BackupFile() Exception during zipping: " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddDebuggerMessage($"BackupFile() Exception : " + ex.Message);
            }
        }

        private void LogToFile(string identifier, List<string> list)
        {
            // Same folder as GetLogPath, plus the sanitized identifier with ".txt".
            string filePath = $"{_Property_Storage}\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(Name)} ({ID})" + $"\\{StringFunctions.ReplaceCharactersNotAllowedInFileSystem(identifier)}.txt";

            FileInfo fInfo = new FileInfo(filePath);

            try
            {
                if (!Directory.Exists(fInfo.Directory.FullName))
                {
                    Directory.CreateDirectory(fInfo.Directory.FullName);
                }

                // File.AppendText creates the file if missing and appends, writing one line per
                // queued message.
                using (StreamWriter sw = File.AppendText(filePath))
                {
                    foreach (string item in list)
                    {
                        sw.WriteLine(item);
                    }
                }
            }
            catch (Exception ex)
            {
                AddDebuggerMessage($"Exception in LogToFile({identifier}) -> <{filePath}>: {ex.Message}");
            }
        }

        /// <summary>
        /// Returning false keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        #region Runtime Load/Store

        void RuntimeValuesStore()
        {
        }

        void RuntimeValuesLoad()
        {
        }
        #endregion

        #region DynamicSharedProperties

        void FillChannelMap()
        {
        }

        #endregion
    }
}
