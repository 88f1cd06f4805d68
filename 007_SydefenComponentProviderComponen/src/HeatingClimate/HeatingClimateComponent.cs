/*
 * Holds one heating mode (comfort, standby, night setback, or heat and anti-freeze protection) and
 * links it between views, a numeric SwitchState shared property, four boolean mode inputs and
 * eight outgoing ON/OFF data point values. The shared property fields stay null until
 * InitStaticProperties runs. The stored mode _SwitchState can change in three ways: a numeric
 * SwitchState value, a true on a mode input, or a command from a view. Only a view command writes
 * the ON/OFF outputs: it switches off the previous mode, switches on the new one, and echoes the
 * number on SwitchState. Every change is pushed to views as a packet holding the mode as an int.
 */
using System;

using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.HeatingClimate;
using Sydefen.Definitions.DataPoint;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communicator;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.HeatingClimate
{
    /// <summary>
    /// Each place that assigns _SwitchState calls SendDataToViewModel right after it, and
    /// GetActualValue reports the same stored mode on request.
    /// </summary>
    public class HeatingClimateComponent : SydefenVisibleComponent
    {
        #region FIELDS
        /// <summary>
        /// Numeric mode shared with other components; incoming values go to StateReceived, and
        /// CommandReceivedFromViewModel writes the raw command number to it.
        /// </summary>
        private SharedProperty _SPSwitchState;
        /// <summary>
        /// Outgoing data points, one ON and one OFF for each mode; each is sent only from
        /// CommandReceivedFromViewModel, with the DataPointValue of the editable setting of the
        /// same name.
        /// </summary>
        private SharedProperty _SPEIBComfortStateValueON;
        private SharedProperty _SPEIBComfortStateValueOFF;
        private SharedProperty _SPEIBStandbyStateValueON;
        private SharedProperty _SPEIBStandbyStateValueOFF;
        private SharedProperty _SPEIBNightSetbackStateValueON;
        private SharedProperty _SPEIBNightSetbackStateValueOFF;
        private SharedProperty _SPEIBHeatAndAntiFreezeProtectionStateValueON;
        private SharedProperty _SPEIBHeatAndAntiFreezeProtectionStateValueOFF;

        /// <summary>
        /// Boolean mode inputs; a true on one selects its mode in StateInputReceived without
        /// sending anything to the ON/OFF outputs.
        /// </summary>
        private SharedProperty _SPIComfortStateInput;
        private SharedProperty _SPStandbyStateInput;
        private SharedProperty _SPNightSetbackStateInput;
        private SharedProperty _SPHeatAndAntiFreezeProtectionStateInput;

        /// <summary>
        /// Current mode, shared by all handlers. It starts as Undefined, so the first view command
        /// sends no OFF value, only the ON value of the new mode. It is protected, so subclasses
        /// can read or set it.
        /// </summary>
        protected HeatingClimateState _SwitchState = HeatingClimateState.Undefined;
        /// <summary>
        /// Only CommandReceivedFromViewModel takes this lock; StateReceived and StateInputReceived
        /// assign _SwitchState without it.
        /// </summary>
        private readonly object _lock = new object();
        #endregion FIELDS

        #region CONSTRUCTOR
        public HeatingClimateComponent()
        {
            IsLockable = true;
        }
        #endregion CONSTRUCTOR

        /// <summary>
        /// Registers the editable settings first, then the shared properties.
        /// CommandReceivedFromViewModel dereferences the _SP fields, which are set only here.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Eight editable settings, one ON and one OFF value per mode, each starting as a
            // DataPointDataEdit built from null; the properties in DataAccess read them when a
            // view command switches modes.
            AddProperty("EIBComfortStateValueON", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBComfortStateValueOFF", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStandbyStateValueON", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBStandbyStateValueOFF", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBNightSetbackStateValueON", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBNightSetbackStateValueOFF", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBHeatAndAntiFreezeProtectionStateValueON", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));
            AddProperty("EIBHeatAndAntiFreezeProtectionStateValueOFF", typeof(DataPointDataEdit), 0, new DataPointDataEdit(null));

            // Accepts an int or a DataPointValue; received values are decoded by StateReceived
            // through GetHeatingClimateState.
            _SPSwitchState = SharedProperties.AddSharedProperty(GetID, "SwitchState", typeof(int), new[] { typeof(int), typeof(DataPointValue) }, StateReceived, null, true);

            // Registered with no receive handler; CommandReceivedFromViewModel writes each one
            // with the DataPointValue of the editable setting of the same name.
            _SPEIBComfortStateValueON = SharedProperties.AddSharedProperty(GetID, "EIBComfortStateValueON", typeof(DataPointValue), null, true);
            _SPEIBComfortStateValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBComfortStateValueOFF", typeof(DataPointValue), null, true);
            _SPEIBStandbyStateValueON = SharedProperties.AddSharedProperty(GetID, "EIBStandbyStateValueON", typeof(DataPointValue), null, true);
            _SPEIBStandbyStateValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBStandbyStateValueOFF", typeof(DataPointValue), null, true);
            _SPEIBNightSetbackStateValueON = SharedProperties.AddSharedProperty(GetID, "EIBNightSetbackStateValueON", typeof(DataPointValue), null, true);
            _SPEIBNightSetbackStateValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBNightSetbackStateValueOFF", typeof(DataPointValue), null, true);
            _SPEIBHeatAndAntiFreezeProtectionStateValueON = SharedProperties.AddSharedProperty(GetID, "EIBHeatAndAntiFreezeProtectionStateValueON", typeof(DataPointValue), null, true);
            _SPEIBHeatAndAntiFreezeProtectionStateValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBHeatAndAntiFreezeProtectionStateValueOFF", typeof(DataPointValue), null, true);

            // All four inputs share one handler, which tells them apart by sharedProperty.Name, so
            // these names must match its case labels exactly; a renamed input would still be
            // accepted but would change nothing.
            _SPIComfortStateInput = SharedProperties.AddSharedProperty(GetID, "InputComfortState", new[] { typeof(bool) }, StateInputReceived, null, true);
            _SPStandbyStateInput = SharedProperties.AddSharedProperty(GetID, "InputStandbyState", new[] { typeof(bool) }, StateInputReceived, null, true);
            _SPNightSetbackStateInput = SharedProperties.AddSharedProperty(GetID, "InputNightSetbackState", new[] { typeof(bool) }, StateInputReceived, null, true);
            _SPHeatAndAntiFreezeProtectionStateInput = SharedProperties.AddSharedProperty(GetID, "InputHeatAndAntiFreezeProtectionState", new[] { typeof(bool) }, StateInputReceived, null, true);
        }

        /// <summary>
        /// A true on one of the four boolean inputs selects that input's mode; a false is
        /// ignored, since it only reports that mode as switched off. Only the stored mode and the views are
        /// updated; no OFF or ON values are sent to the bus.
        /// </summary>
        private void StateInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only a boolean false is dropped; a value that is not boolean skips this check and
            // still selects the mode of its input.
            if (SydefenValueChecker.IsBoolean(value) && !SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                return;
            }
            // A name that matches no case leaves the stored mode and the views unchanged.
            switch (sharedProperty.Name)
            {
                case "InputComfortState":
                    _SwitchState = HeatingClimateState.Comfort;
                    SendDataToViewModel(_SwitchState);
                    break;
                case "InputStandbyState":
                    _SwitchState = HeatingClimateState.Standby;
                    SendDataToViewModel(_SwitchState);
                    break;
                case "InputNightSetbackState":
                    _SwitchState = HeatingClimateState.NightSetback;
                    SendDataToViewModel(_SwitchState);
                    break;
                case "InputHeatAndAntiFreezeProtectionState":
                    _SwitchState = HeatingClimateState.HeatAndAntiFreezeProtection;
                    SendDataToViewModel(_SwitchState);
                    break;
            }
        }

        /// <summary>
        /// Takes the mode from a numeric SwitchState value; unlike a view command, it sends no
        /// ON/OFF values. A value that GetHeatingClimateState cannot map still replaces the stored
        /// mode with Undefined, and that is pushed to views.
        /// </summary>
        private void StateReceived(object value, DateTime timestamp, SharedProperty SwitchState)
        {
            try
            {
                HeatingClimateState heatingClimateState = GetHeatingClimateState(value);
                _SwitchState = heatingClimateState;
                SendDataToViewModel(_SwitchState);
            }
            catch (Exception)
            {
                // Reached, for example, when Convert.ToInt32 overflows on a double of 1e10; that
                // happens before the assignment, so the stored mode keeps its old value.
                SimpleTrace.Error("HeatingClimateSwitch - Error converting int to enum");
            }
        }

        /// <summary>
        /// Maps 1 to Comfort, 2 to Standby, 3 to NightSetback and 4 to HeatAndAntiFreezeProtection;
        /// anything else, non-numeric input included, gives Undefined.
        /// </summary>
        private HeatingClimateState GetHeatingClimateState(object value)
        {
            HeatingClimateState heatingClimateState = HeatingClimateState.Undefined;
            if (SydefenValueChecker.IsNumeric(value))
            {
                // If a fractional value passes IsNumeric, Convert.ToInt32 rounds it to the nearest
                // integer, with ties going to the even number: 2.6 gives 3 (NightSetback) and 2.5
                // gives 2 (Standby).
                switch (Convert.ToInt32(value))
                {
                    case 1:
                        heatingClimateState = HeatingClimateState.Comfort;
                        break;
                    case 2:
                        heatingClimateState = HeatingClimateState.Standby;
                        break;
                    case 3:
                        heatingClimateState = HeatingClimateState.NightSetback;
                        break;
                    case 4:
                        heatingClimateState = HeatingClimateState.HeatAndAntiFreezeProtection;
                        break;
                }
            }
            return heatingClimateState;
        }

        /// <summary>
        /// Builds a new packet that carries only this component's ID and the mode as an int; unlike
        /// GetActualValue, it does not call SetVisibility.
        /// </summary>
        private void SendDataToViewModel(HeatingClimateState State)
        {
            HeatingClimateTCDP dataPacket = new HeatingClimateTCDP(this.ID);
            dataPacket.SwitchState = (int)State;
            SendDataToView(dataPacket);
        }

        /// <summary>
        /// Answers a client's request with the stored mode plus visibility; ClientId is not used.
        /// If building the packet throws, the exception is logged and null is returned.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            try
            {
                HeatingClimateTCDP dataPacket = new HeatingClimateTCDP(this.ID);
                SetVisibility(dataPacket);
                dataPacket.SwitchState = (int)_SwitchState;
                return dataPacket;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

            return null;
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            // The base handler runs first and sees every packet, including the ones this method
            // then ignores.
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                // Serializes view commands, so that for each command the previous mode is read and
                // the new one is written under the same lock.
                lock (_lock)
                {
                    try
                    {
                        HeatingClimateCommandPacket cmdPacket = value as HeatingClimateCommandPacket;
                        // Packets of other command types are left to the base handler.
                        if (cmdPacket == null)
                        {
                            return;
                        }

                        HeatingClimateState heatingClimateState;
                        // Numbers above 4 or below 0 become Undefined. Values from 0 to 4 are cast
                        // straight to the enum, so the result depends on the enum's numeric
                        // values, not on the 1-to-4 table in GetHeatingClimateState.
                        if ((cmdPacket.SwitchState > 4) || (cmdPacket.SwitchState < 0))
                        {
                            heatingClimateState = HeatingClimateState.Undefined;
                        }
                        else
                        {
                            heatingClimateState = (HeatingClimateState)cmdPacket.SwitchState;
                        }

                        // Each mode case first sends the OFF value of the previous mode, if it was
                        // one of the other three, and then the ON value of the new mode. For
                        // example, if the stored mode is NightSetback and the command is Comfort,
                        // NightSetback OFF is sent and then Comfort ON. Selecting the stored mode
                        // again sends only its ON value, and coming from Undefined also sends only
                        // ON. A target of Undefined matches no case and sends nothing.
                        switch (heatingClimateState)
                        {
                            case HeatingClimateState.Comfort:
                                switch (_SwitchState)
                                {
                                    case HeatingClimateState.Standby:
                                        _SPEIBStandbyStateValueOFF.SendValue(EIBStandbyStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.NightSetback:
                                        _SPEIBNightSetbackStateValueOFF.SendValue(EIBNightSetbackStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.HeatAndAntiFreezeProtection:
                                        _SPEIBHeatAndAntiFreezeProtectionStateValueOFF.SendValue(EIBHeatAndAntiFreezeProtectionStateValueOFF.DataPointValue);
                                        break;
                                }
                                _SPEIBComfortStateValueON.SendValue(EIBComfortStateValueON.DataPointValue);
                                break;
                            case HeatingClimateState.Standby:
                                switch (_SwitchState)
                                {
                                    case HeatingClimateState.Comfort:
                                        _SPEIBComfortStateValueOFF.SendValue(EIBComfortStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.NightSetback:
                                        _SPEIBNightSetbackStateValueOFF.SendValue(EIBNightSetbackStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.HeatAndAntiFreezeProtection:
                                        _SPEIBHeatAndAntiFreezeProtectionStateValueOFF.SendValue(EIBHeatAndAntiFreezeProtectionStateValueOFF.DataPointValue);
                                        break;
                                }
                                _SPEIBStandbyStateValueON.SendValue(EIBStandbyStateValueON.DataPointValue);
                                break;
                            case HeatingClimateState.NightSetback:
                                switch (_SwitchState)
                                {
                                    case HeatingClimateState.Comfort:
                                        _SPEIBComfortStateValueOFF.SendValue(EIBComfortStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.Standby:
                                        _SPEIBStandbyStateValueOFF.SendValue(EIBStandbyStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.HeatAndAntiFreezeProtection:
                                        _SPEIBHeatAndAntiFreezeProtectionStateValueOFF.SendValue(EIBHeatAndAntiFreezeProtectionStateValueOFF.DataPointValue);
                                        break;
                                }
                                _SPEIBNightSetbackStateValueON.SendValue(EIBNightSetbackStateValueON.DataPointValue);
                                break;
                            case HeatingClimateState.HeatAndAntiFreezeProtection:
                                switch (_SwitchState)
                                {
                                    case HeatingClimateState.Comfort:
                                        _SPEIBComfortStateValueOFF.SendValue(EIBComfortStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.Standby:
                                        _SPEIBStandbyStateValueOFF.SendValue(EIBStandbyStateValueOFF.DataPointValue);
                                        break;
                                    case HeatingClimateState.NightSetback:
                                        _SPEIBNightSetbackStateValueOFF.SendValue(EIBNightSetbackStateValueOFF.DataPointValue);
                                        break;
                                }
                                _SPEIBHeatAndAntiFreezeProtectionStateValueON.SendValue(EIBHeatAndAntiFreezeProtectionStateValueON.DataPointValue);
                                break;
                        }
                        // Runs for every command, Undefined included. The stored mode is replaced,
                        // the raw command number is written to SwitchState (an out-of-range 7 goes
                        // out as 7, not as Undefined), and views are updated.
                        _SwitchState = heatingClimateState;
                        _SPSwitchState.SendValue(cmdPacket.SwitchState);
                        SendDataToViewModel(_SwitchState);
                    }
                    catch (InvalidCastException ex)
                    {
                        // Only InvalidCastException is caught here; other exceptions leave the
                        // method, and the lock statement still releases _lock.
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            }
        }

        #region DataAccess

        /// <summary>
        /// Value sent when a view command selects Comfort. Like the other seven settings, it is
        /// stored by name through SetValue and read back with a cast through GetValue.
        /// </summary>
        public DataPointDataEdit EIBComfortStateValueON
        {
            set
            {
                SetValue("EIBComfortStateValueON", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBComfortStateValueON");
            }
        }

        /// <summary>
        /// Sent before the new mode's ON value when a view command leaves Comfort for one of the
        /// other three modes.
        /// </summary>
        public DataPointDataEdit EIBComfortStateValueOFF
        {
            set
            {
                SetValue("EIBComfortStateValueOFF", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBComfortStateValueOFF");
            }
        }

        /// <summary>
        /// Value sent when a view command selects Standby, including when Standby is already the
        /// stored mode.
        /// </summary>
        public DataPointDataEdit EIBStandbyStateValueON
        {
            set
            {
                SetValue("EIBStandbyStateValueON", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBStandbyStateValueON");
            }
        }

        /// <summary>
        /// Sent when a view command leaves Standby for Comfort, NightSetback or
        /// HeatAndAntiFreezeProtection.
        /// </summary>
        public DataPointDataEdit EIBStandbyStateValueOFF
        {
            set
            {
                SetValue("EIBStandbyStateValueOFF", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBStandbyStateValueOFF");
            }
        }

        /// <summary>
        /// Value sent when a view command selects NightSetback.
        /// </summary>
        public DataPointDataEdit EIBNightSetbackStateValueON
        {
            set
            {
                SetValue("EIBNightSetbackStateValueON", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBNightSetbackStateValueON");
            }
        }

        /// <summary>
        /// Sent when a view command leaves NightSetback for another of the four modes.
        /// </summary>
        public DataPointDataEdit EIBNightSetbackStateValueOFF
        {
            set
            {
                SetValue("EIBNightSetbackStateValueOFF", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBNightSetbackStateValueOFF");
            }
        }

        /// <summary>
        /// Value sent when a view command selects HeatAndAntiFreezeProtection.
        /// </summary>
        public DataPointDataEdit EIBHeatAndAntiFreezeProtectionStateValueON
        {
            set
            {
                SetValue("EIBHeatAndAntiFreezeProtectionStateValueON", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBHeatAndAntiFreezeProtectionStateValueON");
            }
        }

        /// <summary>
        /// Sent when a view command leaves HeatAndAntiFreezeProtection for another of the four
        /// modes.
        /// </summary>
        public DataPointDataEdit EIBHeatAndAntiFreezeProtectionStateValueOFF
        {
            set
            {
                SetValue("EIBHeatAndAntiFreezeProtectionStateValueOFF", value);
            }
            get
            {
                return (DataPointDataEdit)GetValue("EIBHeatAndAntiFreezeProtectionStateValueOFF");
            }
        }

        #endregion DataAccess
        #region Trigger

        /// <summary>
        /// The base class handles the name first; only when it returns false are the eight ON/OFF
        /// settings tried. An unknown name keeps the base result of false, and errorMessage keeps
        /// whatever the base put in it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool sucess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!sucess)
            {
                switch (sInternalPropertyName)
                {
                    case "EIBComfortStateValueON":
                        sucess = TriggerEIBComfortStateValueON(value, ref errorMessage);
                        break;
                    case "EIBComfortStateValueOFF":
                        sucess = TriggerEIBComfortStateValueOFF(value, ref errorMessage);
                        break;
                    case "EIBStandbyStateValueON":
                        sucess = TriggerEIBStandbyStateValueON(value, ref errorMessage);
                        break;
                    case "EIBStandbyStateValueOFF":
                        sucess = TriggerEIBStandbyStateValueOFF(value, ref errorMessage);
                        break;
                    case "EIBNightSetbackStateValueON":
                        sucess = TriggerEIBNightSetbackStateValueON(value, ref errorMessage);
                        break;
                    case "EIBNightSetbackStateValueOFF":
                        sucess = TriggerEIBNightSetbackStateValueOFF(value, ref errorMessage);
                        break;
                    case "EIBHeatAndAntiFreezeProtectionStateValueON":
                        sucess = TriggerEIBHeatAndAntiFreezeProtectionStateValueON(value, ref errorMessage);
                        break;
                    case "EIBHeatAndAntiFreezeProtectionStateValueOFF":
                        sucess = TriggerEIBHeatAndAntiFreezeProtectionStateValueOFF(value, ref errorMessage);
                        break;

                }
            }

            return sucess;
        }

        /// <summary>
        /// Each Trigger helper stores the value through a cast. A value of the wrong type throws
        /// InvalidCastException, which is logged and copied to ErrorMessage, and the helper returns
        /// false. A null value casts without error, so null is stored and true is returned.
        /// </summary>
        private bool TriggerEIBHeatAndAntiFreezeProtectionStateValueOFF(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // The setter stores through SetValue, so an exception raised there is caught and
                // reported the same way as a failed cast.
                EIBHeatAndAntiFreezeProtectionStateValueOFF = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same cast-and-store pattern for the HeatAndAntiFreezeProtection ON setting; success
        /// stays false unless the assignment completes.
        /// </summary>
        private bool TriggerEIBHeatAndAntiFreezeProtectionStateValueON(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBHeatAndAntiFreezeProtectionStateValueON = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the NightSetback OFF setting; the result goes back to TriggerValue as
        /// its return value.
        /// </summary>
        private bool TriggerEIBNightSetbackStateValueOFF(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBNightSetbackStateValueOFF = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the NightSetback ON setting.
        /// </summary>
        private bool TriggerEIBNightSetbackStateValueON(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBNightSetbackStateValueON = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the Standby OFF setting.
        /// </summary>
        private bool TriggerEIBStandbyStateValueOFF(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBStandbyStateValueOFF = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the Standby ON setting.
        /// </summary>
        private bool TriggerEIBStandbyStateValueON(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBStandbyStateValueON = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the Comfort OFF setting.
        /// </summary>
        private bool TriggerEIBComfortStateValueOFF(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBComfortStateValueOFF = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same pattern for the Comfort ON setting; after a successful store, the next view command
        /// that selects Comfort sends this new value.
        /// </summary>
        private bool TriggerEIBComfortStateValueON(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                EIBComfortStateValueON = (DataPointDataEdit)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }
    }
    #endregion Trigger
}
