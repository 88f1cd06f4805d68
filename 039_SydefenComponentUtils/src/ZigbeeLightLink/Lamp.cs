/*
 * Holds one light's desired and reported state and turns local changes into a JSON command body.
 * Each setter stores a value and raises a private changed flag. GetJson emits only the flagged
 * fields and then clears every flag, so each call sends only what changed since the previous one.
 * Colour is kept both as RGB bytes and as CIE x, y and Y, and the RGB setters and SetxyY recompute
 * one form from the other through ColorSpaceCIE.
 */
using Sydefen.Utils.ColorTools;
using Newtonsoft.Json;
using System;
using System.Collections;
using static System.Math;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class Lamp
    {
        private int LampNumber;
        /// <summary>
        /// Starts true so the first GetJson after construction includes the on field.
        /// </summary>
        private bool StateChanged = true;
        public bool SupportColor;

        public byte Red;
        public byte Green;
        public byte Blue;

        /// <summary>
        /// Changed flags, read and cleared only by GetJson.
        /// </summary>
        private bool CIExyChanged = false;
        private bool HueChanged = false;
        private bool SatChanged = false;
        private bool BriChanged = false;
        private bool ColorTemperatureChanged = false;

        public string Type { get; set; }
        public string ModelId { get; set; }
        public string ManufacturerName { get; set; }
        public string UniqueId { get; set; }
        public string SwVersion { get; set; }
        public string Alert { get; set; }
        public string Effect { get; set; }
        public string ColorMode { get; set; }
        public bool? Reachable { get; set; }

        //Essential Properties for Color Control
        public string Name { get; set; }

        public bool? State { get; set; }

        // CIE xyY("BRI") Value for Color Control
        public double? CIEx { get; set; }
        // CIE xyY("BRI") Value for Color Control
        public double? CIEy { get; set; }

        // CIE xyY("BRI") Value for Color Control
        public double CIEY { get; set; }

        // Hue Value for Color Control,
        public double? Hue { get; set; }

        // Sat Value for Color Control
        public double? Saturation { get; set; }

        // Brightness Value for Color COntrol
        public double? Brightness { get; set; }


        // ColorTemperature
        public int? ColorTemperature { get; set; }

        // Last reported X Value
        public double? LastReportedX { get; set; }

        // Last reported Y Value
        public double? LastReportedY { get; set; }

        // Last reported Brighness
        public double? LastReportedBri { get; set; }

        /// <summary>
        /// Null means no transitiontime field. GetJson does not clear it, so once set it is sent
        /// with every later command.
        /// </summary>
        private int? TransitionTime;

        /// <summary>
        /// Stores all values without marking them changed. Red, Green and Blue come from x and y
        /// alone; the CIEY argument plays no part in the RGB conversion.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, double hue, double sat, double bri, double CIEx, double CIEy, double CIEY, int ct)
        {
            this.LampNumber = lampNumber;
            this.SupportColor = true;
            this.Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.CIEx = CIEx;
            this.CIEy = CIEy;
            this.CIEY = CIEY;
            this.ColorTemperature = ct;

            this.CIExyChanged = false;

            //Create RGB values from CIE xyY and save them to this object
            byte r, g, b;
            ColorSpaceCIE.xyY2rgb(new xyYPoint(CIEx, CIEy), out r, out g, out b);
            this.Red = r;
            this.Green = g;
            this.Blue = b;
        }

        /// <summary>
        /// Hue, Saturation, CIE x and y and ColorTemperature stay null, so GetJson can only send on
        /// and bri for this lamp.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, double bri)
        {
            this.LampNumber = lampNumber;
            this.SupportColor = false;
            this.Name = name;
            this.State = state;
            this.Brightness = bri;

            this.CIExyChanged = false;
        }

        /// <summary>
        /// CIE x and y stay null, so GetJson falls back to hue and sat for colour.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, double hue, double sat, double bri, bool supportColor, int ct, string type = "")
        {
            this.LampNumber = lampNumber;
            this.SupportColor = supportColor;
            this.Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.ColorTemperature = ct;
            this.Type = type;

            this.CIExyChanged = false;
        }

        /// <summary>
        /// Converts the bytes to CIE xyY and marks xy and brightness as changed, so the first
        /// GetJson sends both. SupportColor keeps its default false.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, byte r, byte g, byte b, double bri)
        {
            this.LampNumber = lampNumber;
            this.Name = name;
            this.State = state;
            this.Brightness = bri;
            this.Red = r;
            this.Green = g;
            this.Blue = b;

            //Convert rgb to CIE xyY
            xyYPoint xyY = ColorSpaceCIE.rgb2xyY(r, g, b);
            // ModelId has not been assigned yet, so the conversion runs with a null model id.
            xyY = ColorSpaceCIE.xyBriForModel(xyY, this.ModelId);
            this.CIEx = xyY.X;
            this.CIEy = xyY.Y;
            this.CIEY = xyY.Bri;

            this.CIExyChanged = true;

            // Uses the setter so BriChanged is raised and the derived brightness is sent.
            this.SetBrightness(xyY.Bri);
        }

        /// <summary>
        /// With everything null and StateChanged true, GetJson on a fresh instance yields {"on":
        /// false}.
        /// </summary>
        public Lamp()
        {
        }


        public int GetLampNumber()
        {
            return this.LampNumber;
        }
        #region Modification functions

        public void SetOn(bool on)
        {
            this.StateChanged = true;
            this.State = on;
        }

        public void SetHue(double hue)
        {
            this.HueChanged = true;
            this.Hue = hue;
        }

        public void SetSaturation(double sat)
        {
            this.SatChanged = true;
            this.Saturation = sat;
        }

        public void SetBrightness(double bri)
        {
            this.BriChanged = true;
            this.Brightness = bri;
        }

        public void SetColorTemperature(int ct)
        {
            this.ColorTemperatureChanged = true;
            this.ColorTemperature = ct;
        }

        /// <summary>
        /// Each channel setter recomputes x, y and Y from all three current bytes. After several
        /// calls the result reflects every byte whatever the order, and each call marks xy for
        /// sending.
        /// </summary>
        public void SetR(byte value)
        {
            this.Red = value;
            this.CIExyChanged = true;

            //Convert rgb to CIE xyY
            var xyY = ColorSpaceCIE.rgb2xyY(this.Red, this.Green, this.Blue);
            xyY = ColorSpaceCIE.xyBriForModel( xyY, this.ModelId);
            this.CIEx = xyY.X;
            this.CIEy = xyY.Y;
            this.CIEY = xyY.Bri;
        }

        public void SetG(byte value)
        {
            this.Green = value;
            this.CIExyChanged = true;

            //Convert rgb to CIE xyY
            var xyY = ColorSpaceCIE.rgb2xyY(this.Red, this.Green, this.Blue);
            xyY = ColorSpaceCIE.xyBriForModel(xyY, this.ModelId);
            this.CIEx = xyY.X;
            this.CIEy = xyY.Y;
            this.CIEY = xyY.Bri;
        }

        public void SetB(byte value)
        {
            this.Blue = value;
            this.CIExyChanged = true;

            //Convert rgb to CIE xyY
            var xyY = ColorSpaceCIE.rgb2xyY(this.Red, this.Green, this.Blue);
            xyY = ColorSpaceCIE.xyBriForModel(xyY, this.ModelId);
            this.CIEx = xyY.X;
            this.CIEy = xyY.Y;
            this.CIEY = xyY.Bri;
        }

        /// <summary>
        /// The CIE properties keep the given values, while the RGB bytes come from the
        /// model-adjusted point. With setAsInternalUpdated false the new xy is stored but not sent,
        /// and an already raised flag stays raised.
        /// </summary>
        public void SetxyY(double x, double y, double Y, bool setAsInternalUpdated)
        {
            if (setAsInternalUpdated)
            {
                CIExyChanged = true;
            }

            this.CIEx = x;
            this.CIEy = y;
            this.CIEY = Y;
            //Create rgb
            byte r, g, b;
            ColorSpaceCIE.xyY2rgb(ColorSpaceCIE.xyBriForModel(new xyYPoint(x, y, Y), this.ModelId), out r, out g, out b);
            this.Red = r;
            this.Green = g;
            this.Blue = b;
        }

        /// <summary>
        /// Returns black when x or y is null. Unlike SetxyY it converts the stored values without
        /// the model adjustment.
        /// </summary>
        public void GetRgb(out byte r, out byte g, out byte b)
        {
            r = 0;
            g = 0;
            b = 0;

            if (this.CIEx != null && this.CIEy != null)
            {
                ColorSpaceCIE.xyY2rgb(new xyYPoint((double)this.CIEx, (double)this.CIEy, CIEY), out r, out g, out b);
            }
        }
        

        /// <summary>
        /// The value is written unchanged as the transitiontime field.
        /// </summary>
        public void SetTransitionTime(int timeMilli)
        {
            TransitionTime = timeMilli;
        }
        public int? GetTransitionTime()
        {
            return this.TransitionTime;
        }

        /// <summary>
        /// Also records the send time. Calling it clears the changed flags, so a discarded result
        /// loses those pending changes.
        /// </summary>
        public string GetJson()
        {
            _LastSendCommandTimeStamp = Environment.TickCount;
            ArrayList jsonArgs = new ArrayList();

            if (StateChanged)
            {
                jsonArgs.Add("\"on\": " + (this.State == true ? "true" : "false"));
            }
            // Plug-in units get only the on field, but their other flags are still cleared below.
            if(Type != "On/Off plug-in unit")
            {
                // Brightness is also sent when an on change is pending and the state is on.
                if (BriChanged || (StateChanged && this.State==true))
                {
                    // Fraction to bridge range: 0.5 gives 128, and 1.0 gives 256, which is capped
                    // to 255.
                    double tmpbri = Round((double)this.Brightness * 256);
                    if (tmpbri > 255) tmpbri = 255;
                    jsonArgs.Add("\"bri\": " + tmpbri.ToString());
                }
                if (this.ColorTemperature !=null && ColorTemperatureChanged)
                {
                    // The stored value is treated as Kelvin and inverted to mired: 4000 gives 250.
                    double ctMired = 1000000 / (double)ColorTemperature;
                    jsonArgs.Add("\"ct\": " + (uint)ctMired);
                }
                // Pending xy wins: hue and sat are left out of the same command even if flagged,
                // and their flags are still cleared.
                if (this.CIEx != null && this.CIEy != null && this.CIExyChanged)
                {
                    // Rounds to three decimals and turns a decimal comma into a point, so the JSON
                    // stays valid in cultures that use a comma: 0.31249 becomes 0.312.
                    jsonArgs.Add("\"xy\":[" + Round((double)CIEx, 3).ToString().Replace(",", ".") + "," + Round((double)CIEy, 3).ToString().Replace(",", ".") + "]");
                }
                else
                {
                    if (this.Hue != null && HueChanged)
                    {
                        // Degrees to bridge range: 90 gives 90 / 360 * 65535 = 16383.75, which
                        // rounds to 16384.
                        double tmpHue = Round((double)this.Hue / 360 * 65535);
                        if (tmpHue > 65535) tmpHue = 65535;
                        jsonArgs.Add("\"hue\":" + tmpHue.ToString());
                    }
                    if (this.Saturation != null && SatChanged)
                    {
                        // Same scaling as brightness: 0.5 gives 128, and 1.0 is capped at 255.
                        double tmpSat = Round(((double)this.Saturation) * 256);
                        if (tmpSat > 255) tmpSat = 255;
                        jsonArgs.Add("\"sat\":" + tmpSat.ToString());
                    }
                }
                if (TransitionTime != null)
                {
                    jsonArgs.Add("\"transitiontime\": " + TransitionTime.ToString());
                }
            }
            StateChanged = false;
            this.CIExyChanged = false;
            this.BriChanged = false;
            this.HueChanged = false;
            this.SatChanged = false;
            this.ColorTemperatureChanged = false;

            // Example: with an on change pending, state on and brightness 0.5, the body is {"on":
            // true, "bri": 128}.
            return "{" + String.Join(", ", jsonArgs.ToArray()) + "}";
        }

        /// <summary>
        /// Environment.TickCount in milliseconds at the latest GetJson call; it wraps after about
        /// 24.9 days.
        /// </summary>
        public int _LastSendCommandTimeStamp;
        #endregion
    }
}
