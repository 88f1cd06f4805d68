/*
 * Models a switch with three modes (Manual_On, Manual_Off, Auto) and keeps the current one in
 * _SwitchState, which starts as Undefined. The mode changes along three paths: boolean inputs, an
 * integer state property, and commands from the view model. Only commands also send outputs: the
 * configured off value of the previous mode, then the on value of the new mode, and then the new
 * mode as an int. Every change ends by pushing a packet to the view. The six on/off values are
 * editable properties set through TriggerValue, and InitStaticProperties must run first because it
 * creates every shared property the callbacks and commands use.
 */
using System;

using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.HandAutomaticSwitch;


namespace Sydefen.ComponentProvider.Components.HandAutomaticSwitch
{
    /// <summary>
    /// Hand/Automatik schalter Implementation HandAutomaticSwitchComponent.cs
    /// </summary>
    public class HandAutomaticSwitchComponent : SydefenVisibleComponent
    {

        /// <summary>
        /// Outgoing values for the Manual_On mode; CommandReceivedFromViewModel sends the On value
        /// when entering that mode and the Off value when leaving it. The O and Auto pairs below
        /// work the same way for Manual_Off and Auto.
        /// </summary>
        public SharedProperty _SharedPropertyEIBStateIValueON;
        public SharedProperty _SharedPropertyEIBStateIValueOFF;

        public SharedProperty _SharedPropertyEIBStateOValueON;
        public SharedProperty _SharedPropertyEIBStateOValueOFF;

        public SharedProperty _SharedPropertyEIBStateAutoValueON;
        public SharedProperty _SharedPropertyEIBStateAutoValueOFF;

        /// <summary>
        /// Incoming boolean inputs, one per mode. All three are wired to StateInputReceived, which
        /// tells them apart by property name.
        /// </summary>
        public SharedProperty _SharedPropertyIStateInput;
        public SharedProperty _SharedPropertyOStateInput;
        public SharedProperty _SharedPropertyAutoStateInput;

        /// <summary>
        /// Two-way mode property: incoming values reach StateReceived, and
        /// CommandReceivedFromViewModel sends the new mode on it as the enum cast to int.
        /// </summary>
        public SharedProperty _SPSwitchState;

        /// <summary>
        /// Only CommandReceivedFromViewModel takes this lock, so two commands cannot interleave
        /// their off/on sends and state update.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Stays Undefined until the first input, state value or command arrives, so GetActualValue
        /// reports Undefined before then.
        /// </summary>
        protected HandAutomaticSwitchState _SwitchState = HandAutomaticSwitchState.Undefined;

        public HandAutomaticSwitchComponent()
        {
            IsLockable = true;
            HasTextColorSp = true;
        }

        public override void InitStaticProperties()
        {
            // The base registrations come first, then this component's own properties.
            base.InitStaticProperties();

            // Each editable property starts with a DataPointDataEdit built from null, under the
            // same key that the matching EIBState... accessor and TriggerValue use. Its
            // DataPointValue is what gets sent when the mode changes.
            AddProperty("EIBStateIValueOn", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStateIValueOff", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStateOValueOn", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStateOValueOff", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStateAutoValueOn", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStateAutoValueOff", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));

            //this is the shared property for the framework
            _SPSwitchState = SharedProperties.AddSharedProperty(GetID, "SwitchState", typeof(Int32), new Type[] { typeof(int), typeof(DataPointValue) }, StateReceived);

            // These six are output-only: no callback is registered, and they are written only by
            // CommandReceivedFromViewModel.
            _SharedPropertyEIBStateIValueON = SharedProperties.AddSharedProperty(GetID, "EIBStateIValueOn", typeof(DataPointValue));
            _SharedPropertyEIBStateIValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBStateIValueOff", typeof(DataPointValue));

            _SharedPropertyEIBStateOValueON = SharedProperties.AddSharedProperty(GetID, "EIBStateOValueOn", typeof(DataPointValue));
            _SharedPropertyEIBStateOValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBStateOValueOff", typeof(DataPointValue));

            _SharedPropertyEIBStateAutoValueON = SharedProperties.AddSharedProperty(GetID, "EIBStateAutoValueOn", typeof(DataPointValue));
            _SharedPropertyEIBStateAutoValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBStateAutoValueOff", typeof(DataPointValue));

            // The names given here are the ones matched in StateInputReceived; renaming one here
            // without renaming it there makes that input do nothing.
            _SharedPropertyIStateInput = SharedProperties.AddSharedProperty(GetID, "InputIState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyOStateInput = SharedProperties.AddSharedProperty(GetID, "InputOState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyAutoStateInput = SharedProperties.AddSharedProperty(GetID, "InputAutoState", new Type[] { typeof(bool) }, StateInputReceived);
        }

        /// <summary>
        /// Callback function when input has changed
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void StateInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Each input selects its mode by the property name, and only a true value switches
            // to that mode; a false is ignored. Only the stored
            // mode and the view change here; no on or off values are sent.
            if (!Convert.ToBoolean(value))
            {
                return;
            }
            // A name not matched below falls through, so _SwitchState and the view stay unchanged.
            switch (sharedProperty.Name)
            {
                case "InputIState":
                    {
                        _SwitchState = HandAutomaticSwitchState.Manual_On;
                        SendDataToViewModel(_SwitchState);
                        break;
                    }
                case "InputOState":
                    {
                        _SwitchState = HandAutomaticSwitchState.Manual_Off;
                        SendDataToViewModel(_SwitchState);
                        break;
                    }
                case "InputAutoState":
                    {
                        _SwitchState = HandAutomaticSwitchState.Auto;
                        SendDataToViewModel(_SwitchState);
                        break;
                    }
            }
        }

        /// <summary>
        /// Callback function when state has changed
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="SwitchState"></param>
        private void StateReceived(object value, DateTime timestamp, SharedProperty SwitchState)
        {
            // Any value that is not a recognised number becomes Undefined and is stored and shown,
            // not rejected. For example, 2 stores Manual_On, and 5 stores Undefined. The catch
            // logs exceptions thrown while converting or sending, and the stored mode is left
            // unchanged when conversion fails.
            try
            {
                HandAutomaticSwitchState i = GetHandAutomaticSwitchState(value);
                _SwitchState = i;
                SendDataToViewModel(_SwitchState);
            }
            catch (Exception)
            {
                SimpleTrace.Error("HandAutomaticSwitch - Error converting int to enum");
            }
            
        }

        /// <summary>
        /// Maps the numeric codes 2 to Manual_On, 1 to Manual_Off and 0 to Auto. Anything else,
        /// including a non-numeric value, returns Undefined. If the checker accepts a fractional
        /// number, Convert.ToInt32 rounds it first, so 1.6 becomes 2 and gives Manual_On. A number
        /// too large for Int32 throws OverflowException, which StateReceived catches.
        /// </summary>
        private HandAutomaticSwitchState GetHandAutomaticSwitchState(object value)
        {
            HandAutomaticSwitchState retVal = HandAutomaticSwitchState.Undefined;
            if (SydefenValueChecker.IsNumeric(value)) 
            { 
                switch (Convert.ToInt32(value))
                {
                    case 2:
                        {
                            retVal = HandAutomaticSwitchState.Manual_On;
                            break;
                        }
                    case 1:
                        {
                            retVal = HandAutomaticSwitchState.Manual_Off;
                            break;
                        }
                    case 0:
                        {
                            retVal = HandAutomaticSwitchState.Auto;
                            break;
                        }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Shared by all three mode-change paths: wraps the mode in a packet tagged with this
        /// component's ID and pushes it to the view.
        /// </summary>
        private void SendDataToViewModel(HandAutomaticSwitchState State)
        {
            HandAutomaticSwitchTCDP send = new HandAutomaticSwitchTCDP(ID);
            send.SwitchState = State;

            SendDataToView(send);
        }

        /// <summary>
        /// Builds a full snapshot of the current mode plus visibility data for a client that asks
        /// for the present value. If building it throws, the error is logged and null is returned,
        /// so callers must handle null.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            try
            {
                HandAutomaticSwitchTCDP send = new HandAutomaticSwitchTCDP(ID);
                send.SwitchState = _SwitchState;

                SetVisibility(send);
                return send;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return null;
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            // The base handling runs for every command, including ones this component then
            // ignores.
            base.CommandReceivedFromViewModel(value);

            // A null command is ignored without taking the lock.
            if (value != null)
            {
                lock (_lock)
                {
                    try
                    {

                        // Any other packet type returns here before anything is sent or changed.
                        if (!(value is HandAutomaticSwitchCommandPacket ep))
                        {
                            return;
                        }

                        // The inner switch sends the off value only for the mode being left; then
                        // the new mode's on value is always sent. Example: in Auto, a Manual_On
                        // command sends EIBStateAutoValueOff, then EIBStateIValueOn. If the
                        // command repeats the current mode, or the current mode is Undefined, no
                        // off value is sent, but the on value is sent again. An Undefined command
                        // sends neither value, but it is still stored and published below.
                        switch (ep.SwitchState)
                        {
                            case HandAutomaticSwitchState.Auto:
                                {
                                    switch (_SwitchState)
                                    {
                                        case HandAutomaticSwitchState.Manual_Off:
                                            {
                                                _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOff.DataPointValue);
                                                break;
                                            }
                                        case HandAutomaticSwitchState.Manual_On:
                                            {
                                                _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOff.DataPointValue);
                                                break;
                                            }
                                    }
                                    _SharedPropertyEIBStateAutoValueON.SendValue(EIBStateAutoValueOn.DataPointValue);
                                    break;
                                }
                            case HandAutomaticSwitchState.Manual_Off:
                                {
                                    switch (_SwitchState)
                                    {
                                        case HandAutomaticSwitchState.Auto:
                                            {
                                                _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOff.DataPointValue);
                                                break;
                                            }
                                        case HandAutomaticSwitchState.Manual_On:
                                            {
                                                _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOff.DataPointValue);
                                                break;
                                            }
                                    }
                                    _SharedPropertyEIBStateOValueON.SendValue(EIBStateOValueOn.DataPointValue);
                                    break;
                                }
                            case HandAutomaticSwitchState.Manual_On:
                                {
                                    switch (_SwitchState)
                                    {
                                        case HandAutomaticSwitchState.Auto:
                                            {
                                                _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOff.DataPointValue);
                                                break;
                                            }
                                        case HandAutomaticSwitchState.Manual_Off:
                                            {
                                                _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOff.DataPointValue);
                                                break;
                                            }
                                    }
                                    _SharedPropertyEIBStateIValueON.SendValue(EIBStateIValueOn.DataPointValue);
                                    break;
                                }
                        }

                        // Only after the off and on sends succeed is the new mode stored, sent as
                        // an int on _SPSwitchState and pushed to the view. If a send throws,
                        // _SwitchState keeps the old mode, though earlier sends are not undone.
                        _SwitchState = ep.SwitchState;
                        _SPSwitchState.SendValue((int)ep.SwitchState);
                        SendDataToViewModel(_SwitchState);


                    }
                    catch (InvalidCastException icex)
                    {
                        SimpleTrace.Error(icex.ToString());
                    }
                }
            }

        }

        /// <summary>
        /// Reads and writes the component's property store under the key registered in
        /// InitStaticProperties. The getter's cast throws InvalidCastException if another type was
        /// stored under that key. The five accessors below follow the same pattern.
        /// </summary>
        public DataPointDataEdit EIBStateIValueOn
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateIValueOn");
            }
            set
            {
                SetValue("EIBStateIValueOn", value);

            }
        }

        /// <summary>
        /// Its DataPointValue is sent when leaving Manual_On, whether for Auto or for Manual_Off.
        /// </summary>
        public DataPointDataEdit EIBStateIValueOff
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateIValueOff");
            }
            set
            {
                SetValue("EIBStateIValueOff", value);

            }
        }

        /// <summary>
        /// Its DataPointValue is sent when entering Manual_Off.
        /// </summary>
        public DataPointDataEdit EIBStateOValueOn
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateOValueOn");
            }
            set
            {
                SetValue("EIBStateOValueOn", value);

            }
        }

        /// <summary>
        /// Its DataPointValue is sent when leaving Manual_Off, whether for Auto or for Manual_On.
        /// </summary>
        public DataPointDataEdit EIBStateOValueOff
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateOValueOff");
            }
            set
            {
                SetValue("EIBStateOValueOff", value);

            }
        }

        /// <summary>
        /// Its DataPointValue is sent when entering Auto.
        /// </summary>
        public DataPointDataEdit EIBStateAutoValueOn
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateAutoValueOn");
            }
            set
            {
                SetValue("EIBStateAutoValueOn", value);

            }
        }

        /// <summary>
        /// Its DataPointValue is sent when leaving Auto, whether for Manual_On or for Manual_Off.
        /// </summary>
        public DataPointDataEdit EIBStateAutoValueOff
        {
            get
            {
                return (DataPointDataEdit)GetValue("EIBStateAutoValueOff");
            }
            set
            {
                SetValue("EIBStateAutoValueOff", value);

            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance to handle the property, and this component's
            // names are tried only if the base returns false.
            bool bRetValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (bRetValue == false)
            {

                // An unknown name leaves bRetValue false, so the caller learns that nothing was
                // set.
                switch (sInternalPropertyName)
                {
                    case "EIBStateIValueOn":
                        {
                            bRetValue = TriggerEIBStateIValueOn(value, ref errorMessage);
                            break;
                        }
                    case "EIBStateIValueOff":
                        {
                            bRetValue = TriggerEIBStateIValueOff(value, ref errorMessage);
                            break;
                        }
                    case "EIBStateOValueOn":
                        {
                            bRetValue = TriggerEIBStateOValueOn(value, ref errorMessage);
                            break;
                        }
                    case "EIBStateOValueOff":
                        {
                            bRetValue = TriggerEIBStateOValueOff(value, ref errorMessage);
                            break;
                        }
                    case "EIBStateAutoValueOn":
                        {
                            bRetValue = TriggerEIBStateAutoValueOn(value, ref errorMessage);
                            break;
                        }
                    case "EIBStateAutoValueOff":
                        {
                            bRetValue = TriggerEIBStateAutoValueOff(value, ref errorMessage);
                            break;
                        }
                }

            }
            return bRetValue;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any type other than DataPointDataEdit;
        /// that is logged, its message is returned through ErrorMessage, and false is returned. A
        /// null Value casts without error, so null is stored and true is returned.
        /// </summary>
        private bool TriggerEIBStateAutoValueOn(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateAutoValueOn = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same pattern as TriggerEIBStateAutoValueOn: a failed cast logs the exception, passes its
        /// message back and returns false.
        /// </summary>
        private bool TriggerEIBStateAutoValueOff(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateAutoValueOff = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same cast-and-store pattern, for the value sent on entering Manual_Off.
        /// </summary>
        private bool TriggerEIBStateOValueOn(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateOValueOn = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same cast-and-store pattern, for the value sent on leaving Manual_Off.
        /// </summary>
        private bool TriggerEIBStateOValueOff(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateOValueOff = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same cast-and-store pattern, for the value sent on entering Manual_On.
        /// </summary>
        private bool TriggerEIBStateIValueOn(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateIValueOn = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }

        /// <summary>
        /// Same cast-and-store pattern, for the value sent on leaving Manual_On.
        /// </summary>
        private bool TriggerEIBStateIValueOff(object Value, ref string ErrorMessage)
        {
            bool bRetValue = false;
            try
            {
                EIBStateIValueOff = (Definitions.DataPoint.DataPointDataEdit)Value;
                bRetValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetValue;
        }
    }
}
