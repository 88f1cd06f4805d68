namespace Sydefen.ComponentProvider.ViewModelVisible.QrCode
{
    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Graphic;
    using System;

    /// <summary>
    /// View model of the QR code viewer. The component sends the text to encode (its free text or its
    /// server account settings) in a QRCodeDataPacket; the code is drawn in ForeColor.
    /// </summary>
    public class QrCodeViewModel : SydefenVisibleComponentViewModel
    {
        #region properties

        private string _TextToEncode = string.Empty;

        /// <summary>
        /// The text of the last packet from the component; not stored with the page.
        /// </summary>
        public string TextToEncode
        {
            get { return _TextToEncode; }
            set { _TextToEncode = value; OnPropertyChanged("TextToEncode"); }
        }

        #region static properties

        public GraphicInfo ForeColor { get { return (GraphicInfo)GetValue("ForeColor"); } set { SetValue("ForeColor", value); OnPropertyChanged("ForeColor"); } }

        #endregion
        #endregion

        #region override ctrl component properties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("ForeColor", typeof(GraphicInfo), 0, SydefenBrushes.Black);
        }

        #endregion

        #region help methods
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            QRCodeDataPacket qrDataPacket = value as QRCodeDataPacket;
            if (qrDataPacket == null)
                return;

            TextToEncode = qrDataPacket.TextToEncode;
            SetVisibility(qrDataPacket.Visible);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (bReturn == false && sInternalPropertyName == "ForeColor")
            {
                try
                {
                    ForeColor = (GraphicInfo)Value;
                    bReturn = true;
                }
                catch (Exception Ex)
                {
                    ErrorMessage = Ex.Message;
                    SimpleTrace.Error(Ex.ToString());
                }
            }
            return bReturn;
        }
        #endregion
    }
}
