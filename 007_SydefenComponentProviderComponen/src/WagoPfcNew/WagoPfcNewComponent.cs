/*
 * Runs a Modbus master for a set of configured channels. Each channel becomes one or more shared
 * properties, and a low-priority background thread keeps reading register blocks into those
 * properties. Values that arrive on the properties are queued as write requests and sent to the
 * device. The handlers and the thread talk only through volatile flags and the _WriteRequests
 * queue, and the queue is drained under lockWrite. The expected order is InitStaticProperties,
 * then InitDynamicProperties and AfterLoad, which builds the property-name map. After that,
 * SendValuesAfterAllComponentsAreTurnedOn starts InitModbus, which connects, builds ReadBlocks and
 * starts the thread. CleanUp stops the thread and closes the link whenever the component is turned
 * off, disposed or leaves simulation.
 */
namespace Sydefen.ComponentProvider.Components.WagoPfcNew{
	using Sydefen.Component.Definitions;
	using Sydefen.Component.Definitions.Communication;
	using Sydefen.Definitions;
	using Sydefen.Definitions.Serializable;
	using Sydefen.Definitions.DataPoint;
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Data;
	using System.Threading;
	using Sydefen.Utils;
	using Sydefen.Utils.Conversion;
	using Sydefen.Utils.Settings;
	using Sydefen.Component.Definitions.BlockData;
	using Sydefen.ComponentUtils.Modbus;
	using Sydefen.ComponentProvider.Components.ModbusNew;
	using Sydefen.Definitions.Modbus;
	using Sydefen.Definitions.Info;
	using System.Threading.Tasks;
	


	public class WagoPfcNewComponent : SydefenComponent
		{
		/// <summary>
		/// Delay passed to ModbusHelperFunctions.UpdateRegisterValue during the first read cycle
		/// only; later cycles pass 0. InitStaticProperties replaces the default of 20 with the
		/// editor or server configuration value when that value is not null.
		/// </summary>
		private int _spUpdateDelayOnInit = 20;
		private bool _DEBUGMODE = false;
		/// <summary>
		/// Runtime copy of the DriverOnOff property. The handlers for manual requests and channel
		/// writes return early while it is false, and SendValuesAfterAllComponentsAreTurnedOn only
		/// starts InitModbus when it is true.
		/// </summary>
		private bool _DriverOn = true;
		/// <summary>
		/// Set by ModbusOpen and by connection events, and cleared by ModbusClose.
		/// CheckAndReenableConnection returns it, so it decides whether the polling thread reads or
		/// sends in a given loop.
		/// </summary>
		private bool _Connected = false;

		/// <summary>
		/// True while AutoDisconnect has closed the link between loop iterations.
		/// TemporaryDisconnection_Connect reopens the link only when this flag is set.
		/// </summary>
		private bool _TemporaryDisconnected = false;

		/// <summary>
		/// Maps every value and factor shared-property name to the string ID of its channel.
		/// FillChannelMap rebuilds it, and the channel handlers use it to find the channel behind
		/// an incoming value. Unit and device properties are not in it.
		/// </summary>
		private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();

		private Thread _UpdateThread = null;
		/// <summary>
		/// Set only when the driver is switched off through its shared property. InitModbus waits
		/// on it, so a reconnect does not start while that close is still running.
		/// </summary>
		private Task _CleanUpTask = null;
		/// <summary>
		/// These flags are written by shared-property handlers and trigger methods on other threads
		/// and read by the polling thread without locks; volatile makes each write visible to the
		/// loop on its next pass.
		/// </summary>
		private volatile bool _StopRequested = false;
		private volatile bool _CyclicUpdate = false;
		private volatile bool _CyclicSend = false;
		private volatile bool _ManualChannelReadRequested = false;
		private volatile bool _ManualChannelSendRequested = false;
		/// <summary>
		/// Both delays are in seconds; the polling loop multiplies them by 1000 before comparing
		/// against elapsed tick counts.
		/// </summary>
		private volatile int _CyclicUpdateDelay = 0;
		private volatile int _CyclicSendDelay = 0;
		/// <summary>
		/// True while one pass of the polling loop body is running. CleanUp polls it to decide
		/// whether to wait longer or abort the thread.
		/// </summary>
		private volatile bool _UpdateThreadWorking = false;


		private ComponentUtils.Modbus.ModbusMasterWrapper _Modbus = null;

		/// <summary>
		/// Fixed control and status properties. The In and InOut ones are bound to handler methods
		/// in InitStaticProperties, and the Out ones are only ever sent.
		/// </summary>
		private SharedProperty _SPInSingleRequest = null;
		private SharedProperty _SPInOutCyclicRequest = null;
		private SharedProperty _SPInOutCyclicRequestDelay = null;
		private SharedProperty _SPInSingleSend = null;
		private SharedProperty _SPInOutCyclicSend = null;
		private SharedProperty _SPInOutCyclicSendDelay = null;
		private SharedProperty _SPOutDebug = null;
		private SharedProperty _SPOutConnected = null;
		private SharedProperty _SPInOutDriverOnOff = null;
		private SharedProperty _SPOutUpdateTime = null;
		private SharedProperty _SPOutUpdateInProgress = null;
		private SharedProperty _SPOutWriteAllTime = null;
		private SharedProperty _SPOutWriteAllInProgress = null;
		private SharedProperty _SPOutPingState = null;


		/// <summary>
		/// Read plan keyed first by device ID and then by Modbus function, each entry holding its
		/// register blocks and the channels decoded from them. InitModbus builds it from the
		/// readable channels.
		/// </summary>
		private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> ReadBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();
		/// <summary>
		/// Write plan with the same shape as ReadBlocks. PrepareWriteBlocks rebuilds it whenever a
		/// write request or a read result asks for it.
		/// </summary>
		private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> WriteBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();

		/// <summary>
		/// Pending single writes. Handlers, WriteBlock and SendAllValidChannels enqueue under a
		/// lock on the queue, and PerformAssynchronousWriteRequests dequeues.
		/// </summary>
		private System.Collections.Generic.Queue<ModbusWriteRequest> _WriteRequests = new System.Collections.Generic.Queue<ModbusWriteRequest>();

		private object lockBlocks = new object();
		/// <summary>
		/// Serializes PerformAssynchronousWriteRequests, which runs both from the polling thread
		/// and from UpdateChannels between block reads.
		/// </summary>
		private object lockWrite = new object();

		/// <summary>
		/// Devices whose blocks and queued writes are processed; other device IDs are skipped when
		/// reading and dropped when writing. The list is persisted as a runtime value.
		/// </summary>
		private List<int> ActiveDevices = new List<int>();
		/// <summary>
		/// Every distinct device ID found on the channels. It is filled in
		/// SendValuesAfterAllComponentsAreTurnedOn and used to publish device activation and state
		/// properties.
		/// </summary>
		private List<int> AllDevices = new List<int>();
		/// <summary>
		/// Devices that had a failed request in the current read cycle. UpdateChannels compares it
		/// with the previous cycle's copy and publishes a device state only when the membership
		/// changes.
		/// </summary>
		private List<int> ErrorneousDevices = new List<int>();
		

#region ModbusProperties

		/// <summary>
		/// Each accessor below reads or writes the component property store under the key
		/// registered in InitStaticProperties. The getters use direct casts, so a stored value of
		/// another type throws InvalidCastException.
		/// </summary>
		public bool _Property_DriverOnOff
			{
			get{ return (bool)GetValue("DriverOnOff"); }
			set{ this.SetValue("DriverOnOff", value);}
			}

		public int _Property_Timeout
			{
			get{ return (int)GetValue("TimeOut"); }
			set{ this.SetValue("TimeOut", value);}
			}

		public byte _Property_DeviceId
			{
			get{ return (byte)GetValue("DeviceId"); }
			set{ this.SetValue("DeviceId", value);}
			}

		public bool _Property_AutoDisconnect
			{
			get{ return (bool)GetValue("AutoDisconnect"); }
			set{ this.SetValue("AutoDisconnect", value);}
			}

		public int _Property_UpdateDelay
			{
			get{ return (int)GetValue("AutoUpdateDelay"); }
			set{ this.SetValue("AutoUpdateDelay", value);}
			}

		public int _Property_SendDelay
			{
			get{ return (int)GetValue("AutoSendDelay"); }
			set{ this.SetValue("AutoSendDelay", value);}
			}

		public bool _Property_AutoUpdateAutoStart
			{
			get{ return (bool)GetValue("AutoUpdateAutoStart"); }
			set{ this.SetValue("AutoUpdateAutoStart", value);}
			}

		public bool _Property_AutoSendAutoStart
			{
			get{ return (bool)GetValue("AutoSendAutoStart"); }
			set{ this.SetValue("AutoSendAutoStart", value);}
			}

		public ModbusChannelList _Property_Channels
			{
			get{ return (ModbusChannelList)GetValue("Channels"); }
			set{ this.SetValue("Channels", value);}
			}

		public Connection _Property_Connection
			{
			get{ return (Connection)GetValue("Connection"); }
			set{ this.SetValue("Connection", value);}
			}

		public bool _Property_UseLegacy
			{
			get{ return (bool)GetValue("UseLegacy"); }
			set{ this.SetValue("UseLegacy", value);}
			}

		public bool _Property_UseBlockRead
			{
			get{ return (bool)GetValue("UseBlockRead"); }
			set{ this.SetValue("UseBlockRead", value);}
			}

		public int _Property_MaxBlockSize
			{
			get{ return (int)GetValue("MaxBlockSize"); }
			set{ this.SetValue("MaxBlockSize", value);}
			}

		public bool _Property_OnlyReadConnectedObjects
			{
			get{ return (bool)GetValue("OnlyReadConnectedObjects"); }
			set{ this.SetValue("OnlyReadConnectedObjects", value);}
			}

		public bool _Property_ImmediateSendOnChange
			{
			get{ return (bool)GetValue("ImmediateSendOnChange"); }
			set{ this.SetValue("ImmediateSendOnChange", value);}
			}

		public bool _Property_UseBlockWrite
			{
			get{ return (bool)GetValue("UseBlockWrite"); }
			set{ this.SetValue("UseBlockWrite", value);}
			}

#endregion ModbusProperties
		

#region Init

		/// <summary>
		/// Loads the init delay from the editor or server configuration and registers every
		/// configurable property with its default. It then creates the fixed status and control
		/// shared properties, binding the input ones to their handler methods.
		/// </summary>
		public override void InitStaticProperties()
			{
			base.InitStaticProperties();
			object temp = null;
			if(AppFunctions.IsEditor())
				{
				temp = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
				}
			else if(AppFunctions.IsServer())
				{
				temp = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
				}
			// Outside the editor and server, or when the setting is null, the field keeps its
			// default of 20.
			if(temp != null)
				{
				_spUpdateDelayOnInit = Convert.ToInt32(temp);
				}

			// Channels is flagged DesignMode and NoDatasaving. The other properties are plain
			// Normal properties; TimeOut defaults to 5000 and MaxBlockSize to 120.
			AddProperty("Channels",						typeof(ModbusChannelList),	(ushort)(PropertyType.DesignMode | PropertyType.NoDatasaving),	new ModbusChannelList());
			AddProperty("Connection",						typeof(Connection),			(ushort)(PropertyType.Normal),		new Connection()	{ConnectionType = ConnectionTypes.TCP});
			AddProperty("DeviceId",						typeof(byte),				(ushort)(PropertyType.Normal),		(byte)1);
			AddProperty("UseBlockRead",					typeof(bool),				(ushort)(PropertyType.Normal),		true);
			AddProperty("UseLegacy",						typeof(bool),				(ushort)(PropertyType.Normal),		false);
			AddProperty("UseBlockWrite",					typeof(bool),				(ushort)(PropertyType.Normal),		true);
			AddProperty("OnlyReadConnectedObjects",		typeof(bool),				(ushort)(PropertyType.Normal),		true);

			AddProperty("TimeOut",							typeof(int),				(ushort)(PropertyType.Normal),		5000);
			AddProperty("MaxBlockSize",					typeof(int),				(ushort)(PropertyType.Normal),		120);

			AddProperty("AutoDisconnect",					typeof(bool),				(ushort)(PropertyType.Normal),		false);
			AddProperty("AutoUpdateDelay",					typeof(int),				(ushort)(PropertyType.Normal),		1);
			AddProperty("AutoUpdateAutoStart",				typeof(bool),				(ushort)(PropertyType.Normal),		true);
			AddProperty("AutoSendDelay",					typeof(int),				(ushort)(PropertyType.Normal),		1);
			AddProperty("AutoSendAutoStart",				typeof(bool),				(ushort)(PropertyType.Normal),		true);

			AddProperty("ImmediateSendOnChange",			typeof(bool),				(ushort)(PropertyType.Normal),		true);

			AddProperty("DriverOnOff",						typeof(bool),				(ushort)(PropertyType.Normal),		false);
			
			// Output-only status points: read and write-all durations in ticks, plus busy flags
			// for each.
			_SPOutUpdateTime = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "LastReadTime", typeof(uint), null, true);
			_SPOutUpdateInProgress = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "UpdateInProgress", typeof(bool), null, true);
			_SPOutWriteAllTime = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "LastWriteAllTime", typeof(uint), null, true);
			_SPOutWriteAllInProgress = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "WriteAllTimeInProgress", typeof(bool), null, true);

			// The request and send inputs accept either a plain bool or a DataPointBooleanValue;
			// the delay inputs accept ushort.
			_SPInSingleRequest			= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SingleRequestAllChannels",		new Type[] { typeof(bool), typeof(DataPointBooleanValue) },	new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformSingleRequestAllChannels), null, true, false);
			_SPInOutCyclicRequest		= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "CyclicRequestAllChannels",		typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },	new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformCyclicRequestAllChannels), null, true, false);
			_SPInOutCyclicRequestDelay	= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "CyclicRequestDelay",			typeof(ushort), new Type[] { typeof(ushort) },								new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformCyclicRequestDelay), null, true, false);
			_SPInSingleSend				= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SingleSendAllChannels",		new Type[] { typeof(bool), typeof(DataPointBooleanValue) },	new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformSingleSendAllChannels), null, true, false);
			_SPInOutCyclicSend			= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "CyclicSendAllChannels",		typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },	new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformCyclicSendAllChannels), null, true, false);
			_SPInOutCyclicSendDelay		= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "CyclicSendDelay",			typeof(ushort), new Type[] { typeof(ushort) },								new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_PerformCyclicSendDelay), null, true, false);
			_SPOutDebug					= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Debug"				, typeof(string), null, true);
			_SPOutConnected				= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Connected"			, typeof(bool), null, true);
			_SPInOutDriverOnOff			= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpDriverOnOff"	, typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_DriverOnOff), null, true, false);
			_SPOutPingState				= SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "PingState", typeof(bool), null, true);
			}

		/// <summary>
		/// Runs once all components are on. It gives every channel the component's DeviceId and
		/// starts the connection in the background when the driver is on. It then restores the
		/// active devices, publishes units and activation states, and seeds the cyclic read and
		/// send flags and delays from their properties.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
			{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			
			// After this loop all channels carry the same device ID, so AllDevices, which is built
			// further down, ends up with at most one entry.
			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				channel.DeviceID = _Property_DeviceId;
				}

			if(_DriverOn)
				{
				// InitModbus opens the connection and can wait on a pending cleanup and sleep in
				// ModbusClose, so it runs on a task instead of blocking startup.
				Task.Factory.StartNew(() => { InitModbus(); });
				}
			else
				{
				_SPOutConnected.SendValue(new DataPointBooleanValue(false));
				_SPOutPingState.SendValue(new DataPointBooleanValue(false));				
				}

			// Must run before the device loop below, because that loop publishes each device's
			// activation state from ActiveDevices.
			RuntimeValuesLoad();

			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				if(!AllDevices.Contains(channel.DeviceID))
					{
					this.AllDevices.Add(channel.DeviceID);
					}

				// Unit property names follow InitDynamicProperties: index 0 for a single-count
				// channel, and indexes 1 to Count for a multi-count one. For example, a channel
				// with Count 3 publishes its unit to the properties for 1, 2 and 3.
				if(channel.Count == 1)
					{
					SharedProperty unitSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), 0));
					if(unitSp != null)
						{
						unitSp.SendValue(channel.Unit);
						}
					}
				else
					{
					for(int i=0; i<channel.Count; i++)
						{
						SharedProperty unitSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), i+1));
						if(unitSp != null)
							{
							unitSp.SendValue(channel.Unit);
							}
						}
					}
				}

			foreach(int deviceId in AllDevices)
				{
				SharedProperty deviceSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceDeActivation"));
				if(deviceSp != null)
					{
					deviceSp.SendValue(ActiveDevices.Contains(deviceId));
					}
				}

			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverOn));

			// The runtime cyclic flags and delays start from the AutoStart and Delay properties
			// and are echoed to their InOut shared properties, so displays start in line with the
			// driver.
			_CyclicUpdate = this._Property_AutoUpdateAutoStart;
			_SPInOutCyclicRequest.SendValue(_CyclicUpdate);
			_CyclicUpdateDelay = this._Property_UpdateDelay;
			_SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);

			_CyclicSend = this._Property_AutoSendAutoStart;
			_SPInOutCyclicSend.SendValue(_CyclicSend);
			_CyclicSendDelay = this._Property_SendDelay;
			_SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);
			}

		/// <summary>
		/// Copies the timeout before starting the task so the lambda keeps that value. CleanUp then
		/// waits up to timeout plus 2000 ms, which is 7000 ms for the default of 5000.
		/// </summary>
		public override void SimulationOff()
			{
			int temp = this._Property_Timeout;
			Task.Factory.StartNew(() => { CleanUp(temp + 2000); });
			base.SimulationOff();
			}

		/// <summary>
		/// Stops the polling thread and releases the connection. It sets _StopRequested and polls
		/// _UpdateThreadWorking every 100 ms until it drops or maxWait runs out, and aborts the
		/// thread only if it is still busy after that. Clearing _UpdateThread lets a later
		/// InitModbus start a fresh thread, and that is also the point where _StopRequested is
		/// reset to false.
		/// </summary>
		private void CleanUp(int maxWait)
			{
			try
				{
				_StopRequested = true;
				int startTime = System.Environment.TickCount;
				while(	this._UpdateThreadWorking
						&& !TimeFunctions.IsTimeoutEllapsed(startTime, maxWait))
					{
					Thread.Sleep(100);
					}

				if(this._UpdateThreadWorking && _UpdateThread != null)
					{
					_UpdateThread.Abort();
					}
				_UpdateThread = null;
				
				// Close and dispose failures are swallowed here so they do not reach the outer
				// handler. _Modbus is set to null so that later code sees no open wrapper.
				try
					{
					this.ModbusClose();
					this._Modbus?.Dispose();
					this._Modbus = null;
					}
				catch
					{
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		/// <summary>
		/// Builds a localized display name from the property name's suffix and copies it onto the
		/// shared property when both exist. For example, "Pump_Suffix_Unit" becomes the unit folder
		/// text, "#", then "Pump" followed by the localized unit suffix. A name containing
		/// "Devices#" also gets that segment localized. Null or empty input returns with nothing
		/// changed.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
			{
			if(string.IsNullOrEmpty(spName) || spinf == null)
				{
				return;
				}
			SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
			if(spName.EndsWith("Suffix_DeviceState"))
				{
				spinf.DisplayName = spName.Replace("Suffix_DeviceState", PDRes.GetString("Modbus.Suffix_DeviceState"));
				}
			else if(spName.EndsWith("Suffix_DeviceDeActivation"))
				{
				spinf.DisplayName = spName.Replace("Suffix_DeviceDeActivation", PDRes.GetString("Modbus.Suffix_DeviceDeActivation"));
				}
			else if(spName.EndsWith("_Suffix_Unit"))
				{
				spinf.DisplayName = PDRes.GetString("Modbus.FolderUnit") + "#" + spName.Replace("_Suffix_Unit", PDRes.GetString("Modbus.Suffix_Unit"));
				}
			else if(spName.EndsWith("_Suffix_ValueFactor"))
				{
				spinf.DisplayName = PDRes.GetString("Modbus.FolderValueFactor") + "#" + spName.Replace("_Suffix_ValueFactor", PDRes.GetString("Modbus.Suffix_ValueFactor"));
				}
			else
				{
				// Any name without a known suffix is treated as a value point and placed in the
				// value folder.
				spinf.DisplayName = PDRes.GetString("Modbus.FolderValue") + "#" + spName;
				}

			if(spName.Contains("Devices#"))
				{
				spinf.DisplayName = spinf.DisplayName.Replace("Devices#", PDRes.GetString("Modbus.Suffix_Devices") + "#");
				}

			if(sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
				{
				sp.DisplayName = spinf.DisplayName;
				}
			}

		/// <summary>
		/// Creates the per-channel shared properties. Monitoring and watching byte channels get one
		/// property regardless of Count. Other non-bit channels get a value property, an optional
		/// factor property and a unit property for each register index. Bit-access channels get 16
		/// properties per register, one per bit of a 16-bit Modbus register, so a bit-access
		/// channel with Count 3 yields 48. Each distinct device ID then gets an activation property
		/// and a state property.
		/// </summary>
		public override void InitDynamicProperties()
			{
			base.InitDynamicProperties();

			List<int> deviceIds = new List<int>();

			foreach(ModbusChannel channel in _Property_Channels.Values)
				{
				if(!deviceIds.Contains(channel.DeviceID))
					{
					deviceIds.Add(channel.DeviceID);
					}

				if(			ModbusValueTypes.MonitoringByte == channel.ValueType 
						||	ModbusValueTypes.WatchingByte == channel.ValueType)
					{
					SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceived), null, false, false);
					}
				else if(!channel.IsBitAccess())
					{
					// A single-count channel uses the plain channel name with index 0 for its
					// factor and unit properties. A multi-count channel numbers its properties
					// from 1 to Count.
					if(channel.Count == 1)
						{
						SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceived), null, false, false);
						if(HelperFunctions.ChannelSupportsFactor(channel.ValueType))
							{
							SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), channel.GetTypeSendingFactor(), channel.GetTypeReceivingFactor(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceivedFactor), null, false, false);
							}
						// Unit properties are created without a receive handler, so incoming
						// values on them are not acted on.
						SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetUnitSpName(channel.GetName(), 0), typeof(string), null, null, null, false, false);
						}
					else
						{
						for(int i=1; i<=channel.Count; i++)
							{
							SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceived), null, false, false);
							if(HelperFunctions.ChannelSupportsFactor(channel.ValueType))
								{
								SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetFactorValueSpName(channel.GetName(), i), channel.GetTypeSendingFactor(), channel.GetTypeReceivingFactor(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceivedFactor), null, false, false);
								}
							SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetUnitSpName(channel.GetName(), i), typeof(string), null, null, null, false, false);
							}
						}
					}
				else
					{
					// Bit-access properties all share SPHandler_ChannelReceived; the handler tells
					// them apart by name through the channel map.
					if(channel.Count == 1)
						{
						for(int i=0; i<16; i++)
							{
							SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceived), null, false, false);
							}
						}
					else
						{
						for(int i=1; i<=channel.Count; i++)
							{
							for(int j=0; j<16; j++)
								{
								SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j), channel.GetTypeSending(), channel.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(this.SPHandler_ChannelReceived), null, false, false);
								}
							}
						}
					}
				}

			foreach(int deviceId in deviceIds)
				{
				// The activation property is writable and routed to SpHandler_DeviceActivation.
				// The state property is output-only and is set by UpdateChannels.
				SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceDeActivation"), typeof(bool), new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_DeviceActivation), null, false, false);
				SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID), HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceState"), typeof(bool), null, null, null, false, false);
				}
			}


		/// <summary>
		/// Called after the configuration is loaded. It copies the update delay into its runtime
		/// field, links each channel to the SPID of the property with the channel's Name, and reads
		/// the driver on/off state. It rebuilds the name-to-channel map last, because that map
		/// needs the loaded channel list.
		/// </summary>
		public override void AfterLoad()
			{
			base.AfterLoad();

			this._CyclicUpdateDelay = this._Property_UpdateDelay;
			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
				if(sp != null)
					{
					channel.SPID = sp.SPID;
					}
				}

			_DriverOn = _Property_DriverOnOff;

			FillChannelMap();
			}
		
		/// <summary>
		/// Stops the thread and closes the connection in the same way as TurnOff, without waiting
		/// for the task to finish.
		/// </summary>
		public override void Dispose()
			{
			int temp = this._Property_Timeout;
			Task.Factory.StartNew(() => { CleanUp(temp + 2000); });
			base.Dispose();
			}

		/// <summary>
		/// Only refreshes _DriverOn from its property; the connection itself is started later in
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
			{
			base.TurnOn();
			_DriverOn = _Property_DriverOnOff;
			}

		public override void TurnOff()
			{
			int temp = this._Property_Timeout;
			Task.Factory.StartNew(() => { CleanUp(temp + 2000); });			
			base.TurnOff();
			}
#endregion Init




#region Trigger


		/// <summary>
		/// Lets the base class handle the property change first. Only when it returns false is the
		/// change dispatched by internal name to a specific handler. Names that match no branch
		/// return false.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
			{
			bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if(!retVal)
				{
				if(sInternalPropertyName == "DriverOnOff")
					{
					retVal = this.TriggerDriverOnOff(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "UseLegacy")
					{
					retVal = this.TriggerUseLegacy(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "AutoDisconnect")
					{
					retVal = this.TriggerAutoDisconnect(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "DeviceId")
					{
					retVal = this.TriggerDeviceId(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "Channels")
					{
					retVal = this.TriggerChannelsChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "AutoUpdateDelay")
					{
					retVal = this.TriggerUpdateDelayChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "ImmediateSendOnChange")
					{
					retVal = this.TriggerImmediateWriteValues(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "AutoUpdateAutoStart")
					{
					retVal = this.TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "AutoSendDelay")
					{
					retVal = this.TriggerSendDelayChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "AutoSendAutoStart")
					{
					retVal = this.TriggerAutoSendAutoStartChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "TimeOut")
					{
					retVal = this.TriggerTimeoutChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "MaxBlockSize")
					{
					retVal = this.TriggerMaxBlockSize(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "Connection")
					{
					retVal = this.TriggerConnectionChanged(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "UseBlockRead")
					{
					retVal = this.TriggerUseBlockRead(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "UseBlockWrite")
					{
					retVal = this.TriggerUseBlockWrite(value, ref errorMessage);
					}
				else if(sInternalPropertyName == "OnlyReadConnectedObjects")
					{
					retVal = this.TriggerOnlyReadConnectedObjects(value, ref errorMessage);
					}
				}
			return retVal;
			}




		/// <summary>
		/// Each trigger helper below follows the same pattern: it converts the incoming value and
		/// stores it in its property. On success it returns true; on an exception it traces the
		/// error, copies the message to ErrorMessage and returns false.
		/// </summary>
		private bool TriggerUseLegacy(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_UseLegacy = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerConnectionChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_Connection = (Connection)Value;
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerOnlyReadConnectedObjects(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_OnlyReadConnectedObjects = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerUseBlockWrite(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_UseBlockWrite = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerUseBlockRead(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_UseBlockRead = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		/// <summary>
		/// Uses a direct bool cast, so a boxed value of any other type throws and returns false
		/// instead of being converted. Unlike the shared-property handler, this only updates the
		/// flag and does not open or close the connection.
		/// </summary>
		public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_DriverOnOff = (bool)Value;
				this._DriverOn = _Property_DriverOnOff;
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		/// <summary>
		/// A null value returns false without setting ErrorMessage. The direct int cast rejects any
		/// boxed type other than int.
		/// </summary>
		private bool TriggerMaxBlockSize(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			if(Value != null)
				{
				try
					{
					this._Property_MaxBlockSize = (int)Value;
					retVal = true;
					}
				catch(Exception exc)
					{
					SimpleTrace.Error(exc.ToString());
					ErrorMessage = exc.Message;
					}
				}
			return retVal;
			}

		private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			if(Value != null)
				{
				try
					{
					this._Property_Timeout = (int)Value;
					retVal = true;
					}
				catch(Exception exc)
					{
					SimpleTrace.Error(exc.ToString());
					ErrorMessage = exc.Message;
					}
				}
			return retVal;
			}

		private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerImmediateWriteValues(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_ImmediateSendOnChange = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}
		
		/// <summary>
		/// Convert.ToInt16 throws OverflowException for values outside -32768 to 32767, for example
		/// 40000, and the method then returns false. On success the running poll loop uses the new
		/// delay on its next timer check.
		/// </summary>
		private bool TriggerUpdateDelayChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_UpdateDelay = Convert.ToInt16(Value);
				this._CyclicUpdateDelay = this._Property_UpdateDelay;
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerAutoSendAutoStartChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_AutoSendAutoStart = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				// Same conversion rule as the update delay, and the new value takes effect on the
				// polling thread's next send timer check.
				this._Property_SendDelay = Convert.ToInt16(Value);
				this._CyclicSendDelay = this._Property_SendDelay;
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		/// <summary>
		/// The unbox cast succeeds only for a boxed byte; an int holding 1, for example, throws and
		/// returns false.
		/// </summary>
		private bool TriggerDeviceId(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_DeviceId = (byte)Value;
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		private bool TriggerAutoDisconnect(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				this._Property_AutoDisconnect = Convert.ToBoolean(Value);
				retVal = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			return retVal;
			}

		/// <summary>
		/// The map is rebuilt from the current channel property even when trimming failed, so it
		/// always matches what _Property_Channels holds at that moment.
		/// </summary>
		private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
			{
			bool retVal = false;
			try
				{
				ModbusChannelList newList = (ModbusChannelList) Value;
				retVal = this.SetDynamicSharedProperties(newList);
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				ErrorMessage = exc.Message;
				}
			this.FillChannelMap();
			return retVal;
			}


		/// <summary>
		/// Mirrors the property naming in InitDynamicProperties so that each value and factor
		/// property maps to its channel ID. Dictionary.Add throws ArgumentException on a repeated
		/// name, for example two channels that produce the same property name, and the map is then
		/// left partly filled.
		/// </summary>
		private void FillChannelMap()
			{
			this._spNameMapToChannelId.Clear();
			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				if(channel.ValueType == ModbusValueTypes.MonitoringByte || channel.ValueType == ModbusValueTypes.WatchingByte)
					{
					this._spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
					}
				else if(!channel.IsBitAccess())
					{
					if(channel.Count == 1)
						{
						this._spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
						if(HelperFunctions.ChannelSupportsFactor(channel.ValueType))
							{
							this._spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), channel.ID.ToString());
							}
						}
					else
						{
						for(int i=1; i<=channel.Count; i++)
							{
							this._spNameMapToChannelId.Add(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.ID.ToString());
							if(HelperFunctions.ChannelSupportsFactor(channel.ValueType))
								{
								this._spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(channel.GetName(), i), channel.ID.ToString());
								}
							}
						}
					}
				else
					{
					if(channel.Count == 1)
						{
						for(int i=0; i<16; i++)
							{
							this._spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.ID.ToString());
							}
						}
					else
						{
						for(int i=1; i<=channel.Count; i++)
							{
							for(int j=0; j<16; j++)
								{
								this._spNameMapToChannelId.Add(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j), channel.ID.ToString());
								}
							}
						}
					}
				}
			}

		/// <summary>
		/// Hands the old and new channel lists, the handlers and the property collection to the
		/// trimmer, which adjusts the dynamic properties to the new list. An exception is traced
		/// and reported as false.
		/// </summary>
		private bool SetDynamicSharedProperties(ModbusChannelList newList)
			{
			bool retVal = true;
			try
				{
				ModbusChannelSharedPropertyCandidateListTrimmer.Trim(
					new GetComponentIDDelegate(this.GetID),
					this.SharedProperties,
					new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelReceived),
					new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelReceivedFactor),
					new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_DeviceActivation),
					newList,
					this._Property_Channels,
					ComponentCommunicationFacade.Singleton
					);
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				retVal = false;
				}
			return retVal;
			}


		/// <summary>
		/// Only sets a flag. The polling thread picks it up on its next pass, which is at most one
		/// 50 ms sleep plus the current work away, and clears it after the read attempt.
		/// </summary>
		private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			if(!this._DriverOn)
				{
				return;
				}
			try
				{
				this._ManualChannelReadRequested = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		/// <summary>
		/// Values that are not boolean are ignored without a message; the polling thread reads the
		/// new flag on its next pass.
		/// </summary>
		private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			try
				{
				if(SydefenValueChecker.IsBoolean(value))
					{
					this._CyclicUpdate = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			try
				{
				if(SydefenValueChecker.IsNumeric(value))
					{
					// Convert.ToUInt16 throws for negative values or values above 65535; the error
					// is traced and the previous delay stays in effect.
					this._CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			if(!this._DriverOn)
				{
				return;
				}
			try
				{
				this._ManualChannelSendRequested = true;
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		/// <summary>
		/// Acts only on transitions. Turning on starts InitModbus in the background. Turning off
		/// publishes disconnected and ping false, then starts CleanUp and keeps its task so a
		/// following InitModbus waits for it. _DriverOn changes after the tasks are started, and a
		/// repeated value does nothing but reassign the flag.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			try
				{
				if(SydefenValueChecker.IsBoolean(value))
					{
					bool newValue = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
					if(newValue == true && this._DriverOn == false)
						{
						Task.Factory.StartNew(() => { InitModbus(); });
						}
					else if(newValue == false && this._DriverOn == true)
						{
						_SPOutConnected.SendValue(new DataPointBooleanValue(false));
						_SPOutPingState.SendValue(new DataPointBooleanValue(false));						
						
						int temp = this._Property_Timeout;
						this._CleanUpTask = Task.Factory.StartNew(() => { CleanUp(temp + 2000); });
						}
					this._DriverOn = newValue;
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error("Modbus SPHandler_DriverOnOff() Exception: " + exc.Message);
				}
			}

		private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			try
				{
				if(SydefenValueChecker.IsBoolean(value))
					{
					this._CyclicSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			try
				{
				if(SydefenValueChecker.IsNumeric(value))
					{
					this._CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					}
				}
			catch(Exception exc)
				{
				SimpleTrace.Error(exc.ToString());
				}
			}



		/// <summary>
		/// Takes the device ID from the property name, adds it to or removes it from ActiveDevices,
		/// and persists the list as a runtime value. The read and write loops see the change on
		/// their next pass.
		/// </summary>
		private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			if(SydefenValueChecker.IsBoolean(value))
				{
				bool newValue = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
				int deviceId = -1;
				string deviceName = sharedProperty.Name;
				deviceId = HelperFunctions.GetDeviceIdFromSpName(deviceName);

				if(!newValue && this.ActiveDevices.Contains(deviceId))
					{
					this.ActiveDevices.Remove(deviceId);
					}
				else if(newValue && !this.ActiveDevices.Contains(deviceId))
					{
					this.ActiveDevices.Add(deviceId);
					}
				this.RuntimeValuesStore();
				}
			}

		/// <summary>
		/// Finds the channel behind the property through the name map. If the channel has a factor
		/// property under its Name with index 0, the value multiplied by the factor is sent there;
		/// for example, 10 with factor 0.5 sends 5. Conversion failures are ignored, so the write
		/// request always goes ahead with the unscaled value.
		/// </summary>
		private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			if(!this._DriverOn)
				{
				return;
				}
			if(this._spNameMapToChannelId.ContainsKey(sharedProperty.Name) && this._Property_Channels.Contains(this._spNameMapToChannelId[sharedProperty.Name]))
				{
				ModbusChannel channel = this._Property_Channels[this._spNameMapToChannelId[sharedProperty.Name]];
				try
					{
					SharedProperty factorValSp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, 0));
					if(factorValSp != null)
						{
						factorValSp.SendValue(Convert.ToDouble(value) * channel.Factor);
						}
					}
				catch
					{
					}
				this.HandleWriteRequest(channel, value, sharedProperty.Name);
				}
			}

		/// <summary>
		/// The inverse of SPHandler_ChannelReceived: the scaled value is divided by the factor,
		/// sent back to the main value property and used for the write. For example, 5 with factor
		/// 0.5 gives 10. If the conversion fails, the raw value is written unchanged.
		/// </summary>
		private void SPHandler_ChannelReceivedFactor(object value, DateTime timestamp, SharedProperty sharedProperty)
			{
			if(!this._DriverOn)
				{
				return;
				}
			if(this._spNameMapToChannelId.ContainsKey(sharedProperty.Name) && this._Property_Channels.Contains(this._spNameMapToChannelId[sharedProperty.Name]))
				{
				ModbusChannel channel = this._Property_Channels[this._spNameMapToChannelId[sharedProperty.Name]];
				try
					{
					SharedProperty setValSp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
					if(setValSp != null)
						{
						setValSp.SendValue(Convert.ToDouble(value) / channel.Factor);
						}
					}
				catch
					{
					}
				if(HelperFunctions.ChannelSupportsFactor(channel.ValueType))
					{
					try
						{
						value = Convert.ToDouble(value) / channel.Factor;
						}
					catch
						{
						}
					}
				this.HandleWriteRequest(channel, value, sharedProperty.Name);
				}
			}

		/// <summary>
		/// This function handles incomming write requests and puts them in the _WriteRequests queue if needed
		/// </summary>
		/// <param name="channel">channel that cares about requested address</param>
		/// <param name="value">used new value</param>
		/// <param name="spName">complete name of the shared property that should be set</param>
		private void HandleWriteRequest(ModbusChannel channel, object value, string spName)
			{
			bool retVal;
			// When the helper returns true, the write plan is rebuilt so block writes include this
			// channel's new last value.
			retVal = ModbusWrapperHelperFunctions.HandleWriteRequest(channel, value, spName, ref this._WriteRequests, this._Property_ImmediateSendOnChange, false);
			if(retVal)
				{
				this.PrepareWriteBlocks();
				}
			}

		/// <summary>
		/// prepares the blocks to write out all Channels
		/// </summary>
		private void PrepareWriteBlocks()
			{
			// Builds the writable channel list first, outside the lock. When block preparation
			// throws, the error goes to the Debug property and the previous WriteBlocks stays in
			// place.
			List<ModbusChannel> writableChannels = this.GetChannelList(false);
			lock (this.WriteBlocks)
				{
				try
					{
					this.WriteBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(writableChannels, false, this._Property_OnlyReadConnectedObjects, this._Property_UseBlockWrite, _Property_MaxBlockSize, false, false);
					}
				catch(Exception exc)
					{
					this.PrintDebugSPMessage("error preparing blocks: " + exc.Message);
					}
				}
			}
#endregion Trigger



#region Code

		/// <summary>
		/// Always closes the existing wrapper first, which includes a 500 ms pause, then creates a
		/// new wrapper from the current connection, timeout and legacy settings, subscribes to its
		/// events and opens it. Any exception is swallowed and leaves _Connected false from the
		/// close.
		/// </summary>
		private void ModbusOpen()
			{
			this.ModbusClose();
			try
				{
				this._Modbus = new ModbusMasterWrapper(_Property_Connection, _Property_Timeout, out int errorCode, _Property_UseLegacy);
				this._Modbus.OnConnection += _Modbus_OnConnection;
				this._Connected = this._Modbus.Open(out string statusMessage, true);
				PrintDebugSPMessage("Open() -> " + statusMessage);
				this._SPOutConnected.SendValue(this._Connected);
				}
			catch
				{
				}
			}

		/// <summary>
		/// The Connected point is published only when the state actually changes, while a ping
		/// state is forwarded on every event that carries one.
		/// </summary>
		private void _Modbus_OnConnection(ConnectionEventArgs Args)
			{
			if (Args.Connected.HasValue)
				{
				if (_Connected != Args.Connected.Value)
					this._SPOutConnected.SendValue(Args.Connected);

				this._Connected = Args.Connected.Value;
				}
			if (Args.PingState.HasValue)
				{
				this._SPOutPingState.SendValue(Args.PingState);
				}
			}

		/// <summary>
		/// Unsubscribes before closing so no connection event arrives during the close, then pauses
		/// 500 ms and publishes disconnected and ping false. _Connected is cleared even when no
		/// wrapper exists, and the wrapper is kept so a serial reconnect can still query port
		/// names.
		/// </summary>
		private void ModbusClose()
			{
			if(this._Modbus != null)
				{
				try
					{
					this._Modbus.OnConnection -= _Modbus_OnConnection;
					this._Modbus.Close(true);
					System.Threading.Thread.Sleep(500);
					}
				catch(Exception)
					{
					}
				_SPOutConnected?.SendValue(false);
				_SPOutPingState?.SendValue(false);
				}
			this._Connected = false;
			}

		private void RuntimeValuesStore()
			{
			this.SetRTValue("ActiveDevices", this.ActiveDevices);
			}

		/// <summary>
		/// A stored list replaces ActiveDevices entirely. Without one, every channel's device
		/// starts active. This runs after the channels have been given the component's DeviceId, so
		/// that is the ID added.
		/// </summary>
		private void RuntimeValuesLoad()
			{
			List<int> rtList = (List<int>) this.GetRTValue("ActiveDevices");
			if(rtList != null)
				{
				this.ActiveDevices = rtList;
				}
			else
				{
				foreach(ModbusChannel channel in this._Property_Channels.Values)
					{
					if(!this.ActiveDevices.Contains(channel.DeviceID))
						{
						this.ActiveDevices.Add(channel.DeviceID);
						}
					}
				}
			}

		/// <summary>
		/// Waits for any pending driver-off cleanup, reopens the connection and builds the read
		/// plan from the readable channels. It starts the polling thread if none exists. Last, it
		/// resets each channel's last value and bit-write buffers and clears the write queue, so
		/// nothing from an earlier session is sent.
		/// </summary>
		private void InitModbus()
			{
			try
				{
				this._CleanUpTask?.Wait();
				this.ModbusOpen();

				List<ModbusChannel> readableChannels = this.GetChannelList(true);

				try
					{
					this.ReadBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(readableChannels, true, this._Property_OnlyReadConnectedObjects, this._Property_UseBlockRead, _Property_MaxBlockSize, false, false);
					}
				catch(Exception exc)
					{
					this.PrintDebugSPMessage("error preparing blocks: " + exc.Message);
					}
				}
			catch(Exception exc)
				{
				this.PrintDebugSPMessage("Init failed: " + exc.Message);
				return;
				}

			if(this._UpdateThread == null)
				{
				// Reset before the thread starts; CleanUp left it true, and the loop would
				// otherwise exit at once.
				_StopRequested = false;

				this._UpdateThread = new Thread(this.UpdateThreadFunction);
				this._UpdateThread.Priority = ThreadPriority.Lowest;
				this._UpdateThread.Start();
				}

			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				channel.LastValue = null;
				channel.bitAccessWriteMasks = null;
				channel.bitAccessWriteValues = null;
				// One mask word and one value word per register: WriteBlock, SendAllValidChannels
				// and PerformAssynchronousWriteRequests index these arrays by register number from
				// 0 to Count - 1.
				channel.bitAccessWriteMasks = new ushort[channel.Count];
				channel.bitAccessWriteValues = new ushort[channel.Count];
				}
			this._WriteRequests.Clear();
			}

		/// <summary>
		/// Selects channels by function. Pure read functions go only into the readable list and
		/// pure write functions only into the writable list. The bit-mask and as-single write
		/// functions go into both, so they are also read back. Functions not listed here are in
		/// neither list.
		/// </summary>
		private List<ModbusChannel> GetChannelList(bool readableChannels)
			{
			List<ModbusChannel> channels = new List<ModbusChannel>();

			foreach(ModbusChannel channel in this._Property_Channels.Values)
				{
				switch(channel.Function)
					{
					case ModbusFunction.Read_Coils:
					case ModbusFunction.Read_Discrete_Inputs:
					case ModbusFunction.Read_Holding_Registers:
					case ModbusFunction.Read_Input_Registers:
					case ModbusFunction.ReadHoldingRegistersAsSingle:
					case ModbusFunction.ReadInputRegistersAsSingle:
						if(readableChannels)
							{
							channels.Add(channel);
							}
						break;
					case ModbusFunction.Write_Single_Coil:
					case ModbusFunction.Write_Single_Register:
					case ModbusFunction.Write_Multi_Coil:
					case ModbusFunction.Write_Multi_Register:
					case ModbusFunction.WriteFIFO:
						if(!readableChannels)
							{
							channels.Add(channel);
							}
						break;

					case ModbusFunction.WriteHoldingRegisterBits:
					case ModbusFunction.WriteHoldingRegistersAsSingle:
					case ModbusFunction.WriteHoldingRegistersAsSingleMask:
					case ModbusFunction.WriteCoilAsSingle:
					case ModbusFunction.WriteCoilsAsSingle:
						channels.Add(channel);
						break;
					}
				}
			return channels;
			}

		/// <summary>
		/// For TCP, a disconnected link is simply reopened. For serial, the current port list
		/// decides: a vanished port closes the link, a returned port reopens it, and with neither a
		/// link nor a port the call waits one second. Without a wrapper yet, serial opens directly.
		/// The result is _Connected after these steps.
		/// </summary>
		private bool CheckAndReenableConnection()
			{
			if(this._Property_Connection.ConnectionType == ConnectionTypes.TCP)
				{
				if(!_Connected)
					{
					this.ModbusOpen();
					}
				}
			else
				{
				if(this._Modbus != null)
					{
					bool comPortAvailable = false;
					try
						{
						comPortAvailable = this._Modbus.GetPortNames().Contains(this._Property_Connection.Serial_ComPort);
						}
					catch(Exception)
						{
						}
					if(_Connected && !comPortAvailable)
						{
						this.ModbusClose();
						}
					else if( !_Connected & comPortAvailable)
						{
						this.ModbusOpen();
						}
					else if( !_Connected & !comPortAvailable)
						{
						Thread.Sleep(1000);
						}
					}
				else
					{
					this.ModbusOpen();
					}
				}
			return this._Connected;
			}

		/// <summary>
		/// Runs one read cycle. It resets the error list and, for each active device and function,
		/// reads every block into an address-to-value map, then decodes each channel from that map.
		/// Afterwards it publishes the cycle time, clears the busy flag, flushes queued writes and
		/// publishes state only for devices whose error status changed since the last cycle.
		/// </summary>
		private void UpdateChannels(bool firstUpdate)
			{
			List<int> oldErrorneousDevices = new List<int>(this.ErrorneousDevices);
			this.ErrorneousDevices.Clear();

			// block read
			this._SPOutUpdateInProgress.SendValue(true);
			int startTime = System.Environment.TickCount;
			int updateTime;
			string errorMessage = null;
			foreach(byte devId in this.ReadBlocks.Keys)
				{
				if(this.ActiveDevices.Contains(devId))
					{
					foreach (ModbusFunction mbFunction in this.ReadBlocks[devId].Keys)
						{
						Dictionary<int, object> registerBlockResultMap = new Dictionary<int, object>();
						foreach (RegisterBlock block in this.ReadBlocks[devId][mbFunction].RegisterBlocks)
							{
							try
								{
								// Queued writes are flushed before each block request, so a write
								// does not wait for a long read cycle to end.
								this.PerformAssynchronousWriteRequests();

								object blockResult = this.RequestBlock(devId, block);
								// divide each registers value from the block
								if(blockResult != null)
									{
									int registerOffset = 0;
									// Offsets run in step with addresses. A block starting at 100
									// with Count 4 fills addresses 100 to 103 from result indexes
									// 0 to 3. If two blocks cover the same address, the first
									// value read is kept.
									for(int blockAddress = block.StartAddress; blockAddress<(block.StartAddress+block.Count); blockAddress++)
										{
										object registerValue = null;
										if(blockResult.GetType() == typeof(bool[]))
											{
											registerValue = ((bool[])blockResult)[registerOffset];
											}
										else if(blockResult.GetType() == typeof(short[]))
											{
											registerValue = ((short[])blockResult)[registerOffset];
											}
										registerOffset += 1;

										if(!registerBlockResultMap.ContainsKey(blockAddress))
											{
											registerBlockResultMap.Add(blockAddress, registerValue);
											}
										}
									}
								// A stop request returns at once, which also skips the timing,
								// busy flag and device-state publication at the end of the method.
								if(this._StopRequested)
									{
									return;
									}
								}
							catch(Exception)
								{
								SimpleTrace.Error("Modbus Error updating block.");
								}
							}

						// update each channel's value(s) from the buffered block results
						foreach (ModbusChannel channel in this.ReadBlocks[devId][mbFunction].Channels)
							{
							if(this._StopRequested)
								{
								break;
								}

							for(int channelNumber = 0; channelNumber < channel.Count; channelNumber++)
								{
								try
									{
									// Values of one channel are spaced by their word count. For
									// example, address 10, two words per value and channel number
									// 2 gives register 14.
									int wordsPerChannel = HelperFunctions.GetWordCountOfOneValue(channel);
									int registerAddress = channel.Address + (channelNumber*wordsPerChannel);
									object registerData = ModbusWrapperHelperFunctions.GetRegisterDataFromBlock(
										channel, registerBlockResultMap, registerAddress, out errorMessage);

									if(registerData != null)
										{
										this.UpdateRegisterValue(channel, channelNumber, registerData, firstUpdate);
										}
									else if(!string.IsNullOrEmpty(errorMessage))
										{
										this.PrintDebugSPMessage(errorMessage);
										}

									// These two types are decoded in a single pass, so the loop
									// stops after the first index whatever Count is.
									if(	   channel.ValueType == ModbusValueTypes.MonitoringByte 
										|| channel.ValueType == ModbusValueTypes.WatchingByte)
										{
										// ok we have read the two datapoints, so break now
										break;
										}
									}
								catch
									{
									}
								}
							}
						}
					}
				}
			
			updateTime = System.Environment.TickCount - startTime;
			if(this._SPOutUpdateTime != null)
				{
				this._SPOutUpdateTime.SendValue(updateTime);
				}
			if(this._SPOutUpdateInProgress != null)
				{
				this._SPOutUpdateInProgress.SendValue(false);
				}

			this.PerformAssynchronousWriteRequests();

			foreach(int deviceId in this.AllDevices)
				{
				// Publishes only on a transition. A device that failed in the previous cycle and
				// succeeded in this one is sent true, a newly failing device is sent false, and
				// unchanged devices are not sent.
				if((oldErrorneousDevices.Contains(deviceId) && !ErrorneousDevices.Contains(deviceId))
					|| (!oldErrorneousDevices.Contains(deviceId) && ErrorneousDevices.Contains(deviceId)))
					{
					SharedProperty deviceSp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceState"));
					if(deviceSp != null)
						{
						deviceSp.SendValue(!ErrorneousDevices.Contains(deviceId));
						}
					}
				}
			}

		/// <summary>
		/// Writes one planned block with the method that fits its function. Single-value functions
		/// and FIFO are turned into queued requests and flushed. Bit writes become one masked
		/// request per register. Multi coil and multi register blocks are assembled from the
		/// channels' last values and sent in one request.
		/// </summary>
		private void WriteBlock(byte deviceId, RegisterBlock block, List<ModbusChannel> channels)
			{
			int arrayOffsetStart = 0;

			switch(block.Function)
				{
				case ModbusFunction.Write_Single_Coil:
				case ModbusFunction.Write_Single_Register:
				case ModbusFunction.WriteCoilAsSingle:
				case ModbusFunction.WriteHoldingRegistersAsSingle:
					// write each channel individually
					foreach(ModbusChannel channel in channels)
						{
						ModbusWriteRequest writeRequest = new ModbusWriteRequest();
						writeRequest.channel = channel;
						writeRequest.value = channel.GetLastValue();
						if(writeRequest.value != null)
							{
							lock(this._WriteRequests)
								{
								try
									{
									this._WriteRequests.Enqueue(writeRequest);
									}
								catch
									{
									}
								}
							}
						}
					this.PerformAssynchronousWriteRequests();
					return;

				case ModbusFunction.WriteFIFO:
					foreach(ModbusChannel channel in channels)
						{
						ModbusWriteRequest writeRequest = new ModbusWriteRequest();
						writeRequest.channel = channel;
						writeRequest.registerNumber = 0;
				
						lock(this._WriteRequests)
							{
							try
								{
								this._WriteRequests.Enqueue(writeRequest);
								}
							catch
								{
								}
							}
						}
					this.PerformAssynchronousWriteRequests();
					return;

				case ModbusFunction.WriteHoldingRegisterBits:
					// write each channel individually
					foreach(ModbusChannel channel in channels)
						{
						for(ushort i=0; i<channel.Count; i++)
							{
							ModbusWriteRequest writeRequest = new ModbusWriteRequest();
							writeRequest.channel = channel;
							writeRequest.registerNumber = i;
							// The AND mask is the inverse of the bits touched. With touched bits
							// 0x0005 it is 0xFFFA, so a Modbus mask write keeps every other bit of
							// the register and takes bits 0 and 2 from the OR mask.
							writeRequest.bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[i];
							writeRequest.bitAccessOrMask = channel.bitAccessWriteValues[i];

							lock(this._WriteRequests)
								{
								try
									{
									this._WriteRequests.Enqueue(writeRequest);
									}
								catch
									{
									}
								}
							}
						}
					this.PerformAssynchronousWriteRequests();
					return;

				case ModbusFunction.Write_Multi_Coil:
				case ModbusFunction.WriteCoilsAsSingle:
					// The coil array spans the whole block; only channel values that fit
					// completely inside it are copied, and each encoded word becomes one coil that
					// is true when the word is non-zero.
					bool[] newCoilValues = new bool[block.Count];
					foreach(ModbusChannel channel in channels)
						{
						for(int channelNumber = 0; channelNumber < channel.Count; channelNumber++)
							{
							int registerAddress = channel.Address + (channelNumber*(HelperFunctions.GetWordCountOfOneValue(channel)));
							int blockAddressEnd = registerAddress + HelperFunctions.GetWordCountOfOneValue(channel) - 1;
							if(	registerAddress >= block.StartAddress
									&& blockAddressEnd <= (block.StartAddress + block.Count - 1))
								{
								// part of this block
								short[] channelValues = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(channelNumber), channel.ValueType);
								if(channelValues == null)
									{
									// One value that cannot be encoded cancels the whole block, so
									// a partly filled array is never sent.
									PrintDebugSPMessage(string.Format("WriteBlock() Error encoding the value of channel {0} [{1}] - Don't write the block at all.", channel.Name, channelNumber));
									return;
									}
								// The position inside the block array is the distance from the
								// block start: a block starting at 200 and a channel value at 203
								// land at index 3.
								arrayOffsetStart = registerAddress - block.StartAddress;
								for(int valueIndex = 0; valueIndex < channelValues.Length; valueIndex++)
									{
									newCoilValues[arrayOffsetStart + valueIndex] = channelValues[valueIndex] != 0;
									}
								}
							}
						}
					try
						{
						Result res = this._Modbus.WriteMultipleCoils(deviceId, (ushort)block.StartAddress, (ushort)newCoilValues.Length, newCoilValues);
						}
					catch(Exception exc)
						{
						PrintDebugSPMessage(string.Format("WriteBlock() Exception while writing multiple ({0}) coil values to start address {1} -> (close component): ", newCoilValues.Length, block.StartAddress) + Environment.NewLine + exc.Message);
						// An exception on the bus closes the connection, and the polling thread's
						// next connection check reopens it.
						this.ModbusClose();
						}
					return;

				case ModbusFunction.Write_Multi_Register:
				case ModbusFunction.WriteHoldingRegistersAsSingleMask:
					short[] newHoldingRegisterValues = new short[block.Count];
					foreach(ModbusChannel channel in channels)
						{
						for(int channelNumber = 0; channelNumber < channel.Count; channelNumber++)
							{
							int registerAddress = channel.Address + (channelNumber*(HelperFunctions.GetWordCountOfOneValue(channel)));
							int blockAddressEnd = registerAddress + HelperFunctions.GetWordCountOfOneValue(channel) - 1;
							if(	registerAddress >= block.StartAddress
									&& blockAddressEnd <= (block.StartAddress + block.Count - 1))
								{
								// part of this block
								short[] channelValues = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(channelNumber), channel.ValueType);
								if(channelValues == null)
									{
									PrintDebugSPMessage(string.Format("WriteBlock() Error encoding the value of channel {0} [{1}] - Don't write the block at all.", channel.Name, channelNumber));
									return;
									}
								arrayOffsetStart = registerAddress - block.StartAddress;
								// Copies every encoded word of the value, so a two-word value at
								// offset 3 fills indexes 3 and 4 of the block array.
								Array.Copy(channelValues, 0, newHoldingRegisterValues, arrayOffsetStart, channelValues.Length);
								}
							}
						}
					try
						{
						Result res = this._Modbus.WriteMultipleRegisters(deviceId, (ushort)block.StartAddress, (ushort)newHoldingRegisterValues.Length, newHoldingRegisterValues);
						}
					catch(Exception exc)
						{
						PrintDebugSPMessage(string.Format("WriteBlock() Exception while writing multiple ({0}) register values to start address {1} -> (close component): ", newHoldingRegisterValues.Length, block.StartAddress) + Environment.NewLine + exc.Message);
						this.ModbusClose();
						}

					return;
				}
			}

		/// <summary>
		/// Reads one block with the read function that matches the block's function; the write
		/// functions read back their current coils or holding registers. A failed result marks the
		/// device as faulty. Connection, argument and illegal-function errors also close the link,
		/// while a response timeout keeps it open. On any error or exception the method returns
		/// null. WriteFIFO issues no request and returns null.
		/// </summary>
		private object RequestBlock(byte deviceId, RegisterBlock block)
			{
			object retVal = null;
			Result result = Result.Success;
			int numbInElements = block.Count;
			bool[] coilValues = new bool[numbInElements];
			short[] holdingRegisterValues = new short[numbInElements];
			bool wasNotAbleToMakeAValidRequest = false;
			try
				{
				switch(block.Function)
					{
					case ModbusFunction.Read_Discrete_Inputs:
						result = this._Modbus.ReadDiscreteInputs(deviceId, (ushort)block.StartAddress, (ushort)numbInElements, coilValues);
						if(numbInElements == 1)
							{
							retVal = coilValues[0];
							}
						else
							{
							retVal = coilValues;
							}
						retVal = coilValues;
						break;
					case ModbusFunction.Read_Coils:
					case ModbusFunction.WriteCoilAsSingle:
					case ModbusFunction.WriteCoilsAsSingle:
						result = this._Modbus.ReadCoils(deviceId, (ushort)block.StartAddress, (ushort)numbInElements, coilValues);
						retVal = coilValues;
						break;
					case ModbusFunction.Read_Input_Registers:
					case ModbusFunction.ReadInputRegistersAsSingle:
						result = this._Modbus.ReadInputRegisters(deviceId, (ushort)block.StartAddress, (ushort)numbInElements, holdingRegisterValues);
						retVal = holdingRegisterValues;
						break;
					case ModbusFunction.Read_Holding_Registers:
					case ModbusFunction.WriteHoldingRegisterBits:
					case ModbusFunction.WriteHoldingRegistersAsSingle:
					case ModbusFunction.WriteHoldingRegistersAsSingleMask:
					case ModbusFunction.ReadHoldingRegistersAsSingle:
						result = this._Modbus.ReadHoldingRegisters(deviceId, (ushort)block.StartAddress, (ushort)numbInElements, holdingRegisterValues);
						retVal = holdingRegisterValues;
						break;

					case ModbusFunction.WriteFIFO:
						break;
					}
				}
			catch(Exception exc)
				{
				PrintDebugSPMessage("RequestBlock() " + block.Function.ToString() + " Exception: " + exc.Message);
				this.ModbusClose();
				return null;
				}

			if(result != Result.Success && !wasNotAbleToMakeAValidRequest)
				{
				wasNotAbleToMakeAValidRequest = true;
				if(!ErrorneousDevices.Contains(deviceId))
					{
					ErrorneousDevices.Add(deviceId);
					}
				}

			// Only Success returns the filled array; every other result returns null, so
			// UpdateChannels skips the block and leaves channels reading from it unchanged.
			switch(result)
				{
				case Result.Success:
					break;

				case Result.ConnectError:
				case Result.ConnectTimeout:
				case Result.InvalidArguments:
				case Result.IllegalFunction:
					SimpleTrace.DebugError("ModbusGeneric - RequestBlock() " + block.Function.ToString() + " Error (device=" + deviceId + " address=" + block.StartAddress + " count=" + block.Count + "): " + result.ToString());
					PrintDebugSPMessage("RequestBlock() " + block.Function.ToString() + " Error reading channel (device=" + deviceId + " address=" + block.StartAddress + " count=" + block.Count + "): " + result.ToString());
					this.ModbusClose();
					return null;

				case Result.ResponseTimeout:
					SimpleTrace.DebugError("ModbusGeneric - RequestBlock() " + block.Function.ToString() + " ResponseTimeout reading register (device=" + deviceId + " address=" + block.StartAddress + " count=" + block.Count + " (maybe register with the given address does not exist)");
					PrintDebugSPMessage("RequestBlock() " + block.Function.ToString() + " ResponseTimeout reading register (device=" + deviceId + " address=" + block.StartAddress + " count=" + block.Count + " (maybe register with the given address does not exist)");
					return null;

				default:
					this.PrintDebugSPMessage("RequestBlock() " + block.Function.ToString() + " other error (" + this._Modbus.GetLastErrorString() + ") reading register (device=" + deviceId + " address=" + block.StartAddress + " count=" + block.Count + ")");
					return null;
				}
			return retVal;
			}

		/// <summary>
		/// Writes all writable channels. In block mode it walks WriteBlocks for active devices,
		/// passes each block to WriteBlock and publishes the elapsed ticks. Otherwise it queues one
		/// request per channel value, per bit register or per FIFO channel, then flushes the queue.
		/// A stop request ends block mode at once and ends the per-channel loop after the current
		/// channel.
		/// </summary>
		private void SendAllValidChannels()
			{
			if(this._Property_UseBlockWrite)
				{
				int startTime = System.Environment.TickCount;
				lock (this.WriteBlocks)
					{
					try
						{
						foreach(byte devId in this.WriteBlocks.Keys)
							{
							if(this.ActiveDevices.Contains(devId))
								{
								foreach (ModbusFunction mbFunction in this.WriteBlocks[devId].Keys)
									{
									foreach (RegisterBlock block in this.WriteBlocks[devId][mbFunction].RegisterBlocks)
										{
										// try to write the current register block
										try
											{
											this.WriteBlock(devId, block, this.WriteBlocks[devId][mbFunction].Channels);
											if(this._StopRequested)
												{
												return;
												}
											}
										catch(Exception)
											{
											SimpleTrace.Error("Modbus Error writing block.");
											}
										}
									}
								}
							}
						}
					catch
						{
						}
					}
				int updateTime = System.Environment.TickCount - startTime;
				if(this._SPOutWriteAllTime != null)
					{
					this._SPOutWriteAllTime.SendValue(updateTime);
					}
				if(this._SPOutWriteAllInProgress != null)
					{
					this._SPOutWriteAllInProgress.SendValue(false);
					}
				}
			else
				{
				// write each channel individually
				if(this._Property_Channels != null)
					{
					foreach(ModbusChannel channel in this._Property_Channels.Values)
						{
						if(		channel.Function == ModbusFunction.Write_Single_Coil
							||	channel.Function == ModbusFunction.Write_Single_Register
							||	channel.Function == ModbusFunction.Write_Multi_Coil
							||	channel.Function == ModbusFunction.Write_Multi_Register
							||	channel.Function == ModbusFunction.WriteCoilAsSingle
							||	channel.Function == ModbusFunction.WriteHoldingRegistersAsSingle
							||	channel.Function == ModbusFunction.WriteCoilsAsSingle
							||	channel.Function == ModbusFunction.WriteHoldingRegistersAsSingleMask)
							{
							try
								{
								// A single-count channel writes LastValue with register number 0.
								// A multi-count channel writes each index with its register
								// number, which the write step later turns into an address offset.
								if(channel.Count == 1)
									{
									ModbusWriteRequest writeRequest = new ModbusWriteRequest();
									writeRequest.channel = channel;
									writeRequest.value = channel.LastValue;
									if(writeRequest.value != null)
										{
										lock(this._WriteRequests)
											{
											try
												{
												this._WriteRequests.Enqueue(writeRequest);
												}
											catch
												{
												}
											}
										}
									}
								else
									{
									for(int channelNumber = 0; channelNumber < channel.Count; channelNumber++)
										{
										ModbusWriteRequest writeRequest = new ModbusWriteRequest();
										writeRequest.channel = channel;
										writeRequest.value = channel.GetLastValue(channelNumber);
										writeRequest.registerNumber = (byte)channelNumber;
										if(writeRequest.value != null)
											{
											lock(this._WriteRequests)
												{
												try
													{
													this._WriteRequests.Enqueue(writeRequest);
													}
												catch
													{
													}
												}
											}
										}
									}
								if(_StopRequested)
									{
									break;
									}
								}
							catch(Exception exc)
								{
								SimpleTrace.Error("Modbus: SendChannels() Esception: " + exc.Message);
								}
							}
						else if(channel.Function == ModbusFunction.WriteHoldingRegisterBits)
							{
							// write direct bits
							for(ushort i=0; i<channel.Count; i++)
								{
								ModbusWriteRequest writeRequest = new ModbusWriteRequest();
								writeRequest.channel = channel;
								writeRequest.registerNumber = i;
								writeRequest.bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[i];
								writeRequest.bitAccessOrMask = channel.bitAccessWriteValues[i];
								lock(this._WriteRequests)
									{
									try
										{
										this._WriteRequests.Enqueue(writeRequest);
										}
									catch
										{
										}
									}
								}
							}
						else if(channel.Function == ModbusFunction.WriteFIFO)
							{
							try
								{
								ModbusWriteRequest writeRequest = new ModbusWriteRequest();
								writeRequest.channel = channel;
								writeRequest.registerNumber = 0;
						
								lock(this._WriteRequests)
									{
									try
										{
										this._WriteRequests.Enqueue(writeRequest);
										}
									catch
										{
										}
									}
								}
							catch(Exception exc)
								{
								SimpleTrace.Error("Modbus: SendChannels() Esception: " + exc.Message);
								}
							}
						}
					}
				this.PerformAssynchronousWriteRequests();
				}
			}

		/// <summary>
		/// Drains the write queue under lockWrite until it is empty or a stop is requested.
		/// Requests for inactive devices are dequeued and dropped. An exception during a write
		/// closes the connection and ends the drain, leaving the remaining requests queued. A
		/// failed result marks the device faulty, and argument or illegal-function errors also
		/// close the connection.
		/// </summary>
		private void PerformAssynchronousWriteRequests()
			{
			Result result = Result.Success;
			lock(lockWrite)
				{
				try
					{
					ModbusWriteRequest writeRequest = null;

					while(this._WriteRequests.Count > 0 && !_StopRequested)
						{
						lock(this._WriteRequests)
							{
							try
								{	
								writeRequest = this._WriteRequests.Dequeue();
								}
							catch
								{
								}
							}
						// Inactive devices are checked at send time, not at enqueue time, so
						// deactivating a device discards the writes already queued for it.
						if(this.ActiveDevices.Contains(writeRequest.channel.DeviceID))
							{
							if(writeRequest.channel.Function == ModbusFunction.Write_Single_Coil || writeRequest.channel.Function == ModbusFunction.WriteCoilAsSingle)
								{
								try
									{
									result = this._Modbus.WriteSingleCoil(writeRequest.channel.DeviceID, (ushort)(writeRequest.channel.Address+writeRequest.registerNumber), Convert.ToBoolean(writeRequest.value));
									}
								catch(Exception exc)
									{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing single coil value " + writeRequest.value + " of channel " + writeRequest.channel.Name + " (close component): " + Environment.NewLine + exc.Message);
									this.ModbusClose();
									break;
									}
								}
							else if(writeRequest.channel.Function == ModbusFunction.Write_Single_Register || writeRequest.channel.Function == ModbusFunction.WriteHoldingRegistersAsSingle)
								{
								// Only the first encoded word goes to the single-register write,
								// at the channel address plus the register number.
								short[] encodedChannelValues = ModbusWrapperHelperFunctions.EncodeValue(writeRequest.value, writeRequest.channel.ValueType);
								if(encodedChannelValues != null)
									{
									try
										{
										result = this._Modbus.WriteSingleRegister(writeRequest.channel.DeviceID, (ushort)(writeRequest.channel.Address+writeRequest.registerNumber), encodedChannelValues[0]);
										}
									catch(Exception exc)
										{
										PrintDebugSPMessage("PerformWriteRequests() Exception while writing single register value " + writeRequest.value + " of channel " + writeRequest.channel.Name + "(close component): " + Environment.NewLine + exc.Message);
										this.ModbusClose();
										break;
										}
									}
								else
									{
									PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing single register value " + writeRequest.value + " of channel " + writeRequest.channel.Name + " (close component): " + Environment.NewLine);
									}
								}
							else if(writeRequest.channel.Function == ModbusFunction.Write_Multi_Coil || writeRequest.channel.Function == ModbusFunction.WriteCoilsAsSingle)
								{
								bool[] data = new bool[]{Convert.ToBoolean(writeRequest.value)};
								try
									{
									result = this._Modbus.WriteMultipleCoils(writeRequest.channel.DeviceID, (ushort)(writeRequest.channel.Address+writeRequest.registerNumber), (ushort)1, data);
									}
								catch(Exception exc)
									{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi coil value " + writeRequest.value + " of channel " + writeRequest.channel.Name + "(close component): " + Environment.NewLine + exc.Message);
									this.ModbusClose();
									break;
									}
								}
							else if(writeRequest.channel.Function == ModbusFunction.Write_Multi_Register || writeRequest.channel.Function == ModbusFunction.WriteHoldingRegistersAsSingleMask)
								{
								short[] channelValues = ModbusWrapperHelperFunctions.EncodeValue(writeRequest.value, writeRequest.channel.ValueType);
								if(channelValues != null)
									{
									try
										{
										// Multi-word values are spaced by their encoded length:
										// address 40, register number 2 and two words give
										// register 44.
										ushort channelRegister = (ushort)(writeRequest.channel.Address + (writeRequest.registerNumber*channelValues.Length));
										result = this._Modbus.WriteMultipleRegisters(writeRequest.channel.DeviceID, channelRegister, (ushort)channelValues.Length, channelValues);
										}
									catch(Exception exc)
										{
										PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi register value " + writeRequest.value + " of channel " + writeRequest.channel.Name + "(close component): " + Environment.NewLine + exc.Message);
										this.ModbusClose();
										break;
										}
									}
								else
									{
									PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing multi register value " + writeRequest.value + " of channel " + writeRequest.channel.Name + " (close component): " + Environment.NewLine);
									}
								}
							else if(writeRequest.channel.Function == ModbusFunction.WriteHoldingRegisterBits)
								{
								try
									{
									result = this._Modbus.MaskWriteRegister(writeRequest.channel.DeviceID, (ushort)(writeRequest.channel.Address+writeRequest.registerNumber), writeRequest.bitAccessAndMask, writeRequest.bitAccessOrMask);
									}
								catch(Exception exc)
									{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + writeRequest.value + " of channel " + writeRequest.channel.Name + "(close component): " + Environment.NewLine + exc.Message);
									this.ModbusClose();
									break;
									}
								}
							else if(writeRequest.channel.Function == ModbusFunction.WriteFIFO)
								{
								try
									{
									// FIFO channels send the first value word of the bit-access
									// buffer as a signed register value, not the request's value.
									result = this._Modbus.WriteSingleRegister(writeRequest.channel.DeviceID, (ushort)(writeRequest.channel.Address+writeRequest.registerNumber), (short)writeRequest.channel.bitAccessWriteValues[0]);
									}
								catch(Exception exc)
									{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + writeRequest.value + " of channel " + writeRequest.channel.Name + " (close component): " + Environment.NewLine + exc.Message);
									this.ModbusClose();
									break;
									}
								}

							string valueText = "";
							if(writeRequest.channel.Function == ModbusFunction.WriteHoldingRegisterBits)
								{
								valueText = "AndMask=0x" + writeRequest.bitAccessAndMask.ToString("x4") + " / OrMask=0x" + writeRequest.bitAccessOrMask.ToString("x4");
								}
							else if(writeRequest.value != null)
								{
								valueText = writeRequest.value + "";
								}

							// ErrorneousDevices is shared with UpdateChannels, so a failed write
							// also flips the device state at the end of the next read cycle.
							if(result != Result.Success && !ErrorneousDevices.Contains(writeRequest.channel.DeviceID))
								{
								ErrorneousDevices.Add(writeRequest.channel.DeviceID);
								}

							switch(result)
								{
								case Result.Success:
									break;

								case Result.InvalidArguments:
								case Result.IllegalFunction:
									SimpleTrace.DebugError("Modbus  - PerformWriteRequests() Error (device=" + writeRequest.channel.DeviceID + " address=" + writeRequest.channel.Address + " value=" + valueText + "): " + result.ToString());
									PrintDebugSPMessage("PerformWriteRequests() Error writing channel (device=" + writeRequest.channel.DeviceID + " address=" + writeRequest.channel.Address + " value=" + valueText + "): " + result.ToString());
									this.ModbusClose();
									break;

								case Result.ResponseTimeout:
									SimpleTrace.DebugError("Modbus PerformWriteRequests() ResponseTimeout writing register (device=" + writeRequest.channel.DeviceID + " address=" + writeRequest.channel.Address + " value=" + valueText + " (maybe register with the given address does not exist)");
									PrintDebugSPMessage("PerformWriteRequests() ResponseTimeout writing register (device=" + writeRequest.channel.DeviceID + " address=" + writeRequest.channel.Address + " value=" + valueText + " (maybe register with the given address does not exist)");
									break;

								default:
									PrintDebugSPMessage("PerformWriteRequests() other error writing register (device=" + writeRequest.channel.DeviceID + " address=" + writeRequest.channel.Address + " value=" + valueText + ")");
									break;
								}
							}
						}
					}
				catch(Exception exc)
					{
					SimpleTrace.DebugError("Unknown Modbus PerformWriteRequests() Exception. " + exc.Message);
					PrintDebugSPMessage("Unknown PerformWriteRequests() Exception: " + exc.Message);
					this.ModbusClose();
					}
				}
			}

		/// <summary>
		/// Decodes one register value into the channel's shared properties through the helper. On
		/// the first cycle the helper receives the configured init delay. When the helper reports
		/// that write blocks must be recalculated, they are rebuilt, and any error text goes to the
		/// Debug property.
		/// </summary>
		private void UpdateRegisterValue(ModbusChannel channel, int channelNumber, object registerData, bool firstUpdate = false)
			{
			bool shouldWriteBlocksBeRecalculated =
				ModbusHelperFunctions.UpdateRegisterValue(channel, channelNumber, registerData, this.SharedProperties, out Dictionary<string, object> allProducedResults, out string sErrorMessage, firstUpdate ? this._spUpdateDelayOnInit : 0);
			if(shouldWriteBlocksBeRecalculated)
				{
				this.PrepareWriteBlocks();
				}
			if(!string.IsNullOrEmpty(sErrorMessage))
				{
				PrintDebugSPMessage(sErrorMessage);
				}
			}

		private void PrintDebugSPMessage(string message)
			{
			// Prefixes each message with the local long date and time before sending it to the
			// Debug property.
			this._SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + message);
			}

		private object lockOutputList = new object();

		/// <summary>
		/// Thread for polling registers.
		/// </summary>
		public void UpdateThreadFunction()
			{
			bool doInitialRead = true;
			bool doInitialSend = false;
			int autoUpdate = System.Environment.TickCount;
			int autoSend = System.Environment.TickCount;
			bool bFirstUpdate = true;

			while(!this._StopRequested)
				{
				this._UpdateThreadWorking = true;
				try
					{
					if((this._CyclicUpdate && doInitialRead) || this._ManualChannelReadRequested)
						{
						// Reopens a link closed by AutoDisconnect before the regular connection
						// check, so that check sees the restored connection.
						TemporaryDisconnection_Connect();
						if(CheckAndReenableConnection())
							{
							try
								{
								this.UpdateChannels(bFirstUpdate);
								bFirstUpdate = false;
								}
							catch(Exception exc)
								{
								SimpleTrace.Error("Modbus UpdateThreadFunction() Exception receiving all channels: " + exc.Message);
								}
							}
						// The manual request is cleared after the attempt even when no connection
						// could be made, so it is not retried automatically.
						this._ManualChannelReadRequested = false;
						autoUpdate = System.Environment.TickCount;
						doInitialRead = false;
						}
					if((this._CyclicSend && doInitialSend) || this._ManualChannelSendRequested)
						{
						TemporaryDisconnection_Connect();
						if(CheckAndReenableConnection())
							{
							try
								{
								this.SendAllValidChannels();
								}
							catch(Exception exc)
								{
								SimpleTrace.Error("Modbus UpdateThreadFunction() Exception sending all channels: " + exc.Message);
								PrintDebugSPMessage("Error sending all channels");
								}
							}
						this._ManualChannelSendRequested = false;
						autoSend = System.Environment.TickCount;
						doInitialSend = false;
						}
					else if(this._WriteRequests.Count > 0)
						{
						TemporaryDisconnection_Connect();
						this.PerformAssynchronousWriteRequests();
						}
					
					// With AutoDisconnect on, the link is closed after every pass that leaves it
					// connected, and reopened at the start of the next read or send.
					TemporaryDisconnection_Disconnect();
					if(TimeFunctions.IsTimeoutEllapsed(autoUpdate, this._CyclicUpdateDelay * 1000))
						{
						doInitialRead = true;
						}
					if(TimeFunctions.IsTimeoutEllapsed(autoSend, this._CyclicSendDelay * 1000))
						{
						doInitialSend = true;
						}
					}
				catch(Exception exc)
					{
					SimpleTrace.Error("Modbus UpdateThreadFunction() Exception: " + exc.Message);
					PrintDebugSPMessage("UpdateThreadFunction() Exception: " + exc.Message);
					}
				// Cleared before the sleep, so CleanUp can stop waiting as soon as a pass has
				// finished.
				this._UpdateThreadWorking = false;
				Thread.Sleep(50);
				}
			}

#endregion Code

#region Overrides of others

		public override bool ShowInDataPointListWindow()
			{
			return true;
			}

		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
			{
			return ModbusConnectionComponentInfoCreator.Create(this, lst);
			}

		/// <summary>
		/// Closes the wrapper without clearing _Connected and marks the link as temporarily closed;
		/// TemporaryDisconnection_Connect needs both _Connected and this mark to reopen the same
		/// wrapper.
		/// </summary>
		private void TemporaryDisconnection_Disconnect()
			{
			if(this._Property_AutoDisconnect && this._Connected && !this._TemporaryDisconnected)
				{
				if(this._Modbus != null)
					{
					this._Modbus.Close(false);
					PrintDebugSPMessage("AutoDisconnect: Close()");
					}
				this._TemporaryDisconnected = true;
				}
			}

		/// <summary>
		/// Reopens the existing wrapper. The mark is cleared only on success, so a failed reopen is
		/// tried again on the next call.
		/// </summary>
		private void TemporaryDisconnection_Connect()
			{
			if(this._Property_AutoDisconnect && this._Connected && this._TemporaryDisconnected)
				{
				if(this._Modbus != null)
					{
					bool connected = this._Modbus.Open(out string statusMessage, true);
					PrintDebugSPMessage("AutoDisconnect: Open() -> " + connected + " / " + statusMessage);
					if(connected)
						{
						this._TemporaryDisconnected = false;
						}
					}
				}
			}

		public override bool IsConnection()
			{
			return true;
			}

		#endregion Overrides of others
		}
	}
