/*
 * Drives an animation in the view from three incoming shared properties: a forward run flag, a
 * backward run flag and a speed value. A single AnimatorTCDP held in _ActualState is the
 * component's state; each handler changes it and sends it to the view, and GetActualValue returns
 * it too. AnimatorCalculator turns a speed into a timer interval, a direction and a frame rate,
 * and the frame rate is published, rounded, on SpCurrentPicturesPerSecond. The configuration
 * properties are registered with defaults in InitStaticProperties and copied into the calculator
 * after load, and four of them are also passed on when triggered. Init depends on the calculator
 * and the outgoing shared property, so it must run after both exist.
 */
using System;
using Sydefen.Component.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Utils.Animator;
using Sydefen.Utils.Conversion;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Animator;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;


namespace Sydefen.ComponentProvider.Components.Animator
{
	/// <summary>
	/// Animator component.
	/// </summary>
	public class AnimatorComponent : SydefenVisibleComponent
	{
		#region Fields

		/// <summary>
		/// Created in InitStaticProperties, so every handler and Init rely on that having run
		/// first.
		/// </summary>
		AnimatorCalculator _animatorCalculator;
		/// <summary>
		/// Replaced completely by Init; the speed and run handlers only change its fields.
		/// </summary>
		AnimatorTCDP _ActualState;
		/// <summary>
		/// Outgoing frame rate, sent as a number rounded to whole frames, or as null while the
		/// speed is undefined.
		/// </summary>
		SharedProperty SpCurrentPicturesPerSecond;

		#endregion


		#region Properties

		/// <summary>
		/// Minimum value.
		/// </summary>
		public double MinValue
        {
			get
            {
				// Unboxing cast: the stored value must be a double, which the registration in
				// InitStaticProperties ensures (default -10).
				return (double)GetValue("MinValue");
            }
			set
            {
				SetValue("MinValue", value);
            }
        }

		/// <summary>
		/// Maximum value
		/// </summary>
		public double MaxValue
        {
			get
            {
				return (double)GetValue("MaxValue");
            }
			set
            {
				SetValue("MaxValue", value);
            }
        }

		/// <summary>
		/// Default speed
		/// </summary>
		public double DefaultSpeed
        {
			get
            {
				return (double)GetValue("DefaultSpeed");
            }
			set
            {
				SetValue("DefaultSpeed", value);
            }
        }

		/// <summary>
		/// Maximum speed
		/// </summary>
		public double MaxSpeed
        {
			get
            {
				return (double)GetValue("MaxSpeed");
            }
			set
            {
				SetValue("MaxSpeed", value);
            }
        }

		/// <summary>
		/// Minimum speed
		/// </summary>
		public double MinSpeed
        {
			get
            {
				return (double)GetValue("MinSpeed");
            }
			set
            {
				SetValue("MinSpeed", value);
            }
        }

		/// <summary>
		/// Ticks
		/// </summary>
		public double Ticks
        {
			get
            {
				return (double)GetValue("Ticks");
            }
			set
            {
				SetValue("Ticks", value);
            }
        }

		#endregion

		#region overwritten methods

		/// <summary>
		/// Inits the static properties
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Defaults: values from -10 to 10, default speed 5, speeds from -20 to 20, and 20
			// ticks.
			AddProperty("MinValue", typeof(double), 0, -10d);
			AddProperty("MaxValue", typeof(double), 0, 10d);
			AddProperty("DefaultSpeed", typeof(double), 0, 5d);
			AddProperty("MaxSpeed", typeof(double), 0, 20d);
			AddProperty("MinSpeed", typeof(double), 0, -20d);
			AddProperty("Ticks", typeof(double), 0, 20d);

			// The three incoming properties each go to their own handler; booleans arrive as bool
			// or DataPointBooleanValue, and the speed as double or DataPointValue.
			SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpIsRunning", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpIsRunningForwardReceivedHandler), null, true, false);
			SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpSetSpeed", new Type[] { typeof(double), typeof(DataPointValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpSetSpeedReceivedHandler), null, true, false);
			SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpIsRunningBackward", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpIsRunningBackwardRecievedHandler), null, true, false);
			// Must be assigned before Init, because Init sends on it immediately.
			SpCurrentPicturesPerSecond = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "SpCurrentPicturesPerSecond", typeof(int), null, true);

			// At this point the calculator gets the registered defaults; AfterLoad overwrites them
			// with the loaded settings.
			_animatorCalculator = new AnimatorCalculator(MinValue, MaxValue, MaxSpeed, DefaultSpeed);
			Init();
		}

		/// <summary>
		/// Initialises the component after all components are loaded
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			// Loaded settings replace the defaults from InitStaticProperties; MinSpeed and Ticks
			// are not copied here.
			_animatorCalculator.MinValue = MinValue;
			_animatorCalculator.MaxValue = MaxValue;
			_animatorCalculator.MaxSpeed = MaxSpeed;
			_animatorCalculator.DefaultSpeed = DefaultSpeed;
			// Rebuilds _ActualState from the updated calculator, so any earlier state is dropped
			// and the state becomes undefined again.
			Init();
		}

		/// <summary>
		/// After turning on all components
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			
			// Sends the current state once every component is on, so the view starts from the
			// values prepared in Init.
			SendDataPacketToView(AnimatorDataPacketAction.Init, null);
		}

		/// <summary>
		/// Called if the simulation is turned off.
		/// </summary>
		public override void SimulationOff()
		{
			base.SimulationOff();
		}

		#endregion

		#region methods handling the state

		/// <summary>
		/// Initialisation of the state.
		/// </summary>
		private void Init()
		{
			try
			{
				// A fresh state is undefined and stopped, with the calculator's default interval
				// and its current direction.
				_ActualState = new AnimatorTCDP(GetID())
				{
					IsUndefined = true,
					IsRunning = false,
					TimerInterval = _animatorCalculator.GetDefaultTimerInterval(),
					Direction = _animatorCalculator.Direction,
				};

				// Math.Round with 0 digits rounds a midpoint to the even number: 2.5 frames per
				// second is published as 2, and 3.5 as 4.
				SpCurrentPicturesPerSecond.SendValue(Math.Round(_animatorCalculator.CurrentFramesPerSecond, 0));
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void SpSetSpeedReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
		{
			
			try
			{
				// A null result means the input could not be read as a number, and the state is
				// then marked undefined below.
				object newValueValue = SydefenValueConverter.ConvertToNumericDotNetType(value);

				// The speed is limited to the MinValue to MaxValue range: with the defaults, 15
				// becomes 10 and -12 becomes -10.
				if (newValueValue != null)
				{
					//is value below the minimum?
					if (Convert.ToDouble(newValueValue) < MinValue)
						newValueValue = MinValue;

					//is value above the maximum?
					if (Convert.ToDouble(newValueValue) > MaxValue)
						newValueValue = MaxValue;

					// The ID is set again on each update before the state goes out.
					_ActualState.ID = GetID();
					_ActualState.IsUndefined = false;
					// The frame rate is read only after GetTimerInterval has been called with the
					// new speed.
					_ActualState.TimerInterval = _animatorCalculator.GetTimerInterval(Convert.ToDouble(newValueValue));
					SpCurrentPicturesPerSecond.SendValue(Math.Round(_animatorCalculator.CurrentFramesPerSecond, 0));
					//calc the direction only at change
					_ActualState.Direction = _animatorCalculator.GetDirection(Convert.ToDouble(newValueValue));
					// An interval of 0 stops the animation; any other interval runs it, in the
					// direction set just above.
					if(_ActualState.TimerInterval == 0)
						_ActualState.IsRunning = false;
					else
						_ActualState.IsRunning = true;
				}
				else
				{
					// Only the undefined flag changes; the interval, direction and running state
					// keep their last values, while the frame rate goes out as null.
					_ActualState.IsUndefined = true;
					SpCurrentPicturesPerSecond.SendValue(null);
				}

				// The state is sent in both branches, so the view also learns that it has become
				// undefined.
				SendDataPacketToView(AnimatorDataPacketAction.SetTimerIntervalAndDirection, null);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Running backward ignores the last speed: it restores the default interval and forces the
		/// Backward direction, while the received bool starts or stops the animation.
		/// </summary>
		private void SpIsRunningBackwardRecievedHandler(object value, DateTime timeStamp, SharedProperty sp)
		{
			try
			{
				bool newValueValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

				_ActualState.ID = GetID();
				_ActualState.IsUndefined = false;
				_ActualState.IsRunning = newValueValue;
				_ActualState.TimerInterval = _animatorCalculator.GetDefaultTimerInterval();
				_ActualState.Direction = AnimationDirection.Backward;
				// The state is sent to the view before the frame rate is published, unlike in the
				// speed handler.
				SendDataPacketToView(AnimatorDataPacketAction.SetIsRunning, null);
				SpCurrentPicturesPerSecond.SendValue(Math.Round(_animatorCalculator.CurrentFramesPerSecond, 0));

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Mirror of the backward handler with the Forward direction; the later of the two messages
		/// decides the direction.
		/// </summary>
		private void SpIsRunningForwardReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
		{
			
			try
			{
				bool newValueValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

				_ActualState.ID = GetID();
				_ActualState.IsUndefined = false;
				_ActualState.IsRunning = newValueValue;
				_ActualState.TimerInterval = _animatorCalculator.GetDefaultTimerInterval();
				_ActualState.Direction = AnimationDirection.Forward;
				SendDataPacketToView(AnimatorDataPacketAction.SetIsRunning, null);
				SpCurrentPicturesPerSecond.SendValue(Math.Round(_animatorCalculator.CurrentFramesPerSecond, 0));
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Sends _ActualState as it stands; the packet is the state field itself, not one built for
		/// this call.
		/// </summary>
		private void SendDataPacketToView(AnimatorDataPacketAction Action, object param = null)
		{
			AnimatorTCDP DataPacket = _ActualState;
			SendDataToView(DataPacket);
		}

		#endregion
		#region methods for trigger values.

		/// <summary>
		/// Called when a property should be triggered.
		/// </summary>
		/// <param name="sInternalPropertyName">Property internal name.</param>
		/// <param name="value">New value.</param>
		/// <param name="errorMessage">error message</param>
		/// <returns>true on success.</returns>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The specific handlers below run only when the base call reports failure; an unknown
			// name returns the base result.
			bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!success)
			{
				if (sInternalPropertyName.Equals("MinValue"))
				{
					success = TriggerMinValue(value, ref errorMessage);
				}
				else if (sInternalPropertyName.Equals("MaxValue"))
				{
					success = TriggerMaxValue(value, ref errorMessage);
				}
				else if (sInternalPropertyName.Equals("DefaultSpeed"))
				{
					success = TriggerDefaultSpeed(value, ref errorMessage);
				}
				else if (sInternalPropertyName.Equals("MaxSpeed"))
				{
					success = TriggerMaxSpeed(value, ref errorMessage);
				}
				else if (sInternalPropertyName.Equals("MinSpeed"))
				{
					success = TriggerMinSpeed(value, ref errorMessage);
				}
				else if (sInternalPropertyName.Equals("Ticks"))
				{
					success = TriggerTicks(value, ref errorMessage);
				}
			}

			return success;
		}

		private bool TriggerTicks(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				Ticks = newValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}
		private bool TriggerMinSpeed(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				MinSpeed = newValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}
		private bool TriggerMaxSpeed(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				MaxSpeed = newValue;
				// The calculator is updated directly, but _ActualState is not rebuilt, so the new
				// limit takes effect at the next speed or run message.
				_animatorCalculator.MaxSpeed = newValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}

		private bool TriggerMaxValue(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				MaxValue = newValue;
				// The value read back through the property is passed to the calculator, so both
				// hold the same number.
				_animatorCalculator.MaxValue = MaxValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}

		private bool TriggerMinValue(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				MinValue = newValue;
				// A new MinValue also changes the lower limit used to clamp incoming speeds in
				// SpSetSpeedReceivedHandler.
				_animatorCalculator.MinValue = MinValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}




		private bool TriggerDefaultSpeed(object value, ref string errMsg)
		{
			bool bSuccess = true;
			try
			{
				double newValue = Convert.ToDouble(value);
				DefaultSpeed = newValue;
				_animatorCalculator.DefaultSpeed = newValue;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				errMsg = ex.Message;
				bSuccess = false;
			}
			return bSuccess;
		}

		#endregion
		#region methods to send the state to the view


		/// <summary>
		/// Called on initial needs from the view.
		/// </summary>
		/// <param name="ClientId">id of the client.</param>
		/// <returns>The current state.</returns>
		public override SydefenDataPacket GetActualValue(int ClientId)
		{
			// Visibility is refreshed only in the editor with simulation on, or on the server; in
			// any other case the state is returned as it was last set.
			if (AppFunctions.IsEditor() && ComponentModelFacade.Singleton.IsSimulationOn())
        	{
				SetVisibility(_ActualState); 
			}
			else if (AppFunctions.IsServer())
			{
				SetVisibility(_ActualState);
			}
			return _ActualState;
		}
		#endregion

		public override void Dispose()
		{
			base.Dispose();
		}

	}
}
