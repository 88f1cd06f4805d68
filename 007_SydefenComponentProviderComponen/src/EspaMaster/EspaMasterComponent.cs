/*
 * Drives an ESPA 444 serial link as master. It opens the port through Espa444Wrapper with the
 * configured line settings and slave poll list, and sends pager calls when sender-channel data
 * points are written. It also turns incoming Call To Pager telegrams into values on
 * receiver-channel and group data points. Configuration lives in named component properties
 * registered in InitStaticProperties, and InitDynamicProperties plus the trimmer calls reached
 * from TriggerValue keep the per-channel shared properties in step with the channel lists.
 * AfterLoad copies Autostart into the run flag and builds the name-to-ID maps that the send
 * handlers look up. The link is opened on a background task after all components are on or when
 * Active turns true, and CleanUp closes it on TurnOff, SimulationOff, Dispose or Active turning
 * false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.DataStructures;
using Sydefen.Component.Definitions.Events.DatenPunktKonfiguration;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Espa444;
using Sydefen.Definitions.Info;
using Sydefen.Utils.ESPA444;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.EspaMaster
{
    public class EspaMasterComponent : SydefenComponent
    {
        #region Fields

        /// <summary>
        /// Live link to the serial port, replaced by InitEspa on every start. InitEspa first
        /// detaches the four event handlers from the old instance and closes it. It stays null
        /// until the first InitEspa, which is why CleanUp reaches it through ?. only.
        /// </summary>
        private Espa444Wrapper _espa444Wrapper = null;

        /// <summary>
        /// Run flag for the link. It starts true, is overwritten from Autostart in AfterLoad and
        /// TurnOn, and is flipped by SPHandler_Active. The three send handlers refuse to send while
        /// it is false, and SendValuesAfterAllComponentsAreTurnedOn only starts the link when it is
        /// true.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Output data points for info text, error text and raw idle-state data. Like Active, they
        /// are created in InitStaticProperties, so they are null only before that call, and
        /// PrintMessageToDebugSp checks for that case.
        /// </summary>
        private SharedProperty _spOutDebugInfo = null;
        private SharedProperty _spOutDebugError = null;
        private SharedProperty _spOutDebugMessages = null;
        /// <summary>
        /// Active data point works in both directions: incoming writes go to SPHandler_Active, and
        /// the current run flag is sent out on it once all components are on.
        /// </summary>
        private SharedProperty _spInOutActive = null;
        /// <summary>
        /// Channel name to channel ID (kept as text) maps, rebuilt by FillChannelMap after load and
        /// after each channel list edit. Send handlers derive the channel name from the data point
        /// name and use the sender map to reach the entry in the channel list.
        /// </summary>
        private Dictionary<string, string> _channelSenderMapNameToId = new Dictionary<string, string>();
        private Dictionary<string, string> _channelReceiverMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Per-slave output data points keyed by slave index 0 to PollSlaves.Length-1, one for the
        /// availability flag and one for the time of the last good poll. Espa444WrapperOnPolling
        /// indexes both with the polled address, so every reported address must be one of these
        /// keys.
        /// </summary>
        private Dictionary<int, SharedProperty> _spOutSlaveSates = new Dictionary<int, SharedProperty>();
        private Dictionary<int, SharedProperty> _spOutSlaveLastOk = new Dictionary<int, SharedProperty>();
        /// <summary>
        /// Last availability seen per slave address. It lets the State data point be sent only on
        /// the first report of an address and on changes, while Last Ok is sent on every good poll.
        /// </summary>
        private Dictionary<int, bool> _lastPollingResults = new Dictionary<int, bool>();
        #endregion

        #region property

        /// <summary>
        /// Each typed property below wraps GetValue and SetValue under a string key. That key must
        /// match the one registered in InitStaticProperties and the one TriggerValue compares, for
        /// example _Property_PollingDelay is stored as PollingIntervall and _Property_DriverOnOff
        /// as Autostart.
        /// </summary>
        public EspaAlarmSenderChannelList _Property_ChannelsSender
        {
            get
            {
                return (EspaAlarmSenderChannelList)GetValue("ChannelsAlarmSender");
            }
            set
            {
                SetValue("ChannelsAlarmSender", value);
            }
        }
        public EspaAlarmReceiverChannelList _Property_ChannelsReceiver
        {
            get
            {
                return (EspaAlarmReceiverChannelList)GetValue("ChannelsAlarmReceiver");
            }
            set
            {
                SetValue("ChannelsAlarmReceiver", value);
            }
        }
        public SlavesToPollPseudoChannel _Property_Slaves
        {
            get
            {
                return (SlavesToPollPseudoChannel)GetValue("PollSlaves");
            }
            set
            {
                SetValue("PollSlaves", value);
            }
        }
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("Autostart");
            }
            set
            {
                SetValue("Autostart", value);
            }
        }
        public string _Property_ComPort
        {
            get
            {
                return (string)GetValue("ComPort");
            }
            set
            {
                SetValue("ComPort", value);
            }
        }
        public BaudRates _Property_BaudRate
        {
            get
            {
                return (BaudRates)GetValue("BaudRate");

            }
            set
            {
                SetValue("BaudRate", value);
            }
        }
        public DataBits _Property_DataBits
        {
            get
            {
                return (DataBits)GetValue("DataBits");
            }
            set
            {
                SetValue("DataBits", value);
            }
        }
        public StopBits _Property_StopBits
        {
            get
            {
                return (StopBits)GetValue("StopBits");
            }
            set
            {
                SetValue("StopBits", value);
            }
        }
        public Parity _Property_Parity
        {
            get
            {
                return (Parity)GetValue("Parity");
            }
            set
            {
                SetValue("Parity", value);
            }
        }
        /// <summary>
        /// Master address, passed to the wrapper constructor and as the first argument of every
        /// InitiateCall, both times cast to byte. TriggerSlaveId is the setter used on
        /// configuration edits.
        /// </summary>
        public int _Property_MasterId
        {
            get
            {
                return (int)GetValue("MasterId");
            }
            set
            {
                SetValue("MasterId", value);
            }
        }
        /// <summary>
        /// Seconds between polls. InitEspa multiplies by 1000 before handing it to the wrapper, so
        /// the default 10 becomes 10000. An edit reaches the link only at the next InitEspa, since
        /// the value is passed by value there.
        /// </summary>
        public int _Property_PollingDelay
        {
            get
            {
                return (int)GetValue("PollingIntervall");
            }
            set
            {
                SetValue("PollingIntervall", value);
            }
        }
        /// <summary>
        /// Also in seconds and also scaled by 1000 in InitEspa. It is passed to OpenAsMaster right
        /// after the poll delay.
        /// </summary>
        public int _Property_PollingTimeout
        {
            get
            {
                return (int)GetValue("NoDataTimeout");
            }
            set
            {
                SetValue("NoDataTimeout", value);
            }
        }
        /// <summary>
        /// Selects how _espa444Wrapper_OnMessageReceived matches a received telegram to a receiver
        /// channel (Number, Message or Ggmmm). It also decides whether SpHandler_CancelCall keeps
        /// the message base.
        /// </summary>
        public MappingType _Property_Mapping
        {
            get
            {
                return (MappingType)GetValue("MappingType");
            }
            set
            {
                SetValue("MappingType", value);
            }
        }
        /// <summary>
        /// When true, the alarm-ended path also sends an ended text to the Message data point after
        /// the AlarmEnded pulse, for groups and channels alike.
        /// </summary>
        public bool _Property_SendEndMessage
        {
            get
            {
                return (bool)GetValue("SendEndMessage");
            }
            set
            {
                SetValue("SendEndMessage", value);
            }
        }
        /// <summary>
        /// When true, a group telegram under Ggmmm mapping is also fanned out to every receiver
        /// channel whose Group equals the received group id.
        /// </summary>
        public bool _Property_GroupTriggersChannels
        {
            get
            {
                return (bool)GetValue("GroupBroadcastTriggersChannels");
            }
            set
            {
                SetValue("GroupBroadcastTriggersChannels", value);
            }
        }

        /// <summary>
        /// Registers every configuration property with its default, then the fixed shared
        /// properties. The slave loop reads PollSlaves through GetValue at this point. The
        /// per-slave data points created here are the only ones, since no other method adds or
        /// removes them when PollSlaves changes later.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("ChannelsAlarmSender", typeof(EspaAlarmSenderChannelList), 1 << 3, new EspaAlarmSenderChannelList());
            AddProperty("ChannelsAlarmReceiver", typeof(EspaAlarmReceiverChannelList), 1 << 3, new EspaAlarmReceiverChannelList());
            AddProperty("PollSlaves", typeof(SlavesToPollPseudoChannel), 0, new SlavesToPollPseudoChannel());
            AddProperty("ComPort", typeof(string), 0, "");
            AddProperty("BaudRate", typeof(BaudRates), 0, BaudRates._300);
            AddProperty("DataBits", typeof(DataBits), 0, DataBits._8);
            AddProperty("StopBits", typeof(StopBits), 0, StopBits._1);
            AddProperty("Parity", typeof(Parity), 0, Parity._even);
            AddProperty("Autostart", typeof(bool), 0, false);
            AddProperty("MasterId", typeof(int), 0, 2);
            AddProperty("MappingType", typeof(MappingType), 0, MappingType.Ggmmm);
            AddProperty("SendEndMessage", typeof(bool), 0, false);
            AddProperty("GroupBroadcastTriggersChannels", typeof(bool), 0, false);
            AddProperty("PollingIntervall", typeof(int), 0, 10);
            AddProperty("NoDataTimeout", typeof(int), 0, 10);

            // Active accepts a plain bool or a DataPointBooleanValue and routes writes to
            // SPHandler_Active.
            _spInOutActive = SharedProperties.AddSharedProperty(GetID, "Active", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Active, null, true);
            _spOutDebugInfo = SharedProperties.AddSharedProperty(GetID, "DebugInfo", typeof(string), null, true);
            _spOutDebugError = SharedProperties.AddSharedProperty(GetID, "DebugError", typeof(string), null, true);
            _spOutDebugMessages = SharedProperties.AddSharedProperty(GetID, "DebugMessageLog", typeof(string), null, true);

            // create for each possible slave id a shared property for pollng results
            for (int i = 0; i < _Property_Slaves.PollSlaves.Length; i++)
            {
                // Names follow the pattern SlaveStates#Slave <i>#State and #Last Ok, for example
                // SlaveStates#Slave 3#State. GetAdditionalInfo relies on the SlaveStates# prefix
                // and the State and Last Ok suffixes to build translated display names.
                _spOutSlaveSates.Add(i, SharedProperties.AddSharedProperty(GetID, "SlaveStates#Slave " + i.ToString() + "#State", typeof(bool), null, true));
                _spOutSlaveLastOk.Add(i, SharedProperties.AddSharedProperty(GetID, "SlaveStates#Slave " + i.ToString() + "#Last Ok", typeof(string), null, true));
            }
        }

        #endregion
        #region SimulationOnOff
        /// <summary>
        /// Runs after the whole system is on. InitEspa runs on a thread-pool task, so opening the
        /// serial port does not hold up this call. Active is sent at once with the run flag, before
        /// the port has actually opened or failed.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
                System.Threading.Tasks.Task.Factory.StartNew(() => InitEspa());
            _spInOutActive.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Builds translated display names for dynamic data points from their internal names. First
        /// a known suffix is swapped for its translated text, then receiver names are rebuilt into
        /// group folders, then folder prefixes are replaced. The result is also written onto the
        /// shared property with that internal name when one exists.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            //Hier ggf. individuelle Übersetzungen von Datenpunktnamen vornehmen
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            // Looked up under the untranslated internal name, so the write-back at the end targets
            // exactly the property that spName names.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            
            // component pseudo channels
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

            // Runs after the suffix step and works on the already translated name.
            // SlaveStates#Slave 3#State first becomes SlaveStates#Slave 3# plus the translated
            // State text, and then its leading folder is replaced by the translated folder name.
            if (spName.Contains("SlaveStates#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SlaveStates#",
                    PDRes.GetString("Espa.FolderSlaveStates") + "#");
            }

            // channels
            string groupFolderBaseName=PDRes.GetString("Espa.GroupBaseName");
            // Receiver names are split by prefix into the groups folder and the channels folder.
            // Group names are rebuilt from their middle segment. Channel names additionally get
            // the channel's group number as an extra folder.
            if (spName.StartsWith("SpFolderAlarmReceiver#SpFolderGroups"))
            {
              
                if (spName.EndsWith("SpSuffixMessage"))
                {
                    spinf.DisplayName = TranslateDynSpGroupName(groupFolderBaseName, spName, "Espa.SpSuffixMessage");
                }
                else if (spName.EndsWith("SpSuffixActive"))
                {
                    spinf.DisplayName = TranslateDynSpGroupName(groupFolderBaseName, spName, "Espa.SpSuffixActive");
                }
                else if (spName.EndsWith("SpSuffixAlarmEnded"))
                {
                    spinf.DisplayName = TranslateDynSpGroupName(groupFolderBaseName, spName, "Espa.SpSuffixAlarmEnded");
                }
            }
            else if (spName.StartsWith("SpFolderAlarmReceiver#SpFolderChannels"))
            {
                if (spName.EndsWith("SpSuffixMessage"))
                {
                    spinf.DisplayName = TranslateDynSpChannelName(groupFolderBaseName, spName, "Espa.SpSuffixMessage");
                }
                else if (spName.EndsWith("SpSuffixActive"))
                {
                    spinf.DisplayName = TranslateDynSpChannelName(groupFolderBaseName, spName, "Espa.SpSuffixActive");
                }
                else if (spName.EndsWith("SpSuffixAlarmEnded"))
                {
                    spinf.DisplayName = TranslateDynSpChannelName(groupFolderBaseName, spName, "Espa.SpSuffixAlarmEnded");
                }
            }

            // Folder prefixes are replaced last, on the display name built so far. Rebuilt
            // receiver names start with SpFolderAlarmReceiver# again, so this step also translates
            // that prefix for them.
            if (spName.Contains("SpFolderSender#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpFolderSender#",
                    PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            }
            if (spName.Contains("SpFolderAlarmReceiver#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpFolderAlarmReceiver#",
                    PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            }

            // Writes back only when a display name resulted. Names matching no branch keep
            // whatever display name spinf arrived with.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }

        }
        /// <summary>
        /// Cuts the name at the last occurrence of suffix and appends the translated text.
        /// LastIndexOf matters for slave names: in SlaveStates#Slave 3#State the word State also
        /// appears inside SlaveStates, and only the last match yields SlaveStates#Slave 3#. If the
        /// suffix is absent, Substring gets -1 and throws; the catch logs it and returns the name
        /// unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string suffix, string resKey)
        {
            try
            {
                var indx = spName.LastIndexOf(suffix, StringComparison.Ordinal);
                var dynSpName = spName.Substring(0, indx);
                dynSpName += PDRes.GetString(resKey);
                return dynSpName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                return spName;
            }
        }
        /// <summary>
        /// Drops the receiver prefix, keeps the text between the first and last # of the remainder,
        /// and places it after the group base name. For a remainder shaped like F#7#S the middle is
        /// 7#, giving SpFolderAlarmReceiver#&lt;base&gt; 7#&lt;translated suffix&gt;. With fewer
        /// than two # the Substring length is negative, and the exception is logged.
        /// </summary>
        private static string TranslateDynSpGroupName(string groupFolderBaseName, string spName, string resKey)
        {
            try
            {
                spName = spName.Replace("SpFolderAlarmReceiver#", "");
                var indx = spName.IndexOf("#", StringComparison.Ordinal);
                var lastIndx = spName.LastIndexOf("#", StringComparison.Ordinal);
                var s1 = spName.Substring(indx + 1, lastIndx - indx - 1) + "#";
                var dynSpName = "SpFolderAlarmReceiver#" + groupFolderBaseName + " " + s1 + PDRes.GetString(resKey);
                return dynSpName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                return spName;
            }
        }
        /// <summary>
        /// Same cut as the group version, but only for names that resolve to a configured receiver
        /// channel. The channel's Group number is inserted as its own folder before the middle
        /// segment, so channel data points sit under their group. Names with no matching channel
        /// come back unchanged.
        /// </summary>
        private string TranslateDynSpChannelName(string groupFolderBaseName, string spName, string resKey)
        {
            var retName = spName;
            var receiverChannel = GetReceiverChannelFromSpName(spName);
            if (receiverChannel != null)
            {
                try
                {
                    spName = spName.Replace("SpFolderAlarmReceiver#", "");
                    var indx = spName.IndexOf("#", StringComparison.Ordinal);
                    var lastIndx = spName.LastIndexOf("#", StringComparison.Ordinal);
                    var s1 = spName.Substring(indx + 1, lastIndx - indx - 1) + "#";
                    var s2 = PDRes.GetString(resKey);
                    var dynSpName = "SpFolderAlarmReceiver#" + groupFolderBaseName + " " + receiverChannel.Group.ToString() + "#" + s1 + PDRes.GetString(resKey);
                    return dynSpName;
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    return spName;
                }
            }
            return retName;
        }

        /// <summary>
        /// Linear search of the receiver list by the channel name that HelperFunctions extracts
        /// from the data point name. Returns the first match, or null when no channel has that
        /// name.
        /// </summary>
        private EspaAlarmReceiverChannel GetReceiverChannelFromSpName(string spName)
        {
            EspaAlarmReceiverChannel retVal = null;
            var chanName = HelperFunctions.GetChannelNameFromSpName_AlarmReceiver(spName);
            foreach (var chan in _Property_ChannelsReceiver.Values)
            {
                if (chanName == chan.Name)
                {
                    retVal = chan;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// CleanUp runs on a background task, so base.SimulationOff proceeds without waiting for
        /// the port to close.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());

            base.SimulationOff();
        }

        /// <summary>
        /// ShutDown Component (Finish threads gracefully)
        /// </summary>
        private void CleanUp()
        {
            // Closes the link and logs the time taken, measured with Environment.TickCount. A
            // close failure is only logged, so the done message is always sent. The wrapper
            // reference is kept; the next InitEspa detaches its handlers and closes it once more
            // before replacing it.
            SimpleTrace.Info("Component CleanUp started: " + Name);

            int ticksBeforeCleanup = Environment.TickCount;

            try
            {
                _espa444Wrapper?.Close();
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - ticksBeforeCleanup) + "ms");

            PrintMessageToDebugSp($"Clean up done.", false, null);
        }
        #endregion

        #region Events

        /// <summary>
        /// Creates shared properties for the current channel lists: three inputs per sender channel
        /// (call as defined, call with value, cancel) and three outputs per receiver channel. It
        /// adds three more outputs per distinct receiver group. addedGroups removes repeats, so
        /// receivers in groups 1, 1 and 2 give nine channel data points and six group data points.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            List<int> addedGroups = new List<int>();
            foreach (var channelSender in _Property_ChannelsSender.Values)
            {
                // Defined message isn't trigger by a DataPoint
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(channelSender.Name, "SpSuffixInitiateCallDefined"), null, new[] { typeof(DataPointBooleanValue), typeof(bool) }, SpHandler_InitiateCallAsDefined);

                // Tag mapping
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(channelSender.Name, "SpSuffixInitiateCallWithValue"), null, new[] { typeof(object) }, SpHandler_InitiateCallAndAddValueToMessage);

                // Cancel call
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmSender(channelSender.Name, "SpSuffixCancelCall"), null, new[] { typeof(DataPointBooleanValue), typeof(object) }, SpHandler_CancelCall);
            }

            foreach (var channelReceiver in _Property_ChannelsReceiver.Values)
            {
                if (!addedGroups.Contains(channelReceiver.Group))
                {
                    addedGroups.Add(channelReceiver.Group);
                }

                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channelReceiver.Name, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue), null, null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channelReceiver.Name, "SpSuffixMessage"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channelReceiver.Name, "SpSuffixActive"), typeof(DataPointBooleanValue), null);
            }

            foreach (var groupId in addedGroups)
            {
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixMessage"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixActive"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupId, "SpSuffixAlarmEnded"), typeof(DataPointBooleanValue), null);
            }
        }

        #endregion

        /// <summary>
        /// Runs after configuration is loaded, and the order matters. SPIDs are copied from
        /// existing data points first, then the run flag is taken from Autostart, and
        /// FillChannelMap rebuilds the name maps from the loaded lists so handlers can resolve
        /// channels once values arrive.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            // update ids in sender list from shared properties (will not be configured in list), id is needed to be able to compare sender messages/values to channel definitions when received (uses sp names _SpChanActive)
            foreach (var chanSender in _Property_ChannelsSender.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(chanSender.Name); // existing SPs based sender SPs --> Channelname
                if (sp != null)
                {
                    chanSender.SPID = sp.SPID;
                }
            }

            _DriverActivated = _Property_DriverOnOff;

            FillChannelMap();
            RuntimeValuesLoad();
        }

        /// <summary>
        /// As with TurnOff, closing happens on a background task while base.Dispose continues.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Only re-reads Autostart into the run flag. The link itself is opened later by
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        /// <summary>
        /// Dispatches configuration edits by property name. The base class gets the first chance,
        /// and only names it does not handle reach the chain below. A name matched by none of these
        /// returns the base result false, with errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bErg = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bErg)
            {
                //sollte auf allen Komponenten gleich behandelt werden
                if (sInternalPropertyName == "ChannelsAlarmSender")
                {
                    // Channel list edits pass through the trimmer helpers and then rebuild the
                    // name maps, so later sends resolve against the new list.
                    bErg = TriggerChannelsSenderChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ChannelsAlarmReceiver")
                {
                    bErg = TriggerChannelsReceiverChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PollSlaves")
                {
                    bErg = TriggerPollSlaves(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PollingIntervall")
                {
                    bErg = TriggerPollingDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NoDataTimeout")
                {
                    bErg = TriggerPollingTimeout(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ComPort")
                {
                    bErg = TriggerComPort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BaudRate")
                {
                    bErg = TriggerBaudRate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DataBits")
                {
                    bErg = TriggerDataBits(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "StopBits")
                {
                    bErg = TriggerStopBits(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Parity")
                {
                    bErg = TriggerParity(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Autostart")
                {
                    bErg = TriggerAutostart(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MasterId")
                {
                    bErg = TriggerSlaveId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MappingType")
                {
                    bErg = TriggerMappingType(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendEndMessage")
                {
                    bErg = TriggerSendEndMessage(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "GroupBroadcastTriggersChannels")
                {
                    bErg = TriggerGroupTriggersChannels(value, ref errorMessage);
                }
            }
            return bErg;
        }

        /// <summary>
        /// Convert.ToBoolean also accepts text such as True or numbers, while
        /// TriggerGroupTriggersChannels below needs a boxed bool. In every setter of this kind, a
        /// failed conversion is logged, copied into ErrorMessage and reported as false, and the
        /// property keeps its old value.
        /// </summary>
        private bool TriggerSendEndMessage(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_SendEndMessage = Convert.ToBoolean(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerGroupTriggersChannels(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_GroupTriggersChannels = (bool)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// The enum setters unbox the value directly to the enum type. Anything that does not unbox
        /// to it throws InvalidCastException, which is reported through ErrorMessage.
        /// </summary>
        private bool TriggerMappingType(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_Mapping = (MappingType)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerStopBits(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_StopBits = (StopBits)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerParity(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_Parity = (Parity)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerDataBits(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_DataBits = (DataBits)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerBaudRate(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_BaudRate = (BaudRates)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// The int setters unbox directly, so a boxed long or text fails here. A stored value is
        /// used in seconds at the next InitEspa.
        /// </summary>
        private bool TriggerPollingDelay(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_PollingDelay = (int)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerPollingTimeout(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_PollingTimeout = (int)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// The port name is only used when InitEspa opens the link.
        /// </summary>
        private bool TriggerComPort(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_ComPort = (string)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Writes MasterId. Convert.ToByte throws OverflowException for values outside 0 to 255 and
        /// FormatException for non-numeric text; both are reported through ErrorMessage.
        /// </summary>
        private bool TriggerSlaveId(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_MasterId = Convert.ToByte(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // Autostart takes effect at the next start; the running flag stays with the link,
                // which only the Active data point starts or stops.
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Event-Methode, die ausgelöst wird, wenn ein neuer Wert für die Channels von den VP´s empfangen wird
        /// </summary>
        /// <param name="Value">
        /// Neuer Wert
        /// </param>
        /// <param name="ErrorMessage">
        /// Errormessage als Out-Parameter
        /// </param>
        /// <returns>
        /// ErfolgsFlag
        /// </returns>
        private bool TriggerPollSlaves(object Value, ref string ErrorMessage)
        {
            // Replaces the poll list, which InitEspa reads at the next start. The per-slave data
            // points from InitStaticProperties are not recreated here.
            var bErg = false;

            try
            {
                _Property_Slaves = (SlavesToPollPseudoChannel)Value;
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerChannelsSenderChanged(object Value, ref string ErrorMessage)
        {
            // The trimmer's result becomes the return value, and FillChannelMap runs even when
            // that result is false. A failed cast of Value skips both steps.
            var bErg = false;

            try
            {
                var channelNewList = (EspaAlarmSenderChannelList)Value;
                bErg = SetDynamicSharedPropertiesSender(channelNewList);
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        private bool TriggerChannelsReceiverChanged(object Value, ref string ErrorMessage)
        {
            var bErg = false;

            try
            {
                var channelNewList = (EspaAlarmReceiverChannelList)Value;
                bErg = SetDynamicSharedPropertiesReceiver(channelNewList);
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Spinner wird beim Ändern einer dynamischen SP-Name-Verwendung aufgerufen. Die Spinner werden
        /// angelegt falls sie nicht vorhanden sind, bzw. sie werden freigegeben wenn sie nicht mehr benötigt werden
        /// </summary>
        /// <param name="newList">
        /// Die Neue Liste mit den Sp-Namen
        /// </param>
        /// <returns></returns>
        private bool SetDynamicSharedPropertiesSender(EspaAlarmSenderChannelList newList)
        {
            // The three send handlers are handed to the trimmer together with the new and current
            // lists. Any exception from it turns into a false result.
            bool bErg = true;
            try
            {
                #region Änderungen in der Tag-Name SP-Liste
                EspaChannelSenderSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    SpHandler_InitiateCallAsDefined,
                    SpHandler_InitiateCallAndAddValueToMessage,
                    SpHandler_CancelCall,
                    newList,
                    _Property_ChannelsSender,
                    ComponentCommunicationFacade.Singleton);
                #endregion
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                bErg = false;
            }
            return bErg;
        }

        private bool SetDynamicSharedPropertiesReceiver(EspaAlarmReceiverChannelList newList)
        {
            // Receiver data points are outputs, so no handlers are passed here, only the two lists
            // and the communication facade.
            bool bErg = true;
            try
            {
                #region Änderungen in der Tag-Name SP-Liste
                EspaChannelReceiverSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    newList,
                    _Property_ChannelsReceiver,
                    ComponentCommunicationFacade.Singleton);
                #endregion
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                bErg = false;
            }
            return bErg;
        }
        #region ReceivedValueFromCommunicationFrameworkDelegate

        /// <summary>
        /// Starts or stops the link only on a change. True while stopped queues InitEspa, false
        /// while running queues CleanUp, and a repeated value does nothing beyond storing it.
        /// Non-boolean values are ignored entirely.
        /// </summary>
        private void SPHandler_Active(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var active = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (active)
                {
                    if (!_DriverActivated)
                        System.Threading.Tasks.Task.Factory.StartNew(() => InitEspa());
                }
                else
                {
                    if (_DriverActivated)
                        System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());
                }
                _DriverActivated = active;
            }

        }
        /// <summary>
        /// Sends a call for the channel behind this data point, with the message base followed by
        /// the value's text; base Temp and value 42 give Temp42. Any value triggers a send, since
        /// there is no true/false gate here. Numeric channel fields are cast to byte for the
        /// wrapper.
        /// </summary>
        private void SpHandler_InitiateCallAndAddValueToMessage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                PrintMessageToDebugSp($"Driver not activated.", false, null);
                return;
            }
            string channelName = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            // Both checks are needed: the map must know the name, and the list must still hold
            // that ID. A data point with no matching channel is ignored without a debug message.
            if (_channelSenderMapNameToId.ContainsKey(channelName) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[channelName]))
            {
                EspaAlarmSenderChannel channel = _Property_ChannelsSender[_channelSenderMapNameToId[channelName]];
                _espa444Wrapper.InitiateCall((byte)_Property_MasterId, (byte)channel.SlaveId, channel.CallAddress, channel.DisplayMessageBase + value.ToString(), (byte)channel.BeepCode, (byte)channel.CallType, (byte)channel.NoOfTransmissions, (byte)channel.Priority);

                PrintMessageToDebugSp($"Initiate call (add value to message) for channel {channel.Name}", false, channel);
            }
        }
        /// <summary>
        /// Sends the stored message base unchanged, but only for a boolean true. False or a
        /// non-boolean value only produces an info line.
        /// </summary>
        private void SpHandler_InitiateCallAsDefined(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                PrintMessageToDebugSp($"Driver not activated.", false, null);
                return;
            }
            var flag = false;
            if (SydefenValueChecker.IsBoolean(value))
            {
                flag = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            if (!flag)
            {
                PrintMessageToDebugSp($"Don't send (only send if TRUE is received).", false, null);
                return;
            }
            string channelName = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            if (_channelSenderMapNameToId.ContainsKey(channelName) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[channelName]))
            {
                EspaAlarmSenderChannel channel = _Property_ChannelsSender[_channelSenderMapNameToId[channelName]];
                PrintMessageToDebugSp($"Initiate call (message as defined) for channel {channel.Name}", false, channel);
                _espa444Wrapper.InitiateCall((byte)_Property_MasterId, (byte)channel.SlaveId, channel.CallAddress, channel.DisplayMessageBase, (byte)channel.BeepCode, (byte)channel.CallType, (byte)channel.NoOfTransmissions, (byte)channel.Priority);
            }
        }
        /// <summary>
        /// Cancels by sending a call with call type 1, the code the receiving side treats as
        /// cancel. With Number mapping the message is empty; with Ggmmm or Message mapping the
        /// message base goes along, as the comment below explains.
        /// </summary>
        private void SpHandler_CancelCall(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                PrintMessageToDebugSp($"Driver not activated.", false, null);
                return;
            }
            var flag = false;
            if (SydefenValueChecker.IsBoolean(value))
            {
                flag = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            if (!flag)
            {
                PrintMessageToDebugSp($"Don't send (only send if TRUE is received).", false, null);
                return;
            }
            string channelName = HelperFunctions.GetChannelNameFromSpName_AlarmSender(sharedProperty.Name);
            if (_channelSenderMapNameToId.ContainsKey(channelName) && _Property_ChannelsSender.Contains(_channelSenderMapNameToId[channelName]))
            {
                EspaAlarmSenderChannel channel = _Property_ChannelsSender[_channelSenderMapNameToId[channelName]];
                string msgBase = "";
                // some pagers need the message base for a cancel
                // error was, that when display message base was cleared, cancel didn't work anymore => several pagers failed first re-trigger after cancel!
                if (_Property_Mapping == MappingType.Ggmmm || _Property_Mapping == MappingType.Message)
                {
                    msgBase = channel.DisplayMessageBase;
                }
                _espa444Wrapper.InitiateCall((byte)_Property_MasterId, (byte)channel.SlaveId, channel.CallAddress, msgBase, (byte)channel.BeepCode, (byte)1, (byte)channel.NoOfTransmissions, (byte)channel.Priority);
                PrintMessageToDebugSp($"Cancel call for channel {channel.Name}", false, channel);
            }
        }
        private void SPHandler_ChannelPagedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            var spName = sharedProperty.Name;
            if (_channelSenderMapNameToId.ContainsKey(spName) && _Property_ChannelsReceiver.Contains(_channelSenderMapNameToId[spName]))
            {   // Channel exists
                EspaAlarmReceiverChannel channel = _Property_ChannelsReceiver[_channelSenderMapNameToId[spName]];
                var boolValue = false;
            }
        }
        private void SPHandler_ChannelTerminatedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
        }
        private void SPHandler_ChannelConfirmedReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
        }
        #endregion

        #region Espa

        /// <summary>
        /// Opens a fresh link. Any previous wrapper is detached and closed first. The new one gets
        /// the master ID and all four handlers before OpenAsMaster runs. An exception is logged and
        /// leaves success false, so the error path reports whatever errorMsg the wrapper set,
        /// possibly empty.
        /// </summary>
        private void InitEspa()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            int ticksBeforeInit = Environment.TickCount;

            string errorMsg = "";
            bool success = false;
            try
            {
                if (_espa444Wrapper != null)
                {
                    // After detaching, events the old instance raises while closing no longer
                    // reach these handlers.
                    _espa444Wrapper.OnPolling -= Espa444WrapperOnPolling;
                    _espa444Wrapper.OnDebugMessage -= Espa444WrapperOnDebugMessage;
                    _espa444Wrapper.OnMessageReceived -= _espa444Wrapper_OnMessageReceived;
                    _espa444Wrapper.OnSetToIdle -= _espa444Wrapper_OnSetToIdle;
                    _espa444Wrapper.Close();
                }

                _espa444Wrapper = new Espa444Wrapper((byte)_Property_MasterId, 1000);
                _espa444Wrapper.OnDebugMessage += Espa444WrapperOnDebugMessage;
                _espa444Wrapper.OnPolling += Espa444WrapperOnPolling;
                _espa444Wrapper.OnMessageReceived += _espa444Wrapper_OnMessageReceived;
                _espa444Wrapper.OnSetToIdle += _espa444Wrapper_OnSetToIdle;
                // Slave poll map: index i is polled when PollSlaves[i] equals 1. For example
                // {0,1,1} polls slaves 1 and 2 only.
                var slaves = new Dictionary<int, bool>();
                for (int i = 0; i < _Property_Slaves.PollSlaves.Length; i++)
                {
                    slaves.Add(i, _Property_Slaves.PollSlaves[i] == 1);
                }

                //** Polling Delay & Polling Timeout from component properties
                success = _espa444Wrapper.OpenAsMaster(_Property_ComPort, GetBaudRate(), GetDataBits(), GetStopBits(),
                    GetParity(), slaves, _Property_PollingDelay * 1000, _Property_PollingTimeout * 1000, out errorMsg);
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            if (success)
            {
                PrintMessageToDebugSp($"Init done.", false, null);
            }
            else
            {
                var msg = "Error initiating ESPA: " + errorMsg;
                PrintMessageToDebugSp(msg, true, null);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + errorMsg);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - ticksBeforeInit}ms");
        }

        /// <summary>
        /// Forwards raw idle-state data with a local time stamp, for example 14:03:07 -&gt;
        /// &lt;data&gt;.
        /// </summary>
        private void _espa444Wrapper_OnSetToIdle(Espa444SetToIdleEventArgs Args)
        {
            _spOutDebugMessages.SendValue(DateTime.Now.ToString("HH:mm:ss") + " -> " + Args.receivedData);
        }

        /// <summary>
        /// Handles a received telegram. It logs the telegram, accepts only Call To Pager with a
        /// correct block check, and collects call address, display text and call type from the
        /// records. It then maps the telegram to a receiver channel or a group by the mapping type
        /// and drives the Active, Message and AlarmEnded data points. It runs on the thread that
        /// raises the wrapper event and sleeps there between sends.
        /// </summary>
        private void _espa444Wrapper_OnMessageReceived(Espa444MessageReceivedEventArgs Args)
        {
            // Log text is the header, then Type=Data pairs separated by ' | ', for example
            // _Call_To_Pager => _Call_Address=123 | _Call_Type=2.
            string message = Args.DataBlock.Header.ToString() + " => ";
            var isFirstEntry = true;
            foreach (Record record in Args.DataBlock.Records)
            {
                if (!isFirstEntry)
                {
                    message += " | ";
                }
                isFirstEntry = false;
                message += record.RecordType + "=" + record.Data;
            }

            if (Args.BccOk)
            {
                PrintMessageToDebugSp($"Valid DataPacket received: " + message, false, null);

                // Any other header is logged as an error and dropped before its records are read.
                switch (Args.DataBlock.Header)
                {
                    case HeaderTypes._Call_To_Pager:
                        break;
                    default:
                        PrintMessageToDebugSp($"Only \"Call To Pager\" header supported -> Ignoring this message.", true, null);
                        return;
                }

                // iterate between all records assign values
                string callAddressReceived = "";
                string recordMessageDisplayReceived = "";
                // Stays true unless a call-type record holding exactly 1 arrives. True sends
                // Active true and the triggered text; false takes the alarm-ended path. A
                // call-type record longer than one character is logged and leaves the value as it
                // was. When a record type repeats, the last one wins for address and text.
                var isAlarmEnd = true;
                foreach (Record rec in Args.DataBlock.Records)
                {
                    if (rec.RecordType == RecordTypesDataIdentifier._Call_Address)
                    {
                        callAddressReceived = rec.Data;
                    }
                    else if (rec.RecordType == RecordTypesDataIdentifier._Message_Display___pager_number)
                    {
                        recordMessageDisplayReceived = rec.Data;
                    }
                    else if (rec.RecordType == RecordTypesDataIdentifier._Call_Type)
                    {
                        if (rec.Data.Length == 1)
                        {
                            if (rec.Data == "1")    // "1" = cancel, "2" = keep
                            {
                                isAlarmEnd = false;
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Unexpected data for Record: CallType=<{rec.Data}>", true, null);
                        }

                    }
                }

                // find corresponding channel by name or number
                int groupIdReceived = -1;
                bool isGroupTelegramReceived = false;
                EspaAlarmReceiverChannel channel = null;
                // Number mapping compares the channel Number as decimal text with the call
                // address, so 7 matches 7 but not 007. Message mapping compares name and display
                // text ignoring case and outer spaces. Ggmmm parses the display text. An empty
                // receiver list skips the loop, so nothing is parsed and the telegram ends as
                // unmapped.
                foreach (var chanListEntry in _Property_ChannelsReceiver.Values)
                {
                    if (_Property_Mapping == MappingType.Number)
                    {
                        var cacInt = chanListEntry.Number;
                        if (cacInt.ToString() != callAddressReceived)
                        {
                            continue;
                        }
                        else
                        {
                            channel = chanListEntry;
                            break;
                        }
                    }
                    else if (_Property_Mapping == MappingType.Message)
                    {
                        if (chanListEntry.Name.ToUpper().TrimStart().TrimEnd() != recordMessageDisplayReceived.ToUpper().TrimStart().TrimEnd())
                        {
                            continue;
                        }
                        else
                        {
                            channel = chanListEntry;
                            break;
                        }
                    }
                    else if (_Property_Mapping == MappingType.Ggmmm)
                    {
                        int sensorIdReceived = -1;
                        // The display text is parsed again on each pass with the same result. A
                        // parse failure ends the search with no channel, and a sensor of 0 marks a
                        // group telegram whichever channel is current.
                        if (!GetSensorAndGroupFromGGMMMCoding(recordMessageDisplayReceived, out groupIdReceived, out sensorIdReceived))
                        {
                            PrintMessageToDebugSp($"Error parsing message text to get sensor or group id.", true, null);
                            break;
                        }

                        if (sensorIdReceived == 0)
                        {
                            isGroupTelegramReceived = true;
                            break;
                        }
                        else
                        {
                            if (chanListEntry.Number == sensorIdReceived && chanListEntry.Group == groupIdReceived)
                            {
                                channel = chanListEntry;
                                break;
                            }
                        }
                    }
                }

                // Checked before the single-channel case. isGroupTelegramReceived is only set in
                // the Ggmmm branch, so this path is only reached with that mapping.
                if (isGroupTelegramReceived)
                {
                    // group telegram received, trigger group specific shared properties
                    SharedProperty sp = null;

                    #region Active
                    // Group data point names are built from the parsed group id. Any that do not
                    // exist are skipped without a message.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupIdReceived, "SpSuffixActive"));
                    if (sp != null)
                        sp.SendValue(new DataPointBooleanValue(isAlarmEnd));
                    #endregion

                    if (isAlarmEnd)
                    {
                        #region Message
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupIdReceived, "SpSuffixMessage"));
                        if (sp != null)
                            sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + ": " + recordMessageDisplayReceived);
                        #endregion
                    }
                    else
                    {
                        #region Alarm ended
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupIdReceived, "SpSuffixAlarmEnded"));
                        if (sp != null)
                            sp.SendValue(new DataPointBooleanValue(true));
                        // separate send values
                        System.Threading.Thread.Sleep(500);

                        if (_Property_SendEndMessage)
                        {
                            #region Message
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(groupIdReceived, "SpSuffixMessage"));
                            if (sp != null)
                                sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + ": " + recordMessageDisplayReceived);
                            #endregion
                        }
                        #endregion
                    }

                    // group telegram also triggers channel bits of sensors --> if option is set
                    if (_Property_GroupTriggersChannels)
                    {
                        // iterate through all channels
                        foreach (var chanListEntry in _Property_ChannelsReceiver.Values)
                        {
                            // On the ended path each matching channel sleeps 200 ms after the 500
                            // ms group pause, so a group of 4 channels keeps this handler busy for
                            // about 1300 ms.
                            if (chanListEntry.Group == groupIdReceived)
                            {
                                // trigger channel bit
                                sp = null;
                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chanListEntry.Name, "SpSuffixActive"));
                                if (sp != null)
                                    sp.SendValue(new DataPointBooleanValue(isAlarmEnd));

                                if (isAlarmEnd)
                                {
                                    #region Message
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chanListEntry.Name, "SpSuffixMessage"));
                                    if (sp != null)
                                        sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + ": " + recordMessageDisplayReceived);
                                    #endregion
                                }
                                else
                                {
                                    #region Alarm ended
                                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chanListEntry.Name, "SpSuffixAlarmEnded"));
                                    if (sp != null)
                                        sp.SendValue(new DataPointBooleanValue(true));
                                    // separate send values
                                    System.Threading.Thread.Sleep(200);
                                    if (_Property_SendEndMessage)
                                    {
                                        #region Message
                                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chanListEntry.Name, "SpSuffixMessage"));
                                        if (sp != null)
                                            sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + ": " + recordMessageDisplayReceived);
                                        #endregion
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
                else if (channel != null)
                {
                    SharedProperty sp = null;

                    #region Active
                    // Single-channel path: same sequence as for a group, with Active first, then
                    // the triggered text or the ended pulse plus optional ended text, spaced by
                    // 500 ms.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channel.Name, "SpSuffixActive"));
                    if (sp != null)
                        sp.SendValue(new DataPointBooleanValue(isAlarmEnd));
                    #endregion

                    if (isAlarmEnd)
                    {
                        #region Message
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channel.Name, "SpSuffixMessage"));
                        if (sp != null)
                            sp.SendValue(PDRes.GetString("Espa.AlarmTriggered") + ": " + recordMessageDisplayReceived);
                        #endregion
                    }
                    else
                    {
                        #region Alarm ended
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channel.Name, "SpSuffixAlarmEnded"));
                        if (sp != null)
                            sp.SendValue(new DataPointBooleanValue(true));
                        // separate send values
                        System.Threading.Thread.Sleep(500);
                        if (_Property_SendEndMessage)
                        {
                            #region Message
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(channel.Name, "SpSuffixMessage"));
                            if (sp != null)
                                sp.SendValue(PDRes.GetString("Espa.AlarmEnded") + ": " + recordMessageDisplayReceived);
                            #endregion
                        }
                        #endregion
                    }
                }
                else
                {
                    // Reached when Number or Message mapping found no match, Ggmmm found no
                    // matching group/sensor pair, or the parse failed.
                    PrintMessageToDebugSp($"could not map message to channel.", true, null);
                    return;
                }
            }
            else
            {
                // BccReceived and BccCalculated print as two hex digits each. Nothing is sent to
                // channel or group data points for a bad block.
                PrintMessageToDebugSp($"Invalid DataPacket (BCC 0x{Args.BccReceived.ToString("X2")} != 0x{Args.BccCalculated.ToString("X2")}) received: " + message, true, null);
            }
        }

        /// <summary>
        /// Reads the last space-separated word of the display text. Alarm Hall 3/12 gives group 3
        /// and sensor 12. Alarm 4 has no slash and gives group 4 with sensor 0, the group-telegram
        /// marker; 3/0 also yields sensor 0. Text with fewer than two words, such as 3/12 alone or
        /// an empty string, returns false, as do non-numeric parts. Any exception is swallowed and
        /// also returns false.
        /// </summary>
        private bool GetSensorAndGroupFromGGMMMCoding(string message, out int groupId, out int sensorId)
        {
            groupId = -1;
            sensorId = -1;
            bool success = false;
            try
            {
                string[] tempList = message.Split(' ');   // looks for last "word"
                if (tempList.Length >= 2)
                {
                    var temp = tempList[tempList.Length - 1];
                    if (!temp.Contains("/"))   // group telegram received (not group/sensor)
                    {
                        sensorId = 0;
                        success = int.TryParse(temp, out groupId);
                    }
                    else
                    {
                        string[] coding = temp.Split('/');
                        var group = coding[0];
                        var sensor = coding[1];
                        if (int.TryParse(group, out groupId))
                        {
                            success = int.TryParse(sensor, out sensorId);
                        }
                    }
                }
            }
            catch
            {

            }
            return success;
        }

        /// <summary>
        /// Called for each poll result. State is sent on the first report of an address and
        /// whenever availability flips. Last Ok gets the timestamp on every good poll, and a failed
        /// poll logs an error each time.
        /// </summary>
        private void Espa444WrapperOnPolling(Espa444MasterPollingEventArgs Args)
        {
            var sendValueForPolling = false;
            // check whether polling result changed
            if (!_lastPollingResults.ContainsKey(Args.address))
            {
                sendValueForPolling = true;
                // Added with the current value, so the comparison just below sees no change and
                // only the first-report flag causes the send.
                _lastPollingResults.Add(Args.address, Args.isAvailable);
            }
            if (_lastPollingResults[Args.address] != Args.isAvailable)
            {
                sendValueForPolling = true;
                _lastPollingResults[Args.address] = Args.isAvailable;
            }
            if (sendValueForPolling)
            {
                _spOutSlaveSates[Args.address].SendValue(Args.isAvailable);
            }

            if (Args.isAvailable)
            {
                _spOutSlaveLastOk[Args.address].SendValue(Args.timestamp);
            }
            else
            {
                PrintMessageToDebugSp($"Polling of slave " + Args.address + " failed.", true, null);
            }
        }

        private void Espa444WrapperOnDebugMessage(Espa444MasterDebugMessagesEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, Args.isError, null);
        }

        /// <summary>
        /// Maps the configured enum to System.IO.Ports values, with Even for any unlisted value.
        /// The other converters below follow the same pattern with their own fallbacks: two stop
        /// bits, 7 data bits and 300 baud.
        /// </summary>
        private System.IO.Ports.Parity GetParity()
        {
            var retVal = System.IO.Ports.Parity.Even;
            switch (_Property_Parity)
            {
                case Parity._none:
                    retVal = System.IO.Ports.Parity.None;
                    break;
                case Parity._even:
                    retVal = System.IO.Ports.Parity.Even;
                    break;
                case Parity._odd:
                    retVal = System.IO.Ports.Parity.Odd;
                    break;
                default:
                    retVal = System.IO.Ports.Parity.Even;
                    break;
            }
            return retVal;
        }

        private System.IO.Ports.StopBits GetStopBits()
        {
            var retVal = System.IO.Ports.StopBits.Two;
            switch (_Property_StopBits)
            {
                case StopBits._none:
                    retVal = System.IO.Ports.StopBits.None;
                    break;
                case StopBits._1:
                    retVal = System.IO.Ports.StopBits.One;
                    break;
                case StopBits._1_5:
                    retVal = System.IO.Ports.StopBits.OnePointFive;
                    break;
                case StopBits._2:
                    retVal = System.IO.Ports.StopBits.Two;
                    break;
                default:
                    retVal = System.IO.Ports.StopBits.Two;
                    break;
            }

            return retVal;
        }

        private int GetDataBits()
        {
            int retVal = 7;
            switch (_Property_DataBits)
            {
                case DataBits._5:
                    retVal = 5;
                    break;
                case DataBits._6:
                    retVal = 6;
                    break;
                case DataBits._7:
                    retVal = 7;
                    break;
                case DataBits._8:
                    retVal = 8;
                    break;
                default:
                    retVal = 7;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Only the six listed rates exist; BaudRates._4800 gives 4800, and anything else becomes
        /// 300.
        /// </summary>
        private int GetBaudRate()
        {
            int retVal = 300;
            switch (_Property_BaudRate)
            {
                case BaudRates._300:
                    retVal = 300;
                    break;
                case BaudRates._600:
                    retVal = 600;
                    break;
                case BaudRates._1200:
                    retVal = 1200;
                    break;
                case BaudRates._2400:
                    retVal = 2400;
                    break;
                case BaudRates._4800:
                    retVal = 4800;
                    break;
                case BaudRates._9600:
                    retVal = 9600;
                    break;
                default:
                    retVal = 300;
                    break;
            }
            return retVal;
        }
        #endregion

        #region Channel Management
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// Connection data point info is built by EspaMasterConnectionComponentInfoCreator from
        /// this component and the lazily supplied list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return EspaMasterConnectionComponentInfoCreator.Create(this, lst);
        }
        public override bool IsConnection()
        {
            return true;
        }
        #endregion

        #region Runtime Values

        private void RuntimeValuesStore()
        {
        }
        private void RuntimeValuesLoad()
        {

        }
        #endregion

        #region Helper
        /// <summary>
        /// Print message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="isError"></param>
        private void PrintMessageToDebugSp(string message, bool isError, EspaAlarmSenderChannel channel)
        {
            // Errors go to DebugError and to the trace log with an EspaMaster: prefix, while info
            // text goes only to DebugInfo. The null checks cover calls made before
            // InitStaticProperties has created the data points.
            string sentMessage = message;
            if (isError)
            {
                if (_spOutDebugError != null)
                {
                    _spOutDebugError.SendValue(sentMessage);
                }
                SimpleTrace.Error("EspaMaster: " + message);
            }
            else
            {
                if (_spOutDebugInfo != null)
                {
                    _spOutDebugInfo.SendValue(sentMessage);
                }
            }
        }
        /// <summary>
        /// Rebuilds both name-to-ID maps from scratch, so removed channels drop out. IDs are stored
        /// as text because the send handlers look up and index the channel lists by text ID. For
        /// duplicate names, only the first entry enumerated is kept.
        /// </summary>
        private void FillChannelMap()
        {
            _channelSenderMapNameToId.Clear();
            foreach (var item in _Property_ChannelsSender.Values)
            {
                if (!_channelSenderMapNameToId.ContainsKey(item.Name))
                    _channelSenderMapNameToId.Add(item.Name, item.ID.ToString());
            }
            _channelReceiverMapNameToId.Clear();
            foreach (var item in _Property_ChannelsReceiver.Values)
            {
                if (!_channelReceiverMapNameToId.ContainsKey(item.Name))
                    _channelReceiverMapNameToId.Add(item.Name, item.ID.ToString());
            }
        }

        #endregion
    }
}
