/*
 * A combo-box page-switch component that drives page changes in the view through command packets.
 * Three shared inputs, SPInSwitchPageByName, SPInNextPage and SPInPreviousPage, each build a
 * SwitchPageBySpCommandPacket. Each packet is addressed to the client the value came from and is
 * sent to that single view. In the other direction, a SwitchPageCommandPacket from the view model
 * makes the component send the configured OutputValue on SwitchTrigger. Handler exceptions are
 * caught and logged, and none of them stops the component.
 */
using System;
using SydefenSELDATRO;
using Sydefen.DataPackets;
using Sydefen.DataPackets.SwitchPageComboBox;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Datatypes;
using Sydefen.Definitions.Undefined;
using Sydefen.Component.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.SwitchPageComboBox
{
    public class SwitchPageComboBoxComponent : SydefenVisibleComponent
    {
        #region ...ctor...
        /// <summary>
        ///  Ctor of this class 
        /// </summary>
        public SwitchPageComboBoxComponent()
        {
            this.IsLockable = true;
        }
        #endregion ...ctor...

        #region  Properties
        //shared property field
        private SharedProperty _SPSwitchTrigger;
        /// <summary>
        /// The available OutputValue datatypes are defined via DataPointDataEdit
        /// </summary>
        public DataPointDataEdit OutputValue
        {
            // The stored object must be a DataPointDataEdit or null because of the cast.
            get { return (DataPointDataEdit)base.GetValue("OutputValue"); }
            set { base.SetValue("OutputValue", value); }
        }
        #endregion  Properties

        #region  Communication_Interface
        /// <summary>
        /// Init of the component's property interface
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Starts as DataPointDataEdit(null), so CommandReceivedFromViewModel finds an object
            // here before any configuration.
            base.AddProperty("OutputValue", typeof(DataPointDataEdit), 0,
                new DataPointDataEdit(null));
            // SwitchTrigger has no receive handler and is only written to by
            // CommandReceivedFromViewModel.
            _SPSwitchTrigger = base.SharedProperties.AddSharedProperty(GetID, "SwitchTrigger",
                typeof(DataPointValue), null, true);
            // These three inputs are not kept in fields. Their handlers get the sending client
            // from the sp argument, so the resulting command reaches only that client's view.
            base.SharedProperties.AddSharedProperty(GetID, "SPInSwitchPageByName", new Type[] { typeof(string) }, SPInSwitchPageByNameHandler, null, true, false);
            base.SharedProperties.AddSharedProperty(GetID, "SPInNextPage", new Type[] { typeof(bool) }, SpInNextPageHandler, null, true, false);
            base.SharedProperties.AddSharedProperty(GetID, "SPInPreviousPage", new Type[] { typeof(bool) }, SpInPreviousPageHandler, null, true, false);
        }

        /// <summary>
        /// The cast makes a non-bool value throw, and the exception is only logged. Only true
        /// moves to the next page; false is ignored.
        /// </summary>
        private void SpInNextPageHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var sendValue = (bool)value;
                if (!sendValue) return;
                // The packet carries the component ID and the page direction. Only a true value
                // gets this far.
                SwitchPageBySpCommandPacket commandPacket = new SwitchPageBySpCommandPacket(this.GetID());
                commandPacket.ClientID = sp.ClientID;
                commandPacket.SwitchPageType = EnumSwitchPageType.spNext;
                SendCommandToSingleView(commandPacket);
            }
            catch(Exception ee)
            {
                SimpleTrace.DebugError(ee.ToString());
            }
        }
        /// <summary>
        /// Same as the next-page handler, but moves to the previous page. Only true triggers
        /// it; false is ignored.
        /// </summary>
        private void SpInPreviousPageHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                var sendValue = (bool)value;
                if (!sendValue) return;
                SwitchPageBySpCommandPacket commandPacket = new SwitchPageBySpCommandPacket(this.GetID());
                commandPacket.ClientID = sp.ClientID;
                commandPacket.SwitchPageType = EnumSwitchPageType.spPrevious;
                SendCommandToSingleView(commandPacket);
            }
            catch (Exception ee)
            {
                SimpleTrace.DebugError(ee.ToString());
            }
        }
        private void SPInSwitchPageByNameHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // A null result, meaning the value was not convertible to a string, sends nothing.
                var pageName = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (pageName != null)
                {
                    SwitchPageBySpCommandPacket commandPacket = new SwitchPageBySpCommandPacket(this.GetID());
                    commandPacket.ClientID = sp.ClientID;
                    // Only PageName is set, with no SwitchPageType, so the view is expected to
                    // select the page by this name.
                    commandPacket.PageName = pageName as string;
                    SendCommandToSingleView(commandPacket);
                }
            }
            catch (Exception ee)
            {
                SimpleTrace.DebugError(ee.ToString());
            }
        }

        #endregion  Communication_Interface

        #region TriggerValue
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Base properties are tried first. OutputValue is handled here only when the base does
            // not recognise the name.
            bool returnvalue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (returnvalue == false)
            {
                if (sInternalPropertyName == "OutputValue")
                {
                    returnvalue = this.TriggerOutputValue(value, ref errorMessage);
                }
            }
            return returnvalue;
        }
        private bool TriggerOutputValue(object Value, ref string ErrorMessage)
        {
            try
            {
                // A wrong type throws InvalidCastException. Unlike the other components, only
                // ee.Message is returned and nothing is logged.
                this.OutputValue = (DataPointDataEdit)Value;
            }
            catch (Exception ee)
            {
                ErrorMessage = ee.Message;
                return false;
            }
            return true;
        }
        #endregion TriggerValue

        #region  CommandReceiver
        /// <summary>
        /// Command receiver from ViewModel
        /// </summary>
        /// <param name="value">Received DataPackage</param>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            try
            {
                if (value is SwitchPageCommandPacket)
                {
                    // If OutputValue is null, the resulting exception is caught here and only
                    // logged, so nothing is sent.
                    this._SPSwitchTrigger.SendValue(this.OutputValue.DataPointValue);
                }
            }
            catch (Exception ee)
            {
                SimpleTrace.Error($"SwitchPageComboBoxComponent: Failed to send data, {ee.Message}");
            }
        }
        #endregion CommandReceiver

        #region  Overwrite_Functions
        /// <summary>
        /// Read the actual values
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // The component keeps no button state, so the packet carries only visibility.
            SwitchPageTCDP tcdp = new SwitchPageTCDP(this.ID);
            this.SetVisibility(tcdp);
            return tcdp;
        }
        #endregion Overwrite_Functions

    }
}
