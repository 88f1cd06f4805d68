/*
 * Drives a heating-climate switch control. It registers five brush properties for the displayed
 * states and turns clicks into a local state change plus a command packet for the component model.
 * It also takes the state back from data packets that model sends. Each click handler checks
 * HasUsableRight, sets SwitchState and passes the same state to SendSwitchStateToComponent, which
 * fills one reused packet, logs the user action and sends it through the communication facade.
 * Incoming HeatingClimateTCDP packets overwrite SwitchState and visibility without sending
 * anything back, because the SwitchState setter only raises change notification.
 */
using Sydefen.Definitions;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions.HeatingClimate;
using Sydefen.Definitions.WPF;
using Sydefen.Layer.Communication.Facade;
using Sydefen.ComponentProvider.HeatingClimateSwitch;
using Sydefen.Definitions.Graphic;
using System;

namespace Sydefen.ComponentProvider.ViewModelVisible.HeatingClimate
{
    public class HeatingClimateViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Starts as HEATINGHEATING, but InitStaticProperties replaces it with UNKNOWN, so UNKNOWN
        /// is the state shown until the model or a click sets another.
        /// </summary>
        private HeatingClimateState _SwitchState = HeatingClimateState.HEATINGHEATING;
        /// <summary>
        /// One packet instance is reused for every send; SendSwitchStateToComponent overwrites its
        /// SwitchState and ID each time.
        /// </summary>
        private HeatingClimateCommandPacket _SwitchCommandPacket = new HeatingClimateCommandPacket();

        public HeatingClimateViewModel()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Called after all the connections are initialized 
        /// and before property check, but after ComponetModel and ViewModel are created.
        /// Create properties which needs to be initialized here but after connection properties has been initialized.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Each brush is registered with a default colour. The typed properties and
            // TriggerValue below address these entries by the same name strings, so a rename has
            // to change all of them.
            AddProperty("ComfortStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.Red);
            AddProperty("StandbyStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.Orange);
            AddProperty("NightSetbackStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.Black);
            AddProperty("HeatAndAntiFreezeProtectionStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.AliceBlue);
            AddProperty("UnknownStateBrush", typeof(GraphicInfo), 0, SydefenBrushes.BlueViolet);
            SetRightsActivationFlags();
            // Assigned through the property so the view is notified of the reset.
            SwitchState = HeatingClimateState.UNKNOWN;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Set again after base.AfterLoad, so the flags are 3 once loading has finished,
            // whatever the base step left in Rights.
            SetRightsActivationFlags();
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)3;
        }

        #region Sydefen properties

        /// <summary>
        /// The setter only stores and notifies and sends nothing, so both the click handlers and
        /// incoming model data can use it; sending is done separately by
        /// SendSwitchStateToComponent.
        /// </summary>
        public HeatingClimateState SwitchState
        {
            get
            {
                return _SwitchState;
            }
            set
            {
                _SwitchState = value;
                OnPropertyChanged("SwitchState");
            }
        }

        /// <summary>
        /// These five brush properties keep no field: they read and write the store entries
        /// registered in InitStaticProperties and raise change notification under the same name.
        /// </summary>
        public GraphicInfo ComfortStateBrush
        {
            get { return (GraphicInfo)GetValue("ComfortStateBrush"); }
            set { SetValue("ComfortStateBrush", value); OnPropertyChanged("ComfortStateBrush"); }
        }

        public GraphicInfo StandbyStateBrush
        {
            get { return (GraphicInfo)GetValue("StandbyStateBrush"); }
            set { SetValue("StandbyStateBrush", value); OnPropertyChanged("StandbyStateBrush"); }
        }

        public GraphicInfo UnknownStateBrush
        {
            get { return (GraphicInfo)GetValue("UnknownStateBrush"); }
            set { SetValue("UnknownStateBrush", value); OnPropertyChanged("UnknownStateBrush"); }
        }

        public GraphicInfo NightSetbackStateBrush
        {
            get { return (GraphicInfo)GetValue("NightSetbackStateBrush"); }
            set { SetValue("NightSetbackStateBrush", value); OnPropertyChanged("NightSetbackStateBrush"); }
        }

        public GraphicInfo HeatAndAntiFreezeProtectionStateBrush
        {
            get { return (GraphicInfo)GetValue("HeatAndAntiFreezeProtectionStateBrush"); }
            set { SetValue("HeatAndAntiFreezeProtectionStateBrush", value); OnPropertyChanged("HeatAndAntiFreezeProtectionStateBrush"); }
        }

        #endregion

        /// <summary>
        /// Runs the base handling first. For the five brush names, the brush method's result
        /// replaces the base result; for every other name, the base result is returned unchanged.
        /// Example: "UnknownStateBrush" with a GraphicInfo value returns true from
        /// TriggerUnknownStateBrush, regardless of the base result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {

            var eRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch (sInternalPropertyName)
            {
                case "ComfortStateBrush":
                    eRet = TriggerComfortStateBrush(Value);
                    break;
                case "StandbyStateBrush":
                    eRet = TriggerStandbyStateBrush(Value);
                    break;
                case "NightSetbackStateBrush":
                    eRet = TriggerNightSetbackStateBrush(Value);
                    break;
                case "HeatAndAntiFreezeProtectionStateBrush":
                    eRet = TriggerHeatAndAntiFreezeProtectionStateBrush(Value);
                    break;
                case "UnknownStateBrush":
                    eRet = TriggerUnknownStateBrush(Value);
                    break;
            }
            return eRet;
        }

        /// <summary>
        /// Casts the incoming object to GraphicInfo. A value of another type throws, and the
        /// exception is logged and turned into false instead of reaching TriggerValue. The four
        /// methods below follow the same pattern for their own brush.
        /// </summary>
        public bool TriggerComfortStateBrush(object Value)
        {
            var eRet = true;
            try
            {
                this.ComfortStateBrush = (GraphicInfo)Value;
                this.SetValue("ComfortStateBrush", Value);
            }
            catch (Exception e1)
            {
                eRet = false;
                SimpleTrace.Error(e1.ToString());
            }
            return eRet;
        }

        public bool TriggerStandbyStateBrush(object Value)
        {
            var eRet = true;
            try
            {
                this.StandbyStateBrush = (GraphicInfo)Value;
                this.SetValue("StandbyStateBrush", Value);
            }
            catch (Exception e1)
            {
                eRet = false;
                SimpleTrace.Error(e1.ToString());
            }
            return eRet;
        }

        public bool TriggerNightSetbackStateBrush(object Value)
        {
            var eRet = true;
            try
            {
                this.NightSetbackStateBrush = (GraphicInfo)Value;
                this.SetValue("NightSetbackStateBrush", Value);
            }
            catch (Exception e1)
            {
                eRet = false;
                SimpleTrace.Error(e1.ToString());
            }
            return eRet;
        }

        public bool TriggerUnknownStateBrush(object Value)
        {
            var eRet = true;
            try
            {
                this.UnknownStateBrush = (GraphicInfo)Value;
                this.SetValue("UnknownStateBrush", Value);
            }
            catch (Exception e1)
            {
                eRet = false;
                SimpleTrace.Error(e1.ToString());
            }
            return eRet;
        }

        public bool TriggerHeatAndAntiFreezeProtectionStateBrush(object Value)
        {
            var eRet = true;
            try
            {
                this.HeatAndAntiFreezeProtectionStateBrush = (GraphicInfo)Value;
                this.SetValue("HeatAndAntiFreezeProtectionStateBrush", Value);
            }
            catch (Exception e1)
            {
                eRet = false;
                SimpleTrace.Error(e1.ToString());
            }
            return eRet;
        }

        /// <summary>
        /// Toggles between two states. From HEATINGHEATING it switches to COMFORT; from any other
        /// state, including UNKNOWN, NIGHT and ANTIFROST, it switches to HEATINGHEATING. Example: a
        /// click while SwitchState is NIGHT calls StandByState_MouseUp and sends HEATINGHEATING.
        /// </summary>
        public void Label_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            try
            {
                if (HasUsableRight(Rights))
                {
                    if (SwitchState == HeatingClimateState.HEATINGHEATING)
                    {
                        // The event args are passed as null; the called handlers do not read them
                        // and repeat the rights check themselves.
                        ComfortState_MouseUp(this, null);
                    }
                    else
                    {
                        StandByState_MouseUp(this, null);
                    }
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// The four state handlers share one shape: check rights, set SwitchState, then send the
        /// same state to the model. A user without usable rights gets no local change and no
        /// command, and exceptions are logged rather than rethrown.
        /// </summary>
        public void ComfortState_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            try
            {
                if (HasUsableRight(Rights))
                {
                    // Set before sending, so the view shows the new state at once and the action
                    // log in SendSwitchStateToComponent records the new value.
                    SwitchState = HeatingClimateState.COMFORT;
                    SendSwitchStateToComponent(HeatingClimateState.COMFORT);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        public void StandByState_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = HeatingClimateState.HEATINGHEATING;
                    SendSwitchStateToComponent(HeatingClimateState.HEATINGHEATING);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        public void NightSetbackState_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = HeatingClimateState.NIGHT;
                    SendSwitchStateToComponent(HeatingClimateState.NIGHT);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        public void HeatAntiFreezState_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SwitchState = HeatingClimateState.ANTIFROST;
                    SendSwitchStateToComponent(HeatingClimateState.ANTIFROST);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Maps the requested state onto the shared packet and picks the user-action name: COMFORT
        /// logs ClickComfort, ANTIFROST ClickProtect, NIGHT ClickNight and HEATINGHEATING
        /// ClickStandby. The logged value is the current SwitchState, which the callers here have
        /// already set to the same state.
        /// </summary>
        private void SendSwitchStateToComponent(HeatingClimateState HeatingClimateSwitch)
        {
            try
            {
                switch (HeatingClimateSwitch)
                {
                    case HeatingClimateState.COMFORT:
                        _SwitchCommandPacket.SwitchState = (int)HeatingClimateState.COMFORT;
                        LogUserAction("ClickComfort", SwitchState.ToString());
                        break;
                    case HeatingClimateState.ANTIFROST:
                        _SwitchCommandPacket.SwitchState = (int)HeatingClimateState.ANTIFROST;
                        LogUserAction("ClickProtect", SwitchState.ToString());
                        break;
                    case HeatingClimateState.NIGHT:
                        _SwitchCommandPacket.SwitchState = (int)HeatingClimateState.NIGHT;
                        LogUserAction("ClickNight", SwitchState.ToString());
                        break;
                    case HeatingClimateState.HEATINGHEATING:
                        _SwitchCommandPacket.SwitchState = (int)HeatingClimateState.HEATINGHEATING;
                        LogUserAction("ClickStandby", SwitchState.ToString());
                        break;
                    // The callers in this class pass only the four states handled above.
                    default:
                        break;
                }

                _SwitchCommandPacket.ID = this.ID;

                LayerCommunicationFacade.Singleton.SendCommandToModel(_SwitchCommandPacket);

            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Base handling runs first; then only HeatingClimateTCDP packets are applied, and other
        /// packet types leave the state untouched. Casting an int to an enum does not check range,
        /// so a number outside the defined members is stored as that raw value.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                if (value != null && value is HeatingClimateTCDP)
                {
                    HeatingClimateTCDP eVal = (HeatingClimateTCDP)value;
                    this.SetVisibility(eVal.Visible);
                    // Writes through the property, which notifies the view but sends no command,
                    // so a state reported by the model is not echoed back to it.
                    SwitchState = (HeatingClimateState)eVal.SwitchState;
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }
    }
}
