/*
 * Runs an alarm indicator as a state machine held in _AlarmState. The state moves between not
 * triggered, triggered, confirmed and ended as fault and confirmation signals arrive on the shared
 * properties Alarmmeldung and Quittierung. Which acknowledgements are required comes from the
 * ConfirmAlarmTriggered and ConfirmAlarmEnded properties, which SetConfirmType folds into the
 * _ConfirmType flags. After each transition the state is pushed to the view model. The view model
 * can send back a state of its own, which replaces _AlarmState and, when SendAlarmConfirmation is
 * set, is echoed as true or false on Quittierung. Acoustic alarm and wave file inputs are passed
 * on to the view as command packets.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmIndicator;
using Sydefen.Definitions.DataPoint;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.AlarmIndicator
{

	public class AlarmIndicatorComponent : SydefenVisibleComponent
	{
		public AlarmIndicatorComponent()
		{
			IsLockable = true;
			HasTextColorSp = true;
		}

		/// <summary>
		/// The level of the Alarmmeldung input that counts as a fault (see SpReceived_Alarm).
		/// </summary>
		public bool _Property_FaultState
		{
			get { return (bool)GetValue("FaultState"); }
			set { SetValue("FaultState", value); }
		}

		/// <summary>
		/// When true, each fault value asks the view to show this component's page.
		/// </summary>
		public bool _Property_ChangePage
		{
			get { return (bool)GetValue("ChangePage"); }
			set { SetValue("ChangePage", value); }
		}

		/// <summary>
		/// Backed by the property SendAlarmConfirmation: when true, states coming back from the
		/// view model are echoed on the Quittierung point.
		/// </summary>
		public bool _Property_SendAlarmConfirm
		{
			get
			{
				return (bool)GetValue ("SendAlarmConfirmation");
			}
			set
			{
				SetValue ("SendAlarmConfirmation", value);
			}
		}

		/// <summary>
		/// Maps to the CONFIRM_ALARM_TRIGGERED flag: the start of an alarm must be acknowledged.
		/// </summary>
		public bool ConfirmAlarmTriggered
		{
			get { return (bool)GetValue ("ConfirmAlarmTriggered"); }
			set { SetValue ("ConfirmAlarmTriggered", value); }
		}

		/// <summary>
		/// Maps to the CONFIRM_ALARM_ENDED flag: the end of an alarm must be acknowledged as well.
		/// </summary>
		public bool ConfirmAlarmEnded
		{
			get { return (bool)GetValue ("ConfirmAlarmEnded"); }
			set { SetValue ("ConfirmAlarmEnded", value); }
		}

		public bool RespectVisibleRight
		{
			get { return (bool)GetValue ("RespectVisibleRight"); }
			set { SetValue ("RespectVisibleRight", value); }
		}
		
		/// <summary>
		/// Input for the fault signal; its receive handler drives the ERROR and NO_ERROR
		/// transitions.
		/// </summary>
		private SharedProperty _SPInAlarm;
		/// <summary>
		/// Used both ways: incoming true values confirm the alarm, and CheckSendConfirm writes the
		/// view model's confirmation state back to it.
		/// </summary>
		private SharedProperty _SPInConfirm;
		/// <summary>
		/// Current state of the state machine; changed by UpdateAlarmState and overwritten by
		/// states that come from the view model.
		/// </summary>
		private AlarmIndicatorStates _AlarmState;
		
		/// <summary>
		/// Bit flags built by SetConfirmType from the two confirm properties. UpdateAlarmState only
		/// reads these flags, so they must be refreshed whenever either property changes.
		/// </summary>
		private ConfirmTypeEnum _ConfirmType;
		/// <summary>
		/// Events fed to UpdateAlarmState: a fault level, a non-fault level, and a true
		/// confirmation.
		/// </summary>
		private enum TransitionTriggers
		{
			ERROR,
			NO_ERROR,
			CONFIRMATION
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			AddProperty ("FaultState", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_NONE, true);
			AddProperty ("ChangePage", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_CATEGORY_OPERANDUMDYNAMISCH, true);
			AddProperty ("SendAlarmConfirmation", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_NONE, false);

			_SPInAlarm = SharedProperties.AddSharedProperty (GetID, "Alarmmeldung", new[] {typeof(bool), typeof(DataPointBooleanValue )}, SpReceived_Alarm,  null, true, true);
			_SPInConfirm = SharedProperties.AddSharedProperty (GetID, "Quittierung", typeof(bool), new[] {typeof(bool), typeof(DataPointBooleanValue)}, SpReceived_Confirm,  null, true, false);
			SharedProperty sp = SharedProperties.AddSharedProperty (GetID, "SpInAcousticAlarmBySp", new[] {typeof(bool), typeof(DataPointBooleanValue )}, SpReceived_AcousticAlarmBySp,  null, true, false);
			SharedProperties.AddSharedProperty (GetID, "SpInWaveFileName", new[] {typeof(string)}, SpReceived_WaveFileName, null, true, false);

			AddProperty ("ConfirmAlarmTriggered", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_NONE, true);
			AddProperty ("ConfirmAlarmEnded", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_NONE, false);
			AddProperty ("RespectVisibleRight", typeof(bool), (ushort)PropertyAttributeTable.ATTRIBUTE_CATEGORY_OPERANDUMDYNAMISCH,true);

			AdditionalComponentInfo = "LoadViewModelAtStartup";

			// Derives the confirm flags from the property values as they stand right after
			// registration.
			SetConfirmType();
		}

        public override void AfterLoad()
        {
            base.AfterLoad();

			// Run again after loading, because the loaded values of the confirm properties replace
			// those seen during InitStaticProperties.
			SetConfirmType();
        }

        /// <summary>
        /// The base result is kept only for names not handled below; for the listed properties the
        /// result of the specific trigger replaces it.
        /// </summary>
        public override bool TriggerValue (string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool rc = base.TriggerValue (sInternalPropertyName, value, ref errorMessage);

			switch (sInternalPropertyName)
			{
				case "FaultState":
					rc = TriggerFaultState (value);
					break;
				case "ChangePage":
					rc = TriggerChangePage (value, ref errorMessage);
					break;
				case "SendAlarmConfirmation":
					rc = TriggerSendAlarmConfirm (value, ref errorMessage);
					break;
				case "ConfirmAlarmEnded":
					rc = TriggerConfirmAlarmEnded (value);
					break;
				case "ConfirmAlarmTriggered":
					rc = TriggerConfirmAlarmTriggered (value);
					break;
				case "RespectVisibleRight":
					rc = TriggerRespectVisibleRight (value);
					break;
			}

			return rc;
		}

		private bool TriggerRespectVisibleRight (object Value)
		{
			bool rc = true;
			try 
			{
				bool respectVisibleRight = (bool)Value;
				RespectVisibleRight = respectVisibleRight;			
			}	
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return rc;
		}

		private bool TriggerConfirmAlarmEnded(object value)
		{
			bool rc = true;
			try 
			{
				// The value is converted rather than cast, so inputs that are not bools can still
				// be accepted; if the conversion throws, false is returned.
				ConfirmAlarmEnded = value.ConvertToBooleanDotNetType ();
				// Keeps _ConfirmType in step with the new value so that later transitions use it.
				SetConfirmType ();
			}	
			catch (Exception ex)
			{
				rc = false;
				SimpleTrace.Error (ex.ToString ());
			}
			return rc;
		}

		private bool TriggerConfirmAlarmTriggered(object value)
		{
			bool rc = true;
			try 
			{
				ConfirmAlarmTriggered = value.ConvertToBooleanDotNetType ();
				SetConfirmType ();
			}	
			catch (Exception ex)
			{
				rc = false;
				SimpleTrace.Error (ex.ToString ());
			}
			return rc;
		}

		/// <summary>
		/// A value that is not a boxed bool makes the cast throw, which is logged and returns
		/// false; TriggerChangePage and TriggerFaultState behave the same way.
		/// </summary>
		private bool TriggerSendAlarmConfirm (object Value, ref string ErrorMessage)
		{
			bool rc = false;

			try
			{
				_Property_SendAlarmConfirm = (bool)Value;
				rc = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error (ex.ToString ());
			}

			return rc;
		}

		public bool TriggerChangePage (object Value, ref string ErrorMessage)
		{
			bool rc = false;

			try
			{
				_Property_ChangePage = (bool)Value;
				rc = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error (ex.ToString ());
			}

			return rc;
		}

		public bool TriggerFaultState (object Value)
		{
			bool rc = false;

			try
			{
				_Property_FaultState = (bool)Value;
				rc = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error (ex.ToString ());
			}

			return rc;
		}
		
		/// <summary>
		/// Applies one trigger to _AlarmState according to the confirm flags. With both flags set,
		/// a full cycle runs: ERROR leads to ALARM_TRIGGERED, CONFIRMATION to ALARM_CONFIRMED,
		/// NO_ERROR to ALARM_CONFIRMED_NOT_TRIGGERED, and CONFIRMATION to ALARM_ENDED_CONFIRMED.
		/// With NONE, ERROR from ALARM_NOT_TRIGGERED goes straight to ALARM_CONFIRMED, and NO_ERROR
		/// then goes to ALARM_ENDED_CONFIRMED. A _ConfirmType matching none of the cases leaves the
		/// state unchanged.
		/// </summary>
		private void UpdateAlarmState(TransitionTriggers trigger){
			switch (_AlarmState){
				case AlarmIndicatorStates.ALARM_NOT_TRIGGERED:
					switch (trigger){
						case TransitionTriggers.CONFIRMATION:
							//Nothing to do
							break;
						case TransitionTriggers.ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
							}
							break;
						case TransitionTriggers.NO_ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED_NOT_TRIGGERED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_ENDED_CONFIRMED;
									break;
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED_NOT_TRIGGERED;
									break;
							}
							break;
					}
					break;
				// An alarm still waiting for its start acknowledgement. A confirmation moves it to
				// ALARM_CONFIRMED, while an end of fault jumps to a state that depends on whether
				// the end must be acknowledged too.
				case AlarmIndicatorStates.ALARM_TRIGGERED:
					switch(trigger){
						case TransitionTriggers.ERROR:
							//Nothing to do
							break;
						case TransitionTriggers.CONFIRMATION:
							_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED;
							break;
						// If the fault ends before it is acknowledged, NONE or
						// CONFIRM_ALARM_TRIGGERED alone counts the alarm as done. Any setting that
						// includes CONFIRM_ALARM_ENDED waits in ALARM_CONFIRMED_NOT_TRIGGERED for
						// one confirmation.
						case TransitionTriggers.NO_ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_ENDED_CONFIRMED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED_NOT_TRIGGERED;
									break;
							}
							break;
					}
					break;
				case AlarmIndicatorStates.ALARM_CONFIRMED:
					switch(trigger){
						case TransitionTriggers.CONFIRMATION:
							//Nothing to do
							break;
						case TransitionTriggers.NO_ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_ENDED_CONFIRMED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED_NOT_TRIGGERED;
									break;
							}
							break;
						case TransitionTriggers.ERROR:
							// A new fault event while already confirmed re-raises the alarm only
							// when the start of an alarm must be acknowledged.
							if ((_ConfirmType & ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED) == ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED)
								_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
							break;
					}
					break;
				// The fault has ended but still needs an acknowledgement; only a confirmation
				// completes the cycle.
				case AlarmIndicatorStates.ALARM_CONFIRMED_NOT_TRIGGERED:
					switch(trigger){
						case TransitionTriggers.NO_ERROR:
							//Nothing to do
							break;
						case TransitionTriggers.CONFIRMATION:
							_AlarmState = AlarmIndicatorStates.ALARM_ENDED_CONFIRMED;
							break;
						case TransitionTriggers.ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
									// With no acknowledgements required a renewed fault goes
									// to ALARM_CONFIRMED, as from ALARM_NOT_TRIGGERED.
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
							}
							break;
					}
					break;
				// Resting state after a completed cycle; only a new fault leaves it, with the same
				// choice of target state as from ALARM_NOT_TRIGGERED.
				case AlarmIndicatorStates.ALARM_ENDED_CONFIRMED:
					switch(trigger){
						case TransitionTriggers.ERROR:
							switch (_ConfirmType){
								case ConfirmTypeEnum.NONE:
								case ConfirmTypeEnum.CONFIRM_ALARM_ENDED:
									_AlarmState = AlarmIndicatorStates.ALARM_CONFIRMED;
									break;
								case ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED:
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
								case (ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED | ConfirmTypeEnum.CONFIRM_ALARM_ENDED):
									_AlarmState = AlarmIndicatorStates.ALARM_TRIGGERED;
									break;
							}
							break;
						case TransitionTriggers.CONFIRMATION:
						case TransitionTriggers.NO_ERROR:
							//Nothing to do
							break;
					}
					break;
			}
		}

		/// <summary>
		/// A value is treated as a fault when it equals FaultState: with FaultState false, an
		/// incoming false is the fault and true clears it. Values that are not booleans are
		/// ignored, with no state change and no view update.
		/// </summary>
		private void SpReceived_Alarm (object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if(value.IsBoolean()){
					if(_Property_FaultState == value.ConvertToBooleanDotNetType()){//Alarm Flag is ON
						//If Alarm Indicator is set to SwitchPage, choose Page on Error
						SwitchPage ();
						UpdateAlarmState(TransitionTriggers.ERROR);
					} else {
						UpdateAlarmState(TransitionTriggers.NO_ERROR);
					}
					SendDataToViewModel();
				}
			}
			catch(Exception ex){
				SimpleTrace.Error (ex.ToString ());
			}
		}

		/// <summary>
		/// Asks the view to open the page derived from this component's ID, without a login dialog
		/// and with RespectVisibleRight passed along.
		/// </summary>
		private void SwitchPage ()
		{
			if (_Property_ChangePage)
			{
				AlarmSwitchPageCommandPacket packet = new AlarmSwitchPageCommandPacket ();
				packet.ID = ID;
				packet.PageID = ID.ToPageID();
				packet.WithLoginDialog = false;
				packet.RespectVisibleRight = this.RespectVisibleRight;
				LayerCommunicationFacade.Singleton.SendCommandToView (packet);
			}
		}

		/// <summary>
		/// Only a true value acts; a false on Quittierung changes neither the state nor the view.
		/// </summary>
		private void SpReceived_Confirm(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if(value.IsBoolean()){
					if(value.ConvertToBooleanDotNetType()){//Confirm Flag is ON
						UpdateAlarmState(TransitionTriggers.CONFIRMATION);
						SendDataToViewModel();
					}

				}
			}
			catch(Exception ex){
				SimpleTrace.Error (ex.ToString ());
			}
		}

		private void SpReceived_WaveFileName(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// A null value is ignored; any other value is sent in its string form.
				if(value == null){
					return;
				}

				AlarmIndicatorWaveFileNameCommand packet = new AlarmIndicatorWaveFileNameCommand (ID);
				packet.WaveFileName = value.ToString ();
				SendCommandToView (packet);
			}
			catch(Exception ex)
			{
				SimpleTrace.DebugError (ex.ToString ());
			}
		}
		
		private void SpReceived_AcousticAlarmBySp (object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if(value.IsBoolean()){
					
					bool acoustic = value.ConvertToBooleanDotNetType ();

					AlarmIndicatorCommand packet = new AlarmIndicatorCommand ();
					packet.ID = ID;
					packet.AcousticBySp = acoustic;
					SendCommandToView (packet);
				}
			}
			catch(Exception ex){
				SimpleTrace.Error(ex.ToString());
			}
		}
		
		/// <summary>
		/// The state from the view model replaces the local state first, before the confirm output
		/// is written and the packet is passed on to the view.
		/// </summary>
		public override void DataReceivedFromViewModel(SydefenDataPacket value)
		{
			base.DataReceivedFromViewModel (value);
			
			try
			{
				AlarmIndicatorTCDP packet = value as AlarmIndicatorTCDP;
				if(packet != null){
					_AlarmState = packet.AlarmState;					
					CheckSendConfirm(_AlarmState);
					SendDataToView(packet);
				}
			}
			catch(Exception ex){
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Does nothing unless SendAlarmConfirmation is set. It then writes true for the two
		/// confirmed states and false for every other state, so, for example,
		/// ALARM_CONFIRMED_NOT_TRIGGERED sends false.
		/// </summary>
		private void CheckSendConfirm (AlarmIndicatorStates AlarmState)
		{
			if (_Property_SendAlarmConfirm)
			{
				if (AlarmState == AlarmIndicatorStates.ALARM_CONFIRMED || AlarmState == AlarmIndicatorStates.ALARM_ENDED_CONFIRMED)
				{
					_SPInConfirm.SendValue (true);
				}
				else
				{
					_SPInConfirm.SendValue (false);
				}
			}
		}

		/// <summary>
		/// Builds the current value for a client, including visibility, from _AlarmState alone; no
		/// transition is applied.
		/// </summary>
		public override SydefenDataPacket GetActualValue (int ClientId)
		{
			AlarmIndicatorTCDP packet = new AlarmIndicatorTCDP (GetID());
			SetVisibility (packet);

			packet.AlarmState = _AlarmState;
			
			return packet;
		}

		/// <summary>
		/// Sends the state after each transition; unlike GetActualValue, it sets no visibility.
		/// </summary>
		private void SendDataToViewModel(){
			AlarmIndicatorTCDP packet = new AlarmIndicatorTCDP();
			packet.ID = ID;
			packet.AlarmState = _AlarmState;
			SendDataToView(packet);
		}

		/// <summary>
		/// Sets or clears each flag separately, so both properties true give
		/// CONFIRM_ALARM_TRIGGERED | CONFIRM_ALARM_ENDED, and both false clear the two flags.
		/// </summary>
		private void SetConfirmType(){
			if (ConfirmAlarmEnded){
				_ConfirmType |= ConfirmTypeEnum.CONFIRM_ALARM_ENDED;
			} else {
				_ConfirmType &= ~ConfirmTypeEnum.CONFIRM_ALARM_ENDED;
			}

			if(ConfirmAlarmTriggered){
				_ConfirmType |= ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED;
			} else {
				_ConfirmType &= ~ConfirmTypeEnum.CONFIRM_ALARM_TRIGGERED;
			}
		}
	}
}
