/*
 * Connects a remote plant and sensor-device API to the shared-property data-point system. Each
 * configured channel becomes a set of output data points for one plant or one device, and each
 * plant also gets trigger inputs for its tasks. Settings arrive through TriggerValue,
 * InitDynamicProperties builds the per-channel points, and SendValuesAfterAllComponentsAreTurnedOn
 * starts InitKoubachi on a background task. InitKoubachi creates the KoubachiWrapper client, runs
 * Update once and may start a timer that reruns it. Update fetches plants and devices and pushes
 * each field to the matching point, with _DriverOn gating refreshes and tasks.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Agents;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Evaluation.ConditionRunner;
using Sydefen.Component.Definitions.Evaluation.ListRunner;
using Sydefen.Component.Definitions.Evaluation.StatusRunner;
using Sydefen.ComponentModel.Facade.Composition;
using Sydefen.ComponentModel.Facade.Property;
using Sydefen.ComponentUtils.DynamicProperty;
using Sydefen.ComponentUtils.DynamicProperty.BooleanSetting;
using Sydefen.Component.Definitions.PropertyDefinition.EnumDefinition;
using Sydefen.DataPackets.Agents;
using Sydefen.DataPackets.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Koubachi;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Koubachi;
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Koubachi
{
	/// <summary>
	/// Runtime state lives in two layers. Stored properties are read and written by name through
	/// GetValue/SetValue. Private fields (_DriverOn, _UpdateInterval, _CyclicUpdate) are changed by
	/// shared-property handlers at run time without touching the stored properties. InitKoubachi
	/// and TurnOn copy stored values back into those fields, so run-time changes last only until
	/// the next such call. Work runs on several threads: Task.Factory tasks for init and cleanup,
	/// thread-pool ticks from System.Timers.Timer, and whatever thread delivers shared-property
	/// values.
	/// </summary>
	public class KoubachiComponent : SydefenComponent
	{
		/// <summary>
		/// Stored on/off switch, registered in InitStaticProperties with default false. TurnOn
		/// copies it into _DriverOn. SPHandler_DriverOnOff changes only _DriverOn, so a switch made
		/// through the data point is not written back to this property.
		/// </summary>
		public bool _Property_DriverOnOff
		{
			// (bool) is an unboxing cast: it succeeds only if the stored object is a boxed bool,
			// as the default false registered in InitStaticProperties is. Each accessor in this
			// group reads and writes by the same string key passed to AddProperty, so renaming one
			// side alone breaks the pairing.
			get { return ((bool)GetValue("DriverOnOff")); }
			set { SetValue("DriverOnOff", value); }
		}

		/// <summary>
		/// Channels
		/// </summary>
		public KoubachiChannelList _Property_Channels
		{
			// UpdateLoginData and TriggerChannels assign LoginData on the object this getter
			// returns and never call the setter afterwards.
			get { return ((KoubachiChannelList)GetValue("Channels")); }
			set { SetValue("Channels", value); }
		}

		/// <summary>
		/// UpdateInterval
		/// </summary>
		public ushort _Property_UpdateInterval
		{
			// Unboxing to ushort needs a boxed ushort, and the default is registered as (ushort)5.
			// InitKoubachi copies this into _UpdateInterval, which StartUpdateTimer multiplies by
			// 3,600,000, so 5 gives a period of 18,000,000 ms.
			get { return ((ushort)GetValue("UpdateInterval")); }
			set { SetValue("UpdateInterval", value); }
		}

		/// <summary>
		/// CyclicUpdate
		/// </summary>
		public bool _Property_CyclicUpdate
		{
			// InitKoubachi copies this into _CyclicUpdate and starts the update timer when the
			// copy is true.
			get { return ((bool)GetValue("CyclicUpdate")); }
			set { SetValue("CyclicUpdate", value); }
		}

		/// <summary>
		/// Timeout
		/// </summary>
		public ushort _Property_Timeout
		{
			// InitKoubachi and UpdateLoginData pass this on multiplied by 1000, so the default 10
			// becomes 10000 in both the client and the login data.
			get { return ((ushort)GetValue("Timeout")); }
			set { SetValue("Timeout", value); }
		}

		/// <summary>
		/// UserCredentials
		/// </summary>
		public string _Property_UserCredentials
		{
			// Passed unchanged as the third argument to both KoubachiWrapper and
			// KoubachiLoginData. TriggerUserCredentials rebuilds LoginData at once, but an
			// existing wrapper keeps the old value until InitKoubachi runs again.
			get { return ((string)GetValue("UserCredentials")); }
			set { SetValue("UserCredentials", value); }
		}

		/// <summary>
		/// AppKey
		/// </summary>
		public string _Property_AppKey
		{
			// Treated like UserCredentials. It is the fourth constructor argument of
			// KoubachiWrapper and KoubachiLoginData, TriggerAppKey rebuilds LoginData from it, and
			// the client sees a change only on the next InitKoubachi.
			get { return ((string)GetValue("AppKey")); }
			set { SetValue("AppKey", value); }
		}

		// Komponentenspezifische Member
		private bool _DriverOn = true;
		/// <summary>
		/// Lock taken only around the channel-list trim in SetDynamicSharedProperties, so two
		/// channel updates cannot run that trim at the same time.
		/// </summary>
		private object lockOutputList = new object();

		/// <summary>
		/// API client used by Update and PerformTask. InitKoubachi creates a new one on every call
		/// and replaces the previous instance. It stays null until the first InitKoubachi.
		/// </summary>
		private Sydefen.Utils.Koubachi.KoubachiWrapper Koubachi;

		/// <summary>
		/// Periodic trigger for Update; null whenever no cycle is running. StartUpdateTimer and
		/// StopUpdateTimer are the only places that create, replace or dispose it.
		/// </summary>
		private System.Timers.Timer _UpdateTimer;
		/// <summary>
		/// Run-time interval count used by StartUpdateTimer. InitKoubachi sets it from the stored
		/// property and the SPUpdateInterval data point sets it at run time. Any numeric value is
		/// accepted, and zero or negative values start no timer.
		/// </summary>
		private int _UpdateInterval;
		/// <summary>
		/// Run-time copy of CyclicUpdate. SPHandler_CyclicUpdate changes it without touching the
		/// stored property, and InitKoubachi overwrites it from that property.
		/// </summary>
		private bool _CyclicUpdate;
		/// <summary>
		/// Set by _UpdateTimer_Elapsed while a timer-driven Update runs, and polled by
		/// StopUpdateTimer. Marked volatile so the polling thread sees writes made on the timer's
		/// thread-pool thread without a lock.
		/// </summary>
		private volatile bool _UpdateTimerRunning;

		#region Server

		/// <summary>
		/// Server
		/// </summary>
		public string _Property_Sever = "api.koubachi.com";

		#endregion

		#region Shared Properties

		/// <summary>
		/// Output-only text point used as a log channel. Update, PerformTask and the per-field
		/// catch blocks send API responses, error messages and completion stamps here.
		/// </summary>
		private SharedProperty _SPOutDebug;

		/// <summary>
		/// Input with no output type. Any value arriving here runs one Update through
		/// SPHandler_Update, provided _DriverOn is set.
		/// </summary>
		private SharedProperty _SPInUpdate;
		/// <summary>
		/// Interval point: incoming values go to SPHandler_CyclicUpdateInterval, and
		/// SendValuesAfterAllComponentsAreTurnedOn publishes the stored property on it.
		/// </summary>
		private SharedProperty _SPInOutUpdateInterval;
		/// <summary>
		/// Cyclic-update point: incoming booleans go to SPHandler_CyclicUpdate, and
		/// SendValuesAfterAllComponentsAreTurnedOn publishes the stored flag on it.
		/// </summary>
		private SharedProperty _SPInOutCyclicUpdate;
		/// <summary>
		/// Driver switch as a data point. Unlike the other two, it is published as a
		/// DataPointBooleanValue wrapper, and its input handler starts or stops the driver rather
		/// than just storing a value.
		/// </summary>
		private SharedProperty _SPInOutDriverOnOff;

		#endregion

		#region Properties

		/// <summary>
		/// Registers the seven stored settings with their defaults and the five shared properties
		/// that every instance has, then builds the initial login data. Per-channel data points are
		/// created separately in InitDynamicProperties.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// With the default empty list, InitDynamicProperties, Update and SPHandler_PerformTask
			// find no channels to work on until TriggerChannels supplies a list.
			AddProperty("Channels", typeof(KoubachiChannelList), 0x0008, new KoubachiChannelList());
			AddProperty("Timeout", typeof(ushort), 0x0000, (ushort)10);
			AddProperty("UserCredentials", typeof(string), 0x0000, "");
			AddProperty("AppKey", typeof(string), 0x0000, "");
			AddProperty("CyclicUpdate", typeof(bool), 0x0000, true);
			AddProperty("UpdateInterval", typeof(ushort), 0x0000, (ushort)5);
			// With the default false, TurnOn sets _DriverOn to false, and
			// SendValuesAfterAllComponentsAreTurnedOn then skips InitKoubachi. No client is
			// created in that case.
			AddProperty("DriverOnOff", typeof(bool), 0x0000, false);
			// shared properties
			_SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string),
				null, true);

			// Accepts any object type. The handler ignores the value and treats every arrival as a
			// refresh request.
			_SPInUpdate = SharedProperties.AddSharedProperty(GetID, "Update", new Type[] { typeof(object) },
				SPHandler_Update, null, true, false);

			// Output type is UInt16 and input types are UInt16 or DataPointValue. The handler also
			// runs its own IsNumeric check before converting.
			_SPInOutUpdateInterval = SharedProperties.AddSharedProperty(GetID, "SPUpdateInterval",
				typeof(UInt16), new Type[] { typeof(UInt16), typeof(DataPointValue) },
				SPHandler_CyclicUpdateInterval, null, true, false);

			_SPInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SPCyclicUpdate", typeof(Boolean),
				new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) },
				SPHandler_CyclicUpdate, null, true, false);

			// Output type is DataPointBooleanValue, which matches what
			// SendValuesAfterAllComponentsAreTurnedOn sends on this point.
			_SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff",
				typeof(DataPointBooleanValue), new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) },
				SPHandler_DriverOnOff, null, true, false);

			// Builds LoginData from the defaults just registered. AfterLoad repeats this with the
			// loaded settings.
			UpdateLoginData();
		}

		/// <summary>
		/// The base class gets the name first. This switch runs only when the base reports failure.
		/// A name known to neither returns false, with errorMessage as the base left it.
		/// </summary>
		public override bool TriggerValue(String sInternalPropertyName, object value, ref string errorMessage)
		{
			bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			// The case strings must match the names given to AddProperty in InitStaticProperties.
			if (!success)
			{
				switch (sInternalPropertyName)
				{
					case "DriverOnOff":
						success = TriggerDriverOnOff(value, ref errorMessage);
						break;
					case "Channels":
						success = TriggerChannels(value, ref errorMessage);
						break;
					case "Timeout":
						success = TriggerTimeout(value, ref errorMessage);
						break;
					case "UserCredentials":
						success = TriggerUserCredentials(value, ref errorMessage);
						break;
					case "AppKey":
						success = TriggerAppKey(value, ref errorMessage);
						break;
					case "CyclicUpdate":
						success = TriggerCyclicUpdate(value, ref errorMessage);
						break;
					case "UpdateInterval":
						success = TriggerUpdateInterval(value, ref errorMessage);
						break;
				};
			}
			return success;
		}

		/// <summary>
		/// Stores the new switch value and mirrors it into _DriverOn. It does not start or stop the
		/// client; SPHandler_DriverOnOff does that, as do TurnOn and
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				// A value that is not a boxed Boolean throws InvalidCastException here. The catch
				// then traces the error, returns its message and reports false, and nothing is
				// changed.
				_Property_DriverOnOff = (Boolean)Value;
				_DriverOn = _Property_DriverOnOff;

				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Applies a new channel list. It keeps the current list object, copies the incoming list's
		/// LoginData onto it, and hands both lists to the trimmer. A failed cast returns false with
		/// a message. A failed trim returns false with ErrorMessage untouched, because
		/// SetDynamicSharedProperties swallows that exception.
		/// </summary>
		public bool TriggerChannels(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				KoubachiChannelList channelList = (KoubachiChannelList)Value;
				// The incoming list's login data replaces the current one. A later UpdateLoginData
				// overwrites it again from the four stored settings.
				_Property_Channels.LoginData = channelList.LoginData;
				// The trim result decides the return value, so a list that casts correctly can
				// still report false.
				ret = SetDynamicSharedProperties(channelList);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Delegates the adjustment of per-channel shared properties to
		/// KoubachiChannelSharedPropertyCandidateListTrimmer. It passes this component's id, its
		/// shared-property collection, SPHandler_PerformTask as a handler, the new and current
		/// lists, and the communication facade. Exceptions are traced and become a false return
		/// with no message.
		/// </summary>
		bool SetDynamicSharedProperties(KoubachiChannelList newList)
		{
			bool ret = true;

			try
			{
				// Held around the whole trim, so two concurrent channel updates cannot modify the
				// shared-property collection through this path at once.
				lock (lockOutputList)
				{
					KoubachiChannelSharedPropertyCandidateListTrimmer.Trim(GetID, this.SharedProperties,
						SPHandler_PerformTask, newList, _Property_Channels,
						ComponentCommunicationFacade.Singleton);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Stores the value only. The client and LoginData keep the old timeout until InitKoubachi
		/// or UpdateLoginData runs again.
		/// </summary>
		public bool TriggerTimeout(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				// Unboxing to UInt16 needs exactly a boxed ushort. A boxed int such as 20 throws
				// InvalidCastException, and the catch reports it.
				_Property_Timeout = (UInt16)Value;

				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stores the credentials and immediately rebuilds LoginData so the channel list carries
		/// them. An already created KoubachiWrapper keeps the old value until the next
		/// InitKoubachi.
		/// </summary>
		public bool TriggerUserCredentials(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_UserCredentials = (String)Value;
				UpdateLoginData();
				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Same flow as TriggerUserCredentials, for the application key: store it, rebuild
		/// LoginData, report success.
		/// </summary>
		public bool TriggerAppKey(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_AppKey = (String)Value;
				UpdateLoginData();
				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stores the interval only. A running timer keeps its period. InitKoubachi reloads
		/// _UpdateInterval from this property, and SPHandler_CyclicUpdateInterval changes it at run
		/// time.
		/// </summary>
		public bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_UpdateInterval = (UInt16)Value;

				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		/// <summary>
		/// Stores the flag only. It takes effect when InitKoubachi copies it into _CyclicUpdate.
		/// </summary>
		public bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
		{
			bool ret = false;

			try
			{
				_Property_CyclicUpdate = (Boolean)Value;

				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}

			return ret;
		}

		#endregion

		#region Shared Property Handler

		/// <summary>
		/// Acts only when the value differs from _DriverOn. False to true schedules InitKoubachi,
		/// true to false schedules CleanUp, and an unchanged value only reassigns the flag. Values
		/// that are not boolean are ignored.
		/// </summary>
		void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					bool ioValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					// Both transitions run on Task.Factory tasks, so the delivering thread does
					// not wait for API calls or for the timer shutdown wait in CleanUp.
					if (ioValue && !_DriverOn)
					{
						Task.Factory.StartNew(() =>
						{
							InitKoubachi();
						});
					}
					else if (!ioValue && _DriverOn)
					{
						Task.Factory.StartNew(() =>
						{
							CleanUp();
						});
					}
					// Set right after scheduling, before the task has run. SPHandler_Update and
					// SPHandler_PerformTask therefore already follow the new state while
					// InitKoubachi or CleanUp is still in progress. The stored DriverOnOff
					// property is left as it was.
					_DriverOn = ioValue;
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error("Koubachi SPHandler_DriverOnOff() Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Runs the plant task whose input received a true value. It finds the task by rebuilding
		/// each PLANT channel's task-input names and comparing them with the name of the shared
		/// property that fired.
		/// </summary>
		void SPHandler_PerformTask(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// With the driver off, task inputs are dropped, not queued.
			if (!_DriverOn)
			{
				return;
			}

			try
			{
				// Only a value that is boolean and true fires a task. A later false neither
				// repeats nor reverses it.
				if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
				{
					// Every channel is visited, but only PLANT channels are tested, since DEVICE
					// channels get no task inputs in InitDynamicProperties.
					foreach (KoubachiChannel ch in _Property_Channels.Values)
					{
						if (ch.ChannelType == ChannelType.PLANT)
						{
							// Each suffix here must equal the one used when the input was created
							// in InitDynamicProperties. The break ends the loop at the first
							// match, so each incoming value makes at most one task call. For
							// example, a true arriving on a channel's TaskCoolPlant input sends
							// Tasks.plant_too_hot with that channel's PlantId.
							if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalIsDry", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.calibration_check_is_dry, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalIsNotDry", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.calibration_check_is_not_dry, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalRestarted", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.calibration_restarted, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalWatered", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.calibration_watered, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizeChanged", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.fertilize_changed, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizePerformed", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.fertilize_performed, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizeSkipped", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.fertilize_skipped, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskPutIntoLight", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.put_into_light, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskPutIntoShade", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.put_into_shade, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistChanged", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.mist_changed, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistPerformed", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.mist_performed, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistSkipped", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.mist_skipped, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCoolPlant", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.plant_too_hot, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskHeatPlant", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.plant_too_cold, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskWaterChanged", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.water_changed, ch.PlantId, timestamp); break; }
							else if (HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskWaterPerformed", ChannelType.PLANT) == sharedProperty.Name) { PerformTask(Tasks.water_performed, ch.PlantId, timestamp); break; }
						}
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Sends one task for one plant through the client and relays the raw response text to the
		/// Debug point. Before InitKoubachi has created the client, the call throws, and
		/// SPHandler_PerformTask's catch traces the error.
		/// </summary>
		void PerformTask(Tasks task, Int64 plantId, DateTime timestamp)
		{
			string response;
			// The timestamp passed on is the one delivered with the shared-property value, not the
			// current time.
			Koubachi.PerformTask(out response, task, plantId, timestamp);

			_SPOutDebug.SendValue(response);
		}

		/// <summary>
		/// Manual refresh: runs Update synchronously on the delivering thread, which waits for both
		/// API calls and all sends. Update catches its own errors; this catch covers anything that
		/// still escapes.
		/// </summary>
		void SPHandler_Update(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverOn)
			{
				return;
			}

			try
			{
				Update();
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Applies a new interval at run time without storing it. The timer is rebuilt only when
		/// both cyclic updates and the driver are on. Otherwise the value waits in _UpdateInterval,
		/// where a later InitKoubachi replaces it with the stored property.
		/// </summary>
		void SPHandler_CyclicUpdateInterval(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					// The result of ConvertToInt32 is passed through Convert.ToInt32 to get an
					// int. StartUpdateTimer multiplies this count by 3,600,000, so a value of 2
					// gives a period of 7,200,000 ms.
					int minutes = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
					_UpdateInterval = minutes;

					// StartUpdateTimer disposes any existing timer first, so this replaces the
					// period. A value of 0 or less only stops the current timer and starts none.
					if (_CyclicUpdate && _DriverOn)
					{
						StartUpdateTimer();
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Turns periodic updates on or off at run time. With the driver off, only the flag is
		/// stored and no timer is touched.
		/// </summary>
		void SPHandler_CyclicUpdate(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsBoolean(value))
				{
					_CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

					if (_DriverOn)
					{
						// Starting while a timer exists rebuilds it with the current
						// _UpdateInterval. Stopping waits, on the delivering thread, for any tick
						// that is still running.
						if (_CyclicUpdate)
						{
							StartUpdateTimer();
						}
						else
						{
							StopUpdateTimer();
						}
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		#endregion

		/// <summary>
		/// After loading, links each channel to the SPID of the shared property whose internal name
		/// equals the channel's Name, then rebuilds LoginData from the loaded settings.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			foreach (KoubachiChannel ch in _Property_Channels.Values)
			{
				// The lookup uses the bare channel name, not a suffixed data-point name. When
				// nothing by that name exists, the channel keeps its current SPID.
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
				if (sp != null)
				{
					ch.SPID = sp.SPID;
				}
			}

			// Rebuilds LoginData so it reflects the settings present after loading, not those
			// present when InitStaticProperties ran.
			UpdateLoginData();
		}

		/// <summary>
		/// Starts the client in the background when the driver is on, and publishes the switch, the
		/// interval and the cyclic flag on their points. The three sends happen immediately and do
		/// not wait for InitKoubachi to finish.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			if (_DriverOn)
			{
				Task.Factory.StartNew(() =>
				{
					InitKoubachi();
				});
			}

			// The switch is sent from the runtime _DriverOn, while the interval and the cyclic
			// flag are sent from the stored properties.
			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
			_SPInOutUpdateInterval.SendValue(_Property_UpdateInterval);
			_SPInOutCyclicUpdate.SendValue(_Property_CyclicUpdate);
		}

		/// <summary>
		/// Creates the per-channel data points. DEVICE channels get 14 outputs, plus 2
		/// soil-temperature outputs for HOME_PLUS or PROF and 2 infrared outputs for PROF alone.
		/// PLANT channels get 54 outputs and 16 task inputs, and channels of any other type get
		/// none. HelperFunctions.GetSpNameFromChannelName builds each name from channel name,
		/// suffix and type. Update, SPHandler_PerformTask and GetAdditionalInfo use the same suffix
		/// strings.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();

			foreach (KoubachiChannel ch in _Property_Channels.Values)
			{
				if (ch.ChannelType == ChannelType.DEVICE)
				{
					// Output-only points: no input types and no handler, just the declared value
					// type. Update later finds them by rebuilding the same name.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevId", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevAssociatedSince", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLastTransmission", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightPollingInterval", ch.ChannelType), typeof(Int32), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightReadingTime", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightSiValue", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevNextTransmission", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevProductType", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilmoistureReadingTime", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilmoistureSiValue", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperatureSiValue", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperaturePollingInterval", ch.ChannelType), typeof(Int32), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperatureReadingTime", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevVirtualBatteryLevel", ch.ChannelType), typeof(Int32), null, null, null, false, false);
					// The extra points depend on the channel's configured ProductType, not on the
					// product type the device reports. Update fetches the matching readings under
					// the same condition.
					if (ch.ProductType is ProductType.HOME_PLUS || ch.ProductType is ProductType.PROF)
					{
						SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilTemperatureValue", ch.ChannelType), typeof(Double), null, null, null, false, false);
						SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilTemperatureReadingTime", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
						// A PROF channel gets the soil-temperature points from the enclosing
						// branch and the infrared points from this one, 18 outputs in total.
						if (ch.ProductType is ProductType.PROF)
						{
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevIrValue", ch.ChannelType), typeof(Double), null, null, null, false, false);
							SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevIrReadingTime", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
						}
					}
				}
				else if (ch.ChannelType == ChannelType.PLANT)
				{
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantCreated", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantDeviceAssociated", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantFertilizerId", ch.ChannelType), typeof(Int64), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantFertilizerType", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantId", ch.ChannelType), typeof(Int64), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastFertilizerAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastMistAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastPhoto", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastWaterAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLocation", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantName", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextFertilizerAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextMistAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextWaterAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNote", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPlantTypeFamilyId", ch.ChannelType), typeof(Int64), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotColor", ch.ChannelType), typeof(Int32), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotColorHex", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotShape", ch.ChannelType), typeof(Int32), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantUpdatedAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantUserId", ch.ChannelType), typeof(Int64), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationCheckPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationInProgress", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationStartPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerInstruction", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerLevel", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLastCalibrationCheckAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLastWaterSource", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightAdvice", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightAnalysingUntil", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightHint", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightInstruction", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightLevel", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistInstruction", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistLevel", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmNextCalibrationCheckAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmPreCalibrated", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureAdvice", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureAnalysingUntil", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureHint", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureInstruction", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureLevel", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperaturePending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					// The suffix "PlantVdmWateranalysingUntil", with a lower-case a, is repeated
					// exactly in Update and GetAdditionalInfo. Changing it in one place only would
					// leave the point unfed or without its display name.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWateranalysingUntil", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterCycle", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterInstruction", ch.ChannelType), typeof(String), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterLevel", ch.ChannelType), typeof(Double), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterPending", ch.ChannelType), typeof(Boolean), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationCheckedAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationEndedAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationStartedAt", ch.ChannelType), typeof(DateTime), null, null, null, false, false);
					// Task inputs have no output type and accept Boolean or DataPointBooleanValue.
					// All 16 go to SPHandler_PerformTask, which tells them apart by
					// shared-property name.
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalIsDry", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalIsNotDry", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalRestarted", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCalWatered", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizeChanged", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizePerformed", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskFertilizeSkipped", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskPutIntoLight", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskPutIntoShade", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistChanged", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistPerformed", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskMistSkipped", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskCoolPlant", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskHeatPlant", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskWaterChanged", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
					SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "TaskWaterPerformed", ch.ChannelType), null, new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) }, SPHandler_PerformTask, null, false, false);
				}
			}

		}

		#region Member

		/// <summary>
		/// Reloads _DriverOn from the stored switch, discarding any state set at run time through
		/// SPHandler_DriverOnOff. The client itself is started later, in
		/// SendValuesAfterAllComponentsAreTurnedOn.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();
			_DriverOn = _Property_DriverOnOff;
		}

		/// <summary>
		/// Schedules CleanUp on a background task and calls the base immediately, so the base
		/// shutdown does not wait for the timer to stop.
		/// </summary>
		public override void TurnOff()
		{
			Task.Factory.StartNew(() =>
			{
				CleanUp();
			});

			base.TurnOff();
		}

		/// <summary>
		/// Same background cleanup as TurnOff, followed at once by the base call.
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
		/// Same background cleanup as TurnOff; base.Dispose runs without waiting for it.
		/// </summary>
		public override void Dispose()
		{
			Task.Factory.StartNew(() =>
			{
				CleanUp();
			});

			base.Dispose();
		}

		/// <summary>
		/// Stops the update timer and traces the elapsed milliseconds as the difference of two
		/// Environment.TickCount readings. The client object stays assigned, and a later
		/// InitKoubachi replaces it.
		/// </summary>
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			Int32 tick = Environment.TickCount;

			// Can block inside StopUpdateTimer while a tick's Update runs. Every caller in this
			// class runs CleanUp on a Task, so that wait does not hold up the caller.
			StopUpdateTimer();

			SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - tick) + "ms");
		}

		#endregion

		/// <summary>
		/// Builds a display name for a data point by replacing the known suffix at the end of its
		/// name with localized text from PDRes. That name is then copied onto the shared property
		/// if the property exists. Nothing happens for an empty name or null info.
		/// </summary>
		public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf)
		{
			if (string.IsNullOrEmpty(spName) || spinf is null)
			{
				return;
			}

			// Looked up before the suffix checks. A null result only skips the final copy.
			SharedProperty shp = SharedProperties.GetSharedPropertyByInternalName(spName);

			var suffix = "";
			// EndsWith compares the whole suffix, so suffixes that share a start, such as
			// PlantPotColor and PlantPotColorHex, match different names whatever the branch order.
			// The prefix is cut at the last occurrence of the suffix. For example, "Pot1PlantNote"
			// keeps "Pot1" and appends the localized PLANT_NOTE text.
			if (spName.EndsWith("DevAssociatedSince"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_ASSOCIATED_SINCE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevAssociatedSince")) + suffix;
			}
			else if (spName.EndsWith("DevSoilTemperatureValue"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOIL_TEMPERATURE_VALUE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevSoilTemperatureValue")) + suffix;
			}
			else if (spName.EndsWith("DevSoilTemperatureReadingTime"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOIL_TEMPERATURE_READING_TIME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevSoilTemperatureReadingTime")) + suffix;
			}
			else if (spName.EndsWith("DevIrValue"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_IR_VALUE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevIrValue")) + suffix;
			}
			else if (spName.EndsWith("DevIrReadingTime"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_IR_READING_TIME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevIrReadingTime")) + suffix;
			}
			else if (spName.EndsWith("DevId"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_ID");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevId")) + suffix;
			}
			else if (spName.EndsWith("DevLastTransmission"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LAST_TRANSMISSION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevLastTransmission")) + suffix;
			}
			else if (spName.EndsWith("DevLightPollingInterval"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_POLLING_INTERVAL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevLightPollingInterval")) + suffix;
			}
			else if (spName.EndsWith("DevLightReadingTime"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_READING_TIME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevLightReadingTime")) + suffix;
			}
			else if (spName.EndsWith("DevLightSiValue"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_LIGHT_SI_VALUE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevLightSiValue")) + suffix;
			}
			else if (spName.EndsWith("DevNextTransmission"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_NEXT_TRANSMISSION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevNextTransmission")) + suffix;
			}
			else if (spName.EndsWith("DevProductType"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_PRODUCT_TYPE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevProductType")) + suffix;
			}
			else if (spName.EndsWith("DevSoilmoistureReadingTime"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOILMOISTURE_READING_TIME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevSoilmoistureReadingTime")) + suffix;
			}
			else if (spName.EndsWith("DevSoilmoistureSiValue"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_SOILMOISTURE_SI_VALUE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevSoilmoistureSiValue")) + suffix;
			}
			else if (spName.EndsWith("DevTemperaturePollingInterval"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_POLLING_INTERVAL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevTemperaturePollingInterval")) + suffix;
			}
			else if (spName.EndsWith("DevTemperatureReadingTime"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_READING_TIME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevTemperatureReadingTime")) + suffix;
			}
			else if (spName.EndsWith("DevTemperatureSiValue"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_TEMPERATURE_SI_VALUE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevTemperatureSiValue")) + suffix;
			}
			else if (spName.EndsWith("DevVirtualBatteryLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_DEV_VIRTUAL_BAT_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("DevVirtualBatteryLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantCreated"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_CREATED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantCreated")) + suffix;
			}
			else if (spName.EndsWith("PlantDeviceAssociated"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_DEVICE_ASSOCIATED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantDeviceAssociated")) + suffix;
			}
			else if (spName.EndsWith("PlantFertilizerId"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_FERTILIZER_ID");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantFertilizerId")) + suffix;
			}
			else if (spName.EndsWith("PlantFertilizerType"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_FERTILIZER_TYPE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantFertilizerType")) + suffix;
			}
			else if (spName.EndsWith("PlantId"))
			{
				// Reached only by names ending in PlantId. Names ending in PlantFertilizerId took
				// an earlier branch, and the other Id suffixes (PlantPlantTypeFamilyId,
				// PlantUserId) do not end in PlantId.
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_ID");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantId")) + suffix;
			}
			else if (spName.EndsWith("PlantLastFertilizerAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_FERTILIZER_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantLastFertilizerAt")) + suffix;
			}
			else if (spName.EndsWith("PlantLastMistAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_MIST_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantLastMistAt")) + suffix;
			}
			else if (spName.EndsWith("PlantLastPhoto"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_PHOTO");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantLastPhoto")) + suffix;
			}
			else if (spName.EndsWith("PlantLastWaterAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LAST_WATER_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantLastWaterAt")) + suffix;
			}
			else if (spName.EndsWith("PlantLocation"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_LOACTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantLocation")) + suffix;
			}
			else if (spName.EndsWith("PlantName"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NAME");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantName")) + suffix;
			}
			else if (spName.EndsWith("PlantNextFertilizerAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_FERTILIZER_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantNextFertilizerAt")) + suffix;
			}
			else if (spName.EndsWith("PlantNextMistAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_MIST_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantNextMistAt")) + suffix;
			}
			else if (spName.EndsWith("PlantNextWaterAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NEXT_WATER_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantNextWaterAt")) + suffix;
			}
			else if (spName.EndsWith("PlantNote"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_NOTE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantNote")) + suffix;
			}
			else if (spName.EndsWith("PlantPlantTypeFamilyId"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_PLANTTYPE_FAMILYID");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantPlantTypeFamilyId")) + suffix;
			}
			else if (spName.EndsWith("PlantPotColor"))
			{
				// Reached by names ending in PlantPotColor. A name ending in PlantPotColorHex does
				// not end with this suffix and goes to the next branch.
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_COLOR");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantPotColor")) + suffix;
			}
			else if (spName.EndsWith("PlantPotColorHex"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_COLOR_HEX");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantPotColorHex")) + suffix;
			}
			else if (spName.EndsWith("PlantPotShape"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_POT_SHAPE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantPotShape")) + suffix;
			}
			else if (spName.EndsWith("PlantUpdatedAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_UPDATED_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantUpdatedAt")) + suffix;
			}
			else if (spName.EndsWith("PlantUserId"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_USER_ID");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantUserId")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmCalibrationCheckPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_CHECK_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmCalibrationCheckPending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmCalibrationInProgress"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_IN_PROGRESS");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmCalibrationInProgress")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmCalibrationStartPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_CAL_START_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmCalibrationStartPending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmFertilizerInstruction"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_INSTRUCTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmFertilizerInstruction")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmFertilizerLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmFertilizerLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmFertilizerPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_FERTILIZER_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmFertilizerPending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLastCalibrationCheckAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LAST_CAL_CHECK_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLastCalibrationCheckAt")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLastWaterSource"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LAST_WATER_SOURCE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLastWaterSource")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightAdvice"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_ADVICE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightAdvice")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightAnalysingUntil"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_ANALYSING_UNTIL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightAnalysingUntil")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightHint"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_HINT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightHint")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightInstruction"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_INSTRUCTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightInstruction")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmLightPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_LIGHT_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmLightPending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmMistInstruction"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_INSTRUCTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmMistInstruction")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmMistLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmMistLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmMistPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_MIST_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmMistPending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmNextCalibrationCheckAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_NEXT_CAL_CHECK_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmNextCalibrationCheckAt")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmPreCalibrated"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_PRECAL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmPreCalibrated")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperatureAdvice"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_ADVICE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperatureAdvice")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperatureAnalysingUntil"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_ANALYSING_UNTIL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperatureAnalysingUntil")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperatureHint"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_HINT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperatureHint")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperatureInstruction"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_INSTRUCTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperatureInstruction")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperatureLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperatureLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmTemperaturePending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_TEMPERATURE_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmTemperaturePending")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmWateranalysingUntil"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_ANALYSING_UNTIL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmWateranalysingUntil")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmWaterCycle"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_CYCLE");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmWaterCycle")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmWaterInstruction"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_INSTRUCTION");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmWaterInstruction")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmWaterLevel"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_LEVEL");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmWaterLevel")) + suffix;
			}
			else if (spName.EndsWith("PlantVdmWaterPending"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_VDM_WATER_PENDING");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantVdmWaterPending")) + suffix;
			}
			else if (spName.EndsWith("PlantWcdCalibrationCheckedAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_CHECKED_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantWcdCalibrationCheckedAt")) + suffix;
			}
			else if (spName.EndsWith("PlantWcdCalibrationEndedAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_ENDED_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantWcdCalibrationEndedAt")) + suffix;
			}
			else if (spName.EndsWith("PlantWcdCalibrationStartedAt"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_PLANT_WCD_CAL_STARTED_AT");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("PlantWcdCalibrationStartedAt")) + suffix;
			}
			else if (spName.EndsWith("TaskCalIsDry"))
			{
				// Task inputs get display names the same way as outputs, but the resource keys do
				// not always mirror the suffix. For example, TaskCoolPlant maps to
				// SP_SUFFIX_TASK_TEMPERATURE_COOL_PLANT_PERFORMED.
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_IS_DRY");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskCalIsDry")) + suffix;
			}
			else if (spName.EndsWith("TaskCalIsNotDry"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_IS_NOT_DRY");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskCalIsNotDry")) + suffix;
			}
			else if (spName.EndsWith("TaskCalRestarted"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_RESTARTED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskCalRestarted")) + suffix;
			}
			else if (spName.EndsWith("TaskCalWatered"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_CALIBRATION_WATERED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskCalWatered")) + suffix;
			}
			else if (spName.EndsWith("TaskFertilizeChanged"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_CHANGED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskFertilizeChanged")) + suffix;
			}
			else if (spName.EndsWith("TaskFertilizePerformed"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskFertilizePerformed")) + suffix;
			}
			else if (spName.EndsWith("TaskFertilizeSkipped"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_FERTILIZE_SKIPPED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskFertilizeSkipped")) + suffix;
			}
			else if (spName.EndsWith("TaskPutIntoLight"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_LIGHT_PUT_INTO_LIGHT_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskPutIntoLight")) + suffix;
			}
			else if (spName.EndsWith("TaskPutIntoShade"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_LIGHT_PUT_INTO_SHADE_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskPutIntoShade")) + suffix;
			}
			else if (spName.EndsWith("TaskMistChanged"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_CHANGED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskMistChanged")) + suffix;
			}
			else if (spName.EndsWith("TaskMistPerformed"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskMistPerformed")) + suffix;
			}
			else if (spName.EndsWith("TaskMistSkipped"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_MIST_SKIPPED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskMistSkipped")) + suffix;
			}
			else if (spName.EndsWith("TaskCoolPlant"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_TEMPERATURE_COOL_PLANT_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskCoolPlant")) + suffix;
			}
			else if (spName.EndsWith("TaskHeatPlant"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_TEMPERATURE_HEAT_PLANT_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskHeatPlant")) + suffix;
			}
			else if (spName.EndsWith("TaskWaterChanged"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_WATER_CHANGED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskWaterChanged")) + suffix;
			}
			else if (spName.EndsWith("TaskWaterPerformed"))
			{
				suffix = PDRes.GetString("Koubachi.SP_SUFFIX_TASK_WATER_PERFORMED");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("TaskWaterPerformed")) + suffix;
			}
			// A name with no known suffix leaves spinf.DisplayName as the caller supplied it. That
			// value is still copied onto the shared property if it is non-empty.
			if (!(shp is null) && !string.IsNullOrEmpty(spinf.DisplayName))
			{
				shp.DisplayName = spinf.DisplayName;
			}
		}

		/// <summary>
		/// Returns true unconditionally, so this component opts into the data-point list window.
		/// </summary>
		public override Boolean ShowInDataPointListWindow()
		{
			return true;
		}

		/// <summary>
		/// Delegates building the connection data points to KoubachiConnectionComponentInfoCreator,
		/// passing this component and the lazily built list.
		/// </summary>
		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return KoubachiConnectionComponentInfoCreator.Create(this, lst);
		}

		#region Hilfsfunktionen

		/// <summary>
		/// Creates a fresh client from the stored settings and runs one full Update. It then loads
		/// the interval and cyclic flag from the stored properties and starts the timer if cycling
		/// is on. Every caller runs it on a Task and ignores the result, so failures appear only in
		/// the trace.
		/// </summary>
		private bool InitKoubachi()
		{
			SimpleTrace.Info("Component Init started: " + Name);
			Int32 tick = Environment.TickCount;

			bool ret = false;

			try
			{
				// _Property_Sever is a plain field, not a registered property, so TriggerValue
				// cannot change the server. Timeout is multiplied by 1000, so the default 10
				// becomes 10000.
				Koubachi = new KoubachiWrapper(_Property_Sever, _Property_Timeout * 1000, _Property_UserCredentials, _Property_AppKey);
				// The first refresh runs before the timer exists, so the data points are filled
				// right after init rather than one period later.
				Update();

				// These copies replace any run-time values set earlier through SPUpdateInterval or
				// SPCyclicUpdate.
				_UpdateInterval = _Property_UpdateInterval;
				_CyclicUpdate = _Property_CyclicUpdate;

				if (_CyclicUpdate)
				{
					StartUpdateTimer();
				}

				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
			}

			SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - tick) + "ms");

			return ret;
		}

		/// <summary>
		/// Packs server, timeout (multiplied by 1000, as in InitKoubachi), credentials and app key
		/// into a new KoubachiLoginData. It replaces whatever login data the channel list carried.
		/// </summary>
		private void UpdateLoginData()
		{
			_Property_Channels.LoginData = new KoubachiLoginData(_Property_Sever, _Property_Timeout * 1000, _Property_UserCredentials, _Property_AppKey);
		}

		/// <summary>
		/// Replaces any existing timer and, for a positive _UpdateInterval, starts a repeating one.
		/// A zero or negative count leaves no timer at all, which turns cycling off in effect.
		/// </summary>
		private void StartUpdateTimer()
		{
			if (_UpdateTimer != null)
			{
				StopUpdateTimer();
			}

			if (_UpdateInterval > 0)
			{
				_UpdateTimer = new System.Timers.Timer();
				// The interval in ms is count × 1000 × 60 × 60, so the default 5 gives 18,000,000
				// ms. Timer.Interval rejects values above Int32.MaxValue with ArgumentException.
				// Counts of 597 or more (597 × 3,600,000 = 2,149,200,000) therefore throw here,
				// into the caller's catch.
				_UpdateTimer.Interval = _UpdateInterval * 1000d * 60d * 60d;
				// AutoReset stays at its default of true, so Elapsed fires repeatedly on
				// thread-pool threads until StopUpdateTimer runs.
				_UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
				_UpdateTimer.Start();
			}
		}

		/// <summary>
		/// Waits until no timer-driven Update is running, then unhooks, stops and disposes the
		/// timer and clears the field. Does nothing when no timer exists.
		/// </summary>
		private void StopUpdateTimer()
		{
			if (_UpdateTimer != null)
			{
				// Polls in 10 ms steps for as long as the running Update takes, including its API
				// calls.
				while (_UpdateTimerRunning)
				{
					Thread.Sleep(10);
				}

				// The handler is removed before Stop, so later ticks no longer reach Update.
				_UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
				_UpdateTimer.Stop();
				_UpdateTimer.Dispose();
				_UpdateTimer = null;
			}
		}

		/// <summary>
		/// Timer callback. It sets the flag so StopUpdateTimer can wait for this run, refreshes
		/// everything, then clears the flag. Update catches its own exceptions, so the flag
		/// normally returns to false.
		/// </summary>
		private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_UpdateTimerRunning = true;
			Update();
			_UpdateTimerRunning = false;
		}

		/// <summary>
		/// One full refresh. It fetches all plants and all devices, then for each returned item and
		/// each channel of the matching type with the same id, sends every field to that channel's
		/// points. Each field has its own try block, so a bad value or a missing point skips only
		/// that field; the error is traced and echoed on Debug. Anything thrown outside those
		/// blocks, such as by a fetch, ends the refresh and reports "Update Error.".
		/// </summary>
		private void Update()
		{
			try
			{
				string response;
				// readings is filled only by GetLatestReadings for HOME_PLUS and PROF channels.
				// response is overwritten by each call and not read afterwards.
				SmartDevicesResponse allDevices = default;
				PlantsSmartDevicesResponse readings = default;
				// The results are checked below only for null. A null response or a null list
				// skips that whole section and leaves its points unchanged.
				Koubachi.GetPlants(out response, out PlantsResponse allPlants);
				Koubachi.GetDevices(out response, out allDevices);

				// plants
				if (allPlants is object)
				{
					if (allPlants.plant is object)
					{
						// Every returned plant is paired with every PLANT channel of the same
						// PlantId. Two channels set to one plant both receive its values, and a
						// plant with no channel is ignored.
						foreach (Plant plant in allPlants.plant)
						{
							foreach (KoubachiChannel ch in _Property_Channels.Values)
							{
								if (ch.ChannelType == ChannelType.PLANT && ch.PlantId == plant.Id)
								{
									SharedProperty sp;

									// A missing point (lookup returns null) skips the send, and a
									// null date string skips it too. DateTime.Parse uses the
									// current culture; a string it cannot read throws into this
									// block's catch.
									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantCreated", ch.ChannelType));
										if (sp is object)
										{
											if (plant.CreatedAt is object)
											{
												// Parsed before sending, so the point receives a
												// DateTime, matching the type declared in
												// InitDynamicProperties.
												sp.SendValue(DateTime.Parse(plant.CreatedAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantDeviceAssociated", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.HasSmartDeviceAssociated);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantFertilizerId", ch.ChannelType));
										if (sp is object)
										{
											if (plant.FertilizerId is object)
											{
												sp.SendValue((int)plant.FertilizerId);
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantFertilizerType", ch.ChannelType));
										if (sp is object)
										{
											if (plant.FertilizerType is object)
											{
												sp.SendValue((int)plant.FertilizerType);
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantId", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.Id);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastFertilizerAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.LastFertilizerAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.LastFertilizerAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastMistAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.LastMistAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.LastMistAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastPhoto", ch.ChannelType));
										if (sp is object)
										{
											if (plant.PlantPhotos is object)
											{
												// Picks the photo with the latest parseable
												// CreatedAt. Dates that fail TryParse are ignored,
												// and the strict greater-than lets a tie keep the
												// earlier photo in the list. If no photo qualifies,
												// MaxPhotoUrl stays empty and nothing is sent.
												string MaxPhotoUrl = "";
												var MaxPhotoDate = DateTime.MinValue;
												foreach (Photos photo in plant.PlantPhotos)
												{
													if (DateTime.TryParse(photo.CreatedAt, out DateTime date))
													{
														if (date > MaxPhotoDate)
														{
															MaxPhotoUrl = photo.data_url;
															MaxPhotoDate = new DateTime(date.Ticks);
														}
													}
												}
												if (MaxPhotoUrl != "")
												{
													sp.SendValue(MaxPhotoUrl);
												}
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLastWaterAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.LastWaterAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.LastWaterAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantLocation", ch.ChannelType));
										if (sp is object)
										{
											// Unlike the date fields, values passed straight
											// through are not null-checked before SendValue.
											sp.SendValue(plant.Location);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantName", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.Name);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextFertilizerAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.NextFertilizerAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.NextFertilizerAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextMistAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.NextMistAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.NextMistAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNextWaterAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.NextWaterAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.NextWaterAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantNote", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.Note);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPlantTypeFamilyId", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.PlantTypeFamilyId);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotColor", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.PotColor);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotColorHex", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.PotColorHex);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantPotShape", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.PotShape);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantUpdatedAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.UpdatedAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.UpdatedAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantUserId", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.UserId);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationCheckPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmCalibrationCheckPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationInProgress", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmCalibrationInProgress);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmCalibrationStartPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmCalibrationStartPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerInstruction", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmFertilizerInstruction);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmFertilizerLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmFertilizerPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmFertilizerPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLastCalibrationCheckAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.VdmLastCalibrationCheckAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.VdmLastCalibrationCheckAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLastWaterSource", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLastWaterSource);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightAdvice", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLightAdvice);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightAnalysingUntil", ch.ChannelType));
										if (sp is object)
										{
											if (plant.VdmLightAnalyzingUntil is object)
											{
												sp.SendValue(DateTime.Parse(plant.VdmLightAnalyzingUntil));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightHint", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLightHint);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightInstruction", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLightInstruction);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLightLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmLightPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmLightPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistInstruction", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmMistInstruction);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmMistLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmMistPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmMistPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmNextCalibrationCheckAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.VdmNextCalibrationCheckAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.VdmNextCalibrationCheckAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmPreCalibrated", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmPrecalibrated);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureAdvice", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmTemperatureAdvice);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureAnalysingUntil", ch.ChannelType));
										if (sp is object)
										{
											if (plant.VdmTemperatureAnalyzingUntil is object)
											{
												sp.SendValue(DateTime.Parse(plant.VdmTemperatureAnalyzingUntil));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureHint", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmTemperatureHint);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureInstruction", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmTemperatureInstruction);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperatureLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmTemperatureLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmTemperaturePending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmTemperaturePending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWateranalysingUntil", ch.ChannelType));
										if (sp is object)
										{
											if (plant.VdmWaterAnalyzingUntil is object)
											{
												sp.SendValue(DateTime.Parse(plant.VdmWaterAnalyzingUntil));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterCycle", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmWaterCycle);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterInstruction", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmWaterInstruction);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmWaterLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantVdmWaterPending", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(plant.VdmWaterPending);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationCheckedAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.WcdCalibrationCheckedAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.WcdCalibrationCheckedAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationEndedAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.WcdCalibrationEndedAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.WcdCalibrationEndedAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "PlantWcdCalibrationStartedAt", ch.ChannelType));
										if (sp is object)
										{
											if (plant.WcdCalibrationStartedAt is object)
											{
												sp.SendValue(DateTime.Parse(plant.WcdCalibrationStartedAt));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}
								}
							}
						}
					}
				}

				// devices
				if (allDevices is object)
				{
					if (allDevices.device is object)
					{
						// Same pairing for devices: each returned device is matched against DEVICE
						// channels by DeviceId.
						foreach (Device device in allDevices.device)
						{
							foreach (KoubachiChannel ch in _Property_Channels.Values)
							{
								if (ch.ChannelType == ChannelType.DEVICE && ch.DeviceId == device.Id)
								{
									SharedProperty sp;

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevAssociatedSince", ch.ChannelType));
										if (sp is object)
										{
											if (device.AssociatedSince is object)
											{
												sp.SendValue(DateTime.Parse(device.AssociatedSince));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevId", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.Id);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLastTransmission", ch.ChannelType));
										if (sp is object)
										{
											if (device.LastTransmission is object)
											{
												sp.SendValue(DateTime.Parse(device.LastTransmission));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightPollingInterval", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.LightPollingInterval);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightReadingTime", ch.ChannelType));
										if (sp is object)
										{
											if (device.RecentLightReadingTime is object)
											{
												sp.SendValue(DateTime.Parse(device.RecentLightReadingTime));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevLightSiValue", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.RecentLightReadingSiValue);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevNextTransmission", ch.ChannelType));
										if (sp is object)
										{
											if (device.NextTransmission is object)
											{
												sp.SendValue(DateTime.Parse(device.NextTransmission));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevProductType", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.HardwareProductType);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilmoistureReadingTime", ch.ChannelType));
										if (sp is object)
										{
											if (device.RecentSoilmoistureReadingTime is object)
											{
												sp.SendValue(DateTime.Parse(device.RecentSoilmoistureReadingTime));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilmoistureSiValue", ch.ChannelType));
										// The moisture text is normalized before parsing: " %" is
										// removed and a comma becomes a point, so "42,5 %" parses
										// as 42.5 under en-US. AllowDecimalPoint alone rejects
										// signs, spaces and thousands separators, and a failed
										// parse sends nothing. A null reading makes Replace throw
										// into the catch.
										if (double.TryParse(device.RecentSoilmoistureReadingValue.Replace(" %", "").Replace(",", "."), NumberStyles.AllowDecimalPoint, CultureInfo.CreateSpecificCulture("en-US"), out double value))
										{
											if (sp is object)
											{
												sp.SendValue(value);
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperaturePollingInterval", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.TemperaturePollingInterval);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperatureReadingTime", ch.ChannelType));
										if (sp is object)
										{
											if (device.RecentTemperatureReadingTime is object)
											{
												sp.SendValue(DateTime.Parse(device.RecentTemperatureReadingTime));
											}
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevTemperatureSiValue", ch.ChannelType));
										if (sp is object)
										{
											// The SI temperature value is in kelvin. Subtracting
											// 273.15 and rounding to 2 places gives Celsius, so
											// 295.65 becomes 22.5.
											sp.SendValue(Math.Round(device.RecentTemperatureReadingSiValue - 273.15, 2));
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									try
									{
										sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevVirtualBatteryLevel", ch.ChannelType));
										if (sp is object)
										{
											sp.SendValue(device.VirtualBatteryLevel);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Koubachi Error: " + ex.Message);
										_SPOutDebug.SendValue(ex.Message);
									}

									// Extra readings are fetched only for channels configured as
									// HOME_PLUS or PROF that list at least one plant id. The first
									// id in PlantIds is used.
									if (ch.ProductType is ProductType.HOME_PLUS || ch.ProductType is ProductType.PROF)
									{
										if (ch.PlantIds.Count > 0)
										{
											// A third API call for each qualifying device, made
											// inside the device loop. A false result skips these
											// readings silently.
											if (Koubachi.GetLatestReadings(ch.PlantIds[0].ToString(), out response, out readings))
											{
												try
												{
													// Only the first device entry of the readings
													// response is examined. The whole block shares one
													// try, so an exception on one reading, such as an
													// unreadable read_at, stops the remaining readings
													// for this device.
													if (readings.device.Count > 0)
													{
														foreach (LatestReading rd in readings.device[0].LatestReadings)
														{
															// Soil temperature gets the same kelvin-to-Celsius
															// conversion as the air value, and its reading time
															// is parsed with the current culture.
															if (rd.sensor_class == "temperature-soil")
															{
																sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilTemperatureValue", ch.ChannelType));
																if (sp is object)
																{
																	sp.SendValue(Math.Round(rd.si_value - 273.15, 2));
																}

																sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevSoilTemperatureReadingTime", ch.ChannelType));
																if (sp is object)
																{
																	sp.SendValue(DateTime.Parse(rd.read_at));
																}
															}

															// The infrared ratio is sent unconverted. For a
															// HOME_PLUS channel the infrared points were never
															// created, so the lookups return null and nothing is
															// sent.
															if (rd.sensor_class == "infrared_ratio-air")
															{
																sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevIrValue", ch.ChannelType));
																if (sp is object)
																{
																	sp.SendValue(rd.si_value);
																}

																sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "DevIrReadingTime", ch.ChannelType));
																if (sp is object)
																{
																	sp.SendValue(DateTime.Parse(rd.read_at));
																}
															}
														}
													}
												}
												catch (Exception ex)
												{
													SimpleTrace.Error("Koubachi Error: " + ex.Message);
													_SPOutDebug.SendValue(ex.Message);
												}
											}
										}
									}
								}
							}

						}
					}
				}

				// Sent whenever the outer block completes, even if individual fields failed and
				// were reported above.
				_SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " / " + DateTime.Now.ToLongTimeString() + ": Update done.");
			}
			catch (Exception e)
			{
				// Reached when a fetch or anything outside the per-field try blocks throws. That
				// includes calling Update while the client is still null, before InitKoubachi has
				// run.
				SimpleTrace.Error("Koubachi Update Error: " + e.Message);
				_SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " / " + DateTime.Now.ToLongTimeString() + ": Update Error." + Environment.NewLine + e.Message);
			}
		}

		#endregion

		/// <summary>
		/// Returns true unconditionally, marking this component as a connection component.
		/// </summary>
		public override Boolean IsConnection()
		{
			return true;
		}
	}
}
