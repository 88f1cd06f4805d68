/*
 * Shows a fan switch with an automatic position, an off position and three speed steps, and passes
 * each choice the operator clicks to the component model as a command packet. Mouse-up handlers
 * set the local SwitchState and then call SendSwitchStateToComponent, which fills a reused packet,
 * logs the action and sends it through the communication facade. Data coming back from the model
 * goes the other way, overwriting SwitchState, visibility and text colour. Six state brushes are
 * registered as static properties and can be changed at run time through TriggerValue, which sends
 * each name to its own Trigger method.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sydefen.Component.Definitions;
using Sydefen.Component.Platform;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.MultiStateFanSwitch;
using Sydefen.GraphicModel;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Translator;

namespace Sydefen.ComponentProvider.ViewModelVisible.MultiStateFanSwitch
{
    public class MultiStateFanSwitchViewModel : SydefenVisibleComponentViewModel
    {

        #region private members

        /// <summary>
        /// Starts as Undefined and keeps that value until the model sends a state or the operator
        /// clicks a position.
        /// </summary>
        private MultiStateFanSwitchState _SwitchState = MultiStateFanSwitchState.Undefined;
        /// <summary>
        /// One packet instance serves every command; each send overwrites only SwitchState and ID,
        /// so any other field keeps whatever it last held.
        /// </summary>
        private MultiStateFanSwitchCommandPacket _SwitchCommandPacket = new MultiStateFanSwitchCommandPacket();

        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }


        public override void InitStaticProperties()
        {
            // The base properties are registered first so the brush properties below are added
            // next to them rather than being replaced.
            base.InitStaticProperties();

            // Each brush name here is also the key used by the matching property getter and setter
            // and by the switch in TriggerValue, so a rename has to be made in all three places.
            AddProperty("AutoStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.Green);
            AddProperty("OStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.White);
            AddProperty("IStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.MistyRose);
            AddProperty("IIStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.OrangeRed);
            AddProperty("IIIStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.Red);
            AddProperty("UnknownStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.BlueViolet);


            // The flags are set here and set again in AfterLoad, so the value is in force both
            // right after creation and after a load.
            SetRightsActivationFlags();
        }


        public override void AfterLoad()
        {
            // The base load runs first so that the flag assignment that follows is the last one
            // made.
            base.AfterLoad();
            SetRightsActivationFlags();
        }


        /// <summary>
        /// Both InitStaticProperties and AfterLoad use this, so the flag value is written in one
        /// place only.
        /// </summary>
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 3;
        }

        #region Properties

        public MultiStateFanSwitchState SwitchState
        {
            get
            {
                return _SwitchState;
            }
            // Change notification is raised on every assignment, even when the new value equals
            // the old one.
            set
            {
                _SwitchState = value;
                OnPropertyChanged("SwitchState");
            }
        }

        public GraphicInfo AutoStateBrush
        {
            // The getter casts whatever is stored under the key, so a value of another type throws
            // InvalidCastException at read time.
            get { return (GraphicInfo)GetValue("AutoStateBrush"); }
            set
            {
                SetValue("AutoStateBrush", value);
                OnPropertyChanged("AutoStateBrush");
            }
        }

        public GraphicInfo OStateBrush
        {
            get { return (GraphicInfo)GetValue("OStateBrush"); }
            set
            {
                SetValue("OStateBrush", value);
                OnPropertyChanged("OStateBrush");
            }
        }

        public GraphicInfo IStateBrush
        {
            get { return (GraphicInfo)GetValue("IStateBrush"); }
            set
            {
                SetValue("IStateBrush", value);
                OnPropertyChanged("IStateBrush");
            }
        }

        public GraphicInfo IIStateBrush
        {
            get { return (GraphicInfo)GetValue("IIStateBrush"); }
            set
            {
                SetValue("IIStateBrush", value);
                OnPropertyChanged("IIStateBrush");
            }
        }

        public GraphicInfo IIIStateBrush
        {
            get { return (GraphicInfo)GetValue("IIIStateBrush"); }
            set
            {
                SetValue("IIIStateBrush", value);
                OnPropertyChanged("IIIStateBrush");
            }
        }

        public GraphicInfo UnknownStateBrush
        {
            get { return (GraphicInfo)GetValue("UnknownStateBrush"); }
            set
            {
                SetValue("UnknownStateBrush", value);
                OnPropertyChanged("UnknownStateBrush");
            }
        }

        #endregion Properties

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base handles the shared properties first; for the six brush names its result is
            // replaced by the brush trigger's result, and for any other name the base result is
            // returned unchanged.
            Boolean MyRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            switch (sInternalPropertyName)
            {
                case "AutoStateBrush": MyRetVal = TriggerAutoStateBrush(Value); break;
                case "OStateBrush": MyRetVal = TriggerOStateBrush(Value); break;
                case "IStateBrush": MyRetVal = TriggerIStateBrush(Value); break;
                case "IIStateBrush": MyRetVal = TriggerIIStateBrush(Value); break;
                case "IIIStateBrush": MyRetVal = TriggerIIIStateBrush(Value); break;
                case "UnknownStateBrush": MyRetVal = TriggerUnknownStateBrush(Value); break;
            }
            return MyRetVal;
        }

        /// <summary>
        /// Returns false and writes a trace entry when Value is not a GraphicInfo; the property
        /// setter and the direct SetValue both store under the same key, so the stored value ends
        /// up as Value either way.
        /// </summary>
        public Boolean TriggerAutoStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                AutoStateBrush = (GraphicInfo)Value;
                SetValue("AutoStateBrush", Value);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;
            }
            return MyRetVal;

        }

        /// <summary>
        /// Same pattern as TriggerAutoStateBrush, for the off-position brush.
        /// </summary>
        public Boolean TriggerOStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                OStateBrush = (GraphicInfo)Value;
                SetValue("OStateBrush", Value);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;
            }
            return MyRetVal;

        }

        /// <summary>
        /// Same pattern as TriggerAutoStateBrush, for the first speed step brush.
        /// </summary>
        public Boolean TriggerIStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                IStateBrush = (GraphicInfo)Value;
                SetValue("IStateBrush", Value);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;
            }
            return MyRetVal;

        }

        /// <summary>
        /// Same pattern as TriggerAutoStateBrush, for the second speed step brush.
        /// </summary>
        public Boolean TriggerIIStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                IIStateBrush = (GraphicInfo)Value;
                SetValue("IIStateBrush", Value);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;
            }
            return MyRetVal;

        }

        /// <summary>
        /// Same pattern as TriggerAutoStateBrush, for the third speed step brush.
        /// </summary>
        public Boolean TriggerIIIStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                IIIStateBrush = (GraphicInfo)Value;
                SetValue("IIIStateBrush", Value);

            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;
            }
            return MyRetVal;

        }

        /// <summary>
        /// Same pattern as TriggerAutoStateBrush, for the brush shown when the state is not known.
        /// </summary>
        public Boolean TriggerUnknownStateBrush(object Value)
        {
            Boolean MyRetVal = true;

            try
            {
                UnknownStateBrush = (GraphicInfo)Value;
                SetValue("UnknownStateBrush", Value);
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                MyRetVal = false;

            }
            return MyRetVal;

        }

        #region Command Implementation

        /// <summary>
        /// A click on the label toggles between automatic and off: from Auto it goes to OffState,
        /// and from any other state, including Undefined or a speed step, it goes to Auto.
        /// </summary>
        public void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without a usable right the click does nothing, so neither the local state nor
                // the model changes.
                if (HasUsableRight(Rights))
                {
                    if (SwitchState == MultiStateFanSwitchState.Auto) OState_MouseUp(this, null);
                    else AutoState_MouseUp(this, null);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }

        /// <summary>
        /// Each position handler sets the local state first and then sends it, so the display
        /// changes even if sending later fails and is only logged.
        /// </summary>
        public void IIIState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = MultiStateFanSwitchState.IIIState;
                    SendSwitchStateToComponent(MultiStateFanSwitchState.IIIState);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


        public void IIState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = MultiStateFanSwitchState.IIState;
                    SendSwitchStateToComponent(MultiStateFanSwitchState.IIState);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


        public void IState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = MultiStateFanSwitchState.IState;
                    SendSwitchStateToComponent(MultiStateFanSwitchState.IState);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


        public void OState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = MultiStateFanSwitchState.OffState;
                    SendSwitchStateToComponent(MultiStateFanSwitchState.OffState);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


        public void AutoState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = MultiStateFanSwitchState.Auto;
                    SendSwitchStateToComponent(MultiStateFanSwitchState.Auto);
                }
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


        /// <summary>
        /// An Undefined state matches no case, so the packet is still sent but carries whatever
        /// SwitchState it held from the previous command.
        /// </summary>
        private void SendSwitchStateToComponent(MultiStateFanSwitchState MultiStateFanSwitch)
        {
            try
            {
                switch (MultiStateFanSwitch)
                {
                    case MultiStateFanSwitchState.Auto:

                        {
                            _SwitchCommandPacket.SwitchState = MultiStateFanSwitchState.Auto;
                            // The logged value comes from the SwitchState property, which the
                            // callers shown here have already set to the same state being sent.
                            LogUserAction("ClickAuto", SwitchState.ToString());
                            break;
                        }

                    case MultiStateFanSwitchState.IState:
                        {
                            _SwitchCommandPacket.SwitchState = MultiStateFanSwitchState.IState;
                            LogUserAction("ClickI", SwitchState.ToString());
                            break;
                        }

                    case MultiStateFanSwitchState.IIState:
                        {
                            _SwitchCommandPacket.SwitchState = MultiStateFanSwitchState.IIState;
                            LogUserAction("ClickII", SwitchState.ToString());

                            break;
                        }
                    case MultiStateFanSwitchState.IIIState:
                        {
                            _SwitchCommandPacket.SwitchState = MultiStateFanSwitchState.IIIState;
                            LogUserAction("ClickIII", SwitchState.ToString());
                            break;
                        }
                    case MultiStateFanSwitchState.OffState:
                        {
                            _SwitchCommandPacket.SwitchState = MultiStateFanSwitchState.OffState;
                            LogUserAction("ClickOff", SwitchState.ToString());
                            break;
                        }
                }

                // The component ID is written on every send so that the model can route the shared
                // packet to this component.
                _SwitchCommandPacket.ID = ID;
                // Any exception raised while sending is caught below and only traced, so the
                // caller never learns that the command failed.
                LayerCommunicationFacade.Singleton.SendCommandToModel(_SwitchCommandPacket);
            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }
        #endregion



        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            // The base handler runs for every packet type; only MultiStateFanSwitchTCDP packets
            // are handled further here.
            base.DataReceivedFromComponentModel(value);
            try
            {
                if ((value != null) && (value is MultiStateFanSwitchTCDP))
                {
                    MultiStateFanSwitchTCDP valueTCDP = (MultiStateFanSwitchTCDP)value;
                    this.SetVisibility(valueTCDP.Visible);

                    // The model's state replaces the local one, including a state the operator set
                    // by clicking a moment earlier.
                    SwitchState = valueTCDP.SwitchState;

                    // Because the setter raises a notification on each assignment, passing through
                    // Undefined gives listeners a move away from Auto and back again, even when
                    // Auto was already set.
                    if (SwitchState == MultiStateFanSwitchState.Auto)
                    {
                        //--> Erzwingt den Trigger auf Switch = AutoState
                        SwitchState = MultiStateFanSwitchState.Undefined;
                        SwitchState = MultiStateFanSwitchState.Auto;
                    }

                    // The text colour changes only when the packet carries a code; an empty or
                    // null code leaves the current colour in place.
                    if (!string.IsNullOrEmpty(value.FontColorCode))
                    {
                        SetTextColorFromString(value.FontColorCode);
                    }
                }

            }
            catch (Exception exceptionMsg)
            {
                SimpleTrace.Error(exceptionMsg.ToString());
            }
        }


    }
}
