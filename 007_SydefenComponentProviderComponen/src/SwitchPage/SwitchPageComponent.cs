/*
 * A page-switch button component. It holds two configured properties set through TriggerValue:
 * OutputValue, a data point value, and PageName, the target page. OutputValue can also be replaced
 * at runtime through SPInOutSwitchValue. A true on SPInTriggerPageSwitch asks the calling client's
 * view to show the selected page and then sends OutputValue on Schaltausgang. A
 * SwitchPageCommandPacket from the view model only sends OutputValue. Zustand drives the button's
 * displayed state, which is cached in _State for GetActualValue, and MouseOverImage forwards a
 * hover flag to the view.
 */
using System;
using System.Linq;
using SydefenSELDATRO;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Datatypes;
using Sydefen.Definitions.Undefined;
using Sydefen.Component.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.SwitchPage
{
    public class SwitchPageComponent : SydefenVisibleComponent
    {
        #region ...ctor...
        /// <summary>
        ///  Ctor of this class
        /// </summary>
        public SwitchPageComponent()
        {
            this.IsLockable = true;
            this.HasTextColorSp = true;
        }
        #endregion ...ctor...

        #region  Properties
        //shared property field

        private SharedProperty _SPInZustand;
        private SharedProperty _SPInOutSchaltausgang;
        private SharedProperty _SPMouseOverImage;
        private SharedProperty _SPInTriggerPageSwitch;
        private SharedProperty _SPInOutSwitchValue;

        /// <summary>
        /// Holds the last button state sent by SendDataToViewModel. Until Zustand first arrives, it
        /// stays at the enum's default value.
        /// </summary>
        private ButtonState _State;

        /// <summary>
        /// The available OutputValue datatypes are defined via DataPointDataEdit
        /// </summary>
        public DataPointDataEdit OutputValue
        {
            // The value is stored under the name "OutputValue", so the same string must be used in
            // InitStaticProperties and TriggerValue. The cast requires the stored object to be a
            // DataPointDataEdit or null.
            get { return(DataPointDataEdit)base.GetValue("OutputValue"); }
            set { base.SetValue("OutputValue", value); }
        }

        /// <summary>
        /// Saves the Name of the desired View.
        /// </summary>
        public SwitchPageSolutionInfo PageName
        {
            get { return (SwitchPageSolutionInfo)base.GetValue("PageName"); }
            set { base.SetValue("PageName", value); }
        }
        #endregion  Properties

        #region  Communication_Interface
        /// <summary>
        /// Init of the component's property interface
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Registers OutputValue with an initial DataPointDataEdit(null), so the property has a
            // value before anything is configured.
            base.AddProperty("OutputValue", typeof(DataPointDataEdit), 0,
                new DataPointDataEdit(null));
            base.AddProperty("PageName", typeof(SwitchPageSolutionInfo), 512,
               new SwitchPageSolutionInfo());

            _SPInZustand = base.SharedProperties.AddSharedProperty(GetID, "Zustand", new Type[] { typeof(bool) },
                SPInZustandRecieved, null, true, true);
            // Schaltausgang has no receive handler. It is only written to, through SendValue in
            // SwitchPage and in SPInTriggerPageSwitchReceived.
            _SPInOutSchaltausgang = base.SharedProperties.AddSharedProperty(GetID, "Schaltausgang",
               typeof(DataPointValue), null, true);
            _SPMouseOverImage = base.SharedProperties.AddSharedProperty(GetID, "MouseOverImage",
               new Type[] { typeof(bool) }, MouseOverImageReceived, null, true, true);
            _SPInTriggerPageSwitch = base.SharedProperties.AddSharedProperty(GetID, "SPInTriggerPageSwitch",
              new Type[] { typeof(bool) }, SPInTriggerPageSwitchReceived, null, true, false);
            // Lets another component replace OutputValue at runtime. The conversion happens in
            // SPInOutSwitchValueReceived.
            _SPInOutSwitchValue = base.SharedProperties.AddSharedProperty(GetID, "SPInOutSwitchValue",
            new Type[] { typeof(DataPointValue) }, SPInOutSwitchValueReceived, null, true, false);
        }
        #endregion  Communication_Interface

        #region  Overwrite_Functions
        /// <summary>
        /// Init of the component.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }

        /// <summary>
        /// Turns the component off.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
        }

        /// <summary>
        /// Read the actual values
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SwitchPageTCDP tcdp = new SwitchPageTCDP(this.ID);
            this.SetVisibility(tcdp);
            tcdp.ButtonVisibleState = _State;
            return tcdp;
        }
        #endregion Overwrite_Functions

        #region SharedproperyReciever
     

        /// <summary>
        /// Types are tested in this order: DataPointValue, used as is, then string, integer and
        /// float. Each match wraps the value in a new DataPointDataEdit. A null or unmatched value
        /// leaves OutputValue unchanged.
        /// </summary>
        public void SPInOutSwitchValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                if (SydefenValueChecker.IsDataPointValue(value) == true)
                {
                    // The new edit object is stored through the setter first. Its DataPointValue
                    // is then assigned through the getter on the next line.
                    this.OutputValue = new DataPointDataEdit();
                    this.OutputValue.DataPointValue = (DataPointValue)value;
                }
                else if (SydefenValueChecker.IsString(value) == true)
                {
                    this.OutputValue = new DataPointDataEdit();
                    this.OutputValue.DataPointValue = new DataPointStringExtendedValue((string)SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else if (SydefenValueChecker.IsInteger(value) == true)
                {
                    this.OutputValue = new DataPointDataEdit();
                    // Example: an integer 5 becomes a DataPoint4OctetSignedValue holding 5.
                    this.OutputValue.DataPointValue = new DataPoint4OctetSignedValue((int)SydefenValueConverter.ConvertToInt32(value));
                }
                else if (SydefenValueChecker.IsFloat(value) == true)
                {
                    this.OutputValue = new DataPointDataEdit();
                    // The value is converted to double and then narrowed to float, so any
                    // precision beyond float is lost.
                    this.OutputValue.DataPointValue = new DataPoint4OctetFloatValue((float)SydefenValueConverter.ConvertToDouble(value));
                }
            }
        }

        public void SPInTriggerPageSwitchReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only true acts. A false value, or one that converts to false, does nothing.
            bool result = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (result == true)
            {
                // The page switch goes only to the client the trigger came from. OutputValue is
                // then sent on Schaltausgang to every listener.
                this.TriggerPageSwitchInViewModel(sharedProperty.ClientID);

                if (this.OutputValue != null)
                {
                    this._SPInOutSchaltausgang.SendValue(this.OutputValue.DataPointValue);
                }                
            }
        }

        public void MouseOverImageReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The result is null when the value is not convertible, and then nothing is sent. The
            // packet goes straight through the facade singleton rather than through
            // SendDataToView.
            bool? boolValue = SydefenValueConverter.ConvertToBoolean(value);
            if (boolValue != null)
            {
                MouseOverTCDP tcdp = new MouseOverTCDP(this.ID);
                tcdp.MouseOver = (bool)boolValue;
                LayerCommunicationFacade.Singleton.SendDataToView(tcdp);
            }
        }

        public void SPInZustandRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A null value means the state is unknown and is shown as Undefined.
            if (value == null)
            {
                this.SendDataToViewModel(true, false);
            }
            else
            {
                bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                this.SendDataToViewModel(false, state);
            }
        }

        /// <summary>
        /// The mapping is: Undefined gives ButtonState.Undefined, State true gives
        /// AotutomaticIsOff, and State false gives AutomaticIsOn.
        /// </summary>
        private void SendDataToViewModel(bool Undefined, bool State)
        {
            SwitchPageTCDP tcdp = new SwitchPageTCDP(this.ID);

            if (Undefined == true)
            {
                tcdp.ButtonVisibleState = ButtonState.Undefined;
            }
            else if (State == true)
            {
                tcdp.ButtonVisibleState = ButtonState.AotutomaticIsOff;
            }
            else
            {
                tcdp.ButtonVisibleState = ButtonState.AutomaticIsOn;
            }

            // Cached so that GetActualValue reports the last state to clients that ask later.
            _State = tcdp.ButtonVisibleState;
            SendDataToView(tcdp);
        }
        #endregion SharedproperyReciever

        #region  CommandReceiver
        /// <summary>
        /// Command receiver from ViewModel
        /// </summary>
        /// <param name="value">Received DataPackage</param>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            // The base class handles the packet first. Here only a SwitchPageCommandPacket is
            // acted on, and it only sends OutputValue; no page switch is requested on this path.
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                try
                {
                    if (value is SwitchPageCommandPacket)
                    {
                        this.SwitchPage();
                    }
                }
                catch (Exception Ex)
                {
                    SimpleTrace.Error(Ex.ToString());
                }
            }
        }
        #endregion CommandReceiver

        #region  ComponentSpecific_Functions
        /// <summary>
        /// Sends the value to the destination
        /// </summary>
        private void SwitchPage()
        {
            if (this.OutputValue != null)
            {
                this._SPInOutSchaltausgang.SendValue(this.OutputValue.DataPointValue);
            }
        }

        #endregion ComponentSpecific_Functions

        #region TriggerValue
        /// <summary>
        /// Base properties are tried first. OutputValue and PageName are handled here only when the
        /// base returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool returnvalue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (returnvalue == false)
            {
                if (sInternalPropertyName == "OutputValue")
                {
                    returnvalue = this.TriggerOutputValue(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PageName")
                {
                    returnvalue = this.TriggerPageName(value, ref errorMessage);
                }
            }

            return returnvalue;
        }

        public bool TriggerPageName(object Value, ref string ErrorMessage)
        {
            bool returnvalue = false;
            try
            {
                // A Value of the wrong type throws InvalidCastException. The exception is logged
                // and returned in ErrorMessage, and the method returns false. A null Value casts
                // fine and is stored.
                this.PageName = (SwitchPageSolutionInfo)Value;
                returnvalue = true;
            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
                ErrorMessage = ee.ToString();
            }

            return returnvalue;
        }
        public bool TriggerOutputValue(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // Same pattern as TriggerPageName: a wrong type is logged, reported and returns
                // false.
                this.OutputValue = (DataPointDataEdit)Value;
                ret = true;
            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
                ErrorMessage = ee.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Nothing is sent when no page is selected or its PageID is empty. A null PageName throws,
        /// and the exception is logged by the catch.
        /// </summary>
        private void TriggerPageSwitchInViewModel(int ClientID)
        {
            try
            {
                if (PageName.SelectedPage != null)
                {
                    if (!PageName.SelectedPage.PageID.IsEmpty())
                    {
                        var commandPacket = new SwitchPageCommandPacket();
                        commandPacket.ID = this.ID;
                        commandPacket.PageID = PageName.SelectedPage.PageID;
                        commandPacket.ClientID = ClientID;
                        // Sent to a single view, so only the client with ClientID switches pages.
                        LayerCommunicationFacade.Singleton.SendCommandToSingleView(commandPacket);
                    }
                }
            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
            }
        }
        #endregion TriggerValue

    }
}
