using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.EnergyConsumptionCounter;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Threading;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.EnergyConsumptionCounter
{
	/// <summary>
	/// Counts switch events and on/off hours, echoes dim, valve and flow-temperature inputs, sums
	/// direct values against a threshold, and estimates energy from rated power and dim level.
	/// </summary>
	public class EnergyConsumptionCounterComponent : SydefenComponent
	{
		#region Shared Properties

		/// <summary>
		/// Shared Property to output the last log data
		/// </summary>
		public SharedProperty _SPOutLastLog { get; set; }

		/// <summary>
		/// Shared Property to output the dim reflection
		/// </summary>
		public SharedProperty _SPOutDimControl { get; set; }

		/// <summary>
		/// Shared Property to output the valve sttaus reflection
		/// </summary>
		public SharedProperty _SPOutValveControl { get; set; }

		/// <summary>
		/// Shared Property to output the Flow Temperature Status
		/// </summary>
		public SharedProperty _SPOutFlowTemperatureControl { get; set; }

		/// <summary>
		/// Shared Property to output if the threshold is reached
		/// </summary>
		public SharedProperty _SPOutThresholdReached { get; set; }

		/// <summary>
		/// Share lProperty to output the energy sum
		/// </summary>
		public SharedProperty _SPOutEnergySum { get; set; }

		/// <summary>
		/// Shared Property to output the direct value sum.
		/// Used for incremental values like kwh or liter
		/// </summary>
		public SharedProperty _SPOutDirectValueSum { get; set; }

		/// <summary>
		/// Shared Property for no of all events
		/// </summary>
		public SharedProperty _SPOutNoOfAllEvents { get; set; }

		/// <summary>
		/// Shared Property for no of state change events events
		/// </summary>
		public SharedProperty _SPOutNoOfStateChangeEvents { get; set; }

		/// <summary>
		/// Shared Property for no of new measurement events
		/// </summary>
		public SharedProperty _SPOutNoOfNewMeassurementEvents { get; set; }

		/// <summary>
		/// Shared Property for hours of work
		/// </summary>
		public SharedProperty _SPOutHoursOn { get; set; }

		/// <summary>
		/// Shared Property for hours of standby
		/// </summary>
		public SharedProperty _SPOutHoursOff { get; set; }

		/// <summary>
		/// Shared Property to receive the switch input
		/// </summary>
		public SharedProperty _SPInSwitch { get; set; }

		/// <summary>
		/// Shared property to receive the dim value
		/// </summary>
		public SharedProperty _SPInDim { get; set; }

		/// <summary>
		/// Shared property to receive the valve value
		/// </summary>
		public SharedProperty _SPInValveSetting { get; set; }

		/// <summary>
		/// Shared property to reset the measurements
		/// </summary>
		public SharedProperty _SPInReset { get; set; }

		/// <summary>
		/// Shared property to receive the flow temperature
		/// </summary>
		public SharedProperty _SPInFlowTemperature { get; set; }

		/// <summary>
		/// Shared property to receive the direct value
		/// </summary>
		public SharedProperty _SPInDirectValue { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// property for the settings of the energy consumption counter component
		/// </summary>
		public EnergyConsumptionCounterSettings _Property_Settings
		{
			get
			{
				// The cast throws if the stored value is not of this type.
				return (EnergyConsumptionCounterSettings)GetValue("Settings");
			}
			set
			{
				SetValue("Settings", value);
			}
		}

		/// <summary>
		/// property to invert the use of the given switch signal
		/// If a boolean is given to the switch in: true is OFF, false is ON
		/// </summary>
		public bool _Property_InvertCountEnable
		{
			get
			{
				return (bool)GetValue("InvertCountEnable");
			}
			set
			{
				SetValue("InvertCountEnable", value);
			}
		}

		/// <summary>
		/// Property for the threshold
		/// </summary>
		public double _Property_Threshold
		{
			get
			{
				return (double)GetValue("Threshold");
			}
			set
			{
				SetValue("Threshold", value);
			}
		}

		#endregion

		#region Runtime data

		EnergyConsumptionCounterRuntimeValues RuntimeValues = new EnergyConsumptionCounterRuntimeValues();

		EnergyTimeCounter OnTimeCounter = new EnergyTimeCounter();
		EnergyTimeCounter OffTimeCounter = new EnergyTimeCounter();

		System.Timers.Timer UpdateTimer = new System.Timers.Timer();

		/// <summary>
		/// Serializes the input handlers so that counters and RuntimeValues are updated by one
		/// telegram at a time.
		/// </summary>
		private readonly object _Lock = new object();

		#endregion

		#region init methods

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			// These defaults apply until the configuration supplies values. Threshold 0 and no
			// inversion are the starting behaviour.
			AddProperty("Settings", typeof(EnergyConsumptionCounterSettings),0,new EnergyConsumptionCounterSettings());
			AddProperty("InvertCountEnable", typeof(bool),0,false);
			AddProperty("Threshold", typeof(double), 0, 0d);

			// Shared properties
			_SPOutLastLog = SharedProperties.AddSharedProperty(GetID, "LastLog", typeof(string), triggerOnReceive:true);
			_SPOutDimControl = SharedProperties.AddSharedProperty(GetID, "DimReflection", typeof(DataPoint8BitUnsignedValue),triggerOnReceive:true);
			_SPOutValveControl = SharedProperties.AddSharedProperty(GetID, "ValveReflection", typeof(DataPoint8BitUnsignedValue),triggerOnReceive:true);
			_SPOutFlowTemperatureControl = SharedProperties.AddSharedProperty(GetID, "FlowTemperatureReflection", typeof(double),triggerOnReceive:true);
			_SPOutThresholdReached = SharedProperties.AddSharedProperty(GetID, "ThresholdReached", typeof(DataPointBooleanValue),triggerOnReceive:true);
			_SPOutEnergySum = SharedProperties.AddSharedProperty(GetID, "EnergySum", typeof(double), triggerOnReceive: true);
			_SPOutDirectValueSum = SharedProperties.AddSharedProperty(GetID, "DirectValueSum", typeof(double),triggerOnReceive:true);
			_SPOutNoOfNewMeassurementEvents = SharedProperties.AddSharedProperty(GetID, "NumberOfSwitchCycles", typeof(DataPoint4OctetUnsignedValue),triggerOnReceive:true);
			_SPOutNoOfStateChangeEvents = SharedProperties.AddSharedProperty(GetID, "CounterAbsolut", typeof(DataPoint4OctetUnsignedValue), triggerOnReceive: true);
			_SPOutNoOfAllEvents = SharedProperties.AddSharedProperty(GetID, "CounterStateless", typeof(DataPoint4OctetUnsignedValue), triggerOnReceive: true);
			_SPOutHoursOn = SharedProperties.AddSharedProperty(GetID, "OnHours", typeof(DataPoint4OctetUnsignedValue),triggerOnReceive:true);
			_SPOutHoursOff = SharedProperties.AddSharedProperty(GetID, "OffHours", typeof(DataPoint4OctetUnsignedValue), triggerOnReceive: true);

			// Inputs are registered with triggerOnReceive false and handled by their callbacks.
			// The outputs above use true.
			_SPInSwitch = SharedProperties.AddSharedProperty(GetID, "Input",new Type[] {typeof(DataPointBooleanValue)},SpReceived_Switch,triggerOnReceive:false);
			_SPInDim = SharedProperties.AddSharedProperty(GetID, "DimValue", new Type[] { typeof(DataPoint8BitUnsignedValue) }, SpReceived_Dim,triggerOnReceive:false);
			_SPInValveSetting = SharedProperties.AddSharedProperty(GetID, "ValveValue", new Type[] { typeof(DataPoint8BitUnsignedValue) }, SpReceived_ValveSetting, triggerOnReceive: false);
			_SPInReset = SharedProperties.AddSharedProperty(GetID,"Reset",new Type[] { typeof(DataPointBooleanValue) },SpReceived_Reset,triggerOnReceive:false);
			_SPInFlowTemperature = SharedProperties.AddSharedProperty(GetID, "FlowTemperature", new Type[] { typeof(double) }, SpReceived_FlowTemperature, triggerOnReceive: false);
			// DirectValue accepts int, uint or any DataPointValue. All of them are converted to
			// double before being summed.
			_SPInDirectValue = SharedProperties.AddSharedProperty(GetID, "DirectValue", new Type[] { typeof(int), typeof(uint), typeof(DataPointValue) }, SpReceived_DirectValue, triggerOnReceive: false);
		}

		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
		}

		public override void AfterLoad()
		{
			base.AfterLoad();
			// Nothing to do yet.
		}
		#endregion

		public override void Dispose()
		{
			base.Dispose();

			// The timer is stopped and unsubscribed before Dispose so that no elapsed event
			// reaches a disposed component.
			UpdateTimer.Stop();
			UpdateTimer.Elapsed -= UpdateTimer_Elapsed;
			UpdateTimer.Dispose();
		}

		public override void TurnOn()
		{
			base.TurnOn();
			InitEnergyConsumptionCounter();
		}
		public override void TurnOff()
		{
			base.TurnOff();
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			/* It not necessary to disable the componentproxy because all properties should be set before turnon */
			bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			// Only names that the base class did not handle are dispatched here.
			if (ret == false)
			{
				switch (sInternalPropertyName)
				{
					case "Settings":
						{
							ret = TriggerSettingsChanged(value, ref errorMessage);
							break;
						}
					case "InvertCountEnable":
						{
							ret = TriggerInvertCountEnableChanged(value, ref errorMessage);
							break;
						}
					case "Threshold":
						{
							ret = TriggerThresholdChanged(value, ref errorMessage);
							break;
						}
					default:
						{
							break;
						}
				}
			}
			return ret;
		}

		public bool TriggerSettingsChanged(object value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		public bool TriggerInvertCountEnableChanged(object value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		public bool TriggerThresholdChanged(object value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		private void SpReceived_Switch(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				lock (_Lock)
				{
					IncrementEventCounter(EnergyConsumptionCounterEventCounterType.All);

					// A value that cannot be converted to bool throws here. The catch below logs
					// it, and no counter beyond All has been raised.
					bool OnOffValue = Convert.ToBoolean(value);
					EnergyConsumptionCounterSwitchState newState = EnergyConsumptionCounterSwitchState.Unknown;
					if (OnOffValue == true)
					{
						newState = EnergyConsumptionCounterSwitchState.On;
					}
					else
					{
						newState = EnergyConsumptionCounterSwitchState.Off;
					}

					// Only a change of state counts as a new event. A repeated telegram with the
					// same value raises only the All counter. LastSwitchState starts as Unknown,
					// so the first On or Off always counts as a change; as no measurement ran
					// before it, the first one ends none.
					if (RuntimeValues.LastSwitchState != newState)   // it is a new event
					{
						bool measurementRan = RuntimeValues.LastSwitchState != EnergyConsumptionCounterSwitchState.Unknown;
						RuntimeValues.LastSwitchState = newState;
						// StateChange is raised once per real On/Off transition. NewMeassurement
						// below is raised only on the start half of it.
						IncrementEventCounter(EnergyConsumptionCounterEventCounterType.StateChange);

						if (newState == EnergyConsumptionCounterSwitchState.On)
						{
							// Exactly one of the two time counters runs at a time, chosen by the
							// raw switch state.
							OnTimeCounter.Start();
							OffTimeCounter.Stop();
						}
						else
						{
							OnTimeCounter.Stop();
							OffTimeCounter.Start();
						}

						// With InvertCountEnable the roles swap: Off starts a measurement and On
						// ends it. The on/off hour counters above are not affected by the
						// inversion.
						bool StartCondition = false;
						if (_Property_InvertCountEnable == false)
						{
							StartCondition = newState == EnergyConsumptionCounterSwitchState.On;
						}
						else
						{
							StartCondition = newState == EnergyConsumptionCounterSwitchState.Off;
						}
						if (StartCondition == true)
						{
							// Start
							IncrementEventCounter(EnergyConsumptionCounterEventCounterType.NewMeassurement);
							StartNewMeassurement();
						}
						else if (measurementRan)
						{
							// End
							EndMeassurement(timestamp);
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpReceived_Dim(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Note: EIB Data 8Bit Unsigned Value has a range from 0 to 255. This corresponds to C#  Byte)
			byte dimVal = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
			try
			{
				lock (_Lock)
				{
					// The reflection is sent only when the value differs from the last one, so
					// resending the same value produces no output.
					if (RuntimeValues.LastDimVal != dimVal)	// State changed?
					{
						CreateLogEntry();

						// Register new state;
						RuntimeValues.StartTimeStamp = timestamp;
						RuntimeValues.LastDimVal = dimVal;

						// Send reflection
						_SPOutDimControl.SendValue(dimVal);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpReceived_ValveSetting(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Note: EIB Data 8Bit Unsigned Value has a range from 0 to 255. This corresponds to C#  Byte)
			byte val = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
			try
			{
				lock (_Lock)
				{
					// This compares against and stores into the same LastDimVal that the dim input
					// uses. A valve value therefore also feeds the dimming factor in
					// EndMeassurement.
					if (RuntimeValues.LastDimVal != val)    // State changed?
					{
						CreateLogEntry();

						// Register new state;
						RuntimeValues.StartTimeStamp = timestamp;
						RuntimeValues.LastDimVal = val;

						// Send reflection
						_SPOutValveControl.SendValue(val);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpReceived_Reset(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			double resetVal = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));

			try
			{
				lock (_Lock)
				{
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpReceived_FlowTemperature(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			double temperature = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));

			try
			{
				lock (_Lock)
				{
					// Send reflection
					RuntimeValues.FlowTemperature = temperature;
					// The reflection echoes the received temperature on every telegram, even when
					// it is unchanged.
					_SPOutFlowTemperatureControl.SendValue(RuntimeValues.FlowTemperature);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpReceived_DirectValue(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			double val = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
			try
			{
				lock (_Lock)
				{
					// Every received value is added, including duplicates. Negative values lower
					// the sum.
					RuntimeValues.DirectGivenValueSum += val;
					_SPOutDirectValueSum.SendValue(RuntimeValues.DirectGivenValueSum);
					UpdateThresholdOutput();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void InitEnergyConsumptionCounter()
		{
			// The handler is detached before it is attached again, so repeated calls do not
			// register it twice.
			if (UpdateTimer != null)
			{
				UpdateTimer.Stop();
				UpdateTimer.Elapsed -= UpdateTimer_Elapsed;
			}

			// The hours outputs are refreshed once per second.
			UpdateTimer.Interval = 1000d;
			UpdateTimer.Elapsed += UpdateTimer_Elapsed;
			UpdateTimer.Start();
		}
		/// <summary>
		/// This runs on a thread-pool thread and does not take _Lock, so it can overlap the input
		/// handlers.
		/// </summary>
		private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				_SPOutHoursOn.SendValue(OnTimeCounter.GetValue());
				_SPOutHoursOff.SendValue(OffTimeCounter.GetValue());
			}
			catch (System.Threading.ThreadAbortException)
			{
				// The abort is cancelled so the timer thread keeps running instead of dying with
				// the exception.
				Thread.ResetAbort();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void RuntimeValues_Load()
		{
		}

		private void RuntimeValues_Save()
		{
		}

		private void StartNewMeassurement()
		{
			RuntimeValues.StartTimeStamp = DateTime.Now;	
		}

		private void EndMeassurement(DateTime timeStamp)
		{
			// Calculate consume
			double calcEnergyConsume = 0;
			// StartTimeStamp is set from DateTime.Now when a measurement starts. The dim and valve
			// handlers also reset it, using the telegram timestamp. The period therefore runs from
			// the later of those two events.
			TimeSpan workPeriod = timeStamp - RuntimeValues.StartTimeStamp;

			switch (_Property_Settings.WorkType)
			{
				case EnergyConsumptionCounterWorkType.ElectricEnergyPower:
					{
						// kWh
						calcEnergyConsume = _Property_Settings.EffectivePower * workPeriod.TotalHours;
						if (_Property_Settings.Dimmable == true)
						{
							// Energy is scaled by the dim level as a fraction of 255. For example,
							// 60 power units over 2 hours at dim 128 gives 120 * 128 / 255 ≈ 60.2,
							// and dim 0 gives 0.
							calcEnergyConsume = calcEnergyConsume * (RuntimeValues.LastDimVal / 255d);
						}
						break;
					}
				case EnergyConsumptionCounterWorkType.LiquidFlowRate:
					{
						// liter
						break;
					}
			}

			RuntimeValues.EnergySum += calcEnergyConsume;
			_SPOutEnergySum.SendValue(RuntimeValues.EnergySum);
			
			CreateLogEntry();
		}

		private void CreateLogEntry()
		{
			// Not in used yet
		}

		/// <summary>
		/// Raises one counter and immediately publishes its new value. Callers hold _Lock, so the
		/// increment and the send stay paired.
		/// </summary>
		private void IncrementEventCounter(EnergyConsumptionCounterEventCounterType counterType)
		{
			switch (counterType)
			{
				case EnergyConsumptionCounterEventCounterType.All:
					{
						// All counts every switch telegram, whether or not the state changed.
						RuntimeValues.CounterAllEvents++;
						_SPOutNoOfAllEvents.SendValue(RuntimeValues.CounterAllEvents);
						break;
					}
				case EnergyConsumptionCounterEventCounterType.StateChange:
					{
						RuntimeValues.CounterStateChangeEvents++;
						_SPOutNoOfStateChangeEvents.SendValue(RuntimeValues.CounterStateChangeEvents);
						break;
					}
				case EnergyConsumptionCounterEventCounterType.NewMeassurement:
					{
						RuntimeValues.CounterNewMessurementStartEvents++;
						_SPOutNoOfNewMeassurementEvents.SendValue(RuntimeValues.CounterNewMessurementStartEvents);
						break;
					}
			}
			
			// Save
			RuntimeValues_Save();
		}

		private void UpdateThresholdOutput()
		{
			// Threshold defaults to 0, so any non-negative sum reports reached. The output is sent
			// on every direct value, not only when it crosses the threshold.
			if (RuntimeValues.DirectGivenValueSum >= _Property_Threshold)
			{
				_SPOutThresholdReached.SendValue(true);
			}
			else
			{
				_SPOutThresholdReached.SendValue(false);
			}
		}
	}
}
