/*
 * Runs an ESPA 444 slave on a serial port as a component. User-editable properties hold the port
 * settings, the slave id, the mapping mode and two channel lists, and from those lists the
 * component creates per-channel and per-group shared properties. The port is opened on a
 * background task after all components are on, or when the Active input turns true. It is closed
 * on a background task by turn-off, simulation-off, dispose or Active turning false.
 * Sender-channel inputs are resolved by channel name through a name-to-ID map and sent as calls
 * through the wrapper. Received Call To Pager blocks are matched to a receiver channel or a group
 * according to MappingType and written to that target's Active, Message and AlarmEnded outputs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sydefen.ComponentProvider.Components.EspaMaster;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Espa444;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ESPA444;
using SydefenSELDATRO;
using System.Threading.Tasks;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.EspaSlave
{
    /// <summary>
    /// Property values live in the base component's store under string keys. The _Property_
    /// accessors only cast and forward, so each key must match the one registered in
    /// InitStaticProperties and the one tested in TriggerValue.
    /// </summary>
    public class EspaSlaveComponent : SydefenComponent
    {
        #region Fields

        /// <summary>
        /// Replaced on every InitEspaSlave run and closed by CleanUp. The call handlers copy it to
        /// a local and send nothing while it is still null.
        /// </summary>
        private Espa444Wrapper _espa444Wrapper;

        /// <summary>
        /// Gate that every call input checks before sending. It starts true, is overwritten from
        /// Autostart in AfterLoad and TurnOn, and is changed by the Active input. It holds the
        /// requested state, not whether the port actually opened.
        /// </summary>
        private bool _DriverActivated = true;

        /// <summary>
        /// Outputs for plain debug text, error text and a time-stamped log of data received in the
        /// idle state.
        /// </summary>
        private SharedProperty _spOutDebugInfo;
        private SharedProperty _spOutDebugError;
        private SharedProperty _spOutDebugMessages;

        /// <summary>
        /// Active input and output: its handler starts or stops the driver, and the component
        /// reports the activation flag on it after start-up.
        /// </summary>
        private SharedProperty _spInOutActive;

        /// <summary>
        /// Map a configured channel name to that channel's ID as a string, which is the key the
        /// channel lists are indexed by. FillChannelMap rebuilds both maps.
        /// </summary>
        private Dictionary<string, string> _channelReceiverMapNameToId = new Dictionary<string, string>();
        private Dictionary<string, string> _channelSenderMapNameToId = new Dictionary<string, string>();
        #endregion

        #region Properties

        /// <summary>
        /// Each accessor casts the stored object, so a value of another type under the same key
        /// throws InvalidCastException on read.
        /// </summary>
        public EspaAlarmReceiverChannelList _Property_ChannelsReceiver
        {
            get { return (EspaAlarmReceiverChannelList)base.GetValue("ChannelsAlarmReceiver"); }
            set { base.SetValue("ChannelsAlarmReceiver", value); }
        }
        public EspaAlarmSenderChannelList _Property_ChannelsSender
        {
            get { return (EspaAlarmSenderChannelList)base.GetValue("ChannelsAlarmSender"); }
            set { base.SetValue("ChannelsAlarmSender", value); }
        }
        /// <summary>
        /// Kept under the Autostart key. AfterLoad and TurnOn copy it into _DriverActivated.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)base.GetValue("Autostart"); }
            set { base.SetValue("Autostart", value); }
        }
        public string _Property_ComPort
        {
            get { return (string)base.GetValue("ComPort"); }
            set { base.SetValue("ComPort", value); }
        }
        public BaudRates _Property_BaudRate
        {
            get { return (BaudRates)base.GetValue("BaudRate"); }
            set { base.SetValue("BaudRate", value); }
        }
        public DataBits _Property_DataBits
        {
            get { return (DataBits)base.GetValue("DataBits"); }
            set { base.SetValue("DataBits", value); }
        }
        public StopBits _Property_StopBits
        {
            get { return (StopBits)base.GetValue("StopBits"); }
            set { base.SetValue("StopBits", value); }
        }
        public Parity _Property_Parity
        {
            get { return (Parity)base.GetValue("Parity"); }
            set { base.SetValue("Parity", value); }
        }
        /// <summary>
        /// TriggerSlaveId passes values through Convert.ToByte, which throws outside 0 to 255, so
        /// values stored that way fit the byte casts used when calls are sent.
        /// </summary>
        public int _Property_SlaveId
        {
            get { return (int)base.GetValue("SlaveId"); }
            set { base.SetValue("SlaveId", value); }
        }
        /// <summary>
        /// Decides how a received message is matched to a receiver channel in
        /// _espa444Wrapper_OnMessageReceived. It also decides whether a cancel call repeats the
        /// channel's base message.
        /// </summary>
        public MappingType _Property_Mapping
        {
            get { return (MappingType)base.GetValue("MappingType"); }
            set { base.SetValue("MappingType", value); }
        }
        /// <summary>
        /// When true, an ended alarm also writes an "alarm ended" text to the Message output after
        /// AlarmEnded is set.
        /// </summary>
        public bool _Property_SendEndMessage
        {
            get { return (bool)base.GetValue("SendEndMessage"); }
            set { base.SetValue("SendEndMessage", value); }
        }
        /// <summary>
        /// When true, a group alarm is also copied to every receiver channel whose Group equals the
        /// group id.
        /// </summary>
        public bool _Property_GroupTriggersChannels
        {
            get { return (bool)base.GetValue("GroupBroadcastTriggersChannels"); }
            set { base.SetValue("GroupBroadcastTriggersChannels", value); }
        }
        #endregion

        #region constructor

        #endregion

        /// <summary>
        /// Registers the static properties with their defaults: 1200 baud, 8 data bits, one stop
        /// bit, even parity, GGMMM mapping, autostart off and slave id 2. It then creates the fixed
        /// shared properties.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Both channel lists start empty, so InitDynamicProperties creates no per-channel
            // properties until channels are configured.
            AddProperty("ChannelsAlarmSender", typeof(EspaAlarmSenderChannelList), PropertyType.pFix, new EspaAlarmSenderChannelList());
            AddProperty("ChannelsAlarmReceiver", typeof(EspaAlarmReceiverChannelList), PropertyType.pFix, new EspaAlarmReceiverChannelList());
            
            AddProperty("ComPort", typeof(string), PropertyType.pUserEditable, "");
            AddProperty("BaudRate", typeof(BaudRates), PropertyType.pUserEditable, BaudRates._1200);
            AddProperty("DataBits", typeof(DataBits), PropertyType.pUserEditable, DataBits._8);
            AddProperty("StopBits", typeof(StopBits), PropertyType.pUserEditable, StopBits.One);
            AddProperty("Parity", typeof(Parity), PropertyType.pUserEditable, Parity.Even);
            AddProperty("MappingType", typeof(MappingType), PropertyType.pUserEditable, MappingType.GGMMM);
            AddProperty("Autostart", typeof(bool), PropertyType.pUserEditable, false);
            AddProperty("SlaveId", typeof(int), PropertyType.pUserEditable, 2);

            AddProperty("SendEndMessage", typeof(bool), PropertyType.pUserEditable, false);
            AddProperty("GroupBroadcastTriggersChannels", typeof(bool), PropertyType.pUserEditable, false);

            // Active accepts plain Boolean or DataPointBooleanValue writes, which are handed to
            // SPHandler_Active.
            _spInOutActive = SharedProperties.AddSharedProperty(GetID, "Active", typeof(DataPointBooleanValue), new Type[] { typeof(Boolean), typeof(DataPointBooleanValue)}, SPHandler_Active);

            // Output-only properties with no handler. They are written by PrintMessageToDebugSp
            // and by the idle-state event.
            _spOutDebugInfo = SharedProperties.AddSharedProperty(GetID, "DebugInfo", typeof(string));
            _spOutDebugError = SharedProperties.AddSharedProperty(GetID, "DebugError", typeof(string));
            _spOutDebugMessages = SharedProperties.AddSharedProperty(GetID, "DebugMessageLog", typeof(string));
        }

        /// <summary>
        /// Starts the driver on a background task, so opening the serial port does not hold up the
        /// start-up of other components. It then reports the activation flag on Active right away,
        /// before the port has opened or failed.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // When Autostart was off, only false is reported, and the port stays closed until
            // Active receives true.
            if (_DriverActivated)
            {
                Task.Factory.StartNew(() => this.InitEspaSlave());
            }

            _spInOutActive.SendValue(new DataPointBooleanValue(_DriverActivated));
        }
        /// <summary>
        /// Builds a display name for a dynamic shared property from its internal name. A known
        /// suffix is swapped for translated text, folder prefixes are swapped for translated folder
        /// names, and the result is also stored on the shared property. The steps run in sequence,
        /// so the folder replacements further down work on whatever the earlier steps produced.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looked up before any renaming. It may be null, in which case only spinf receives the
            // name.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            // Only the first matching suffix is translated. For example, a name like
            // "X#SpSuffixCancelCall" becomes "X#" followed by the translated cancel text.
            if (spName.EndsWith("SpSuffixInitiateCallDefined"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffixInitiateCallDefined", "Espa.SpSuffixInitiateCallDefined");
            }
            else if (spName.EndsWith("SpSuffixInitiateCallWithValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffixInitiateCallWithValue", "Espa.SpSuffixInitiateCallWithValue");
            }
            else if (spName.EndsWith("SpSuffixCancelCall"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffixCancelCall", "Espa.SpSuffixCancelCall");
            }
            else if (spName.EndsWith("State"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "State", "Espa.SlaveStateSuffixState");
            }
            else if (spName.EndsWith("Last Ok"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Last Ok", "Espa.SlaveStateSuffixLastOk");
            }

            // Replaces the raw folder token inside the display name with its translated folder
            // name and keeps the '#' separator.
            if (spName.Contains("SlaveStates#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SlaveStates#", PDRes.GetString("Espa.FolderSlaveStates") + "#");
            }

            // Translated base word put in front of group numbers, for example "Group 5" if the
            // resource reads "Group".
            var groupName = PDRes.GetString("Espa.GroupBaseName");

            // Receiver group outputs and channel outputs are told apart by their second folder.
            // Their suffixes are not handled by the chain above, so these branches set the display
            // name from spName directly.
            if (spName.StartsWith("SpFolderAlarmReceiver#SpFolderGroups"))
            {
                if (spName.EndsWith("SpSuffixMessage"))
                    spinf.DisplayName = TranslateDynSpGroupName(groupName, spName, "Espa.SpSuffixMessage");
                else if (spName.EndsWith("SpSuffixActive"))
                    spinf.DisplayName = TranslateDynSpGroupName(groupName, spName, "Espa.SpSuffixActive");
                else if (spName.EndsWith("SpSuffixAlarmEnded"))
                    spinf.DisplayName = TranslateDynSpGroupName(groupName, spName, "Espa.SpSuffixAlarmEnded");
            }
            else if (spName.StartsWith("SpFolderAlarmReceiver#SpFolderChannels"))
            {
                if (spName.EndsWith("SpSuffixMessage"))
                    spinf.DisplayName = TranslateDynSpChannelName(groupName, spName, "Espa.SpSuffixMessage");
                else if (spName.EndsWith("SpSuffixActive"))
                    spinf.DisplayName = TranslateDynSpChannelName(groupName, spName, "Espa.SpSuffixActive");
                else if (spName.EndsWith("SpSuffixAlarmEnded"))
                    spinf.DisplayName = TranslateDynSpChannelName(groupName, spName, "Espa.SpSuffixAlarmEnded");
            }


            // The folder translations run last, on the finished display name, so they also rename
            // the "SpFolderAlarmReceiver#" prefix that the group and channel builders put back in.
            if (spName.Contains("SpFolderSender#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpFolderSender#", PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            }
            if (spName.Contains("SpFolderAlarmReceiver#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            }


            // Copies the name onto the shared property as well; an empty name is not written.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Cuts spName at the last occurrence of suffix and appends the translated text. For
        /// example, "SlaveStates#3 Last Ok" with suffix "Last Ok" becomes "SlaveStates#3 " plus the
        /// resource text. If the suffix were missing, LastIndexOf would return -1, Substring would
        /// throw, and the raw spName would be returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string suffix, string resKey)
        {
            string displayName;
            try
            {
                int idx = spName.LastIndexOf(suffix, StringComparison.Ordinal);
                displayName = spName.Substring(0, idx);
                displayName = displayName + PDRes.GetString(resKey);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                displayName = spName;
            }
            return displayName;
        }

        /// <summary>
        /// Strips the receiver folder prefix and takes the text between the first and last '#' as
        /// the group part. It then rebuilds "SpFolderAlarmReceiver#" + base word + " " + part + "#"
        /// + translated suffix. For example,
        /// "SpFolderAlarmReceiver#SpFolderGroups#5#SpSuffixActive" gives the middle part "5" and
        /// the result "SpFolderAlarmReceiver#Group 5#" plus the text. With fewer than two '#' left,
        /// the Substring length is negative and the catch returns the stripped name.
        /// </summary>
        private static string TranslateDynSpGroupName(string groupFolderBaseName, string spName, string resKey)
        {
            string displayName;
            try
            {
                spName = spName.Replace("SpFolderAlarmReceiver#", "");

                int idxFirstDelimiterPos = spName.IndexOf("#", StringComparison.Ordinal);
                int idxLastDelimiterPos = spName.LastIndexOf("#", StringComparison.Ordinal);
                displayName = spName.Substring(idxFirstDelimiterPos + 1, idxLastDelimiterPos - idxFirstDelimiterPos - 1) + @"#";
                displayName = @"SpFolderAlarmReceiver#" + groupFolderBaseName + @" " + displayName + PDRes.GetString(resKey);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                displayName = spName;
            }
            return displayName;
        }

        /// <summary>
        /// Uses the same cut as the group version, but first finds the receiver channel by name and
        /// inserts "base word + group number" as a folder, so channel outputs sit under their
        /// group. For example, a channel "Door" in group 2 ends up as "SpFolderAlarmReceiver#Group
        /// 2#Door#" plus the text. If no channel matches, spName is returned unchanged.
        /// </summary>
        private String TranslateDynSpChannelName(string groupFolderBaseName, string spName, string resKey)
        {
            string displayName = spName;
            EspaAlarmReceiverChannel channel = GetReceiverChannelFromSpName(spName);
            if (channel != null)
            {
                try
                {
                    spName = spName.Replace("SpFolderAlarmReceiver#", "");

                    int idxFirstDelimiterPos = spName.IndexOf("#", StringComparison.Ordinal);
                    int idxLastDelimiterPos = spName.LastIndexOf("#", StringComparison.Ordinal);
                    displayName = spName.Substring(idxFirstDelimiterPos + 1, idxLastDelimiterPos - idxFirstDelimiterPos - 1) + @"#";

                    String res = PDRes.GetString(resKey);
                    displayName = @"SpFolderAlarmReceiver#" + groupFolderBaseName + @" " + channel.Group.ToString() + @"#" + displayName + PDRes.GetString(resKey);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    displayName = spName;
                }
            }
            return displayName;
        }

        /// <summary>
        /// Linear search over the receiver list. It returns the first channel whose Name equals the
        /// name extracted from spName, or null.
        /// </summary>
        private EspaAlarmReceiverChannel GetReceiverChannelFromSpName(string spName)
        {
            EspaAlarmReceiverChannel channel = null;
            string chName = HelperFunctions.GetChannelNameFromSpName_AlarmReceiver(spName);
            foreach (var ch in _Property_ChannelsReceiver.Values)
            {
                if (chName == ch.Name)
                {
                    channel = ch;
                    break;
                }
            }
            return channel;
        }

        /// <summary>
        /// Closes the port on a background task; base.SimulationOff runs without waiting for it.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { this.CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Closes the current wrapper and traces the elapsed time. The field keeps the closed
        /// instance, and InitEspaSlave closes any existing instance again before replacing it.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info(@"Component CleanUp started: " + Name);
            // TickCount is in milliseconds, and the int subtraction below still gives the right
            // duration across its wrap-around.
            int tickStartMeasure = Environment.TickCount;

            try
            {
                if (this._espa444Wrapper != null)
                {
                    this._espa444Wrapper.Close();
                }
            }
            catch (Exception ex)
            {
                // A failing Close is traced at info level and does not stop the completion
                // messages.
                SimpleTrace.Info(@"Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - tickStartMeasure));
            PrintMessageToDebugSp("Clean up done.", false, null);
        }

        /// <summary>
        /// Creates three input shared properties per sender channel and three outputs per receiver
        /// channel, plus three outputs per distinct receiver group. For example, receivers in
        /// groups 1, 1 and 4 give nine channel outputs and six group outputs.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            var distinctGroupList = new List<int>();
            foreach (var ch in _Property_ChannelsSender.Values)
            {
                // The handlers later recover the channel by passing the shared property name
                // through GetChannelNameFromSpName_AlarmSender and looking the result up by
                // ch.Name. The name built here must therefore yield ch.Name again for calls to
                // reach the channel.
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(ch.Name, "SpSuffixInitiateCallDefined"), null, new[] { typeof(DataPointBooleanValue), typeof(bool) }, this.SpHandler_InitiateCallAsDefined);
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(ch.Name, "SpSuffixInitiateCallWithValue"), null, new[] { typeof(Object) }, this.SpHandler_InitiateCallAndAddValueToMessage);
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(ch.Name, "SpSuffixCancelCall"), null, new[] { typeof(DataPointBooleanValue), typeof(Object) }, this.SpHandler_CancelCall);
            }

            foreach (var ch in _Property_ChannelsReceiver.Values)
            {
                // Collects each group once, in first-seen order, for the group outputs created
                // below.
                if (!distinctGroupList.Contains(ch.Group))
                {
                    distinctGroupList.Add(ch.Group);
                }

                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(ch.Name, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue));
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(ch.Name, "SpSuffixMessage"), typeof(string));
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(ch.Name, "SpSuffixActive"), typeof(DataPointBooleanValue));

            }

            foreach (var group in distinctGroupList)
            {
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixMessage"), typeof(string));
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixActive"), typeof(DataPointBooleanValue));
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue));
            }
        }

        /// <summary>
        /// After loading, copies shared property IDs onto the receiver channels and takes Autostart
        /// as the activation flag. It then rebuilds the name maps that every call handler depends
        /// on.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var ch in _Property_ChannelsReceiver.Values)
            {
                // Looked up by the bare channel name, not by one of the suffixed output names. A
                // channel with no such property keeps its current SPID.
                var sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }

            _DriverActivated = _Property_DriverOnOff;

            this.FillChannelMap();
            this.RuntimeValuesLoad();
        }

        /// <summary>
        /// Same background close as TurnOff; base.Dispose does not wait for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { this.CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Only resets the flag from Autostart. The port itself is opened later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._DriverActivated = this._Property_DriverOnOff;
        }

        /// <summary>
        /// Closes the port in the background and leaves _DriverActivated as it was.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { this.CleanUp(); });
            base.TurnOff();
        }

        #region Triggern

        /// <summary>
        /// Handles property edits the base class did not accept, dispatching on the internal key.
        /// An unknown key keeps the base result. Each setter below returns false and fills
        /// errorMessage when the value cannot be converted.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!ret)
            {
                if (sInternalPropertyName == "ChannelsAlarmReceiver")
                {
                    ret = TriggerChannelsreceiverChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ChannelsAlarmSender")
                {
                    ret = TriggerChannelsSenderChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ComPort")
                {
                    ret = TriggerComPort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BaudRate")
                {
                    ret = TriggerBaudRate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DataBits")
                {
                    ret = TriggerDataBits(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "StopBits")
                {
                    ret = TriggerStopBits(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Parity")
                {
                    ret = TriggerParity(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Autostart")
                {
                    ret = TriggerAutostart(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SlaveId")
                {
                    ret = TriggerSlaveId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MappingType")
                {
                    ret = TriggerMappingType(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendEndMessage")
                {
                    ret = TriggerSendEndMessage(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "GroupBroadcastTriggersChannels")
                {
                    ret = TriggerGroupTriggersChannels(value, ref errorMessage);
                }
            }

            return ret;

        }

        /// <summary>
        /// Each setter here casts or converts the incoming object. A wrong type throws inside the
        /// try, is traced, is reported through ErrorMessage and returns false, and the property
        /// keeps its old value.
        /// </summary>
        private bool TriggerGroupTriggersChannels(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_GroupTriggersChannels = (bool)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerMappingType(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Mapping = (MappingType)Value;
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
        /// Only stored. A running port keeps its stop bits until InitEspaSlave runs again, through
        /// Active or the next start.
        /// </summary>
        private bool TriggerStopBits(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_StopBits = (StopBits)Value;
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
        /// Only stored; GetParity converts it when the port is next opened.
        /// </summary>
        private bool TriggerParity(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Parity = (Parity)Value;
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
        /// Only stored; GetDataBits converts it when the port is next opened.
        /// </summary>
        private bool TriggerDataBits(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_DataBits = (DataBits)Value;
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
        /// Stores the enum value; GetBaudRate turns it into the numeric rate when the port is next
        /// opened.
        /// </summary>
        private bool TriggerBaudRate(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_BaudRate = (BaudRates)Value;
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
        /// A null Value casts to a null string without throwing, so null is stored.
        /// </summary>
        private bool TriggerComPort(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_ComPort = (string)Value;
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
        /// Convert.ToByte takes numbers and numeric strings. For example, "12" stores 12, while 300
        /// throws OverflowException and returns false.
        /// </summary>
        private bool TriggerSlaveId(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_SlaveId = Convert.ToByte(Value);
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
        /// Convert.ToBoolean also accepts the strings "True" and "False" and numbers, where any
        /// nonzero number gives true.
        /// </summary>
        private bool TriggerSendEndMessage(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_SendEndMessage = Convert.ToBoolean(Value);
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
        /// Changes only the setting; the driver takes it at its next start, and the Active input
        /// starts or stops the running driver, so the flag the call inputs check always matches
        /// the port.
        /// </summary>
        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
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
        /// Casts first, so a wrong type skips everything and returns false. It then hands both the
        /// incoming list and the currently stored list to the trimmer, and rebuilds the name map
        /// from the stored list even if trimming failed.
        /// </summary>
        private bool TriggerChannelsSenderChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                EspaAlarmSenderChannelList list = (EspaAlarmSenderChannelList)Value;
                ret = this.SetDynamicSharedPropertiesSender(list);
                this.FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Same steps as for the sender list, with the receiver trimmer and the receiver map.
        /// </summary>
        private bool TriggerChannelsreceiverChanged(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                EspaAlarmReceiverChannelList list = (EspaAlarmReceiverChannelList)Value;
                ret = this.SetDynamicSharedPropertiesReceiver(list);
                this.FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Entfernt nicht mehr benötigte SPs aus dem Datapoint Manager.
        /// </summary>
        private bool SetDynamicSharedPropertiesSender(EspaAlarmSenderChannelList newList)
        {
            // Stays true unless the trimmer throws; the exception is traced, not passed on.
            bool ret = true;

            try
            {
                // Receives the same three handlers that InitDynamicProperties attaches to the
                // sender inputs.
                EspaChannelSenderSharedPropertyCandidateListTrimmer.Trim(GetID,
                                                                         SharedProperties,
                                                                         this.SpHandler_InitiateCallAsDefined,
                                                                         this.SpHandler_InitiateCallAndAddValueToMessage,
                                                                         this.SpHandler_CancelCall,
                                                                         newList,
                                                                         this._Property_ChannelsSender,
                                                                         ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Entfernt nicht mehr benötigte SPs aus dem Datapoint Manager.
        /// </summary>
        private bool SetDynamicSharedPropertiesReceiver(EspaAlarmReceiverChannelList newList)
        {
            // Stays true unless the trimmer throws; the exception is traced, not passed on.
            bool ret = true;

            try
            {
                EspaChannelReceiverSharedPropertyCandidateListTrimmer.Trim(GetID,
                                                                           SharedProperties,
                                                                           this.SPHandler_ChannelPagedReceived,
                                                                           this.SPHandler_ChannelTerminatedReceived,
                                                                           this.SPHandler_ChannelConfirmedReceived,

                                                                           newList,
                                                                           this._Property_ChannelsReceiver,
                                                                           ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }

            return ret;
        }

        #endregion Triggern

        #region SharedPropertyHandler
        /// <summary>
        /// Acts only on a change: true while inactive starts the driver, and false while active
        /// closes it. Non-Boolean values are ignored. The flag is set at once, before the
        /// background start or close has run, so call inputs pass the activation check while the
        /// port may still be opening.
        /// </summary>
        private void SPHandler_Active(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var activate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (activate && !this._DriverActivated)
                {
                    Task.Factory.StartNew(() => this.InitEspaSlave());
                }
                else if (!activate && this._DriverActivated)
                {
                    Task.Factory.StartNew(() => this.CleanUp());
                }
                
                this._DriverActivated = activate;
            }
        }
        private void SPHandler_ChannelPagedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var spName = sharedProperty.Name;
            if (this._channelReceiverMapNameToId.ContainsKey(spName) && this._Property_ChannelsReceiver.Contains(this._channelReceiverMapNameToId[spName]))
            {
                var channel = this._Property_ChannelsReceiver[this._channelReceiverMapNameToId[spName]];
                var sentTwoTone = false;
            }
            
        }

        private void SPHandler_ChannelTerminatedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            
        }
        private void SPHandler_ChannelConfirmedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            
        }

        /// <summary>
        /// Sends a call whose text is the channel's base message followed by value.ToString(). For
        /// example, base "Temp " and value 42 give "Temp 42". Boolean data point values are ignored
        /// here.
        /// </summary>
        private void SpHandler_InitiateCallAndAddValueToMessage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated)
            {
                this.PrintMessageToDebugSp("Driver not activated.", false, null);
                return;
            }


            var chnId = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            // The channel must be known by name and its ID must still be in the current list. A
            // map entry whose ID has gone is skipped rather than failing on the indexer.
            if (_channelSenderMapNameToId.ContainsKey(chnId) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[chnId]) && !(value is DataPointBooleanValue))
            {
                var ch = _Property_ChannelsSender[_channelSenderMapNameToId[chnId]];
                // Copied to a local so that a concurrent InitEspaSlave replacing the field cannot
                // swap the instance between the null check and the call.
                var wrapper = _espa444Wrapper;
                if (wrapper == null)
                {
                    this.PrintMessageToDebugSp("Driver not initialised yet, call for channel " + ch.Name + " not sent.", true, null);
                    return;
                }
                // Channel settings are narrowed with byte casts. In the default unchecked context,
                // values above 255 keep only their low 8 bits, so 300 becomes 44.
                wrapper.InitiateCall((byte)_Property_SlaveId, (byte)ch.SlaveId, ch.CallAddress, ch.DisplayMessageBase + value.ToString(), (byte)ch.BeepCode, (byte)ch.CallType, (byte)ch.NoOfTransmissions, (byte)ch.Priority);
                this.PrintMessageToDebugSp("Initiate call (add value to message) for channel " + ch.Name, false, null);
            }

        }
        /// <summary>
        /// Sends the channel's configured message unchanged, but only for a true boolean. False,
        /// non-boolean or unconvertible inputs are reported and dropped, so resetting the input to
        /// false sends nothing.
        /// </summary>
        private void SpHandler_InitiateCallAsDefined(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated)
            {
                this.PrintMessageToDebugSp("Driver not activated.", false, null);
                return;
            }

            Boolean ok = false;
            if (SydefenValueChecker.IsBoolean(value))
            {
                ok = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            if (!ok)
            {
                this.PrintMessageToDebugSp("Don't send (only send if TRUE is received).", false, null);
                return;
            }

            var chnId = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            if (_channelSenderMapNameToId.ContainsKey(chnId) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[chnId]))
            {
                var ch = _Property_ChannelsSender[_channelSenderMapNameToId[chnId]];
                var wrapper = _espa444Wrapper;
                if (wrapper == null)
                {
                    this.PrintMessageToDebugSp("Driver not initialised yet, call for channel " + ch.Name + " not sent.", true, null);
                    return;
                }
                this.PrintMessageToDebugSp("Initiate call (message as defined) for channel " + ch.Name, false, null);
                wrapper.InitiateCall((byte)_Property_SlaveId, (byte)ch.SlaveId, ch.CallAddress, ch.DisplayMessageBase, (byte)ch.BeepCode, (byte)ch.CallType, (byte)ch.NoOfTransmissions, (byte)ch.Priority);
            }
        }

        /// <summary>
        /// Cancels by sending an ordinary call with CallType.CallCancel. It reuses the channel's
        /// address, beep code, transmission count and priority, and it also needs a true boolean.
        /// </summary>
        private void SpHandler_CancelCall(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated)
            {
                this.PrintMessageToDebugSp("Driver not activated.", false, null);
                return;
            }

            Boolean ok = false;
            if (SydefenValueChecker.IsBoolean(value))
            {
                ok = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            if (!ok)
            {
                this.PrintMessageToDebugSp("Don't send (only send if TRUE is received).", false, null);
                return;
            }


            var chnId = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            if (_channelSenderMapNameToId.ContainsKey(chnId) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[chnId]))
            {
                var ch = _Property_ChannelsSender[_channelSenderMapNameToId[chnId]];

                String msg = "";
                // Only the GGMMM and GGGMMM4 mappings repeat the channel's base message in the
                // cancel; other mappings send an empty text.
                if (this._Property_Mapping == MappingType.GGMMM || this._Property_Mapping == MappingType.GGGMMM4)
                {
                    msg = ch.DisplayMessageBase;
                }

                var wrapper = _espa444Wrapper;
                if (wrapper == null)
                {
                    this.PrintMessageToDebugSp("Driver not initialised yet, cancel for channel " + ch.Name + " not sent.", true, null);
                    return;
                }
                wrapper.InitiateCall((byte)_Property_SlaveId, (byte)ch.SlaveId, ch.CallAddress, msg, (byte)ch.BeepCode, (byte)CallType.CallCancel, (byte)ch.NoOfTransmissions, (byte)ch.Priority);
                this.PrintMessageToDebugSp("Cancel call for channel " + ch.Name, false, null);
            }
        }

        #endregion


        #region Intern


        /// <summary>
        /// Closes any previous wrapper, creates a new one for the configured slave id and opens it
        /// as slave with the serial settings converted by the Get helpers. Event handlers are
        /// attached only when opening succeeds; on failure the error text goes to DebugError.
        /// Exceptions are traced and not rethrown, because the method runs as a background task
        /// that nobody awaits.
        /// </summary>
        private void InitEspaSlave()
        {
            SimpleTrace.Info(@"Component Init started: " + Name);
            int tickStartMeasure = Environment.TickCount;

            try
            {
                if (this._espa444Wrapper != null)
                {
                    this._espa444Wrapper.Close();
                }

                this._espa444Wrapper = new Espa444Wrapper((byte)this._Property_SlaveId, 1000);
                string error;
                if (this._espa444Wrapper.OpenAsSlave(this._Property_ComPort, this.GetBaudRate(), this.GetDataBits(), this.GetStopBits(), this.GetParity(), out error))
                {
                    // Each handler is removed before it is added, so it is attached once. On a
                    // freshly created instance the removal finds nothing.
                    this._espa444Wrapper.OnMessageReceived -= this._espa444Wrapper_OnMessageReceived;
                    this._espa444Wrapper.OnMessageReceived += this._espa444Wrapper_OnMessageReceived;

                    this._espa444Wrapper.OnSetToIdle -= this._espa444Wrapper_OnSetToIdle;
                    this._espa444Wrapper.OnSetToIdle += this._espa444Wrapper_OnSetToIdle;

                    this._espa444Wrapper.OnDebugMessage -= this.Espa444WrapperOnDebugMessage;
                    this._espa444Wrapper.OnDebugMessage += this.Espa444WrapperOnDebugMessage;

                    this.PrintMessageToDebugSp("Init done.", false, null);
                }
                else
                {
                    var msg = "Error initiating ESPA Slave: " + error;
                    this.PrintMessageToDebugSp(msg, true, null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(@"Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format(@"Component Init done: {0} -> {1}ms", Name, Environment.TickCount - tickStartMeasure));
        }
        /// <summary>
        /// Forwards the wrapper's debug text to the debug outputs and keeps its error flag.
        /// </summary>
        private void Espa444WrapperOnDebugMessage(Espa444MasterDebugMessagesEventArgs Args)
        {
            this.PrintMessageToDebugSp(Args.message, Args.isError, null);
        }

        /// <summary>
        /// Logs idle-state data to DebugMessageLog with a local time stamp, for example "14:05:09
        /// -&gt; " followed by the data.
        /// </summary>
        private void _espa444Wrapper_OnSetToIdle(Espa444SetToIdleEventArgs Args)
        {
            this._spOutDebugMessages.SendValue(DateTime.Now.ToString("HH:mm:ss") + " -> " + Args.receivedData);
        }

        /// <summary>
        /// Handles one received data block. It first builds a readable "Header =&gt; Type=Data |
        /// Type=Data" string for the debug outputs. If the checksum matched and the header is Call
        /// To Pager, it then extracts channel number, text and call type and routes the event to a
        /// group or a channel. The Thread.Sleep calls below block whichever thread raises this
        /// event.
        /// </summary>
        private void _espa444Wrapper_OnMessageReceived(Espa444MessageReceivedEventArgs Args)
        {
            var str = Args.DataBlock.Header.ToString() + " => ";

            // The separator goes before every record except the first, so two records give "A=x |
            // B=y".
            var first = true;
            foreach (var x in Args.DataBlock.Records)
            {
                if (first == false)
                    str += @" | ";

                first = false;
                str = str + x.RecordType.ToString() + @"=" + x.Data;
            }

            if (Args.BccOk)
            {
                
                this.PrintMessageToDebugSp("Valid DataPacket received: " + str, false, null);

                // Only Call To Pager blocks are mapped; any other header is reported as an error
                // and ignored.
                if (Args.DataBlock.Header != HeaderTypes.T01_CallToPager)
                {
                    this.PrintMessageToDebugSp(@"Only ""Call To Pager"" header supported -> Ignoring this message.", true, null);
                    return;
                }

                var chnNrAsString = "";
                var messageText = "";
                // Defaults to an active call. A call type of exactly "1" marks it as ended, any
                // other single character leaves it active, and longer data is reported but also
                // leaves it active. If a record type appears twice, the later one wins.
                var callActive = true;
                foreach (var x in Args.DataBlock.Records)
                {
                    if (x.RecordType == RecordTypesDataIdentifier.T01_Chn)
                    {
                        chnNrAsString = x.Data;
                    }
                    else if (x.RecordType == RecordTypesDataIdentifier.T02_MesText)
                    {
                        messageText = x.Data;
                    }
                    else if (x.RecordType == RecordTypesDataIdentifier.T04_Typ)
                    {
                        if (x.Data.Length == 1)
                        {
                            if (x.Data == @"1")
                            {
                                callActive = false;
                            }
                        }
                        else
                        {
                            this.PrintMessageToDebugSp(@"Unexpected data for Record: CallType=<" + x.Data + @">", true, null);
                        }

                    }
                }

                // Outcome of the mapping: a group alarm with groupId, a single receiverChannel, or
                // neither.
                var groupId = -1;
                var isGroupAlarm = false;
                EspaAlarmReceiverChannel receiverChannel = null;
                // With an empty receiver list the loop body never runs, so even a group-only GGMMM
                // code ends as "could not map". A mapping type with no branch here, such as
                // GGGMMM4, matches no channel either.
                foreach (var chn in _Property_ChannelsReceiver.Values)
                {
                    // Matches on the number sent in the Chn record, compared as text. int.ToString
                    // gives "7", so "07" does not match channel 7.
                    if (_Property_Mapping == MappingType.T800_NSL1)
                    {
                        if (chn.Number.ToString() == chnNrAsString)
                        {
                            receiverChannel = chn;
                            break;
                        }
                    }
                    else if (_Property_Mapping == MappingType.MemTrustText)
                    {
                        // Matches the channel name against the message text, ignoring case and
                        // surrounding spaces.
                        if (chn.Name.ToUpper().TrimStart().TrimEnd() ==
                            messageText.ToUpper().TrimStart().TrimEnd())
                        {
                            receiverChannel = chn;
                            break;
                        }
                    }
                    else if (_Property_Mapping == MappingType.GGMMM)
                    {
                        // The text is parsed again for each channel even though the result does
                        // not depend on chn. A parse failure or a group-only code leaves the loop
                        // at once.
                        var sensorId = -1;
                        if (!this.GetSensorAndGroupFromGGMMMCoding(messageText, out groupId, out sensorId))
                        {
                            this.PrintMessageToDebugSp("Error parsing message text to get sensor or group id.", true, null);
                            break;
                        }

                        // Sensor 0 marks a group alarm. For example, "Fire 12" gives group 12 and
                        // sensor 0, "Fire 12/0" does the same, and "Fire 12/3" matches the channel
                        // numbered 3 in group 12.
                        if (sensorId == 0)
                        {
                            isGroupAlarm = true;
                            break;
                        }

                        if (chn.Number == sensorId && chn.Group == groupId)
                        {
                            receiverChannel = chn;
                            break;
                        }
                    }
                }

                // Group alarm: the group's Active output gets the call state. Then either the
                // triggered text is written, or AlarmEnded is set true and, if enabled, the ended
                // text follows. Every lookup is null-checked, so a missing output is skipped.
                if (isGroupAlarm)
                {
                    SharedProperty sp = null;

                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixActive"));
                    if (sp != null)
                    {
                        sp.SendValue(new DataPointBooleanValue(callActive));
                    }

                    if (callActive)
                    {
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixMessage"));
                        if (sp != null)
                        {
                            sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + @": " + messageText);
                        }
                    }
                    else
                    {
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixAlarmEnded"));
                        if (sp != null)
                        {
                            sp.SendValue(new DataPointBooleanValue(true));
                        }
                            
                        // Waits 500 ms between AlarmEnded and the end message, blocking the event
                        // thread.
                        Thread.Sleep(500);
                        
                        if (this._Property_SendEndMessage)
                        {
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixMessage"));
                            if (sp != null)
                            {
                                sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + @": " + messageText);
                            }
                        }

                    }

                    // The same updates go to every receiver channel in the group, with a further
                    // 200 ms pause for each ended channel. For example, ending a group of five
                    // channels adds 1 s on top of the group's 500 ms.
                    if (_Property_GroupTriggersChannels)
                    {
                        foreach (var chn in _Property_ChannelsReceiver.Values)
                        {
                            if (chn.Group == groupId)
                            {
                                sp = null;
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                    HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chn.Name, "SpSuffixActive"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointBooleanValue(callActive));
                                }

                                if (callActive)
                                {
                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                        HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chn.Name, "SpSuffixMessage"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + @": " + messageText);
                                    }

                                }
                                else
                                {
                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                        HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chn.Name, "SpSuffixAlarmEnded"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(new DataPointBooleanValue(true));
                                    }
                                    
                                    Thread.Sleep(200);

                                    if (this._Property_SendEndMessage)
                                    {
                                        sp = this.SharedProperties.GetSharedPropertyByInternalName(
                                            HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chn.Name, "SpSuffixMessage"));
                                        if (sp != null)
                                        {
                                            sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + @": " + messageText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (receiverChannel != null)
                {
                    // Single channel: the same sequence as for a group, applied to that channel's
                    // outputs.
                    SharedProperty sp = null;
                    sp =
                        this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(receiverChannel.Name, "SpSuffixActive"));
                    if (sp != null)
                    {
                        sp.SendValue(new DataPointBooleanValue(callActive));
                    }

                    if (callActive)
                    {
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(receiverChannel.Name, "SpSuffixMessage"));
                        if (sp != null)
                        {
                            sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + @": " + messageText);
                        }
                    }
                    else
                    {
                        sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(receiverChannel.Name, "SpSuffixAlarmEnded"));
                        if (sp != null)
                        {
                            sp.SendValue(new DataPointBooleanValue(true));
                        }
                        Thread.Sleep(500);

                        if (this._Property_SendEndMessage)
                        {
                            sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(receiverChannel.Name, "SpSuffixMessage"));
                            if (sp != null)
                            {
                                sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + @": " + messageText);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no channel matched, when the mapping type has no rule, or when
                    // GGMMM parsing failed (already reported above).
                    this.PrintMessageToDebugSp("could not map message to channel.", true, null);
                }
            }
            else
            {
                // Checksum mismatch: both BCC values are shown as two-digit hex, for example "0x3A
                // != 0x3B", and nothing is routed.
                this.PrintMessageToDebugSp(@"Invalid DataPacket (BCC 0x" + Args.BccReceived.ToString(@"X2") + " != 0x" + Args.BccCalculated.ToString(@"X2") + @") received: " + str, true, null);
            }
        }

        /// <summary>
        /// Reads the last space-separated word of the message. "G/S" gives group G and sensor S,
        /// and a plain number gives group G with sensor 0. For example, "Alarm 3/17" gives 3 and
        /// 17, "Alarm 3" gives 3 and 0, and "3/17" alone fails because at least two words are
        /// needed. A trailing space leaves an empty last word and fails. When false is returned,
        /// the out values carry no meaning.
        /// </summary>
        private Boolean GetSensorAndGroupFromGGMMMCoding(String message, out int groupId, out int sensorId)
        {
            groupId = -1;
            sensorId = -1;
            var success = false;
            try
            {
                // Splits on single spaces only, so double spaces produce empty words. A null
                // message throws here and ends in the catch with false.
                var splits = message.Split(' ');
                if (splits.Length >= 2)
                {
                    var splittedmsg = splits[splits.Length - 1];
                    if (splittedmsg.Contains(@"/"))
                    {
                        var groupSensorSplit = splittedmsg.Split('/');
                        var sggi = groupSensorSplit[0];
                        var sssi = groupSensorSplit[1];
                        if (Int32.TryParse(sggi, out groupId))
                        {
                            success = Int32.TryParse(sssi, out sensorId);
                        }
                    }
                    else
                    {
                        sensorId = 0;
                        success = Int32.TryParse(splittedmsg, out groupId);
                    }
                }
            }
            catch
            {
                // do nothing
            }


            return success;
        }

        /// <summary>
        /// Maps the component's parity setting to System.IO.Ports.Parity; any other value falls
        /// back to Even.
        /// </summary>
        private System.IO.Ports.Parity GetParity()
        {
            System.IO.Ports.Parity p = System.IO.Ports.Parity.Even;
            switch (_Property_Parity)
            {
                case Sydefen.Definitions.Espa444.Parity.None:
                    p = System.IO.Ports.Parity.None;
                    break;
                case Sydefen.Definitions.Espa444.Parity.Even:
                    p = System.IO.Ports.Parity.Even;
                    break;
                case Sydefen.Definitions.Espa444.Parity.Odd:
                    p = System.IO.Ports.Parity.Odd;
                    break;
                default:
                    p = System.IO.Ports.Parity.Even;
                    break;
            }

            return p;
        }
        /// <summary>
        /// Maps the stop-bit setting to System.IO.Ports.StopBits; any other value falls back to
        /// Two.
        /// </summary>
        private System.IO.Ports.StopBits GetStopBits()
        {
            System.IO.Ports.StopBits s = System.IO.Ports.StopBits.Two;
            switch (this._Property_StopBits)
            {
                case Sydefen.Definitions.Espa444.StopBits.None:
                    s = System.IO.Ports.StopBits.None;
                    break;
                case Sydefen.Definitions.Espa444.StopBits.One:
                    s = System.IO.Ports.StopBits.One;
                    break;
                case Sydefen.Definitions.Espa444.StopBits.OnePointFive:
                    s = System.IO.Ports.StopBits.OnePointFive;
                    break;
                case Sydefen.Definitions.Espa444.StopBits.Two:
                    s = System.IO.Ports.StopBits.Two;
                    break;
                default:
                    s = System.IO.Ports.StopBits.Two;
                    break;
            }

            return s; ;
        }

        /// <summary>
        /// Any other value falls back to 7 data bits, although the property default is 8.
        /// </summary>
        private Int32 GetDataBits()
        {
            int db = 7;
            switch (this._Property_DataBits)
            {
                case Sydefen.Definitions.Espa444.DataBits._5:
                    db = 5;
                    break;
                case Sydefen.Definitions.Espa444.DataBits._6:
                    db = 6;
                    break;
                case Sydefen.Definitions.Espa444.DataBits._7:
                    db = 7;
                    break;
                case Sydefen.Definitions.Espa444.DataBits._8:
                    db = 8;
                    break;
                default:
                    db = 7;
                    break;
            }
            return db;
        }

        /// <summary>
        /// Any other value falls back to 300 baud, although the property default is 1200.
        /// </summary>
        private Int32 GetBaudRate()
        {
            int br = 300;
            switch (this._Property_BaudRate)
            {
                case Sydefen.Definitions.Espa444.BaudRates._300:
                    br = 300;
                    break;
                case Sydefen.Definitions.Espa444.BaudRates._600:
                    br = 600;
                    break;
                case Sydefen.Definitions.Espa444.BaudRates._1200:
                    br = 1200;
                    break;
                case Sydefen.Definitions.Espa444.BaudRates._2400:
                    br = 2400;
                    break;
                case Sydefen.Definitions.Espa444.BaudRates._4800:
                    br = 4800;
                    break;
                case Sydefen.Definitions.Espa444.BaudRates._9600:
                    br = 9600;
                    break;
                default:
                    br = 300;
                    break;
            }
            return br;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Delegates the connection data point description to the creator and passes the lazy list
        /// through without evaluating it.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return EspaSlaveConnectionComponentInfoCreator.Create(this, lst);
        }

        

        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }


        /// <summary>
        /// Errors go to DebugError and to the trace log with an "EspaSlave: " prefix, while other
        /// messages go only to DebugInfo. Outputs that are still null are skipped rather than
        /// throwing.
        /// </summary>
        private void PrintMessageToDebugSp(string messageStart, bool isError, EspaAlarmReceiverChannel channel)
        {
            var message = messageStart;

            if (isError)
            {
                if (this._spOutDebugError != null)
                {
                    this._spOutDebugError.SendValue(message);
                }
                SimpleTrace.Error("EspaSlave: " + messageStart);
                return;
            }

            if (this._spOutDebugInfo != null)
            {
                this._spOutDebugInfo.SendValue(message);
            }

        }


        /// <summary>
        /// Rebuilds both name-to-ID maps from the current lists. When two channels share a name,
        /// the first in list order wins, so inputs of the later one reach the first channel.
        /// </summary>
        private void FillChannelMap()
        {
            this._channelSenderMapNameToId.Clear();
            foreach (var chn in this._Property_ChannelsSender.Values)
            {
                if (!this._channelSenderMapNameToId.ContainsKey(chn.Name))
                {
                    this._channelSenderMapNameToId.Add(chn.Name, chn.ID.ToString());
                }
            }

            this._channelReceiverMapNameToId.Clear();
            foreach (var chn in this._Property_ChannelsReceiver.Values)
            {
                if (!this._channelReceiverMapNameToId.ContainsKey(chn.Name))
                {
                    this._channelReceiverMapNameToId.Add(chn.Name, chn.ID.ToString());
                }
            }
        }

        public override Boolean IsConnection()
        {
            return true;
        }
        #endregion Intern
    }
}
