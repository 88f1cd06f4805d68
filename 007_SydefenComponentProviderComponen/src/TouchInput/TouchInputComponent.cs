/*
 * Holds one double value that the user enters in the view or that arrives on the StateInput or
 * Value shared properties. The value is saved as the runtime value LastValue and shown back in the
 * view. User input is also sent out on Value when SendByInput is set. A boolean trigger resends
 * the value when the received state matches SendValueTriggerOnOff, and SendStateAtStartup sends it
 * once after all components are on. AfterLoad restores the value before any of these sends.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.TouchInput
{
    public class TouchInputComponent : SydefenVisibleComponent
    {
        #region SharedProperties

        public SharedProperty _SPInLock { get; set; }

        public SharedProperty _SPInStatus { get; set; }

        public SharedProperty _SPInOutValue { get; set; }

        #endregion SharedProperties

        #region Properties

        /// <summary>
        /// Backed by the property named SendStateAtStartup, default false.
        /// </summary>
        public bool _Property_SendOnStartup
        {
            get => (bool)GetValue("SendStateAtStartup");
            set => SetValue("SendStateAtStartup", value);
        }

        /// <summary>
        /// When true, the default, a value entered in the view is also sent on the Value shared
        /// property.
        /// </summary>
        public bool SendByInput
        {
            get => (bool)GetValue("SendByInput");
            set => SetValue("SendByInput", value);
        }

        /// <summary>
        /// Trigger state that causes a resend; default true.
        /// </summary>
        public bool SendValueTriggerOnOff
        {
            get => (bool)GetValue("SendValueTriggerOnOff");
            set => SetValue("SendValueTriggerOnOff", value);
        }

        #endregion Properties

        /// <summary>
        /// Current value; restored in AfterLoad and saved each time it changes.
        /// </summary>
        private double _LastValue;

        public TouchInputComponent()
        {
            IsLockable = true;
            HasTextColorSp = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("SendStateAtStartup", typeof(bool), 0, false);
            AddProperty("SendValueTriggerOnOff", typeof(bool), 0, true);
            AddProperty("SendByInput", typeof(bool), 0, true);

            // StateInput and Value share SPHandler_ValueReceived, so a value on either updates the
            // view and the stored value but is not sent back out.
            SharedProperties.AddSharedProperty(GetID, "SpTriggerSendValue", null, new[] { typeof(bool) }, SPHandler_SpTriggerSendValueReceived, null, true, false);
            _SPInStatus = SharedProperties.AddSharedProperty(GetID, "StateInput", null, new[] { typeof(double), typeof(DataPointValue) }, SPHandler_ValueReceived, null, true, true);
            _SPInOutValue = SharedProperties.AddSharedProperty(GetID, "Value", typeof(DataPointValue), new[] { typeof(double), typeof(DataPointValue) }, SPHandler_ValueReceived, null, true, true);
        }


        public override void AfterLoad()
        {
            base.AfterLoad();
            RuntimeValues_Load();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_Property_SendOnStartup)
            {
                _SPInOutValue.SendValue(_LastValue);
            }
        }

        /// <summary>
        /// Handles only packets whose runtime type is exactly TouchInputValueTCDP. The packet is
        /// given the Value action and sent back to the view after saving. When SendByInput is set,
        /// the packet's client ID is put on the Value shared property before sending.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);

            if (value != null)
            {
                try
                {
                    Type t = value.GetType();
                    if (t == typeof(TouchInputValueTCDP))
                    {
                        TouchInputValueTCDP packet = (TouchInputValueTCDP)value;

                        _LastValue = packet.Value;
                        packet.Action = TouchInputValueTCDP.TouchInputPacketAction.Value;

                        RuntimeValues_Save();

                        if (SendByInput)
                        {
                            _SPInOutValue.ClientID = value.ClientID;
                            _SPInOutValue.SendValue(_LastValue);
                        }

                        ILayerCommunication layerCommunication = LayerCommunicationFacade.Singleton;
                        layerCommunication.SendDataToView(packet);
                    }
                }
                catch (InvalidCastException castEx)
                {
                    SimpleTrace.Error(castEx.ToString());
                }
            }
        }

        private void SendValueToViewModel(double value)
        {
            TouchInputValueTCDP packet = new(ID);

            packet.Action = TouchInputValueTCDP.TouchInputPacketAction.Value;
            packet.Value = value;

            SendDataToView(packet);
        }

        private void SendLockStateToViewModel(bool lockState)
        {
            TouchInputValueTCDP vp = new() { ID = GetID(), Locked = LockedBySp, Action = TouchInputValueTCDP.TouchInputPacketAction.Lock };
            try
            {
                ILayerCommunication layerCommunication = LayerCommunicationFacade.Singleton;

                layerCommunication.SendDataToView(vp);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TouchInput: " + ex.ToString());
            }
        }

        /// <summary>
        /// Base handling comes first. SendStateAtStartup and SendValueTriggerOnOff go through
        /// Convert.ToBoolean, so a string such as "true" works. SendByInput needs a boxed bool, so
        /// a string there throws, is logged, and returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool SendSuccess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            try
            {
                if(SendSuccess == false)
                {
                    switch (sInternalPropertyName)
                    {
                        case "SendStateAtStartup":
                            _Property_SendOnStartup = Convert.ToBoolean(value);
                            SendSuccess = true;
                            break;
                        case "SendValueTriggerOnOff":
                            SendValueTriggerOnOff = Convert.ToBoolean(value);
                            SendSuccess = true;
                            break;
                        case "SendByInput":
                            SendByInput = (bool)value;
                            SendSuccess = true;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                SimpleTrace.Error("TouchInput: Error changing properties.");
            }

            return SendSuccess;
        }


        /// <summary>
        /// With the default SendValueTriggerOnOff of true, receiving true resends the stored value
        /// and false does nothing.
        /// </summary>
        private void SPHandler_SpTriggerSendValueReceived(object value, DateTime timeStamp, SharedProperty sharedProperty)
        {
            try
            {
                bool onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (SendValueTriggerOnOff == onOff)
                {
                    _SPInOutValue.SendValue(_LastValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Null and non-numeric values are ignored and leave the stored value unchanged.
        /// </summary>
        private void SPHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            double v = 0;

            try
            {
                if (value == null)
                {
                    return;
                }
                if (SydefenTypeChecker.IsNumeric(value.GetType()))
                {
                    v = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    _LastValue = v;
                    RuntimeValues_Save();
                    SendValueToViewModel(v);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("TouchInput - Error converting Shared Property <Value>: " + ex.ToString());
            }
        }

        /// <summary>
        /// Initial state for a connecting client, marked with the OnLoad action rather than Value.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {

            TouchInputValueTCDP packet = new(ID);

            packet.Value = _LastValue;
            packet.Action = TouchInputValueTCDP.TouchInputPacketAction.OnLoad;
            SetVisibility(packet);
            return packet;
        }

        #region RuntimeValues

        private void RuntimeValues_Load()
        {
            _LastValue = Convert.ToDouble(GetRTValue("LastValue"));
        }

        private void RuntimeValues_Save()
        {
            SetRTValue("LastValue", _LastValue);
        }

        #endregion RuntimeValues
    }
}
