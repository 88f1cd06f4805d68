/*
 * Turns a color string chosen in the view into a set of numeric outputs, and keeps the last chosen
 * string across restarts. When a ColorPickerTCDP arrives from the view model, its string is saved
 * as the current color and parsed by the WPF ColorConverter. The component then sends the string
 * itself, the red, green and blue bytes, and the HSL and HSV components in two scalings each. The
 * current string is reloaded from runtime storage on TurnOn, written back on TurnOff and on every
 * received color, and returned to clients through GetActualValue. InitStaticProperties must have
 * run before data arrives, since every send goes through the fields it fills.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.ColorSpace;
using System;

namespace Sydefen.ComponentProvider.Components.ColorPicker
{
    public class ColorPickerComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Output properties filled by InitStaticProperties; the _240 ones carry hue, saturation
        /// and lightness or value on a 0 to 240 scale, while the _360 and _100 ones carry hue in
        /// degrees and the rest in percent.
        /// </summary>
        private SharedProperty _SPOutRed;
        private SharedProperty _SPOutGreen;
        private SharedProperty _SPOutBlue;
        private SharedProperty _SPOutColorString;
        private SharedProperty _SPOutColorHslH_240;
        private SharedProperty _SPOutColorHslS_240;
        private SharedProperty _SPOutColorHslL_240;
        private SharedProperty _SPOutColorHsvH_240;
        private SharedProperty _SPOutColorHsvS_240;
        private SharedProperty _SPOutColorHsvV_240;
        private SharedProperty _SPOutColorHslH_360;
        private SharedProperty _SPOutColorHslS_100;
        private SharedProperty _SPOutColorHslL_100;
        private SharedProperty _SPOutColorHsvH_360;
        private SharedProperty _SPOutColorHsvS_100;
        private SharedProperty _SPOutColorHsvV_100;

        /// <summary>
        /// Last color string in ARGB hex form, starting as opaque black; GetActualValue hands it
        /// out, and it is persisted under the CurrentColor key.
        /// </summary>
        private string _CurrentColor = "#FF000000";

        public ColorPickerComponent()
            : base()
        {
            this.IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this._SPOutRed = this.SharedProperties.AddSharedProperty(GetID,
                "OutRed", typeof(byte), null, true);
            this._SPOutGreen = this.SharedProperties.AddSharedProperty(GetID,
                "OutGreen", typeof(byte), null, true);
            this._SPOutBlue = this.SharedProperties.AddSharedProperty(GetID,
                "OutBlue", typeof(byte), null, true);
            this._SPOutColorString = this.SharedProperties.AddSharedProperty(GetID,
                "OutColorString", typeof(string), null, true);
            this._SPOutColorHslH_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslH", typeof(int), null, true);
            this._SPOutColorHslS_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslS", typeof(int), null, true);
            this._SPOutColorHslL_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslL", typeof(int), null, true);
            this._SPOutColorHsvH_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvH", typeof(int), null, true);
            this._SPOutColorHsvS_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvS", typeof(int), null, true);
            this._SPOutColorHsvV_240 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvV", typeof(int), null, true);
            this._SPOutColorHslH_360 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslH_Unscaled", typeof(int), null, true);
            this._SPOutColorHslS_100 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslS_Unscaled", typeof(int), null, true);
            this._SPOutColorHslL_100 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHslL_Unscaled", typeof(int), null, true);
            this._SPOutColorHsvH_360 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvH_Unscaled", typeof(int), null, true);
            this._SPOutColorHsvS_100 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvS_Unscaled", typeof(int), null, true);
            this._SPOutColorHsvV_100 = this.SharedProperties.AddSharedProperty(GetID,
                "ColorHsvV_Unscaled", typeof(int), null, true);

        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Loading after base.TurnOn restores the color saved at the last TurnOff or selection,
            // so a client asking right after startup sees that color instead of the default.
            LoadRTValues();
        }

        public override void TurnOff()
        {
            base.TurnOff();
            StoreRTValues();
        }

        private void LoadRTValues()
        {
            try
            {
                // A missing entry or a non-string value yields null through the as cast and leaves
                // the current color unchanged.
                string color = GetRTValue("CurrentColor") as string;
                if (color != null) 
                {
                    _CurrentColor = color;
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void StoreRTValues()
        {
            try
            {
                SetRTValue("CurrentColor", _CurrentColor);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
            try
            {
                if (value != null && value is ColorPickerTCDP)
                {
                    // The string is cached and persisted before it is parsed, so a string the
                    // converter rejects still becomes current and is returned by GetActualValue,
                    // although no outputs are sent for it.
                    _CurrentColor = (value as ColorPickerTCDP).ColorString;
                    StoreRTValues();

                    // Parsing an invalid string throws, which ends in the catch below; the alpha
                    // channel is parsed but never sent.
                    System.Windows.Media.Color col = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString((value as ColorPickerTCDP).ColorString);

                    _SPOutColorString.SendValue((value as ColorPickerTCDP).ColorString);
                    byte red = col.R;
                    byte green = col.G;
                    byte blue = col.B;
                    this._SPOutRed.SendValue(red);
                    this._SPOutGreen.SendValue(green);
                    this._SPOutBlue.SendValue(blue);

                    // The code treats the HSL result as scaled to 240 and the HSV result as
                    // degrees and percent, so HSL goes out raw on the _240 properties and HSV goes
                    // out raw on the _360 and _100 ones.
                    HSLStruct hslVal = ColorSpaceConverter.RGBtoHSL(red, green, blue);
                    HSVStruct hsvVal = ColorSpaceConverter.rgb_to_hsv(red, green, blue);
                    this._SPOutColorHslH_240.SendValue(hslVal.Hue);
                    this._SPOutColorHslS_240.SendValue(hslVal.Saturation);
                    this._SPOutColorHslL_240.SendValue(hslVal.Luminance);

                    // Multiplying before dividing keeps precision when the fields are integers: an
                    // HSV hue of 200 degrees gives 200 * 240 / 360 = 133, and a saturation of 50
                    // percent gives 120.
                    this._SPOutColorHsvH_240.SendValue(hsvVal.Hue * 240 / 360);
                    this._SPOutColorHsvS_240.SendValue(hsvVal.Saturation * 240 / 100);
                    this._SPOutColorHsvV_240.SendValue(hsvVal.Value * 240 / 100);

                    // Reverse scaling of HSL: a luminance of 120 on the 240 scale gives 120 * 100
                    // / 240 = 50 percent.
                    this._SPOutColorHslH_360.SendValue(hslVal.Hue * 360 / 240);
                    this._SPOutColorHslS_100.SendValue(hslVal.Saturation * 100 / 240);
                    this._SPOutColorHslL_100.SendValue(hslVal.Luminance * 100 / 240);

                    this._SPOutColorHsvH_360.SendValue(hsvVal.Hue);
                    this._SPOutColorHsvS_100.SendValue(hsvVal.Saturation);
                    this._SPOutColorHsvV_100.SendValue(hsvVal.Value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Built fresh on each call from the cached string; ClientId is not used, so every
            // client gets the same color.
            ColorPickerTCDP cpTCDP = new ColorPickerTCDP(ID);
            cpTCDP.ColorString = _CurrentColor;
            SetVisibility(cpTCDP);
            return cpTCDP;
        }
    }
}
