/*
 * Links an animated controller view to two incoming shared properties, InputValue and Value, and
 * to a Locked setting. Each incoming shared-property value and each AnimatedControllerTCDP from
 * the view updates the cached fields and then pushes a full snapshot of them to the view through
 * SendDataToViewModel. The lock state lives in _LockInput. It is taken from Locked in AfterLoad,
 * from the lock shared property, and from a triggered Locked value, and it is announced alone once
 * all components are on. GetActualValue builds the same snapshot, flagged as a request answer.
 */
using Sydefen.Component.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.AnimatedController;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using System;

namespace Sydefen.ComponentProvider.Components.AnimatedController
{
    class AnimatedControllerComponent : SydefenVisibleComponent
    {
		#region fields
		/// <summary>
		/// Last controller value, from the Value shared property or from the view; null means no
		/// value yet, or a null was received.
		/// </summary>
		private double? _Value = default;
		private bool _LockInput;
		/// <summary>
		/// True while the latest update came from InputValue, and cleared when a Value arrives, so
		/// the view can tell which of the two numbers is current.
		/// </summary>
		private bool _bStatusInputValueReceived;
        private double? _StatusInputValue;

        private SharedProperty _SPLockInput;
		private SharedProperty _SPInputValue;
		private SharedProperty _SPValue;
		/// <summary>
		/// Set from the view's packet, and reset to false whenever either shared property delivers
		/// a value.
		/// </summary>
		private bool _ValueFromView = false;
		#endregion

		#region construction
		public AnimatedControllerComponent() : base()
        {
            IsLockable = true;
        }
        #endregion

        #region properties
        public bool Locked
        {
            get
            {
                return (bool)GetValue("Locked");
            }
            set
            {
                SetValue("Locked", value);
            }
        }
        #endregion

        #region framework methods
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // InputValue has no outgoing type here, so it only feeds InputValueReceived; int,
            // double, float and DataPointValue inputs are accepted.
            _SPInputValue = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "InputValue", new Type[] { typeof(int), typeof(double), typeof(float), typeof(DataPointValue) }, InputValueReceived, null, true, true);
            // Value is both received (ValueReceived) and sent out as float, which is how a value
            // set in the view reaches other components.
            _SPValue = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), "Value", typeof(float), new Type[] { typeof(int), typeof(double), typeof(float), typeof(DataPointValue) }, ValueReceived, null, true, true);
            // Locked defaults to false, so an unconfigured controller starts unlocked.
            AddProperty("Locked", typeof(bool), 0, false);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            _LockInput = Locked;
        }

        public override void LockedBySpRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            base.LockedBySpRecieved(value, timestamp, sharedProperty);
			_LockInput = (bool)value;
        }

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			// Sends only the lock state, so the view knows it before any value arrives.
			SendDataToView(new AnimatedControllerTCDP(GetID()) { Action = AnimatedControllerAction.LockChanged, LockInput = _LockInput });
		}

		public override void DataReceivedFromViewModel(SydefenDataPacket value)
		{
			base.DataReceivedFromViewModel(value);
			try
			{
				// Other packet types are left to the base handling alone.
				if (value is AnimatedControllerTCDP)
				{
					AnimatedControllerTCDP dataPacket = (AnimatedControllerTCDP)value;
					_Value = dataPacket.Value;
					_ValueFromView = dataPacket.ValueFromView;
					// The packet's client ID is copied onto the shared property before the value
					// is sent out on it.
					_SPValue.ClientID = value.ClientID;
					_SPValue.SendValue(dataPacket.Value);
					// Echoes the new state back to the view, so ValueFromView and the value stay
					// in step there.
					SendDataToViewModel();					
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void InputValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				_bStatusInputValueReceived = true;
				_ValueFromView = false;
				_StatusInputValue = value == null ? null : (double?)Convert.ToDouble(value);
				SendDataToViewModel();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				_Value = value == null ? null : (double?)Convert.ToDouble(value);
				// _StatusInputValue keeps its last number; only the flag says that it is no longer
				// the current one.
				_bStatusInputValueReceived = false;
				_ValueFromView = false;
				SendDataToViewModel();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (sInternalPropertyName == "Locked")
            {
                // Locked is applied whatever the base call returned, and its result replaces the
                // base result.
                success = TriggerLocked(value, ref errorMessage);
            }
            return success;
        }
        #endregion

        #region property trigger methods
        private bool TriggerLocked(object Value, ref string ErrorMessage)
        {
            bool bSuccess = true;
            try
            {
                // Unboxing cast: a value that is not a bool throws, and the method logs it and
                // returns false without setting ErrorMessage.
                Locked = (bool)Value;
                _LockInput = Locked;
            }
            catch (Exception ex)
            {
                bSuccess = false;
                SimpleTrace.Error(ex.ToString());
            }
            return bSuccess;
        }
        #endregion

        #region data communication
        private void SendDataToViewModel()
        {
			// Every packet is a full snapshot of the cached fields, so the view never has to merge
			// partial updates.
			AnimatedControllerTCDP dataPacket = new AnimatedControllerTCDP(ID);
            SetVisibility(dataPacket);
            dataPacket.Value = _Value;
			dataPacket.LockInput = _LockInput;
			dataPacket.StatusInputValueRecieved = _bStatusInputValueReceived;
            dataPacket.StatusInputValue = _StatusInputValue;
			dataPacket.ValueFromView = _ValueFromView;			
			SendDataToView(dataPacket);
        }

        public override Sydefen.DataPackets.SydefenDataPacket GetActualValue(int ClientId)
        {
            try
            {
				AnimatedControllerTCDP dataPacket = new AnimatedControllerTCDP(ID);
				// Besides building the answer, this writes the cached lock state back into
				// LockedBySp.
				LockedBySp = _LockInput;
                SetVisibility(dataPacket);
				dataPacket.Value = _Value;
				dataPacket.LockInput = _LockInput;
				// Marks the packet as an answer to a live-value request rather than a change
				// notice.
				dataPacket.IsGetLVRequest = true;
				dataPacket.StatusInputValueRecieved = _bStatusInputValueReceived;
				dataPacket.ValueFromView = _ValueFromView;
				dataPacket.StatusInputValue = _StatusInputValue;
				return dataPacket;
            }
            catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
            // Reached only when building the packet throws; the caller then gets null.
            return null;
        }
        #endregion
    }
}
