/*
 * Drives Modbus devices over UDP for a component host: configuration lives in stored properties,
 * and every channel is exposed as shared properties that other components read and write. Startup
 * builds a per-device plan of contiguous read blocks, opens the WSMBT connection and starts one
 * low-priority background thread that loops every 100 ms. Each pass flushes queued writes or
 * re-sends all writable channels, then polls the blocks when the read interval has passed or a
 * read was requested. Incoming shared-property values are cast, turned into write requests and
 * queued; polled register data is decoded per value type, compared with each channel's last value
 * and published only on change. An optional ping timer closes the connection when the host stops
 * answering and reopens it when it answers again, and shutdown sets a stop flag, waits for the
 * thread's current pass and closes the connection.
 */
#define DEBUG
#define TRACE
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.UnitTest;
using Sydefen.Component.Definitions.UnitTest.Management;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using SharedClasses.Definitions.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using WSMBT;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.ModbusUdp
{
	public class ModbusUdpComponent : SydefenComponent
	{
		/// <summary>
		/// Each _Property_ accessor reads or writes the stored component property under the quoted
		/// key; the getters cast directly, so the stored value must have the type registered in
		/// InitStaticProperties.
		/// </summary>
		public bool _Property_DriverOnOff
		{
			get { return (bool)GetValue("DriverOnOff"); }

			set { SetValue("DriverOnOff", value); }
		}

		public string _Property_IpAddress
		{
			get { return (string)GetValue("IPAddress"); }

			set { SetValue("IPAddress", value); }
		}

		public int _Property_Port
		{
			get { return (int)GetValue("Port"); }

			set { SetValue("Port", value); }
		}

		/// <summary>
		/// Passed to the WSMBT control as its response timeout; shutdown also waits this plus 2000
		/// ms for the update thread, so the default 5000 gives 7000 ms.
		/// </summary>
		public int _Property_Timeout
		{
			get { return (int)GetValue("TimeOut"); }

			set { SetValue("TimeOut", value); }
		}

		public bool _Property_PingCheck
		{
			get { return (bool)GetValue("CyclicPingCheck"); }

			set { SetValue("CyclicPingCheck", value); }
		}

		/// <summary>
		/// Interval in seconds; ModbusOpen multiplies it by 1000 for the ping timer, so the default
		/// 30 gives a 30000 ms timer.
		/// </summary>
		public int _Property_PingCheckIntervall
		{
			get { return (int)GetValue("PingCheckIntervall"); }

			set { SetValue("PingCheckIntervall", value); }
		}

		public ModbusUdpModes _Property_Mode
		{
			get { return (ModbusUdpModes)GetValue("Mode"); }

			set { SetValue("Mode", value); }
		}

		/// <summary>
		/// Cyclic read interval in seconds; the update thread compares elapsed ticks with this
		/// value times 1000.
		/// </summary>
		public int _Property_UpdateDelay
		{
			get { return (int)GetValue("AutoUpdateDelay"); }

			set { SetValue("AutoUpdateDelay", value); }
		}

		public int _Property_SendDelay
		{
			get { return (int)GetValue("AutoSendDelay"); }

			set { SetValue("AutoSendDelay", value); }
		}

		public bool _Property_AutoUpdateAutoStart
		{
			get { return (bool)GetValue("AutoUpdateAutoStart"); }

			set { SetValue("AutoUpdateAutoStart", value); }
		}

		public bool _Property_AutoSendAutoStart
		{
			get { return (bool)GetValue("AutoSendAutoStart"); }

			set { SetValue("AutoSendAutoStart", value); }
		}

		/// <summary>
		/// When false, PrepareBlockRequests closes the block before every channel, so each channel
		/// becomes its own request.
		/// </summary>
		public bool _Property_UseBlockRead
		{
			get { return (bool)GetValue("UseBlockRead"); }
			set { SetValue("UseBlockRead", value); }
		}

		/// <summary>
		/// When true, PrepareBlockRequests leaves out channels none of whose shared properties is
		/// connected (NETID not 0), and such a channel also ends the current block.
		/// </summary>
		public bool _Property_OnlyReadConnectedObjects
		{
			get { return (bool)GetValue("OnlyReadConnectedObjects"); }
			set { SetValue("OnlyReadConnectedObjects", value); }
		}

		public ModbusChannelList _Property_Channels
		{
			get { return (ModbusChannelList)GetValue("Channels"); }

			set { SetValue("Channels", value); }
		}

		/// <summary>
		/// Starts true, but ModbusOpen clears it through ModbusClose before connecting;
		/// CheckAndReenableConnection and the ping handler reopen whenever it is false.
		/// </summary>
		private bool _Connected = true;
		private bool _DEBUGMODE = false;
		/// <summary>
		/// Gates the channel, single-request and single-send handlers; copied from the DriverOnOff
		/// property on TurnOn and changed by the DriverOnOff trigger and shared-property handler.
		/// </summary>
		private bool _DriverOn = true;
		private bool _TemporaryDisconnected = false;
		private System.Net.NetworkInformation.Ping _Pinger = null;
		private Timer _ConnectionCheckTimer;

		private Thread _UpdateThread;
		/// <summary>
		/// Last Init or CleanUp task started by SPHandler_DriverOnOff; the next one runs after it.
		/// </summary>
		private Task _DriverOnOffTask;
		/// <summary>
		/// The volatile flags are written by handler threads and read by the update thread between
		/// its 100 ms sleeps; the two manual-request flags are cleared by the thread once it has
		/// acted on them.
		/// </summary>
		private volatile bool _StopRequested;
		private volatile bool _CyclicUpdate;
		private volatile bool _CyclicSend;
		private volatile bool _ManualChannelReadRequested;
		private volatile bool _ManualChannelSendRequested;
		/// <summary>
		/// Read and send intervals in seconds, set from the stored properties and from the delay
		/// shared properties.
		/// </summary>
		private volatile int _CyclicUpdateDelay;
		private volatile int _CyclicSendDelay;

		/// <summary>
		/// True while the update thread is inside one pass of its loop; CleanUp waits for it to
		/// drop before closing the connection.
		/// </summary>
		private volatile bool _UpdateThreadWorking;
		/// <summary>
		/// Maps each channel shared-property name to its channel ID as a string; built by
		/// FillChannelMap and looked up by SPHandler_ChannelReceived.
		/// </summary>
		private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();

		private WSMBTControl _ModbusControl;

		/// <summary>
		/// Devices whose blocks are polled and whose write requests are sent; requests for other
		/// devices are dequeued and discarded. Persisted as a runtime value.
		/// </summary>
		private List<int> ActiveDevices = new List<int>();
		/// <summary>
		/// Every device ID that has a channel, used to send per-device activation and state values.
		/// </summary>
		private List<int> AllDevices = new List<int>();
		/// <summary>
		/// Devices with a failed read or write in the current cycle; UpdateChannels compares it
		/// with the previous cycle's copy to report state changes.
		/// </summary>
		private List<int> ErrorneousDevices = new List<int>();
		/// <summary>
		/// Limit, in registers or coils, that PrepareBlockRequests lets a block grow to before it
		/// starts a new one.
		/// </summary>
		private int maxBlockSize = 120;

		/// <summary>
		/// Read plan: device ID, then read function, then the list of contiguous blocks; rebuilt by
		/// PrepareBlockRequests on each init.
		/// </summary>
		private Dictionary<byte, Dictionary<ModbusFunction, List<RequestBlock>>> blocks =
			new Dictionary<byte, Dictionary<ModbusFunction, List<RequestBlock>>>();

		SharedProperty _SPInSingleRequest;
		SharedProperty _SPInOutCyclicRequest;
		SharedProperty _SPInOutCyclicRequestDelay;
		SharedProperty _SPInSingleSend;
		SharedProperty _SPInOutCyclicSend;
		SharedProperty _SPInOutCyclicSendDelay;
		SharedProperty _SPOutDebug;
		SharedProperty _SPOutConnected;
		SharedProperty _SPOutPingState;
		SharedProperty _SPInOutDriverOnOff;
		SharedProperty _SPOutUpdateTime;
		SharedProperty _SPOutUpdateInProgress;

		/// <summary>
		/// Held while iterating or trimming the channel list so SendChannels and
		/// SetDynamicSharedProperties do not overlap.
		/// </summary>
		private object lockOutputList = new object();
		/// <summary>
		/// Pending writes, filled by the channel handler and SendChannels and drained by
		/// PerformWriteRequests; each enqueue and dequeue takes lockWriteList.
		/// </summary>
		private Queue<ModbusWriteRequest> _WriteRequests = new Queue<ModbusWriteRequest>();
		private object lockWriteList = new object();
		/// <summary>
		/// Serialises PerformWriteRequests so only one drain runs at a time.
		/// </summary>
		private object lockWrite = new object();

		/// <summary>
		/// Registers the stored properties with their defaults and creates the fixed shared
		/// properties, binding the input ones to their handlers; the per-channel and per-device
		/// properties come from InitDynamicProperties.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			AddProperty("Channels", typeof(ModbusChannelList), PropertyBrowsable.browsable, new ModbusChannelList());
			// Both delay defaults are 1, which the update thread reads as 1 second.
			AddProperty("AutoUpdateDelay", typeof(int), PropertyBrowsable.hidden, 1);
			AddProperty("AutoUpdateAutoStart", typeof(bool), PropertyBrowsable.hidden, true);
			AddProperty("AutoSendDelay", typeof(int), PropertyBrowsable.hidden, 1);
			AddProperty("AutoSendAutoStart", typeof(bool), PropertyBrowsable.hidden, true);

			AddProperty("IPAddress", typeof(string), PropertyBrowsable.hidden, "127.0.0.1");
			AddProperty("Port", typeof(int), PropertyBrowsable.hidden, 502);
			AddProperty("TimeOut", typeof(int), PropertyBrowsable.hidden, 5000);
			AddProperty("CyclicPingCheck", typeof(bool), PropertyBrowsable.hidden, false);
			AddProperty("PingCheckIntervall", typeof(int), PropertyBrowsable.hidden, 30);
			AddProperty("Mode", typeof(ModbusUdpModes), PropertyBrowsable.hidden, ModbusUdpModes.Client);
			AddProperty("DriverOnOff", typeof(bool), PropertyBrowsable.browsable, false);
			AddProperty("UseBlockRead", typeof(bool), PropertyBrowsable.hidden, true);
			AddProperty("OnlyReadConnectedObjects", typeof(bool), PropertyBrowsable.hidden, true);

			// Erstellung der statischen SharedProperties
			_SPOutUpdateTime = base.SharedProperties.AddSharedProperty(GetID, "LastReadTime", typeof(uint), null, true);
			_SPOutUpdateInProgress = base.SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);
			// Input shared properties accept bool or DataPointBooleanValue and route to the
			// handlers below; the two delay properties take UInt16 instead.
			_SPInSingleRequest = base.SharedProperties.AddSharedProperty(GetID, "SingleRequestAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_PerformSingleRequestAllChannels, null, true, false);
			_SPInOutCyclicRequest = base.SharedProperties.AddSharedProperty(GetID, "CyclicRequestAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_PerformCyclicRequestAllChannels, null, true, false);
			_SPInOutCyclicRequestDelay = base.SharedProperties.AddSharedProperty(GetID, "CyclicRequestDelay", typeof(UInt16), new Type[] { typeof(UInt16) },
				SPHandler_PerformCyclicRequestDelay, null, true, false);
			_SPInSingleSend = base.SharedProperties.AddSharedProperty(GetID, "SingleSendAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_PerformSingleSendAllChannels, null, true, false);
			_SPInOutCyclicSend = base.SharedProperties.AddSharedProperty(GetID, "CyclicSendAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_PerformCyclicSendAllChannels, null, true, false);
			_SPInOutCyclicSendDelay = base.SharedProperties.AddSharedProperty(GetID, "CyclicSendDelay", typeof(UInt16), new Type[] { typeof(UInt16) },
				SPHandler_PerformCyclicSendDelay, null, true, false);
			_SPOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
			_SPOutConnected = base.SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), null, true);
			_SPOutPingState = base.SharedProperties.AddSharedProperty(GetID, "PingState", typeof(bool), null, true);
			_SPInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
				SPHandler_DriverOnOff, null, true, false);
		}

		/// <summary>
		/// Starts the driver in the background when it is on, then, without waiting for it, loads
		/// the active-device list, sends every unit, device-activation and control value, and
		/// copies the auto-start and delay properties into the fields the update thread reads.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			// wird Treiber benutzt
			if (_DriverOn)
			{
				// InitModbusUdp runs on a task so opening the connection does not block the
				// caller.
				Task.Factory.StartNew(
					() =>
					{
						InitModbusUdp();
					}

				);
			}
			else
			{
				_SPOutConnected.SendValue(new DataPointBooleanValue(false));
			}

			// Must come before the device loop below, which sends each device's membership in
			// ActiveDevices.
			RuntimeValuesLoad();

			foreach (ModbusChannel ch in _Property_Channels.Values)
			{
				if (!AllDevices.Contains(ch.DeviceID))
				{
					AllDevices.Add(ch.DeviceID);
				}

				// Unit names follow InitDynamicProperties: index 0 for a single-count channel, 1
				// to Count otherwise; Count 3 sends three units with indexes 1, 2 and 3, all
				// carrying the same ch.Unit.
				if (ch.Count == 1)
				{
					SharedProperty spUnit = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(ch.GetName(), 0));
					if (spUnit != null)
					{
						spUnit.SendValue(ch.Unit);
					}
				}
				else
				{
					for (int i = 0; i < ch.Count; i++)
					{
						SharedProperty spUnit = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(ch.GetName(), i + 1));
						if (spUnit != null)
						{
							spUnit.SendValue(ch.Unit);
						}
					}
				}
			}

			foreach (var id in AllDevices)
			{
				SharedProperty spch = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"));
				if (spch != null)
				{
					spch.SendValue(ActiveDevices.Contains(id));
				}
			}

			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

			// The auto-start flags decide whether cyclic reading and sending begin at once; each
			// value is also echoed to its shared property.
			_CyclicUpdate = _Property_AutoUpdateAutoStart;
			_SPInOutCyclicRequest.SendValue(_CyclicUpdate);
			_CyclicUpdateDelay = _Property_UpdateDelay;
			_SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);

			_CyclicSend = _Property_AutoSendAutoStart;
			_SPInOutCyclicSend.SendValue(_CyclicSend);
			_CyclicSendDelay = _Property_SendDelay;
			_SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);
		}

		/// <summary>
		/// Cleanup runs on a task so the base call does not wait for the update thread.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(
					() =>
					{
						CleanUp(_Property_Timeout + 2000);
				}
				);

			base.SimulationOff();
		}


		/// <summary>
		/// Stops the ping machinery, asks the update thread to stop and waits up to maxWait ms for
		/// its current pass, aborting it if still busy, then closes the connection and drops the
		/// thread so a later InitModbusUdp starts a new one. Any exception is only traced.
		/// </summary>
		private void CleanUp(int maxWait)
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			int start = Environment.TickCount;

			try
			{
				// The timer goes first so no further ping result arrives to reopen the connection
				// during shutdown.
				if (_ConnectionCheckTimer != null)
				{
					_ConnectionCheckTimer.Stop();
					_ConnectionCheckTimer.Elapsed -= new ElapsedEventHandler(ConnectionCheckTimer_Elapsed);
					_ConnectionCheckTimer.Dispose();
					_ConnectionCheckTimer = null;
				}

				if (_Pinger != null)
				{
					_Pinger.PingCompleted -= new PingCompletedEventHandler(new PingCompletedEventHandler(_Pinger_PingCompleted));
					_Pinger.Dispose();
					_Pinger = null;
				}

				// The update thread checks this flag at the top of each pass and between blocks
				// and channels.
				_StopRequested = true;

				int start1 = Environment.TickCount;
				// Polls every 100 ms; with maxWait 7000 the loop gives up after about 7 s even if
				// the thread stays busy.
				while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(start1, maxWait))
				{
					Thread.Sleep(100);
				}

				if (_UpdateThreadWorking)
				{
					_UpdateThread?.Abort();
				}
				_UpdateThread?.Join(maxWait);

				// Also sends Connected false.
				ModbusClose();

				// A null thread lets InitModbusUdp create a fresh one and reset _StopRequested.
				_UpdateThread = null;
			}
			catch (Exception ex)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
			}

			SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
		}


		/// <summary>
		/// Builds a display name from the internal shared-property name by swapping its known
		/// suffix for a resource text and, for value, unit and factor entries, prefixing a folder
		/// text and '#'; the result is also stored on the shared property. An empty name or missing
		/// info does nothing.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			if (String.IsNullOrEmpty(spName) || spinf == null)
			{
				return;
			}

			SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

			// Device suffixes are tested first, and any name without a known suffix goes to the
			// value folder: 'Temp' becomes the value-folder text, '#', 'Temp'.
			if (spName.EndsWith("Suffix_DeviceState"))
			{
				spinf.DisplayName = spName.Replace("Suffix_DeviceState", PDRes.GetString("Modbus.Suffix_DeviceState"));
			}
			else if (spName.EndsWith("Suffix_DeviceDeActivation"))
			{
				spinf.DisplayName = spName.Replace("Suffix_DeviceDeActivation", PDRes.GetString("Modbus.Suffix_DeviceDeActivation"));
			}
			else if (spName.EndsWith("_Suffix_Unit"))
			{
				spinf.DisplayName = PDRes.GetString("Modbus.FolderUnit") + "#" + spName.Replace("_Suffix_Unit", PDRes.GetString("Modbus.Suffix_Unit"));
			}
			else if (spName.EndsWith("_Suffix_ValueFactor"))
			{
				spinf.DisplayName = PDRes.GetString("Modbus.FolderValueFactor") + "#" + spName.Replace("_Suffix_ValueFactor", PDRes.GetString("Modbus.Suffix_ValueFactor"));
			}
			else
			{
				spinf.DisplayName = PDRes.GetString("Modbus.FolderValue") + "#" + spName;
			}

			// Applied after the suffix rule, so device names receive both replacements.
			if (spName.Contains("Devices#"))
			{
				spinf.DisplayName = spinf.DisplayName.Replace("Devices#", PDRes.GetString("Modbus.Suffix_Devices") + "#");
			}

			if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
			{
				sp.DisplayName = spinf.DisplayName;
			}
		}

		/// <summary>
		/// Creates the shared properties for each channel by shape, plus two per device. Strings
		/// get one value property; other channels without bit access get value, factor and unit
		/// properties, indexed 0 when Count is 1 and 1 to Count otherwise; bit-access channels get
		/// 16 bit properties per register, so Count 2 yields 32. FillChannelMap and IsChannelUsed
		/// repeat this naming, so all three must change together.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();

			List<int> devices = new List<int>();
			foreach (ModbusChannel ch in _Property_Channels.Values)
			{
				if (!devices.Contains(ch.DeviceID))
				{
					devices.Add(ch.DeviceID);
				}

				if (ch.ValueType == ModbusValueTypes.StringLowFirst || ch.ValueType == ModbusValueTypes.StringHighFirst)
				{
					base.SharedProperties.AddSharedProperty(GetID, ch.GetName(), ch.GetTypeSending(),
						ch.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
				}
				else
				{
					if (!ch.IsBitAccess())
					{
						if (ch.Count == 1)
						{
							base.SharedProperties.AddSharedProperty(GetID, ch.GetName(), ch.GetTypeSending(),
								ch.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);

							base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(ch.GetName(), 0), typeof(float),
								null, null, null, false, false);

							base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(ch.GetName(), 0), typeof(string),
									null, null, null, false, false);
						}
						else
						{
							for (int i = 1; i <= ch.Count; i++)
							{
								base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountChannelName(ch.GetName(), i),
									ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);

								base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(ch.GetName(), i), typeof(float),
									null, null, null, false, false);

								base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(ch.GetName(), i), typeof(string),
									null, null, null, false, false);
							}
						}
					}
					else
					{
						if (ch.Count == 1)
						{
							for (int n = 0; n < 16; n++)
							{
								base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(ch.GetName(), n), ch.GetTypeSending(),
									ch.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
							}
						}
						else
						{
							for (int k = 1; k <= ch.Count; k++)
							{
								for (int n = 0; n < 16; n++)
								{
									base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountBitAccessChannelName(ch.GetName(), k, n),
										ch.GetTypeSending(), ch.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
								}
							}
						}
					}
				}
			}

			// Each device gets a writable activation property handled by
			// SpHandler_DeviceActivation and a read-only state property that UpdateChannels sets.
			foreach (int id in devices)
			{
				base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"), typeof(bool),
					new Type[] { typeof(bool) }, SpHandler_DeviceActivation, null, false, false);

				base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"), typeof(bool),
					null, null, null, false, false);
			}
		}

		/// <summary>
		/// Copies the update delay into the thread's field, copies each channel's SPID from the
		/// shared property carrying the channel's name, and rebuilds the name-to-channel map.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			_CyclicUpdateDelay = _Property_UpdateDelay;

			foreach (ModbusChannel ch in _Property_Channels.Values)
			{
				SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(ch.Name);
				if (sp != null)
				{
					ch.SPID = sp.SPID;
				}
			}

			FillChannelMap();
		}


		/// <summary>
		/// Cleanup is started in the background and the base is disposed at once without waiting
		/// for it.
		/// </summary>
		public override void Dispose()
		{
			Task.Factory.StartNew(
					() =>
					{
						CleanUp(_Property_Timeout + 2000);
					}
				);

			base.Dispose();
		}


		/// <summary>
		/// Only copies the stored driver switch; the driver itself starts in
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();

			_DriverOn = _Property_DriverOnOff;
		}

		/// <summary>
		/// Same background cleanup as Dispose, followed by the base call.
		/// </summary>
		public override void TurnOff()
		{
			Task.Factory.StartNew(
					() =>
					{
						CleanUp(_Property_Timeout + 2000);
					}
				);

			base.TurnOff();
		}


		/// <summary>
		/// Lets the base handle a property first; only if it returns false are the names below
		/// tried, each through a setter that stores the value and reports failure through
		/// errorMessage. Beyond storing, only DriverOnOff, the two delays and Channels also change
		/// running state.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!ret)
			{
				// von der Treiber Onboardkomponente haben wird die DriverOn Trigger
				if (sInternalPropertyName == "DriverOnOff")
				{
					ret = TriggerDriverOnOff(value, ref errorMessage);
				}
				// DriverOnOff is tested on its own, so the chain below still runs for that name
				// but matches none of its branches.
				if (sInternalPropertyName == "Channels")
				{
					ret = TriggerChannelsChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "AutoUpdateDelay")
				{
					ret = TriggerUpdateDelayChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "AutoUpdateAutoStart")
				{
					ret = TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "AutoSendDelay")
				{
					ret = TriggerSendDelayChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "AutoSendAutoStart")
				{
					ret = TriggerAutoSendAutoStartChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "IPAddress")
				{
					ret = TriggerIpAddressChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Port")
				{
					ret = TriggerPortChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Mode")
				{
					ret = TriggerModeChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "CyclicPingCheck")
				{
					ret = TriggerPingCheckChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "PingCheckIntervall")
				{
					ret = TriggerPingCheckIntervallChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "TimeOut")
				{
					ret = TriggerTimeoutChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "UseBlockRead")
				{
					ret = TriggerUseBlockRead(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "OnlyReadConnectedObjects")
				{
					ret = TriggerOnlyReadConnectedObjects(value, ref errorMessage);
				}
			}

			return ret;
		}

		/// <summary>
		/// Each Trigger helper follows one pattern: store the converted value and return true, or
		/// trace the exception, put its message in ErrorMessage and return false. Convert.ToBoolean
		/// also accepts strings such as 'True', while the direct casts in other helpers need the
		/// exact boxed type.
		/// </summary>
		private bool TriggerOnlyReadConnectedObjects(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_OnlyReadConnectedObjects = Convert.ToBoolean(Value);
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerUseBlockRead(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_UseBlockRead = Convert.ToBoolean(Value);
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		/// <summary>
		/// Null returns false without a message, and a boxed value other than int fails the
		/// unboxing cast. The new timeout reaches the WSMBT control only on the next ModbusOpen.
		/// </summary>
		private bool TriggerTimeoutChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			if (Value != null)
			{
				try
				{
					_Property_Timeout = (int)Value;

					bRetVal = true;
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
					ErrorMessage = ex.Message;
				}
			}
			return bRetVal;
		}

		private bool TriggerModeChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_Mode = (ModbusUdpModes)Value;

				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerPingCheckChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_PingCheck = (bool)Value;

				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerPingCheckIntervallChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_PingCheckIntervall = (int)Value;

				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		/// <summary>
		/// Public; unlike SPHandler_DriverOnOff it only stores the switch and neither starts nor
		/// stops the driver.
		/// </summary>
		public bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_DriverOnOff = (bool)Value;
				_DriverOn = _Property_DriverOnOff;
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		/// <summary>
		/// Takes effect on the next ModbusOpen.
		/// </summary>
		private bool TriggerPortChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_Port = (int)Value;
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerIpAddressChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_IpAddress = (string)Value;
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerAutoUpdateAutoStartChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		/// <summary>
		/// Convert.ToInt16 limits the value to -32768..32767; larger values throw OverflowException
		/// and the trigger fails. A new delay goes straight to the thread's field.
		/// </summary>
		private bool TriggerUpdateDelayChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_UpdateDelay = Convert.ToInt16(Value);
				_CyclicUpdateDelay = _Property_UpdateDelay;
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerAutoSendAutoStartChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_AutoSendAutoStart = Convert.ToBoolean(Value);
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}

		private bool TriggerSendDelayChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			try
			{
				_Property_SendDelay = Convert.ToInt16(Value);
				_CyclicSendDelay = _Property_SendDelay;
				bRetVal = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bRetVal;
		}


		/// <summary>
		/// Reconciles the shared properties with the new channel list, then rebuilds the name map
		/// even when that failed. The read block plan is rebuilt only by PrepareBlockRequests
		/// during InitModbusUdp.
		/// </summary>
		private bool TriggerChannelsChanged(Object Value, ref string ErrorMessage)
		{
			bool bRetVal = false;
			
			try
			{
				ModbusChannelList list = (ModbusChannelList)Value;
				bRetVal = SetDynamicSharedProperties(list);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			FillChannelMap();

			return bRetVal;
		}

		/// <summary>
		/// Rebuilds the name-to-channel-ID map with the same naming as InitDynamicProperties; a
		/// bit-access channel with Count 2 adds 32 names, all mapped to one ID. When two channels
		/// produce the same name, the first channel in the list keeps it.
		/// </summary>
		private void FillChannelMap()
		{
			_spNameMapToChannelId.Clear();
			foreach (ModbusChannel channel in _Property_Channels.Values)
			{
				if (channel.ValueType == ModbusValueTypes.StringLowFirst || channel.ValueType == ModbusValueTypes.StringHighFirst)
				{
					if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
					{
						_spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
					}
				}
				else
				{
					if (!channel.IsBitAccess())
					{
						if (channel.Count == 1)
						{
							if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
							{
								_spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
							}
						}
						else
						{
							for (int i = 1; i <= channel.Count; i++)
							{
								if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i)))
								{
									_spNameMapToChannelId.Add(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.ID.ToString());
								}
							}
						}
					}
					else
					{
						if (channel.Count == 1)
						{
							for (int n = 0; n < 16; n++)
							{
								if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetBitAccessChannelName(channel.GetName(), n)))
								{
									_spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), n), channel.ID.ToString());
								}
							}
						}
						else
						{
							for (int i = 1; i <= channel.Count; i++)
							{
								for (int n = 0; n < 16; n++)
								{
									if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, n)))
									{
										_spNameMapToChannelId.Add(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, n), channel.ID.ToString());
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Delegates to ModbusUdpChannelSharedPropertyCandidateListTrimmer.Trim with the new and
		/// current lists, both handlers and the communication facade; the lock keeps SendChannels
		/// from walking the channels meanwhile. Returns false only if Trim throws.
		/// </summary>
		private bool SetDynamicSharedProperties(ModbusChannelList newList)
		{
			bool bRetVal = true;
			try
			{
				lock (lockOutputList)
				{
					ModbusUdpChannelSharedPropertyCandidateListTrimmer.Trim(GetID, base.SharedProperties,
						SPHandler_ChannelReceived, SpHandler_DeviceActivation, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Sets a flag only; the update thread reads on its next pass and clears the flag. Ignored
		/// while the driver is off.
		/// </summary>
		private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}
			try
			{
				_ManualChannelReadRequested = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}


		/// <summary>
		/// Non-boolean values are ignored; the update thread checks this flag before an elapsed
		/// interval starts a read.
		/// </summary>
		private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					_CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Values outside 0..65535 make Convert.ToUInt16 throw, which is traced and leaves the
		/// delay unchanged.
		/// </summary>
		private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					_CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}
			try
			{
				_ManualChannelSendRequested = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					_CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Acts only on a change: off to on schedules InitModbusUdp, on to off reports disconnected
		/// and schedules CleanUp with the timeout plus 2000 ms. Each task is chained after the
		/// previous one, so a rapid on, off, on runs init, cleanup and init in that order. A
		/// repeated value only rewrites _DriverOn.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					if (val && !_DriverOn)
					{
						// ContinueWith runs the next action after the previous task ends, whether
						// it completed or failed.
						_DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => InitModbusUdp()) : _DriverOnOffTask.ContinueWith(t => InitModbusUdp());
					}
					else if (!val && _DriverOn)
					{
						_SPOutConnected.SendValue(new DataPointBooleanValue(false));

						_DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => CleanUp(_Property_Timeout + 2000)) : _DriverOnOffTask.ContinueWith(t => CleanUp(_Property_Timeout + 2000));
					}

					_DriverOn = val;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("ModbusUDP SPHandler_DriverOnOff() Exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Adds or removes the device in ActiveDevices and persists the list. The device ID is
		/// parsed from the shared-property name, so the name must follow the device naming from
		/// InitDynamicProperties.
		/// </summary>
		private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

				int deviceId = -1;
				string spName = sharedProperty.Name;


				deviceId = HelperFunctions.GetDeviceIdFromSpName(spName);

				if (!val && ActiveDevices.Contains(deviceId))
				{
					ActiveDevices.Remove(deviceId);
				}
				else if (val && !ActiveDevices.Contains(deviceId))
				{
					ActiveDevices.Add(deviceId);
				}

				RuntimeValuesStore();
			}
		}

		private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					_CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Turns a value written to a channel property into a ModbusWriteRequest. Bit functions
		/// update the channel's pending bit arrays, others store the value as the channel's last
		/// value so later full sends repeat it. The request is queued and the send flag raised, so
		/// the next thread pass runs SendChannels, which queues every writable channel again before
		/// draining. Values while the driver is off or for unmapped names are ignored.
		/// </summary>
		private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}
			if (_spNameMapToChannelId.ContainsKey(sharedProperty.Name) && _Property_Channels.Contains(_spNameMapToChannelId[sharedProperty.Name]))
			{
				ModbusChannel channel = _Property_Channels[_spNameMapToChannelId[sharedProperty.Name]];

				try
				{
					if (SydefenValueChecker.IsNumeric(value) ||
						SydefenValueChecker.IsBoolean(value) ||
						SydefenValueChecker.IsString(value))
					{
						// CastValue throws on numbers that do not fit, such as 40000 for an Int16
						// channel, and the catch below drops the write.
						value = CastValue(value, channel.ValueType);

						ModbusWriteRequest writeRequest = new ModbusWriteRequest();

						writeRequest.channel = channel;

						if (channel.Function == ModbusFunction.MaskWriteRegister ||
							channel.Function == ModbusFunction.WriteSingleCoil ||
							channel.Function == ModbusFunction.WriteSingleRegister ||
							channel.Function == ModbusFunction.WriteMultipleCoils ||
							channel.Function == ModbusFunction.WriteMultipleRegisters ||
							channel.Function == ModbusFunction.WriteSingleCoilModified ||
							channel.Function == ModbusFunction.WriteSingleRegisterModified ||
							channel.Function == ModbusFunction.WriteMultipleCoilsModified ||
							channel.Function == ModbusFunction.WriteMultipleRegistersModified)
						{
							// Single values and strings address the channel's first register;
							// elements of multi-count channels take their index from the property
							// name.
							if (channel.Count == 1 || channel.ValueType == ModbusValueTypes.StringLowFirst || channel.ValueType == ModbusValueTypes.StringHighFirst)
							{
								writeRequest.registerNumber = 0;
							}
							else
							{
								writeRequest.registerNumber = HelperFunctions.GetRegisterNumberFromSpName(sharedProperty.Name);
							}
						}

						// The AND mask clears only the target bit and the OR mask sets it again
						// when the value is true: bit 3 set to true gives AND 0xFFF7 and OR
						// 0x0008, while false leaves OR at 0.
						if (channel.Function == ModbusFunction.MaskWriteRegister)
						{
							writeRequest.bitNumber = HelperFunctions.GetBitnumberFromSpName(sharedProperty.Name);
							writeRequest.bitAccessAndMask = (ushort)~(ushort)(1 << writeRequest.bitNumber);
							writeRequest.bitAccessOrMask = 0;
							if (Convert.ToBoolean(value))
							{
								writeRequest.bitAccessOrMask = (ushort)(1 << writeRequest.bitNumber);
							}

							// Sized by Count so the register index taken from the name can address
							// them.
							if (channel.bitAccessWriteValues == null)
							{
								channel.bitAccessWriteMasks = new ushort[channel.Count];
								channel.bitAccessWriteValues = new ushort[channel.Count];
							}

							// Maske wird die gesetzte Bits ergänzt
							channel.bitAccessWriteMasks[writeRequest.registerNumber] |= (ushort)(1 << writeRequest.bitNumber);

							// Bits die gesetzt werden sollen
							if ((bool)value)
							{
								// The mask array records every bit ever written and the value
								// array their wanted state; SendChannels turns them into AND =
								// ~mask and OR = values, so a full send repeats all bit writes.
								channel.bitAccessWriteValues[writeRequest.registerNumber] |= (ushort)(1 << writeRequest.bitNumber);
							}
							else // Bits die gelöscht werden sollen
							{
								channel.bitAccessWriteValues[writeRequest.registerNumber] &= (ushort)~(1 << writeRequest.bitNumber);
							}
						}
						else if (channel.Function == ModbusFunction.WriteSingleBitInRegisterModified)
						{
							// Only the pending register word changes here; PerformWriteRequests
							// writes the whole word from bitAccessWriteValues. registerNumber is
							// not assigned for this function, since it is not in the list above.
							writeRequest.bitNumber = HelperFunctions.GetBitnumberFromSpName(sharedProperty.Name);

							if (channel.bitAccessWriteValues == null)
							{
								channel.bitAccessWriteValues = new ushort[channel.Count];
							}

							if ((bool)value) // Bits die gesetzt werden sollen
							{
								channel.bitAccessWriteValues[writeRequest.registerNumber] |= (ushort)(1 << writeRequest.bitNumber);
							}
							else // Bits die gelöscht werden sollen
							{
								channel.bitAccessWriteValues[writeRequest.registerNumber] &= (ushort)~(1 << writeRequest.bitNumber);
							}
						}
						else
						{
							// LastValue doubles as the value SendChannels writes on later full
							// sends.
							writeRequest.value = value;
							if (channel.Count == 1 || channel.ValueType == ModbusValueTypes.StringLowFirst || channel.ValueType == ModbusValueTypes.StringHighFirst)
							{
								channel.LastValue = value;
							}
							else
							{
								if (channel.LastValue == null)
								{
									channel.LastValue = new object[channel.Count];
								}
								// For multi-count channels the element index picks the slot; the
								// array is created on first use.
								channel.SetLastValue(value, writeRequest.registerNumber, false);
							}
						}

						// The raised flag makes the next thread pass take the full-send branch.
						lock (lockWriteList)
						{
							_WriteRequests.Enqueue(writeRequest);
						}
						_ManualChannelSendRequested = true;
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}


		/// <summary>
		/// Sends the message, prefixed with local date and time, to the Debug output property.
		/// </summary>
		private void PrintDebugSPMessage(string message)
		{
			_SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + message);
		}

		/// <summary>
		/// Converts an incoming value to the .NET type EncodeValue expects for the channel's value
		/// type. Strings and booleans are converted only when the checker recognises them and
		/// otherwise pass through unchanged; numeric types go through Convert, which throws
		/// OverflowException when the value does not fit. Types without a case return the value as
		/// is.
		/// </summary>
		private object CastValue(object value, Definitions.Modbus.ModbusValueTypes modbusValueType)
		{
			object result = value;
			switch (modbusValueType)
			{
				case ModbusValueTypes.StringLowFirst:
				case ModbusValueTypes.StringHighFirst:
					if (SydefenValueChecker.IsString(value))
					{
						result = SydefenValueConverter.ConvertToStringDotNetType(value);
					}
					break;
				case ModbusValueTypes.Binary:
					if (SydefenValueChecker.IsBoolean(value))
					{
						result = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					}
					break;
				case ModbusValueTypes.Float64BitSwap:
				case ModbusValueTypes.Float64Default:
				case ModbusValueTypes.Float64WordSwap:
				case ModbusValueTypes.Float64Both:
					result = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.Float32BitSwap:
				case ModbusValueTypes.Float32Default:
				case ModbusValueTypes.Float32WordSwap:
				case ModbusValueTypes.Float32Both:
					result = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.Int16Default:
				case ModbusValueTypes.Int16BitSwap:
					result = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.Int32Default:
				case ModbusValueTypes.Int32BitSwap:
				case ModbusValueTypes.Int32WordSwap:
				case ModbusValueTypes.Int32Both:
					result = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.Int64Default:
				case ModbusValueTypes.Int64BitSwap:
				case ModbusValueTypes.Int64WordSwap:
				case ModbusValueTypes.Int64Both:
					result = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.UInt16Default:
				case ModbusValueTypes.UInt16BitSwap:
					result = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.UInt32Default:
				case ModbusValueTypes.UInt32BitSwap:
				case ModbusValueTypes.UInt32WordSwap:
				case ModbusValueTypes.UInt32Both:
					result = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
				case ModbusValueTypes.UInt64Default:
				case ModbusValueTypes.UInt64BitSwap:
				case ModbusValueTypes.UInt64WordSwap:
				case ModbusValueTypes.UInt64Both:
					result = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;
			}

			return result;
		}

		/// <summary>
		/// Closes any existing connection, replaces the WSMBT control, sets UDP mode in client mode
		/// and the response timeout, then connects to the configured address and port. On success
		/// it marks the connection up and, if enabled, starts a fresh ping timer; on failure it
		/// closes again. Connected is sent afterwards in both cases, and exceptions are only
		/// reported on the Debug property.
		/// </summary>
		private void ModbusOpen()
		{
			ModbusClose();

			try
			{
				if (_ModbusControl != null)
				{
					_ModbusControl.Dispose();
				}

				_ModbusControl = new WSMBTControl();

				_ModbusControl.LicenseKey("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");

				ModbusUdpModes modbusMode = _Property_Mode;
				// Only client mode sets a mode; otherwise the control keeps its own default.
				if (modbusMode == ModbusUdpModes.Client)
				{
					_ModbusControl.Mode = WSMBT.Mode.UDP_IP;
				}

				// Timeout
				_ModbusControl.ResponseTimeout = _Property_Timeout;

				Result res = Result.SUCCESS;
				if (_ModbusControl != null)
				{
					res = _ModbusControl.Connect(_Property_IpAddress, _Property_Port);
					PrintDebugSPMessage("ModbusOpen() " + res);

					if (res == Result.SUCCESS)
					{
						_Connected = true;

						if (_Property_PingCheck)
						{
							// The handler is detached from any previous timer before the field is
							// replaced.
							if (_ConnectionCheckTimer != null)
							{
								_ConnectionCheckTimer.Elapsed -= new ElapsedEventHandler(ConnectionCheckTimer_Elapsed);
							}

							// Interval is seconds times 1000, so 30 gives 30000 ms.
							_ConnectionCheckTimer = new Timer((double)(_Property_PingCheckIntervall * 1000));
							_ConnectionCheckTimer.Elapsed += new ElapsedEventHandler(ConnectionCheckTimer_Elapsed);
							_ConnectionCheckTimer.Start();
						}
					}
					else
					{
						ModbusClose();
					}
				}
			}
			catch (Exception ex)
			{
				PrintDebugSPMessage("ModbusOpen() Exception: " + ex.Message);
			}

			// After a failure ModbusClose has already cleared _Connected, so false is sent.
			_SPOutConnected.SendValue(_Connected);
		}

		/// <summary>
		/// Reports disconnected first, then closes the control if there is one; the cleared
		/// _Connected lets the next CheckAndReenableConnection or successful ping reopen.
		/// </summary>
		private void ModbusClose()
		{
			_SPOutConnected.SendValue(false);

			if (_ModbusControl != null)
			{
				_ModbusControl.Close();
			}

			_Connected = false;
		}


		/// <summary>
		/// Persists the active device list so it survives a restart; RuntimeValuesLoad reads it
		/// back.
		/// </summary>
		private void RuntimeValuesStore()
		{
			SetRTValue("ActiveDevices", ActiveDevices);
		}

		/// <summary>
		/// Uses the stored list when there is one; otherwise every device that has a channel starts
		/// active.
		/// </summary>
		private void RuntimeValuesLoad()
		{
			List<int> maxLoadedTime = (List<int>)GetRTValue("ActiveDevices");
			if (maxLoadedTime != null)
			{
				ActiveDevices = maxLoadedTime;
			}
			else // create entry
			{
				foreach (ModbusChannel ch in _Property_Channels.Values)
				{
					if (!ActiveDevices.Contains(ch.DeviceID))
					{
						ActiveDevices.Add(ch.DeviceID);
					}
				}
			}
		}

		/// <summary>
		/// Brings the driver up: fresh lock objects, the connection, the block plan, a new pinger
		/// and the update thread if none exists. Then it resets each channel's last value and bit
		/// arrays, empties the write queue and, when ping checking is on, pings once at once
		/// instead of waiting for the timer. The thread is already running while the channel state
		/// is reset.
		/// </summary>
		private void InitModbusUdp()
		{
			SimpleTrace.Info("Component Init started: " + Name);
			int start = Environment.TickCount;

			// Lock object
			lockWriteList = new object();
			lockOutputList = new object();

			// Open Modbus connection
			ModbusOpen();

			// read- and writerequesst build to combine multiple channel-requests.
			PrepareBlockRequests();


			// Detaches from the old pinger so its late results no longer reach the handler.
			if (_Pinger != null)
			{
				_Pinger.PingCompleted -= new PingCompletedEventHandler(new PingCompletedEventHandler(_Pinger_PingCompleted));
			}

			// Instanz von Ping an das Ereignis anbinden, um Pingergebnisse zu erhalten.
			_Pinger = new System.Net.NetworkInformation.Ping();
			_Pinger.PingCompleted += new PingCompletedEventHandler(_Pinger_PingCompleted);

			// Update Thread initialisieren
			if (_UpdateThread == null)
			{
				// Stop-Request is false
				_StopRequested = false;

				// Thread
				_UpdateThread = new Thread(new ThreadStart(UpdateThreadFunction));
				// Lowest priority; each pass of the loop ends with a 100 ms sleep.
				_UpdateThread.Priority = ThreadPriority.Lowest;
				_UpdateThread.Start();
			}

			// bitaccess fields will be reinitialized
			foreach (ModbusChannel channel in _Property_Channels.Values)
			{
				// Arrays sized by Count are required by the bit-access code in the channel
				// handler, UpdateChannelValue and SendChannels.
				channel.LastValue = null;
				channel.bitAccessWriteMasks = null;
				channel.bitAccessWriteValues = null;
				channel.bitAccessWriteMasks = new ushort[channel.Count];
				channel.bitAccessWriteValues = new ushort[channel.Count];
			}

			// Reset write request queue
			_WriteRequests.Clear();

			// Ping ausführen
			if (_Property_PingCheck)
			{
				try
				{
					// Any pending ping is cancelled before sending; errors are ignored here.
					_Pinger.SendAsyncCancel();
					_Pinger.SendAsync(_Property_IpAddress, null);
				}
				catch (Exception ex)
				{
				}
			}

			SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
		}


		/// <summary>
		/// Each tick pings the host asynchronously and the result arrives in _Pinger_PingCompleted.
		/// If sending throws, the connection is closed.
		/// </summary>
		private void ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				_Pinger.SendAsyncCancel();
				_Pinger.SendAsync(_Property_IpAddress, null);
			}
			catch (Exception ex)
			{
				ModbusClose();
			}
		}

		/// <summary>
		/// Last ping outcome, so PingState is sent only on changes. It starts false, so the first
		/// success sends true while a first failure sends nothing.
		/// </summary>
		private bool LastPingResult = false;
		/// <summary>
		/// A successful reply reopens a closed connection; any other outcome, including no reply at
		/// all, closes it.
		/// </summary>
		private void _Pinger_PingCompleted(object sender, PingCompletedEventArgs e)
		{
			bool isConnected = false;
			string sPingerStatus = "";
			try
			{
				if (e != null && e.Reply != null)
				{
					if (e.Reply.Status == IPStatus.Success)
					{
						isConnected = true;
					}

					sPingerStatus = e.Reply.Status.ToString();
				}
			}
			catch (Exception)
			{
			}

			if (isConnected)
			{
				if (!LastPingResult)
				{
					_SPOutPingState.SendValue(true);
				}
				LastPingResult = true;

				if (!_Connected)
				{
					ModbusOpen();
				}
			}
			else
			{
				if (LastPingResult)
				{
					_SPOutPingState.SendValue(false);
				}
				LastPingResult = false;

				ModbusClose();
			}
		}

		/// <summary>
		/// Drains the write queue, sending each request with the WSMBT call matching the channel
		/// function. Failures add the device to ErrorneousDevices; connection-level results close
		/// the connection, a response timeout is only logged. An exception from a library call
		/// closes the connection and ends the drain, leaving the rest queued for the next call.
		/// </summary>
		private void PerformWriteRequests()
		{
			Result modbusResult = Result.SUCCESS;
			lock (lockWrite)
			{
				try
				{
					ModbusWriteRequest wr = null;
					// Count is read outside the lock; the dequeue itself is locked because
					// handlers enqueue from other threads.
					while (_WriteRequests.Count > 0)
					{
						lock (lockWriteList)
						{
							try
							{
								wr = _WriteRequests.Dequeue();
							}
							catch
							{
								// do nothing
							}
						}

						// Requests for inactive devices were already dequeued, so they are
						// discarded rather than kept.
						if (ActiveDevices.Contains(wr.channel.DeviceID))
						{
							// Write single coil
							if (wr.channel.Function == ModbusFunction.WriteSingleCoil ||
								wr.channel.Function == ModbusFunction.WriteSingleCoilModified)
							{
								try
								{
									// The register index is added to the channel address, so
									// element 2 of a coil channel at 40 writes coil 42.
									modbusResult = _ModbusControl.WriteSingleCoil(wr.channel.DeviceID, (ushort)(wr.channel.Address + wr.registerNumber), Convert.ToBoolean(wr.value));
								}
								catch (Exception ex)
								{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing single coil value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
									ModbusClose();
									break;
								}
							}

							// Write single register
							else if (wr.channel.Function == ModbusFunction.WriteSingleRegister ||
								wr.channel.Function == ModbusFunction.WriteSingleRegisterModified)
							{
								short[] dd = EncodeValue(wr.value, wr.channel.ValueType);
								if (dd != null)
								{
									try
									{
										// Only the first encoded word is written, so this function
										// carries one-register values.
										modbusResult = _ModbusControl.WriteSingleRegister(wr.channel.DeviceID, (ushort)(wr.channel.Address + wr.registerNumber), dd[0]);
									}
									catch (Exception ex)
									{
										PrintDebugSPMessage("PerformWriteRequests() Exception while writing single register value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
										ModbusClose();
										break;
									}
								}

								else
								{
									PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing single register value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine);
								}
							}


							// Write multiple coils
							else if (wr.channel.Function == ModbusFunction.WriteMultipleCoils ||
								wr.channel.Function == ModbusFunction.WriteMultipleCoilsModified)
							{
								// One coil per request, even for the multiple-coil function.
								bool[] dd = new bool[] { Convert.ToBoolean(wr.value) };
								try
								{
									modbusResult = _ModbusControl.WriteMultipleCoils(wr.channel.DeviceID, (ushort)(wr.channel.Address + wr.registerNumber), (ushort)(1), dd);
								}
								catch (Exception ex)
								{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi coil value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
									ModbusClose();
									break;
								}
							}
							// Write multiple registers

							else if (wr.channel.Function == ModbusFunction.WriteMultipleRegisters ||
								wr.channel.Function == ModbusFunction.WriteMultipleRegistersModified)
							{
								short[] dd = EncodeValue(wr.value, wr.channel.ValueType);
								if (dd != null)
								{
									try
									{
										// Elements lie dd.Length words apart: element 2 of an
										// Int32 channel at 100 is written to 104 as 2 registers.
										ushort add = (ushort)(wr.channel.Address + wr.registerNumber * dd.Length);
										modbusResult = _ModbusControl.WriteMultipleRegisters(wr.channel.DeviceID, add, (UInt16)(dd.Length), dd);
									}
									catch (Exception ex)
									{
										PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi register value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
										ModbusClose();
										break;
									}
								}

								else
								{
									PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing multi register value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine);
								}
							}
							// Mask write register

							else if (wr.channel.Function == ModbusFunction.MaskWriteRegister)
							{
								try
								{
									modbusResult = _ModbusControl.MaskWriteRegister(wr.channel.DeviceID, (ushort)(wr.channel.Address + wr.registerNumber), wr.bitAccessAndMask, wr.bitAccessOrMask);
								}
								catch (Exception ex)
								{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
									ModbusClose();
									break;
								}
							}
							// WriteSingleBitInRegisterModified

							else if (wr.channel.Function == ModbusFunction.WriteSingleBitInRegisterModified)
							{
								try
								{
									// Writes the whole pending word built by the channel handler.
									modbusResult = _ModbusControl.WriteSingleRegister(wr.channel.DeviceID, (ushort)(wr.channel.Address + wr.registerNumber), (short)wr.channel.bitAccessWriteValues[0]);
								}
								catch (Exception ex)
								{
									PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + wr.value + " of channel " + wr.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
									ModbusClose();
									break;
								}
							}

							// Text for the log only: the masks for mask writes, the value
							// otherwise.
							string mask = "";
							if (wr.channel.Function == ModbusFunction.MaskWriteRegister)
							{
								mask = "AndMask=0x" + wr.bitAccessAndMask.ToString("x4") + " / OrMask=0x" + wr.bitAccessOrMask.ToString("x4");
							}
							else if (wr.value != null)
							{
								mask = wr.value.ToString();
							}

							if (modbusResult != Result.SUCCESS)
							{
								if (!ErrorneousDevices.Contains(wr.channel.DeviceID))
								{
									ErrorneousDevices.Add(wr.channel.DeviceID);
								}
							}


							// CONNECT_ERROR, CONNECT_TIMEOUT, ISCLOSED and DEMO_TIMEOUT close the
							// connection; the next pass reopens it through
							// CheckAndReenableConnection or a successful ping.
							switch (modbusResult)
							{
								case Result.SUCCESS:
									PrintDebugSPMessage("PerformWriteRequests() Succeed writing register (device=" + wr.channel.DeviceID.ToString() + " address=" + (wr.channel.Address + wr.registerNumber).ToString() + " value=" + mask + ")");
									break;
								case Result.CONNECT_ERROR:
								case Result.CONNECT_TIMEOUT:
								case Result.ISCLOSED:
								case Result.DEMO_TIMEOUT:
									SimpleTrace.Error("Modbus UDP - PerformWriteRequests() Error (device=" + wr.channel.DeviceID.ToString() + " address=" + wr.channel.Address.ToString() + " value=" + mask + "): " + modbusResult.ToString());
									PrintDebugSPMessage("PerformWriteRequests() Error writing channel (device=" + wr.channel.DeviceID.ToString() + " address=" + wr.channel.Address.ToString() + " value=" + mask + "): " + modbusResult.ToString());
									ModbusClose();
									break;
								case Result.RESPONSE_TIMEOUT:
									SimpleTrace.Error("ModbusUDP PerformWriteRequests() ResponseTimeout writing register (device=" + wr.channel.DeviceID.ToString() + " address=" + wr.channel.Address.ToString() + " value=" + mask + " (maybe register with the given address does not exist)");
									PrintDebugSPMessage("PerformWriteRequests() ResponseTimeout writing register (device=" + wr.channel.DeviceID.ToString() + " address=" + wr.channel.Address.ToString() + " value=" + mask + " (maybe register with the given address does not exist)");
									break;
								default:
									PrintDebugSPMessage("PerformWriteRequests() other error writing register (device=" + wr.channel.DeviceID.ToString() + " address=" + wr.channel.Address.ToString() + " value=" + mask + ")");
									break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("Unknown Modbus UDP PerformWriteRequests() Exception. " + ex.Message);
					PrintDebugSPMessage("Unknown PerformWriteRequests() Exception: " + ex.Message);
					ModbusClose();
				}
			}
		}

		/// <summary>
		/// Turns a value into Modbus register words, each built big-endian from two bytes. Numeric
		/// types start from BitConverter bytes, little-endian on the usual hosts, and are reordered
		/// per variant; strings become one byte per char plus a terminator. A value type with no
		/// case here, such as Binary, leaves the byte array empty and an empty word array comes
		/// back.
		/// </summary>
		private short[] EncodeValue(object value, ModbusValueTypes modbusValueType)
		{
			byte[] data = new byte[] { };
			switch (modbusValueType)
			{
				case ModbusValueTypes.StringLowFirst:
				case ModbusValueTypes.StringHighFirst:
					// A non-string value for a string channel also yields no words.
					if (value.GetType() == typeof(string))
					{
						string s = (string)value;

						// Room for a zero terminator that completes a word: 'AB' gets 4 bytes A B
						// 0 0 and 'ABC' gets 4 bytes A B C 0. The low-first order keeps these
						// bytes, so 'AB' goes out as registers 0x4142 and 0.
						if (s.Length % 2 == 0)
						{
							data = new byte[s.Length + 2];
						}
						else
						{
							data = new byte[s.Length + 1];
						}

						for (int i = 0; i < s.Length; i++)
						{
							// The (byte) cast keeps only the low 8 bits of each char.
							data[i] = (byte)s[i];
						}
						data[s.Length] = 0;

						if (modbusValueType == ModbusValueTypes.StringHighFirst)
						{
							byte[] tmp = new byte[data.Length];
							// Swaps each byte pair: A B 0 0 becomes B A 0 0.
							for (int i = 1; i <= data.Length; i++)
							{
								if (i % 2 > 0)
								{
									tmp[i - 1] = data[i];
								}
								else
								{
									tmp[i - 1] = data[i - 2];
								}
							}

							// Nul-Byte solange verschieben bis das Wort aufgefüllt ist
							int pos = 0;
							// The array is cut after the word holding the first zero byte of the
							// string, so "AB" ends as B A and goes out as register 0x4241. A zero
							// char inside the string cuts it there too.
							for (int i = 0; i < tmp.Length; i++)
							{
								if (data[i] == 0)
								{
									pos = i + (i % 2);
									break;
								}
							}

							Array.Resize(ref tmp, pos);

							data = tmp;
						}
					}
					break;
				case ModbusValueTypes.Int16Default:
				case ModbusValueTypes.UInt16Default:
					if (modbusValueType == ModbusValueTypes.Int16Default)
					{
						data = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt16Default)
					{
						data = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					// On a little-endian host 0x1234 gives 34 12, reversed to 12 34 and sent as
					// register 0x1234.
					Array.Reverse(data);
					break;
				case ModbusValueTypes.Int16BitSwap:
				case ModbusValueTypes.UInt16BitSwap:
					if (modbusValueType == ModbusValueTypes.Int16BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt16BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					// Without the reverse 0x1234 stays 34 12 and is sent as register 0x3412.
					break;

				case ModbusValueTypes.Int32Default:
				case ModbusValueTypes.UInt32Default:
				case ModbusValueTypes.Float32Default:

					if (modbusValueType == ModbusValueTypes.Int32Default)
					{
						data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt32Default)
					{
						data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float32Default)
					{
						data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					// 0x11223344 gives bytes 44 33 22 11, reversed to 11 22 33 44: registers
					// 0x1122 then 0x3344.
					Array.Reverse(data);
					break;
				case ModbusValueTypes.Int32Both:
				case ModbusValueTypes.UInt32Both:
				case ModbusValueTypes.Float32Both:

					if (modbusValueType == ModbusValueTypes.Int32Both)
					{
						data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt32Both)
					{
						data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float32Both)
					{
						data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					// Bytes stay 44 33 22 11, giving registers 0x4433 then 0x2211.
					break;

				case ModbusValueTypes.Int32BitSwap:
				case ModbusValueTypes.UInt32BitSwap:
				case ModbusValueTypes.Float32BitSwap:
					if (modbusValueType == ModbusValueTypes.Int32BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt32BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float32BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					Array.Reverse(data);

					// 11 22 33 44 with each pair swapped gives 22 11 44 33: registers 0x2211 then
					// 0x4433.
					Array.Reverse(data, 0, 2);
					Array.Reverse(data, 2, 2);
					break;

				case ModbusValueTypes.Int32WordSwap:
				case ModbusValueTypes.UInt32WordSwap:
				case ModbusValueTypes.Float32WordSwap:
					if (modbusValueType == ModbusValueTypes.Int32WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt32WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float32WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					Array.Reverse(data);

					Array.Reverse(data, 0, 2);
					Array.Reverse(data, 2, 2);

					// 22 11 44 33 reversed again gives 33 44 11 22: registers 0x3344 then 0x1122,
					// the Default words in swapped order.
					Array.Reverse(data);
					break;

				case ModbusValueTypes.Int64Default:
				case ModbusValueTypes.UInt64Default:
				case ModbusValueTypes.Float64Default:
					if (modbusValueType == ModbusValueTypes.Int64Default)
					{
						data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt64Default)
					{
						data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float64Default)
					{
						data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					// As in the 32-bit Default case: four big-endian words, highest first.
					Array.Reverse(data);
					break;
				case ModbusValueTypes.Int64Both:
				case ModbusValueTypes.UInt64Both:
				case ModbusValueTypes.Float64Both:
					if (modbusValueType == ModbusValueTypes.Int64Both)
					{
						data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt64Both)
					{
						data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float64Both)
					{
						data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					break;
				case ModbusValueTypes.Int64BitSwap:
				case ModbusValueTypes.UInt64BitSwap:
				case ModbusValueTypes.Float64BitSwap:
					if (modbusValueType == ModbusValueTypes.Int64BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt64BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float64BitSwap)
					{
						data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					Array.Reverse(data);

					// Each of the four words has its bytes swapped after the full reverse.
					Array.Reverse(data, 0, 2);
					Array.Reverse(data, 2, 2);
					Array.Reverse(data, 4, 2);
					Array.Reverse(data, 6, 2);

					break;
				case ModbusValueTypes.Int64WordSwap:
				case ModbusValueTypes.UInt64WordSwap:
				case ModbusValueTypes.Float64WordSwap:
					if (modbusValueType == ModbusValueTypes.Int64WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.UInt64WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.Float64WordSwap)
					{
						data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}

					Array.Reverse(data);

					Array.Reverse(data, 0, 2);
					Array.Reverse(data, 2, 2);
					Array.Reverse(data, 4, 2);
					Array.Reverse(data, 6, 2);

					// The last reverse turns the pair-swapped bytes into the Default words in
					// reverse word order.
					Array.Reverse(data);

					break;
			}

			short[] dataShort = null;
			if (data != null)
			{
				// An odd byte count drops the last byte; bytes 12 34 give the word 0x1234.
				dataShort = new short[data.Length / 2];
				for (int i = 0; i < dataShort.Length; i++)
				{
					dataShort[i] = (short)(data[i * 2] << 8);
					// Adding the low byte fills the lower 8 bits, which the shift left at zero.
					dataShort[i] += data[i * 2 + 1];
				}
			}

			return dataShort;
		}

		/// <summary>
		/// Publishes freshly read data to the channel's shared properties when it differs from
		/// LastValue, then stores it as LastValue. Value channels send the cast value and, where a
		/// factor property exists, the value times the channel factor; multi-count channels compare
		/// and send element by element. Mask-write and ReadInputRegistersModified channels are
		/// split into 16 bit properties per register, sending only changed bits, or all when there
		/// is no last value.
		/// </summary>
		private void UpdateChannelValue(ModbusChannel channel, object value)
		{
			bool valueChanged = true;
			object newValue = null;

			try
			{
				// These two functions carry the bit-access channels handled in the else branch.
				if (channel.Function != ModbusFunction.MaskWriteRegister &&
					channel.Function != ModbusFunction.ReadInputRegistersModified)
				{
					if (channel.ValueType == ModbusValueTypes.StringHighFirst ||
						channel.ValueType == ModbusValueTypes.StringLowFirst)
					{
						if (channel.LastValue != null)
						{
							valueChanged = !channel.LastValue.Equals(value);
						}

						if (valueChanged)
						{
							newValue = GetCastedValue(value, channel.ValueType);

							SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
							if (sp != null)
							{
								sp.SendValue(newValue);
							}
							else
							{
								SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + channel.Name + ").");
							}
						}
					}
					else
					{
						if (channel.Count == 1)
						{
							if (channel.LastValue != null)
							{
								valueChanged = !channel.LastValue.Equals(value);
							}

							if (valueChanged)
							{
								newValue = GetCastedValue(value, channel.ValueType);

								SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
								if (sp != null)
								{
									sp.SendValue(newValue);
								}
								else
								{
									SimpleTrace.Error("ModbusUdp - UpdateChannelValue(): SP not found (" + channel.Name + ").");
								}

								// A failed conversion to double for the factor value is ignored,
								// so only the raw value goes out.
								sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, 0));
								if (sp != null)
								{
									try
									{
										sp.SendValue(Convert.ToDouble(newValue) * channel.Factor);
									}
									catch
									{

									}
								}
							}
						}
						else
						{
							// valueChanged is not reset per element; with no last value it stays
							// true, so every element is sent on the first read.
							object newArrayValue = new object();
							for (int i = 0; i < channel.Count; i++)
							{
								// Bool-Array wird von WSMBTControl in bool Array retuniert
								if (value.GetType() == typeof(bool[]))
								{
									// Coil and discrete-input data arrive as bool[].
									if (channel.LastValue != null)
									{
										bool recValue = ((bool[])value)[i];
										bool lastValue = Convert.ToBoolean(channel.GetLastValue(i));
										valueChanged = !(recValue == lastValue);
										newArrayValue = recValue;
									}
									else
									{
										newArrayValue = ((bool[])value)[i];
									}
								}
								else
								{
									// Register data arrives as object[] from
									// GetChannelDataFromBlock, each element already decoded by
									// ConvertValue, so each cast must match the type ConvertValue
									// returned.
									switch (channel.ValueType)
									{
										// Short Array wird von WSMBTControl in object Array retuniert
										case ModbusValueTypes.Int16Default:
										case ModbusValueTypes.Int16BitSwap:
											if (channel.LastValue != null)
											{
												short recValue = (short)((object[])value)[i];
												short lastValue = Convert.ToInt16(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (short)((object[])value)[i];
											}
											break;
										case ModbusValueTypes.UInt16Default:
										case ModbusValueTypes.UInt16BitSwap:
											if (channel.LastValue != null)
											{
												ushort recValue = (ushort)((object[])value)[i];
												ushort lastValue = Convert.ToUInt16(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (ushort)((object[])value)[i];
											}
											break;
										case ModbusValueTypes.Float32Default:
										case ModbusValueTypes.Float32BitSwap:
										case ModbusValueTypes.Float32WordSwap:
										case ModbusValueTypes.Float32Both:
											if (channel.LastValue != null)
											{
												float recValue = (float)((object[])value)[i];
												float lastValue = Convert.ToSingle(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (float)((object[])value)[i];
											}
											break;
										case ModbusValueTypes.Int32Default:
										case ModbusValueTypes.Int32BitSwap:
										case ModbusValueTypes.Int32WordSwap:
										case ModbusValueTypes.Int32Both:
											if (channel.LastValue != null)
											{
												int recValue = (int)((object[])value)[i];
												int lastValue = Convert.ToInt32(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (int)((object[])value)[i];
											}
											break;
										case ModbusValueTypes.UInt32Default:
										case ModbusValueTypes.UInt32BitSwap:
										case ModbusValueTypes.UInt32WordSwap:
										case ModbusValueTypes.UInt32Both:
											if (channel.LastValue != null)
											{
												uint recValue = (uint)((object[])value)[i];
												uint lastValue = Convert.ToUInt32(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (uint)((object[])value)[i];
											}
											break;

										case ModbusValueTypes.Float64Default:
										case ModbusValueTypes.Float64BitSwap:
										case ModbusValueTypes.Float64WordSwap:
										case ModbusValueTypes.Float64Both:
											if (channel.LastValue != null)
											{
												double recValue = (double)((object[])value)[i];
												double lastValue = Convert.ToDouble(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (double)((object[])value)[i];
											}
											break;

										case ModbusValueTypes.Int64Default:
										case ModbusValueTypes.Int64BitSwap:
										case ModbusValueTypes.Int64WordSwap:
										case ModbusValueTypes.Int64Both:
											if (channel.LastValue != null)
											{
												long recValue = (long)((object[])value)[i];
												long lastValue = Convert.ToInt64(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (long)((object[])value)[i];
											}
											break;
										case ModbusValueTypes.UInt64Default:
										case ModbusValueTypes.UInt64BitSwap:
										case ModbusValueTypes.UInt64WordSwap:
										case ModbusValueTypes.UInt64Both:
											if (channel.LastValue != null)
											{
												ulong recValue = (ulong)((object[])value)[i];
												ulong lastValue = Convert.ToUInt64(channel.GetLastValue(i));
												valueChanged = !(recValue == lastValue);
												newArrayValue = recValue;
											}
											else
											{
												newArrayValue = (ulong)((object[])value)[i];
											}
											break;
									}
								}

								if (valueChanged)
								{
									newValue = GetCastedValue(newArrayValue, channel.ValueType);

									// Element i is published under index i + 1, matching
									// InitDynamicProperties.
									string internalSpName = HelperFunctions.GetMultiCountChannelName(channel.GetName(), i + 1);
									SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(internalSpName);
									if (sp != null)
									{
										sp.SendValue(newValue);
									}
									else
									{
										SimpleTrace.Error("ModbusUdp - UpdateChannelValue(): SP not found (" + internalSpName + ").");
									}

									sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, i + 1));
									if (sp != null)
									{
										try
										{
											sp.SendValue(Convert.ToDouble(newValue) * channel.Factor);
										}
										catch
										{

										}
									}
								}
							}
						}
					}
				}
				else
				{
					if (channel.Count == 1)
					{
						if (channel.LastValue != null)
						{
							valueChanged = !channel.LastValue.Equals(value);
						}

						if (valueChanged)
						{
							// Bit i of the received word goes to bit property i: last 0x0001 and
							// received 0x0003 send only bit 1, as true.
							ushort receivedValue = 0;
							ushort lastValue = 0;
							try
							{
								receivedValue = Convert.ToUInt16(value);
								// Convert.ToUInt16 of null gives 0, and the null check below then
								// sends every bit.
								lastValue = Convert.ToUInt16(channel.LastValue);

								for (int i = 0; i < 16; i++)
								{
									bool cv = false;
									bool nv = false;

									if ((lastValue & (1 << i)) > 0)
									{
										cv = true;
									}
									if ((receivedValue & (1 << i)) > 0)
									{
										nv = true;
									}

									if (channel.LastValue == null || cv != nv)
									{
										string internalSpName = HelperFunctions.GetBitAccessChannelName(channel.GetName(), i);
										SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(internalSpName);
										if (sp != null)
										{
											sp.SendValue(nv);
										}
										else
										{
											SimpleTrace.Error("ModbusUdp - UpdateChannelValue(): SP not found (" + internalSpName + ").");
										}
									}
								}

								// Pending bit values are refreshed from the device only for bits
								// ever written: mask 0x0008 and received 0x000C store 0x0008.
								channel.bitAccessWriteValues[0] = (ushort)(channel.bitAccessWriteMasks[0] & receivedValue);
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("ModbusUdp: Error converting value for bit decomposer");
							}
						}
					}
					else
					{
						for (int j = 0; j < channel.Count; j++)
						{
							ushort receivedValue = 0;
							ushort lastValue = 0;
							try
							{
								receivedValue = Convert.ToUInt16(((object[])value)[j]);
								if (channel.LastValue != null)
								{
									lastValue = Convert.ToUInt16(channel.GetLastValue(j));
								}

								// Registers whose word is unchanged send nothing.
								if (channel.LastValue == null || receivedValue != lastValue)
								{
									for (int i = 0; i < 16; i++)
									{
										bool cv = false;
										bool nv = false;

										if ((lastValue & (1 << i)) > 0)
										{
											cv = true;
										}
										if ((receivedValue & (1 << i)) > 0)
										{
											nv = true;
										}

										if (channel.LastValue == null || cv != nv)
										{
											string internalSpName = HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), j + 1, i);
											SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(internalSpName);
											if (sp != null)
											{
												sp.SendValue(nv);
											}
											else
											{
												SimpleTrace.Error("ModbusUdp - UpdateChannelValue(): SP not found (" + internalSpName + ").");
											}
										}
									}
								}

								channel.bitAccessWriteValues[j] = (ushort)(channel.bitAccessWriteMasks[j] & receivedValue);
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("Modbus UDP: Error converting value for bit decomposer");
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Modbus UDP UpdateChannelValue() Exception: " + ex.Message);
			}

			// Stored even when nothing changed or an exception occurred, so the next read compares
			// against this one.
			channel.LastValue = value;
		}

		/// <summary>
		/// Wraps a decoded .NET value in the data-point type the shared properties carry. Strings
		/// are rebuilt from the char array of a read, integers map to the signed or unsigned data
		/// point of their width, and types without a case pass through.
		/// </summary>
		private object GetCastedValue(object value, ModbusValueTypes type)
		{
			object castedValue = null;
			switch (type)
			{
				case ModbusValueTypes.StringLowFirst:
				case ModbusValueTypes.StringHighFirst:
					string vals = "";
					Type t = value.GetType();

					// Only object[] input is handled; any other string input returns null.
					if (t == typeof(object[]))
					{
						try
						{
							foreach (object o in (object[])value)
							{
								vals += ((char)o).ToString();
							}

							if (type == ModbusValueTypes.StringHighFirst)
							{
								string str2 = "";
								string str1 = "";
								// Splits the chars into odd positions (str1) and even positions
								// (str2), then interleaves them even-first, leaving out zero
								// chars. The chars B, A read from register 0x4241 become 'AB'.
								for (int i = 1; i <= vals.Length; i++)
								{
									if (i % 2 == 0)
									{
										str2 += vals[i - 1].ToString();
									}
									else
									{
										str1 += vals[i - 1].ToString();
									}
								}

								string newVal1 = "";
								for (int i = 0; i < str2.Length; i++)
								{
									if (str2[i] != 0)
									{
										newVal1 += str2[i].ToString();
									}
									if (str1[i] != 0)
									{
										newVal1 += str1[i].ToString();
									}
								}

								// Überinhalt im zweiten Wort
								if (str1.Length > str2.Length)
								{
									// With an odd char count the last char exists only in str1 and
									// is appended here.
									newVal1 += str1[str1.Length - 1].ToString();
								}

								vals = newVal1;
							}
							// Any remaining zero chars are removed, such as low-first padding.
							castedValue = vals.Replace("\0", "");
						}
						catch { }
					}
					break;
				case ModbusValueTypes.Binary:
					// Needs a boxed bool.
					castedValue = new DataPointBooleanValue((bool)value);
					break;
				case ModbusValueTypes.Float64Default:
				case ModbusValueTypes.Float64BitSwap:
				case ModbusValueTypes.Float64WordSwap:
				case ModbusValueTypes.Float64Both:
					// Doubles a 4-octet float holds exactly are sent as one; all others stay
					// double.
					if ((double)Convert.ToSingle(value) == (double)value)
					{
						// 0.5 survives the narrowing and becomes a 4-octet float data point; 0.1
						// changes when narrowed and stays a double.
						castedValue = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
					}
					else
					{
						castedValue = Convert.ToDouble(value);
					}
					break;
				case ModbusValueTypes.Float32Default:
				case ModbusValueTypes.Float32BitSwap:
				case ModbusValueTypes.Float32WordSwap:
				case ModbusValueTypes.Float32Both:
					castedValue = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
					break;
				case ModbusValueTypes.Int16Default:
				case ModbusValueTypes.Int16BitSwap:
					castedValue = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
					break;
				case ModbusValueTypes.Int32Default:
				case ModbusValueTypes.Int32BitSwap:
				case ModbusValueTypes.Int32WordSwap:
				case ModbusValueTypes.Int32Both:
					castedValue = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
					break;
				case ModbusValueTypes.Int64Default:
				case ModbusValueTypes.Int64BitSwap:
				case ModbusValueTypes.Int64WordSwap:
				case ModbusValueTypes.Int64Both:
					castedValue = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
					break;
				case ModbusValueTypes.UInt16Default:
				case ModbusValueTypes.UInt16BitSwap:
					castedValue = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
					break;
				case ModbusValueTypes.UInt32Default:
				case ModbusValueTypes.UInt32BitSwap:
				case ModbusValueTypes.UInt32WordSwap:
				case ModbusValueTypes.UInt32Both:
					castedValue = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
					break;
				case ModbusValueTypes.UInt64Default:
				case ModbusValueTypes.UInt64BitSwap:
				case ModbusValueTypes.UInt64WordSwap:
				case ModbusValueTypes.UInt64Both:
					// Values up to long.MaxValue fit the 8-octet signed data point; larger ones go
					// on as a plain ulong. The (ulong) unboxing needs a boxed ulong.
					if ((ulong)value <= long.MaxValue)
					{
						castedValue = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
					}
					else
					{
						castedValue = Convert.ToUInt64(value);
					}
					break;
				default:
					castedValue = value;
					break;
			}
			return castedValue;
		}

		/// <summary>
		/// Queues a write of every writable channel's stored state, then drains the queue. Plain
		/// write functions resend LastValue, per element for multi-count channels; mask-write
		/// channels resend their accumulated masks per register; WriteSingleBitInRegisterModified
		/// queues one request that writes the pending word. Channels with no stored value are
		/// skipped.
		/// </summary>
		private void SendChannels()
		{
			if (_Property_Channels != null)
			{
				lock (lockOutputList)
				{
					foreach (ModbusChannel channel in _Property_Channels.Values)
					{
						if (channel.Function == ModbusFunction.WriteSingleCoil ||
							channel.Function == ModbusFunction.WriteSingleRegister ||
							channel.Function == ModbusFunction.WriteMultipleCoils ||
							channel.Function == ModbusFunction.WriteMultipleRegisters ||
							channel.Function == ModbusFunction.WriteSingleCoilModified ||
							channel.Function == ModbusFunction.WriteMultipleCoilsModified ||
							channel.Function == ModbusFunction.WriteSingleRegisterModified ||
							channel.Function == ModbusFunction.WriteMultipleRegistersModified)
						{
							try
							{
								// Strings are one request even with Count above 1, since the whole
								// string is one value.
								if (channel.Count == 1 || channel.ValueType == ModbusValueTypes.StringLowFirst || channel.ValueType == ModbusValueTypes.StringHighFirst)
								{
									ModbusWriteRequest wr = new ModbusWriteRequest();
									wr.channel = channel;
									wr.value = channel.LastValue;
									// A read leaves a string channel's characters as an object[];
									// they are joined into one string here.
									if (wr.value is object[])
									{
										wr.value = GetCastedValue(wr.value, channel.ValueType);
									}
									if (wr.value != null)
									{
										lock (lockWriteList)
										{
											_WriteRequests.Enqueue(wr);
										}
									}
								}
								else
								{
									for (int i = 0; i < channel.Count; i++)
									{
										ModbusWriteRequest wr = new ModbusWriteRequest();
										wr.channel = channel;
										wr.value = channel.GetLastValue(i);
										// Element index as register number; PerformWriteRequests
										// scales it by the encoded word count for
										// multiple-register writes.
										wr.registerNumber = (byte)i;
										if (wr.value != null)
										{
											lock (lockWriteList)
											{
												_WriteRequests.Enqueue(wr);
											}
										}
									}
								}

								// Stops queuing further channels once shutdown is requested.
								if (_StopRequested)
								{
									break;
								}
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("Modbus UDP: SendChannels() Esception: " + ex.Message);
							}
						}
						else if (channel.Function == ModbusFunction.MaskWriteRegister)
						{
							for (int i = 0; i < channel.Count; i++)
							{
								ModbusWriteRequest wr = new ModbusWriteRequest();
								wr.channel = channel;
								wr.registerNumber = (byte)i;
								// AND keeps every bit never written and OR sets those whose
								// pending value is 1: mask 0x0009 and values 0x0001 give AND
								// 0xFFF6 and OR 0x0001.
								wr.bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[i];
								wr.bitAccessOrMask = channel.bitAccessWriteValues[i];
								lock (lockWriteList)
								{
									_WriteRequests.Enqueue(wr);
								}
							}
						}
						else if (channel.Function == ModbusFunction.WriteSingleBitInRegisterModified)
						{
							ModbusWriteRequest wr = new ModbusWriteRequest();
							wr.channel = channel;
							wr.registerNumber = 0;
							lock (lockWriteList)
							{
								_WriteRequests.Enqueue(wr);
							}
						}
					}
				}
			}

			// Drains everything queued, including the channel handler's requests.
			PerformWriteRequests();
		}

		/// <summary>
		/// Reads one channel with a request of its own: the count is the channel's length as in
		/// GetCountOfChannel, the result is checked much as in RequestBlock, and register data is
		/// decoded with ConvertValue, per element for multi-count channels. Failures return null;
		/// connection-level results also close the connection.
		/// </summary>
		private object RequestChannel(ModbusChannel channel)
		{
			if (_DEBUGMODE) return 10;

			object retVal = null;
			Result modbusResult = Result.SUCCESS;

			ushort count = 1;

			if (channel.Address == 12297)
			{
				retVal = new object();
			}

			switch (channel.Function)
			{
				case ModbusFunction.ReadCoils:
				case ModbusFunction.ReadDiscreteInputs:
				case ModbusFunction.MaskWriteRegister:
				case ModbusFunction.ReadInputRegistersModified:
				case ModbusFunction.WriteSingleCoilModified:
				case ModbusFunction.WriteMultipleCoilsModified:
					count = channel.Count;
					break;
				case ModbusFunction.ReadHoldingRegisters:
				case ModbusFunction.ReadInputRegisters:
				case ModbusFunction.WriteSingleRegisterModified:
				case ModbusFunction.WriteMultipleRegistersModified:
					switch (channel.ValueType)
					{
						case ModbusValueTypes.StringHighFirst:
						case ModbusValueTypes.StringLowFirst:
						case ModbusValueTypes.UInt16BitSwap:
						case ModbusValueTypes.UInt16Default:
						case ModbusValueTypes.Int16BitSwap:
						case ModbusValueTypes.Int16Default:
							count = 1;
							break;
						case ModbusValueTypes.UInt32BitSwap:
						case ModbusValueTypes.UInt32Default:
						case ModbusValueTypes.UInt32WordSwap:
						case ModbusValueTypes.UInt32Both:
						case ModbusValueTypes.Int32BitSwap:
						case ModbusValueTypes.Int32Default:
						case ModbusValueTypes.Int32WordSwap:
						case ModbusValueTypes.Int32Both:
						case ModbusValueTypes.Float32BitSwap:
						case ModbusValueTypes.Float32Default:
						case ModbusValueTypes.Float32WordSwap:
						case ModbusValueTypes.Float32Both:
							count = 2;
							break;
						case ModbusValueTypes.UInt64BitSwap:
						case ModbusValueTypes.UInt64Default:
						case ModbusValueTypes.UInt64WordSwap:
						case ModbusValueTypes.UInt64Both:
						case ModbusValueTypes.Int64BitSwap:
						case ModbusValueTypes.Int64Default:
						case ModbusValueTypes.Int64WordSwap:
						case ModbusValueTypes.Int64Both:
						case ModbusValueTypes.Float64Default:
						case ModbusValueTypes.Float64BitSwap:
						case ModbusValueTypes.Float64WordSwap:
						case ModbusValueTypes.Float64Both:
							count = 4;
							break;
						default:
							count = 1;
							break;
					}
					// A Float64 channel with Count 3 reads 12 registers.
					count *= channel.Count;
					break;
			}

			bool[] resultBool = new bool[count];
			short[] resultShort = new short[count];
			bool returnResultShort = false;
			try
			{
				switch (channel.Function)
				{
					case ModbusFunction.ReadDiscreteInputs:
						modbusResult = _ModbusControl.ReadDiscreteInputs(channel.DeviceID, channel.Address, count, resultBool);
						if (count == 1)
						{
							retVal = resultBool[0];
						}
						else
						{
							retVal = resultBool;
						}
						break;
					case ModbusFunction.ReadCoils:
					case ModbusFunction.WriteSingleCoilModified:
					case ModbusFunction.WriteMultipleCoilsModified:
						modbusResult = _ModbusControl.ReadCoils(channel.DeviceID, channel.Address, count, resultBool);
						if (count == 1)
						{
							retVal = resultBool[0];
						}
						else
						{
							retVal = resultBool;
						}
						break;
					case ModbusFunction.ReadInputRegisters:
					case ModbusFunction.ReadInputRegistersModified:
						modbusResult = _ModbusControl.ReadInputRegisters(channel.DeviceID, channel.Address, count, resultShort);
						returnResultShort = true;
						break;
					case ModbusFunction.ReadHoldingRegisters:
					case ModbusFunction.MaskWriteRegister:
					case ModbusFunction.WriteSingleRegisterModified:
					case ModbusFunction.WriteMultipleRegistersModified:
						modbusResult = _ModbusControl.ReadHoldingRegisters(channel.DeviceID, channel.Address, count, resultShort);
						returnResultShort = true;
						break;
				}
			}
			catch (Exception ex)
			{
				PrintDebugSPMessage("RequestChannel() Exception: " + ex.Message);
				ModbusClose();
				return null;
			}

			if (modbusResult != Result.SUCCESS)
			{
				if (!ErrorneousDevices.Contains(channel.DeviceID))
				{
					ErrorneousDevices.Add(channel.DeviceID);
				}
			}

			switch (modbusResult)
			{
				case Result.SUCCESS:
					break;
				case Result.CONNECT_ERROR:
				case Result.CONNECT_TIMEOUT:
				case Result.ISCLOSED:
				case Result.DEMO_TIMEOUT:
					SimpleTrace.Error("Modbus UDP - RequestChannel() Error (device=" + channel.DeviceID +
					" address=" + channel.Address.ToString() + "): " + modbusResult.ToString());
					PrintDebugSPMessage("Error reading channel (device=" + channel.DeviceID + " address=" + channel.Address.ToString() + "): " + modbusResult.ToString());
					ModbusClose();
					return null;
				case Result.RESPONSE_TIMEOUT:
					SimpleTrace.Error("Modbus UDP ResponseTimeout reading register (device=" + channel.DeviceID + " address=" + channel.Address.ToString() + " (maybe register with the given address does not exist)");
					PrintDebugSPMessage("ResponseTimeout reading register (device=" + channel.DeviceID + " address=" + channel.Address.ToString() + " (maybe register with the given address does not exist)");
					return null;
				default:
					SimpleTrace.Error("ModbusUdp: Other Read Error: " + modbusResult.ToString());
					PrintDebugSPMessage("RequestChannel(): Other Read Error: " + modbusResult.ToString());
					return null;
			}
			// Coil results were set in the switch above; only register reads still need decoding.
			if (returnResultShort)
			{
				if (channel.Count == 1)
				{
					retVal = ConvertValue(resultShort, channel.ValueType);
				}
				else
				{
					int datasize = 1;
					switch (channel.ValueType)
					{
						case ModbusValueTypes.Binary:
						case ModbusValueTypes.Int16Default:
						case ModbusValueTypes.Int16BitSwap:
						case ModbusValueTypes.UInt16Default:
						case ModbusValueTypes.UInt16BitSwap:
						case ModbusValueTypes.StringLowFirst:
						case ModbusValueTypes.StringHighFirst:
							datasize = 1;
							break;
						case ModbusValueTypes.Int32Default:
						case ModbusValueTypes.Int32BitSwap:
						case ModbusValueTypes.Int32WordSwap:
						case ModbusValueTypes.Int32Both:
						case ModbusValueTypes.UInt32Default:
						case ModbusValueTypes.UInt32BitSwap:
						case ModbusValueTypes.UInt32WordSwap:
						case ModbusValueTypes.UInt32Both:
						case ModbusValueTypes.Float32Default:
						case ModbusValueTypes.Float32BitSwap:
						case ModbusValueTypes.Float32WordSwap:
						case ModbusValueTypes.Float32Both:
							datasize = 2;
							break;
						case ModbusValueTypes.Int64Default:
						case ModbusValueTypes.Int64BitSwap:
						case ModbusValueTypes.Int64WordSwap:
						case ModbusValueTypes.Int64Both:
						case ModbusValueTypes.UInt64Default:
						case ModbusValueTypes.UInt64BitSwap:
						case ModbusValueTypes.UInt64WordSwap:
						case ModbusValueTypes.UInt64Both:
						case ModbusValueTypes.Float64Default:
						case ModbusValueTypes.Float64BitSwap:
						case ModbusValueTypes.Float64WordSwap:
						case ModbusValueTypes.Float64Both:
							datasize = 4;
							break;
					}
					object[] dd = new object[channel.Count];
					if (channel.ValueType == ModbusValueTypes.StringHighFirst || channel.ValueType == ModbusValueTypes.StringLowFirst)
					{
						// Each string register holds two chars, so the array gets two entries per
						// register.
						dd = new object[channel.Count * 2];
					}
					for (int i = 0; i < channel.Count; i++)
					{
						try
						{
							short[] currValues = new short[datasize];
							Array.Copy(resultShort, i * datasize, currValues, 0, datasize);

							if (channel.ValueType == ModbusValueTypes.StringHighFirst || channel.ValueType == ModbusValueTypes.StringLowFirst)
							{
								char c1 = (char)((currValues[0] & 0xFF00) >> 8);
								char c2 = (char)(currValues[0] & 0x00FF);
								currValues[0] = (short)c1;
								dd[i * 2] = ConvertValue(currValues, channel.ValueType);
								currValues[0] = (short)c2;
								dd[(i * 2) + 1] = ConvertValue(currValues, channel.ValueType);
							}
							else
							{
								dd[i] = ConvertValue(currValues, channel.ValueType);
							}
						}
						catch (Exception ex)
						{
							SimpleTrace.Error("ModbusUdp: Error converting some of read values");
						}
					}

					retVal = dd;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Decodes register words to a .NET value by writing them out big-endian and reordering per
		/// variant, the inverse of EncodeValue. A wrong byte count is traced and the result stays a
		/// bare object rather than a number. For strings only the low byte of the first word is
		/// returned, as a char.
		/// </summary>
		private object ConvertValue(short[] data, ModbusValueTypes dataType)
		{
			object retVal = new object();
			byte[] dataBytes = new byte[data.Length * 2];
			for (int i = 0; i < data.Length; i++)
			{
				dataBytes[i * 2] = (byte)((data[i] & 0xFF00) >> 8);
				dataBytes[i * 2 + 1] = (byte)(data[i] & 0x00FF);
			}

			switch (dataType)
			{
				case ModbusValueTypes.StringLowFirst:
				case ModbusValueTypes.StringHighFirst:
					// Callers place one char per call in the first word, so its low byte is that
					// char.
					retVal = (char)dataBytes[1];
					break;
				// Binary takes the unsigned path and returns a ushort.
				case ModbusValueTypes.Binary:
				case ModbusValueTypes.Int16Default:
				case ModbusValueTypes.UInt16Default:
					if (dataBytes.Length != 2)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					// Register 0x1234 gives bytes 12 34, reversed to 34 12 and read as 0x1234 on
					// little-endian hosts.
					Array.Reverse(dataBytes);

					if (dataType == ModbusValueTypes.Int16Default)
					{
						retVal = BitConverter.ToInt16(dataBytes, 0);
					}
					else
					{
						retVal = BitConverter.ToUInt16(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int16BitSwap:
				case ModbusValueTypes.UInt16BitSwap:
					if (dataBytes.Length != 2)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					if (dataType == ModbusValueTypes.Int16BitSwap)
					{
						retVal = BitConverter.ToInt16(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt16BitSwap)
					{
						retVal = BitConverter.ToUInt16(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int32Default:
				case ModbusValueTypes.UInt32Default:
				case ModbusValueTypes.Float32Default:
					if (dataBytes.Length != 4)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int32Default)
					{
						retVal = BitConverter.ToInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt32Default)
					{
						retVal = BitConverter.ToUInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float32Default)
					{
						retVal = BitConverter.ToSingle(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int32Both:
				case ModbusValueTypes.UInt32Both:
				case ModbusValueTypes.Float32Both:
					if (dataBytes.Length != 4)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					// Bytes are read as they come: registers 0x4433, 0x2211 give 0x11223344.
					if (dataType == ModbusValueTypes.Int32Both)
					{
						retVal = BitConverter.ToInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt32Both)
					{
						retVal = BitConverter.ToUInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float32Both)
					{
						retVal = BitConverter.ToSingle(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int32BitSwap:
				case ModbusValueTypes.UInt32BitSwap:
				case ModbusValueTypes.Float32BitSwap:
					if (dataBytes.Length != 4)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					// Registers 0x2211, 0x4433 give 22 11 44 33; pairs swapped to 11 22 33 44,
					// then reversed to 44 33 22 11, read as 0x11223344.
					Array.Reverse(dataBytes, 0, 2);
					Array.Reverse(dataBytes, 2, 2);
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int32BitSwap)
					{
						retVal = BitConverter.ToInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt32BitSwap)
					{
						retVal = BitConverter.ToUInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float32BitSwap)
					{
						retVal = BitConverter.ToSingle(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int32WordSwap:
				case ModbusValueTypes.UInt32WordSwap:
				case ModbusValueTypes.Float32WordSwap:
					if (dataBytes.Length != 4)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					// Registers 0x3344, 0x1122: 33 44 11 22 reversed, pair-swapped and reversed
					// again gives 44 33 22 11, read as 0x11223344.
					Array.Reverse(dataBytes);
					Array.Reverse(dataBytes, 0, 2);
					Array.Reverse(dataBytes, 2, 2);
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int32WordSwap)
					{
						retVal = BitConverter.ToInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt32WordSwap)
					{
						retVal = BitConverter.ToUInt32(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float32WordSwap)
					{
						retVal = BitConverter.ToSingle(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int64Default:
				case ModbusValueTypes.UInt64Default:
				case ModbusValueTypes.Float64Default:
					if (dataBytes.Length != 8)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int64Default)
					{
						retVal = BitConverter.ToInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt64Default)
					{
						retVal = BitConverter.ToUInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float64Default)
					{
						retVal = BitConverter.ToDouble(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int64Both:
				case ModbusValueTypes.UInt64Both:
				case ModbusValueTypes.Float64Both:
					if (dataBytes.Length != 8)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					if (dataType == ModbusValueTypes.Int64Both)
					{
						retVal = BitConverter.ToInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt64Both)
					{
						retVal = BitConverter.ToUInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float64Both)
					{
						retVal = BitConverter.ToDouble(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int64BitSwap:
				case ModbusValueTypes.UInt64BitSwap:
				case ModbusValueTypes.Float64BitSwap:
					if (dataBytes.Length != 8)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					Array.Reverse(dataBytes, 0, 2);
					Array.Reverse(dataBytes, 2, 2);
					Array.Reverse(dataBytes, 4, 2);
					Array.Reverse(dataBytes, 6, 2);
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int64BitSwap)
					{
						retVal = BitConverter.ToInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt64BitSwap)
					{
						retVal = BitConverter.ToUInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float64BitSwap)
					{
						retVal = BitConverter.ToDouble(dataBytes, 0);
					}
					break;
				case ModbusValueTypes.Int64WordSwap:
				case ModbusValueTypes.UInt64WordSwap:
				case ModbusValueTypes.Float64WordSwap:
					if (dataBytes.Length != 8)
					{
						SimpleTrace.Error("Modbus UDP: ConvertValue() wrong number of bytes received.");
						break;
					}
					Array.Reverse(dataBytes);
					Array.Reverse(dataBytes, 0, 2);
					Array.Reverse(dataBytes, 2, 2);
					Array.Reverse(dataBytes, 4, 2);
					Array.Reverse(dataBytes, 6, 2);
					Array.Reverse(dataBytes);
					if (dataType == ModbusValueTypes.Int64WordSwap)
					{
						retVal = BitConverter.ToInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.UInt64WordSwap)
					{
						retVal = BitConverter.ToUInt64(dataBytes, 0);
					}
					else if (dataType == ModbusValueTypes.Float64WordSwap)
					{
						retVal = BitConverter.ToDouble(dataBytes, 0);
					}
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Body of the update thread. Each pass either runs a full send, on the send interval with
		/// cyclic sending on or on demand, or just drains queued writes; then it polls all blocks
		/// on the read interval or on demand, and rearms the interval flags once their delay has
		/// passed. A pass is marked by _UpdateThreadWorking and followed by a 100 ms sleep, and the
		/// loop ends when _StopRequested is set. Exceptions are traced and the loop goes on.
		/// </summary>
		public void UpdateThreadFunction()
		{
			DateTime lastCyclicRead = DateTime.Now;
			bool firstRead = true;
			bool firstWrite = true;
			int start = Environment.TickCount;
			int startWrite = Environment.TickCount;

			while (!_StopRequested)
			{
				_UpdateThreadWorking = true;

				try
				{
					// firstWrite starts true, so with cyclic sending on the first pass sends every
					// channel.
					if ((_CyclicSend && firstWrite) || _ManualChannelSendRequested)
					{
						if (CheckAndReenableConnection())
						{
							try
							{
								SendChannels();
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("ModbusUDP UpdateThreadFunction() Exception sending all channels: " + ex.Message);
							}
						}

						// The flag and timer are reset whether or not the connection opened; after
						// a failed attempt the next send waits for the interval or a new request.
						_ManualChannelSendRequested = false;
						startWrite = Environment.TickCount;

						firstWrite = false;
					}
					else
					{
						PerformWriteRequests();
					}

					if ((_CyclicUpdate && firstRead) || _ManualChannelReadRequested)
					{
						if (CheckAndReenableConnection())
						{
							try
							{
								UpdateChannels();
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("ModbusUDP UpdateThreadFunction() Exception receiving all channels: " + ex.Message);
							}
						}

						_ManualChannelReadRequested = false;
						start = Environment.TickCount;

						firstRead = false;
					}

					// Delay is in seconds: 5 repeats reads about every 5 s plus the pass time, 0
					// reads on every pass. The flag is rearmed even with cyclic reading off, but
					// only takes effect once it turns on.
					if (TimeFunctions.IsTimeoutEllapsed(start, _CyclicUpdateDelay * 1000))
					{
						firstRead = true;
					}

					if (TimeFunctions.IsTimeoutEllapsed(startWrite, _CyclicSendDelay * 1000))
					{
						firstWrite = true;
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("ModbusUDP UpdateThreadFunction() Exception: " + ex.Message);
					PrintDebugSPMessage("UpdateThreadFunction() Exception: " + ex.Message);
				}
				_UpdateThreadWorking = false;

				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Reopens when the connection is down and reports whether it is up now.
		/// </summary>
		private bool CheckAndReenableConnection()
		{
			if (!_Connected)
			{
				ModbusOpen();
			}

			return _Connected;
		}

		/// <summary>
		/// Builds the read plan. For each device, channels are grouped by the read function that
		/// polls them, with write-modified and mask functions mapped to the matching read, sorted
		/// by address and packed into blocks of contiguous addresses up to maxBlockSize. Two
		/// channels with the same address under one device and read function cannot both be added,
		/// because Dictionary.Add throws.
		/// </summary>
		private void PrepareBlockRequests()
		{
			blocks.Clear();
			List<byte> deviceIds = new List<byte>();
			foreach (ModbusChannel channel in _Property_Channels.Values)
			{
				// A byte list, matching the byte keys of blocks.
				if (!deviceIds.Contains(channel.DeviceID))
				{
					deviceIds.Add(channel.DeviceID);
				}
			}

			foreach (byte device in deviceIds)
			{
				Int32 lastAddress = 0;
				Int32 currBlockSize = 0;
				Dictionary<ModbusFunction, List<RequestBlock>> blockList = new Dictionary<ModbusFunction, List<RequestBlock>>();
				Dictionary<ModbusFunction, Dictionary<Int32, ModbusChannel>> functionChannelList = new Dictionary<ModbusFunction, Dictionary<Int32, ModbusChannel>>();
				Dictionary<ModbusFunction, List<Int32>> orderedAddressList = new Dictionary<ModbusFunction, List<Int32>>();

				foreach (ModbusChannel channel in _Property_Channels.Values)
				{
					if (channel.DeviceID != device)
					{
						continue;
					}

					ModbusFunction function = ModbusFunction.ReadCoils;

					switch (channel.Function)
					{
						// handle bool based functions
						case ModbusFunction.ReadDiscreteInputs:
							function = ModbusFunction.ReadDiscreteInputs;
							break;
						case ModbusFunction.ReadCoils:
						case ModbusFunction.WriteSingleCoilModified:
						case ModbusFunction.WriteMultipleCoilsModified:
							function = ModbusFunction.ReadCoils;
							break;

						// handle int based functions
						case ModbusFunction.ReadInputRegisters:
						case ModbusFunction.ReadInputRegistersModified:
							function = ModbusFunction.ReadInputRegisters;
							break;

						case ModbusFunction.ReadHoldingRegisters:
						case ModbusFunction.MaskWriteRegister:
						case ModbusFunction.WriteSingleRegisterModified:
						case ModbusFunction.WriteMultipleRegistersModified:
							function = ModbusFunction.ReadHoldingRegisters;
							break;
						// The remaining functions, the plain write ones, are not polled.
						default:
							continue;
					}

					if (!functionChannelList.ContainsKey(function))
					{
						functionChannelList.Add(function, new Dictionary<Int32, ModbusChannel>());
					}

					if (!orderedAddressList.ContainsKey(function))
					{
						orderedAddressList.Add(function, new List<Int32>());
					}

					if (!blockList.ContainsKey(function))
					{
						blockList.Add(function, new List<RequestBlock>());
					}

					functionChannelList[function].Add(channel.Address, channel);
					orderedAddressList[function].Add(channel.Address);
				}

				foreach (List<Int32> addresses in orderedAddressList.Values)
				{
					addresses.Sort();
				}

				foreach (ModbusFunction function in orderedAddressList.Keys)
				{
					currBlockSize = 0;
					RequestBlock currBlock = new RequestBlock() { StartAddress = -1, Function = function, ChannelList = new List<ModbusChannel>() };

					foreach (Int32 currAddress in orderedAddressList[function])
					{
						ModbusChannel currChannel = functionChannelList[function][currAddress];
						int currentChannelLength = GetCountOfChannel(currChannel);
						bool currentUsed = IsChannelUsed(currChannel);

						// A new block starts at an address gap, on overflow, with block reading
						// off, or at an unused channel when only connected ones are read. Holding
						// Int32 at 10, Int16 at 12 and Float32 at 20 give blocks 10 count 3 and 20
						// count 2. A channel longer than 120 still forms a block of its own.
						if (currChannel.Address != lastAddress
							|| ((currBlockSize + currentChannelLength) > maxBlockSize)
							|| !_Property_UseBlockRead
							|| (_Property_OnlyReadConnectedObjects && !currentUsed))
						{
							if (currBlockSize > 0)
							{
								currBlock.Count = currBlockSize;
								blockList[function].Add(currBlock);
								currBlock = new RequestBlock() { StartAddress = -1, Function = function, ChannelList = new List<ModbusChannel>() };
							}

							currBlockSize = 0;
						}

						// Unused channels are left out when only connected objects are read;
						// otherwise every channel is added.
						if (!_Property_OnlyReadConnectedObjects | currentUsed)
						{
							if (currBlock.StartAddress == -1)
							{
								currBlock.StartAddress = currChannel.Address;
							}

							currBlock.ChannelList.Add(currChannel);
							currBlockSize += currentChannelLength;
							// The address just past this channel; the next channel is contiguous
							// only if it starts there.
							lastAddress = currChannel.Address + currentChannelLength;
						}
					}

					// Flushes the last open block of this function.
					if (currBlockSize > 0)
					{
						currBlock.Count = currBlockSize;
						blockList[function].Add(currBlock);
					}
				}

				if (!blocks.ContainsKey(device))
				{
					blocks.Add(device, blockList);
				}
			}
		}

		/// <summary>
		/// A channel counts as used when any of its value, factor or bit shared properties has a
		/// non-zero NETID; unit properties are not checked. The names follow InitDynamicProperties.
		/// </summary>
		private bool IsChannelUsed(ModbusChannel channel)
		{
			bool currentUsed = false;
			SharedProperty sp = null;

			if (channel.ValueType == ModbusValueTypes.StringLowFirst || channel.ValueType == ModbusValueTypes.StringHighFirst)
			{
				sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
				if (sp != null)
				{
					currentUsed = (sp.NETID != 0);
				}
			}
			else
			{
				if (!channel.IsBitAccess())
				{
					if (channel.Count == 1)
					{
						sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.GetName(), 0));
						if (sp != null && sp.NETID != 0)
						{
							currentUsed = true;
						}

						sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
						if (sp != null && sp.NETID != 0)
						{
							currentUsed = true;
						}
					}
					else
					{
						for (int i = 1; i <= channel.Count; i++)
						{
							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i));
							if (sp != null && sp.NETID != 0)
							{
								currentUsed = true;
							}

							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.GetName(), i));
							if (sp != null && sp.NETID != 0)
							{
								currentUsed = true;
							}
						}
					}
				}
				else
				{
					if (channel.Count == 1)
					{
						for (int n = 0; n < 16; n++)
						{
							sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetBitAccessChannelName(channel.GetName(), n));
							if (sp != null && sp.NETID != 0)
							{
								currentUsed = true;
							}
						}
					}
					else
					{
						for (int i = 1; i <= channel.Count; i++)
						{
							for (int n = 0; n < 16; n++)
							{
								sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, n));
								if (sp != null && sp.NETID != 0)
								{
									currentUsed = true;
								}
							}
						}
					}
				}
			}

			return currentUsed;
		}

		/// <summary>
		/// Length of a channel in its read: Count units for coil, discrete-input and bit-register
		/// functions, Count times the value width for register functions (1 for 16-bit and strings,
		/// 2 for 32-bit, 4 for 64-bit), and 1 for any other function. An Int32 channel with Count 3
		/// takes 6 registers.
		/// </summary>
		private UInt16 GetCountOfChannel(ModbusChannel channel)
		{
			UInt16 currentChannelLength = 1;

			switch (channel.Function)
			{
				case ModbusFunction.ReadCoils:
				case ModbusFunction.ReadDiscreteInputs:
				case ModbusFunction.MaskWriteRegister:
				case ModbusFunction.ReadInputRegistersModified:
				case ModbusFunction.WriteSingleCoilModified:
				case ModbusFunction.WriteMultipleCoilsModified:
					currentChannelLength = channel.Count;
					break;
				case ModbusFunction.ReadHoldingRegisters:
				case ModbusFunction.ReadInputRegisters:
				case ModbusFunction.WriteSingleRegisterModified:
				case ModbusFunction.WriteMultipleRegistersModified:
					// Datenbreite bestimmen
					switch (channel.ValueType)
					{
						case ModbusValueTypes.StringHighFirst:
						case ModbusValueTypes.StringLowFirst:
						case ModbusValueTypes.UInt16BitSwap:
						case ModbusValueTypes.UInt16Default:
						case ModbusValueTypes.Int16BitSwap:
						case ModbusValueTypes.Int16Default:
							currentChannelLength = 1;
							break;
						case ModbusValueTypes.UInt32BitSwap:
						case ModbusValueTypes.UInt32Default:
						case ModbusValueTypes.UInt32WordSwap:
						case ModbusValueTypes.UInt32Both:
						case ModbusValueTypes.Int32BitSwap:
						case ModbusValueTypes.Int32Default:
						case ModbusValueTypes.Int32WordSwap:
						case ModbusValueTypes.Int32Both:
						case ModbusValueTypes.Float32BitSwap:
						case ModbusValueTypes.Float32Default:
						case ModbusValueTypes.Float32WordSwap:
						case ModbusValueTypes.Float32Both:
							currentChannelLength = 2;
							break;
						case ModbusValueTypes.UInt64BitSwap:
						case ModbusValueTypes.UInt64Default:
						case ModbusValueTypes.UInt64WordSwap:
						case ModbusValueTypes.UInt64Both:
						case ModbusValueTypes.Int64BitSwap:
						case ModbusValueTypes.Int64Default:
						case ModbusValueTypes.Int64WordSwap:
						case ModbusValueTypes.Int64Both:
						case ModbusValueTypes.Float64Default:
						case ModbusValueTypes.Float64BitSwap:
						case ModbusValueTypes.Float64WordSwap:
						case ModbusValueTypes.Float64Both:
							currentChannelLength = 4;
							break;
						default:
							currentChannelLength = 1;
							break;
					}

					currentChannelLength *= channel.Count;
					break;
			}

			return currentChannelLength;
		}


		/// <summary>
		/// Runs one read cycle over all active devices' blocks and reports per-device state
		/// changes. Queued writes are drained before every block so a long poll does not hold them
		/// back, and once more at the end. Cycle time in ms and UpdateInProgress false are sent
		/// afterwards; a stop request returns at once without sending them.
		/// </summary>
		private void UpdateChannels()
		{
			// Snapshot of the previous cycle, cleared so that this cycle's failures, from reads
			// and drained writes, can be compared against it.
			List<int> lastErrorneousDevices = new List<int>(ErrorneousDevices);
			ErrorneousDevices.Clear();

			_SPOutUpdateInProgress.SendValue(true);
			int start = Environment.TickCount;

			foreach (byte deviceId in blocks.Keys)
			{
				// Inactive devices keep their blocks but are not polled.
				if (ActiveDevices.Contains(deviceId))
				{
					foreach (ModbusFunction func in blocks[deviceId].Keys)
					{
						foreach (RequestBlock block in blocks[deviceId][func])
						{
							try
							{
								// check for write requests
								PerformWriteRequests();

								// update block
								UpdateBlock(deviceId, block);

								// stop request received?
								if (_StopRequested)
								{
									return;
								}
							}
							catch (Exception ex)
							{
								SimpleTrace.Error("Modbus Error updating block.");
							}
						}
					}
				}
			}

			int diff = Environment.TickCount - start;
			if (_SPOutUpdateTime != null)
			{
				_SPOutUpdateTime.SendValue(diff);
			}
			if (_SPOutUpdateInProgress != null)
			{
				_SPOutUpdateInProgress.SendValue(false);
			}

			PerformWriteRequests();

			foreach (int deviceId in AllDevices)
			{
				// Only changes are sent: a device that failed last cycle and succeeded now gets
				// DeviceState true, a newly failing one gets false.
				if ((lastErrorneousDevices.Contains(deviceId) && !ErrorneousDevices.Contains(deviceId)) ||
					(!lastErrorneousDevices.Contains(deviceId) && ErrorneousDevices.Contains(deviceId)))
				{
					SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceState"));
					if (sp != null)
					{
						sp.SendValue(!ErrorneousDevices.Contains(deviceId));
					}
				}
			}
		}

		/// <summary>
		/// Reads one block and hands each channel its slice, advancing offset by the channel's
		/// length: in a block at 10 holding an Int32 and an Int16 channel the first takes words 0-1
		/// and the second word 2. A failed read returns without touching any channel.
		/// </summary>
		private void UpdateBlock(byte deviceId, RequestBlock block)
		{
			if (_StopRequested)
			{
				return;
			}

			object data = RequestBlock(deviceId, block);
			if (data != null)
			{
				int offset = 0;
				foreach (ModbusChannel channel in block.ChannelList)
				{
					object channelData = GetChannelDataFromBlock(channel, data, ref offset);

					if (_StopRequested)
					{
						return;
					}

					if (channelData != null)
					{
						UpdateChannelValue(channel, channelData);
					}
				}
			}
		}

		/// <summary>
		/// Reads a whole block with the WSMBT call matching its function and returns the bool[] or
		/// short[] buffer, or null on any failure. Failures mark the device erroneous; here only
		/// ISCLOSED and DEMO_TIMEOUT also close the connection, while other results, connect errors
		/// included, just return null.
		/// </summary>
		private object RequestBlock(byte deviceId, RequestBlock block)
		{
			object retVal = null;
			Result modbusResult = Result.SUCCESS;

			int count = block.Count;
			bool[] resultBool = new bool[count];
			short[] resultShort = new short[count];
			int deviceIdForError;

			try
			{
				switch (block.Function)
				{
					case ModbusFunction.ReadDiscreteInputs:
						modbusResult = _ModbusControl.ReadDiscreteInputs(deviceId, (ushort)block.StartAddress, (ushort)count, resultBool);
						retVal = resultBool;
						break;
					case ModbusFunction.ReadCoils:
					case ModbusFunction.WriteSingleCoilModified:
					case ModbusFunction.WriteMultipleCoilsModified:
						modbusResult = _ModbusControl.ReadCoils(deviceId, (ushort)block.StartAddress, (ushort)count, resultBool);
						retVal = resultBool;
						break;
					case ModbusFunction.ReadInputRegisters:
					case ModbusFunction.ReadInputRegistersModified:
						modbusResult = _ModbusControl.ReadInputRegisters(deviceId, (ushort)block.StartAddress, (ushort)count, resultShort);
						retVal = resultShort;
						break;
					case ModbusFunction.ReadHoldingRegisters:
					case ModbusFunction.MaskWriteRegister:
					case ModbusFunction.WriteSingleRegisterModified:
					case ModbusFunction.WriteMultipleRegistersModified:
						modbusResult = _ModbusControl.ReadHoldingRegisters(deviceId, (ushort)block.StartAddress, (ushort)count, resultShort);
						retVal = resultShort;
						break;
				}
			}
			catch (Exception ex)
			{
				PrintDebugSPMessage("RequestChannel() Exception: " + ex.Message);
				ModbusClose();
				return null;
			}


			if (modbusResult != Result.SUCCESS)
			{
				if (!ErrorneousDevices.Contains(deviceId))
				{
					ErrorneousDevices.Add(deviceId);
				}
			}

			// NPE abfangen, falls block.ChannelList keine Einträge hat
			deviceIdForError = -1;
			if (block.ChannelList.Count > 0)
				deviceIdForError = block.ChannelList[0].DeviceID;

			switch (modbusResult)
			{
				case Result.SUCCESS:
					break;
				case Result.ISCLOSED:
				case Result.DEMO_TIMEOUT:
					SimpleTrace.DebugError("Modbus - RequestChannel() Error (device=" + deviceIdForError +
					" address=" + block.StartAddress.ToString() + "): " + modbusResult.ToString());
					PrintDebugSPMessage("RequestChannel() Error reading channel (device=" + deviceIdForError + " address=" + block.StartAddress.ToString() + "): " + modbusResult.ToString());

					ModbusClose();
					return null;
				case Result.RESPONSE_TIMEOUT:
					SimpleTrace.DebugError("Modbus ResponseTimeout reading register (device=" + deviceIdForError +
						" address=" + block.StartAddress.ToString() + " (maybe register with the given address does not exist)");
					PrintDebugSPMessage("RequestChannel() ResponseTimeout reading register (device=" + deviceIdForError +
						" address=" + block.StartAddress.ToString() + " (maybe register with the given address does not exist)");
					return null;
				default:
					SimpleTrace.DebugError("Modbus: Other Read Error: " + modbusResult.ToString());
					PrintDebugSPMessage("RequestChannel() Other Read Error: " + modbusResult.ToString());
					return null;
			}
			return retVal;
		}

		/// <summary>
		/// Copies a channel's slice from the block buffer starting at offset and decodes it as
		/// RequestChannel does. offset always advances by the channel's length, so later channels
		/// in the block stay aligned.
		/// </summary>
		private object GetChannelDataFromBlock(ModbusChannel channel, object data, ref int offset)
		{
			object retVal = null;
			UInt16 count = GetCountOfChannel(channel);
			bool[] resultBool = new bool[count];
			short[] resultShort = new short[count];
			bool returnResultShort = false;

			switch (channel.Function)
			{
				case ModbusFunction.ReadCoils:
				case ModbusFunction.ReadDiscreteInputs:

				case ModbusFunction.WriteSingleCoilModified:
				case ModbusFunction.WriteMultipleCoilsModified:
					// Coil data is the bool[] from RequestBlock; a single flag comes back as a
					// bare bool.
					Array.Copy((bool[])data, offset, resultBool, 0, count);

					if (count == 1)
					{
						retVal = resultBool[0];
					}
					else
					{
						retVal = resultBool;
					}
					break;


				case ModbusFunction.ReadHoldingRegisters:
				case ModbusFunction.ReadInputRegisters:

				case ModbusFunction.MaskWriteRegister:
				case ModbusFunction.ReadInputRegistersModified:

				case ModbusFunction.WriteSingleRegisterModified:
				case ModbusFunction.WriteMultipleRegistersModified:
					Array.Copy((ushort[])data, offset, resultShort, 0, count);
					returnResultShort = true;
					break;
			}


			offset += count;
			if (returnResultShort)
			{
				// Strings with Count 1 also take the element path, so they come back as a char
				// array.
				if (channel.Count == 1 && channel.ValueType != ModbusValueTypes.StringHighFirst && channel.ValueType != ModbusValueTypes.StringLowFirst)
				{
					retVal = ConvertValue(resultShort, channel.ValueType);
				}
				else
				{
					int datasize = 1;
					switch (channel.ValueType)
					{
						case ModbusValueTypes.Binary:
						case ModbusValueTypes.Int16Default:
						case ModbusValueTypes.Int16BitSwap:
						case ModbusValueTypes.UInt16Default:
						case ModbusValueTypes.UInt16BitSwap:
						case ModbusValueTypes.StringLowFirst:
						case ModbusValueTypes.StringHighFirst:
							datasize = 1;
							break;
						case ModbusValueTypes.Int32Default:
						case ModbusValueTypes.Int32BitSwap:
						case ModbusValueTypes.Int32WordSwap:
						case ModbusValueTypes.Int32Both:
						case ModbusValueTypes.UInt32Default:
						case ModbusValueTypes.UInt32BitSwap:
						case ModbusValueTypes.UInt32WordSwap:
						case ModbusValueTypes.UInt32Both:
						case ModbusValueTypes.Float32Default:
						case ModbusValueTypes.Float32BitSwap:
						case ModbusValueTypes.Float32WordSwap:
						case ModbusValueTypes.Float32Both:
							datasize = 2;
							break;
						case ModbusValueTypes.Int64Default:
						case ModbusValueTypes.Int64BitSwap:
						case ModbusValueTypes.Int64WordSwap:
						case ModbusValueTypes.Int64Both:
						case ModbusValueTypes.UInt64Default:
						case ModbusValueTypes.UInt64BitSwap:
						case ModbusValueTypes.UInt64WordSwap:
						case ModbusValueTypes.UInt64Both:
						case ModbusValueTypes.Float64Default:
						case ModbusValueTypes.Float64BitSwap:
						case ModbusValueTypes.Float64WordSwap:
						case ModbusValueTypes.Float64Both:
							datasize = 4;
							break;
					}
					object[] dd = new object[channel.Count];
					if (channel.ValueType == ModbusValueTypes.StringHighFirst || channel.ValueType == ModbusValueTypes.StringLowFirst)
					{
						dd = new object[channel.Count * 2];
					}
					for (int i = 0; i < channel.Count; i++)
					{
						try
						{
							short[] currValues = new short[datasize];
							Array.Copy(resultShort, i * datasize, currValues, 0, datasize);

							if (channel.ValueType == ModbusValueTypes.StringHighFirst || channel.ValueType == ModbusValueTypes.StringLowFirst)
							{
								char c1 = (char)((currValues[0] & 0xFF00) >> 8);
								char c2 = (char)(currValues[0] & 0x00FF);
								currValues[0] = (short)c1;
								dd[i * 2] = ConvertValue(currValues, channel.ValueType);
								currValues[0] = (short)c2;
								dd[(i * 2) + 1] = ConvertValue(currValues, channel.ValueType);
							}
							else
							{
								dd[i] = ConvertValue(currValues, channel.ValueType);
							}
						}
						catch (Exception ex)
						{
							PrintDebugSPMessage("GetChannelDataFromBlock() Exception: " + ex.Message);
							SimpleTrace.Error("ModbusGeneric: Error converting some of read values");

						}
					}

					retVal = dd;
				}
			}

			return retVal;
		}

		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return ModbusUdpConnectionComponentInfoCreator.Create(this, lst);
		}

		public override bool IsConnection()
		{
			return true;
		}
	}
}
