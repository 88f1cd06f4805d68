/*
 * Drives a five-level fan switch (Auto, Off, I, II, III) between a view and a set of shared
 * properties. InitStaticProperties registers ten configurable ON/OFF values, ten output properties
 * that carry them, one integer SwitchState property and five boolean input properties. It must run
 * before any command or input arrives, because the handlers use the shared property fields it
 * fills. A view command sends the OFF value of the current level, then the ON value of the
 * requested one, stores the new level and echoes it both to SwitchState and to the view. Incoming
 * SwitchState numbers and true inputs only update the stored level and the view, and send no
 * outputs.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.IProperty;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.MultiStateFanSwitch;
using System;

namespace Sydefen.ComponentProvider.Components.MultiStateFanSwitch
{
	/// <summary>
	/// Holds the last known level in _SwitchState. The command, input and SwitchState handlers
	/// share it, and GetActualValue reads it to build a packet for a client.
	/// </summary>
	public class MultiStateFanSwitchComponent : SydefenVisibleComponent
	{
		#region Constructor

		/// <summary>
		/// Only sets the two base flags IsLockable and HasTextColorSp; no settings or shared
		/// properties exist until InitStaticProperties runs.
		/// </summary>
		public MultiStateFanSwitchComponent() : base()
		{
            IsLockable = true;
            HasTextColorSp = true;
		}

		#endregion

		#region Override SydefenComponent

		public override void InitStaticProperties()
		{
			// Base properties are registered first, then the ten DataPointDataEdit settings. Their
			// name strings must match the GetValue/SetValue strings in the properties below and
			// the cases in TriggerValue, or the getters read nothing and TriggerValue cannot set
			// them.
			base.InitStaticProperties();
			// Each setting starts with a new DataPointDataEdit(null) as its default, so a command
			// before configuration sends whatever DataPointValue that default holds.
			AddProperty("EIBStateIValueON", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
			AddProperty("EIBStateIValueOFF", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateIIValueON", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateIIValueOFF", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateIIIValueON", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateIIIValueOFF", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateOValueON", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateOValueOFF", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateAutoValueON", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));
            AddProperty("EIBStateAutoValueOFF", typeof(DataPointDataEdit), (ushort)ColDef.__NONE, new DataPointDataEdit(null));

            // SwitchState carries the level as an int and accepts int or DataPointValue input,
            // each routed to StateReceived. The command handler also sends on it, so a level
            // chosen in the view goes out as a number.
            _SPSwitchState = SharedProperties.AddSharedProperty(GetID, "SwitchState", typeof(int), new Type[] {typeof(int), typeof(DataPointValue) }, StateReceived);
            // The ten output properties register no callback; only CommandReceivedFromViewModel
            // writes to them, each carrying the DataPointValue of the matching setting, for
            // example EIBStateIValueON goes out on EIBOutputIValueON.
            _SharedPropertyEIBStateIValueON = SharedProperties.AddSharedProperty(GetID, "EIBOutputIValueON", typeof(DataPointValue), null);
            _SharedPropertyEIBStateIValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBOutputIValueOFF", typeof(DataPointValue), null);
            _SharedPropertyEIBStateIIValueON = SharedProperties.AddSharedProperty(GetID, "EIBOutputIIValueON", typeof(DataPointValue), null);
            _SharedPropertyEIBStateIIValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBOutputIIValueOFF", typeof(DataPointValue), null);
            _SharedPropertyEIBStateIIIValueON = SharedProperties.AddSharedProperty(GetID, "EIBOutputIIIValueON", typeof(DataPointValue), null);
            _SharedPropertyEIBStateIIIValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBOutputIIIValueOFF", typeof(DataPointValue), null);
            _SharedPropertyEIBStateOValueON = SharedProperties.AddSharedProperty(GetID, "EIBOutputOValueON", typeof(DataPointValue), null);
            _SharedPropertyEIBStateOValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBOutputOValueOFF", typeof(DataPointValue), null);
            _SharedPropertyEIBStateAutoValueON = SharedProperties.AddSharedProperty(GetID, "EIBOutputAutoValueON", typeof(DataPointValue), null);
            _SharedPropertyEIBStateAutoValueOFF = SharedProperties.AddSharedProperty(GetID, "EIBOutputAutoValueOFF", typeof(DataPointValue), null);

            // All five inputs share one handler, which tells them apart by the SharedProperty
            // name, so these name strings must match the cases in StateInputReceived exactly.
            _SharedPropertyIStateInput = SharedProperties.AddSharedProperty(GetID, "InputIState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyIIStateInput = SharedProperties.AddSharedProperty(GetID, "InputIIState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyIIIStateInput = SharedProperties.AddSharedProperty(GetID, "InputIIIState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyOStateInput = SharedProperties.AddSharedProperty(GetID, "InputOState", new Type[] { typeof(bool) }, StateInputReceived);
            _SharedPropertyAutoStateInput = SharedProperties.AddSharedProperty(GetID, "InputAutoState", new Type[] { typeof(bool) }, StateInputReceived);
        }

        /// <summary>
        /// Sets the stored level from whichever input reports true and pushes it to the view. No outputs
        /// are sent here, because this path only reports a state that already exists on the bus. A
        /// name with no matching case leaves the state unchanged.
        /// </summary>
        private void StateInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only a bool false stops here; a value that is not a bool, null included, fails the
            // pattern and goes on to the switch as if the input were true.
            if (value is bool isOn && !isOn)
            {
                return;
            }
            // Example: InputIIIState with true sets StateIII and the view shows level III. The
            // other inputs are not consulted, so when several report true the one that arrives
            // last decides the level.
            switch (sharedProperty.Name)
            {
                case "InputIState":
                    _SwitchState = MultiStateFanSwitchState.StateI;
                    SendDataToViewModel(MultiStateFanSwitchState.StateI);
                    break;
                case "InputIIState":
                    _SwitchState = MultiStateFanSwitchState.StateII;
                    SendDataToViewModel(MultiStateFanSwitchState.StateII);
                    break;
                case "InputIIIState":
                    _SwitchState = MultiStateFanSwitchState.StateIII;
                    SendDataToViewModel(MultiStateFanSwitchState.StateIII);
                    break;
                case "InputOState":
                    _SwitchState = MultiStateFanSwitchState.OffState;
                    SendDataToViewModel(MultiStateFanSwitchState.OffState);
                    break;
                case "InputAutoState":
                    _SwitchState = MultiStateFanSwitchState.AutoState;
                    SendDataToViewModel(MultiStateFanSwitchState.AutoState);
                    break;
            }
         }

        /// <summary>
        /// Converts an incoming SwitchState value to a level, stores it and pushes it to the view,
        /// sending no outputs. A value the mapping does not know still overwrites the stored level,
        /// with __NONE.
        /// </summary>
        private void StateReceived(object value, DateTime timestamp, SharedProperty SwitchState)
        {
            try
            {
                // If the conversion throws, for instance an OverflowException from Convert.ToInt32
                // on a number outside the int range, the catch below logs it and _SwitchState
                // keeps its old value.
                MultiStateFanSwitchState state = GetMultiStatFanSwitchState(value);
                _SwitchState = state;
                SendDataToViewModel(_SwitchState);
            }
            catch (Exception)
            {
                // The message is fixed and does not include the value or the exception, so the log
                // does not show which input failed.
                SimpleTrace.Error("MultiStateFanSwitch - Error converting int to enum");
            }
        }

        /// <summary>
        /// Maps the numeric code to a level: 0 Auto, 1 Off, 2 I, 3 II, 4 III. A value that
        /// IsNumeric rejects, or any other number such as 5 or -1, yields __NONE.
        /// </summary>
        private MultiStateFanSwitchState GetMultiStatFanSwitchState(object value)
        {
            MultiStateFanSwitchState State = MultiStateFanSwitchState.__NONE;
            if(SydefenValueChecker.IsNumeric(value))
            {
                // If a fractional value passes IsNumeric, Convert.ToInt32 rounds it to the nearest
                // integer with halves going to even, so 2.5 gives 2 (StateI) and 3.5 gives 4
                // (StateIII).
                switch (Convert.ToInt32(value))
                {
                    case 0:
                        State = MultiStateFanSwitchState.AutoState;
                        break;
                    //Off
                    case 1:
                        State = MultiStateFanSwitchState.OffState;
                        break;
                    case 2:
                        State = MultiStateFanSwitchState.StateI;
                        break;
                    case 3:
                        State = MultiStateFanSwitchState.StateII;
                        break;
                    case 4:
                        State = MultiStateFanSwitchState.StateIII;
                        break;
                }
            }
            return State;
        }

        /// <summary>
        /// Builds a fresh packet with only the component ID and the level and sends it to the view.
        /// Unlike GetActualValue it does not call SetVisibility.
        /// </summary>
        private void SendDataToViewModel(MultiStateFanSwitchState State)
        {
            MultiStateFanSwitchTCDP tcdp = new MultiStateFanSwitchTCDP(ID);
            tcdp.SwitchState = State;
            SendDataToView(tcdp);
        }

        /// <summary>
        /// Builds the full current-state packet for a client: visibility via SetVisibility plus the
        /// stored level, which stays __NONE until an input, a SwitchState value or a command has
        /// arrived.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            try
            {
                MultiStateFanSwitchTCDP tcdp = new MultiStateFanSwitchTCDP(ID);
                SetVisibility(tcdp);
                tcdp.SwitchState = _SwitchState;
                return tcdp;
            }
            catch (Exception exc)
            {
                // The exception text is logged and null is returned, so the caller gets no packet
                // instead of a partly filled one.
                SimpleTrace.Error(exc.ToString());
            }
            return null;
        }
        /// <summary>
        /// Only CommandReceivedFromViewModel takes this lock. Two view commands therefore run one
        /// after the other and cannot interleave their OFF/ON sends with the state update.
        /// </summary>
        private readonly object _lock = new object();
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            // The base class sees every command first, including null and packets of other types,
            // before the checks below.
            base.CommandReceivedFromViewModel(value);
            if(value != null)
            {
                lock (_lock)
                {
                    try
                    {
                        // Any other packet type gives null here, and the method returns without
                        // sending anything.
                        MultiStateFanSwitchCommandPacket CommandPacket = value as MultiStateFanSwitchCommandPacket;
                        if (CommandPacket == null)
                        {
                            return;
                        }
                        // Each case first sends the OFF value of the level being left, then the ON
                        // value of the requested level. Example: with StateII stored, a StateIII
                        // command sends EIBStateIIValueOFF's DataPointValue on
                        // EIBOutputIIValueOFF, then EIBStateIIIValueON's on EIBOutputIIIValueON.
                        switch(CommandPacket.SwitchState)
                        {
                            case MultiStateFanSwitchState.AutoState:
                                // The inner switch has no case for the requested level itself or
                                // for __NONE. Repeating the current level, or starting from
                                // __NONE, therefore sends no OFF value and only sends the ON value
                                // again.
                                switch(_SwitchState)
                                {
                                    case MultiStateFanSwitchState.StateI:
                                        _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateII:
                                        _SharedPropertyEIBStateIIValueOFF.SendValue(EIBStateIIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateIII:
                                        _SharedPropertyEIBStateIIIValueOFF.SendValue(EIBStateIIIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.OffState:
                                        _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOFF.DataPointValue);
                                        break;
                                }
                                _SharedPropertyEIBStateAutoValueON.SendValue(EIBStateAutoValueON.DataPointValue);
                                break;
                            case MultiStateFanSwitchState.OffState:
                                switch (_SwitchState)
                                {
                                    case MultiStateFanSwitchState.AutoState:
                                        _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateI:
                                        _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateII:
                                        _SharedPropertyEIBStateIIValueOFF.SendValue(EIBStateIIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateIII:
                                        _SharedPropertyEIBStateIIIValueOFF.SendValue(EIBStateIIIValueOFF.DataPointValue);
                                        break;
                                }
                                _SharedPropertyEIBStateOValueON.SendValue(EIBStateOValueON.DataPointValue);
                                break;
                            case MultiStateFanSwitchState.StateI:
                                switch (_SwitchState)
                                {
                                    case MultiStateFanSwitchState.AutoState:
                                        _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.OffState:
                                        _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateII:
                                        _SharedPropertyEIBStateIIValueOFF.SendValue(EIBStateIIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateIII:
                                        _SharedPropertyEIBStateIIIValueOFF.SendValue(EIBStateIIIValueOFF.DataPointValue);
                                        break;
                                }
                                _SharedPropertyEIBStateIValueON.SendValue(EIBStateIValueON.DataPointValue);
                                break;
                            case MultiStateFanSwitchState.StateII:
                                switch (_SwitchState)
                                {
                                    case MultiStateFanSwitchState.AutoState:
                                        _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.OffState:
                                        _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateI:
                                        _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateIII:
                                        _SharedPropertyEIBStateIIIValueOFF.SendValue(EIBStateIIIValueOFF.DataPointValue);
                                        break;
                                }
                                _SharedPropertyEIBStateIIValueON.SendValue(EIBStateIIValueON.DataPointValue);
                                break;
                            case MultiStateFanSwitchState.StateIII:
                                switch (_SwitchState)
                                {
                                    case MultiStateFanSwitchState.AutoState:
                                        _SharedPropertyEIBStateAutoValueOFF.SendValue(EIBStateAutoValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.OffState:
                                        _SharedPropertyEIBStateOValueOFF.SendValue(EIBStateOValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateI:
                                        _SharedPropertyEIBStateIValueOFF.SendValue(EIBStateIValueOFF.DataPointValue);
                                        break;
                                    case MultiStateFanSwitchState.StateII:
                                        _SharedPropertyEIBStateIIValueOFF.SendValue(EIBStateIIValueOFF.DataPointValue);
                                        break;
                                }
                                _SharedPropertyEIBStateIIIValueON.SendValue(EIBStateIIIValueON.DataPointValue);
                                break;
                        }
                        // Reached for every requested level, including one with no case above such
                        // as __NONE. That level sends no outputs but still updates the stored
                        // state, SwitchState and the view.
                        _SwitchState = CommandPacket.SwitchState;
                        // Sends the level as the enum's underlying integer on SwitchState.
                        _SPSwitchState.SendValue((int)CommandPacket.SwitchState);
                        SendDataToViewModel(_SwitchState);
                        return;
                    }
                    catch (InvalidCastException exc)
                    {
                        // Only InvalidCastException is handled, for instance when a stored setting
                        // is not a DataPointDataEdit and a property getter's cast fails. Any OFF
                        // value already sent stays sent, and _SwitchState keeps the old level.
                        // Other exceptions leave the method.
                        SimpleTrace.Error(exc.ToString());
                        return;
                    }
                }
            }
            
        }

        /// <summary>
        /// Last known level, shared by all handlers. It is __NONE until the first input,
        /// SwitchState value or command. It is protected, so derived classes can read or change it.
        /// </summary>
        protected MultiStateFanSwitchState _SwitchState = MultiStateFanSwitchState.__NONE;

        /// <summary>
        /// The integer SwitchState property: its incoming values reach StateReceived, and the
        /// command handler writes to it.
        /// </summary>
        private SharedProperty _SPSwitchState;

        /// <summary>
        /// Outputs for the ON/OFF value of each level, paired with the settings of the same level.
        /// They are set once in InitStaticProperties and sent to only from
        /// CommandReceivedFromViewModel.
        /// </summary>
        private SharedProperty _SharedPropertyEIBStateIValueON;
        private SharedProperty _SharedPropertyEIBStateIValueOFF;
        private SharedProperty _SharedPropertyEIBStateIIValueON;
        private SharedProperty _SharedPropertyEIBStateIIValueOFF;
        private SharedProperty _SharedPropertyEIBStateIIIValueON;
        private SharedProperty _SharedPropertyEIBStateIIIValueOFF;
        private SharedProperty _SharedPropertyEIBStateOValueON;
        private SharedProperty _SharedPropertyEIBStateOValueOFF;
        private SharedProperty _SharedPropertyEIBStateAutoValueON;
        private SharedProperty _SharedPropertyEIBStateAutoValueOFF;

        /// <summary>
        /// Registrations of the five boolean inputs. Their values reach StateInputReceived, which
        /// works from the SharedProperty name rather than from these fields.
        /// </summary>
        private SharedProperty _SharedPropertyIStateInput;
        private SharedProperty _SharedPropertyIIStateInput;
        private SharedProperty _SharedPropertyIIIStateInput;
        private SharedProperty _SharedPropertyOStateInput;
        private SharedProperty _SharedPropertyAutoStateInput;

        #endregion

        #region Properties

        /// <summary>
        /// Each property reads and writes its setting by name through GetValue/SetValue and casts
        /// on read. The getter throws InvalidCastException if the stored object is of another type;
        /// the command handler catches that exception.
        /// </summary>
        public DataPointDataEdit EIBStateOValueON
        {
            get => (DataPointDataEdit)GetValue("EIBStateOValueON");

            set => SetValue("EIBStateOValueON", value);
        }

		public DataPointDataEdit EIBStateOValueOFF
		{
			get => (DataPointDataEdit)GetValue("EIBStateOValueOFF");

			set => SetValue("EIBStateOValueOFF", value);
		}

        public DataPointDataEdit EIBStateIValueON
        {
            get => (DataPointDataEdit)GetValue("EIBStateIValueON");

            set => SetValue("EIBStateIValueON", value);
        }

        public DataPointDataEdit EIBStateIValueOFF
        {
            get => (DataPointDataEdit)GetValue("EIBStateIValueOFF");

            set => SetValue("EIBStateIValueOFF", value);
        }

        public DataPointDataEdit EIBStateIIValueON
        {
            get => (DataPointDataEdit)GetValue("EIBStateIIValueON");

            set => SetValue("EIBStateIIValueON", value);
        }

        public DataPointDataEdit EIBStateIIValueOFF
        {
            get => (DataPointDataEdit)GetValue("EIBStateIIValueOFF");

            set => SetValue("EIBStateIIValueOFF", value);
        }

        public DataPointDataEdit EIBStateIIIValueON
        {
            get => (DataPointDataEdit)GetValue("EIBStateIIIValueON");

            set => SetValue("EIBStateIIIValueON", value);
        }

        public DataPointDataEdit EIBStateIIIValueOFF
        {
            get => (DataPointDataEdit)GetValue("EIBStateIIIValueOFF");

            set => SetValue("EIBStateIIIValueOFF", value);
        }

        public DataPointDataEdit EIBStateAutoValueON
        {
            get => (DataPointDataEdit)GetValue("EIBStateAutoValueON");

            set => SetValue("EIBStateAutoValueON", value);
        }

        public DataPointDataEdit EIBStateAutoValueOFF
        {
            get => (DataPointDataEdit)GetValue("EIBStateAutoValueOFF");

            set => SetValue("EIBStateAutoValueOFF", value);
        }

        /// <summary>
        /// The base class handles the name first, and only when it reports false is the name
        /// checked against the ten settings. An unknown name returns false and leaves errorMessage
        /// as the base call set it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, Object value, ref System.String errorMessage)
        {

            bool found = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!found)
            {
                switch (sInternalPropertyName)
                {
                    case "EIBStateOValueON":
                        found = TriggerEIBStateOValueON(value, ref errorMessage);
                        break;

                    case "EIBStateOValueOFF":
                        found = TriggerEIBStateOValueOFF(value, ref errorMessage);
                        break;

                    case "EIBStateIValueON":
                        found = TriggerEIBStateIValueON(value, ref errorMessage);
                        break;

                    case "EIBStateIValueOFF":
                        found = TriggerEIBStateIValueOFF(value, ref errorMessage);
                        break;

                    case "EIBStateIIValueON":
                        found = TriggerEIBStateIIValueON(value, ref errorMessage);
                        break;

                    case "EIBStateIIValueOFF":
                        found = TriggerEIBStateIIValueOFF(value, ref errorMessage);
                        break;

                    case "EIBStateIIIValueON":
                        found = TriggerEIBStateIIIValueON(value, ref errorMessage);
                        break;

                    case "EIBStateIIIValueOFF":
                        found = TriggerEIBStateIIIValueOFF(value, ref errorMessage);
                        break;

                    case "EIBStateAutoValueON":
                        found = TriggerEIBStateAutoValueON(value, ref errorMessage);
                        break;

                    case "EIBStateAutoValueOFF":
                        found = TriggerEIBStateAutoValueOFF(value, ref errorMessage);
                        break;
                }
            }

            return found;
        }
        /// <summary>
        /// Each Trigger helper casts the value and stores it through the property setter, returning
        /// true. A value of the wrong type throws InvalidCastException, which is logged and copied
        /// into ErrorMessage, and false is returned. A null value passes the cast and is stored.
        /// </summary>
        private bool TriggerEIBStateOValueOFF(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                // If the cast fails, the assignment never runs, so the setting keeps its previous
                // value.
                EIBStateOValueOFF = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }
        /// <summary>
        /// Same cast-and-store steps for the ON value of the Off level, which the command handler
        /// sends when Off is requested.
        /// </summary>
        private bool TriggerEIBStateOValueON(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateOValueON = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        /// <summary>
        /// Stores the OFF value for Auto, which goes out whenever a command leaves the Auto level
        /// for another one.
        /// </summary>
        private bool TriggerEIBStateAutoValueOFF(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateAutoValueOFF = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        /// <summary>
        /// Stores the ON value for Auto, which is sent on every Auto command, including a repeated
        /// one.
        /// </summary>
        private bool TriggerEIBStateAutoValueON(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateAutoValueON = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        private bool TriggerEIBStateIIIValueOFF(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIIIValueOFF = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        /// <summary>
        /// Stores the ON value for level III. A failed cast leaves the old value in place and
        /// returns false to TriggerValue.
        /// </summary>
        private bool TriggerEIBStateIIIValueON(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIIIValueON = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        private bool TriggerEIBStateIIValueOFF(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIIValueOFF = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        /// <summary>
        /// Stores the ON value for level II, read through EIBStateIIValueON when a StateII command
        /// arrives.
        /// </summary>
        private bool TriggerEIBStateIIValueON(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIIValueON = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        private bool TriggerEIBStateIValueOFF(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIValueOFF = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }

        /// <summary>
        /// Stores the ON value for level I, read through EIBStateIValueON when a StateI command
        /// arrives.
        /// </summary>
        private bool TriggerEIBStateIValueON(object Value, ref System.String ErrorMessage)
        {
            bool erg = false;
            try
            {
                EIBStateIValueON = (DataPointDataEdit)Value;
                erg = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return erg;
        }
        #endregion
    }
}
