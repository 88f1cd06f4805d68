/*
 * Implements a push button that turns press and release commands from the view model into boolean
 * state and data-point values on shared properties, and mirrors incoming state and display values
 * back to the view. TriggerValue changes the configuration properties at runtime by dispatching on
 * the property name to one Trigger method per property. CommandReceivedFromViewModel routes
 * presses to MouseDown and MouseUp, which use OutputValue and the long-press timer flag to decide
 * when ButtonClick changes _State and what goes out on Schaltausgang, EIBAusgangAn and
 * EIBAusgangAus. Inputs on Statuseingang, Schaltausgang and Wertanzeige update _State,
 * _StateToSend, _IsInUndefinedState and the display fields, and each of these handlers ends in
 * SendDataToViewModel. _Timer_Tick is attached in TurnOn and detached in TurnOff, so long presses
 * fire only between those two calls.
 */
namespace Sydefen.ComponentProvider.Components.Button
{
    using System;
    using System.Threading;
    using Sydefen.Component.Definitions;
    using Sydefen.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Utils.Conversion;
    using Sydefen.DataPackets;
    using Sydefen.Definitions.DataPoint;

    /// <summary>
    /// Visible component that talks to other components through shared properties and to the view
    /// through SwitchButtonTCDP packets.
    /// </summary>
    public class ButtonComponent : SydefenVisibleComponent
    {
        #region CCP-Properties
        /// <summary>
        /// Selects the click behaviour used in ButtonClick and MouseUp: Toggle flips _State, On and
        /// Off force it, and OnOff goes true on press and false on release; the default registered
        /// in InitStaticProperties is Toggle.
        /// </summary>
        public ButtonBaseOutput OutputValue
        {
            get { return (ButtonBaseOutput)GetValue("OutputValue"); }
            set { SetValue("OutputValue", value); }
        }
        /// <summary>
        /// Press duration in milliseconds after which the timer sends EIBValueOn; EnableTimer arms
        /// long-press handling for values above 0 and turns it off for 0 or negative values, and
        /// the default is 0.
        /// </summary>
        public int LongMouseClickInMS
        {
            get { return (int)GetValue("LongMouseClickInMS"); }
            set { SetValue("LongMouseClickInMS", value); }
        }
        /// <summary>
        /// Its DataPointValue goes out on EIBAusgangAus when a timer-free click leaves the state
        /// false, on an OnOff release without the timer, and when a long press is released.
        /// </summary>
        public DataPointDataEdit EIBValueOff
        {
            get { return (DataPointDataEdit)GetValue("EIBValueOff"); }
            set { SetValue("EIBValueOff", value); }
        }
        /// <summary>
        /// When true, StateReceived ignores Schaltausgang input, presses leave _IsInUndefinedState
        /// alone, and the view shows _StateToSend, which only Statuseingang updates, instead of
        /// _State.
        /// </summary>
        public bool ShowOnlyOnState
        {
            get { return (bool)GetValue("ShowOnlyOnState"); }
            set { SetValue("ShowOnlyOnState", value); }
        }
        /// <summary>
        /// Its DataPointValue goes out on EIBAusgangAn when a timer-free click sets the state true,
        /// and from _Timer_Tick when a long press completes.
        /// </summary>
        public DataPointDataEdit EIBValueOn
        {
            get { return (DataPointDataEdit)GetValue("EIBValueOn"); }
            set { SetValue("EIBValueOn", value); }
        }
        /// <summary>
        /// The base class is asked first, and the name is matched here only when it returns false;
        /// an unknown name returns false with whatever errorMessage the base left.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (retValue == false)
            {
                switch (sInternalPropertyName)
                {
                    case ("OutputValue"):
                        retValue = TriggerOutputValue(value, ref errorMessage);
                        break;
                    case ("LongMouseClickInMS"):
                        retValue = TriggerLongMouseClickInMS(value, ref errorMessage);
                        break;
                    case ("EIBValueOff"):
                        retValue = TriggerEIBValueOff(value, ref errorMessage);
                        break;
                    case "ShowOnlyOnState":
                        retValue = TriggerShowOnlyOnState(value, ref errorMessage);
                        break;
                    case ("EIBValueOn"):
                        retValue = TriggerEIBValueOn(value, ref errorMessage);
                        break;
                    case ("Disable"):
                        retValue = TriggerDisable(value, ref errorMessage);
                        break;
                }

            }
            return retValue;
        }

        /// <summary>
        /// The unboxing cast throws when Value is not a ButtonBaseOutput, null included; the
        /// exception is logged, its message goes to ErrorMessage, and false is returned with the
        /// property unchanged.
        /// </summary>
        public bool TriggerOutputValue(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.OutputValue = (ButtonBaseOutput)Value;
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retValue;
        }

        /// <summary>
        /// Derives _DisableTimer from the duration, so 500 enables long-press timing and 0 or -1
        /// disables it; it is called after LongMouseClickInMS changes, in AfterLoad and in TurnOn,
        /// so the flag follows the stored value.
        /// </summary>
        private void EnableTimer(int longmouseclicks)
        {
            if (longmouseclicks > 0)
                this._DisableTimer = false;
            else
                this._DisableTimer = true;
        }
        /// <summary>
        /// The property is stored before EnableTimer runs, so the flag follows the new value; if
        /// the cast fails, neither the property nor the flag changes.
        /// </summary>
        public bool TriggerLongMouseClickInMS(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.LongMouseClickInMS = (int)Value;
                this.EnableTimer(this.LongMouseClickInMS);
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retValue;
        }

        /// <summary>
        /// A reference cast, so null is stored as the value while an object of another type throws
        /// and is reported through ErrorMessage.
        /// </summary>
        public bool TriggerEIBValueOff(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.EIBValueOff = (DataPointDataEdit)Value;
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retValue;
        }

        public bool TriggerShowOnlyOnState(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.ShowOnlyOnState = (bool)Value;
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retValue;
        }

        public bool TriggerEIBValueOn(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.EIBValueOn = (DataPointDataEdit)Value;
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retValue;
        }

        /// <summary>
        /// Disable is copied into LockedBySp so the lock state reported by GetActualValue and
        /// SendValuesAfterAllComponentsAreTurnedOn matches it.
        /// </summary>
        public bool TriggerDisable(Object Value, ref string ErrorMessage)
        {
            bool retValue = false;
            try
            {
                this.Disable = (bool)Value;
                this.LockedBySp = this.Disable;
                retValue = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return retValue;
        }

        /// <summary>
        /// While true, CommandReceivedFromViewModel, MouseDown, MouseUp and ButtonClick do nothing;
        /// TriggerDisable and LockedBySpRecieved set it.
        /// </summary>
        public bool Disable
        {
            get { return (bool)GetValue("Disable"); }
            set { SetValue("Disable", value); }
        }
        #endregion
        /// <summary>
        /// Public handle to the shared property whose incoming values reach DisplayValueReceived.
        /// </summary>
        public SharedProperty Wertanzeige;

        #region Fields
        /// <summary>
        /// Last value received on Wertanzeige, turned into text by GetDisplayValue for each view
        /// refresh.
        /// </summary>
        private object _DisplayValue;
        /// <summary>
        /// Becomes true once any Wertanzeige value, null included, has arrived and never goes back;
        /// it is bit 1 in GetValueReceivedInfo.
        /// </summary>
        private bool _DisplayValueReceived;
        /// <summary>
        /// Whether the type of the last non-null display value is numeric; it switches
        /// GetDisplayValue to invariant-culture formatting and is bit 2 in GetValueReceivedInfo.
        /// </summary>
        private bool _DisplayValueReceivedIsNumeric;
        /// <summary>
        /// Starts true so the view shows Unknown until a state input, display value or press
        /// arrives; null inputs set it back to true.
        /// </summary>
        protected bool _IsInUndefinedState = true;

        protected ButtonState _ButtonVisibleState;
        private SharedProperty _SharedPropertyEIBOff;
        private SharedProperty _SharedPropertyState;
        private SharedProperty _SharedPropertyDisable;
        private SharedProperty _SharedPropertyEIBOn;
        #endregion
        private object _LockForCommunication = new object();

        public ButtonComponent()
        {
            IsLockable = true;
            HasTextColorSp = true;
        }
        /// <summary>
        /// Properties are registered with their defaults before they are read back, since the
        /// GetValue calls below return those default DataPointDataEdit objects.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("OutputValue", typeof(ButtonBaseOutput), PropertyGroupNrSaveOnRemote, ButtonBaseOutput.Toggle);
            AddProperty("EIBValueOn", typeof(DataPointDataEdit), PropertyGroupNrDefault, new DataPointDataEdit(null));
            AddProperty("EIBValueOff", typeof(DataPointDataEdit), PropertyGroupNrDefault, new DataPointDataEdit(null));
            AddProperty("LongMouseClickInMS", typeof(int), PropertyGroupNrDefault, 0);
            AddProperty("Disable", typeof(bool), PropertyGroupNrDefault, false);
            AddProperty("ShowOnlyOnState", typeof(bool), PropertyGroupNrDefault, false);

            // AllowAllTypes is applied to the two default DataPointDataEdit instances just
            // registered.
            DataPointDataEdit dpde = (DataPointDataEdit)GetValue("EIBValueOn");
            dpde.AllowAllTypes();
            dpde = (DataPointDataEdit)GetValue("EIBValueOff");
            dpde.AllowAllTypes();

            // EIBAusgangAus and EIBAusgangAn send DataPointValue, Schaltausgang both sends bool
            // and receives into StateReceived, and Wertanzeige and Statuseingang only receive.
            _SharedPropertyEIBOff = SharedProperties.AddSharedProperty(GetID, "EIBAusgangAus", typeof(DataPointValue), true);
            Wertanzeige = SharedProperties.AddSharedProperty(GetID, "Wertanzeige", new[] { typeof(object) }, DisplayValueReceived, null, true, true);
            SharedProperties.AddSharedProperty(GetID, "Statuseingang", new[] { typeof(bool) }, StateInputReceived, null, true, true);
            _SharedPropertyState = SharedProperties.AddSharedProperty(GetID, "Schaltausgang", typeof(bool), new[] { typeof(bool) }, StateReceived, null, true, true);
            _SharedPropertyEIBOn = SharedProperties.AddSharedProperty(GetID, "EIBAusgangAn", typeof(DataPointValue), true);
        }
        /// <summary>
        /// Unlike StateReceived, this runs whatever ShowOnlyOnState is and also updates
        /// _StateToSend; null marks the state undefined and clears _State but keeps _StateToSend,
        /// and a value ConvertToBoolean cannot convert changes nothing yet still refreshes the
        /// view.
        /// </summary>
        private void StateInputReceived(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value == null)
            {
                _IsInUndefinedState = true;
                _State = false;
            }
            else
            {
                bool? bValue = SydefenValueConverter.ConvertToBoolean(value);
                if (bValue.HasValue)
                {
                    _IsInUndefinedState = false;
                    _State = bValue.Value;
                    _StateToSend = bValue.Value;
                }
            }
            SendDataToViewModel(Disable, _State, GetDisplayValue(_DisplayValue));
        }
        protected bool _State = false;
        private bool _StateToSend = false;
        /// <summary>
        /// Feedback on Schaltausgang: null makes the button Unknown, an unconvertible value keeps
        /// the previous state, and _StateToSend is never touched here.
        /// </summary>
        private void StateReceived(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (ShowOnlyOnState == false)
            {
                if (value == null)
                {
                    _IsInUndefinedState = true;
                    _State = false;
                }
                else
                {
                    bool? bValue = SydefenValueConverter.ConvertToBoolean(value);
                    if (bValue.HasValue == true)
                    {
                        _IsInUndefinedState = false;
                        _State = bValue.Value;
                    }
                }
                SendDataToViewModel(Disable, _State, GetDisplayValue(_DisplayValue));
            }
        }

        private void DisableReceived(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                bool b = false;
                try
                {
                    this.Disable = Convert.ToBoolean(value);
                    b = true;
                }
                catch (FormatException e)
                {
                    SimpleTrace.Error(e.ToString());
                }
                catch (System.InvalidCastException e)
                {
                    SimpleTrace.Error(e.ToString());
                }

                if (b == true)
                    SendDataToViewModel(this.Disable, _State, GetDisplayValue(_DisplayValue));
            }
        }
        /// <summary>
        /// A non-null value makes the state defined and null makes it undefined; the numeric flag
        /// is set before GetDisplayValue runs because it selects the formatting.
        /// </summary>
        private void DisplayValueReceived(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value == null)
            {
                _IsInUndefinedState = true;
                _DisplayValue = null;
                _DisplayValueReceived = true;
            }
            else
            {
                _IsInUndefinedState = false;
                _DisplayValue = value;
                _DisplayValueReceived = true;
            }

            if (value != null)
                _DisplayValueReceivedIsNumeric = SydefenTypeChecker.IsNumeric(value.GetType());
            else
                _DisplayValueReceivedIsNumeric = false;
            SendDataToViewModel(Disable, _State, GetDisplayValue(value));
        }
        /// <summary>
        /// Non-numeric values use ToString, while numeric ones are converted to double and printed
        /// with the invariant culture so the separator is a dot, e.g. 3.5m becomes "3.5"; if the
        /// conversion throws, the ToString text is kept.
        /// </summary>
        private string GetDisplayValue(object objValue)
        {
            string strOut = objValue != null ? objValue.ToString() : String.Empty;
            if (_DisplayValueReceivedIsNumeric)
            {
                try
                {
                    strOut = Convert.ToDouble(objValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException) { }
                catch (InvalidCastException) { }
                catch (OverflowException) { }
            }
            return strOut;
        }
        /// <summary>
        /// Unknown while undefined, otherwise On or Off from _State; unlike SendDataToViewModel it
        /// ignores ShowOnlyOnState and _StateToSend.
        /// </summary>
        public ButtonState State
        {
            get
            {
                ButtonState bvs = ButtonState.Unknown;
                if (_IsInUndefinedState == false)
                {
                    if (this._State == true)
                    {
                        bvs = ButtonState.On;
                    }
                    else
                    {
                        bvs = ButtonState.Off;
                    }
                }
                return bvs;
            }
        }
        #region CCP-Events
        #endregion

        #region CCP-Calculation
        #endregion

        /// <summary>
        /// Re-derives the timer flag and LockedBySp from the loaded LongMouseClickInMS and Disable
        /// values.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            this.EnableTimer(this.LongMouseClickInMS);
            this.LockedBySp = Disable;

        }
        #region CCP-Turn
        /// <summary>
        /// Removing the handler in TurnOff works with a new delegate instance because delegate
        /// equality compares target and method.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._Timer.Elapsed += new System.Timers.ElapsedEventHandler(this._Timer_Tick);
            this.EnableTimer(this.LongMouseClickInMS);
        }
        public override void TurnOff()
        {
            base.TurnOff();
            this._Timer.Enabled = false;
            this._Timer.Elapsed -= new System.Timers.ElapsedEventHandler(this._Timer_Tick);
        }
        #endregion

        #region CCP-Methods
        private System.Timers.Timer _Timer = new System.Timers.Timer();
        private bool _DisableTimer = true;
        private bool _LongMouseClickReceived;
        /// <summary>
        /// Runs on a thread-pool thread once a press has lasted LongMouseClickInMS; it sets
        /// _LongMouseClickReceived so MouseUp skips the normal click and sends EIBValueOff, sends
        /// EIBValueOn, then stops the timer so it fires once per press.
        /// </summary>
        private void _Timer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                this._LongMouseClickReceived = true;
                this._SharedPropertyEIBOn.SendValue(this.EIBValueOn.DataPointValue);
                this._Timer.Stop();
                this._Timer.Enabled = false;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }
        /// <summary>
        /// Clears the long-press flag for this press; with the timer armed it starts counting,
        /// otherwise only OnOff acts on press, where ButtonClick sets the state true and sends
        /// EIBValueOn, and the other modes wait for MouseUp.
        /// </summary>
        private void MouseDown(int ClientID)
        {
            this._LongMouseClickReceived = false;
            if (Disable == false)
            {
                if (ShowOnlyOnState == false)
                {
                    _IsInUndefinedState = false;
                }
                if (_DisableTimer == false)
                {
                    this._Timer.Enabled = true;
                    this._Timer.Interval = this.LongMouseClickInMS;
                    this._Timer.Start();
                }
                else if (this.OutputValue == ButtonBaseOutput.OnOff)
                    this.ButtonClick(ClientID);
            }
        }
        /// <summary>
        /// Derives the new _State from OutputValue, e.g. Toggle with _State false gives true, and
        /// sends it on Schaltausgang tagged with the pressing client's ID; EIB values go out here
        /// only without the timer, because with it they belong to the long press.
        /// </summary>
        private void ButtonClick(int ClientID)
        {
            if (Disable == false)
            {
                if (ShowOnlyOnState == false)
                {
                    _IsInUndefinedState = false;
                }
                switch (this.OutputValue)
                {
                    case ButtonBaseOutput.Toggle:
                        this._State = !this._State;
                        break;
                    case ButtonBaseOutput.On:
                        this._State = true;
                        break;
                    case ButtonBaseOutput.Off:
                        this._State = false;
                        break;
                    case ButtonBaseOutput.OnOff:
                        this._State = true;
                        break;
                }
                this._SharedPropertyState.ClientID = ClientID;
                this._SharedPropertyState.SendValue(this._State);

                if (this._DisableTimer == true)
                {
                    if (this._State == true)
                    {
                        this._SharedPropertyEIBOn.ClientID = ClientID;
                        this._SharedPropertyEIBOn.SendValue(this.EIBValueOn.DataPointValue);
                    }
                    else
                    {
                        this._SharedPropertyEIBOff.ClientID = ClientID;
                        this._SharedPropertyEIBOff.SendValue(this.EIBValueOff.DataPointValue);
                    }
                }
            }
        }
        /// <summary>
        /// A short press in any mode except OnOff is clicked here; the timer is then stopped, so
        /// releasing before the interval cancels the long press.
        /// </summary>
        private void MouseUp(int ClientID)
        {
            if (Disable == false)
            {
                if (this._LongMouseClickReceived == false && this.OutputValue != ButtonBaseOutput.OnOff)
                {
                    this.ButtonClick(ClientID);
                }
                if (this._DisableTimer == false)
                {
                    this._Timer.Stop();
                    this._Timer.Enabled = false;
                }
                // Without the timer, an OnOff release returns the state to false and sends
                // EIBValueOff; with it, a short OnOff press sends true then false as a pulse,
                // since MouseDown did not click, and a long press sends EIBValueOff and clears the
                // flag.
                if (this._DisableTimer == true)
                {
                    if (this.OutputValue == ButtonBaseOutput.OnOff)
                    {
                        this._State = false;
                        this._SharedPropertyState.ClientID = ClientID;
                        this._SharedPropertyState.SendValue(this._State);
                        this._SharedPropertyEIBOff.SendValue(this.EIBValueOff.DataPointValue);
                    }
                }
                else
                {
                    if (this.OutputValue == ButtonBaseOutput.OnOff && this._LongMouseClickReceived == false)
                    {
                        // Bei OnOff darf State bei Mouse Down und Mouse Up nur dann geschickt werden, wenn kein Long Click empfangen wurde
                        this._State = false;
                        this._SharedPropertyState.SendValue(true);
                        this._SharedPropertyState.SendValue(false);
                    }
                    if (this._LongMouseClickReceived == true)
                    {
                        this._SharedPropertyEIBOff.SendValue(this.EIBValueOff.DataPointValue);
                        this._LongMouseClickReceived = false;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Only ButtonCommandPacket is handled, with Push true for press and false for release;
        /// other packets and presses on a disabled button are ignored after the base call, and the
        /// view is refreshed unless ShowOnlyOnState leaves that to Statuseingang.
        /// </summary>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                try
                {
                    if (Disable == false)
                    {
                        ButtonCommandPacket tcdp = value as ButtonCommandPacket;
                        if (tcdp != null)
                        {
                            if (tcdp.Push)
                                this.MouseDown(value.ClientID);
                            else
                                this.MouseUp(value.ClientID);

                            if (ShowOnlyOnState == false)
                            {
                                SendDataToViewModel(this.Disable, this._State, GetDisplayValue(_DisplayValue));
                            }
                        }
                    }
                }
                catch (InvalidCastException e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }
        /// <summary>
        /// Sends the initial view state, with LockedBySp as the disable flag.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            SendDataToViewModel(this.LockedBySp, _State, GetDisplayValue(_DisplayValue));
        }
        /// <summary>
        /// With ShowOnlyOnState the State argument is replaced by _StateToSend, and that value
        /// feeds both ButtonVisibleState and State; an undefined state forces Unknown while State
        /// still carries the boolean.
        /// </summary>
        private void SendDataToViewModel(bool Disable, bool State, string DisplayValue)
        {
            SwitchButtonTCDP tcdp = new SwitchButtonTCDP(ID);

            if (ShowOnlyOnState)
                State = _StateToSend;

            if (_IsInUndefinedState == true)
            {
                tcdp.ButtonVisibleState = ButtonState.Unknown;
            }
            else
            {
                if (State == true)
                {
                    tcdp.ButtonVisibleState = ButtonState.On;
                }
                else
                {
                    tcdp.ButtonVisibleState = ButtonState.Off;
                }
            }
            tcdp.Disable = Disable;
            tcdp.State = State;
            tcdp.ValueReceived = GetValueReceivedInfo();
            tcdp.Value = DisplayValue;

            SendDataToView(tcdp);
        }
        /// <summary>
        /// Bit flags: 1 when a display value was received and 2 when it was numeric, so 21.5 gives
        /// 3, a string gives 1 and nothing yet gives 0.
        /// </summary>
        private byte GetValueReceivedInfo()
        {
            byte recv = 0;
            if (_DisplayValueReceived)
                recv = (byte)(recv | 1);
            if (_DisplayValueReceivedIsNumeric)
                recv = (byte)(recv | 2);
            return recv;
        }
        /// <summary>
        /// After the base handling, the received lock is copied into Disable so press handling
        /// follows it.
        /// </summary>
        public override void LockedBySpRecieved(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            base.LockedBySpRecieved(value, timestamp, sharedProperty);
            this.Disable = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }
        /// <summary>
        /// Builds a snapshot packet for a client; here the display text is the raw ToString output
        /// with commas replaced by dots, e.g. "1,5" becomes "1.5", and any exception is logged and
        /// null returned.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {

            try
            {
                SwitchButtonTCDP tcdp = new SwitchButtonTCDP(ID);

                if (_IsInUndefinedState == true)
                    tcdp.ButtonVisibleState = ButtonState.Unknown;
                else
                {
                    bool state;
                    if (ShowOnlyOnState)
                        state = _StateToSend;
                    else
                        state = _State;

                    if (state == true)
                        tcdp.ButtonVisibleState = ButtonState.On;
                    else
                        tcdp.ButtonVisibleState = ButtonState.Off;
                }

                tcdp.Disable = LockedBySp;
                tcdp.ValueReceived = GetValueReceivedInfo();
                tcdp.Value = (_DisplayValue == null ? String.Empty : _DisplayValue.ToString()).Replace(",", ".");
                SetVisibility(tcdp);
                return tcdp;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return null;
        }
    }
}
