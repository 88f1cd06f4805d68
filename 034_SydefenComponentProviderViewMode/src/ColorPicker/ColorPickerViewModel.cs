/*
 * Keeps the color chosen in a picker as a brush and keeps it in step with the component model. An
 * incoming ColorPickerTCDP sets visibility and parses its ColorString into SelectedColor. When the
 * picker raises RGBColorChanged, the new color is sent back as a string in a packet tagged with
 * this component's ID.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using System;
using System.Windows;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;
using Color = System.Windows.Media.Color;
using ColorPickerDef;

namespace Sydefen.ComponentProvider.ViewModelVisible.ColorPicker
{
	public class ColorPickerViewModel : SydefenVisibleComponentViewModel
	{
        /// <summary>
        /// Starts as opaque black until a packet arrives.
        /// </summary>
        Brush _SelectedColor = new SolidColorBrush(Color.FromRgb(0, 0, 0));

        #region Properties

        public Brush SelectedColor
        {
            get { return _SelectedColor; }
            set 
            { 
                _SelectedColor = value;
                OnPropertyChanged("SelectedColor");
            }
        }
        #endregion

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            SetRightsActivationFlags();
            // Set after base.InitStaticProperties, so it replaces any background the base
            // assigned.
            BackgroundBrush = SydefenBrushes.Transparent;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Applied again after loading, so the flags end at 3.
            SetRightsActivationFlags();
        }
        #endregion


        #region Property Value Changed

        #endregion

        #region COMMUNICATION

        #region SEND DATA TO COMPONENT MODEL

        #endregion


        #region RECEIVE INFORMATION

        #region COMPONENT MODEL 


        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            ColorPickerTCDP colorPickerTCDP =(value as  ColorPickerTCDP);
            if (colorPickerTCDP != null)
            {
                SetVisibility(value.Visible);
                // ColorConverter parses strings such as #FFFF0000, the form Color.ToString writes,
                // as well as named colors. An unparsable string throws out of this method, because
                // nothing here catches it.
                Color colorFromString = (Color)ColorConverter.ConvertFromString((value as ColorPickerTCDP).ColorString);
                SelectedColor = new SolidColorBrush(colorFromString);
            }
        }
        #endregion

        #region LOCAL

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 3;
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // Logs the name and value, writing NULL for a null value, and then leaves all handling
            // to the base.
            log.Info(string.Format("TriggerValue '{0}' = {1}", sInternalPropertyName, Value ?? "NULL"));
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            return bRetVal;
        }



        #endregion
        #endregion

        #endregion

        #region Event Handler

        public void RGBColorChanged(object sender, CustomColorPickerColorChangedEventArgs e)
        {
            SendDataToModel(e.Color);            
        }

        private void SendDataToModel(Color color)
        {
            try
            {
                ColorPickerTCDP packet = new ColorPickerTCDP(ID);
                // Color.ToString gives #AARRGGBB hex, so opaque red becomes #FFFF0000, which
                // DataReceivedFromComponentModel can parse back.
                packet.ColorString = color.ToString();
                LayerCommunicationFacade.Singleton.SendDataToModel(packet);
            }
            catch (Exception ex)
            {
                // Send failures are logged, not rethrown, so the picker's event handler never sees
                // them.
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
    }
}
