/*
 * Holds the configuration and runtime state of a BACnet client component. Each setting is a typed
 * wrapper over the base class's string-keyed GetValue/SetValue store. InitStaticProperties
 * registers those keys with defaults, fills the object-type and unit lookup lists when they are
 * empty, creates the shared properties through which other components read and drive the driver,
 * and bundles the transport settings for the channel list. After every component is on,
 * SendValuesAfterAllComponentsAreTurnedOn starts client initialisation on a background task and
 * publishes the initial driver, polling and server-check states. GetAdditionalInfo picks a
 * translated display name for dynamically named shared properties by their name suffix.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using System.Data;

using System.IO.BACnet;

using Sydefen.ComponentUtils.Helper.Text;

using StatusPkt = Sydefen.Definitions.BacNetClient.StatusPkt;

using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.BacNet;
using Sydefen.Component.Definitions.Communication;
using System.Xml.Serialization;
using System.Threading.Tasks;

using System.Net.Sockets;
using DataSet = System.Data.DataSet;
using Sydefen.ComponentUtils.Helper;
using Sydefen.Definitions.BacNetClient;
using System.Windows.Forms;

namespace Sydefen.ComponentProvider.Components.BacNetClient
{
	public partial class BacNetClientComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        #region Eigenschaften

        // Special Device Properties :
        public BacNetClientChannelList _Property_Channels
        {
            // Each getter unboxes whatever the base store holds under its key, so the cast throws
            // if the stored value has another type or is missing. Every key string here must match
            // the one passed to AddProperty in InitStaticProperties.
            get => (BacNetClientChannelList)this.GetValue("Channels");
            set => this.SetValue("Channels", value);
        }

        public Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings _Property_CommunicationSettings
        {
            // InitStaticProperties rebuilds this bundle from the single properties and assigns it
            // here, so a value written directly is replaced on the next initialisation.
            get => (Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings)this.GetValue("CommunicationSettings");
            set => this.SetValue("CommunicationSettings", value);
        }

        public int _PropertyWhoIsInterval
        {
            // Registered with a default of 0 and the datarange0SignedMax flag.
            get => (int)this.GetValue("WhoIsInterval");
            set => this.SetValue("WhoIsInterval", value);
        }

        public bool _Property_SequentialDevicePolling
        {
            // Registered with a default of false.
            get => (bool)this.GetValue("SequentialDevicePolling");
            set => this.SetValue("SequentialDevicePolling", value);
        }

        public bool _Property_SubscripeAllObjects
        {
            // The key is spelled "SubscripeAllObjects", so any direct GetValue or SetValue must
            // use that exact spelling.
            get => (bool)this.GetValue("SubscripeAllObjects");
            set => this.SetValue("SubscripeAllObjects", value);
        }


        public bool _Property_UseBooleanForBinaryObjects
        {
            // Registered with a default of false.
            get => (bool)this.GetValue("UseBooleanForBinaryObjects");
            set => this.SetValue("UseBooleanForBinaryObjects", value);
        }

        public int _Property_StopAfterXSucessiveErrors
        {
            // Registered with a default of 3.
            get => (int)this.GetValue("StopAfterXSucessiveErrors");
            set => this.SetValue("StopAfterXSucessiveErrors", value);
        }
       


        public BacNetClientDeviceList _Property_Devices
        {
            // Registered empty, with the calc and superadmin flags, like the channel list.
            get => (BacNetClientDeviceList)this.GetValue("Devices");
            set => this.SetValue("Devices", value);
        }





        public Definitions.SerializableBacNetObjectTypeIntKeyValuePairList _Property_ObjectTypes
        {
            // The key is "PropertyObjectTypes", not the property name. When the list is empty
            // after registration, InitStaticProperties fills it with one entry per
            // BacnetObjectTypes member.
            get => (Definitions.SerializableBacNetObjectTypeIntKeyValuePairList)this.GetValue("PropertyObjectTypes");
            set => this.SetValue("PropertyObjectTypes", value);
        }

        public Definitions.SerializableStringLongKeyValuePairList _Property_Units
        {
            // Stored under "PropertyUnits". Each entry pairs a unit enum member's name with its
            // numeric value as a long, and the list is filled only while it is empty.
            get => (Definitions.SerializableStringLongKeyValuePairList)this.GetValue("PropertyUnits");
            set => this.SetValue("PropertyUnits", value);
        }

        public Sydefen.Definitions.SerializableIntStringListKeyValuePairList _Property_TextStrings
        {
            // Registered as an empty list under "PropertyTextStrings".
            get => (Sydefen.Definitions.SerializableIntStringListKeyValuePairList)this.GetValue("PropertyTextStrings");
            set => this.SetValue("PropertyTextStrings", value);
        }

        public bool _Property_DriverOnOff
        {
            // Stored under "PropertyDriverOnOff" with a default of false. The shared property
            // "SPDriverOnOff", handled by SPHandler_DriverOnOff, is registered alongside it.
            get => (bool)this.GetValue("PropertyDriverOnOff");
            set => this.SetValue("PropertyDriverOnOff", value);
        }

        public int _Property_Priority
        {
            // Stored under "PropertyPriority" with a default of 16.
            get => (int)this.GetValue("PropertyPriority");
            set => this.SetValue("PropertyPriority", value);
        }

        public bool _Property_ExclusivePort
        {
            // Default true, and copied into the communication settings as ExclusivePort.
            get => (bool)this.GetValue("PropertyExclusivePort");
            set => this.SetValue("PropertyExclusivePort", value);
        }

        public bool _Property_DirectedBroadcasts
        {
            // The key is the singular "PropertyDirectedBroadcast", though the property name is
            // plural. Default true.
            get => (bool)this.GetValue("PropertyDirectedBroadcast");
            set => this.SetValue("PropertyDirectedBroadcast", value);
        }



        public bool _Property_CyclicServerStateCheck
        {
            // Stored under "PropertyCyclicConnectionCheck" with a default of true.
            // SendValuesAfterAllComponentsAreTurnedOn copies it into _CyclicServerStateCheck and
            // publishes that value.
            get => (bool)this.GetValue("PropertyCyclicConnectionCheck");
            set => this.SetValue("PropertyCyclicConnectionCheck", value);
        }

        public string _Property_TcpInterfaceFriendlyName
        {
            // Registered with the calc flag and an empty-string default.
            get => (string)this.GetValue("TcpInterfaceFriendlyName");
            set => this.SetValue("TcpInterfaceFriendlyName", value);
        }
        public string _Property_IPAddress
        {
            get => (string)this.GetValue("PropertyIPAddress");
            set => this.SetValue("PropertyIPAddress", value);
        }

        public int _Property_Port
        {
            // The default of 47808 is the standard BACnet/IP UDP port.
            get => (int)this.GetValue("PropertyPort");
            set => this.SetValue("PropertyPort", value);
        }

        public bool _Property_ConfirmedNotifications
        {
            // Registered with a default of false.
            get => (bool)this.GetValue("ConfirmedNotifications");
            set => this.SetValue("ConfirmedNotifications", value);
        }

        public Definitions.BacNet.CommunicationType _Property_CommunicationType
        {
            // Default is CommunicationType.UdpIp.
            get => (Definitions.BacNet.CommunicationType)this.GetValue("CommunicationType");
            set => this.SetValue("CommunicationType", value);
        }

        public Definitions.BacNet.SecureConnectionConfig _Property_SecureConfiguration
        {
            // Registered with the secretuser flag and a freshly constructed configuration as its
            // default.
            get => (Definitions.BacNet.SecureConnectionConfig)this.GetValue("SecureConfiguration");
            set => this.SetValue("SecureConfiguration", value);
        }

        public int _Property_MaxPayload
        {
            // Default 1472, copied unchanged into the communication settings.
            get => (int)this.GetValue("MaxPayload");
            set => this.SetValue("MaxPayload", value);
        }

        public int _Property_ProposedWindowSize
        {
            // Kept as an int but narrowed to byte when copied into the communication settings. In
            // the default unchecked context, values above 255 wrap, so 300 becomes 44. The default
            // is 20.
            get => (int)this.GetValue("ProposedWindowSize");
            set => this.SetValue("ProposedWindowSize", value);
        }

        public bool _Property_DontFragment
        {
            // Default false, copied into the communication settings as DontFragment.
            get => (bool)this.GetValue("DontFragment");
            set => this.SetValue("DontFragment", value);
        }
        public bool _Property_IpV6
        {
            // Default false. It is not among the values copied into the communication settings.
            get => (bool)this.GetValue("IpV6");
            set => this.SetValue("IpV6", value);
        }
        
        public int _Property_ResubscriptionIntervall
        {
            // The property is spelled "Intervall", but the key is "ResubscriptionInterval".
            // Default 60.
            get => (int)this.GetValue("ResubscriptionInterval");
            set => this.SetValue("ResubscriptionInterval", value);
        }

        public bool _Property_ExpectingReply
        {
            // Registered with a default of false.
            get => (bool)this.GetValue("ExpectingReply");
            set => this.SetValue("ExpectingReply", value);
        }

        public BacnetMaxSegments _Property_MaxSegments
        {
            // Stored under "PropertyMaxResponseSegments" with a default of MAX_SEG65. It is copied
            // into the communication settings as its int value.
            get => (BacnetMaxSegments)this.GetValue("PropertyMaxResponseSegments");
            set => this.SetValue("PropertyMaxResponseSegments", value);
        }

        public int _Property_Timeout
        {
            // Default 2000. Timeout, Retries and DeviceId all combine datarange0SignedMax and
            // resett by addition in their flags.
            get => (int)this.GetValue("Timeout");
            set => this.SetValue("Timeout", value);
        }

        public int _Property_Retries
        {
            // Default 3, copied into the communication settings.
            get => (int)this.GetValue("Retries");
            set => this.SetValue("Retries", value);
        }
        public int _Property_DeviceId
        {
            // Default 528.
            get => (int)this.GetValue("DeviceId");
            set => this.SetValue("DeviceId", value);
        }

        /// <summary>
        /// The flags below are volatile, so a value one thread writes is read fresh by the others
        /// rather than from a cached copy.
        /// </summary>
        private Thread _UpdateThread;

        /// <summary>
        /// Both the stop request and the busy flag start false.
        /// </summary>
        private volatile bool _StopRequested = false;
        private volatile bool _UpdateThreadWorking = false;
        /// <summary>
        /// Set true in SendValuesAfterAllComponentsAreTurnedOn before the value is published.
        /// </summary>
        private volatile bool _CyclicPollingActive = false;
        private volatile bool _ManualChannelReadRequested = false;
        private Thread _UpdateValuesFromNetThread = null;
        private volatile bool _UpdateValuesFromNetThreadWorking = false;
        /// <summary>
        /// There are three timers, for the connection check, resubscription and WhoIs. None of them
        /// is created in this code.
        /// </summary>
        private System.Timers.Timer _TimerConnectionCheck;
        private System.Timers.Timer _TimerResubscription;
        private System.Timers.Timer _TimerWhoIs;
        /// <summary>
        /// Nullable, so it starts in a third, undetermined state that is neither true nor false.
        /// </summary>
        private bool? _AtLeastOneServerConnected = null;

        #endregion Eigenschaften

        #region Initialisierungsmethoden

        /// <summary>
        /// Order matters in this method: a key must be registered with AddProperty before its typed
        /// getter is read. That is why each lookup list is registered directly before its Count
        /// check. The communication-settings bundle is built last, once every value it reads
        /// exists.
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base keys are registered first.
            base.InitStaticProperties();

            // Add additional faciliities for special Properties to base class :
            this.AddProperty("Channels", typeof(Definitions.BacNetClient.BacNetClientChannelList), (ushort)(Definitions.ParameterType.calc | Definitions.ParameterType.superadmin), new Definitions.BacNetClient.BacNetClientChannelList());
            // Both lists start empty with the calc and superadmin flags.
            this.AddProperty("Devices", typeof(Definitions.BacNetClient.BacNetClientDeviceList), (ushort)(Definitions.ParameterType.calc | Definitions.ParameterType.superadmin), new Definitions.BacNetClient.BacNetClientDeviceList());

            // Liste moeglicher Objekttypen ...
            this.AddProperty("PropertyObjectTypes", typeof(Definitions.SerializableBacNetObjectTypeIntKeyValuePairList), (ushort)0, new Definitions.SerializableBacNetObjectTypeIntKeyValuePairList());
            // Each AddProperty supplies a key, a value type, a flag mask and a default. In this
            // block only SecureConfiguration, CommunicationSettings and WhoIsInterval have a
            // non-zero mask.
            this.AddProperty("PropertyMaxResponseSegments", typeof(BacnetMaxSegments), (ushort)0, BacnetMaxSegments.MAX_SEG65);
            this.AddProperty("IpV6", typeof(bool), (ushort)0, false);
            this.AddProperty("CommunicationType", typeof(Sydefen.Definitions.BacNet.CommunicationType), (ushort)0, CommunicationType.UdpIp);
            this.AddProperty("SecureConfiguration", typeof(Sydefen.Definitions.BacNet.SecureConnectionConfig), (ushort)(Definitions.ParameterType.secretuser), new Sydefen.Definitions.BacNet.SecureConnectionConfig());
            this.AddProperty("CommunicationSettings", typeof(Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings), (ushort)(Definitions.ParameterType.hidden), new Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings());
            this.AddProperty("UseBooleanForBinaryObjects", typeof(bool), (ushort)0, false);
            this.AddProperty("SequentialDevicePolling", typeof(bool), (ushort)0, false);
            // WhoIsInterval defaults to 0.
            this.AddProperty("WhoIsInterval", typeof(int), (ushort)(Definitions.ParameterType.datarange0SignedMax), 0);
            this.AddProperty("StopAfterXSucessiveErrors", typeof(int), (ushort)0, 3);
            this.AddProperty("SubscripeAllObjects", typeof(bool), (ushort)0, false);
            this.AddProperty("TcpInterfaceFriendlyName", typeof(string), (ushort)(Definitions.ParameterType.calc), "");
            this.AddProperty("ConfirmedNotifications", typeof(bool), (ushort)0, false);
            this.AddProperty("MaxPayload", typeof(int), (ushort)0, 1472);
            this.AddProperty("ProposedWindowSize", typeof(int), (ushort)0, 20);
            this.AddProperty("DontFragment", typeof(bool), (ushort)0, false);


            // Do only create object types and units on first start up or cleared configuration file :
            if (this._Property_ObjectTypes.Count == 0)
                foreach (Sydefen.Definitions.BacNet.BacnetObjectTypes element in Enum.GetValues(typeof(Sydefen.Definitions.BacNet.BacnetObjectTypes)))
                {
                    // The key is the enum member and the value is its int. For example, a member
                    // whose value is 8 becomes the pair (member, 8).
                    this._Property_ObjectTypes.Add( new Definitions.SerializableKeyValuePairs.SerializableBacNetObjectTypeIntKeyValuePair( new KeyValuePair<Sydefen.Definitions.BacNet.BacnetObjectTypes, int>( element, (int)element ) ) );
                }

            // Liste moeglicher Einheiten ...
            this.AddProperty("PropertyUnits", typeof(Definitions.SerializableStringLongKeyValuePairList), (ushort)0, new Definitions.SerializableStringLongKeyValuePairList());
            // "PropertyUnits" was registered on the line above, as the getter requires.
            if (this._Property_Units.Count == 0)
                foreach (Sydefen.Definitions.BacNet.BacnetUnitsId element in Enum.GetValues(typeof(Sydefen.Definitions.BacNet.BacnetUnitsId)))
                {
                    // The key is the member's ToString() name and the value is the member cast to
                    // long, so units are matched by name and number, not by enum type.
                    this._Property_Units.Add( new Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair( new KeyValuePair<string, long>( element.ToString(), (long)element ) ) );
                }

            // ResubscriptionInterval defaults to 60 and uses the datarange0SignedMax flag.
            this.AddProperty("ResubscriptionInterval", typeof(int), (ushort)(Definitions.ParameterType.datarange0SignedMax), 60);
            this.AddProperty("ExpectingReply", typeof(bool), (ushort)0, false);
            this.AddProperty("Retries", typeof(int), (ushort)(Definitions.ParameterType.datarange0SignedMax + Definitions.ParameterType.resett), 3);
            this.AddProperty("DeviceId", typeof(int), (ushort)(Definitions.ParameterType.datarange0SignedMax + Definitions.ParameterType.resett), 528);
            this.AddProperty("Timeout", typeof(int), (ushort)(Definitions.ParameterType.datarange0SignedMax + Definitions.ParameterType.resett), 2000);
            this.AddProperty("PropertyPriority", typeof(int), (ushort)0, 16);
            // The text-string list starts empty and nothing here fills it.
            this.AddProperty("PropertyTextStrings", typeof(Definitions.SerializableIntStringListKeyValuePairList), (ushort)0, new Definitions.SerializableIntStringListKeyValuePairList());
            this.AddProperty("PropertyDriverOnOff", typeof(bool), (ushort)0, false);
            this.AddProperty("PropertyCyclicConnectionCheck", typeof(bool), (ushort)0, true);
            // The connection values registered here feed the settings bundle built below.
            this.AddProperty("PropertyIPAddress", typeof(string), (ushort)(Definitions.ParameterType.ipaddressoptional), "127.0.0.1");
            this.AddProperty("PropertyPort", typeof(int), (ushort)(Definitions.ParameterType.port), 47808);
            this.AddProperty("PropertyExclusivePort", typeof(bool), (ushort)0, true);
            this.AddProperty("PropertyDirectedBroadcast", typeof(bool), (ushort)0, true);



            // Shared Properties

            this._spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "SPDriverOnOff", typeof(bool), new Type[] { typeof(bool) }, this.SPHandler_DriverOnOff, null, true);
            // These shared properties are registered with a handler method, so values written by
            // other components reach this one through that handler.
            this._spInOutCyclicServerStateCheck = this.SharedProperties.AddSharedProperty(GetID, "SPPropertyCyclicConnectionCheck", typeof(bool), new Type[] { typeof(bool) }, this.SPHandler_CyclicConnectionCheck, null, true);
            // These are output-only shared properties, registered without an input type array or a
            // handler.
            this._spOutDriverState = this.SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
            this._spOutEventNotification = this.SharedProperties.AddSharedProperty(GetID, "EventNotification", typeof(string), null, true);
            this._spOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

            // The statistics, polling-control, manual-update, debug and relinquish shared
            // properties exist only when SecureKeysPresent is false. Otherwise their fields stay
            // null, so any use must guard against null, as the ?. in
            // SendValuesAfterAllComponentsAreTurnedOn does.
            if (!Definitions.Login.UserProperties.SecureKeysPresent)
            {
                this._spOutStatisticsCovNotificationsCount = this.SharedProperties.AddSharedProperty(GetID, "StatisticsCovNotificationsCount", typeof(long), null, true);
                this._spOutStatisticsPollCount = this.SharedProperties.AddSharedProperty(GetID, "StatisticsPollCount", typeof(long), null, true);
                this._spOutStatisticsPollErrorCount = this.SharedProperties.AddSharedProperty(GetID, "StatisticsPollErrorCount", typeof(long), null, true);
                this._spOutStatisticsSubscriptionCount = this.SharedProperties.AddSharedProperty(GetID, "StatisticsSubscriptionCount", typeof(long), null, true);
                this._spOutStatisticsSubscriptionErrorCount = this.SharedProperties.AddSharedProperty(GetID, "StatisticsSubscriptionErrorCount", typeof(long), null, true);
                this._spInOutCyclicPolling = this.SharedProperties.AddSharedProperty(GetID, "SPCyclicPolling", typeof(bool), new Type[] { typeof(bool) }, this.SPHandler_PerformCyclicPolling, null, true);
                // ManualUpdate accepts either a plain bool or a DataPointBooleanValue, and so does
                // DebugVerbose below.
                this._spInManualUpdate = this.SharedProperties.AddSharedProperty(GetID, "ManualUpdate", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, this.SPHandler_PerformManualUpdate, null, true);
                this._spInDebugVerbose = this.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(Definitions.DataPoint.DataPointBooleanValue) }, this.SPHandler_DebugVerbose, null, true);
                this._spInRelinquishAll = this.SharedProperties.AddSharedProperty(GetID, "RelinquishAll", new Type[] { typeof(object) }, this.SPHandler_RelinquishAll, null, true);
                this._spInDebugUpdateDeviceId = this.SharedProperties.AddSharedProperty(GetID, "DebugUpdateDeviceId", new Type[] { typeof(double) }, this.SPHandler_DebugDevId, null, true);
                this._spOutDebugUpdateThreadRunning = this.SharedProperties.AddSharedProperty(GetID, "DebugUpdateThreadRunning", typeof(bool), null, true);
                this._spOutDebugUpdateText = this.SharedProperties.AddSharedProperty(GetID, "DebugUpdateText", typeof(string), null, true);
            }
            // Display is registered whether or not secure keys are present, and takes the same
            // type as input and output.
            this._spInOutDisplay = this.SharedProperties.AddSharedProperty(GetID, "Display", typeof(Definitions.BacNet.BACnetClientToDisplayData), new Type[] { typeof(Definitions.BacNet.BACnetClientToDisplayData) }, this.SPHandler_Display, null, true);

            // The MQTT driver-connect packet is both received by
            // SpDriverConnectMqttRecievedHandler and available as output.
            this._spDriverConnectMqtt = this.SharedProperties.AddSharedProperty(GetID, "SpDriverConnectMqtt", typeof(Definitions.DriverConnectNetPacket), new Type[] { typeof(Definitions.DriverConnectNetPacket) }, this.SpDriverConnectMqttRecievedHandler, null, true);


            // Runs after every shared property above has been registered.
            this.UpdateDictionaries();


            // This is a snapshot of the single properties at this moment. Later changes to them
            // are not reflected until this block runs again.
            this._Property_CommunicationSettings = new Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings
            {
                BacnetMaxSegments = (int)this._Property_MaxSegments,
                CommunicationType = this._Property_CommunicationType,
                DirectedBroadCasts = this._Property_DirectedBroadcasts,
                IPAddress = this._Property_IPAddress,
                Port = this._Property_Port,
                SecureConnectionConfig = this._Property_SecureConfiguration,
                TcpInterfaceFriendlyName = this._Property_TcpInterfaceFriendlyName,
                DontFragment = this._Property_DontFragment,
                ExclusivePort = this._Property_ExclusivePort,
                MaxPayload = this._Property_MaxPayload,
                Timeout = this._Property_Timeout,
                ProposedWindowSize = (byte) this._Property_ProposedWindowSize,
                Retries = this._Property_Retries
            };


            // The channel list is handed the same bundle object that was just stored in the
            // property.
            this._Property_Channels.BacNetCommunicationSettings = this._Property_CommunicationSettings;
        }

        /// <summary>
        /// Runs once all components are on.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // The base implementation runs first.
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Caches the ID and Name as strings in compId and compName.
            this.compId = this.ID.ToString();
            this.compName = this.Name.ToString();

            // InitBacNetClient runs on a thread-pool task, so this method returns without waiting
            // for it. Any exception thrown inside stays on that task and is not seen here.
            if (this._DriverActivated && this._DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    this.InitBacNetClient();
                });
            }


            // This can run while InitBacNetClient is still executing on the task.
            UpdateDictionaries();

            //Needs for polling restart info from all devices if available. Otherwise we get only update notifications if a value changes ...

            this._CyclicPollingActive = true;
            // The live check state is taken from the persisted property, while cyclic polling is
            // always switched on here.
            this._CyclicServerStateCheck = this._Property_CyclicServerStateCheck;

            // Publishes the three start states. The polling output uses ?. because it is
            // registered only when no secure keys are present.
            this._spInOutDriverOnOff.SendValue(this._DriverActivated);
            this._spInOutCyclicServerStateCheck.SendValue(this._CyclicServerStateCheck);
            this._spInOutCyclicPolling?.SendValue(this._CyclicPollingActive);
        }

        #endregion Initialisierungsmethoden

        #region Datenverarbeitungsmethoden

        #region Aktive Datenverarbeitung

        /// <summary>
        /// Fills spinf.DisplayName for shared properties whose names carry a known suffix, then
        /// copies that name onto the registered shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // Returns without changes on a null or empty name or a null info object.
            if (String.IsNullOrEmpty(spName) || spinf == null) return;

            // Looked up before translating. If it is null, only spinf is updated.
            Sydefen.Component.Definitions.Communication.SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            // The first suffix that matches wins, and each tested suffix is distinct. Channel
            // suffixes go through TranslateDynSpName with the suffix and a translation key, so
            // "Ch1_DynSpUnit" uses "BacNetClient.ChannelSuffixUnit". Device status, relinquish and
            // polling suffixes go through TranslateDynDeviceSpecificSpName with only the key.
            if (spName.EndsWith("DynSpSpNameSuffixDateTime_Time"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpSpNameSuffixDateTime_Time", "BacNetClient.ChannelSuffixDateTimeTime");
            else if (spName.EndsWith("DynSpSpNameSuffixDateTime_Date"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpSpNameSuffixDateTime_Date", "BacNetClient.ChannelSuffixDateTimeDate");

            else if (spName.EndsWith("SpNameSuffixTrendlog"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixTrendlog", "BacNetClient.SpNameSuffixTrendlog");
            else if (spName.EndsWith("SpNameSuffixTrendlogClear"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixTrendlogClear", "BacNetClient.SpNameSuffixTrendlogClear");
            else if (spName.EndsWith("SpNameSuffixTrendlogCount"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpNameSuffixTrendlogCount", "BacNetClient.SpNameSuffixTrendlogCount");

            else if (spName.EndsWith("DynSpValue"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpValue", "BacNetClient.ChannelSuffixValue");
            else if (spName.EndsWith("DynSpRelinquish"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpRelinquish", "BacNetClient.SpNameSuffixReliquish");
            else if (spName.EndsWith("DynSpLimitExceeded"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpLimitExceeded", "BacNetClient.ChannelSuffixLimitExceeded");

            else if (spName.EndsWith("DynSpUnit"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpUnit", "BacNetClient.ChannelSuffixUnit");
            else if (spName.EndsWith("DynSpTextRepresentation"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpTextRepresentation", "BacNetClient.ChannelSuffixTextRepresentation");

            else if (spName.EndsWith("DynSpSpNameSuffixFile_Buffer"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpSpNameSuffixFile_Buffer", "BacNetClient.SpNameSuffixFile_Buffer");
            else if (spName.EndsWith("DynSpSpNameSuffixFile_Position"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpSpNameSuffixFile_Position", "BacNetClient.SpNameSuffixFile_Positiom");
            else if (spName.EndsWith("DynSpSpNameSuffixFile_ReadTrigger"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "DynSpSpNameSuffixFile_ReadTrigger", "BacNetClient.SpNameSuffixFile_ReadTrigger");

            else if (spName.EndsWith("SpSuffixCalendarEditor"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpSuffixCalendarEditor", "BacNetClient.SpSuffixCalendarEditor");
            else if (spName.EndsWith("SpSuffixSchedulePresentValue"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpSuffixSchedulePresentValue", "BacNetClient.SpSuffixSchedulePresentValue");
            else if (spName.EndsWith("SpSuffixScheduleDefaultValue"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpSuffixScheduleDefaultValue", "BacNetClient.SpSuffixScheduleDefaultValue");
            else if (spName.EndsWith("SpSuffixScheduleStartDate"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpSuffixScheduleStartDate", "BacNetClient.SpSuffixScheduleStartDate");
            else if (spName.EndsWith("SpSuffixScheduleEndDate"))
                spinf.DisplayName = this.TranslateDynSpName(spName, "SpSuffixScheduleEndDate", "BacNetClient.SpSuffixScheduleEndDate");

            else if (spName.EndsWith("SpNameSuffixDeviceStatus"))
                spinf.DisplayName = this.TranslateDynDeviceSpecificSpName(spName, "BacNetClient.SpNameSuffixDeviceStatus");
            else if (spName.EndsWith("SpNameSuffixDeviceRelinquisch"))
                spinf.DisplayName = this.TranslateDynDeviceSpecificSpName(spName, "BacNetClient.SpNameSuffixDeviceRelinquisch");

            else if (spName.EndsWith("SpNameSuffixDevicePollingInProgress"))
                spinf.DisplayName = this.TranslateDynDeviceSpecificSpName(spName, "BacNetClient.SpNameSuffixDevicePollingInProgress");
            else if (spName.EndsWith("SpNameSuffixDevicePollingTime"))
                spinf.DisplayName = this.TranslateDynDeviceSpecificSpName(spName, "BacNetClient.SpNameSuffixDevicePollingTime");
            else if (spName.EndsWith("SpNameSuffixDevicePollingResult"))
                spinf.DisplayName = this.TranslateDynDeviceSpecificSpName(spName, "BacNetClient.SpNameSuffixDevicePollingResult");

            // If no suffix matched, spinf.DisplayName keeps whatever it already held, and that is
            // still copied when it is non-empty.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

		#endregion Datenverarbeitungsmethoden
		#endregion Datenverarbeitungsmethoden

		#region Datenverarbeitung

		/// <summary>
		/// A cyclic timer provider and a Guid are held together, but nothing in this code assigns
		/// either one.
		/// </summary>
		private Sydefen.Utils.TimeTools.CyclicTimerProvider _cyclicTimerProvider;
		private Guid _secondTimerGuid;
		/// <summary>
		/// These shared-property handles are assigned in InitStaticProperties. Those registered
		/// inside the SecureKeysPresent check can stay null.
		/// </summary>
		private SharedProperty _spDriverConnectMqtt;
		private SharedProperty _spOutEventNotification;
		private SharedProperty _spOutDebug;

		private SharedProperty _spInDebugVerbose;
		private SharedProperty _spOutDriverState;
		private SharedProperty _spInOutDriverOnOff;
		private SharedProperty _spInOutCyclicPolling;
		private SharedProperty _spInOutCyclicServerStateCheck;
		private SharedProperty _spInManualUpdate;
		private SharedProperty _spInRelinquishAll;
		private SharedProperty _spInOutDisplay;

		private SharedProperty _spInDebugUpdateDeviceId;
		private SharedProperty _spOutDebugUpdateThreadRunning;
		private SharedProperty _spOutDebugUpdateText;

		/// <summary>
		/// Statistics outputs, null when secure keys are present.
		/// </summary>
		private SharedProperty _spOutStatisticsCovNotificationsCount;
		private SharedProperty _spOutStatisticsPollCount;
		private SharedProperty _spOutStatisticsPollErrorCount;
		private SharedProperty _spOutStatisticsSubscriptionCount;
		private SharedProperty _spOutStatisticsSubscriptionErrorCount;
		/// <summary>
		/// The client instance. Nothing in this code assigns it.
		/// </summary>
		private System.IO.BACnet.BacnetClient _client;

		/// <summary>
		/// Static, so every instance of this component shares one storage object.
		/// </summary>
		static private System.IO.BACnet.Storage.DeviceStorage m_storage;


		/// <summary>
		/// Volatile, like the thread flags above.
		/// </summary>
		private volatile bool _cleanupRunning = false;
		/// <summary>
		/// Unlike those flags, the verbose-debug flags are plain fields.
		/// </summary>
		private bool _DebugVerbose = false;
		private bool _DebugVeryVerbose = false;

		/// <summary>
		/// These counters are ulong, while their statistics shared properties are registered as
		/// long.
		/// </summary>
		private ulong CovNotificationCount = 0;   // ### count any cov notification 
		private ulong PollCount = 0;              // ### count only polls
		private ulong PollErrorCount = 0;         // ### count only failed polls
		private ulong SubscriptionCount = 0;      // ### count only successful subscriptions
		private ulong SubscriptionErrorCount = 0; // ### count only failed subscriptions

		/// <summary>
		/// Starts at 0.
		/// </summary>
		private uint _NextsubscriptionId = 0;

		#endregion Datenverarbeitung
	}
}
