/*
 * Connects a charging station, read over Modbus or fed through shared-property writes, to an OCPP
 * central system. Configured channels become shared properties and Modbus channel maps. Register
 * updates and property writes pass through HandleValue into per-connector state, measurement and
 * meter tables, and state changes there send StatusNotification, StartTransaction and
 * StopTransaction requests. Backend requests arrive through _ocpp_OnMessage on background tasks
 * and become register writes through SetOutput or changes to the active configuration.
 * InitOcppClient runs first, FinishInit follows either at once or on the first Modbus connection
 * event, and CleanUp tears down the timers, then the OCPP wrapper, then the Modbus wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Attributes;
using Sydefen.ComponentProvider.Components.OcppClient;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.OcppClient;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.OcppClient;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;
using Sydefen.ComponentProvider.Components.ModbusNew;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.ComponentUtils.OCPP.V16.SmartCharging;
using Sydefen.ComponentUtils.OCPP.V16.ListManagement;

namespace Sydefen.ComponentProvider.Components.OcppClient
{
	/// <summary>
	/// Charge point component whose serializable properties live in the base value store under
	/// string keys. Runtime state (connector tables, wrappers, timers) is kept in private fields
	/// and rebuilt by InitOcppClient.
	/// </summary>
	[SerializableClass]
	public class OcppClientComponent : SydefenComponent, IDataConfigAccess
	{
		#region Constants

		#region Private

		/// <summary>
		/// Start delay step in milliseconds. When DeviceIdDependendStartDelay is set,
		/// InitOcppClient waits this value times the Modbus device id, so device id 4 waits 600 ms
		/// before opening connections.
		/// </summary>
		private static int START_DELAY_BASE = 150;

		/// <summary>
		/// Set by CleanUp and cleared by InitOcppClient. The start-delay loop and the one-second
		/// timer callback check it so they can stop early while a teardown is running.
		/// </summary>
		private bool StopRequested = false;
		/// <summary>
		/// Pre-incremented each time a Modbus wrapper is built and passed to it, so every wrapper
		/// instance gets a new number.
		/// </summary>
		private int currentWrapperId;

		/// <summary>
		/// Created by FinishInit and set to null by CleanUp. Most callers use ?. because backend
		/// requests and device events can arrive before the connection exists or after teardown.
		/// </summary>
		private OcppClientWrapper _ocpp = null;

		/// <summary>
		/// Created anew in each FinishInit. It drives the clock-aligned, meter-data and one-second
		/// callbacks through the three Guids below.
		/// </summary>
		private CyclicTimerProvider _cyclicTimerProvider = null;
		/// <summary>
		/// Registration handle for the clock-aligned timer; replaced whenever
		/// ClockAlignedDataInterval is changed from the backend.
		/// </summary>
		private Guid _clockAlignedMeasurementTimerGuid;
		/// <summary>
		/// Registration handle for the periodic meter-value timer; replaced whenever
		/// MeterValueSampleInterval is changed from the backend.
		/// </summary>
		private Guid _MeterDataTimerGuid;
		/// <summary>
		/// Registration handle for the one-second timer that republishes the effective id tag of
		/// each connector.
		/// </summary>
		private Guid _secondTimerGuid;
		/// <summary>
		/// Highest charging-profile stack level that HandleRequest_SetChargingProfile accepts. With
		/// 0, any profile whose stack level is above 0 is rejected. GenerateConfiguration also
		/// reports it to the backend as a read-only key.
		/// </summary>
		private const int MaxStackLevel = 0;

		#endregion

		#endregion

		#region enums

		/// <summary>
		/// Outputs that SetOutput can drive. Each one maps to a child channel name under the
		/// connector root: Enable to "Enable", MaxCurrent to "LimitCurrent", MaxPower to
		/// "LimitPower", StartTransaction and StopTransaction to their own names, and
		/// UnlockConnector to "Unlock".
		/// </summary>
		private enum Outputs : int
		{
			Enable = 0,
			MaxCurrent = 1,
			MaxPower = 2,
			StopTransaction = 3,
			StartTransaction = 4,
			UnlockConnector = 5,
		}

		#endregion

		#region Fields

		#region Public

		#endregion

		#region Private

		/// <summary>
		/// Modbus master wrapper. It is created in InitOcppClient and closed in CleanUp, both under
		/// ModbusOpenCloseLock, and it stays null when UseModbus is off.
		/// </summary>
		private ModbusMasterComponentWrapper _modbus = null;
		/// <summary>
		/// Set through the DebugVerbose property. When false, PrintMessageToDebugSp drops every
		/// message marked verboseOnly.
		/// </summary>
		private bool Verbose = false;
		/// <summary>
		/// Power bounds in watts used by SetMaxPower for clamping. InitOcppClient overwrites both
		/// from the kW properties, so a MaxPower of 11 becomes 11000.
		/// </summary>
		private double MinPower = 1.4d * 1000d;
		private double MaxPower = 11d * 1000d;

		/// <summary>
		/// Output for debug lines in the form "name (id) Debug$%&amp;text"; written only by
		/// PrintMessageToDebugSp.
		/// </summary>
		private SharedProperty _spOutDebug = null;
		/// <summary>
		/// Output for OCPP frame logs written by _ocpp_OnTransmission; suppressed while
		/// _DisableMessages is true.
		/// </summary>
		private SharedProperty _spOutMessages = null;
		/// <summary>
		/// Input property. A boolean sets Verbose, and the number -1 switches message output off.
		/// </summary>
		private SharedProperty _spInVerbose = null;
		/// <summary>
		/// Input and output for the driver switch. It is echoed after startup and acted on in
		/// SPHandler_DriverOnOff.
		/// </summary>
		private SharedProperty _spInOutDriverOnOff = null;

		/// <summary>
		/// Mirrors the OCPP connection flag from _ocpp_OnConnection. CleanUp forces it to false.
		/// </summary>
		private SharedProperty _spOutConnectionState = null;

		/// <summary>
		/// The Modbus outputs below republish what the wrapper reports through its OnTraffic,
		/// OnProcessing and OnConnection events.
		/// </summary>
		private SharedProperty _SPOutModbusTraffic = null;
		/// <summary>
		/// Any value written to this input asks the Modbus wrapper for a manual channel read.
		/// </summary>
		private SharedProperty _SPInModbusUpdateTrigger = null;
		private SharedProperty _SPOutModbusUpdateInProgress = null;
		private SharedProperty _SPOutModbusUpdateTime = null;
		private SharedProperty _SPOutModbusUpdateCounter = null;
		private SharedProperty _SPOutModbusWriteAllInProgress = null;
		private SharedProperty _SPOutModbusWriteAllTime = null;
		private SharedProperty _SPOutModbusConnected = null;
		/// <summary>
		/// Ping result from the wrapper; CleanUp resets it to false together with the other
		/// connection outputs.
		/// </summary>
		private SharedProperty _SPOutModbusPingState = null;
		private SharedProperty _SPOutModbusDeviceState = null;
		private SharedProperty _SPOutModbusDeviceStateWarning = null;
		private bool SessionActive = false;

		/// <summary>
		/// When true, the Messages and ModbusTraffic outputs are silenced. Debug output is not
		/// affected. It is set by writing -1 to DebugVerbose and cleared by any other value.
		/// </summary>
		private bool _DisableMessages = false;

		/// <summary>
		/// Modbus channels that have a configured default value. These values are written to the
		/// device every time Modbus and the device become reachable together.
		/// </summary>
		private Dictionary<ModbusChannel, object> DefaultChannels;

		/// <summary>
		/// Count of completed Modbus update cycles. It is reset to 0 and published in
		/// InitOcppClient.
		/// </summary>
		private int updateCnt = 0;

		/// <summary>
		/// Records that a connection or device loss has already forced EVCommunicationError. This
		/// way the error is set once per outage and cleared once on recovery, not on every event.
		/// </summary>
		private bool _InternalErrorWasSet = false;

		/// <summary>
		/// Active heartbeat interval. It starts from the property at init, and the backend can
		/// change it through ChangeConfiguration without the stored property being touched.
		/// </summary>
		private int Current_HeartbeatInterval;
		/// <summary>
		/// Active clock-aligned interval in seconds, reported to the backend as
		/// ClockAlignedDataInterval.
		/// </summary>
		private int Current_ClockAlignedMeterDataInterval;
		/// <summary>
		/// Active meter sample interval in seconds. It drives the meter-data timer and is reported
		/// as MeterValueSampleInterval.
		/// </summary>
		private int Current_MeterDataInterval;

		/// <summary>
		/// Makes creating the Modbus wrapper in InitOcppClient and closing it in CleanUp mutually
		/// exclusive. Both run on tasks started from different callers.
		/// </summary>
		private object ModbusOpenCloseLock = new object();

		#endregion

		#endregion

		#region Properties

		#region Public

		/// <summary>
		/// Every property below reads and writes the base value store under the key registered in
		/// InitStaticProperties. Direct casts such as (int) unbox and need the stored value to be
		/// boxed as exactly that type.
		/// </summary>
		[SerializableProperty]
		public StopTransactionConfiguration _Property_StopTransactionConfiguration
		{
			get
			{
				return GetValue(@"StopTransactionConfiguration") as StopTransactionConfiguration;
			}
			set
			{
				SetValue(@"StopTransactionConfiguration", value);
			}
		}

		/// <summary>
		/// Number of seconds an id tag from RemoteStartTransaction or from an RFID read replaces
		/// IdTag for StartTransaction. The default is 60.
		/// </summary>
		[SerializableProperty]
		public int _Property_RemoteIdValidTime
		{
			get
			{
				return (int)(GetValue(@"RemoteIdValidTime"));
			}
			set
			{
				SetValue(@"RemoteIdValidTime", value);
			}
		}

		/// <summary>
		/// Number of seconds, after a temporary lock is taken, during which
		/// SendStartTransactionRequest returns true for that connector without sending. The default
		/// is 60.
		/// </summary>
		[SerializableProperty]
		public int _Property_StartTxIgnoreDelay
		{
			get
			{
				return (int)GetValue("StartTxIgnoreDelay");
			}
			set
			{
				SetValue("StartTxIgnoreDelay", value);
			}
		}

		/// <summary>
		/// Channel tree. Roots have ParentId -1 and are named "System" or "Connector N", and
		/// children carry register address, function, type and factor.
		/// </summary>
		[SerializableProperty]
		public ChannelList _Property_Channels
		{
			get
			{
				return GetValue(@"Channels") as ChannelList;
			}
			set
			{
				SetValue(@"Channels", value);
			}
		}

		/// <summary>
		/// Backend connection settings passed unchanged to the OcppClientWrapper constructor in
		/// FinishInit.
		/// </summary>
		[SerializableProperty]
		public OcppConnectionConfig _Property_OcppConnection
		{
			get
			{
				return GetValue(@"OcppConnection") as OcppConnectionConfig;
			}
			set
			{
				SetValue(@"OcppConnection", value);
			}
		}

		/// <summary>
		/// Modbus transport settings. They are read only when InitOcppClient builds the wrapper, so
		/// changes take effect on the next init.
		/// </summary>
		[SerializableProperty]
		public Connection _Property_ModbusConnection
		{
			get
			{
				return GetValue(@"ModbusConnection") as Connection;
			}
			set
			{
				SetValue(@"ModbusConnection", value);
			}
		}

		/// <summary>
		/// Modbus options. InitOcppClient forces OnlyConnected to false on this object before
		/// handing it to the wrapper.
		/// </summary>
		[SerializableProperty]
		public Options _Property_ModbusOptions
		{
			get
			{
				return GetValue(@"ModbusOptions") as Options;
			}
			set
			{
				SetValue(@"ModbusOptions", value);
			}
		}

		/// <summary>
		/// Modbus device id. It is stamped into every ModbusChannel as a byte, is the only entry of
		/// ActiveModbusDevices, and scales the start delay.
		/// </summary>
		[SerializableProperty]
		public int _Property_ModbusDeviceId
		{
			get
			{
				return (int)GetValue("ModbusDeviceId");
			}
			set
			{
				SetValue("ModbusDeviceId", value);
			}
		}

		/// <summary>
		/// When true, InitOcppClient waits START_DELAY_BASE milliseconds per device id before
		/// starting Modbus or OCPP.
		/// </summary>
		[SerializableProperty]
		public bool _Property_DeviceIdDependendStartDelay
		{
			get
			{
				return (bool)GetValue("DeviceIdDependendStartDelay");
			}
			set
			{
				SetValue("DeviceIdDependendStartDelay", value);
			}
		}

		/// <summary>
		/// Charge point identity used in Connect. It is overwritten and persisted when the device
		/// reports a serial number.
		/// </summary>
		[SerializableProperty]
		public string _Property_StationId
		{
			get
			{
				return (string)GetValue("StationId");
			}
			set
			{
				SetValue("StationId", value);
			}
		}

		/// <summary>
		/// Boot data sent in BootNotification. Serial number, firmware and model fields are filled
		/// in from device values as they arrive, and the result is persisted.
		/// </summary>
		[SerializableProperty]
		public BootInfo _Property_BootInfo
		{
			get
			{
				return GetValue(@"BootInfo") as BootInfo;
			}
			set
			{
				SetValue(@"BootInfo", value);
			}
		}

		/// <summary>
		/// Fallback id tag used for StartTransaction and published per connector when no unexpired
		/// remote or RFID tag is held.
		/// </summary>
		[SerializableProperty]
		public string _Property_IdTag
		{
			get
			{
				return (string)GetValue("IdTag");
			}
			set
			{
				SetValue("IdTag", value);
			}
		}

		/// <summary>
		/// Maps device state numbers to entry names that ConvertState translates into OCPP
		/// statuses.
		/// </summary>
		[SerializableProperty]
		public StateValueList _Property_StateValues
		{
			get
			{
				return GetValue(@"StateValues") as StateValueList;
			}
			set
			{
				SetValue(@"StateValues", value);
			}
		}

		/// <summary>
		/// Maps device error numbers to entry names that ConvertError translates into OCPP error
		/// codes.
		/// </summary>
		[SerializableProperty]
		public ErrorValueList _Property_ErrorValues
		{
			get
			{
				return GetValue(@"ErrorValues") as ErrorValueList;
			}
			set
			{
				SetValue(@"ErrorValues", value);
			}
		}

		/// <summary>
		/// Persisted driver switch. AfterLoad, TurnOn and TriggerDriverOnOff copy it into
		/// DriverActivated.
		/// </summary>
		[SerializableProperty]
		public bool _Property_DriverOnOff
		{
			get
			{
				return (bool)GetValue("DriverOnOff");
			}
			set
			{
				SetValue("DriverOnOff", value);
			}
		}

		/// <summary>
		/// When false, no Modbus wrapper is built and InitOcppClient calls FinishInit directly.
		/// </summary>
		[SerializableProperty]
		public bool _Property_UseModbus
		{
			get
			{
				return (bool)GetValue("UseModbus");
			}
			set
			{
				SetValue("UseModbus", value);
			}
		}

		/// <summary>
		/// Connection check interval, passed to the OCPP wrapper in Connect.
		/// </summary>
		[SerializableProperty]
		public int _Property_ConnectionCheckInterval
		{
			get
			{
				return (int)GetValue("ConnectionCheckInterval");
			}
			set
			{
				SetValue("ConnectionCheckInterval", value);
			}
		}

		/// <summary>
		/// Heartbeat interval from configuration; copied into Current_HeartbeatInterval at each
		/// init.
		/// </summary>
		[SerializableProperty]
		public int _Property_HeartbeatInterval
		{
			get
			{
				return (int)GetValue("HeartbeatInterval");
			}
			set
			{
				SetValue("HeartbeatInterval", value);
			}
		}

		/// <summary>
		/// Ping interval, passed to the OCPP wrapper in Connect.
		/// </summary>
		[SerializableProperty]
		public int _Property_PingInterval
		{
			get
			{
				return (int)GetValue("PingInterval");
			}
			set
			{
				SetValue("PingInterval", value);
			}
		}

		/// <summary>
		/// Clock-aligned interval from configuration; copied into
		/// Current_ClockAlignedMeterDataInterval at each init.
		/// </summary>
		[SerializableProperty]
		public int _Property_ClockAlignedMeterDataInterval
		{
			get
			{
				return (int)GetValue("ClockAlignedMeterDataInterval");
			}
			set
			{
				SetValue("ClockAlignedMeterDataInterval", value);
			}
		}

		/// <summary>
		/// Meter sample interval from configuration; copied into Current_MeterDataInterval at each
		/// init.
		/// </summary>
		[SerializableProperty]
		public int _Property_MeterDataInterval
		{
			get
			{
				return (int)GetValue("MeterDataInterval");
			}
			set
			{
				SetValue("MeterDataInterval", value);
			}
		}

		/// <summary>
		/// Chooses whether ClearChargingProfile and the start and stop tasks write power limits
		/// (true) or current limits (false).
		/// </summary>
		[SerializableProperty]
		public bool _Property_SetPower
		{
			get
			{
				return (bool)GetValue("SetPower");
			}
			set
			{
				SetValue("SetPower", value);
			}
		}

		/// <summary>
		/// Lower power bound in kW. It takes effect only when InitOcppClient copies it into
		/// MinPower as watts.
		/// </summary>
		[SerializableProperty]
		public double _Property_MinPower
		{
			get
			{
				return (double)GetValue("MinPower");
			}
			set
			{
				SetValue("MinPower", value);
			}
		}

		/// <summary>
		/// Upper power bound in kW. It takes effect only when InitOcppClient copies it into
		/// MaxPower as watts.
		/// </summary>
		[SerializableProperty]
		public double _Property_MaxPower
		{
			get
			{
				return (double)GetValue("MaxPower");
			}
			set
			{
				SetValue("MaxPower", value);
			}
		}

		/// <summary>
		/// Upper current bound in amps. SetMaxCurrent caps every limit at this value, and
		/// ClearChargingProfile restores it.
		/// </summary>
		[SerializableProperty]
		public int _Property_MaxCurrent
		{
			get
			{
				return (int)GetValue("MaxCurrent");
			}
			set
			{
				SetValue("MaxCurrent", value);
			}
		}

		/// <summary>
		/// Lower current bound in amps. SetMaxCurrent sends 0 for any limit below it and seeds
		/// CurrentSet with it at init.
		/// </summary>
		[SerializableProperty]
		public int _Property_MinCurrent
		{
			get
			{
				return (int)GetValue("MinCurrent");
			}
			set
			{
				SetValue("MinCurrent", value);
			}
		}

		/// <summary>
		/// When true, MeterValues holds the device's total energy register and is not reset per
		/// transaction. When false, the meter is built from session energy and reset to 0 at each
		/// start and stop.
		/// </summary>
		[SerializableProperty]
		public bool _Property_TotalMeterAvailable
		{
			get
			{
				return (bool)GetValue("TotalMeterAvailable");
			}
			set
			{
				SetValue("TotalMeterAvailable", value);
			}
		}

		/// <summary>
		/// Delay in milliseconds. When above 0, limit writes wait in a one-shot timer and
		/// StartTransaction register writes sleep this long first.
		/// </summary>
		[SerializableProperty]
		public int _Property_LimitDelay
		{
			get
			{
				return (int)GetValue("LimitDelay");
			}
			set
			{
				SetValue("LimitDelay", value);
			}
		}

		/// <summary>
		/// Stored under the key DirectSendStartTxAfterRemoteRequest. When true, a
		/// RemoteStartTransaction sends StartTransaction to the backend before the local start
		/// tasks run.
		/// </summary>
		[SerializableProperty]
		public bool _Property_DirectSetChargingAfterRemoteRequest
		{
			get
			{
				return (bool)GetValue("DirectSendStartTxAfterRemoteRequest");
			}
			set
			{
				SetValue("DirectSendStartTxAfterRemoteRequest", value);
			}
		}


		#endregion

		#region Private = none

		#endregion

		#endregion

		#region overrides

		/// <summary>
		/// Registers every property with its default, builds the default channel, state and error
		/// lists, then creates the channel shared properties and the fixed inputs and outputs.
		/// CreateSps reads _Property_Channels, so Channels must be registered before that call.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			AddProperty("StopTransactionConfiguration", typeof(StopTransactionConfiguration), 0, new StopTransactionConfiguration());
			AddProperty("OcppConnection", typeof(OcppConnectionConfig), 0, new OcppConnectionConfig());
			AddProperty("ModbusConnection", typeof(Connection), 0, new Connection());
			AddProperty("ModbusOptions", typeof(Options), 0, new Options());
			AddProperty("DeviceIdDependendStartDelay", typeof(bool), 0, false);
			AddProperty("ModbusDeviceId", typeof(int), 0, 1);
			AddProperty("StationId", typeof(string), 0, "STATIONID");
			AddProperty("IdTag", typeof(string), 0, "ABCDEF0815");
			AddProperty("StartTxIgnoreDelay", typeof(int), 0, 60);
			AddProperty("RemoteIdValidTime", typeof(int), 0, 60);
			AddProperty("BootInfo", typeof(BootInfo), 0, new BootInfo());
			AddProperty("ConnectionCheckInterval", typeof(int), 0, 60);
			AddProperty("PingInterval", typeof(int), 0, 60);
			AddProperty("HeartbeatInterval", typeof(int), 0, 300);
			AddProperty("MeterDataInterval", typeof(int), 0, 10);
			AddProperty("ClockAlignedMeterDataInterval", typeof(int), 0, 900);
			AddProperty("MaxCurrent", typeof(int), 0, 16);
			AddProperty("MinCurrent", typeof(int), 0, 6);
			AddProperty("SetPower", typeof(bool), 0, false);
			// The MinPower and MaxPower defaults are in kW. InitOcppClient scales them to watts.
			AddProperty("MinPower", typeof(double), 0, 1.4d);
			AddProperty("MaxPower", typeof(double), 0, 11d);
			AddProperty("TotalMeterAvailable", typeof(bool), 0, false);
			AddProperty("LimitDelay", typeof(int), 0, 0);
			AddProperty("DirectSendStartTxAfterRemoteRequest", typeof(bool), 0, false);

			// Default tree with one System root and one "Connector 1" root, each holding the
			// predefined child channels.
			var channels = Sydefen.Definitions.OcppClient.HelperFunctions.CreateChannelList(new Dictionary<string, List<Channel>>()
			{
				{"System",  MiscValues.SystemChannels },
				{"Connector 1", MiscValues.ConnectorChannels},
			}, 0);
			var states = Sydefen.Definitions.OcppClient.HelperFunctions.CreateStateList(MiscValues.States, 0);
			var errors = Sydefen.Definitions.OcppClient.HelperFunctions.CreateErrorList(MiscValues.Errors, 0);

			AddProperty("Channels", typeof(ChannelList), 0, channels);
			AddProperty("StateValues", typeof(StateValueList), 0, states);
			AddProperty("ErrorValues", typeof(ErrorValueList), 0, errors);

			// Needs the Channels property registered above, because CreateSps iterates it.
			CreateSps();

			AddProperty("DriverOnOff", typeof(bool), 0, true);
			AddProperty("UseModbus", typeof(bool), 0, true);

			// create static special shared properties
			_spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
				typeof(DataPointBooleanValue),
				new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_DriverOnOff, null, true);

			// Plain string output. The null handler means nothing is done when other components
			// write to it.
			_spOutMessages = SharedProperties.AddSharedProperty(GetID, "Messages", typeof(string), null, true);
			_spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose",
				new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_DebugVerbose, null, true);
			_spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

			// Published from _ocpp_OnConnection and reset by CleanUp.
			_spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);

			// Accepts any type, because only the arrival of a value matters to
			// SPHandler_UpdateTrigger.
			_SPInModbusUpdateTrigger = SharedProperties.AddSharedProperty(GetID,
				"UpdateTrigger", new Type[] { typeof(object) },
				SPHandler_UpdateTrigger, null, true);

			// Receives "name (id) Modbus Data$%&frame" lines from _modbus_OnTraffic.
			_SPOutModbusTraffic = SharedProperties.AddSharedProperty(GetID, "ModbusTraffic", typeof(string), null, true);
			_SPOutModbusUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "ModbusUpdateInProgress", typeof(bool), null, true);
			_SPOutModbusUpdateTime = SharedProperties.AddSharedProperty(GetID, "ModbusUpdateTime", typeof(int), null, true);
			_SPOutModbusUpdateCounter = SharedProperties.AddSharedProperty(GetID, "ModbusUpdateCounter", typeof(int), null, true);
			_SPOutModbusWriteAllInProgress = SharedProperties.AddSharedProperty(GetID, "ModbusWriteAllInProgress", typeof(bool), null, true);
			_SPOutModbusWriteAllTime = SharedProperties.AddSharedProperty(GetID, "ModbusWriteAllTime", typeof(int), null, true);
			_SPOutModbusConnected = SharedProperties.AddSharedProperty(GetID, "ModbusConnected", typeof(bool), null, true);
			_SPOutModbusPingState = SharedProperties.AddSharedProperty(GetID, "ModbusPingState", typeof(bool), null, true);
			_SPOutModbusDeviceState = SharedProperties.AddSharedProperty(GetID, "ModbusDeviceState", typeof(bool), null, true);
			_SPOutModbusDeviceStateWarning = SharedProperties.AddSharedProperty(GetID, "ModbusDeviceStateWarning", typeof(bool), null, true);
		}

		/// <summary>
		/// Rebuilds Rootchannels from the root channels, then walks every channel. Roots named
		/// "Connector..." get IdTag, State and TxId outputs. Children under a known root get a
		/// value property "Root#Child" handled by SpHandler_ValueReceived, a mirror
		/// "Modbus#Root#Child" handled by SpHandler_ModbusValueReceived, and, with ExternalDecoder,
		/// a "Root#Child*" output. Names that already exist are skipped, so repeated calls only add
		/// missing ones.
		/// </summary>
		private void CreateSps()
		{
			// Cleared first, so roots removed from the channel list no longer resolve names here
			// or in _modbus_OnUpdateRegister.
			Rootchannels.Clear();
			foreach (Channel channel in _Property_Channels.Values)
			{
				// Register root channels to get the names (for the html channel view, ex.: 'Connector 1')
				if (channel.ParentId == -1 && !Rootchannels.ContainsKey(channel.ID))
				{
					// The first root seen with a given ID wins, and later duplicates are ignored.
					Rootchannels.Add(channel.ID, channel);
				}
			}

			foreach (var channel in _Property_Channels.Values)
			{
				try
				{
					if (channel.ParentId == -1)
					{
						// Only connector roots get the status outputs, so the System root has none
						// of them.
						if (channel.Name.StartsWith("Connector"))
						{
							if (SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#" + "SpNameSuffixCurrentIdTag") == null)
							{
								SharedProperties.AddSharedProperty(GetID, channel.Name + "#" + "SpNameSuffixCurrentIdTag",
									typeof(string),
									null,
									null,
									null,
									false);
							}

							if (SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#" + "SpNameSuffixCurrentState") == null)
							{
								SharedProperties.AddSharedProperty(GetID, channel.Name + "#" + "SpNameSuffixCurrentState",
									typeof(string),
									null,
									null,
									null,
									false);
							}

							if (SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#" + "SpNameSuffixCurrentTxId") == null)
							{
								SharedProperties.AddSharedProperty(GetID, channel.Name + "#" + "SpNameSuffixCurrentTxId",
									typeof(string),
									null,
									null,
									null,
									false);
							}
						}
					}
					else
					{
						if (Rootchannels.ContainsKey(channel.ParentId))
						{
							try
							{
								// Example: root "Connector 1" with child "LimitCurrent" gives
								// "Connector 1#LimitCurrent".
								string name = Rootchannels[channel.ParentId].Name + "#" + channel.Name;
								if (SharedProperties.GetSharedPropertyByInternalName(name) == null)
								{
									SharedProperties.AddSharedProperty(GetID, name,
										channel.GetTypeSending(),
										channel.GetTypeReceiving(),
										SpHandler_ValueReceived,
										null,
										false);
								}

								// Mirror name, for example "Modbus#Connector 1#LimitCurrent",
								// which matches the keys of ModbusChannelsBySpName built in
								// InitOcppClient.
								name = "Modbus#" + name;
								if (SharedProperties.GetSharedPropertyByInternalName(name) == null)
								{
									// A one-register channel with the same function and value
									// type, built here only to derive the mirror's send and
									// receive types.
									var channel_ = new ModbusChannel()
									{
										Count = 1,
										Function = channel.Function,
										ValueType = channel.ValueType
									};

									SharedProperties.AddSharedProperty(GetID, name,
										channel_.GetTypeSending(),
										channel_.GetTypeReceiving(),
										SpHandler_ModbusValueReceived,
										null,
										false);
								}

								var types = channel.GetTypeReceiving();
								// The "*" output carries the decoded value, so it uses the first
								// receive type of the channel.
								if (channel.ExternalDecoder && types != null)
								{
									//Second Sp on ID, non modbus, with * decoded value on the end of SP NAME
									name = Rootchannels[channel.ParentId].Name + "#" + channel.Name + "*";
									if (SharedProperties.GetSharedPropertyByInternalName(name) == null)
									{
										SharedProperties.AddSharedProperty(GetID, name, types[0], null, null, null, false);
									}
								}

							}
							catch (Exception)
							{
							}
						}
					}
				}
				catch (Exception)
				{

				}
			}

		}

		/// <summary>
		/// Caches the id and name used as the prefix of debug, traffic and message lines. If the
		/// driver is active, it starts InitOcppClient on a background task, because init can sleep
		/// for the start delay and wait on connections. It then publishes the driver state.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			compId = ID.ToString();
			compName = Name;

			if (DriverActivated)
			{
				Task.Factory.StartNew(() =>
				{
					InitOcppClient();
				});
			}
			_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
		}
		/// <summary>
		/// Last Modbus link state. _modbus_OnConnection needs both this and DeviceConnected to be
		/// true for its online edge.
		/// </summary>
		private bool ModbusConnected = false;
		/// <summary>
		/// Last device state reported by the wrapper. It is combined with ModbusConnected to detect
		/// the online edge.
		/// </summary>
		private bool DeviceConnected = false;

		/// <summary>
		/// Builds a translated display name. The first channel key found anywhere in spName is
		/// replaced by its resource text; checks run in the listed order and the first hit wins. A
		/// Mirror or Alternative prefix is then added for "Modbus#", "Connector" and "System"
		/// names, and the result is copied onto the shared property.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			if (string.IsNullOrEmpty(spName) || spinf == null) { return; }
			// Looked up before translating. When it is null, only spinf receives the name.
			var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
			try
			{
				if (spName.Contains("Enable"))
					spinf.DisplayName = spName.Replace("Enable", @PDRes.GetString("OcppClient.Enable"));
				else if (spName.Contains("StopTransaction"))
					spinf.DisplayName = spName.Replace("StopTransaction", @PDRes.GetString("OcppClient.StopTransaction"));
				else if (spName.Contains("StartTransaction"))
					spinf.DisplayName = spName.Replace("StartTransaction", @PDRes.GetString("OcppClient.StartTransaction"));
				else if (spName.Contains("Errorcode1"))
					spinf.DisplayName = spName.Replace("Errorcode1", @PDRes.GetString("OcppClient.Errorcode1"));
				else if (spName.Contains("Errorcode2"))
					spinf.DisplayName = spName.Replace("Errorcode2", @PDRes.GetString("OcppClient.Errorcode2"));
				else if (spName.Contains("ErrorState"))
					spinf.DisplayName = spName.Replace("ErrorState", @PDRes.GetString("OcppClient.ErrorState"));
				else if (spName.Contains("FirmwareVersion"))
					spinf.DisplayName = spName.Replace("FirmwareVersion", @PDRes.GetString("OcppClient.FirmwareVersion"));
				else if (spName.Contains("LimitCurrent"))
					spinf.DisplayName = spName.Replace("LimitCurrent", @PDRes.GetString("OcppClient.LimitCurrent"));
				else if (spName.Contains("LimitPower"))
					spinf.DisplayName = spName.Replace("LimitPower", @PDRes.GetString("OcppClient.LimitPower"));
				else if (spName.Contains("MeassurementCurrentL1"))
					spinf.DisplayName = spName.Replace("MeassurementCurrentL1", @PDRes.GetString("OcppClient.MeassurementCurrentL1"));
				else if (spName.Contains("MeassurementCurrentL2"))
					spinf.DisplayName = spName.Replace("MeassurementCurrentL2", @PDRes.GetString("OcppClient.MeassurementCurrentL2"));
				else if (spName.Contains("MeassurementCurrentL3"))
					spinf.DisplayName = spName.Replace("MeassurementCurrentL3", @PDRes.GetString("OcppClient.MeassurementCurrentL3"));
				else if (spName.Contains("MeassurementEnergy"))
					spinf.DisplayName = spName.Replace("MeassurementEnergy", @PDRes.GetString("OcppClient.MeassurementEnergy"));
				else if (spName.Contains("MeassurementPowerL1"))
					spinf.DisplayName = spName.Replace("MeassurementPowerL1", @PDRes.GetString("OcppClient.MeassurementPowerL1"));
				else if (spName.Contains("MeassurementPowerL2"))
					spinf.DisplayName = spName.Replace("MeassurementPowerL2", @PDRes.GetString("OcppClient.MeassurementPowerL2"));
				else if (spName.Contains("MeassurementPowerL3"))
					spinf.DisplayName = spName.Replace("MeassurementPowerL3", @PDRes.GetString("OcppClient.MeassurementPowerL3"));
				else if (spName.Contains("MeassurementPowerTotal"))
					spinf.DisplayName = spName.Replace("MeassurementPowerTotal", @PDRes.GetString("OcppClient.MeassurementPowerTotal"));
				else if (spName.Contains("MeassurementVoltageL1"))
					spinf.DisplayName = spName.Replace("MeassurementVoltageL1", @PDRes.GetString("OcppClient.MeassurementVoltageL1"));
				else if (spName.Contains("MeassurementVoltageL2"))
					spinf.DisplayName = spName.Replace("MeassurementVoltageL2", @PDRes.GetString("OcppClient.MeassurementVoltageL2"));
				else if (spName.Contains("MeassurementVoltageL3"))
					spinf.DisplayName = spName.Replace("MeassurementVoltageL3", @PDRes.GetString("OcppClient.MeassurementVoltageL3"));
				else if (spName.Contains("MeassurementEnergyInSession"))
					spinf.DisplayName = spName.Replace("MeassurementEnergyInSession", @PDRes.GetString("OcppClient.MeassurementEnergyInSession"));
				else if (spName.Contains("ModelNumber"))
					spinf.DisplayName = spName.Replace("ModelNumber", @PDRes.GetString("OcppClient.ModelNumber"));
				else if (spName.Contains("Restart"))
					spinf.DisplayName = spName.Replace("Restart", @PDRes.GetString("OcppClient.Restart"));
				else if (spName.Contains("SerialNumber"))
					spinf.DisplayName = spName.Replace("SerialNumber", @PDRes.GetString("OcppClient.SerialNumber"));
				else if (spName.Contains("ChargeState"))
					spinf.DisplayName = spName.Replace("ChargeState", @PDRes.GetString("OcppClient.State"));
				else if (spName.Contains("RFID"))
					spinf.DisplayName = spName.Replace("RFID", @PDRes.GetString("OcppClient.RFID"));
				else if (spName.Contains("StateOfCharge"))
					spinf.DisplayName = spName.Replace("StateOfCharge", @PDRes.GetString("OcppClient.StateOfCharge"));
				else if (spName.Contains("Unlock"))
					spinf.DisplayName = spName.Replace("Unlock", @PDRes.GetString("OcppClient.Unlock"));
				else if (spName.Contains("ChargeCurrentDC"))
					spinf.DisplayName = spName.Replace("ChargeCurrentDC", @PDRes.GetString("OcppClient.ChargeCurrentDC"));
				else if (spName.Contains("ChargePowerDC"))
					spinf.DisplayName = spName.Replace("ChargePowerDC", @PDRes.GetString("OcppClient.ChargePowerDC"));
				else if (spName.Contains("ChargeVoltageDC"))
					spinf.DisplayName = spName.Replace("ChargeVoltageDC", @PDRes.GetString("OcppClient.ChargeVoltageDC"));
				else if (spName.Contains("SpNameSuffixCurrentIdTag"))
					spinf.DisplayName = spName.Replace("SpNameSuffixCurrentIdTag", @PDRes.GetString("OcppClient.SpNameSuffixCurrentIdTag"));
				else if (spName.Contains("SpNameSuffixCurrentState"))
					spinf.DisplayName = spName.Replace("SpNameSuffixCurrentState", @PDRes.GetString("OcppClient.SpNameSuffixCurrentState"));
				else if (spName.Contains("SpNameSuffixCurrentTxId"))
					spinf.DisplayName = spName.Replace("SpNameSuffixCurrentTxId", @PDRes.GetString("OcppClient.SpNameSuffixCurrentTxId"));

				// Example: "Modbus#Connector 1#X" becomes the ModbusMirror text, then "#", then
				// the name with "Modbus#Connector" replaced by the connector base text.
				if (spName.StartsWith("Modbus#"))
				{
					if (spName.StartsWith("Modbus#Connector"))
						spinf.DisplayName = PDRes.GetString("OcppClient.ModbusMirror") + "#" + spinf.DisplayName.Replace("Modbus#Connector", @PDRes.GetString("OcppClient.CONNECTOR_NAME_BASE"));
					if (spName.StartsWith("Modbus#System"))
						spinf.DisplayName = PDRes.GetString("OcppClient.ModbusMirror") + "#" + spinf.DisplayName.Replace("Modbus#System", @PDRes.GetString("OcppClient.SYSTEM_NAME_BASE"));
				}
				else
				{
					if (spName.StartsWith("Connector"))
						spinf.DisplayName = PDRes.GetString("OcppClient.ModbusAlternative") + "#" + spinf.DisplayName.Replace("Connector", @PDRes.GetString("OcppClient.CONNECTOR_NAME_BASE"));
					if (spName.StartsWith("System"))
						spinf.DisplayName = PDRes.GetString("OcppClient.ModbusAlternative") + "#" + spinf.DisplayName.Replace("System", @PDRes.GetString("OcppClient.SYSTEM_NAME_BASE"));
				}

			}
			catch (Exception)
			{
			}


			// Only a non-empty name is copied, so a failed translation leaves the property's
			// current name in place.
			if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
			{
				sp.DisplayName = spinf.DisplayName;
			}
		}

		/// <summary>
		/// Keeps the text before the last underscore, adds "#", then adds the resource text for
		/// resKeySuffix. For example, "Connector 1_Limit" with resource text "Limit" gives
		/// "Connector 1#Limit". It falls back to spName when the resource text is empty, or when
		/// there is no underscore, because Substring(0, -1) throws and is caught.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
		{
			string nameAdd;
			try
			{
				var endIndex = spName.LastIndexOf("_", StringComparison.Ordinal);
				nameAdd = spName.Substring(0, endIndex) + "#";

				var n = PDRes.GetString(resKeySuffix);

				if (!string.IsNullOrEmpty(n))
				{
					nameAdd += n;
				}
				else
				{
					nameAdd = spName;
				}
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				nameAdd = spName;
			}
			return nameAdd;
		}

		#region Sim/TurnOn/TurnOff/CleanUp/X

		/// <summary>
		/// Runs CleanUp on a background task, so the base switch-off is not held up by closing
		/// connections.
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
		/// Teardown order: the stop flag first, so running loops exit, then the timers, then OCPP,
		/// then Modbus under the lock, then false is published on all connection outputs. Each
		/// stage has its own catch, so a failure in one stage does not skip the later ones.
		/// </summary>
		private void CleanUp()
		{
			Sydefen.Definitions.SimpleTrace.Info("Component CleanUp started: " + Name);
			int ts = Environment.TickCount;

			try
			{
				StopRequested = true;

				try
				{
					// With ?. this is a no-op when FinishInit never ran and no provider exists.
					_cyclicTimerProvider?.UnregisterRegisterTimer(_clockAlignedMeasurementTimerGuid);
					_cyclicTimerProvider?.UnregisterRegisterTimer(_MeterDataTimerGuid);
					_cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
				}
				catch (Exception ex)
				{
					PrintMessageToDebugSp("Exception unregistering from cyclic timer providers: " + ex.Message, true);
				}

				try
				{
					if (_ocpp != null)
					{
						// Handlers are detached before Close, so events raised while closing no
						// longer reach this component.
						_ocpp.OnConnection -= _ocpp_OnConnection;
						_ocpp.OnDebug -= _ocpp_OnDebug;
						_ocpp.OnTransmission -= _ocpp_OnTransmission;
						_ocpp.OnMessage -= _ocpp_OnMessage;
						_ocpp.Close();
						_ocpp = null;
					}
				}
				catch (Exception ex)
				{
					PrintMessageToDebugSp("Exception closing OCPP: " + ex.Message, true);
				}

				lock (ModbusOpenCloseLock)
				{
					try
					{
						if (_modbus != null)
						{
							// Gives the wrapper up to 2000 ms to close. Any error text it returns
							// is reported only after the handlers have been detached.
							_modbus.Close(2000, out string errorMessage);
							_modbus.OnConnection -= _modbus_OnConnection;
							_modbus.OnDebug -= _modbus_OnDebug;
							_modbus.OnProcessing -= _modbus_OnProcessing;
							_modbus.OnTraffic -= _modbus_OnTraffic;
							_modbus.OnUpdateRegister -= _modbus_OnUpdateRegister;
							_modbus = null;

							if (!string.IsNullOrEmpty(errorMessage))
							{
								PrintMessageToDebugSp("Error closing Modbus - _modbus.Close() = " + errorMessage, true);
							}
						}
					}
					catch (Exception ex)
					{
						PrintMessageToDebugSp("Exception closing Modbus: " + ex.Message, true);
					}
				}

				// Outputs are forced to false without waiting for events, since the handlers are
				// already gone.
				_spOutConnectionState?.SendValue(false);
				_SPOutModbusConnected?.SendValue(false);
				_SPOutModbusDeviceState?.SendValue(false);
				_SPOutModbusDeviceStateWarning?.SendValue(false);
				_SPOutModbusPingState?.SendValue(false);

			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
			}

			Sydefen.Definitions.SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - ts));
			PrintMessageToDebugSp("Clean up done.");
		}

		/// <summary>
		/// Loads the persisted station id and boot info before CreateSps registers the channel
		/// shared properties.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			LoadConfigValues();
			FillChannelMap();
			CreateSps();
		}

		/// <summary>
		/// OCPP configuration keys reported to the backend. GenerateConfiguration rebuilds it from
		/// the current values before every GetConfiguration.
		/// </summary>
		private Dictionary<string, OcppClientComponent.ConfigData> Configuration = new Dictionary<string, OcppClientComponent.ConfigData>();

		/// <summary>
		/// Links channels to existing shared properties by name, copies DriverOnOff into
		/// DriverActivated, and restores transaction ids, so an open transaction survives a
		/// restart.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			foreach (Channel channel in _Property_Channels.Values)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
				// SPID is set only when a property with exactly the channel's name exists.
				if (sp != null) { channel.SPID = sp.SPID; }
			}

			DriverActivated = _Property_DriverOnOff;

			RuntimeValuesLoad();
		}

		/// <summary>
		/// Tears down on a background task, like TurnOff, so the base dispose does not wait for
		/// connections to close.
		/// </summary>
		public override void Dispose()
		{
			Task.Factory.StartNew(() =>
			{
				CleanUp();
			});
			base.Dispose();
		}

		#endregion

		#region OnOff

		/// <summary>
		/// Runtime driver switch. Value handlers return early while it is false, and FinishInit
		/// does not build the OCPP client.
		/// </summary>
		private bool DriverActivated = true;

		/// <summary>
		/// Only refreshes the flag here. Connections are opened later, in
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();
			DriverActivated = _Property_DriverOnOff;
		}

		public override void TurnOff()
		{
			Task.Factory.StartNew(() =>
			{
				CleanUp();
			});
			base.TurnOff();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The base class handles common properties first. Only names it rejects reach the
		/// per-property handlers below, and an unknown name returns false with errorMessage
		/// untouched.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{

			bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (!ret)
			{
				if (sInternalPropertyName == @"Channels")
				{
					ret = TriggerChannelsChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"DeviceIdDependendStartDelay")
				{
					ret = TriggerDeviceIdDependendStartDelay(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ModbusConnection")
				{
					ret = TriggerModbusConnection(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ModbusOptions")
				{
					ret = TriggerModbusOptions(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ModbusDeviceId")
				{
					ret = TriggerModbusDeviceId(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"StateValues")
				{
					ret = TriggerStateValues(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ErrorValues")
				{
					ret = TriggerErrorValues(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"StopTransactionConfiguration")
				{
					ret = TriggerStopTransactionConfiguration(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"StartTxIgnoreDelay")
				{
					ret = TriggerStartTxIgnoreDelay(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"RemoteIdValidTime")
				{
					ret = TriggerRemoteIdValidTime(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"OcppConnection")
				{
					ret = TriggerOcppConnection(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"DriverOnOff")
				{
					ret = TriggerDriverOnOff(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"UseModbus")
				{
					ret = TriggerUseModbus(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"StationId")
				{
					ret = TriggerStationId(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"IdTag")
				{
					ret = TriggerIdTag(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"DirectSendStartTxAfterRemoteRequest")
				{
					ret = TriggerDirectSetChargingAfterRemoteRequest(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"LimitDelay")
				{
					ret = TriggerLimitDelay(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"BootInfo")
				{
					ret = TriggerBootInfo(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"MaxCurrent")
				{
					ret = TriggerMaxCurrent(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"MinCurrent")
				{
					ret = TriggerMinCurrent(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"SetPower")
				{
					ret = TriggerSetPower(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"MinPower")
				{
					ret = TriggerMinPower(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"MaxPower")
				{
					ret = TriggerMaxPower(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ConnectionCheckInterval")
				{
					ret = TriggerConnectionCheckInterval(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"PingInterval")
				{
					ret = TriggerPingInterval(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"HeartbeatInterval")
				{
					ret = TriggerHeartbeatInterval(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"MeterDataInterval")
				{
					ret = TriggerMeterDataInterval(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"ClockAlignedMeterDataInterval")
				{
					ret = TriggerClockAlignedMeterDataInterval(value, ref errorMessage);
				}
				else if (sInternalPropertyName == @"TotalMeterAvailable")
				{
					ret = TriggerTotalMeterAvailable(value, ref errorMessage);
				}
			}

			return ret;
		}

		/// <summary>
		/// Convert.ToBoolean accepts bool, numbers (non-zero gives true) and the strings "True" or
		/// "False". Anything else throws and is reported through ErrorMessage.
		/// </summary>
		private bool TriggerDirectSetChargingAfterRemoteRequest(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_DirectSetChargingAfterRemoteRequest = Convert.ToBoolean(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Convert.ToInt16 limits the delay to -32768..32767. For example, 40000 throws
		/// OverflowException and the property keeps its old value.
		/// </summary>
		private bool TriggerLimitDelay(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_LimitDelay = Convert.ToInt16(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// A direct cast, so only a boxed bool is accepted. A string "true" throws
		/// InvalidCastException.
		/// </summary>
		private bool TriggerTotalMeterAvailable(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_TotalMeterAvailable = (bool)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Direct cast; a value of another type fails and leaves the list unchanged.
		/// </summary>
		private bool TriggerErrorValues(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ErrorValues = (ErrorValueList)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// (int) unboxes only a boxed int. A long or short value fails even when its number fits.
		/// </summary>
		private bool TriggerModbusDeviceId(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ModbusDeviceId = (int)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Direct cast; the new table is used by ConvertState on the next state value.
		/// </summary>
		private bool TriggerStateValues(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_StateValues = (StateValueList)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Convert.ToInt32 rounds half to even, so 16.5 becomes 16 and 17.5 becomes 18.
		/// </summary>
		private bool TriggerMaxCurrent(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_MaxCurrent = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerMinCurrent(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_MinCurrent = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Takes effect at the next limit write, since callers read the property directly.
		/// </summary>
		private bool TriggerSetPower(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_SetPower = Convert.ToBoolean(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stored in kW. MaxPower in watts changes only at the next InitOcppClient.
		/// </summary>
		private bool TriggerMaxPower(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_MaxPower = Convert.ToDouble(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stored in kW. MinPower in watts changes only at the next InitOcppClient.
		/// </summary>
		private bool TriggerMinPower(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_MinPower = Convert.ToDouble(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stored only. The running timer keeps Current_ClockAlignedMeterDataInterval until the
		/// next init or a backend change.
		/// </summary>
		private bool TriggerClockAlignedMeterDataInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ClockAlignedMeterDataInterval = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stored only. The running meter timer keeps Current_MeterDataInterval until the next init
		/// or a backend change.
		/// </summary>
		private bool TriggerMeterDataInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_MeterDataInterval = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stored only. The open connection keeps Current_HeartbeatInterval until the next init or
		/// a ChangeConfiguration from the backend.
		/// </summary>
		private bool TriggerHeartbeatInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_HeartbeatInterval = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerPingInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_PingInterval = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerConnectionCheckInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ConnectionCheckInterval = Convert.ToInt32(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// A (string) cast, so null is accepted and stored.
		/// </summary>
		private bool TriggerIdTag(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_IdTag = (string)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// The new id is used for the next Connect and is not persisted here. Only a device serial
		/// number goes to the runtime store.
		/// </summary>
		private bool TriggerStationId(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_StationId = (string)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerBootInfo(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_BootInfo = (BootInfo)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Convert.ToInt16 limits the value to 32767 seconds.
		/// </summary>
		private bool TriggerStartTxIgnoreDelay(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_StartTxIgnoreDelay = Convert.ToInt16(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Convert.ToInt16 limits the value to 32767 seconds.
		/// </summary>
		private bool TriggerRemoteIdValidTime(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_RemoteIdValidTime = Convert.ToInt16(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerStopTransactionConfiguration(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_StopTransactionConfiguration = (StopTransactionConfiguration)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerDeviceIdDependendStartDelay(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_DeviceIdDependendStartDelay = Convert.ToBoolean(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Direct cast. The new settings apply only when InitOcppClient builds the next wrapper.
		/// </summary>
		private bool TriggerModbusConnection(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ModbusConnection = (Connection)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerModbusOptions(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_ModbusOptions = (Options)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerOcppConnection(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_OcppConnection = (OcppConnectionConfig)Value;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		private bool TriggerUseModbus(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_UseModbus = Convert.ToBoolean(Value);
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Updates the flag only. Unlike SPHandler_DriverOnOff, it neither starts InitOcppClient
		/// nor runs CleanUp.
		/// </summary>
		private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_DriverOnOff = Convert.ToBoolean(Value);
				DriverActivated = _Property_DriverOnOff;
				ret = true;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return ret;
		}

		/// <summary>
		/// Passes the new and current channel lists to the trimmer, which removes and re-adds
		/// shared properties so the data-point list refreshes. Errors are reported through
		/// ErrorMessage.
		/// </summary>
		private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				ChannelList newList = (ChannelList)Value;

				ret = SetDynamicSharedProperties(newList); // Important! - Removes existing SPs to trigger DataPoint list

				FillChannelMap();
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return ret;
		}

		/// <summary>
		/// The trimmer gets both value handlers, so re-created properties route to the same methods
		/// as those from CreateSps. Returns false if it throws.
		/// </summary>
		private bool SetDynamicSharedProperties(ChannelList newList)
		{
			bool ret = true;

			try
			{
				ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, SpHandler_ModbusValueReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Handles writes to "Modbus#Root#Child" mirrors by sending a raw register value.
		/// Engineering values are converted back with (value - Offset) / Factor; for example,
		/// offset 0 and factor 0.1 turn 23.0 into 230. Values that fail to convert are passed
		/// unchanged, and names not in ModbusChannelsBySpName are ignored.
		/// </summary>
		private void SpHandler_ModbusValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!DriverActivated) { return; } // driver switched off

			if (ModbusChannelsBySpName.ContainsKey(sharedProperty.Name))
			{

				var channel = ModbusChannelsBySpName[sharedProperty.Name];

				if (Sydefen.Definitions.Modbus.HelperFunctions.ChannelSupportsFactor(channel.ValueType))
				{
					//apply 
					try
					{
						value = (System.Convert.ToDouble(value) - channel.Offset) / channel.Factor;
					}
					catch
					{ }
				}

				_modbus?.HandleWriteRequest(channel, value, sharedProperty.Name);

			}
		}
		/// <summary>
		/// Resolves the connector from the root part of "Root#Child". "System#..." gives 0 and
		/// "Connector 2#..." gives 2. A non-numeric suffix also gives 0, because int.TryParse
		/// writes 0 on failure. Any other root stays -1, which HandleValue drops.
		/// </summary>
		private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!DriverActivated)
			{
				PrintMessageToDebugSp(string.Format("SpHandler_ValueReceived({0}<-{1}) - ignored as driver is not activated.", sharedProperty, value));
				return;
			} // driver switched off

			if (sharedProperty.Name.Contains("#"))
			{
				var parts = sharedProperty.Name.Split(new char[] { '#' });
				int connector = -1;
				if (parts[0].StartsWith("System"))
				{
					connector = 0;
				}
				else if (parts[0].StartsWith("Connector") && parts[0].Contains(" "))
				{
					var index = parts[0].LastIndexOf(" ");
					index++;
					var c = parts[0].Substring(index, parts[0].Length - index);
					int.TryParse(c, out connector);
				}

				HandleValue(connector, parts[1], value);
			}
		}

		/// <summary>
		/// Central value dispatch for connector 0..ConnectorCount. Numeric values update state,
		/// error, outputs, measurements or meters. String values update boot info or the RFID tag.
		/// A name such as "Connector 1#ChargeState" from a Modbus update is reduced to the part
		/// after the first '#'.
		/// </summary>
		private void HandleValue(int connector, string channelName, object value)
		{
			if (connector >= 0 && connector <= ConnectorCount)
			{
				string channelName_ = channelName;
				if (channelName.Contains("#"))
				{
					try
					{
						int index = channelName.IndexOf("#");
						index++;
						channelName_ = channelName.Substring(index, channelName.Length - index);

					}
					catch (Exception ex)
					{
					}
				}

				if (SydefenValueChecker.IsNumeric(value))
				{
					if (channelName_.Equals("ChargeState"))
					{
						SetState(connector, ConvertState(SydefenValueConverter.ConvertToInt32(value).Value));
					}
					else if (channelName_.Equals("ErrorState"))
					{
						SetError(connector, ConvertError(SydefenValueConverter.ConvertToInt32(value).Value));
					}
					else if (channelName_.Equals("StartTransaction"))
					{
						// The written number only selects the action. The configured register
						// value is what goes to the device.
						SetOutput(Outputs.StartTransaction, connector, _Property_StopTransactionConfiguration.SetStartTransactionRegisterValue);
					}
					else if (channelName_.Equals("StopTransaction"))
					{
						SetOutput(Outputs.StopTransaction, connector, _Property_StopTransactionConfiguration.SetStopTransactionRegister);
					}
					else if (channelName_.Equals("MeassurementCurrentL1"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].CurrentL1 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementCurrentL2"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].CurrentL2 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementCurrentL3"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].CurrentL3 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementVoltageL1"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].VoltageL1 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementVoltageL2"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].VoltageL2 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementVoltageL3"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].VoltageL3 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementPowerL1"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].PowerL1 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementPowerL2"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].PowerL2 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementPowerL3"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].PowerL3 = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementPowerTotal"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].PowerTotal = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("ChargePowerDC"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].PowerDC = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("ChargeVoltageDC"))
					{
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].VoltageDC = System.Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						}
					}
					else if (channelName_.Equals("MeassurementEnergyInSession"))
					{
						// Session energy also feeds the meter when no total meter exists, but only
						// upward. For example, a meter at 1200 and a session value of 1500 gives
						// 1500, while a later 900 is ignored until the meter is reset at the next
						// start or stop.
						var energy = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
						if (Measurements.ContainsKey(connector))
						{
							Measurements[connector].EnergyInSession = energy;
						}
						if (!_Property_TotalMeterAvailable && MeterValues.ContainsKey(connector) && MeterValues[connector] < energy)
						{
							MeterValues[connector] = energy;
						}
					}
					else if (channelName_.Equals("MeassurementEnergy"))
					{
						// Indexer assignment, so a connector key missing from MeterValues is added
						// rather than rejected.
						MeterValues[connector] = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
					}
					else
					{
						PrintMessageToDebugSp(string.Format("HandleValue() unhandled: {0} <= {1}", channelName, value), false, true);
					}
				}
				else if (SydefenValueChecker.IsString(value))
				{
					// Set by the three boot-info fields, so one BootNotification is sent after the
					// update.
					bool bootInfoUpdate = false;
					if (channelName_.Equals("SerialNumber"))
					{
						bootInfoUpdate = true;
						var sn = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
						_Property_BootInfo.ChargeBoxSerialNumber = sn;
						_Property_BootInfo.ChargePointSerialNumber = sn;
						// The serial number also becomes the station id. Both are persisted and
						// pushed to the open client.
						_Property_StationId = sn;
						ConfigValuesStore("BootInfo", _Property_BootInfo);
						ConfigValuesStore("StationId", _Property_StationId);
						PrintMessageToDebugSp("Serial number received -> overwrite defined serial with " + _Property_BootInfo.ChargeBoxSerialNumber);
						_ocpp?.UpdateBootInfo(_Property_BootInfo);
						_ocpp?.UpdateStationId(_Property_StationId);

					}
					else if (channelName_.Equals("FirmwareVersion"))
					{
						bootInfoUpdate = true;
						_Property_BootInfo.FirmwareVersion = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
						ConfigValuesStore("BootInfo", _Property_BootInfo);
						_ocpp?.UpdateBootInfo(_Property_BootInfo);
					}
					else if (channelName_.Equals("ModelNumber"))
					{
						bootInfoUpdate = true;
						_Property_BootInfo.ChargePointModel = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
						ConfigValuesStore("BootInfo", _Property_BootInfo);
						_ocpp?.UpdateBootInfo(_Property_BootInfo);
					}
					else if (channelName_.Equals("RFID"))
					{
						// An RFID read replaces IdTag for RemoteIdValidTime seconds, the same way
						// a remote start does.
						RemoteStartTransactionIdTag[connector] = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
						RemoteStartTransactionIdTagExpiration[connector] = DateTime.Now.AddSeconds(_Property_RemoteIdValidTime);

						if (ConnectorStates.ContainsKey(connector))
						{
							if (ConnectorStates[connector].Status == StatusNotificationRequestStatus.Preparing)
							{
								// Moving from Preparing to Charging through SetState lets the
								// normal start path decide whether to send StartTransaction.
								SetState(connector, StatusNotificationRequestStatus.Charging); // initiate START
							}
							else
							{
								PrintMessageToDebugSp("HandleValue(RFID) - connector not in preparing state - do not initiate Start", false, true);
							}
						}
					}
					else
					{
						PrintMessageToDebugSp(string.Format("HandleValue() unhandled: {0} <= {1}", channelName, value), false, true);
					}

					if (bootInfoUpdate)
					{
						// for simplicity send an onboard request instead of array of change configuration requests
						_ocpp?.SendRequest_BootNotification_Dummy(_Property_BootInfo, false, out BootNotificationResponse bootNotificationResponse, out string errorMessage);
					}
				}
			}
		}

		/// <summary>
		/// Records the raw device state in StatusPure. Status is changed only while no error is
		/// set, because SetError overrides it with Faulted. A StatusNotification is sent when
		/// Status changes. For connectors above 0, state edges against the configured start and
		/// stop lists send StartTransaction or StopTransaction. Exceptions are swallowed, so a
		/// failure leaves the tables as they were at that point.
		/// </summary>
		private void SetState(int connector, StatusNotificationRequestStatus state)
		{
			try
			{
				if (ConnectorStates.ContainsKey(connector))
				{
					var oldState = ConnectorStates[connector].Status;
					var oldStatePure = ConnectorStates[connector].StatusPure;
					PrintMessageToDebugSp(string.Format("Connector {0}: SetState({1}->{2})", connector, oldStatePure, state), false, false);

					ConnectorStates[connector].StatusPure = state;
					if (ConnectorStates[connector].ErrorCode != StatusNotificationRequestErrorCode.NoError)
					{
						PrintMessageToDebugSp(string.Format("Connector {0}: Error set ({1}) -> do not use state as new state", connector, ConnectorStates[connector].ErrorCode), false, false);
					}
					else
					{
						ConnectorStates[connector].Status = state;
					}

					// Compares the reported Status, not StatusPure, so a state change hidden
					// behind an error sends no notification.
					if (ConnectorStates[connector].Status != oldState)
					{
						//value was changed -> write event to protocol
						PrintMessageToDebugSp(string.Format("Connector {0}: State changed -> Send StatusNotification.", connector), false, true);
						_ocpp?.SendRequest_StatusNotification(connector, ConnectorStates[connector], false, out string errorMessage);
					}

					if (connector > 0)
					{
						// update state sharedproperty
						var sp = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0} {1}#{2}", "Connector", connector, "SpNameSuffixCurrentState"));
						sp?.SendValue(state.ToString());

						// Start and stop decisions run only when the connector's FirstState flag
						// was already false before this call. The flag is cleared every time, so a
						// connector whose flag starts out set skips the decision on its first
						// report.
						var firstState = !ConnectorStates[connector].FirstState;
						ConnectorStates[connector].FirstState = false;
						// Computed once, before any stop below, and reused for the Available reset
						// at the end of this method.
						var isActiveTransaction = !(GetTransactionId(connector) == -1);
						if (oldStatePure != state && firstState)
						{
							var onList = new List<StatusNotificationRequestStatus>();
							if (_Property_StopTransactionConfiguration.StartTxOnState_Prepare)
							{
								onList.Add(StatusNotificationRequestStatus.Preparing);
							}
							if (_Property_StopTransactionConfiguration.StartTxOnState_Charging)
							{
								onList.Add(StatusNotificationRequestStatus.Charging);
							}

							var offList = new List<StatusNotificationRequestStatus>();
							if (_Property_StopTransactionConfiguration.StopTxOnState_Available)
							{
								offList.Add(StatusNotificationRequestStatus.Available);
							}
							if (_Property_StopTransactionConfiguration.StopTxOnState_Faulted)
							{
								offList.Add(StatusNotificationRequestStatus.Faulted);
							}
							if (_Property_StopTransactionConfiguration.StopTxOnState_NotAvailable)
							{
								offList.Add(StatusNotificationRequestStatus.Unavailable);
							}
							if (_Property_StopTransactionConfiguration.StopTxOnState_Reserved)
							{
								offList.Add(StatusNotificationRequestStatus.Reserved);
							}

							// Start fires only on entering the start set from outside it. For
							// example, with StartTxOnState_Prepare set, Available to Preparing
							// starts, while Preparing to Charging with both flags set does not.
							if (!onList.Contains(oldStatePure) && onList.Contains(state))
							{
								// Start
								if (!isActiveTransaction)
								{
									PrintMessageToDebugSp(string.Format("Connector {0}: Sending StartTransaction().", connector), false, false);

									// Blocks the calling thread for one second, polling every 100
									// ms, before the start request goes out.
									var time = Environment.TickCount;
									while (!TimeFunctions.IsTimeoutEllapsed(time, 1000))
									{
										Thread.Sleep(100);
									}
									if (_ocpp != null)
									{
										StartTransaction(connector);
									}
									else
									{
										PrintMessageToDebugSp(string.Format("Connector {0}: OCPP not available", connector), false, false);
									}
								}
								else
								{
									PrintMessageToDebugSp(string.Format("Connector {0}: Not sending StartTransaction() as there is already an active transaction ({1}).", connector, GetTransactionId(connector)), false, false);
								}
							}
							else if (!offList.Contains(oldStatePure) && offList.Contains(state))
							{
								// Stop
								if (isActiveTransaction)
								{
									PrintMessageToDebugSp(string.Format("Connector {0}: Sending StopTransaction({1}).", connector, GetTransactionId(connector)), false, false);

									// Read before the meter is reset to 0 further down, so the
									// stop request carries the session's final value.
									var meterValue = MeterValues[connector];

									StopTransaction(connector);

									if (_ocpp != null)
									{
										StopTransactionResponse response;
										// The meter is truncated to an int, so 1234.9 Wh is sent
										// as 1234. On success the id is cleared, and on failure it
										// stays recorded.
										if (_ocpp.SendRequest_StopTransaction(
											GetTransactionId(connector, true),
											(int)meterValue,
											StopTransactionRequestReason.Local,
											false,
											out response,
											out string errorMessage))
										{
											PrintMessageToDebugSp(string.Format("Connector {0}: StopTransaction request succeeded.", connector), false, false);

											SetTransactionId(connector, -1);
										}
										else
										{
											PrintMessageToDebugSp(string.Format("Connector {0}: StopTransaction request failed. Could not send message: {1}", connector, errorMessage), true, false);
										}

										if (!_Property_TotalMeterAvailable)
										{
											MeterValues[connector] = 0;
										}
									}
									else
									{
										PrintMessageToDebugSp(string.Format("Connector {0}: OCPP not available", connector), false, false);
									}
								}
								else
								{
									PrintMessageToDebugSp(string.Format("Connector {0}: not sending StopTransaction() as there is not active transaction", connector), false, false);
								}
							}
							else
							{
								PrintMessageToDebugSp(string.Format("Connector {0}: ignored as state change was not handled.", connector), false, true);
							}
						}
						else
						{
							PrintMessageToDebugSp(string.Format("Connector {0}: Ignored as state not changed.", connector), false, true);
						}

						// Any transaction still recorded is dropped once the connector reports
						// Available, even when the stop lists did not fire.
						if (isActiveTransaction)
						{
							if (state == StatusNotificationRequestStatus.Available)
							{
								PrintMessageToDebugSp(string.Format("Connector {0}: tx active -> reset current TX id", connector), false, false);

								SetTransactionId(connector, -1);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sends StartTransaction with the effective id tag and meter value, and stores the
		/// returned transaction id. It returns true without sending while the connector's lock has
		/// not expired. A temporary lock sets that expiry to now plus StartTxIgnoreDelay, which is
		/// how RemoteStartTransaction followed by StartTransaction sends only one request.
		/// </summary>
		private bool SendStartTransactionRequest(int connector, bool temporaryLock = false)
		{
			bool ret = false;
			string idTag = _Property_IdTag;
			double meterValue = 0d;



			if (StartTransactionTriggeredByRemoteRequestExpiration[connector] > DateTime.Now)
			{
				PrintMessageToDebugSp(string.Format("Connector {0}: SendStartTransactionRequest skipped as the expiration time is not ellapsed (was already directly called startet by the RemoteStartTx Handler).", connector), false, false);
				return true;
			}

			if (temporaryLock)
			{
				StartTransactionTriggeredByRemoteRequestExpiration[connector] = DateTime.Now.AddSeconds(_Property_StartTxIgnoreDelay);
			}


			// A remote or RFID tag wins only while unexpired. Otherwise the configured IdTag is
			// used.
			if ((!string.IsNullOrEmpty(RemoteStartTransactionIdTag[connector])) && DateTime.Now < RemoteStartTransactionIdTagExpiration[connector])
			{
				idTag = RemoteStartTransactionIdTag[connector];
			}

			// Without a total meter, each transaction starts its meter at 0.
			if (!_Property_TotalMeterAvailable)
			{
				MeterValues[connector] = 0d;
			}
			meterValue = MeterValues[connector];

			StartTransactionResponse response;
			if (_ocpp.SendRequest_StartTransaction(connector, idTag, (int)meterValue, true, out response, out string errorMessage))
			{
				SetTransactionId(connector, response.TransactionId);

				PrintMessageToDebugSp(string.Format("Connector {0}: StartTransaction request succeeded. Used id tag <{1}> was accepted with transaction id <{2}>.", connector, idTag, response.TransactionId), false, false);
				ret = true;
			}
			else
			{
				// A response with no success means the tag was rejected, while a null response
				// means the request was not delivered.
				if (response != null)
				{
					string status = (response.IdTagInfo != null) ? response.IdTagInfo.Status.ToString() : "no status received";
					PrintMessageToDebugSp(string.Format("Connector {0}: StartTransaction request failed. Used id tag <{1}> was rejected with status <{2}>", connector, idTag, status), true, false);
				}
				else
				{
					PrintMessageToDebugSp(string.Format("Connector {0}: StartTransaction request failed. Could not send message: {1}", connector, errorMessage), true, false);
				}
			}

			return ret;
		}

		/// <summary>
		/// A non-NoError code forces Status to Faulted. NoError restores StatusPure, the last raw
		/// state. A StatusNotification is sent only when the code actually changes.
		/// </summary>
		private void SetError(int connector, StatusNotificationRequestErrorCode error)
		{
			if (ConnectorStates.ContainsKey(connector))
			{
				var oldError = ConnectorStates[connector].ErrorCode;
				PrintMessageToDebugSp(string.Format("Connector {0}: SetError({1}->{2})", connector, oldError, error), false, false);
				ConnectorStates[connector].ErrorCode = error;
				if (error != StatusNotificationRequestErrorCode.NoError)
				{
					ConnectorStates[connector].Status = StatusNotificationRequestStatus.Faulted;
					PrintMessageToDebugSp(string.Format("Connector {0}: SetError({1}) -> overwrite status to Faulted", connector, error), false, false);
				}
				else
				{
					//use non error state
					ConnectorStates[connector].Status = ConnectorStates[connector].StatusPure;
				}

				if (error != oldError)
				{
					//value was changed -> write event to protocol
					_ocpp?.SendRequest_StatusNotification(connector, ConnectorStates[connector], false, out string errorMessage);
				}
			}
		}

		/// <summary>
		/// The first state entry whose Value matches decides. A matching entry with an unrecognised
		/// name, or no match at all, returns Reserved.
		/// </summary>
		private StatusNotificationRequestStatus ConvertState(int value)
		{
			var ret = StatusNotificationRequestStatus.Reserved;
			foreach (var val in _Property_StateValues.Values)
			{
				if (val.Value == value)
				{
					if (val.Name == "State_Available")
					{
						ret = StatusNotificationRequestStatus.Available;
						break;
					}
					else if (val.Name == "State_Charging")
					{
						ret = StatusNotificationRequestStatus.Charging;
						break;
					}
					else if (val.Name == "State_Faulted")
					{
						ret = StatusNotificationRequestStatus.Faulted;
						break;
					}
					else if (val.Name == "State_Finishing")
					{
						ret = StatusNotificationRequestStatus.Finishing;
						break;
					}
					else if (val.Name == "State_Preparing")
					{
						ret = StatusNotificationRequestStatus.Preparing;
						break;
					}
					else if (val.Name == "State_Reserved")
					{
						ret = StatusNotificationRequestStatus.Reserved;
						break;
					}
					else if (val.Name == "State_SuspendedEV")
					{
						ret = StatusNotificationRequestStatus.SuspendedEV;
						break;
					}
					else if (val.Name == "State_SuspendedEVSE")
					{
						ret = StatusNotificationRequestStatus.SuspendedEVSE;
						break;
					}
					else if (val.Name == "State_Unavailable")
					{
						ret = StatusNotificationRequestStatus.Unavailable;
						break;
					}
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// The first error entry whose Value matches decides. Unknown names and unmatched numbers
		/// return OtherError.
		/// </summary>
		private StatusNotificationRequestErrorCode ConvertError(int value)
		{
			var ret = StatusNotificationRequestErrorCode.OtherError;
			foreach (var val in _Property_ErrorValues.Values)
			{
				if (val.Value == value)
				{
					if (val.Name == "Error_ConnectorLockFailure")
					{
						ret = StatusNotificationRequestErrorCode.ConnectorLockFailure;
						break;
					}
					else if (val.Name == "Error_EVCommunicationError")
					{
						ret = StatusNotificationRequestErrorCode.EVCommunicationError;
						break;
					}
					else if (val.Name == "Error_GroundFailure")
					{
						ret = StatusNotificationRequestErrorCode.GroundFailure;
						break;
					}
					else if (val.Name == "Error_HighTemperature")
					{
						ret = StatusNotificationRequestErrorCode.HighTemperature;
						break;
					}
					else if (val.Name == "Error_InternalError")
					{
						ret = StatusNotificationRequestErrorCode.InternalError;
						break;
					}
					else if (val.Name == "Error_LocalListConflict")
					{
						ret = StatusNotificationRequestErrorCode.LocalListConflict;
						break;
					}
					else if (val.Name == "Error_NoError")
					{
						ret = StatusNotificationRequestErrorCode.NoError;
						break;
					}
					else if (val.Name == "Error_OtherError")
					{
						ret = StatusNotificationRequestErrorCode.OtherError;
						break;
					}
					else if (val.Name == "Error_OverCurrentFailure")
					{
						ret = StatusNotificationRequestErrorCode.OverCurrentFailure;
						break;
					}
					else if (val.Name == "Error_OverVoltage")
					{
						ret = StatusNotificationRequestErrorCode.OverVoltage;
						break;
					}
					else if (val.Name == "Error_PowerMeterFailure")
					{
						ret = StatusNotificationRequestErrorCode.PowerMeterFailure;
						break;
					}
					else if (val.Name == "Error_PowerSwitchFailure")
					{
						ret = StatusNotificationRequestErrorCode.PowerSwitchFailure;
						break;
					}
					else if (val.Name == "Error_ReaderFailure")
					{
						ret = StatusNotificationRequestErrorCode.ReaderFailure;
						break;
					}
					else if (val.Name == "Error_ResetFailure")
					{
						ret = StatusNotificationRequestErrorCode.ResetFailure;
						break;
					}
					else if (val.Name == "Error_UnderVoltage")
					{
						ret = StatusNotificationRequestErrorCode.UnderVoltage;
						break;
					}
					else if (val.Name == "Error_WeakSignal")
					{
						ret = StatusNotificationRequestErrorCode.WeakSignal;
						break;
					}
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// A boolean sets Verbose and turns messages back on. A number switches messages off when
		/// it is -1 and on for any other number, leaving Verbose unchanged.
		/// </summary>
		private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				_DisableMessages = false;
				Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
			}
			else if (SydefenValueChecker.IsNumeric(value))
			{
				int tmp = (int)SydefenValueConverter.ConvertToInt32(value);
				_DisableMessages = (tmp == -1);
			}
		}

		/// <summary>
		/// Only sets a flag on the wrapper, which performs the read. It has no effect while Modbus
		/// is not running.
		/// </summary>
		private void SPHandler_UpdateTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!DriverActivated) { return; } // driver switched off

			try
			{
				if (_modbus != null)
				{
					_modbus.ManualChannelReadRequested = true;
				}
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}
		/// <summary>
		/// Acts only on transitions. Off to on starts InitOcppClient and on to off runs CleanUp,
		/// both on background tasks, so writing true while active does nothing.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				var b = SydefenValueConverter.ConvertToBooleanDotNetType(value);

				if (b && !DriverActivated)
				{
					Task.Factory.StartNew(() =>
					{
						InitOcppClient();
					});
				}
				else if (!b && DriverActivated)
				{
					Task.Factory.StartNew(() =>
					{
						CleanUp();
					});
				}
				DriverActivated = b;
			}
		}

		/// <summary>
		/// Latest measurements per connector (0 = System). HandleValue fills them and
		/// GetMeterValues reads them.
		/// </summary>
		private Dictionary<int, Measurements> Measurements = new Dictionary<int, Sydefen.ComponentProvider.Components.OcppClient.Measurements>();

		/// <summary>
		/// Status, raw status, error code and first-state flag per connector. Rebuilt at each init.
		/// </summary>
		private Dictionary<int, StatusInfo> ConnectorStates = new Dictionary<int, StatusInfo>();

		/// <summary>
		/// Transaction id per connector, where -1 means none. Every change is persisted, and
		/// InitOcppClient keeps existing entries, so restored ids survive.
		/// </summary>
		private Dictionary<int, long> TransactionIds = new Dictionary<int, long>();

		/// <summary>
		/// Meter register per connector in Wh, as sent in StartTransaction and StopTransaction.
		/// </summary>
		private Dictionary<int, double> MeterValues = new Dictionary<int, double>();

		/// <summary>
		/// Last current limit written per connector, reapplied when a start follows a stop that
		/// zeroed the output.
		/// </summary>
		private Dictionary<int, double> CurrentSet = new Dictionary<int, double>();
		/// <summary>
		/// Last power limit written per connector in watts, reapplied like CurrentSet.
		/// </summary>
		private Dictionary<int, double> PowerSet = new Dictionary<int, double>();

		/// <summary>
		/// True while a stop has zeroed the limit output. Any MaxCurrent or MaxPower SetOutput
		/// clears it, and StartTransaction restores the limit only while it is set.
		/// </summary>
		private Dictionary<int, bool> SetZeroByStopTx = new Dictionary<int, bool>();

		/// <summary>
		/// Resets runtime flags and copies configured intervals, builds connector id lookups and
		/// Modbus channel maps from the channel tree, waits for the optional start delay, then
		/// recreates every per-connector table. With Modbus it builds the wrapper and leaves
		/// FinishInit to the first connection event; without Modbus it calls FinishInit directly.
		/// </summary>
		private void InitOcppClient()
		{
			Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + Name);
			int ts = Environment.TickCount;

			Current_HeartbeatInterval = _Property_HeartbeatInterval;
			Current_ClockAlignedMeterDataInterval = _Property_ClockAlignedMeterDataInterval;
			Current_MeterDataInterval = _Property_MeterDataInterval;

			StopRequested = false;

			ModbusConnected = false;
			InitDone = false;
			updateCnt = 0;
			_SPOutModbusUpdateCounter?.SendValue(updateCnt);

			MinPower = _Property_MinPower * 1000d;
			MaxPower = _Property_MaxPower * 1000d;

			try
			{
				_ChannelToConnectorMap.Clear();
				RootIdsToConnectorIds.Clear();
				ConnectorIdsToRootIds.Clear();

				foreach (Channel channel in _Property_Channels.Values)
				{
					// Generate id lookup
					if (channel.ParentId == -1)
					{
						int connectorId = 0;

						if (channel.Name.StartsWith("Connector"))
						{
							if (channel.Name.Contains(" "))
							{
								var index = channel.Name.LastIndexOf(" ");
								index++;
								var c = channel.Name.Substring(index, channel.Name.Length - index);
								// Connector roots are accepted only up to the number of connector
								// roots configured. The first root with a given number wins the
								// reverse lookup.
								if (int.TryParse(c, out connectorId) && connectorId <= _Property_Channels.Values.Count(ch => ch.ParentId == -1 && ch.Name.StartsWith("Connector")))
								{
									// Example: roots "Connector 1" and "Connector 3" give a count
									// of 2, so "Connector 3" gets no mapping and its channels
									// never reach HandleValue.
									RootIdsToConnectorIds.Add(channel.ID, connectorId);
									if (!ConnectorIdsToRootIds.ContainsKey(connectorId))
									{
										ConnectorIdsToRootIds.Add(connectorId, channel.ID);
									}
								}
							}
						}
						else if (channel.Name.StartsWith("System"))
						{
							// The System root maps to connector 0, the slot used for
							// charge-point-wide state and limits.
							RootIdsToConnectorIds.Add(channel.ID, connectorId);
							if (!ConnectorIdsToRootIds.ContainsKey(connectorId))
							{
								ConnectorIdsToRootIds.Add(connectorId, channel.ID);
							}
						}
					}
				}

				// Local table used only to build "Root#Child" Modbus names. The field of the same
				// name is filled by CreateSps.
				Dictionary<int, Channel> Rootchannels = new Dictionary<int, Channel>();

				foreach (Channel channel in _Property_Channels.Values)
				{
					// Register all root channels
					if (channel.ParentId == -1)
					{
						Rootchannels.Add(channel.ID, channel);
					}
				}

				ModbusChannels.Clear();
				ModbusChannelsByName.Clear();
				ChannelIdToModbusChannelMap.Clear();
				ChannelIdToChannelMap.Clear();
				ModbusChannelsBySpName.Clear();
				DefaultChannels = new Dictionary<ModbusChannel, object>();

				foreach (Channel channel in _Property_Channels.Values)
				{
					if (!ChannelIdToChannelMap.ContainsKey(channel.ID))
					{
						ChannelIdToChannelMap.Add(channel.ID, channel);
					}

					// Channels with address 65535 get no Modbus channel, so they are never polled
					// or written.
					if (channel.Address != 65535)
					{
						string name = channel.Name;
						if (Rootchannels.ContainsKey(channel.ParentId))
						{
							name = Rootchannels[channel.ParentId].Name + "#" + channel.Name;
						}

						ModbusChannel mc = new ModbusChannel()
						{
							ID = channel.ID,
							Name = name,
							Address = channel.Address,
							Count = (ushort)channel.Count,
							DeviceID = (byte)_Property_ModbusDeviceId,
							Factor = channel.Factor,
							Function = channel.Function,
							ValueType = channel.ValueType,
							StaticRegister = channel.StaticRegister
						};
						// Every register of the channel's block is marked as used.
						mc.RegisterUsedFlags = new bool[mc.Count];
						for (int count = 0; count < mc.Count; count++)
						{
							mc.RegisterUsedFlags[count] = true;
						}

						if (channel.DefaultValue != null)
						{
							DefaultChannels.Add(mc, channel.DefaultValue);
						}

						ModbusChannels.Add(mc);
						// The first channel with a given name wins the name lookups.
						// ChannelIdToModbusChannelMap needs unique ids.
						if (!ModbusChannelsBySpName.ContainsKey("Modbus#" + name))
						{
							ModbusChannelsBySpName.Add("Modbus#" + name, mc);
						}
						if (!ModbusChannelsByName.ContainsKey(name))
						{
							ModbusChannelsByName.Add(name, mc);
						}
						ChannelIdToModbusChannelMap.Add(channel.ID, mc);

						if (RootIdsToConnectorIds.ContainsKey(channel.ParentId))
						{
							// Only channels under a mapped root get a connector, and register
							// updates from other channels are ignored by _modbus_OnUpdateRegister.
							_ChannelToConnectorMap.Add(mc.ID, RootIdsToConnectorIds[channel.ParentId]);
						}
					}
				}

				_Property_ModbusOptions.OnlyConnected = false;

				ActiveModbusDevices.Clear();
				ActiveModbusDevices.Add(_Property_ModbusDeviceId);

				if (_Property_DeviceIdDependendStartDelay)
				{
					var t = Environment.TickCount;
					// Example: device id 3 waits 450 ms in 20 ms steps. A CleanUp during the wait
					// aborts init before any connection is opened.
					var d = START_DELAY_BASE * _Property_ModbusDeviceId;
					while (!TimeFunctions.IsTimeoutEllapsed(t, d))
					{
						Thread.Sleep(20);
						if (StopRequested)
						{
							return;
						}
					}
				}

				// ConnectorCount bounds every per-connector loop and the valid range in
				// HandleValue.
				ConnectorCount = 0;
				foreach (Channel channel in _Property_Channels.Values)
				{
					// Count connectors
					if (channel.ParentId == -1 && channel.Name.StartsWith("Connector"))
					{
						ConnectorCount++;
					}
				}

				ConnectorStates.Clear();
				Measurements.Clear();
				MeterValues.Clear();
				CurrentSet.Clear();
				PowerSet.Clear();
				SetZeroByStopTx.Clear();
				StartTransactionTriggeredByRemoteRequestExpiration.Clear();
				RemoteStartTransactionIdTagExpiration.Clear();
				RemoteStartTransactionIdTag.Clear();
				// Tables run from 0 (System) to ConnectorCount. Transaction ids are only seeded
				// with -1 where none was restored.
				for (int connector = 0; connector <= ConnectorCount; connector++)
				{
					if (!TransactionIds.ContainsKey(connector))
					{
						SetTransactionId(connector, -1);
					}

					ConnectorStates.Add(connector, new StatusInfo());
					Measurements.Add(connector, new Measurements());
					MeterValues.Add(connector, 0);
					CurrentSet.Add(connector, _Property_MinCurrent);
					PowerSet.Add(connector, MinPower);
					SetZeroByStopTx.Add(connector, false);
					StartTransactionTriggeredByRemoteRequestExpiration.Add(connector, DateTime.MinValue);
					RemoteStartTransactionIdTagExpiration.Add(connector, DateTime.MinValue);
					RemoteStartTransactionIdTag.Add(connector, "");
				}

				// With Modbus, OCPP is started by FinishInit from the first OnConnection event, so
				// the device is known before boot notifications go out.
				if (_Property_UseModbus)
				{
					lock (ModbusOpenCloseLock)
					{
						try
						{
							_modbus = new ModbusMasterComponentWrapper(_Property_ModbusConnection, _Property_ModbusOptions, ModbusChannels, ref ActiveModbusDevices, false, ID.CompID, Name, ++currentWrapperId);
							_modbus.OnConnection += _modbus_OnConnection;
							_modbus.OnDebug += _modbus_OnDebug;
							_modbus.OnProcessing += _modbus_OnProcessing;
							_modbus.OnTraffic += _modbus_OnTraffic;
							_modbus.OnUpdateRegister += _modbus_OnUpdateRegister;
							_modbus.Init();
							PrintMessageToDebugSp("Modbus init initiated.");
						}
						catch (Exception ex)
						{
							PrintMessageToDebugSp("Modbus Init exception: " + ex.Message, true);
						}
					}
				}
				else
				{
					FinishInit();
				}
			}

			catch (Exception ex)
			{
				PrintMessageToDebugSp("Error initializing OcppClient: " + ex.Message, true);
			}

			Sydefen.Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - ts));
		}

		/// <summary>
		/// Decodes the register data into the channel. When the channel's name is among the updated
		/// values, it publishes the scaled value to the "Modbus#" mirror. It then either sends it
		/// to the "*" output, for external decoders, or feeds it to HandleValue for the mapped
		/// connector.
		/// </summary>
		private void _modbus_OnUpdateRegister(UpdateRegisterEventArgs Args)
		{
			UpdateRegisterValue(Args.channel, Args.channelNumber, Args.registerData, out Dictionary<string, object> updatedSpData, Args.firstUpdate);

			if (updatedSpData.ContainsKey(Args.channel.Name))
			{
				Channel channel = null;

				if (ChannelIdToChannelMap.ContainsKey(Args.channel.ID))
				{
					channel = ChannelIdToChannelMap[Args.channel.ID];
				}

				if (_ChannelToConnectorMap.ContainsKey(Args.channel.ID))
				{
					int connector = _ChannelToConnectorMap[Args.channel.ID];

					object val = Args.channel.GetLastValue(-1);

					// Scales raw to engineering units. For example, raw 160 with factor 0.1 gives
					// 16.0.
					if (channel.Factor != 1)
					{
						try
						{
							val = Convert.ToDouble(val) * channel.Factor;
						}
						catch
						{ }
					}

					SharedProperty mirror = SharedProperties.GetSharedPropertyByInternalName("Modbus#" + Args.channel.Name);
					mirror?.SendValue(val);


					if (channel != null && channel.ExternalDecoder)
					{

						//Second Sp on ID, non modbus, with * decoded value on the end of SP NAME
						if (channel.ParentId != -1)//not registerd in this iteration, unknown ID
						{
							if (Rootchannels.ContainsKey(channel.ParentId))
							{
								string name = Rootchannels[channel.ParentId].Name + "#" + channel.Name + "*";
								SharedProperty s = SharedProperties.GetSharedPropertyByInternalName(name);
								s?.SendValue(val);
							}
						}
					}
					else
					{
						//normal data update
						HandleValue(connector, Args.channel.Name, val);
					}
				}
			}
		}

		/// <summary>
		/// The helper decodes registerData into the channel. When it reports a change, the wrapper
		/// rebuilds its write blocks. Warnings go to the debug output.
		/// </summary>
		private void UpdateRegisterValue(ModbusChannel channel, int channelNumber, object registerData, out Dictionary<string, object> updatedSpData, bool firstUpdate = false)
		{
			bool ret = ModbusHelperFunctions.UpdateRegisterValue(channel, channelNumber, registerData, SharedProperties, out updatedSpData, out string warning, 0, true);

			if (ret)
			{
				_modbus?.PrepareWriteBlocks();
			}

			if (!string.IsNullOrEmpty(warning))
			{
				PrintMessageToDebugSp(warning);
			}
		}

		private void _modbus_OnTraffic(TrafficEventArgs Args)
		{
			if (!_DisableMessages)
			{
				// The "$%&" separator splits the source prefix from the payload for consumers of
				// this output.
				string val = compName + " (" + compId + ") Modbus Data$%&" + Args.Message;
				_SPOutModbusTraffic?.SendValue(val);
			}
		}

		private void _modbus_OnProcessing(ProcessingFlagsEventArgs Args)
		{
			if (Args.UpdateInProgress != null)
			{
				_SPOutModbusUpdateInProgress?.SendValue(Args.UpdateInProgress);
			}
			if (Args.UpdateTime != null)
			{
				_SPOutModbusUpdateTime?.SendValue(Args.UpdateTime);
				// Each reported update time counts as one finished cycle for the counter.
				_SPOutModbusUpdateCounter?.SendValue(++updateCnt);
			}
			if (Args.WriteAllInProgress != null)
			{
				_SPOutModbusWriteAllInProgress?.SendValue(Args.WriteAllInProgress);
			}
			if (Args.WriteAllTime != null)
			{
				_SPOutModbusWriteAllTime?.SendValue(Args.WriteAllTime);
			}
		}

		private void _modbus_OnDebug(Sydefen.ComponentUtils.Modbus.DebugEventArgs Args)
		{
			PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly);
		}

		bool InitDone = false;
		/// <summary>
		/// Republishes link, device, warning and ping states. On loss it forces
		/// EVCommunicationError once on every connector, and on device return it clears it once. On
		/// the edge where both link and device become available, it writes default registers and
		/// resends boot and status. The first event of any kind completes init through FinishInit.
		/// </summary>
		private void _modbus_OnConnection(ModbusConnectionEventArgs Args)
		{
			bool oldCondition = ModbusConnected && DeviceConnected;

			if (Args.Connected != null) // has value?
			{
				_SPOutModbusConnected?.SendValue(Args.Connected);
				ModbusConnected = (bool)Args.Connected;
			}
			if (Args.DeviceId != null) // has value?
			{
				if (Args.SetDeviceState)
				{
					_SPOutModbusDeviceState?.SendValue(Args.DeviceState);
					DeviceConnected = (bool)Args.DeviceState;
				}

				if (Args.SetDeviceWarning)
				{
					_SPOutModbusDeviceStateWarning?.SendValue(Args.DeviceWarning);
				}
			}
			if (Args.Ping != null) // has value?
			{
				_SPOutModbusPingState?.SendValue(Args.Ping);
				PrintMessageToDebugSp(string.Format("Ping check changed -> {0}", Args.Ping));
			}

			// Loss is either a link drop or a device drop. Both lead to the same error.
			if ((Args.Connected != null && !Args.Connected.Value) || (Args.DeviceState != null && !Args.DeviceState.Value))
			{
				//connection lost || interface ID lost
				if (!_InternalErrorWasSet)
				{
					SetError(0, StatusNotificationRequestErrorCode.EVCommunicationError);

					for (int c = 1; c <= ConnectorCount; c++)
					{
						SetError(c, StatusNotificationRequestErrorCode.EVCommunicationError);
					}
				}

				_InternalErrorWasSet = true;
			}
			else if (Args.DeviceState != null && Args.DeviceState.Value)
			{
				//internal device state changed -> device is there again
				//reset state
				if (_InternalErrorWasSet)
				{
					// Clears with NoError, which restores each connector's last raw state through
					// SetError.
					for (int c = 0; c <= ConnectorCount; c++)
					{
						SetError(c, StatusNotificationRequestErrorCode.NoError); // Clear internal error
					}
				}

				_InternalErrorWasSet = false;
			}


			bool newCondition = ModbusConnected && DeviceConnected;
			if (!oldCondition && newCondition)
			{
				//become online -> Send startup frames (default values + state/Error)
				PrintMessageToDebugSp("Modbus (new) connected - write default registers and send Boot/Status notifications");
				foreach (var channel in DefaultChannels.Keys)
				{

					var defaultValue = DefaultChannels[channel];
					if (SydefenValueChecker.IsNumeric(defaultValue))
					{
						try
						{
							// Defaults are converted to raw values. For example, 16 with factor
							// 0.1 is written as 160.
							defaultValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(defaultValue)) / channel.Factor;
						}
						catch
						{ }
					}

					// Write default values
					_modbus?.HandleWriteRequest(channel, defaultValue, "");
				}

				// A one-second pause after the default writes, before the notifications are sent.
				Thread.Sleep(1000);

				_ocpp?.SendRequest_BootNotification_Dummy(_Property_BootInfo, false, out BootNotificationResponse bootNotificationResponse, out string errorMessage);
				for (int connector = 0; connector <= ConnectorCount; connector++)
				{
					if (ConnectorStates.ContainsKey(connector))
					{
						_ocpp?.SendRequest_StatusNotification(connector, ConnectorStates[connector], false, out errorMessage);
					}
				}
			}

			if (!InitDone)
			{
				FinishInit();
			}
		}

		/// <summary>
		/// Builds the configuration table, creates and connects the OCPP client, sends
		/// BootNotification and one StatusNotification per connector, and then starts a new timer
		/// provider. It returns at once while the driver is off, and InitDone keeps repeated Modbus
		/// events from running it twice.
		/// </summary>
		private void FinishInit()
		{
			if (!DriverActivated) { return; }
			InitDone = true;

			GenerateConfiguration();

			_ocpp = new OcppClientWrapper(_Property_OcppConnection, _Property_BootInfo);
			_ocpp.OnConnection += _ocpp_OnConnection;
			_ocpp.OnDebug += _ocpp_OnDebug;
			_ocpp.OnTransmission += _ocpp_OnTransmission;
			_ocpp.OnMessage += _ocpp_OnMessage;

			// On connect failure the timers are still registered below, so meter and id-tag
			// callbacks run against a wrapper that is not connected.
			if (!_ocpp.Connect(_Property_StationId, _Property_ConnectionCheckInterval, Current_HeartbeatInterval, _Property_PingInterval, out string errorMessage))
			{
				PrintMessageToDebugSp("OCPP Init Error: " + errorMessage, true);
			}
			else
			{
				_ocpp?.SendRequest_BootNotification_Dummy(_Property_BootInfo, false, out BootNotificationResponse bootNotificationResponse, out string errorMessage2);
				for (int connector = 0; connector <= ConnectorCount; connector++)
				{
					if (ConnectorStates.ContainsKey(connector))
					{
						_ocpp?.SendRequest_StatusNotification(connector, ConnectorStates[connector], false, out errorMessage2);
					}
				}

				PrintMessageToDebugSp("OCPP Init done.");
			}

			_cyclicTimerProvider = new CyclicTimerProvider();

			// Old handles are unregistered on the fresh provider before new registrations. Before
			// the first registration they are default Guids.
			_cyclicTimerProvider.UnregisterRegisterTimer(_clockAlignedMeasurementTimerGuid);
			_cyclicTimerProvider.UnregisterRegisterTimer(_MeterDataTimerGuid);
			_cyclicTimerProvider.UnregisterRegisterTimer(_secondTimerGuid);

			// Intervals are in the same seconds units as the configured properties. The one-second
			// timer uses 1.
			_clockAlignedMeasurementTimerGuid = _cyclicTimerProvider.RegisterTimer(Current_ClockAlignedMeterDataInterval, _clockAlignedMeasurementTimerCallback);
			_MeterDataTimerGuid = _cyclicTimerProvider.RegisterTimer(Current_MeterDataInterval, _MeterDataTimerCallback);
			_secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

		}

		/// <summary>
		/// Clock-aligned ticks have no effect in this component.
		/// </summary>
		private void _clockAlignedMeasurementTimerCallback(string obj)
		{
		}

		/// <summary>
		/// Publishes the effective id tag of each connector (remote or RFID tag while unexpired,
		/// otherwise IdTag) only when it differs from the current output value. It stops as soon as
		/// a teardown is requested.
		/// </summary>
		private void _secondTimerCallback(string obj)
		{
			for (int connector = 1; connector <= ConnectorCount; connector++)
			{
				if (!StopRequested)
				{
					string idTag = _Property_IdTag;
					if ((!string.IsNullOrEmpty(RemoteStartTransactionIdTag[connector])) && DateTime.Now < RemoteStartTransactionIdTagExpiration[connector])
					{
						idTag = RemoteStartTransactionIdTag[connector];
					}

					var sp = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0} {1}#{2}", "Connector", connector, "SpNameSuffixCurrentIdTag"));
					if (sp != null)
					{
						var spValue = sp.GetCurrentNetValue();
						if (spValue == null || !spValue.Equals(idTag))
						{
							sp.SendValue(idTag);
						}
					}
				}
				else { break; }
			}
		}

		/// <summary>
		/// Periodic meter-value sending, driven by Current_MeterDataInterval.
		/// </summary>
		private void _MeterDataTimerCallback(string obj)
		{
			SendMeterValues();
		}


		/// <summary>
		/// Rebuilds every key from the current values. NumberOfConnectors, MaxStackLevel and
		/// SupportedFeatureProfiles are read-only; the intervals and sampled data can be changed.
		/// </summary>
		private void GenerateConfiguration()
		{
			Configuration = new Dictionary<string, OcppClientComponent.ConfigData>();
			AddToConfig("MeterValuesSampledData", string.Join(",", SelectedMeassurementTypes), false);
			AddToConfig("NumberOfConnectors", ConnectorCount, true);
			AddToConfig("MaxStackLevel", MaxStackLevel, true);
			AddToConfig("HeartbeatInterval", Current_HeartbeatInterval, false);
			AddToConfig("ClockAlignedDataInterval", Current_ClockAlignedMeterDataInterval, false);
			AddToConfig("MeterValueSampleInterval", Current_MeterDataInterval, false);
			AddToConfig("SupportedFeatureProfiles", "Core,SmartCharging,RemoteTrigger", true);
		}

		/// <summary>
		/// Adds the key or replaces its entry, so a key has at most one entry.
		/// </summary>
		private void AddToConfig(string key, object value, bool readOnly)
		{
			if (!Configuration.ContainsKey(key))
			{
				Configuration.Add(key, new ConfigData()
				{
					key = key,
					value = value,
					readOnly = readOnly,
				});
			}
			else
			{
				Configuration[key] = new ConfigData()
				{
					key = key,
					value = value,
					readOnly = readOnly,
				};
			}
		}

		/// <summary>
		/// One configuration entry as reported in GetConfiguration. The value is converted with
		/// ToString when reported.
		/// </summary>
		private class ConfigData
		{
			public string key;
			public object value;
			public bool readOnly;
		}

		/// <summary>
		/// Dispatches backend requests by exact runtime type on a new task, so slow handlers do not
		/// block the client. Request types not listed get no response here. Handler exceptions are
		/// logged to the debug output and trace.
		/// </summary>
		private void _ocpp_OnMessage(MessageReceivedEventArgs Args)
		{
			if (Args.action != null)
			{
				Task.Factory.StartNew(() =>
				{
					try
					{
						if (Args.action.GetType() == typeof(GetConfigurationRequest))
						{
							HandleRequest_GetConfiguration(Args.action as GetConfigurationRequest);
						}
						else if (Args.action.GetType() == typeof(ChangeConfigurationRequest))
						{
							HandleRequest_ChangeConfiguration(Args.action as ChangeConfigurationRequest);
						}
						else if (Args.action.GetType() == typeof(ChangeAvailabilityRequest))
						{
							HandleRequest_ChangeAvailibility(Args.action as ChangeAvailabilityRequest);
						}
						else if (Args.action.GetType() == typeof(RemoteStartTransactionRequest))
						{
							HandleRequest_RemoteStartTransaction(Args.action as RemoteStartTransactionRequest);
						}
						else if (Args.action.GetType() == typeof(RemoteStopTransactionRequest))
						{
							HandleRequest_RemoteStopTransaction(Args.action as RemoteStopTransactionRequest);
						}
						else if (Args.action.GetType() == typeof(UnlockConnectorRequest))
						{
							HandleRequest_UnlockConnector(Args.action as UnlockConnectorRequest);
						}
						else if (Args.action.GetType() == typeof(ClearChargingProfileRequest))
						{
							HandleRequest_ClearChargingProfile(Args.action as ClearChargingProfileRequest);
						}
						else if (Args.action.GetType() == typeof(SetChargingProfileRequest))
						{
							HandleRequest_SetChargingProfile(Args.action as SetChargingProfileRequest);
						}
						else if (Args.action.GetType() == typeof(TriggerMessageRequest))
						{
							HandleRequest_TriggerMessage(Args.action as TriggerMessageRequest);
						}
						else if (Args.action.GetType() == typeof(GetLocalListVersionRequest))
						{
							HandleRequest_GetLocalListVersion(Args.action as GetLocalListVersionRequest);
						}
					}
					catch (Exception ex)
					{
						PrintMessageToDebugSp("Exception in _ocpp_OnMessage() handling: " + ex.Message, true);
					}
				});
			}
		}

		/// <summary>
		/// Removes a profile by restoring the configured maximum, MaxPower or MaxCurrent depending
		/// on SetPower. No ConnectorId means connector 0. No purpose, or one that does not parse,
		/// means ChargePointMaxProfile. It always answers Accepted.
		/// </summary>
		private void HandleRequest_ClearChargingProfile(ClearChargingProfileRequest request)
		{
			int connectorId = 0; //0 for general

			if (request.ConnectorId != null)
			{
				connectorId = request.ConnectorId.Value;
			}

			CsChargingProfilesChargingProfilePurpose purpose = CsChargingProfilesChargingProfilePurpose.ChargePointMaxProfile;

			if (request.ChargingProfilePurpose != null)
			{
				if (Enum.TryParse<CsChargingProfilesChargingProfilePurpose>(request.ChargingProfilePurpose.ToString(), out CsChargingProfilesChargingProfilePurpose p))
				{
					purpose = p;
				}
			}

			if (_Property_SetPower)
			{
				SetMaxPower(connectorId, MaxPower, purpose);
			}
			else
			{
				SetMaxCurrent(connectorId, _Property_MaxCurrent, purpose);
			}


			//tell backend that the profile was removed (no profiles are stored)
			string errorMessage;
			_ocpp?.SendResponse_ClearChargingProfile(request.MessageId, ClearChargingProfileResponseStatus.Accepted, out errorMessage);
		}

		/// <summary>
		/// One-shot timer shared by delayed current and power writes. It is created on first use
		/// with the delay passed at that moment.
		/// </summary>
		private System.Timers.Timer delayedScriptProcessingTimer;
		private int delayedTrigger;
		/// <summary>
		/// Held alongside the delayed-write timer fields; not read by the shown methods.
		/// </summary>
		private SetChargingProfileRequest delayedSetChargingProfileRequest;

		/// <summary>
		/// Creates the timer once, with AutoReset off, and starts it only when it is not already
		/// running. Later calls with another delay keep the first Interval, and while the timer
		/// runs, a new value only replaces the pending one.
		/// </summary>
		private void SetupTimer(int delay)
		{
			delayedTrigger++;
			if (delayedScriptProcessingTimer == null)
			{
				delayedScriptProcessingTimer = new System.Timers.Timer
				{
					AutoReset = false,
					Enabled = false,
					Interval = delay
				};
				delayedScriptProcessingTimer.Elapsed += DelayedLimitPowerOrCurrentTimer_Elapsed;
			}

			lock (delayedScriptProcessingTimer)
			{
				try
				{
					if (!delayedScriptProcessingTimer.Enabled)
					{
						delayedScriptProcessingTimer.Enabled = true;
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// A single pending slot each for power and current across all connectors. A newer
		/// SetOutput overwrites both the channel and the value before the timer fires.
		/// </summary>
		Channel DelayedPowerChannel = null;
		object DelayedPowerValue = null;
		Channel DelayedCurrentChannel = null;
		object DelayedCurrentValue = null;

		/// <summary>
		/// Writes the pending current, then the pending power, each divided by its channel's
		/// factor, then clears the slots. Each half has its own catch, so a failure in the current
		/// write does not stop the power write.
		/// </summary>
		private void DelayedLimitPowerOrCurrentTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				if (DelayedCurrentChannel != null)
				{
					PrintMessageToDebugSp(string.Format("Write Delayed Current value {0}", DelayedCurrentValue), false, true);

					if (ChannelIdToModbusChannelMap.ContainsKey(DelayedCurrentChannel.ID))
					{
						var channel = ChannelIdToModbusChannelMap[DelayedCurrentChannel.ID];


						//apply 
						try
						{
							DelayedCurrentValue = System.Convert.ToDouble(DelayedCurrentValue) / DelayedCurrentChannel.Factor;
						}
						catch
						{ }

						_modbus?.HandleWriteRequest(channel, DelayedCurrentValue, "");
					}
				}
				DelayedCurrentChannel = null;
				DelayedCurrentValue = null;
			}
			catch
			{ }

			try
			{
				if (DelayedPowerChannel != null)
				{
					PrintMessageToDebugSp(string.Format("Write Delayed Power value {0}", DelayedPowerValue), false, true);

					if (ChannelIdToModbusChannelMap.ContainsKey(DelayedPowerChannel.ID))
					{
						var channel = ChannelIdToModbusChannelMap[DelayedPowerChannel.ID];


						//apply 
						try
						{
							DelayedPowerValue = System.Convert.ToDouble(DelayedPowerValue) / DelayedPowerChannel.Factor;
						}
						catch
						{ }

						_modbus?.HandleWriteRequest(channel, DelayedPowerValue, "");
					}
				}
				DelayedPowerChannel = null;
				DelayedPowerValue = null;
			}
			catch
			{ }
		}

		/// <summary>
		/// Accepts only one kind of profile: absolute, stack level up to MaxStackLevel, no
		/// recurrence, no validity window, no duration, starting now or within two minutes, exactly
		/// one period with StartPeriod 0, three phases or unspecified, and a purpose other than
		/// TxProfile. The limit is then applied as current for unit A and as power otherwise.
		/// Everything else is logged and answered Rejected.
		/// </summary>
		private void HandleRequest_SetChargingProfile(SetChargingProfileRequest request)
		{
			bool bok = false;
			string errorMsg;


			if ((request.ConnectorId <= ConnectorCount) &&
				(request.CsChargingProfiles != null))
			{
				if (request.CsChargingProfiles.ChargingProfileKind == CsChargingProfilesChargingProfileKind.Absolute)
				{
					if (request.CsChargingProfiles.StackLevel <= MaxStackLevel)
					{
						if (request.CsChargingProfiles.RecurrencyKind == null)
						{
							if ((request.CsChargingProfiles.ValidFrom == null) &&
								(request.CsChargingProfiles.ValidTo == null))
							{
								if (request.CsChargingProfiles.ChargingSchedule.Duration == null)
								{
									// Example: a StartSchedule 90 seconds in the future passes,
									// while one 3 minutes ahead is rejected.
									if ((request.CsChargingProfiles.ChargingSchedule.StartSchedule == null) ||
										(request.CsChargingProfiles.ChargingSchedule.StartSchedule < DateTimeOffset.Now.AddMinutes(2)))
									{
										if (request.CsChargingProfiles.ChargingSchedule.ChargingSchedulePeriod.Count() == 1)
										{
											var chargingSchedule = request.CsChargingProfiles.ChargingSchedule.ChargingSchedulePeriod.First();
											if (chargingSchedule.StartPeriod == 0)
											{
												if ((chargingSchedule.NumberPhases == null) || (chargingSchedule.NumberPhases == 3))
												{
													if (request.CsChargingProfiles.ChargingProfilePurpose != CsChargingProfilesChargingProfilePurpose.TxProfile)
													{
														bok = true;

														var chargingRateUnit = request.CsChargingProfiles.ChargingSchedule.ChargingRateUnit;
														var limit = chargingSchedule.Limit;

														if (chargingRateUnit == ChargingScheduleChargingRateUnit.A)
														{
															SetMaxCurrent(request.ConnectorId, limit, request.CsChargingProfiles.ChargingProfilePurpose);
														}
														else
														{
															SetMaxPower(request.ConnectorId, limit, request.CsChargingProfiles.ChargingProfilePurpose);
														}
													}
													else
													{
														PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only CsChargingProfilesChargingProfilePurpose.TxDefaultProfile and CsChargingProfilesChargingProfilePurpose.ChargePointMaxProfile are supported. Request was of type {1}", request.ConnectorId, CsChargingProfilesChargingProfilePurpose.TxProfile), false, false);
													}
												}
												else
												{
													PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only 3 phase limits are supported", request.ConnectorId), false, false);
												}
											}
											else
											{
												PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only direct starting periods are supported. The given period has startPeriod={1}", request.ConnectorId, chargingSchedule.StartPeriod), false, false);
											}
										}
										else
										{
											PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only single schedules are supported.", request.ConnectorId), false, false);
										}
									}
									else
									{
										PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only direct (no start schedule or start < now) profiles are supported. Received StartSchedule was {1} and current system time (offset) was {2} (there is a 2min margin allowing the start schedule to be up to 2 minutes in the future)", request.ConnectorId, request.CsChargingProfiles.ChargingSchedule.StartSchedule, DateTimeOffset.Now), false, false);
									}
								}
								else
								{
									PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only unlimited (no duration option defined) profiles are supported.", request.ConnectorId), false, false);
								}
							}
							else
							{
								PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only direct (no valid from/to settings) profiles are supported.", request.ConnectorId), false, false);
							}
						}
						else
						{
							PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Recurrant shcedules not supported", request.ConnectorId), false, false);
						}
					}
					else
					{
						PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Max stack level is {1}. Request stack level was {2}", request.ConnectorId, MaxStackLevel, request.CsChargingProfiles.StackLevel), false, false);
					}
				}
				else
				{
					PrintMessageToDebugSp(String.Format("Connector {0}: HandleRequest_SetChargingProfileRequest error: Only CsChargingProfilesChargingProfileKind.Absolute is supported. Request was of kind {1}", request.ConnectorId, request.CsChargingProfiles.ChargingProfileKind), false, false);
				}
			}

			if (bok)
			{
				_ocpp?.SendResponse_SetChargingProfile(request.MessageId, SetChargingProfileResponseStatus.Accepted, out errorMsg);
			}
			else
			{
				_ocpp?.SendResponse_SetChargingProfile(request.MessageId, SetChargingProfileResponseStatus.Rejected, out errorMsg);
			}
		}

		/// <summary>
		/// Publishes the value on the "Root#Output" shared property, then writes it to the matching
		/// Modbus channel divided by the channel factor. Current and power writes are deferred
		/// through SetupTimer when LimitDelay is above 0. A StartTransaction write sleeps
		/// LimitDelay on its task before writing.
		/// </summary>
		private void SetOutput(Outputs output, int connector, object value)
		{
			string root;
			// Connector 0 and below target the System root, connector N targets "Connector N".
			if (connector <= 0) { root = "System"; }
			else
			{
				root = String.Format("{0} {1}", "Connector", connector);
			}

			Channel delayedChannel = null;
			PrintMessageToDebugSp(string.Format("Connector {0}: SetOutput <{1}> to {2}", connector, output, value));

			int executionDelay = 0;
			switch (output)
			{
				case Outputs.MaxCurrent:
					// Any new limit clears the zeroed-by-stop mark, so a later start does not
					// reapply the stored limit over it.
					SetZeroByStopTx[connector] = false;
					string spNameLimitCurrent = root + "#" + "LimitCurrent";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameLimitCurrent);
						sp?.SendValue(value);
					}


					if (_Property_LimitDelay > 0)
					{
						if (DelayedCurrentChannel != null)
						{
							//overwrite
							PrintMessageToDebugSp(string.Format("Connector {0}: LimitCurrent-Delayed - overwrite delayed value {1} -> {2}", connector, DelayedCurrentValue, value), false, true);
						}
						else
						{
							//new setup
							SetupTimer(_Property_LimitDelay);
						}

						// The pending slot gets the channel and the latest value. The timer
						// performs the Modbus write later.
						DelayedCurrentChannel = GetChannel(connector, "LimitCurrent");
						DelayedCurrentValue = value;
					}
					else
					{
						delayedChannel = GetChannel(connector, "LimitCurrent");
					}
					break;

				case Outputs.MaxPower:
					SetZeroByStopTx[connector] = false;
					string spNameLimitPower = root + "#" + "LimitPower";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameLimitPower);
						sp?.SendValue(value);
					}


					if (_Property_LimitDelay > 0)
					{
						if (DelayedPowerChannel != null)
						{
							//overwrite
							PrintMessageToDebugSp(string.Format("Connector {0}: LimitPower-Delayed - overwrite delayed value {1} -> {2}", connector, DelayedPowerValue, value), false, true);
						}
						else
						{
							//new setup
							SetupTimer(_Property_LimitDelay);
						}

						DelayedPowerChannel = GetChannel(connector, "LimitPower");
						DelayedPowerValue = value;
					}
					else
					{
						delayedChannel = GetChannel(connector, "LimitPower");
					}

					break;
				case Outputs.StartTransaction:
					string spNameStartTransaction = root + "#" + "StartTransaction";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameStartTransaction);
						sp?.SendValue(value);
					}
					delayedChannel = GetChannel(connector, "StartTransaction");
					executionDelay = _Property_LimitDelay;
					break;
				case Outputs.Enable:
					string spNameEnable = root + "#" + "Enable";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameEnable);
						sp?.SendValue(value);
					}
					delayedChannel = GetChannel(connector, "Enable");
					break;
				case Outputs.StopTransaction:
					string spNameStopTransaction = root + "#" + "StopTransaction";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameStopTransaction);
						sp?.SendValue(value);
					}
					delayedChannel = GetChannel(connector, "StopTransaction");
					break;
				case Outputs.UnlockConnector:
					string spNameUnlockConnector = root + "#" + "Unlock";
					{
						var sp = SharedProperties.GetSharedPropertyByInternalName(spNameUnlockConnector);
						sp?.SendValue(value);
					}
					delayedChannel = GetChannel(connector, "Unlock");
					break;
			}

			if (delayedChannel != null)
			{
				if (ChannelIdToModbusChannelMap.ContainsKey(delayedChannel.ID))
				{
					var channel = ChannelIdToModbusChannelMap[delayedChannel.ID];


					//apply 
					try
					{
						// For example, 16 A with factor 0.1 is written as 160. Non-numeric values
						// such as true pass unchanged.
						value = System.Convert.ToDouble(value) / delayedChannel.Factor;
					}
					catch
					{ }

					// Written on a task, so the caller does not wait for the optional sleep or the
					// Modbus call.
					Task.Factory.StartNew(() =>
					{
						if (executionDelay > 0)
						{
							Thread.Sleep(executionDelay);
						}
						_modbus?.HandleWriteRequest(channel, value, "");
					});
				}
			}
			else
			{
				PrintMessageToDebugSp(string.Format("Connector {0}: Skip SetOutput <{1}> to {2} (maybe delayed channel?)", connector, output, value), false, true);
			}
		}

		/// <summary>
		/// Returns the child named channelName under the connector's root, or null when the
		/// connector has no root or the root has no such child.
		/// </summary>
		private Channel GetChannel(int connector, string channelName)
		{
			Channel ret = null;
			if (ConnectorIdsToRootIds.ContainsKey(connector))
			{
				var parentId = ConnectorIdsToRootIds[connector];
				foreach (var channel in _Property_Channels.Values)
				{
					if (channel.ParentId.Equals(parentId))
					{
						// Find limit channel
						if (channel.Name.Equals(channelName))
						{
							ret = channel;
							break;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Clamps to MinPower..MaxPower and writes it per purpose. TxDefaultProfile sets the
		/// connector, and for connector 0 every connector. ChargePointMaxProfile sets System and
		/// every connector. Other purposes write nothing. The matching current is then applied
		/// once, with no bounce back. Example: 11000 W gives 11000 / 230 / 3, about 15.94 A, which
		/// SetMaxCurrent keeps since it lies between 6 and 16.
		/// </summary>
		private void SetMaxPower(int connector, double limit, CsChargingProfilesChargingProfilePurpose chargingProfilePurpose, bool alsoSetCurrent = true)
		{
			if (limit < MinPower)
			{
				limit = MinPower;
			}
			if (limit > MaxPower)
			{
				limit = MaxPower;
			}

			if (chargingProfilePurpose == CsChargingProfilesChargingProfilePurpose.TxDefaultProfile)
			{
				SetOutput(Outputs.MaxPower, connector, limit);
				PowerSet[connector] = limit;

				if (connector == 0)
				{
					// If connector APPL is selected, also all other connectors are set
					for (int a = 1; a <= ConnectorCount; a++)
					{
						SetOutput(Outputs.MaxPower, a, limit);
						PowerSet[a] = limit;
					}
				}
			}
			else if (chargingProfilePurpose == CsChargingProfilesChargingProfilePurpose.ChargePointMaxProfile)
			{
				SetOutput(Outputs.MaxPower, 0, limit);
				PowerSet[connector] = limit;

				for (int a = 1; a <= ConnectorCount; a++)
				{
					SetOutput(Outputs.MaxPower, a, limit);
					PowerSet[a] = limit;
				}
			}

			if (alsoSetCurrent)
			{
				var val = limit / 230 / 3;
				SetMaxCurrent(connector, val, chargingProfilePurpose, false);
			}
		}

		/// <summary>
		/// Sends 0 for limits below MinCurrent, caps at MaxCurrent, and writes per purpose like
		/// SetMaxPower. Example with bounds 6..16: 4.5 becomes 0 and 20 becomes 16. The matching
		/// power is limit * 230 * 3, so 16 A gives 11040 and is clamped to 11000, while 0 A gives 0
		/// and is raised to MinPower.
		/// </summary>
		private void SetMaxCurrent(int connector, double limit, CsChargingProfilesChargingProfilePurpose chargingProfilePurpose, bool alsoSetPower = true)
		{
			if (limit < _Property_MinCurrent)
			{
				limit = 0;
			}
			if (limit > _Property_MaxCurrent)
			{
				limit = _Property_MaxCurrent;
			}

			if (chargingProfilePurpose == CsChargingProfilesChargingProfilePurpose.TxDefaultProfile)
			{
				SetOutput(Outputs.MaxCurrent, connector, limit);
				CurrentSet[connector] = limit;

				if (connector == 0)
				{
					// If connector APPL is selected, also all other connectors are set
					for (int a = 1; a <= ConnectorCount; a++)
					{
						SetOutput(Outputs.MaxCurrent, a, limit);
						CurrentSet[a] = limit;
					}
				}
			}
			else if (chargingProfilePurpose == CsChargingProfilesChargingProfilePurpose.ChargePointMaxProfile)
			{
				SetOutput(Outputs.MaxCurrent, 0, limit);
				CurrentSet[connector] = limit;

				for (int a = 1; a <= ConnectorCount; a++)
				{
					SetOutput(Outputs.MaxCurrent, a, limit);
					CurrentSet[a] = limit;
				}
			}

			if (alsoSetPower)
			{
				var val = limit * 230 * 3;
				SetMaxPower(connector, val, chargingProfilePurpose, false);
			}
		}

		/// <summary>
		/// Accepts only for a connector in 1..ConnectorCount whose Status is outside Available,
		/// Unavailable, Charging and Reserved, for example Preparing. The response is sent first.
		/// The tag is then stored with its expiry, and the local start tasks run. With
		/// DirectSetChargingAfterRemoteRequest, StartTransaction is sent first under a temporary
		/// lock, and the later call inside StartTransaction is skipped by that lock.
		/// </summary>
		private void HandleRequest_RemoteStartTransaction(RemoteStartTransactionRequest request)
		{
			bool bOk = false;

			var connector = request.ConnectorId;

			if (request.ConnectorId > 0 && request.ConnectorId <= ConnectorCount)
			{
				var validStatesToStart = new List<StatusNotificationRequestStatus>
				{
					StatusNotificationRequestStatus.Available,
					StatusNotificationRequestStatus.Unavailable,
					StatusNotificationRequestStatus.Charging,
					StatusNotificationRequestStatus.Reserved,
				};

				bOk = !validStatesToStart.Contains(ConnectorStates[request.ConnectorId].Status);
			}

			if (bOk)
			{
				_ocpp?.SendResponse_RemoteStartTransaction(request.MessageId, RemoteStartTransactionResponseStatus.Accepted, out string errorMessage);
				PrintMessageToDebugSp(string.Format("Connector {0}: RemoteStartTransaction() request received", connector), false, false);

				RemoteStartTransactionIdTag[connector] = request.IdTag;
				RemoteStartTransactionIdTagExpiration[connector] = DateTime.Now.AddSeconds(_Property_RemoteIdValidTime);
				if (!_Property_DirectSetChargingAfterRemoteRequest || SendStartTransactionRequest(request.ConnectorId, true))
				{
					// Status will be checked afterwards after state change is recognized
					StartTransaction(connector);
				}
				else
				{
					PrintMessageToDebugSp(string.Format("Connector {0}: SendStartTransactionRequest() failed - do not perform StartTransaction tasks", connector), false, false);
				}
			}
			else
			{
				var currentState = ConnectorStates.ContainsKey(request.ConnectorId) ? ConnectorStates[request.ConnectorId].Status.ToString() : "unknown";
				PrintMessageToDebugSp(string.Format("Connector {0}: Do not handle RemoteStartTransaction request as current state is {1}", connector, currentState), false, false);
				_ocpp?.SendResponse_RemoteStartTransaction(request.MessageId, RemoteStartTransactionResponseStatus.Rejected, out string errorMessage);
			}
		}

		/// <summary>
		/// Asks the backend through SendStartTransactionRequest with a temporary lock. If allowed,
		/// it enables the connector, restores a limit zeroed by a stop, and writes the start
		/// register. If refused, it disables the connector, zeroes the limit and writes the stop
		/// register, depending on StopTransactionConfiguration.
		/// </summary>
		private void StartTransaction(int connector)
		{

			PrintMessageToDebugSp(string.Format("Connector {0}: Perform StartTransaction tasks", connector));

			if (SendStartTransactionRequest(connector, true))
			{
				SessionActive = true;

				PrintMessageToDebugSp(string.Format("Connector {0}: Allowed by backend -> Perform StartTransaction tasks (EnableConnector={1} / UnsetZeroCurrent={2} / SetStartTransactionRegister=always)", connector, _Property_StopTransactionConfiguration.DisableConnector, _Property_StopTransactionConfiguration.SetZeroCurrent), false, true);

				// Handle the different available requests for starting a transaction by local settings
				if (_Property_StopTransactionConfiguration.DisableConnector)
				{ SetOutput(Outputs.Enable, connector, true); }
				// A stored limit is restored only when a stop had zeroed it. Otherwise the device
				// keeps whatever limit it has.
				if (_Property_StopTransactionConfiguration.SetZeroCurrent && SetZeroByStopTx[connector])
				{
					if (_Property_SetPower)
					{
						SetOutput(Outputs.MaxPower, connector, PowerSet[connector]);
					}
					else
					{
						SetOutput(Outputs.MaxCurrent, connector, CurrentSet[connector]);
					}
				}
				SetOutput(Outputs.StartTransaction, connector, _Property_StopTransactionConfiguration.SetStartTransactionRegisterValue);

			}
			else
			{
				PrintMessageToDebugSp(string.Format("Connector {0}: Not allowed by backend -> Try to stop transaction (DisableConnector={1} / SetZeroCurrent={2} / SetStopTransactionRegister={3})", connector, _Property_StopTransactionConfiguration.DisableConnector, _Property_StopTransactionConfiguration.SetZeroCurrent, _Property_StopTransactionConfiguration.SetStopTransactionRegister), false, true);

				// Handle the different available requests for stopping a transaction by local settings
				if (_Property_StopTransactionConfiguration.DisableConnector)
				{ SetOutput(Outputs.Enable, connector, false); }
				if (_Property_StopTransactionConfiguration.SetZeroCurrent)
				{
					if (_Property_SetPower)
					{
						SetOutput(Outputs.MaxPower, connector, 0);
					}
					else
					{
						SetOutput(Outputs.MaxCurrent, connector, 0);
					}
					SetZeroByStopTx[connector] = true;
				}
				if (_Property_StopTransactionConfiguration.SetStopTransactionRegister)
				{ SetOutput(Outputs.StopTransaction, connector, _Property_StopTransactionConfiguration.SetStopTransactionRegisterValue); }
			}
		}

		/// <summary>
		/// Local stop tasks only, no backend request. It disables or zeroes according to the
		/// configuration and always writes the stop register. It also drops the start lock, so the
		/// next start sends a request again.
		/// </summary>
		private void StopTransaction(int connector)
		{
			PrintMessageToDebugSp(string.Format("Connector {0}: Perform StopTransaction tasks", connector));

			// Handle the different available requests for stopping a transaction by local settings
			if (_Property_StopTransactionConfiguration.DisableConnector)
			{ SetOutput(Outputs.Enable, connector, false); }
			if (_Property_StopTransactionConfiguration.SetZeroCurrent)
			{
				if (_Property_SetPower)
				{
					SetOutput(Outputs.MaxPower, connector, 0);
				}
				else
				{
					SetOutput(Outputs.MaxCurrent, connector, 0);
				}
				SetZeroByStopTx[connector] = true;
			}
			SetOutput(Outputs.StopTransaction, connector, _Property_StopTransactionConfiguration.SetStopTransactionRegisterValue);

			if (StartTransactionTriggeredByRemoteRequestExpiration.ContainsKey(connector))
			{
				StartTransactionTriggeredByRemoteRequestExpiration[connector] = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Finds the connector whose stored transaction id matches and runs the local stop tasks.
		/// The state change that follows sends StopTransaction through SetState. With a single
		/// connector and no match, connector 1 is used. The response is always Accepted.
		/// </summary>
		private void HandleRequest_RemoteStopTransaction(RemoteStopTransactionRequest request)
		{
			PrintMessageToDebugSp("RemoteStopTransaction() request received");
			PrintMessageToDebugSp(string.Format("Try to stop transaction <{0}>", request.TransactionId), false, true);

			int connector = -1;
			foreach (var tcon in TransactionIds.Keys)
			{
				var id = GetTransactionId(tcon, true);
				if (id.Equals(request.TransactionId))
				{
					connector = tcon;
					break;
				}
			}
			if (connector == -1 && ConnectorCount == 1)
			{
				//hack if there is only one connector
				connector = 1;
			}

			if (connector > 0)
			{
				PrintMessageToDebugSp(string.Format("Connector {0}: Transaction id <{1}> found -> Stop Transaction on connector.", connector, request.TransactionId), false, false);
				StopTransaction(connector);
			}
			else
			{
				PrintMessageToDebugSp(string.Format("No connector with current transaction id <{0}> found.", request.TransactionId), false, false);
			}

			_ocpp?.SendResponse_RemoteStopTransaction(request.MessageId, RemoteStopTransactionResponseStatus.Accepted, out string errorMessage);
		}

		/// <summary>
		/// Writes true to the connector's Unlock output and replies without waiting for the device.
		/// </summary>
		private void HandleRequest_UnlockConnector(UnlockConnectorRequest request)
		{
			SetOutput(Outputs.UnlockConnector, request.ConnectorId, true);
			_ocpp?.SendResponse_UnlockConnector(request.MessageId, out string errorMessage);
		}

		/// <summary>
		/// Writes true for Operative and false otherwise to the Enable output. Connector 0 also
		/// covers every connector. The reply is always Accepted.
		/// </summary>
		private void HandleRequest_ChangeAvailibility(ChangeAvailabilityRequest request)
		{
			SetOutput(Outputs.Enable, request.ConnectorId, request.Type == ChangeAvailabilityRequestType.Operative);
			if (request.ConnectorId == 0)
			{
				for (int a = 1; a <= ConnectorCount; a++)
				{
					SetOutput(Outputs.Enable, a, request.Type == ChangeAvailabilityRequestType.Operative);
				}
			}
			_ocpp?.SendResponse_ChangeAvailibility(request.MessageId, ChangeAvailabilityResponseStatus.Accepted, out string errorMessage);
		}

		/// <summary>
		/// Sends Accepted first, then the requested message. StatusNotification covers one
		/// connector or, with no connector, every connector from 0. Unsupported messages and
		/// unknown connectors get Rejected. Nothing is sent while the client is null.
		/// </summary>
		private void HandleRequest_TriggerMessage(TriggerMessageRequest request)
		{
			try
			{
				bool ret = false;
				bool bOk = true;

				if (_ocpp != null)
				{
					if (request.RequestedMessage == TriggerMessageRequestRequestedMessage.BootNotification)
					{
						_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Accepted, out string errorMessage2);
						ret = _ocpp.SendRequest_BootNotification_Dummy(_Property_BootInfo, false, out BootNotificationResponse bootNotificationResponse, out string errorMessage);
					}
					else if (request.RequestedMessage == TriggerMessageRequestRequestedMessage.StatusNotification)
					{
						bool tmp = true;
						if (request.ConnectorId == null)
						{
							// With no connector given, one Accepted response is sent, followed
							// by the status of every connector including
							// System.
							_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Accepted, out string errorMessage2);
							for (int connector = 0; connector <= ConnectorCount; connector++)
							{
								if (!_ocpp.SendRequest_StatusNotification(connector, ConnectorStates[connector], false, out string errorMessage))
								{
									tmp = false;
								}
							}
							ret = tmp;
						}
						else
						{
							if (ConnectorStates.ContainsKey((int)request.ConnectorId))
							{
								_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Accepted, out string errorMessage2);
								ret = _ocpp.SendRequest_StatusNotification((int)request.ConnectorId, ConnectorStates[(int)request.ConnectorId], false, out string errorMessage);
							}
							else
							{
								bOk = false;
							}
						}
					}
					else if (request.RequestedMessage == TriggerMessageRequestRequestedMessage.Heartbeat)
					{
						_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Accepted, out string errorMessage2);

						ret = _ocpp.SendRequest_Heartbeat(out HeartbeatResponse response, out string errorMessage);
					}
					else if (request.RequestedMessage == TriggerMessageRequestRequestedMessage.MeterValues)
					{
						_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Accepted, out string errorMessage2);
						ret = SendMeterValues();
					}
					else
					{
						bOk = false;
					}

					if (!bOk)
					{
						_ocpp?.SendResponse_TriggerMessage(request.MessageId, TriggerMessageResponseStatus.Rejected, out string errorMessage2);
					}

					PrintMessageToDebugSp(string.Format("Connector {0}: TriggerMessage request received for message {1}. Handled={2} / Sent={3}", request.ConnectorId, request.RequestedMessage, bOk, ret), false, false);
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Sends one MeterValues request per connector that is Charging or SuspendedEV and has a
		/// transaction id of 0 or more, including connector 0. Callers get true in every case.
		/// </summary>
		private bool SendMeterValues()
		{
			bool ret = false;

			try
			{
				for (int connector = 0; connector <= ConnectorCount; connector++)
				{
					if (ConnectorStates[connector].Status == StatusNotificationRequestStatus.Charging || ConnectorStates[connector].Status == StatusNotificationRequestStatus.SuspendedEV)
					{
						if (GetTransactionId(connector) >= 0)
						{
							if (_ocpp != null)
							{
								ret = _ocpp.SendRequest_MeterValues(connector, GetTransactionId(connector), GetMeterValues(Measurements[connector]), false, out MeterValuesResponse response, out string errorMessage);
							}
						}
						else
						{
							PrintMessageToDebugSp(string.Format("Connector {0}: Do not send meter values as transaction id is not known.", connector));
						}
					}
				}
			}
			catch (Exception ex)
			{

			}
			return true;
		}

		/// <summary>
		/// Builds a single timestamped MeterValue holding a sample for each measurement that is set
		/// and whose type is in SelectedMeassurementTypes. Values are formatted with the en-US
		/// culture, so 230.5 is written with a point whatever the system culture is.
		/// </summary>
		private List<MeterValue> GetMeterValues(Measurements measurements)
		{
			CultureInfo usCulture = CultureInfo.GetCultureInfo("en-US");
			List<MeterValue> values = new List<MeterValue>();
			var val = new MeterValue
			{
				Timestamp = DateTime.UtcNow,
			};


			if (SelectedMeassurementTypes.Contains("Voltage"))
			{
				if (measurements.VoltageL1 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Voltage,
						Phase = SampledValuePhase.L1N,
						Unit = SampledValueUnit.V,
						Value = ((double)measurements.VoltageL1).ToString(usCulture)
					}
					);
				}
				if (measurements.VoltageL2 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Voltage,
						Phase = SampledValuePhase.L2N,
						Unit = SampledValueUnit.V,
						Value = ((double)measurements.VoltageL2).ToString(usCulture)
					}
					);
				}
				if (measurements.VoltageL3 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Voltage,
						Phase = SampledValuePhase.L3N,
						Unit = SampledValueUnit.V,
						Value = ((double)measurements.VoltageL3).ToString(usCulture)
					}
					);
				}
				// DC values are marked with location EV and carry no phase.
				if (measurements.VoltageDC != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Location = SampledValueLocation.EV,
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Voltage,
						Phase = null,
						Unit = SampledValueUnit.V,
						Value = ((double)measurements.VoltageDC).ToString(usCulture)
					}
					);
				}
			}
			if (SelectedMeassurementTypes.Contains("Current.Import"))
			{
				if (measurements.CurrentL1 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Current_Import,
						Phase = SampledValuePhase.L1,
						Unit = SampledValueUnit.A,
						Value = ((double)measurements.CurrentL1).ToString(usCulture)
					}
					);
				}
				if (measurements.CurrentL2 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Current_Import,
						Phase = SampledValuePhase.L2,
						Unit = SampledValueUnit.A,
						Value = ((double)measurements.CurrentL2).ToString(usCulture)
					}
					);
				}
				if (measurements.CurrentL3 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Current_Import,
						Phase = SampledValuePhase.L3,
						Unit = SampledValueUnit.A,
						Value = ((double)measurements.CurrentL3).ToString(usCulture)
					}
					);
				}
			}
			if (SelectedMeassurementTypes.Contains("Power.Active.Import"))
			{
				if (measurements.PowerL1 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Power_Active_Import,
						Phase = SampledValuePhase.L1,
						Unit = SampledValueUnit.W,
						Value = ((double)measurements.PowerL1).ToString(usCulture)
					}
					);
				}
				if (measurements.PowerL2 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Power_Active_Import,
						Phase = SampledValuePhase.L2,
						Unit = SampledValueUnit.W,
						Value = ((double)measurements.PowerL2).ToString(usCulture)
					}
					);
				}
				if (measurements.PowerL3 != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Power_Active_Import,
						Phase = SampledValuePhase.L3,
						Unit = SampledValueUnit.W,
						Value = ((double)measurements.PowerL3).ToString(usCulture)
					}
					);
				}
				if (measurements.PowerTotal != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Power_Active_Import,
						Phase = null,
						Unit = SampledValueUnit.W,
						Value = ((double)measurements.PowerTotal).ToString(usCulture)
					}
					);
				}
				if (measurements.PowerDC != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Location = SampledValueLocation.EV,
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Power_Active_Import,
						Phase = null,
						Unit = SampledValueUnit.W,
						Value = ((double)measurements.PowerDC).ToString(usCulture)
					}
					);
				}
			}
			if (SelectedMeassurementTypes.Contains("Energy.Active.Import.Register"))
			{
				if (measurements.EnergyInSession != null)
				{
					val.SampledValue.Add(new SampledValue
					{
						Context = SampledValueContext.Sample_Periodic,
						Measurand = SampledValueMeasurand.Energy_Active_Import_Register,
						Phase = null,
						Unit = SampledValueUnit.Wh,
						Value = ((double)measurements.EnergyInSession).ToString(usCulture)
					}
					);
				}
			}
			values.Add(val);
			return values;
		}

		/// <summary>
		/// Reports local list version -1 on every call, since this component keeps no local list.
		/// </summary>
		private void HandleRequest_GetLocalListVersion(GetLocalListVersionRequest request)
		{
			try
			{
				if (!_ocpp.SendResponse_GetLocalListVersionRequest(request.MessageId, -1, out string errorMessage))
				{
					PrintMessageToDebugSp("GetLocalListVersion Request answer error: " + errorMessage);
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Handles four keys, compared without regard to case. The two interval keys need an
		/// integer and re-register their timer. MeterValuesSampledData replaces the selected types
		/// only when every comma-separated entry matches a supported type; entries are not trimmed,
		/// so a space after a comma makes that entry unsupported. HeartbeatInterval updates the
		/// client. Other keys are answered NotSupported.
		/// </summary>
		private void HandleRequest_ChangeConfiguration(ChangeConfigurationRequest request)
		{
			try
			{
				bool ok = false;
				bool bKeyHandled = false;

				if (request.Key.ToLower().Equals("MeterValueSampleInterval".ToLower()))
				{
					bKeyHandled = true;
					var available = true;
					var success = false;
					int value;
					if (Int32.TryParse(request.Value, out value))
					{
						success = true;

						PrintMessageToDebugSp(String.Format("ChangeConfiguration Request for key MeterValueSampleInterval handled. Set meter interval to {0} seconds.", value));
						Current_MeterDataInterval = value;
						_cyclicTimerProvider.UnregisterRegisterTimer(_MeterDataTimerGuid);
						_MeterDataTimerGuid = _cyclicTimerProvider.RegisterTimer(Current_MeterDataInterval, _MeterDataTimerCallback);
					}

					ok = available && success;
				}
				else if (request.Key.ToLower().Equals("ClockAlignedDataInterval".ToLower()))
				{
					bKeyHandled = true;
					var available = true;
					var success = false;

					int value;
					if (Int32.TryParse(request.Value, out value))
					{
						success = true;

						PrintMessageToDebugSp(String.Format("ChangeConfiguration Request for key ClockAlignedDataInterval handled. Set meter interval to {0} seconds.", value));
						Current_ClockAlignedMeterDataInterval = value;
						_cyclicTimerProvider.UnregisterRegisterTimer(_clockAlignedMeasurementTimerGuid);
						_clockAlignedMeasurementTimerGuid = _cyclicTimerProvider.RegisterTimer(Current_ClockAlignedMeterDataInterval, _clockAlignedMeasurementTimerCallback);
					}

					ok = available && success;
				}
				else if (request.Key.ToLower().Equals("MeterValuesSampledData".ToLower()))
				{
					bKeyHandled = true;
					var handled = new List<string>();
					// Example: "Voltage,Current.Import" is accepted, while "Voltage,Temperature"
					// is rejected as a whole and leaves the selection unchanged.
					var required = request.Value.Split(',');
					var notSupportedValues = new List<string>();
					foreach (var val in required)
					{
						bool bOk = false;
						foreach (var supported in SupportedMeassurementTypes)
						{
							if (supported.ToString().ToLower() == val.ToLower())
							{

								handled.Add(supported);
								bOk = true;
								break;
							}
						}

						if (!bOk)
						{
							notSupportedValues.Add(val);
						}
					}

					if (notSupportedValues.Count == 0)
					{
						ok = true;
						PrintMessageToDebugSp("ChangeConfiguration Request for key MeterValuesSampledData handled. Set data to " + request.Value);
						// The stored names use the supported list's spelling, not the request's
						// casing.
						SelectedMeassurementTypes = handled;
					}
					else
					{
						PrintMessageToDebugSp("ChangeConfiguration Request for key MeterValuesSampledData failed as not all selected values are supported. Unsuported values: " + string.Join(" ", notSupportedValues));
					}
				}
				else if (request.Key.ToLower().Equals("HeartbeatInterval".ToLower()))
				{
					int value;
					if (Int32.TryParse(request.Value, out value))
					{
						Current_HeartbeatInterval = value;

						Configuration["HeartbeatInterval"] = new ConfigData()
						{
							key = "HeartbeatInterval",
							readOnly = false,
							value = Current_HeartbeatInterval,
						};

						_ocpp.ChangeHartbeatInterval(Current_HeartbeatInterval);

						bKeyHandled = true;
						ok = true;
						PrintMessageToDebugSp("ChangeConfiguration Request for key HeartbeatInterval handled. Set data to " + request.Value);
					}
					else
					{
						bKeyHandled = true;
						ok = false;
						PrintMessageToDebugSp("ChangeConfiguration Request for key HeartbeatInterval failed. Can not process " + request.Value);
					}
				}

				if (bKeyHandled)
				{
					if (ok)
					{
						if (!_ocpp.SendResponse_ChangeConfiguration(request.MessageId, ChangeConfigurationResponseStatus.Accepted, out string errorMessage))
						{
							PrintMessageToDebugSp("ChangeConfiguration Request answer error: " + errorMessage);
						}
					}
					else
					{
						if (!_ocpp.SendResponse_ChangeConfiguration(request.MessageId, ChangeConfigurationResponseStatus.Rejected, out string errorMessage))
						{
							PrintMessageToDebugSp("ChangeConfiguration Request answer error: " + errorMessage);
						}
					}
				}
				else
				{
					if (!_ocpp.SendResponse_ChangeConfiguration(request.MessageId, ChangeConfigurationResponseStatus.NotSupported, out string errorMessage))
					{
						PrintMessageToDebugSp("ChangeConfiguration Request answer error: " + errorMessage);
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Answers with the requested keys and the unknown ones. It returns without a response when
		/// the client is null.
		/// </summary>
		private void HandleRequest_GetConfiguration(GetConfigurationRequest request)
		{
			try
			{
				if (_ocpp == null)
				{
					return;
				}
				if (_ocpp.SendResponse_GetConfiguration(request.MessageId, GetConfiguration(request.Key, out List<string> unknownKeys), unknownKeys, out string errorMessage))
				{
					PrintMessageToDebugSp("GetConfiguration Request answered.");
				}
				else
				{
					PrintMessageToDebugSp("GetConfiguration Request answer error: " + errorMessage);
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Regenerates the table first, so the reply reflects the current intervals and sampled
		/// types. Null keys return every entry. Unknown keys are listed once each even when
		/// repeated.
		/// </summary>
		private List<ConfigurationKey> GetConfiguration(System.Collections.Generic.ICollection<string> keys, out List<string> unknownKeys)
		{
			unknownKeys = new List<string>();
			List<ConfigurationKey> configKeys = new List<ConfigurationKey>();

			GenerateConfiguration();

			if (keys != null)
			{
				foreach (var key in keys)
				{
					if (GetConfigurationKey(key, out string value, out bool readOnly))
					{
						configKeys.Add(new ConfigurationKey()
						{
							Key = key,
							Value = value,
							Readonly = readOnly
						});
					}
					else
					{
						if (!unknownKeys.Contains(key))
						{
							unknownKeys.Add(key);
						}
					}
				}
			}
			else
			{
				configKeys = GetWholeConfiguration();
			}
			return configKeys;
		}

		private List<ConfigurationKey> GetWholeConfiguration()
		{
			List<ConfigurationKey> configKeys = new List<ConfigurationKey>();

			foreach (var pair in Configuration.Values)
			{
				configKeys.Add(new ConfigurationKey()
				{
					Key = pair.key,
					Value = pair.value.ToString(),
					Readonly = pair.readOnly,
				});
			}

			return configKeys;
		}

		/// <summary>
		/// Looks the key up with the dictionary's default comparer, so case must match exactly,
		/// unlike in ChangeConfiguration.
		/// </summary>
		private bool GetConfigurationKey(string key, out string value, out bool readOnly)
		{
			bool ret = false;
			readOnly = true;
			value = "";

			if (Configuration.ContainsKey(key))
			{
				ret = true;
				value = Configuration[key].value.ToString();
				readOnly = Configuration[key].readOnly;
			}

			return ret;
		}

		private void _ocpp_OnTransmission(TransmissionEventArgs Args)
		{
			// A leading '*' marks frames that were answers to an awaited request.
			var c = Args.WasAwaited ? "*" : "";
			if (Args.Direction == MessageDirection.FromBackend)
			{
				c += "FROM BACKEND <<-- ";
			}
			if (Args.Direction == MessageDirection.ToBackend)
			{
				c += "TO BACKEND -->> ";
			}

			if (!_DisableMessages)
			{
				string val = compName + " (" + compId + ") Messages$%&" + c + Args.Message;
				_spOutMessages?.SendValue(val);
			}
		}

		private void _ocpp_OnDebug(Sydefen.ComponentUtils.OcppClient.DebugEventArgs Args)
		{
			// Non-verbose client messages are also written to the error trace. Verbose ones are
			// shown only when Verbose is on.
			PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
		}

		private void _ocpp_OnConnection(Sydefen.ComponentUtils.OcppClient.ConnectionEventArgs Args)
		{
			PrintMessageToDebugSp("OCPP Connection changed -> " + Args.Connected.ToString());
			_spOutConnectionState?.SendValue(Args.Connected);
		}

		public override bool ShowInDataPointListWindow()
		{
			return false;
		}

		/// <summary>
		/// Formats "name (id) Debug$%&amp;message" for the debug output. verboseOnly messages are
		/// dropped unless Verbose is on. With traceLog, the same text is also written to the error
		/// trace.
		/// </summary>
		private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
		{
			if (!verboseOnly || Verbose)
			{
				string val = compName + " (" + compId + ") Debug$%&" + message;
				_spOutDebug?.SendValue(val);

				if (traceLog)
				{
					Sydefen.Definitions.SimpleTrace.Error("OcppClient: " + message);
				}
			}
		}

		/// <summary>
		/// Empty until SendValuesAfterAllComponentsAreTurnedOn caches them. Until then, output
		/// prefixes show no name or id.
		/// </summary>
		private string compId = "";
		private string compName = "";

		/// <summary>
		/// Passed by reference to the Modbus wrapper. InitOcppClient resets it to hold only the
		/// configured device id.
		/// </summary>
		private List<int> ActiveModbusDevices = new List<int>();

		/// <summary>
		/// Per connector, the time until which SendStartTransactionRequest returns true without
		/// sending. MinValue means no lock.
		/// </summary>
		private Dictionary<int, System.DateTime> StartTransactionTriggeredByRemoteRequestExpiration = new Dictionary<int, DateTime>();

		/// <summary>
		/// Per connector, the time until which the tag below replaces IdTag.
		/// </summary>
		private Dictionary<int, System.DateTime> RemoteStartTransactionIdTagExpiration = new Dictionary<int, DateTime>();
		private Dictionary<int, string> RemoteStartTransactionIdTag = new Dictionary<int, string>();

		/// <summary>
		/// Saves the transaction ids with string keys, for example connector 1 with id 42 becomes
		/// ("1", 42), so they survive a restart.
		/// </summary>
		private void RuntimeValuesStore()
		{
			SerializableStringLongKeyValuePairList val = new SerializableStringLongKeyValuePairList();
			foreach (var key in TransactionIds.Keys)
			{
				val.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(key.ToString(), TransactionIds[key])));
			}

			SetRTValue("TransactionIds", val);
		}

		/// <summary>
		/// Restores ids saved by RuntimeValuesStore, skipping keys that are not integers. When
		/// nothing was stored, the table keeps its current contents.
		/// </summary>
		private void RuntimeValuesLoad()
		{

			SerializableStringLongKeyValuePairList val = new SerializableStringLongKeyValuePairList();
			val = (SerializableStringLongKeyValuePairList)GetRTValue("TransactionIds");
			if (val != null)
			{
				TransactionIds.Clear();
				foreach (var item in val)
				{
					if (int.TryParse(item.Key, out int connector))
					{
						TransactionIds.Add(connector, (long)item.Value);
					}
				}
			}
		}

		public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
		{
			_RTConfigValues = acc;
		}

		public void DisconnectFromRTConfigDataStore()
		{
			_RTConfigValues = null;
		}

		ConfigDbAccessManager _RTConfigValues = null;

		/// <summary>
		/// Reads from the connected store under this component's AutoIncrementID. LoadConfigValues
		/// catches the exception raised when no store is connected.
		/// </summary>
		public object ConfigValuesLoad(string sName)
		{
			return _RTConfigValues.GetValue(AutoIncrementID, sName);
		}

		/// <summary>
		/// A no-op while no store is connected, so values set before connection are not persisted.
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
		/// Names of the values this component keeps in the runtime configuration store.
		/// </summary>
		public StringList GetPropertyNames()
		{
			StringList ret = new StringList();

			ret.Add("StationId");
			ret.Add("BootInfo");
			return ret;
		}

		/// <summary>
		/// Applies persisted values only when their type matches exactly. Missing or mistyped
		/// values, and a store that is not connected, leave the configured properties as they are.
		/// </summary>
		private void LoadConfigValues()
		{
			try
			{
				var val = ConfigValuesLoad("StationId");
				if (val != null && val.GetType() == typeof(string))
				{
					_Property_StationId = val as string;
				}

				val = ConfigValuesLoad("BootInfo");
				if (val != null && val.GetType() == typeof(BootInfo))
				{
					_Property_BootInfo = val as BootInfo;
				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Updates the table, publishes the id on "Connector N#SpNameSuffixCurrentTxId", and
		/// persists all ids. Every change survives a restart.
		/// </summary>
		private void SetTransactionId(int connector, long txId)
		{
			PrintMessageToDebugSp(string.Format("Connector {0}: SetTransactionId({1})", connector, txId));
			if (!TransactionIds.ContainsKey(connector))
			{
				TransactionIds.Add(connector, txId);
			}
			else
			{
				TransactionIds[connector] = txId;
			}

			var sp = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0} {1}#{2}", "Connector", connector, "SpNameSuffixCurrentTxId"));
			sp?.SendValue(txId);

			RuntimeValuesStore();
		}

		/// <summary>
		/// Returns -1 when the connector has no entry, the same value used for "no transaction".
		/// </summary>
		private long GetTransactionId(int connector, bool printId = false)
		{
			if (TransactionIds.ContainsKey(connector))
			{
				if (printId)
				{
					PrintMessageToDebugSp(string.Format("Connector {0}: GetTransactionId() -> {1}", connector, TransactionIds[connector]));
				}
				return TransactionIds[connector];
			}
			else
			{
				if (printId)
				{
					PrintMessageToDebugSp(string.Format("Connector {0}: GetTransactionId() -> transaction id not found", connector));
				}
				return -1;
			}
		}

		/// <summary>
		/// All Modbus channels built at init, handed to the wrapper as its register map.
		/// </summary>
		List<ModbusChannel> ModbusChannels = new List<ModbusChannel>();
		Dictionary<string, ModbusChannel> ModbusChannelsByName = new Dictionary<string, ModbusChannel>();
		/// <summary>
		/// Channel id to Modbus channel, used by SetOutput and the delayed writes to find the write
		/// target.
		/// </summary>
		Dictionary<int, ModbusChannel> ChannelIdToModbusChannelMap = new Dictionary<int, ModbusChannel>();
		Dictionary<long, Channel> ChannelIdToChannelMap = new Dictionary<long, Channel>();

		Dictionary<byte, Dictionary<ModbusFunction, FunctionSpecificBlockInformation>> ReadBlocks = new Dictionary<byte, Dictionary<ModbusFunction, FunctionSpecificBlockInformation>>();

		/// <summary>
		/// Types the backend may select through MeterValuesSampledData.
		/// </summary>
		private List<string> SupportedMeassurementTypes = new List<string>()
		{
			{ "Voltage" },{ "Current.Import" },{ "Power.Active.Import" },{ "Energy.Active.Import.Register" },
		};

		/// <summary>
		/// Active selection. It filters GetMeterValues and is reported as MeterValuesSampledData.
		/// </summary>
		private List<string> SelectedMeassurementTypes = new List<string>()
		{
			{ "Voltage" },{ "Current.Import" },{ "Power.Active.Import" },{ "Energy.Active.Import.Register" },
		};
		/// <summary>
		/// Keyed "Modbus#Root#Child" to resolve mirror writes in SpHandler_ModbusValueReceived.
		/// </summary>
		Dictionary<string, ModbusChannel> ModbusChannelsBySpName = new Dictionary<string, ModbusChannel>();

		public override bool IsConnection()
		{
			return true;
		}

		public override int GetComponentLicenseValue()
		{
			return 150;
		}

		/// <summary>
		/// Filled by CreateSps. _modbus_OnUpdateRegister uses it to resolve "Root#Child*" output
		/// names.
		/// </summary>
		private Dictionary<int, Channel> Rootchannels = new Dictionary<int, Channel>();

		/// <summary>
		/// Channel id to connector number, only for channels under a mapped root.
		/// </summary>
		private Dictionary<long, int> _ChannelToConnectorMap = new Dictionary<long, int>();
		private Dictionary<int, int> RootIdsToConnectorIds = new Dictionary<int, int>();
		private Dictionary<int, int> ConnectorIdsToRootIds = new Dictionary<int, int>();
		/// <summary>
		/// Starts at 1 and is recomputed at every init from the number of "Connector" roots.
		/// </summary>
		private int ConnectorCount = 1;
		private void FillChannelMap()
		{
		}

		#endregion

		#endregion
	}
}
