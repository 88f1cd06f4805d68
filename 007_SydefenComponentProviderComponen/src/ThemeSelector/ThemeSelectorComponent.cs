/*
 * Receives a theme index as a byte or 8-bit data point on SPInChangeTheme and pushes it to the
 * view in a ThemeSelectorTCDP packet. The last index is kept so GetActualValue can give it to a
 * client that connects later; until one arrives, that packet carries null.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.ThemeSelector
{
    public class ThemeSelectorComponent : SydefenVisibleComponent
    {
        #region Private Members
        /// <summary>
        /// Null until a value is received; read both by the push to the view and by GetActualValue.
        /// </summary>
        private byte? _LastRecievedValue;
        #endregion Private Members

        #region Constructor/Destructor
        public ThemeSelectorComponent()
        {
        }
        #endregion Constructor/Destructor

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            SharedProperties.AddSharedProperty(GetID, "SPInChangeTheme", new System.Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitSignedValue), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPInChangeThemeRecieved, null, true, false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        #region SP Handler Methods
        /// <summary>
        /// The conversion result is stored before the null check, so a value that converts to null
        /// clears the stored index and sends nothing. Errors are logged, not passed on.
        /// </summary>
        public void SPInChangeThemeRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _LastRecievedValue = SydefenValueConverter.ConvertToByteDotNetType(value);
                if(_LastRecievedValue != null)
                {
                    SendDataToViewModel();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion SP Handler Methods
        
        /// <summary>
        /// Pushes through the singleton communication facade instead of answering a single request.
        /// </summary>
        private void SendDataToViewModel()
        {
            ThemeSelectorTCDP ThemeSelectorPacket = new(GetID());
            ThemeSelectorPacket.ThemeIndex = _LastRecievedValue;
            ILayerCommunication layerCommunication = LayerCommunicationFacade.Singleton;
            layerCommunication.SendDataToView(ThemeSelectorPacket);
        }

        #region Connection Methods
        /// <summary>
        /// Answers a request for the current state with the last index and the component's
        /// visibility.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            ThemeSelectorTCDP ret = new(GetID());
            ret.ThemeIndex = _LastRecievedValue;
            SetVisibility(ret);
            return ret;
        }
        #endregion Connection Methods
    }
}
