/*
 * View model for scrolling text whose text, speed and direction are stored as component properties
 * and mirrored to the component model as a MarqueeTextTCDP packet. The packet is sent after
 * loading, after all components are turned on, and whenever one of the three properties is
 * triggered at runtime. Incoming packets of that type overwrite the three properties and the
 * visibility. Defaults are "Text", speed 10.0 and leftward movement, with centred text and a null
 * background.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Param;

using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Default;

using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.Formatting;
using Sydefen.Utils.Conversion;

using Sydefen.Component.Definitions;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Facade.Command;
using Sydefen.Facade.Driver;

using Sydefen.DataPackets;

using Sydefen.Definitions.MarqueeText;

using Sydefen.DataPackets.Default;

namespace Sydefen.ComponentProvider.ViewModelVisible.MarqueeText
{
    public class MarqueeTextViewModel : SydefenVisibleComponentViewModel
    {
        #region Properties
        public string MarqueeText
        {
            get { return (String)GetValue("MarqueeText"); }
            set { SetValue("MarqueeText", value); OnPropertyChanged("MarqueeText"); }
        }

        public double MarqueeTextSpeed
        {
            get { return (double)GetValue("MarqueeTextSpeed"); }
            set { SetValue("MarqueeTextSpeed", value); OnPropertyChanged("MarqueeTextSpeed"); }
        }

        public Directions MarqueeTextDirection
        {
            get { return (Directions)GetValue("MarqueeTextDirection"); }
            set { SetValue("MarqueeTextDirection", value); OnPropertyChanged("MarqueeTextDirection"); }
        }
        #endregion Properties

        #region Interface Implementation
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("MarqueeText", typeof(String), (UInt16)(PropertyFlag.Normal), "Text");
            AddProperty("MarqueeTextSpeed", typeof(double), (UInt16)(PropertyFlag.Normal), 10.0);
            AddProperty("MarqueeTextDirection", typeof(Directions), (UInt16)(PropertyFlag.Normal), Directions.ToLeft);
            Initialize();
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
            BackgroundBrush = SydefenBrushes.NullBrush;
        }


        public override void AfterLoad()
        {
            base.AfterLoad();
            SendDataToCompponent();
        }
        /// <summary>
        /// The three marquee properties are handled only when the base class did not accept the
        /// name; after the switch the result is true whatever the name was.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (!bRetVal)
            {
                switch (sInternalPropertyName)
                {
                    case "MarqueeText":
                        // Any value is turned into display text through DatatypeFormatter with an
                        // empty format string.
                        MarqueeText = DatatypeFormatter.Format(Value, String.Empty, null);
                        SendDataToCompponent();
                        break;

                    case "MarqueeTextSpeed":
                        // Accepts any numeric representation by first normalising it to a .NET
                        // numeric type; a non-numeric value throws out of this method, since
                        // nothing here catches it.
                        MarqueeTextSpeed = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(Value));
                        SendDataToCompponent();
                        break;

                    case "MarqueeTextDirection":
                        // Unboxing cast, so the value must already be a Directions.
                        MarqueeTextDirection = (Directions)Value;
                        SendDataToCompponent();
                        break;

                }
                bRetVal = true;
            }

            return bRetVal;
        }
        #endregion

        #region Interface To ComponentModel
        public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();

            SendDataToCompponent();
        }


        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            // Other packet types get only the base handling.
            MarqueeTextTCDP txtDataPacket = value as MarqueeTextTCDP;
            if (txtDataPacket == null)
                return;

            try
            {
                // Each setter writes the property store and raises PropertyChanged, but no packet
                // is sent, so received data is not echoed back to the model.
                MarqueeText = txtDataPacket.Data.Text;
                MarqueeTextSpeed = txtDataPacket.Data.Speed;
                MarqueeTextDirection = txtDataPacket.Data.Direction;
                SetVisibility(txtDataPacket.Visible);
            }
            catch (Exception e)
            {
                SimpleTrace.Error("MarqueeTextViewModel: Data Received " + e);
            }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Builds a packet addressed with this component's ID from the current property values and
        /// sends it through LayerCommunicationFacade.
        /// </summary>
        private void SendDataToCompponent()
        {
            MarqueeTextTCDP dataPacket = new MarqueeTextTCDP(ID);
            dataPacket.Data.Text = MarqueeText;
            dataPacket.Data.Speed = MarqueeTextSpeed;
            dataPacket.Data.Direction = MarqueeTextDirection;

            // Send DataValue
            LayerCommunicationFacade.Singleton.SendDataToModel(dataPacket);
        }
        #endregion
    }
}
