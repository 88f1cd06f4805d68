/*
 * Connects the component's lifecycle, its property triggers and its shared-property handlers to a
 * Modbus master that polls holding registers on a background thread. Turning the driver switch on
 * runs InitM4M, which rebuilds the datapoint lookup, prepares the register blocks, opens the
 * connection and starts UpdateThreadFunction. That thread keeps checking the link, then calls
 * UpdateDeviceValues, which reads every block for every channel through UpdateBlock, decodes the
 * registers and sends changed values to shared properties. The handlers and the polling thread
 * share the flags _DriverOn, _Connected, _CyclicUpdate, _ManualChannelReadRequested,
 * _StopRequested and _UpdateDelay. CleanUp sets _StopRequested, waits for the thread to finish and
 * then closes the Modbus wrapper, so polling has stopped before the connection goes away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Attributes;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.ComponentUtils.Modbus.WSM4M_11;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.M4M;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.M4M
{
	public partial class M4MComponent : SydefenComponent
	{
		#region Standard Functions

		public override void AfterLoad()
		{
			base.AfterLoad();

			// The polling loop reads the working copy _UpdateDelay as seconds, through
			// DateTime.AddSeconds, so this copy must exist before the first pass.
			_UpdateDelay = _Property_UpdateDelay;

			// Links each channel to the shared property whose internal name equals the channel
			// name. A channel with no matching property keeps the SPID it already had.
			foreach (M4MChannel lEntry in _Property_Channels.Values)
			{
				SharedProperty lLinkage = SharedProperties.GetSharedPropertyByInternalName(lEntry.Name);
				if (lLinkage != null)
				{
					lEntry.SPID = lLinkage.SPID;
				}
			}
			// Copies the stored switch into the flag that the read, write and cyclic handlers
			// check before they act.
			_DriverOn = _Property_DriverOnOff;
		}

		public override void Dispose()
		{
			// CleanUp runs on a pool thread because it can block for about 3.5 s: up to 3 s
			// waiting for the thread plus the 500 ms sleep in ModbusClose. Dispose does not wait
			// for it.
			System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());
			base.Dispose();
		}

		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			Int32 lStartTime = Environment.TickCount;
			_StopRequested = true;
			try
			{
				Int32 lStart = Environment.TickCount;
				// Checks every 100 ms until the polling thread clears _UpdateThreadWorking or 3000
				// ms pass, so a pass that is still running gets time to finish before the wrapper
				// is closed.
				while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(lStart, 3000))
				{
					System.Threading.Thread.Sleep(100);
				}
				if (_UpdateThreadWorking)
				{
					// The thread is forced to stop only when it is still working after the 3 s
					// wait.
					_UpdateThread?.Abort();
				}

				// InitM4M creates a new polling thread only when this field is null, so clearing
				// it lets the next init start polling again.
				_UpdateThread = null;
				ModbusClose();
				_Modbus?.Dispose();
				_Modbus = null;
			}
			catch (Exception e)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
			}
			SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - lStartTime)));
		}

		public override void TurnOn()
		{
			base.TurnOn();
			// Restores only the switch flag. InitM4M is not called from here.
			_DriverOn = _Property_DriverOnOff;
		}

		public override void TurnOff()
		{
			// Runs the same background shutdown as Dispose and returns before it finishes.
			System.Threading.Tasks.Task.Factory.StartNew(() => CleanUp());
			base.TurnOff();
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The base class handles the name first. The names below are tried, by exact
			// case-sensitive match, only when the base returns false. Any other name returns the
			// base result unchanged.
			bool lResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!lResult)
			{
				if (sInternalPropertyName == "DriverOnOff")
				{
					lResult = TriggerDriverOnOff(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Channels")
				{
					lResult = TriggerChannelsChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "SendNullOnError")
				{
					lResult = TriggerSendNullOnError(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "UseLegacy")
				{
					lResult = TriggerUseLegacy(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "UpdateInterval")
				{
					lResult = TriggerUpdateIntervalChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Autostart")
				{
					lResult = TriggerAutostartChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Connection")
				{
					lResult = TriggerConnection(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "ReadScalarRegisters")
				{
					lResult = TriggerReadScalarRegisters(value, ref errorMessage);
				}
			}
			return lResult;
		}

		private Boolean TriggerSendNullOnError(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				// Convert.ToBoolean accepts booleans, numbers (any nonzero value is true) and the
				// strings "True" and "False". Any other value throws, which is logged and returned
				// through ErrorMessage, and the stored property stays unchanged. The next two
				// triggers behave the same way.
				_Property_SendNullOnError = Convert.ToBoolean(Value);
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return lResult;
		}

		private Boolean TriggerUseLegacy(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				_Property_UseLegacy = Convert.ToBoolean(Value);
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		private Boolean TriggerReadScalarRegisters(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				_Property_ReadScalarRegisters = Convert.ToBoolean(Value);
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		private Boolean TriggerConnection(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				// A direct cast, so a value of another type throws InvalidCastException. The open
				// wrapper keeps its old settings; ModbusOpen reads this property only on its next
				// call.
				_Property_Connection = (Connection)Value;
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		private Boolean TriggerAutostartChanged(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				_Property_Autostart = Convert.ToBoolean(Value);
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		public Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				// This is an unboxing cast, so the value must be a boxed Boolean; a string such as
				// "true" throws here. It only sets the flag and neither starts nor stops polling.
				_Property_DriverOnOff = (Boolean)Value;
				_DriverOn = _Property_DriverOnOff;
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		private Boolean TriggerUpdateIntervalChanged(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;
			try
			{
				// Convert.ToInt16 limits the interval to the range -32768 to 32767 and throws
				// OverflowException outside it. The polling loop reads the value as seconds.
				_Property_UpdateDelay = Convert.ToInt16(Value);
				_UpdateDelay = _Property_UpdateDelay;
				lResult = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return lResult;
		}

		private Boolean TriggerChannelsChanged(Object Value, ref String ErrorMessage)
		{
			Boolean lResult = false;

			try
			{
				// A value that is not an M4MChannelList makes the cast throw, so the trigger
				// returns false with the cast message.
				M4MChannelList lNewList = (M4MChannelList)Value;

				lResult = SetDynamicSharedProperties(lNewList);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return lResult;
		}

		/// <summary>
		/// Create shared properties for channels added in the list and removing
		/// properties for removed channels
		/// </summary>
		/// <param name="newList">List of channels</param>
		private Boolean SetDynamicSharedProperties(M4MChannelList newList)
		{
			Boolean lResult = true;
			try
			{
				// Trim adds and removes the channel shared properties and registers
				// SPHandler_WriteData as their write handler. An exception here is only traced and
				// returns false, without setting an error message.
				M4MChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_WriteData, newList, _Property_Channels,
					ComponentCommunicationFacade.Singleton);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				lResult = false;
			}

			return lResult;
		}

		private void SPHandler_PerformSingleRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}
			// The polling thread reads this flag. It either starts a pass on its own or ends the
			// current wait between passes early.
			_ManualChannelReadRequested = true;
		}

		private void SPHandler_PerformCyclicRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}
			try
			{
				// Values that are not boolean are ignored, and cyclic polling keeps its previous
				// state.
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

		private void SPHandler_ReadDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					// Unlike TriggerUpdateIntervalChanged, this converts through Int32, so the
					// 16-bit limit does not apply on this path.
					_Property_UpdateDelay = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
					_UpdateDelay = _Property_UpdateDelay;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Keeps the init and cleanup started by the driver switch in the order they were
		/// requested.
		/// </summary>
		private readonly object _driverOnOffLock = new object();
		/// <summary>
		/// The chain starts as an already finished task, so the first continuation runs at once.
		/// </summary>
		private System.Threading.Tasks.Task _driverOnOffTask = System.Threading.Tasks.Task.FromResult(true);

		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					Boolean lOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					// Only a change of state queues work, so sending true twice starts InitM4M
					// once. ContinueWith runs after the previous step whether it succeeded or
					// failed, and chaining under the lock keeps init and cleanup in the order they
					// were requested.
					if (lOn && !_DriverOn)
					{
						lock (_driverOnOffLock)
						{
							_driverOnOffTask = _driverOnOffTask.ContinueWith(t => InitM4M());
						}
					}
					else if (!lOn && _DriverOn)
					{
						lock (_driverOnOffLock)
						{
							_driverOnOffTask = _driverOnOffTask.ContinueWith(t => CleanUp());
						}
					}
					// The flag changes at once, before the queued init or cleanup has run, so the
					// other handlers follow the new state immediately.
					_DriverOn = lOn;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("M4M SPHandler_DriverOnOff() Exception: " + ex.Message);
			}
		}

		#region Write Channel

		private void SPHandler_WriteData(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}

			M4MChannel lTargetChannel = null;
			// The channel name is everything before the first '#'. For example, "Pump#Outputs
			// (Output 2)" gives "Pump". A name without '#' makes IndexOf return -1 and Substring
			// throw.
			String lName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));
			foreach (M4MChannel lChannel in _Property_Channels.Values)
			{
				if (lChannel.Name.Equals(lName))
				{
					lTargetChannel = lChannel;
					break;
				}
			}

			if (lTargetChannel == null)
			{
				return;
			}

			Int32 lAddress = -1;
			short? lUShortValue = null;

			// Only the six output properties are written. A boolean becomes 1 or 0, and the
			// register address comes from _datapointDict, which InitM4M fills from _datapoints. A
			// value that is not boolean leaves lUShortValue null, so nothing is sent.
			if (sharedProperty.Name.Contains("#Outputs"))
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
					{
						lUShortValue = 1;
					}
					else
					{
						lUShortValue = 0;
					}

					if (sharedProperty.Name.EndsWith("#Outputs (Output 1)"))
					{
						lAddress = _datapointDict["#Outputs (Output 1)"].RegisterAddress;
					}
					else if (sharedProperty.Name.EndsWith("#Outputs (Output 2)"))
					{
						lAddress = _datapointDict["#Outputs (Output 2)"].RegisterAddress;
					}
					else if (sharedProperty.Name.EndsWith("#Outputs (Output 3)"))
					{
						lAddress = _datapointDict["#Outputs (Output 3)"].RegisterAddress;
					}
					else if (sharedProperty.Name.EndsWith("#Outputs (Output 4)"))
					{
						lAddress = _datapointDict["#Outputs (Output 4)"].RegisterAddress;
					}
					else if (sharedProperty.Name.EndsWith("#Outputs (Output 5)"))
					{
						lAddress = _datapointDict["#Outputs (Output 5)"].RegisterAddress;
					}
					else if (sharedProperty.Name.EndsWith("#Outputs (Output 6)"))
					{
						lAddress = _datapointDict["#Outputs (Output 6)"].RegisterAddress;
					}
				}

				// The write happens only when the address was found, the value converted and the
				// wrapper exists. The Modbus result is reported to the debug property either way.
				if (lAddress >= 0 && lUShortValue != null && _Modbus != null)
				{
					Result lModbusResult = _Modbus.WriteSingleRegister(lTargetChannel.DeviceID,
						(ushort)lAddress, lUShortValue.Value);
					if (lModbusResult == Result.NO_ERROR)
					{
						PrintMessageToDebugSp(string.Format("successfully send value {0} to {1}:{2}", value, lTargetChannel.DeviceID, lAddress), false, true);
					}
					else
					{
						PrintMessageToDebugSp(string.Format("Error send value {0} to {1}:{2}: {3}", value, lTargetChannel.DeviceID,
						lAddress, lModbusResult), true, false);
					}
				}
			}
		}
		#endregion

		private void ModbusOpen()
		{
			// Closing first drops any earlier wrapper and its event subscription, including the
			// 500 ms wait for a COM port.
			ModbusClose();
			try
			{
				_Modbus = new ModbusMasterWrapper(_Property_Connection, 1000, out int lInit, _Property_UseLegacy, "");
				// The handler is subscribed before Open, so connection events raised while opening
				// are already seen.
				_Modbus.OnConnection += new ConnectionEventReceivedDelegate(_Modbus_OnConnection);
				_Connected = _Modbus.Open(out string lResult, true);
				PrintMessageToDebugSp("Open() -> " + lResult, false, true);
				_SPOutConnected.SendValue(_Connected);
			}
			catch (Exception e)
			{
				// Failures are only reported. _Connected stays false from ModbusClose, so the
				// polling thread tries again on its next check.
				_SPOutDebug.SendValue("Open() Exception -> " + e.Message);
			}
		}

		private void _Modbus_OnConnection(ConnectionEventArgs Args)
		{
			if (Args.Connected.HasValue)
			{
				// The connected state is published only when it changes, so repeated events do not
				// send duplicate values. Events without a value are ignored.
				if (_Connected != Args.Connected)
				{
					_SPOutConnected.SendValue(Args.Connected);
				}
				_Connected = Args.Connected.Value;
			}
		}

		private void ModbusClose()
		{
			if (_Modbus != null)
			{
				try
				{
					// Unsubscribing before Close keeps events raised while closing from setting
					// _Connected again. _Modbus is not set to null here, so the serial check can
					// still call GetPortNames on it.
					_Modbus.OnConnection -= _Modbus_OnConnection;
					_Modbus.Close(true);
					System.Threading.Thread.Sleep(500); //needed for COM port to close
				}
				catch (Exception)
				{
					//NOP
				}
				_SPOutConnected?.SendValue(false);
			}
			_Connected = false;
		}

		private void InitM4M()
		{
			SimpleTrace.Info("Component Init started: " + Name);
			Int32 lStartTime = Environment.TickCount;
			try
			{
				// Drops the cached values of every channel, so a restarted driver compares against
				// fresh data.
				foreach (M4MChannel lChannel in _Property_Channels.Values)
				{
					lChannel.LastValues.Clear();
				}
				_datapointDict.Clear();
				foreach (var entry in _datapoints)
				{
					// A second datapoint with the same SpNameSuffix makes Add throw
					// ArgumentException. The catch below then skips the block preparation, the
					// open and the thread start.
					_datapointDict.Add(entry.SpNameSuffix, entry);
				}

				PrepareBlocks();
				ModbusOpen();
				// The thread is started only when none exists; CleanUp sets the field to null once
				// polling has stopped.
				if (_UpdateThread == null)
				{
					_StopRequested = false;
					_UpdateThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateThreadFunction));
					_UpdateThread.Priority = System.Threading.ThreadPriority.Lowest;
					_UpdateThread.Start();
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
			}
			SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - lStartTime)));
		}

		private void UpdateDeviceValues(Boolean firstUpdate)
		{
			if (_Property_Channels != null)
			{
				Int32 lStart = Environment.TickCount;
				foreach (M4MChannel lChannel in _Property_Channels.Values)
				{
					// Every channel is read with every block. An exception skips only that block,
					// so the others are still read.
					foreach (List<DatapointData> lBlock in _blocks)
					{
						try
						{
							// Only the first pass after start pauses for _spUpdateDelayOnInit
							// milliseconds after each value it sends. Later passes use no pause.
							UpdateBlock(lChannel, lBlock, firstUpdate ? _spUpdateDelayOnInit : 0);
						}
						catch (Exception)
						{
						}
					}
				}
				PrintMessageToDebugSp(string.Format("Update finished in {0} ms", (Environment.TickCount - lStart)), false, true);
			}
		}

		private void UpdateBlock(M4MChannel channel, List<DatapointData> block, int delay)
		{
			// The read covers from the first entry's address to the end of the last entry. For
			// example, a first entry at 100 and a last entry at 104 with two registers give an end
			// of 105 and a count of 6.
			ushort lStartAddress = block[0].RegisterAddress;
			DatapointData lLastEntry = block[block.Count - 1];
			int lEndAddress = lLastEntry.RegisterAddress + lLastEntry.RegisterCount - 1;
			int lCount = lEndAddress - lStartAddress + 1;
			short[] lResults = new short[lCount];
			SharedProperty lSharedProperty;
			Result lReadResult;
			try
			{
				lReadResult = _Modbus.ReadHoldingRegisters(channel.DeviceID, lStartAddress, (ushort)lCount, lResults);
			}
			catch (Exception e)
			{
				_SPOutDebug.SendValue(string.Format("Modbus Exception reading {0} values starting at address {1}: ", lCount, lStartAddress) + e.Message);
				// A thrown read closes the connection, so the next CheckAndReenableConnection
				// reopens it instead of reading on a broken link.
				ModbusClose();
				return;
			}

			if (lReadResult != Result.NO_ERROR)
			{
				PrintMessageToDebugSp(string.Format("UpdateBlock() Error reading holding register from {0} to {1}: {2}", lStartAddress, lEndAddress, lReadResult.ToString()), true, false);
				// When enabled, a failed read sends null to every property in the block, so
				// consumers see that the data is missing instead of keeping stale values.
				if (_Property_SendNullOnError)
				{
					foreach (DatapointData lEntry in block)
					{
						SharedProperties.GetSharedPropertyByInternalName(channel.Name + lEntry.SpNameSuffix)?.SendValue(null);
						if (delay > 0)
						{
							System.Threading.Thread.Sleep(delay);
						}
					}
				}
			}
			else
			{
				foreach (DatapointData lEntry in block)
				{
					try
					{
						Type lType = lEntry.TypeRead;
						int lOffset = lEntry.Offset;
						int lLength = 1;
						// The number of 16-bit registers the value takes: one by default, two for
						// 32-bit integers, four for 64-bit integers. The bounds check below uses
						// this number.
						if (lType == typeof(uint) || lType == typeof(int))
						{
							lLength = 2;
						}
						else if (lType == typeof(ulong) || lType == typeof(long))
						{
							lLength = 4;
						}

						if (lOffset + lLength <= lResults.Length)
						{
							object lValue = null;
							if (lType == typeof(ushort))
							{
								lValue = (ushort)lResults[lOffset];
							}
							else if (lType == typeof(short))
							{
								lValue = lResults[lOffset];
							}
							else if (lType == typeof(uint) || lType == typeof(int) || lType == typeof(float))
							{
								// The first register is the high word. For example, registers
								// 0x0001 and 0x0002 give 0x00010002 = 65538. The bits are then
								// reinterpreted as int or float through BitConverter.
								uint lRaw = ((uint)(ushort)lResults[lOffset] << 16) | (ushort)lResults[lOffset + 1];
								if (lType == typeof(int))
								{
									lValue = BitConverter.ToInt32(BitConverter.GetBytes(lRaw), 0);
								}
								else if (lType == typeof(float))
								{
									lValue = BitConverter.ToSingle(BitConverter.GetBytes(lRaw), 0);
								}
								else
								{
									lValue = lRaw;
								}
							}
							else if (lType == typeof(ulong) || lType == typeof(long) || lType == typeof(double))
							{
								// Four registers are joined in the same high-word-first order,
								// then reinterpreted as long or double.
								ulong lRaw = ((ulong)(ushort)lResults[lOffset] << 48)
									| ((ulong)(ushort)lResults[lOffset + 1] << 32)
									| ((ulong)(ushort)lResults[lOffset + 2] << 16)
									| (ushort)lResults[lOffset + 3];
								if (lType == typeof(long))
								{
									lValue = BitConverter.ToInt64(BitConverter.GetBytes(lRaw), 0);
								}
								else if (lType == typeof(double))
								{
									lValue = BitConverter.ToDouble(BitConverter.GetBytes(lRaw), 0);
								}
								else
								{
									lValue = lRaw;
								}
							}
							else if (lType == typeof(bool))
							{
								// Only a raw value of exactly 1 counts as true; 2 or any other
								// value gives false.
								lValue = (ushort)lResults[lOffset] == 1;
							}
							else
							{
								PrintMessageToDebugSp(string.Format("Error processing value for {0} - Datatype {1} is not handled.", lEntry.SpNameSuffix, lType), true, false);
							}

							// Only values that the channel reports as changed are sent, which
							// keeps unchanged registers from being sent on every pass.
							if (channel.ValueChanged(lEntry.SpNameSuffix, lValue))
							{
								lSharedProperty = SharedProperties.GetSharedPropertyByInternalName(channel.Name + lEntry.SpNameSuffix);
								if (lSharedProperty != null)
								{
									lSharedProperty.SendValue(lValue);
									if (delay > 0)
									{
										System.Threading.Thread.Sleep(delay);
									}
								}
							}
						}
						else
						{
							PrintMessageToDebugSp(string.Format("Can not get data {0} from received array - out of bounds. Have to read from {1} to {2} but length of array is {3}.",
								lEntry.SpNameSuffix, lOffset, lOffset + lLength - 1, lResults.Length), true, false);
						}
					}
					catch (Exception e)
					{
						PrintMessageToDebugSp("Error converting value for " + lEntry.SpNameSuffix + " from received array: " + e.Message + ".", true, false);
					}
				}
			}
		}

		private void PrintMessageToDebugSp(String message, Boolean traceLog, Boolean verboseOnly)
		{
			// Messages marked verboseOnly appear only while Verbose is set. traceLog also writes
			// the message to the trace as an error.
			if (!verboseOnly || Verbose)
			{
				String lDebug = message;

				_SPOutDebug?.SendValue(lDebug);

				if (traceLog)
				{
					SimpleTrace.Error("M4M: " + message);
				}
			}
		}

		private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				// Verbose changes only the debug output that PrintMessageToDebugSp produces.
				Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
			}
		}

		private void SendChannelInfo(M4MChannel channel)
		{
			// Builds text such as "Pump (ID:3)" for the channel's CHANNEL_INFO property.
			System.Text.StringBuilder lSB = new System.Text.StringBuilder();
			lSB.Append(channel.Name);
			lSB.Append(" (ID:");
			lSB.Append(channel.DeviceID.ToString());
			lSB.Append(")");

			SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#CHANNEL_INFO").SendValue(lSB.ToString());
		}

		public void UpdateThreadFunction()
		{
			// CleanUp waits on this flag. It is cleared only when the loop ends after
			// _StopRequested is set.
			_UpdateThreadWorking = true;
			DateTime lLastRun = DateTime.Now;
			Boolean lFirstUpdate = true;
			while (!_StopRequested)
			{
				try
				{
					// A pass runs only when the link is up and either cyclic polling is on or a
					// single read was requested.
					if (CheckAndReenableConnection() && (_CyclicUpdate || _ManualChannelReadRequested))
					{
						UpdateDeviceValues(lFirstUpdate);
						lFirstUpdate = false;

						_ManualChannelReadRequested = false;

						lLastRun = DateTime.Now;
						// Waits _UpdateDelay seconds from the end of the pass, checking every 100
						// ms. For example, with 5 s and a pass that takes 2 s, passes start about
						// 7 s apart. A single-read request or a stop ends the wait early.
						while (DateTime.Now < lLastRun.AddSeconds(_UpdateDelay) && !_StopRequested)
						{
							if (_ManualChannelReadRequested)
							{
								break;
							}
							System.Threading.Thread.Sleep(100);
						}
					}
					else
					{
						int Start = Environment.TickCount;
						// With no link or no request, the loop idles for 10 s in 100 ms steps. A
						// single-read request is only acted on after this wait.
						while (!_StopRequested && !TimeFunctions.IsTimeoutEllapsed(Start, 10000))
						{
							System.Threading.Thread.Sleep(100);
						}
					}
				}
				catch
				{
				}
			}
			_UpdateThreadWorking = false;
		}

		private Boolean CheckAndReenableConnection()
		{
			// TCP reconnects whenever the link is down.
			if (_Property_Connection.ConnectionType == ConnectionTypes.TCP)
			{
				if (!_Connected)
				{
					ModbusOpen();
				}
			}
			else if (_Modbus != null) // Serial
			{
				bool lPort = false;
				try
				{
					// For serial, whether the configured COM port is present decides the next
					// step. An error while listing ports counts as the port being absent.
					lPort = _Modbus.GetPortNames().Contains(_Property_Connection.Serial_ComPort);
				}
				catch (Exception)
				{
				}

				// A port that has disappeared closes the link, a port that has come back reopens
				// it, and with neither link nor port the loop waits 1 s. A connected link with its
				// port present is left as it is.
				if (_Connected && !lPort)
				{
					ModbusClose();
				}
				else if (!_Connected & lPort)
				{
					ModbusOpen();
				}
				else if (!_Connected && !lPort)
				{
					System.Threading.Thread.Sleep(1000);
				}
			}
			else
			{
				// No wrapper exists yet, so one is created.
				ModbusOpen();
			}
			return _Connected;
		}
		#endregion


		#region Connection

		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			// The connection info is built by M4MConnectionComponentInfoCreator from this
			// component and the lazily created list.
			return M4MConnectionComponentInfoCreator.Create(this, lst);
		}

		public override Boolean IsConnection()
		{
			return true;
		}
		#endregion
	}
}
