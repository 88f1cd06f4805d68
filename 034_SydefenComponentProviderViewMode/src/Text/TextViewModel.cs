/*
 * A display-only text element: the "Text" property is registered with a default, filled through
 * TriggerValue, and shown with a transparent background, rounded corners of radius 10 and a white
 * border. Incoming data packets only change its visibility, so the text itself arrives only
 * through TriggerValue.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.Text
{
    using Sydefen.ComponentModel;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Graphic;
    using System;

    public class TextViewModel : SydefenVisibleComponentViewModel
    {
        #region properties

        #region static properties

        /// <summary>
        /// The value lives in the component's property store under the key "Text", and the setter
        /// raises change notification so the view refreshes.
        /// </summary>
        public string Text { get { return (string)GetValue("Text"); } set { SetValue("Text", value); OnPropertyChanged("Text"); } }

        #endregion	
        #endregion	

        #region override ctrl component properties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Text", typeof(string), 0, "Text");
            BackgroundBrush = SydefenBrushes.Transparent;
            Initialize();
        }

        void Initialize()
        {
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }

        #endregion

        #region help methods
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            SetVisibility(value.Visible);
        }
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            // Only names the base class did not handle are tried here, and any such name is then
            // reported as handled, whether or not it was "Text".
            if (bReturn == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Text":
                        TriggerText(Value);
                        break;
                }
                bReturn = true;
            }
            return bReturn;
        }
        void TriggerText(object Value)
        {
            try
            {
                // Convert.ToString turns null into an empty string, so a null value clears the
                // text instead of throwing.
                Text = Convert.ToString(Value);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }
        #endregion

    }
}
