/*
 * Connects a Sydefen component to garden devices through GardenaWrapper. It reads device values
 * and publishes them on shared properties, and it turns command inputs into wrapper tasks.
 * InitStaticProperties registers the configuration and control properties. InitDynamicProperties
 * creates per-channel outputs and command inputs from each channel's Abilities and DeviceType.
 * InitGardena, started on a background task, builds the wrapper, polls once and may start a timer
 * whose Elapsed handler calls Update again. The runtime flag _DriverOn gates the command and
 * update handlers, and CleanUp stops the timer after waiting for a running timer poll to finish.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using System.Timers;
using Sydefen.Definitions.Gardena;
using Sydefen.Component.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.ComponentUtils.Gardena;
using System.Net;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Gardena
{
	/// <summary>
	/// Holds two kinds of state: stored configuration, read and written through GetValue/SetValue,
	/// and runtime copies of it (_DriverOn, _UpdateInterval, _CyclicUpdate). Handlers and the timer
	/// read the runtime copies. AfterLoad, TurnOn and InitGardena reload those copies from
	/// configuration, while shared-property inputs change only the runtime copies.
	/// </summary>
	public class GardenaComponent : SydefenComponent
	{
		#region Attributes

		/// <summary>
		/// Runtime on/off switch checked by every command handler and by SPHandler_Update. It
		/// starts as true, but AfterLoad and TurnOn overwrite it from DriverOnOff.
		/// SPHandler_DriverOnOff compares incoming values against it to detect an off-to-on or
		/// on-to-off change.
		/// </summary>
		private bool _DriverOn = true;
		/// <summary>
		/// Serializes SetDynamicSharedProperties, so two channel-list edits cannot run the trimmer
		/// at the same time. No other method in this class takes this lock.
		/// </summary>
		private object lockOutputList = new object();

		/// <summary>
		/// Replaced by a new instance on each InitGardena call and null until the first call.
		/// Before then, PerformTask and Update throw NullReferenceException, which their catch
		/// blocks trace and report.
		/// </summary>
		private GardenaWrapper Gardena;
		/// <summary>
		/// Set only by StartUpdateTimer and cleared only by StopUpdateTimer, so null means no
		/// cyclic polling is scheduled.
		/// </summary>
		private Timer _UpdateTimer;
		/// <summary>
		/// Runtime poll period in hours, since StartUpdateTimer multiplies it by 3,600,000 ms.
		/// InitGardena copies it from UpdateInterval, and the SPUpdateInterval input can set it
		/// directly.
		/// </summary>
		private int _UpdateInterval;
		/// <summary>
		/// Runtime copy of CyclicUpdate. SPHandler_CyclicUpdate overwrites it without touching the
		/// stored property, and InitGardena reloads it from that property.
		/// </summary>
		private bool _CyclicUpdate;
		/// <summary>
		/// True only while _UpdateTimer_Elapsed is inside Update. It is volatile so the wait loop
		/// in StopUpdateTimer, which runs on another thread, re-reads it on every pass instead of
		/// using a cached value.
		/// </summary>
		private volatile bool _UpdateTimerRunning;


		/// <summary>
		/// Output for human-readable status lines: command results, connection errors, per-value
		/// exceptions and the closing line of each Update pass.
		/// </summary>
		private SharedProperty _SPOutDebug;

		/// <summary>
		/// Input whose value is ignored; any write triggers one immediate Update, but only while
		/// the driver is on.
		/// </summary>
		private SharedProperty _SPInUpdate;
		/// <summary>
		/// In/out pair for the poll interval. Incoming values go to SPHandler_CyclicUpdateInterval,
		/// and SendValuesAfterAllComponentsAreTurnedOn publishes the stored UpdateInterval on it at
		/// startup.
		/// </summary>
		private SharedProperty _SPInOutUpdateInterval;
		/// <summary>
		/// In/out pair for the cyclic flag. Incoming values go to SPHandler_CyclicUpdate, and the
		/// startup publish sends the stored CyclicUpdate.
		/// </summary>
		private SharedProperty _SPInOutCyclicUpdate;

		/// <summary>
		/// In/out driver switch. Incoming values start InitGardena or CleanUp when the state
		/// changes, and the startup publish sends the current _DriverOn.
		/// </summary>
		private SharedProperty _SPInOutDriverOnOff;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Typed access to the stored DriverOnOff value. The string key must match the AddProperty
        /// call in InitStaticProperties, and the cast throws InvalidCastException if the stored
        /// object is not a bool.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// The channel list whose Values drive InitDynamicProperties, Update and every command
        /// lookup. Values are matched to channels by DeviceId, and commands by the generated
        /// shared-property name.
        /// </summary>
        public GardenaChannelList _Property_Channels
        {
            get { return (GardenaChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Uses an unboxing cast, so the stored object must be exactly a ushort.
        /// TriggerUpdateInterval's own cast also requires a boxed ushort; a boxed int throws there
        /// and is reported through ErrorMessage.
        /// </summary>
        public ushort _Property_UpdateInterval
        {
            get { return (ushort)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        /// <summary>
        /// Stored default for cyclic polling. It is read only by InitGardena and by the startup
        /// publish; the timer itself reads the runtime copy.
        /// </summary>
        public bool _Property_CyclicUpdate
        {
            get { return (bool)GetValue("CyclicUpdate"); }
            set { SetValue("CyclicUpdate", value); }
        }

        /// <summary>
        /// Connection settings that InitGardena passes to each new GardenaWrapper. UpdateLoginData
        /// also places a clone of them on the channel list.
        /// </summary>
        public ConnectionConfig _Property_ConnectionConfig
        {
            get { return (ConnectionConfig)GetValue("ConnectionConfig"); }
            set { SetValue("ConnectionConfig", value); }
        }
        #endregion

        #region Creation Methods

        /// <summary>
        /// Registers the five configuration properties with their defaults (CyclicUpdate true,
        /// UpdateInterval 5, DriverOnOff false), then the five fixed shared properties with their
        /// input handlers. Finally it mirrors the connection config into the channel list.
        /// </summary>
        public override void InitStaticProperties()
		{
			base.InitStaticProperties();

            // The properties must exist before UpdateLoginData at the end reads Channels and
            // ConnectionConfig through GetValue; otherwise those casts would have nothing to read.
            AddProperty("Channels", typeof(GardenaChannelList), (ushort)8, new GardenaChannelList());
            AddProperty("ConnectionConfig", typeof(ConnectionConfig), (ushort)0, new ConnectionConfig());
            AddProperty("CyclicUpdate", typeof(bool), (ushort)0, true);
            AddProperty("UpdateInterval", typeof(ushort), (ushort)0, (ushort)5);
            AddProperty("DriverOnOff", typeof(bool), (ushort)0, false);

            // Debug is an output of plain strings with no input handler. PrintDebugSPMessage and
            // the Update catch blocks are its only writers.
            this._SPOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);

            // Accepts any object; SPHandler_Update never reads the value, so every write counts as
            // a request to poll.
            this._SPInUpdate = SharedProperties.AddSharedProperty(GetID, "Update", new Type[] { typeof(Object) }, SPHandler_Update, null, true, false);

            // Accepts a ushort or a DataPointValue. SPHandler_CyclicUpdateInterval still checks
            // IsNumeric before converting, so anything else is dropped without a message.
            this._SPInOutUpdateInterval = SharedProperties.AddSharedProperty(GetID, "SPUpdateInterval", typeof(ushort), new Type[] { typeof(ushort), typeof(DataPointValue) }, SPHandler_CyclicUpdateInterval, null, true, false);

            // Accepts a bool or a DataPointBooleanValue. SPHandler_CyclicUpdate uses
            // SydefenValueChecker.IsBoolean to ignore anything else.
            this._SPInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SPCyclicUpdate", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_CyclicUpdate, null, true, false);

            // Its output type is DataPointBooleanValue, which is why the startup publish wraps
            // _DriverOn in one instead of sending a bare bool.
            this._SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);

			// Runs last so the channel list holds a clone of the default ConnectionConfig.
			// AfterLoad repeats this once stored values have replaced the defaults.
			this.UpdateLoginData();
		}

		/// <summary>
		/// The base class gets the first chance at every property; only when it returns false is
		/// the name dispatched here. Each Trigger method returns false and fills errorMessage when
		/// its cast fails. A name not listed falls through with false, so the caller sees the value
		/// as not accepted.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool iRes = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!iRes)
			{
				switch (sInternalPropertyName)
				{
					case "DriverOnOff":
						iRes = this.TriggerDriverOnOff(value, ref errorMessage);
						break;
					case "Channels":
						iRes = this.TriggerChannels(value, ref errorMessage);
						break;
					case "ConnectionConfig":
						iRes = this.TriggerConnection(value, ref errorMessage);
						break;
					case "CyclicUpdate":
						iRes = this.TriggerCyclicUpdate(value, ref errorMessage);
						break;
					case "UpdateInterval":
						iRes = this.TriggerUpdateInterval(value, ref errorMessage);
						break;
				}
			}

			return iRes;
		}

		#endregion Creation Methods

		#region Set Values

		/// <summary>
		/// Stores the switch value and copies it into _DriverOn, but starts neither InitGardena nor
		/// CleanUp. Only SPHandler_DriverOnOff reacts to a change by starting or stopping work, so
		/// a configuration change takes effect on the next startup.
		/// </summary>
		public bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
		{
			bool bRes = false;
			try
			{
                // A Value that is not a bool throws InvalidCastException here, before either field
                // changes, and the message reaches the caller through ErrorMessage.
                this._Property_DriverOnOff = (bool)Value;
				this._DriverOn = this._Property_DriverOnOff;

				bRes = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bRes;
		}

		/// <summary>
		/// Applies an edited channel list. The new list's ConnectionConfig is copied onto the
		/// current list, then SetDynamicSharedProperties reconciles shared properties. When that
		/// returns false, ErrorMessage is left unchanged, so the caller gets false without a
		/// message.
		/// </summary>
		public bool TriggerChannels(Object Value, ref string ErrorMessage)
		{
			bool bRes = false;
			try
			{
				GardenaChannelList newList = (GardenaChannelList)Value;

				// Only the connection config is copied onto the current list at this point. Both
				// lists are then handed to the trimmer below, which receives the new list and the
				// current one side by side.
				this._Property_Channels.ConnectionConfig = newList.ConnectionConfig;

				bRes = this.SetDynamicSharedProperties(newList);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bRes;
		}

		/// <summary>
		/// Passes the component id, the shared-property registry, the ten command handlers, the new
		/// and current channel lists and the communication facade singleton to
		/// GardenaChannelSharedPropertyCandidateListTrimmer.Trim, all while holding lockOutputList.
		/// Any exception is traced and turned into a false result.
		/// </summary>
		private bool SetDynamicSharedProperties(GardenaChannelList newList)
		{
			bool bRes = true;
			try
			{
				lock (this.lockOutputList)
				{
					#region emit/update SharedProperty-outputs
					// Trim takes the command handlers in this order: watering override and cancel,
					// the four mower commands, then the four measurement commands. These are the
					// same methods InitDynamicProperties binds to command inputs.
					GardenaChannelSharedPropertyCandidateListTrimmer.Trim(
						this.GetID, this.SharedProperties,
						this.SPHandlerWateringOverride, this.SPHandlerWateringCancelOverride,
						this.SPHandlerMowerParkUntilNextNotice, this.SPHandlerMowerParkUntilNextTimer, this.SPHandlerMowerResumeSchedule, this.SPHandlerMowerStartOverrideTimer,
						this.SPHandlerMeassureAmbientTemperature, this.SPHandlerMeassureLight, this.SPHandlerMeassureSoilHumidity, this.SPHandlerMeassureSoilTemperature,
						newList, this._Property_Channels, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
					#endregion emit/update SharedProperty-outputs
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				bRes = false;
			}

			return bRes;
		}

		/// <summary>
		/// Stores the new connection settings and re-clones them into the channel list. The running
		/// wrapper keeps the settings it was built with; the new ConnectionConfig is used from the
		/// next InitGardena, which constructs a fresh GardenaWrapper.
		/// </summary>
		public bool TriggerConnection(Object Value, ref string ErrorMessage)
		{
			bool bRes = false;
			try
            {
                // A Value of another type throws InvalidCastException before anything is stored,
                // and UpdateLoginData is then skipped as well.
                this._Property_ConnectionConfig = (ConnectionConfig)Value;
				this.UpdateLoginData();

				bRes = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bRes;
		}

		/// <summary>
		/// Stores the interval only. The runtime _UpdateInterval and any running timer keep their
		/// values until InitGardena runs again or SPUpdateInterval receives a value.
		/// </summary>
		public bool TriggerUpdateInterval(Object Value, ref string ErrorMessage)
		{
			bool bRes = false;
			try
			{
                this._Property_UpdateInterval= (ushort)Value;

				bRes = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bRes;
		}

		/// <summary>
		/// Stores the flag only, with the same deferred effect as TriggerUpdateInterval. The timer
		/// is not started or stopped here.
		/// </summary>
		public bool TriggerCyclicUpdate(Object Value, ref string ErrorMessage)
		{
			bool bRes = false;
			try
			{
                this._Property_CyclicUpdate = (bool)Value;

				bRes = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bRes;
		}
		#endregion

		#region Send / Receive Value Handlers

		/// <summary>
		/// Reacts only to transitions. Off-to-on schedules InitGardena and on-to-off schedules
		/// CleanUp on the thread pool, so the handler returns without waiting for login, the first
		/// poll or the wait on a running poll. Receiving the current state again does nothing, and
		/// non-boolean input is ignored.
		/// </summary>
		private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					bool bDriverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

					if (bDriverOn && !this._DriverOn)
					{
						Task.Factory.StartNew(() => this.InitGardena());
					}
					else if (!bDriverOn && this._DriverOn)
					{
						Task.Factory.StartNew(() => this.CleanUp());
					}

					// Set after the task is scheduled. Neither InitGardena nor CleanUp reads
					// _DriverOn, so they behave the same whichever runs first. The stored
					// DriverOnOff property is not written, so AfterLoad later restores the
					// configured value.
					this._DriverOn = bDriverOn;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Gardena SPHandler_DriverOnOff() Exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Starts manual watering on the channel whose generated WaterOutlet_Command_Override name
		/// equals the name of the shared property that received the value. The numeric value
		/// becomes the duration passed to PerformTask. For example, 30 on such an input sends
		/// WaterOutlet_Command_Override with duration 30 for that channel's DeviceId and
		/// LocationId. Non-numeric input is ignored.
		/// </summary>
		private void SPHandlerWateringOverride(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Commands are dropped without any message while the driver is off, so a write during
			// that time is not queued for later.
			if (!this._DriverOn) { return; }
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					// Convert.ToInt16 throws OverflowException for values above 32767 or below
					// -32768. The catch below only traces it, so no command is sent and nothing
					// appears on Debug.
					int iDuration = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

					// The channel name is regenerated for every channel on each call. The first
					// channel whose name, command and DeviceType produce the incoming name
					// receives the command, and the break stops the search there.
					foreach (var chn in this._Property_Channels.Values)
					{
						if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_Command_Override", chn.DeviceType) == sharedProperty.Name)
						{
							this.PerformTask(Tasks.WaterOutlet_Command_Override, chn.DeviceId, chn.LocationId, iDuration);
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Cancels manual watering. The incoming value is never read, so any write to the matching
		/// input sends the cancel task with the default duration of 0.
		/// </summary>
		private void SPHandlerWateringCancelOverride(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_Command_CancelOverride", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.WaterOutlet_Command_CancelOverride, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Parks the mower until further notice. As with the other mower commands, the value is
		/// ignored and the channel is found by regenerating the
		/// RoboticMower_Command_ParkUntilNextNotice name for each channel.
		/// </summary>
		private void SPHandlerMowerParkUntilNextNotice(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ParkUntilNextNotice", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.RoboticMower_Command_ParkUntilNextNotice, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends RoboticMower_Command_ParkUntilNextTimer for the matching channel. Any value
		/// triggers it, and the driver must be on.
		/// </summary>
		private void SPHandlerMowerParkUntilNextTimer(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ParkUntilNextTimer", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.RoboticMower_Command_ParkUntilNextTimer, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends RoboticMower_Command_ResumeSchedule for the matching channel, ignoring the value.
		/// </summary>
		private void SPHandlerMowerResumeSchedule(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ResumeSchedule", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.RoboticMower_Command_ResumeSchedule, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Like SPHandlerWateringOverride, this needs a numeric value that becomes the duration of
		/// RoboticMower_Command_StartOverrideTimer. The same Int16 range applies: values outside it
		/// throw and are only traced.
		/// </summary>
		private void SPHandlerMowerStartOverrideTimer(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					int iDuration = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

					foreach (var chn in this._Property_Channels.Values)
					{
						if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_StartOverrideTimer", chn.DeviceType) == sharedProperty.Name)
						{
							this.PerformTask(Tasks.RoboticMower_Command_StartOverrideTimer, chn.DeviceId, chn.LocationId, iDuration);
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends Command_MeassureAmbientTemperature for the matching channel, ignoring the value.
		/// The reading itself only reaches shared properties when a later Update fetches it.
		/// </summary>
		private void SPHandlerMeassureAmbientTemperature(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureAmbientTemperature", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.Command_MeassureAmbientTemperature, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends Command_MeassureLight for the matching channel. New light values appear only after
		/// a later Update pass.
		/// </summary>
		private void SPHandlerMeassureLight(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureLight", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.Command_MeassureLight, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends Command_MeassureSoilHumidity for the matching channel. The result arrives through
		/// Update like any other value.
		/// </summary>
		private void SPHandlerMeassureSoilHumidity(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureSoilHumidity", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.Command_MeassureSoilHumidity, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends Command_MeassureSoilTemperature for the matching channel, following the same
		/// lookup and value-ignoring rules as the other measure handlers.
		/// </summary>
		private void SPHandlerMeassureSoilTemperature(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				foreach (var chn in this._Property_Channels.Values)
				{
					if (HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureSoilTemperature", chn.DeviceType) == sharedProperty.Name)
					{
						this.PerformTask(Tasks.Command_MeassureSoilTemperature, chn.DeviceId, chn.LocationId);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends one task through the wrapper and reports the outcome on Debug; callers learn
		/// nothing about success. The HTTP status code is received but not examined. Tasks without
		/// a duration get the default of 0.
		/// </summary>
		private void PerformTask(Tasks task, string deviceId, string locationId, int duration = 0)
		{
			string errorMsg = "";
			HttpStatusCode statusCode;
			if (this.Gardena.PerformTask(out errorMsg, task, deviceId, locationId, out statusCode, duration))
			{
				this.PrintDebugSPMessage("Command " + task.ToString() + " sucessfully sent.");
			}
			else
			{
				this.PrintDebugSPMessage("Error sending command " + task.ToString() + ": " + errorMsg);
			}
		}

		/// <summary>
		/// Runs a poll on the calling thread, not through the timer, so _UpdateTimerRunning stays
		/// false and StopUpdateTimer does not wait for it. Update catches its own errors, so this
		/// catch only sees what escapes it.
		/// </summary>
		private void SPHandler_Update(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!this._DriverOn) { return; }
			try
			{
				this.Update();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Has no early return when the driver is off. The value is stored for the next
		/// StartUpdateTimer, but the timer is restarted only while both cyclic update and the
		/// driver are on. InitGardena later replaces this runtime value with the stored
		/// UpdateInterval.
		/// </summary>
		private void SPHandler_CyclicUpdateInterval(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					// For example, an incoming 2 sets _UpdateInterval to 2, and StartUpdateTimer
					// replaces any running timer with one firing every 7,200,000 ms (two hours). A
					// value of 0 stops the old timer and creates no new one.
					int iValue = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));

					this._UpdateInterval = iValue;
					if (this._CyclicUpdate && this._DriverOn)
					{
						this.StartUpdateTimer();
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Stores the runtime flag even when the driver is off. The timer is started or stopped
		/// only while _DriverOn is true. This value, too, is overwritten from CyclicUpdate on the
		/// next InitGardena.
		/// </summary>
		private void SPHandler_CyclicUpdate(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					this._CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					if (this._DriverOn)
					{
						if (this._CyclicUpdate)
						{
							this.StartUpdateTimer();
						}
						else
						{
							this.StopUpdateTimer();
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion Send / Receive Value Handlers

		#region Sydefen States

		/// <summary>
		/// After stored values load, it rebinds each channel's SPID to the shared property whose
		/// internal name equals the channel name. Channels without such a shared property keep
		/// their previous SPID. It then restores _DriverOn and re-clones the loaded connection
		/// config into the channel list.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			foreach (GardenaChannel chn in this._Property_Channels.Values)
			{
				SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(chn.Name);

				if (sp != null)
				{
					chn.SPID = sp.SPID;
				}
			}

			this._DriverOn = this._Property_DriverOnOff;

			this.UpdateLoginData();
		}

		/// <summary>
		/// Startup hook run once all components are on. When the driver is on, it starts
		/// InitGardena in the background. It then publishes the switch, interval and cyclic flag so
		/// peers see the current values; these publishes do not wait for login or the first poll.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			if (this._DriverOn)
			{
				Task.Factory.StartNew(() => this.InitGardena());
			}

            this._SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverOn));
            this._SPInOutUpdateInterval.SendValue(this._Property_UpdateInterval);
            this._SPInOutCyclicUpdate.SendValue(this._Property_CyclicUpdate);
		}

		#endregion Sydefen States

		#region Sydefen Dynamic Attributes

		/// <summary>
		/// Creates per-channel shared properties from each channel's Abilities and DeviceType, so a
		/// channel with several abilities gets the union of their outputs. Every value output
		/// except the device-info and gateway ones gets a matching timestamp output named by
		/// GetSpTimestampNameFromChannelName. Command inputs are bound here to their SPHandler
		/// methods.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();

            foreach (GardenaChannel chn in this._Property_Channels.Values)
			{
				// Device-info outputs are plain strings without timestamp outputs. Update fills
				// them from the "device" ability of the matching device.
				if (chn.Abilities.Contains(Abilities.device))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Category", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_LastTimeOnline", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Manucaturer", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Product", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Serial", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Sgtin", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Version", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// The gateway ability adds IP address and time zone strings, also without
				// timestamp outputs.
				if (chn.Abilities.Contains(Abilities.gateway))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Gateway_Ip", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Gateway_TimeZone", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// Battery level, like radio quality, soil humidity and firmware upload progress,
				// uses an 8-bit unsigned data point. Update converts these with Convert.ToByte, so
				// source values above 255 throw and are reported on Debug instead of being sent.
				if (chn.Abilities.Contains(Abilities.battery))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Battery_Level", chn.DeviceType), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Battery_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Battery_Level", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Battery_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				if (chn.Abilities.Contains(Abilities.connection))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_ConnectionState", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_Quality", chn.DeviceType), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_State", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_ConnectionState", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_Quality", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_State", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// The sensor ability adds a frost warning, an ambient temperature, their
				// timestamps and a measure command input wired to
				// SPHandlerMeassureAmbientTemperature.
				if (chn.Abilities.Contains(Abilities.sensor))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "AmbientTempSens_FrostWarning", chn.DeviceType), typeof(DataPointBooleanValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "AmbientTempSens_Temperature", chn.DeviceType), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
					// Command inputs pass null as their output type and accept any object. The
					// handler finds its channel again by regenerating this same name, so the name
					// helper must give the same result in both places.
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureAmbientTemperature", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMeassureAmbientTemperature, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "AmbientTempSens_FrostWarning", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "AmbientTempSens_Temperature", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				if (chn.Abilities.Contains(Abilities.soil_temperature_sensor))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "SoilTempSens_Temperature", chn.DeviceType), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureSoilTemperature", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMeassureSoilTemperature, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "SoilTempSens_Temperature", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				if (chn.Abilities.Contains(Abilities.soil_humidity_sensor))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "SoilHumSens_Humidity", chn.DeviceType), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureSoilHumidity", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMeassureSoilHumidity, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "SoilHumSens_Humidity", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				if (chn.Abilities.Contains(Abilities.light_sensor))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "LightSens_Light", chn.DeviceType), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Command_MeassureLight", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMeassureLight, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "LightSens_Light", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				if (chn.Abilities.Contains(Abilities.firmware))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_AvailableVersion", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_InclusionStatus", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_UpdateStart", chn.DeviceType), typeof(DataPointBooleanValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_UploadProgress", chn.DeviceType), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_AvailableVersion", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_InclusionStatus", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_UpdateStart", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_UploadProgress", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// Valve channels get four outputs, their timestamps and two commands. Only the
				// override command input takes a DataPoint2OctetUnsignedValue, which carries the
				// duration.
				if (chn.Abilities.Contains(Abilities.valve))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ButtonManualOverrideTime", chn.DeviceType), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_LastManualOverrideTime", chn.DeviceType), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ManualOverride", chn.DeviceType), typeof(DataPointBooleanValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ValveOpen", chn.DeviceType), typeof(DataPointBooleanValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_Command_Override", chn.DeviceType), null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, this.SPHandlerWateringOverride, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_Command_CancelOverride", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerWateringCancelOverride, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ButtonManualOverrideTime", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_LastManualOverrideTime", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ManualOverride", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ValveOpen", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// A temperature and its timestamp; Update reads it from the "temperature" property
				// of the internal_temperature ability.
				if (chn.Abilities.Contains(Abilities.internal_temperature))
				{
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "InternalTemperature_Temperature", chn.DeviceType), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "InternalTemperature_Temperature", chn.DeviceType), typeof(string), null, null, null, false, false);
				}

				// Mower outputs are created by DeviceType, not by ability. Update fills them only
				// when the channel also lists mower_control, since Update checks that ability
				// instead.
				if (chn.DeviceType == DeviceType.MOWER)
				{
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_ManualOperation", chn.DeviceType), typeof(DataPointBooleanValue), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_OverrideEndTime", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_SourceForNextStart", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_TimestampNextStart", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ParkUntilNextNotice", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMowerParkUntilNextNotice, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ParkUntilNextTimer", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMowerParkUntilNextTimer, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_ResumeSchedule", chn.DeviceType), null, new Type[] { typeof(Object) }, this.SPHandlerMowerResumeSchedule, null, false, false);
					// Like the watering override, this command input takes a
					// DataPoint2OctetUnsignedValue; the other three mower commands accept any
					// object.
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Command_StartOverrideTimer", chn.DeviceType), null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, this.SPHandlerMowerStartOverrideTimer, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_ManualOperation", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_OverrideEndTime", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_SourceForNextStart", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_Status", chn.DeviceType), typeof(string), null, null, null, false, false);
					this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_TimestampNextStart", chn.DeviceType), typeof(string), null, null, null, false, false);
				}
			}
		}

		#endregion Sydefen Dynamic Attributes

		#region Sydefen Component Triggers

		/// <summary>
		/// Restores the runtime switch from configuration without starting InitGardena. Starting
		/// the driver is left to SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();
			this._DriverOn = this._Property_DriverOnOff;
		}

		/// <summary>
		/// Schedules CleanUp on the thread pool and calls the base at once. Base shutdown therefore
		/// does not wait for StopUpdateTimer, which may spin while a timer poll finishes.
		/// </summary>
		public override void TurnOff()
		{
			Task.Factory.StartNew(() => this.CleanUp());
			base.TurnOff();
		}

		/// <summary>
		/// Same pattern as TurnOff: stopping the timer runs in the background while the base
		/// switches simulation off.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(() => this.CleanUp());
			base.SimulationOff();
		}

		/// <summary>
		/// CleanUp is scheduled before base disposal and may still be running, or waiting on a
		/// poll, after Dispose returns.
		/// </summary>
		public override void Dispose()
		{
			Task.Factory.StartNew(() => this.CleanUp());
			base.Dispose();
		}

		/// <summary>
		/// Stops polling and traces how long that took. The Gardena wrapper itself is left in
		/// place.
		/// </summary>
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + this.Name);
			// TickCount is in milliseconds, so the difference below gives the elapsed time,
			// including any wait on a running poll.
			int now = Environment.TickCount;

			this.StopUpdateTimer();

			SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - now));
		}

        #endregion Sydefen Component Triggers

        #region Cyridor Info / Visualization-Transfer Information

        /// <summary>
        /// Builds a localized display name for dynamic shared properties. The first suffix the name
        /// ends with selects a resource string, and the text before that suffix is kept as a
        /// prefix. For a name such as "Tap1_Battery_Level", LastIndexOf finds the suffix at 5,
        /// giving "Tap1_" plus the Battery_Level resource text. Names with no known suffix leave
        /// spinf.DisplayName as it was.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name, or a null info object, returns before any lookup, so nothing
            // is renamed.
            if (string.IsNullOrEmpty(spName) || spinf == null) return;

            // Looked up now but used only at the end, to copy the computed DisplayName onto the
            // live shared property.
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            string sShow = "";
            if (spName.EndsWith("AmbientTempSens_FrostWarning"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_FrostWarning");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("AmbientTempSens_FrostWarning")) + sShow;
            }
            else if (spName.EndsWith("AmbientTempSens_Temperature"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("AmbientTempSens_Temperature")) + sShow;
            }
            else if (spName.EndsWith("Battery_Level"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Battery_Level");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Battery_Level")) + sShow;
            }
            else if (spName.EndsWith("Battery_Status"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Battery_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Battery_Status")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Category"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Category");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Category")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_LastTimeOnline"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_LastTimeOnline");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_LastTimeOnline")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Manucaturer"))
            {
                // The suffix test keeps the DevInfo_Manucaturer spelling used when the shared
                // property is created, while the resource key uses Manufacturer. Changing either
                // string alone stops this branch from matching or from finding its text.
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Manufacturer");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Manucaturer")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Product"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Product");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Product")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Serial"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Serial");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Serial")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Sgtin"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Sgtin");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Sgtin")) + sShow;
            }
            else if (spName.EndsWith("DevInfo_Version"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_DevInfo_Version");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevInfo_Version")) + sShow;
            }
            else if (spName.EndsWith("Firmware_AvailableVersion"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_AvailableVersion");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_AvailableVersion")) + sShow;
            }
            else if (spName.EndsWith("Firmware_InclusionStatus"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_InclusionStatus");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_InclusionStatus")) + sShow;
            }
            else if (spName.EndsWith("Firmware_Status"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_Status")) + sShow;
            }
            else if (spName.EndsWith("Firmware_UpdateStart"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_UpdateStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_UpdateStart")) + sShow;
            }
            else if (spName.EndsWith("Firmware_UploadProgress"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_UploadProgress");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_UploadProgress")) + sShow;
            }
            else if (spName.EndsWith("Gateway_Ip"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Gateway_Ip");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Gateway_Ip")) + sShow;
            }
            else if (spName.EndsWith("Gateway_TimeZone"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Gateway_TimeZone");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Gateway_TimeZone")) + sShow;
            }
            else if (spName.EndsWith("LightSens_Light"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_LightSens_Light");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("LightSens_Light")) + sShow;
            }
            else if (spName.EndsWith("Radio_ConnectionState"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_ConnectionState");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_ConnectionState")) + sShow;
            }
            else if (spName.EndsWith("Radio_Quality"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_Quality");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_Quality")) + sShow;
            }
            else if (spName.EndsWith("Radio_State"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_State");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_State")) + sShow;
            }
            else if (spName.EndsWith("SoilHumSens_Humidity"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_SoilHumSens_Humidity");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SoilHumSens_Humidity")) + sShow;
            }
            else if (spName.EndsWith("SoilTempSens_Temperature"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_SoilTempSens_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SoilTempSens_Temperature")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_ButtonManualOverrideTime"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ButtonManualOverrideTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ButtonManualOverrideTime")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_LastManualOverrideTime"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_LastManualOverrideTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_LastManualOverrideTime")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_ManualOverride"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ManualOverride");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ManualOverride")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_ValveOpen"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ValveOpen");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ValveOpen")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_ManualOperation"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_ManualOperation");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_ManualOperation")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_OverrideEndTime"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_OverrideEndTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_OverrideEndTime")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_SourceForNextStart"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_SourceForNextStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_SourceForNextStart")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_Status"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Status")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_TimestampNextStart"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_TimestampNextStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_TimestampNextStart")) + sShow;
            }
            else if (spName.EndsWith("InternalTemperature_Temperature"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_InternalTemperature_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("InternalTemperature_Temperature")) + sShow;
            }

            #region Timestamps
            else if (spName.EndsWith("AmbientTempSens_FrostWarning_TimeStamp"))
            {
                // Timestamp names reuse the value's resource text, then append a space and the
                // Gardena.SpSuffix_Timestamp text. None of the plain suffixes above is a suffix of
                // these longer names, so they fall through to this block.
                sShow = PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_FrostWarning");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("AmbientTempSens_FrostWarning_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("AmbientTempSens_Temperature_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("AmbientTempSens_Temperature_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Battery_Level_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Battery_Level");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Battery_Level_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Battery_Status_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Battery_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Battery_Status_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Firmware_AvailableVersion_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_AvailableVersion");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_AvailableVersion_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Firmware_InclusionStatus_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_InclusionStatus");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_InclusionStatus_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Firmware_Status_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_Status_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Firmware_UpdateStart_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_UpdateStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_UpdateStart_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Firmware_UploadProgress_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Firmware_UploadProgress");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Firmware_UploadProgress_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Gateway_Ip_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Gateway_Ip");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Gateway_Ip_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Gateway_TimeZone_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Gateway_TimeZone");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Gateway_TimeZone_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("LightSens_Light_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_LightSens_Light");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("LightSens_Light_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Radio_ConnectionState_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_ConnectionState");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_ConnectionState_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Radio_Quality_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_Quality");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_Quality_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("Radio_State_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Radio_State");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Radio_State_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("SoilHumSens_Humidity_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_SoilHumSens_Humidity");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SoilHumSens_Humidity_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("SoilTempSens_Temperature_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_SoilTempSens_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SoilTempSens_Temperature_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("WaterOutlet_ButtonManualOverrideTime_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ButtonManualOverrideTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ButtonManualOverrideTime_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("WaterOutlet_LastManualOverrideTime_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_LastManualOverrideTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_LastManualOverrideTime_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("WaterOutlet_ManualOverride_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ManualOverride");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ManualOverride_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("WaterOutlet_ValveOpen_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ValveOpen");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_ValveOpen_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("RoboticMower_ManualOperation_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_ManualOperation");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_ManualOperation_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("RoboticMower_OverrideEndTime_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_OverrideEndTime");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_OverrideEndTime_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("RoboticMower_SourceForNextStart_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_SourceForNextStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_SourceForNextStart_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("RoboticMower_Status_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Status");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Status_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("RoboticMower_TimestampNextStart_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_TimestampNextStart");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_TimestampNextStart_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            else if (spName.EndsWith("InternalTemperature_Temperature_TimeStamp"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_InternalTemperature_Temperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("InternalTemperature_Temperature_TimeStamp")) + sShow + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp");
            }
            #endregion

            #region Commands
            else if (spName.EndsWith("RoboticMower_Command_ParkUntilNextNotice"))
            {
                // Command inputs get only the resource text, with no timestamp variant, matching
                // InitDynamicProperties, which creates no timestamp outputs for commands.
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ParkUntilNextNotice");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Command_ParkUntilNextNotice")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_Command_ParkUntilNextTimer"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ParkUntilNextTimer");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Command_ParkUntilNextTimer")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_Command_ResumeSchedule"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ResumeSchedule");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Command_ResumeSchedule")) + sShow;
            }
            else if (spName.EndsWith("RoboticMower_Command_StartOverrideTimer"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_StartOverrideTimer");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("RoboticMower_Command_StartOverrideTimer")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_Command_CancelOverride"))
            {
                // CancelOverride is tested before Override. Neither name ends with the other, so
                // the order between them does not change the result.
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_Command_CancelOverride");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_Command_CancelOverride")) + sShow;
            }
            else if (spName.EndsWith("WaterOutlet_Command_Override"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_WaterOutlet_Command_Override");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("WaterOutlet_Command_Override")) + sShow;
            }
            else if (spName.EndsWith("Command_MeassureAmbientTemperature"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Command_MeassureAmbientTemperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Command_MeassureAmbientTemperature")) + sShow;
            }
            else if (spName.EndsWith("Command_MeassureLight"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Command_MeassureLight");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Command_MeassureLight")) + sShow;
            }
            else if (spName.EndsWith("Command_MeassureSoilHumidity"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Command_MeassureSoilHumidity");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Command_MeassureSoilHumidity")) + sShow;
            }
            else if (spName.EndsWith("Command_MeassureSoilTemperature"))
            {
                sShow = PDRes.GetString("Gardena.SpSuffix_Command_MeassureSoilTemperature");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("Command_MeassureSoilTemperature")) + sShow;
            }
            #endregion

            // Copies the name to the live shared property only when one exists and DisplayName is
            // non-empty. A DisplayName that was already set on spinf is also copied, even if no
            // branch matched.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Always true, so this component is offered in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		#endregion Cyridor Info / Visualization-Transfer Information

		#region ConnectionInformation

		/// <summary>
		/// Delegates building the connection view to GardenaConnectionComponentInfoCreator, passing
		/// this component and the lazily built list unchanged.
		/// </summary>
		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return GardenaConnectionComponentInfoCreator.Create(this, lst);
		}
		#endregion

		#region GardenaMethods

		/// <summary>
		/// Prefixes the local date and time in the current culture's long formats, separated by a
		/// space, before sending the message to Debug.
		/// </summary>
		private void PrintDebugSPMessage(string message)
		{
			this._SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + message);
		}

		/// <summary>
		/// Builds a fresh wrapper, logs in, clears cached channel values, polls once, then reloads
		/// the runtime interval and cyclic flag from configuration and starts the timer if needed.
		/// A failed login is only reported on Debug, and the poll and timer setup continue anyway.
		/// The result is true unless an exception escapes, and the Task.Factory.StartNew callers
		/// discard it.
		/// </summary>
		private bool InitGardena()
		{
			SimpleTrace.Info("Component Init started: " + this.Name);
			int now = Environment.TickCount;

			bool bRes = false;
			try
			{
                // Replaces the instance used by PerformTask and Update. A command or poll already
                // running on another thread may still be using the previous instance.
                this.Gardena = new GardenaWrapper(this._Property_ConnectionConfig);
				string errorMsg;
				if (!this.Gardena.Init(out errorMsg))
				{
					this.PrintDebugSPMessage("Error establishing the conection: " + errorMsg);
				}

				// Empties each channel's LastValues before this session's first poll, so no values
				// cached from an earlier session remain in the channels.
				foreach (GardenaChannel chn in this._Property_Channels.Values)
				{
					chn.LastValues.Clear();
				}

				// The first poll runs before the cyclic settings are read, so a start with
				// CyclicUpdate false still polls once.
				this.Update();
				// Runtime values set through the shared-property inputs since the last start are
				// replaced here by the stored properties.
				this._UpdateInterval = this._Property_UpdateInterval;
				this._CyclicUpdate = this._Property_CyclicUpdate;
				if (this._CyclicUpdate)
				{
					this.StartUpdateTimer();
				}
				bRes = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
			}

			SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - now));
			return bRes;
		}

		/// <summary>
		/// Gives the channel list its own clone of the stored connection settings. A null
		/// ConnectionConfig throws NullReferenceException at Clone.
		/// </summary>
		private void UpdateLoginData()
		{
            this._Property_Channels.ConnectionConfig = (ConnectionConfig)this._Property_ConnectionConfig.Clone();
		}

		/// <summary>
		/// Replaces any existing timer, then creates a new one only for a positive interval.
		/// System.Timers.Timer repeats by default, so Update runs on a thread-pool thread every
		/// interval until StopUpdateTimer runs.
		/// </summary>
		private void StartUpdateTimer()
		{
			if (this._UpdateTimer != null)
			{
				this.StopUpdateTimer();
			}

			// An interval of 0 leaves polling off, because the old timer was already stopped
			// above.
			if (this._UpdateInterval > 0)
			{
				this._UpdateTimer = new Timer();
				// The interval is in hours. The default 5 gives 5 × 1000 × 60 × 60 = 18,000,000
				// ms, so the first poll comes five hours after start.
				this._UpdateTimer.Interval = this._UpdateInterval * 1000d * 60d * 60d;
				this._UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
				this._UpdateTimer.Start();
			}
		}

		/// <summary>
		/// Waits in 10 ms steps while a timer-driven Update runs, then detaches the handler and
		/// stops and disposes the timer. Called without a timer, it does nothing. It must not run
		/// on the timer's own Elapsed thread, or the wait would never end.
		/// </summary>
		private void StopUpdateTimer()
		{
			if (this._UpdateTimer != null)
			{
				// Only timer-driven polls set the flag. Polls started by SPHandler_Update or
				// InitGardena are not waited for.
				while (this._UpdateTimerRunning)
				{
					System.Threading.Thread.Sleep(10);
				}

				// The handler is detached before Stop, so an Elapsed event raised at this point no
				// longer reaches _UpdateTimer_Elapsed.
				this._UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
				this._UpdateTimer.Stop();
				this._UpdateTimer.Dispose();
				this._UpdateTimer = null;
			}
		}

		/// <summary>
		/// Brackets the poll with the flag that StopUpdateTimer waits on. Update catches its own
		/// exceptions, so the flag is reset after both normal and caught failures.
		/// </summary>
		private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this._UpdateTimerRunning = true;
			this.Update();
			this._UpdateTimerRunning = false;
		}

		/// <summary>
		/// Polls once per distinct LocationId. For each returned device, it finds the first channel
		/// with the same DeviceId and pushes each ability's values to that channel's shared
		/// properties. Each value sits in its own try block, so a failed conversion only skips that
		/// value and is reported on Debug. A location whose GetDevices call returns false is
		/// skipped silently.
		/// </summary>
		private void Update()
		{
			try
			{
				string infoMessage = null;

				// Deduplicates LocationIds so each location is fetched once. For channels at
				// locations A, A and B, GetDevices runs twice, first for A, then for B.
				List<string> locations = new List<string>();
				foreach (GardenaChannel chn in this._Property_Channels.Values)
				{
					if (!locations.Contains(chn.LocationId))
					{
						locations.Add(chn.LocationId);
					}
				}

				foreach (string location in locations)
				{
					DevicesResponse response = null;
					HttpStatusCode statusCode = default(HttpStatusCode);

					// On false, infoMessage and statusCode are ignored, and the loop moves on to
					// the next location without any Debug output.
					if (this.Gardena.GetDevices(location, out infoMessage, out response, out statusCode))
					{
						foreach (Device dev in response.devices)
						{
							// Matching is by DeviceId only, and devices with no matching channel
							// are ignored. The break at the end stops after the first match, so a
							// second channel with the same DeviceId receives no values.
							foreach (GardenaChannel chn in this._Property_Channels.Values)
							{
								if (chn.DeviceId == dev.id)
								{
									// These variables are reused across blocks. GetObject resets
									// unit and timestamp on every call, so a value absent from the
									// response yields null rather than the previous block's data.
									string timestamp, unit;
									object val;
									SharedProperty sp;

									#region Device Infos
									// Device-info values are sent as strings with no timestamp
									// outputs. Convert.ToString turns a missing (null) value into
									// an empty string.
									if (chn.Abilities.Contains(Abilities.device))
									{
										#region Category
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Category", chn.DeviceType));
											val = this.GetObject(Abilities.device, "category", dev.abilities, out unit, out timestamp);
											// sp is null when no shared property by that name
											// exists, and the value is then skipped. A value is
											// sent only when IsNewValue reports it as new for this
											// key, so unchanged readings are not resent each pass.
											if (sp != null && chn.IsNewValue("DevInfo_Category", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Category

										#region Last Time Online
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_LastTimeOnline", chn.DeviceType));
											val = this.GetObject(Abilities.device, "last_time_online", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_LastTimeOnline", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Last Time Online

										#region Manufacturer
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Manucaturer", chn.DeviceType));
											val = this.GetObject(Abilities.device, "manufacturer", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_Manucaturer", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Manufacturer

										#region Product
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Product", chn.DeviceType));
											val = this.GetObject(Abilities.device, "product", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_Product", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Product

										#region Serial Number
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Serial", chn.DeviceType));
											val = this.GetObject(Abilities.device, "serial_number", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_Serial", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Serial Number

										#region SGTIN
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Sgtin", chn.DeviceType));
											val = this.GetObject(Abilities.device, "sgtin", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_Sgtin", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion SGTIN

										#region Version
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "DevInfo_Version", chn.DeviceType));
											val = this.GetObject(Abilities.device, "version", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("DevInfo_Version", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Version
									}
									#endregion Device Infos

									#region Sensors
									#region Ambient Temperature

									// The sensor ability carries two readings, each sent together
									// with its own timestamp output.
									if (chn.Abilities.Contains(Abilities.sensor))
									{
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "AmbientTempSens_FrostWarning", chn.DeviceType));
											val = this.GetObject(Abilities.sensor, "frost_warning", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("AmbientTempSens_FrostWarning", val))
											{
												// Maps the service's text states to a boolean data
												// point: "no_frost" becomes false, "frost" becomes
												// true and "undefined" becomes a null value. Any
												// other text sends nothing.
												if (Convert.ToString(val) == "no_frost")
												{
													sp.SendValue(new DataPointBooleanValue(false));
												}
												else if (Convert.ToString(val) == "frost")
												{
													sp.SendValue(new DataPointBooleanValue(true));
												}
												else if (Convert.ToString(val) == "undefined")
												{
													sp.SendValue(null);
												}
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "AmbientTempSens_FrostWarning", chn.DeviceType));
											// Timestamps are checked under their own key, the
											// value key plus "_TimeStamp". A new timestamp is
											// therefore sent even when the value itself is
											// unchanged.
											if (sp != null && chn.IsNewValue("AmbientTempSens_FrostWarning_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "AmbientTempSens_Temperature", chn.DeviceType));
											val = this.GetObject(Abilities.sensor, "temperature", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("AmbientTempSens_Temperature", val))
											{
												// Convert.ToSingle accepts numbers and numeric
												// strings in the current culture and turns null into
												// 0. Text that does not parse throws and is reported
												// below.
												sp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "AmbientTempSens_Temperature", chn.DeviceType));
											if (sp != null && chn.IsNewValue("AmbientTempSens_Temperature_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
									}

									#endregion Ambient Temperature
									#endregion Sensors

									#region Battery

									if (chn.Abilities.Contains(Abilities.battery))
									{
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Battery_Level", chn.DeviceType));
											val = this.GetObject(Abilities.battery, "level", dev.abilities, out unit, out timestamp);
											// For example, a level of 87 is sent as an 8-bit
											// unsigned 87, while 300 throws OverflowException and
											// appears on Debug instead.
											if (sp != null && chn.IsNewValue("Battery_Level", val))
											{
												sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Battery_Level", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Battery_Level_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Battery_Status", chn.DeviceType));
											// The status comes from the
											// "disposable_battery_status" property of the battery
											// ability and is sent as text.
											val = this.GetObject(Abilities.battery, "disposable_battery_status", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Battery_Status", val))
											{
												sp.SendValue(Convert.ToString(val));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Battery_Status", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Battery_Status_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
									}

									#endregion Battery

									#region Firmware
									// Four firmware values are sent as text, and upload progress
									// as an 8-bit unsigned value, each with its own timestamp
									// output.
									if (chn.Abilities.Contains(Abilities.firmware))
									{
										#region Firmware Available Version
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_AvailableVersion", chn.DeviceType));
											val = this.GetObject(Abilities.firmware, "firmware_available_version", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Firmware_AvailableVersion", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_AvailableVersion", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Firmware_AvailableVersion_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Firmware Available Version

										#region Firmware Inclusion Status
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_InclusionStatus", chn.DeviceType));
											val = this.GetObject(Abilities.firmware, "inclusion_status", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Firmware_InclusionStatus", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_InclusionStatus", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Firmware_InclusionStatus_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Firmware Inclusion Status

										#region Firmware Status
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_Status", chn.DeviceType));
											val = this.GetObject(Abilities.firmware, "firmware_status", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Firmware_Status", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_Status", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Firmware_Status_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Firmware Status

										#region Firmware Update Start
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_UpdateStart", chn.DeviceType));
											val = this.GetObject(Abilities.firmware, "firmware_update_start", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Firmware_UpdateStart", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_UpdateStart", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Firmware_UpdateStart_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Firmware Update Start

										#region Firmware Upload Progress
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Firmware_UploadProgress", chn.DeviceType));
											val = this.GetObject(Abilities.firmware, "firmware_upload_progress", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Firmware_UploadProgress", val))
											{
												// Progress is converted with Convert.ToByte, so only
												// 0 to 255 can be sent; null becomes 0.
												sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(val)));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Firmware_UploadProgress", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Firmware_UploadProgress_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Firmware UploadProgress
									}
									#endregion Firmware

									#region Gateway
									// Gateway values have no timestamp outputs, so the timestamp
									// returned by GetObject is not used here.
									if (chn.Abilities.Contains(Abilities.gateway))
									{
										#region Gateway IP Address
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Gateway_Ip", chn.DeviceType));
											val = this.GetObject(Abilities.gateway, "ip_address", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Gateway_Ip", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Gateway IP Address

										#region Gateway TimeZone
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Gateway_TimeZone", chn.DeviceType));
											val = this.GetObject(Abilities.gateway, "time_zone", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Gateway_TimeZone", val))
											{
												sp.SendValue(Convert.ToString(val));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion
									}
									#endregion Gateway

									#region LightSensor

									if (chn.Abilities.Contains(Abilities.light_sensor))
									{
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "LightSens_Light", chn.DeviceType));
											val = this.GetObject(Abilities.light_sensor, "light", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("LightSens_Light", val))
											{
												// Convert.ToUInt16 limits light values to 0 through
												// 65535; larger or negative readings throw and are
												// reported on Debug.
												sp.SendValue(new DataPoint2OctetUnsignedValue(Convert.ToUInt16(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "LightSens_Light", chn.DeviceType));
											if (sp != null && chn.IsNewValue("LightSens_Light_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
									}

									#endregion LightSensor

									#region Radio
									// Three radio values are read from the "connection" ability,
									// each with its own timestamp output.
									if (chn.Abilities.Contains(Abilities.connection))
									{
										#region Connection State
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_ConnectionState", chn.DeviceType));
											val = this.GetObject(Abilities.connection, "connection_status", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Radio_ConnectionState", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_ConnectionState", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Radio_ConnectionState_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Connection State

										#region Quality
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_Quality", chn.DeviceType));
											val = this.GetObject(Abilities.connection, "quality", dev.abilities, out unit, out timestamp);
											// The IsNewValue key for this value is "quality",
											// while its timestamp uses Radio_Quality_TimeStamp.
											if (sp != null && chn.IsNewValue("quality", val))
											{
												sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(val)));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_Quality", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Radio_Quality_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Quality

										#region State
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "Radio_State", chn.DeviceType));
											val = this.GetObject(Abilities.connection, "state", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("Radio_State", val))
											{
												sp.SendValue(Convert.ToString(val));

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "Radio_State", chn.DeviceType));
											if (sp != null && chn.IsNewValue("Radio_State_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion State
									}
									#endregion Radio

									#region SoilSensor
									if (chn.Abilities.Contains(Abilities.soil_humidity_sensor))
									{
										#region Humidity
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "SoilHumSens_Humidity", chn.DeviceType));
											// Humidity is read from the soil_humidity_sensor
											// ability and converted with Convert.ToByte, so values
											// above 255 throw.
											val = this.GetObject(Abilities.soil_humidity_sensor, "humidity", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("SoilHumSens_Humidity", val))
											{
												sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "SoilHumSens_Humidity", chn.DeviceType));
											if (sp != null && chn.IsNewValue("SoilHumSens_Humidity_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Humidity
									}
									#endregion SoilSensor

									#region SoilTemperatureSensor
									if (chn.Abilities.Contains(Abilities.soil_temperature_sensor))
									{
										#region Temperature
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "SoilTempSens_Temperature", chn.DeviceType));
											// Reads "temperature" from the soil_temperature_sensor
											// ability. GetObject matches the ability type first,
											// so the ambient "temperature" under the sensor
											// ability is not picked up here.
											val = this.GetObject(Abilities.soil_temperature_sensor, "temperature", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("SoilTempSens_Temperature", val))
											{
												sp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "SoilTempSens_Temperature", chn.DeviceType));
											if (sp != null && chn.IsNewValue("SoilTempSens_Temperature_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Temperature
									}
									#endregion SoilTemperatureSensor

									#region Valve
									if (chn.Abilities.Contains(Abilities.valve))
									{
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ButtonManualOverrideTime", chn.DeviceType));
											val = this.GetObject(Abilities.valve, "button_manual_override_time", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("WaterOutlet_ButtonManualOverrideTime", val))
											{
												// Both override times are converted with
												// Convert.ToUInt16, so values outside 0 to 65535
												// throw and are reported on Debug.
												sp.SendValue(new DataPoint2OctetUnsignedValue(Convert.ToUInt16(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ButtonManualOverrideTime", chn.DeviceType));
											if (sp != null && chn.IsNewValue("WaterOutlet_ButtonManualOverrideTime_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_LastManualOverrideTime", chn.DeviceType));
											val = this.GetObject(Abilities.valve, "last_manual_override_time", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("WaterOutlet_LastManualOverrideTime", val))
											{
												sp.SendValue(new DataPoint2OctetUnsignedValue(Convert.ToUInt16(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_LastManualOverrideTime", chn.DeviceType));
											if (sp != null && chn.IsNewValue("WaterOutlet_LastManualOverrideTime_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ManualOverride", chn.DeviceType));
											val = this.GetObject(Abilities.valve, "manual_override", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("WaterOutlet_ManualOverride", val))
											{
												// Maps the text state to a boolean: "inactive"
												// becomes false, "open" becomes true and "undefined"
												// becomes a null value. Other text sends nothing.
												if (Convert.ToString(val) == "inactive")
												{
													sp.SendValue(new DataPointBooleanValue(false));
												}
												else if (Convert.ToString(val) == "open")
												{
													sp.SendValue(new DataPointBooleanValue(true));
												}
												else if (Convert.ToString(val) == "undefined")
												{
													sp.SendValue(null);
												}

											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ManualOverride", chn.DeviceType));
											if (sp != null && chn.IsNewValue("WaterOutlet_ManualOverride_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "WaterOutlet_ValveOpen", chn.DeviceType));
											val = this.GetObject(Abilities.valve, "valve_open", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("WaterOutlet_ValveOpen", val))
											{
												bool outp;
												// bool.TryParse accepts "true" or "false" in any
												// letter case, with surrounding whitespace. Anything
												// else, including the empty string from a missing
												// value, sends a null value.
												if (bool.TryParse(Convert.ToString(val), out outp))
												{
													sp.SendValue(new DataPointBooleanValue(outp));

												}
												else
												{
													sp.SendValue(null);
												}
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "WaterOutlet_ValveOpen", chn.DeviceType));
											if (sp != null && chn.IsNewValue("WaterOutlet_ValveOpen_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}

									}
									#endregion Valve

									#region InternalTemperature
									if (chn.Abilities.Contains(Abilities.internal_temperature))
									{
										#region Temperature
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "InternalTemperature_Temperature", chn.DeviceType));
											// Reads "temperature" from the internal_temperature
											// ability and sends it as a 4-octet float, with the
											// same conversion rules as the other temperatures.
											val = this.GetObject(Abilities.internal_temperature, "temperature", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("InternalTemperature_Temperature", val))
											{
												sp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(val)));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "InternalTemperature_Temperature", chn.DeviceType));
											if (sp != null && chn.IsNewValue("InternalTemperature_Temperature_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Temperature
									
									}
									#endregion InternalTemperature

									#region RoboticMower
									// Gated by the mower_control ability, while the outputs were
									// created for DeviceType.MOWER. Both must hold, or the lookups
									// return null and nothing is sent.
									if (chn.Abilities.Contains(Abilities.mower_control))
									{
										#region ManualOperation
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_ManualOperation", chn.DeviceType));
											val = this.GetObject(Abilities.mower_control, "manual_operation", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("RoboticMower_ManualOperation", val))
											{
												bool outp;
												// Parsed the same way as WaterOutlet_ValveOpen: text
												// that is not a boolean sends a null value.
												if (bool.TryParse(Convert.ToString(val), out outp))
												{
													sp.SendValue(new DataPointBooleanValue(outp));
												}
												else
												{
													sp.SendValue(null);
												}
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_ManualOperation", chn.DeviceType));
											if (sp != null && chn.IsNewValue("RoboticMower_ManualOperation_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion ManualOperation

										#region OverrideEndTime
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_OverrideEndTime", chn.DeviceType));
											val = this.GetObject(Abilities.mower_control, "override_end_time", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("RoboticMower_OverrideEndTime", val))
											{
												sp.SendValue(Convert.ToString(val));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_OverrideEndTime", chn.DeviceType));
											if (sp != null && chn.IsNewValue("RoboticMower_OverrideEndTime_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion OverrideEndTime

										#region SourceForNextStart
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_SourceForNextStart", chn.DeviceType));
											val = this.GetObject(Abilities.mower_control, "source_for_next_start", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("RoboticMower_SourceForNextStart", val))
											{
												sp.SendValue(Convert.ToString(val));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_SourceForNextStart", chn.DeviceType));
											if (sp != null && chn.IsNewValue("RoboticMower_SourceForNextStart_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion SourceForNextStart

										#region Status
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_Status", chn.DeviceType));
											val = this.GetObject(Abilities.mower_control, "status", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("RoboticMower_Status", val))
											{
												sp.SendValue(Convert.ToString(val));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_Status", chn.DeviceType));
											if (sp != null && chn.IsNewValue("RoboticMower_Status_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion Status

										#region TimestampNextStart
										try
										{
											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chn.Name, "RoboticMower_TimestampNextStart", chn.DeviceType));
											val = this.GetObject(Abilities.mower_control, "timestamp_next_start", dev.abilities, out unit, out timestamp);
											if (sp != null && chn.IsNewValue("RoboticMower_TimestampNextStart", val))
											{
												sp.SendValue(Convert.ToString(val));
											}

											sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpTimestampNameFromChannelName(chn.Name, "RoboticMower_TimestampNextStart", chn.DeviceType));
											if (sp != null && chn.IsNewValue("RoboticMower_TimestampNextStart_TimeStamp", timestamp))
											{
												sp.SendValue(Convert.ToString(timestamp));
											}
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Gardena Error: " + ex.Message);
											this._SPOutDebug.SendValue(ex.Message);
										}
										#endregion TimestampNextStart
									}
									#endregion RoboticMower

									break;
								}
							}
						}
					}
				}

				// Sent after every pass that did not throw, even when some locations failed or no
				// device matched a channel.
				this._SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " / " + DateTime.Now.ToLongTimeString() + ": Update done.");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Gardena Update Error: " + ex.Message);
				// Only exceptions outside the per-value blocks arrive here, such as a null Gardena
				// before InitGardena or one thrown by GetDevices. The remaining locations of this
				// pass are then skipped.
				this._SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " / " + DateTime.Now.ToLongTimeString() + ": Update Error." + Environment.NewLine + ex.Message);
			}
		}

		/// <summary>
		/// Finds a property value in a device's ability list. It takes the first ability whose type
		/// string equals the enum name (Abilities.battery matches type "battery"), then that
		/// ability's first property with the given name. unit and timestamp come from that
		/// property. When nothing matches, all three results are null.
		/// </summary>
		private object GetObject(Abilities ability, string property, List<Ability> abilities, out string unit, out string timestamp)
		{
			object outp = null;
			unit = null;
			timestamp = null;
			foreach (Ability ab in abilities)
			{
				if (ab.type == ability.ToString())
				{
					foreach (Property prop in ab.properties)
					{
						if (prop.name == property)
						{
							unit = prop.unit;
							timestamp = prop.timestamp;
							return prop.value;
						}
					}
				}
			}

			return outp;
		}

		/// <summary>
		/// Always true, marking this component as a connection component whose details come from
		/// GetConnectionDatapoints.
		/// </summary>
		public override bool IsConnection()
		{
			return true;
		}

		#endregion GardenaMethods
	}
}
