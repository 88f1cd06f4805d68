/*
 * Holds the desired and last known state of a bridge light group and turns pending changes into a
 * JSON body for the bridge. Each Set method stores a value and raises a private change flag. SetR,
 * SetG and SetB also recompute CIE x, y and Y from the full RGB triple through ColorSpaceCIE with
 * the "group" model, while SetxyY goes the other way and refreshes the RGB bytes. GetJson emits
 * only the flagged fields, stamps the send time and clears every flag, so callers set values first
 * and call GetJson once per command.
 */
using System;
using System.Collections;
using Sydefen.Utils.ColorTools;

namespace Sydefen.Utils.PhillipsHue
{
    /// <summary>
    /// Class represents a group of lamps with its data
    /// </summary>
    public class Group
    {
        public string Name { get; set; }
        /// <summary>
        /// Readable only through GetGroupNumber; the parameterless constructor leaves it at 0.
        /// </summary>
        private int Number;
        public bool State { get; set; }

        // zur Übertragung genutzt
        public double CIEx { get; set; }
        public double CIEy { get; set; }
        public double CIEY { get; set; }

        public double Hue { get; set; }
        public double Saturation { get; set; }
        public double Brightness { get; set; }
        public double ColorTemperature { get; set; }

        public double LastReportedX { get; set; }
        public double LastReportedY { get; set; }
        public double LastReportedBri { get; set; }

        public bool? LastStateSentToSp { get; set; }
        public double LastColortemperatureSentToSp { get; set; }
        public double LastBrightnessSentToSp { get; set; }
        public double LastSaturationSentToSp { get; set; }
        public double LastHueSentToSp { get; set; }

        /// <summary>
        /// Receives the ct argument of the constructors, but GetJson reads ColorTemperature
        /// instead, so this field does not shape the JSON body.
        /// </summary>
        public int ct = -1;

        public string Alert;
        public string Effect;
        public string ColorMode;

        // RGB from lamp == the color that lamp has.
        public byte Red;
        public byte Green;
        public byte Blue;

        public string Type;
        public string Lights;

        /// <summary>
        /// When set, GetJson sends "xy" and skips hue and saturation even if they were changed too;
        /// their flags are still cleared.
        /// </summary>
        private bool CIExyChanged = false;
        private bool HueChanged;
        private bool SatChanged;
        private bool BriChanged;
        private bool ColorTemperatureChanged;
        /// <summary>
        /// Starts true so the first GetJson after construction includes "on".
        /// </summary>
        public bool StateChanged = true;

        /// <summary>
        /// Null means no transitiontime entry; once set it is never reset here and goes into every
        /// later GetJson body.
        /// </summary>
        private int? TransitionTime;

        /// <summary>
        /// The value is written into the JSON unchanged, without any unit conversion.
        /// </summary>
        public void SetTransitionTime(int timeMilli)
        {
            this.TransitionTime = timeMilli;
        }

        public int? GetTransitionTime()
        {
            return this.TransitionTime;
        }

        /// <summary>
        /// Builds a group from state read from the bridge; only StateChanged is raised, so the
        /// first GetJson sends "on", plus "bri" when the group is on and
        /// SendLastGroupBrightnesWithOnCommand is true.
        /// </summary>
        public Group(int number, string name, bool state, double hue, double sat, double bri, double CIEx, double CIEy, double CIEY, int ct) : this()
        {
            Number = number;
            Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.CIEx = CIEx;
            this.CIEy = CIEy;
            this.CIEY = CIEY;
            this.ct = ct;

            // Red, Green and Blue are derived from x and y only; the CIEY argument is not passed
            // to the conversion.
            xyYPoint groupColor = new xyYPoint(CIEx, CIEy);
            ColorSpaceCIE.xyY2rgb(groupColor, out Red, out Green, out Blue);
        }

        public Group(int number, string name, bool state, double bri) : this()
        {
            Number = number;
            Name = name;
            this.State = state;
            this.Brightness = bri;
        }

        public Group(int number, string name, bool state, double hue, double sat, double bri, int ct) : this()
        {
            Number = number;
            Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.ct = ct;
        }

        /// <summary>
        /// Builds a group from an RGB colour with xy already flagged, so the first GetJson sends
        /// "on", the converted "xy" and, when the group is on, "bri".
        /// </summary>
        public Group(int number, string name, bool state, byte r, byte g, byte b, double bri) : this()
        {
            CIExyChanged = true;
            Number = number;
            Name = name;
            this.State = state;
            this.Brightness = bri;
            this.Red = r;
            this.Green = g;
            this.Blue = b;

            xyYPoint groupColor = ColorSpaceCIE.rgb2xyY(r, g, b);
            // The fixed model name "group" is used; the resulting Bri goes into CIEY while
            // Brightness keeps the bri argument.
            groupColor = ColorSpaceCIE.xyBriForModel(groupColor, "group");
            this.CIEx = groupColor.X;
            this.CIEy = groupColor.Y;
            this.CIEY = groupColor.Bri;
        }

        public Group() 
        {
        }

        public int GetGroupNumber()
        {
            return Number;
        }

        public void SetOn(bool on)
        {
            StateChanged = true;
            this.State = on;
        }

        public void SetHue(double hue)
        {
            HueChanged = true;
            this.Hue = hue;
        }

        public void SetSaturation(double sat)
        {
            SatChanged = true;
            this.Saturation = sat;
        }

        public void SetColorTemperature(double ct)
        {
            ColorTemperatureChanged = true;
            this.ColorTemperature = ct;
        }

        public void SetBrightness(double bri)
        {
            BriChanged = true;
            this.Brightness = bri;
        }

        /// <summary>
        /// Each channel setter converts all three current bytes, so setting R, G and B in turn
        /// converts three times and only the last result holds the full colour; Brightness stays
        /// unchanged.
        /// </summary>
        public void SetR(byte value)
        {
            Red = value;

            CIExyChanged = true;
            xyYPoint groupColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            groupColor = ColorSpaceCIE.xyBriForModel(groupColor, "group");

            this.CIEx = groupColor.X;
            this.CIEy = groupColor.Y;
            this.CIEY = groupColor.Bri;
        }

        public void SetG(byte value)
        {
            Green = value;

            CIExyChanged = true;
            xyYPoint groupColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            groupColor = ColorSpaceCIE.xyBriForModel(groupColor, "group");

            this.CIEx = groupColor.X;
            this.CIEy = groupColor.Y;
            this.CIEY = groupColor.Bri;
        }

        public void SetB(byte value)
        {
            Blue = value;

            CIExyChanged = true;
            xyYPoint groupColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            groupColor = ColorSpaceCIE.xyBriForModel(groupColor, "group");

            this.CIEx = groupColor.X;
            this.CIEy = groupColor.Y;
            this.CIEY = groupColor.Bri;
        }

        /// <summary>
        /// With setAsInternalUpdated false, the default, nothing is flagged, so a colour reported
        /// by the bridge can be mirrored here without being sent back on the next GetJson.
        /// </summary>
        public void SetxyY(double x, double y, double Y, bool setAsInternalUpdated = false)
        {
            if (setAsInternalUpdated)
            {
                CIExyChanged = true;
            }
            CIEx = x;
            CIEy = y;
            CIEY = Y;
            var xyyPoint = new xyYPoint(x, y, Y);
            ColorSpaceCIE.xyY2rgb(xyyPoint, out var r, out var g, out var b);
            Red = r;
            Green = g;
            Blue = b;
        }

        public void GetRgb(out byte r, out byte g, out byte b)
        {
            r = 0;
            g = 0;
            b = 0;

            // Converts the stored CIE fields, including CIEY, rather than returning the cached
            // Red, Green and Blue; the zero assignments above are overwritten by this call.
            xyYPoint groupColor = new xyYPoint(this.CIEx, this.CIEy, this.CIEY);
            ColorSpaceCIE.xyY2rgb(groupColor, out r, out g, out b);
        }

        /// <summary>
        /// Environment.TickCount in milliseconds of the latest GetJson call; 0 until the first
        /// call.
        /// </summary>
        public int _LastSendCommandTimeStamp = 0;

        /// <summary>
        /// When true, switching the group on also resends the current brightness even without
        /// SetBrightness.
        /// </summary>
        public bool SendLastGroupBrightnesWithOnCommand = true;

        /// <summary>
        /// Consumes all pending changes: after SetOn(true) and SetBrightness(0.5) it returns {"on":
        /// true, "bri": 128}, and a second call with no new Set calls returns "{}" unless a
        /// transition time is set.
        /// </summary>
        public string GetJson()
        {
            _LastSendCommandTimeStamp = Environment.TickCount;

            ArrayList tmp = new ArrayList();

            if (StateChanged)
            {
                tmp.Add("\"on\": " + ((State) ? ("true") : ("false")));
            }

            if (BriChanged || (SendLastGroupBrightnesWithOnCommand && StateChanged && State))
            {
                // Brightness is a 0..1 fraction scaled by 256 and capped at 255: 0.5 gives 128,
                // 1.0 gives 256, which becomes 255.
                double bri = Math.Round(Brightness * 256);
                if (bri > 255)
                {
                    bri = 255;
                }
                tmp.Add("\"bri\": " + bri);
            }

            if (ColorTemperatureChanged)
            {
                // Treats ColorTemperature as kelvin and converts it to mired; the uint cast drops
                // the fraction, so 4000 gives 250 and 3000 gives 333.
                double ct = 1000000 / ColorTemperature;
                tmp.Add("\"ct\": " + (uint)ct);
            }

            if (CIExyChanged)
            {
                // Rounds to three decimals and replaces commas with dots, so cultures that format
                // decimals with a comma still yield valid JSON numbers; 0.31271 becomes 0.313.
                tmp.Add("\"xy\":[" + Math.Round(CIEx, 3).ToString().Replace(",", ".") + "," + Math.Round(CIEy, 3).ToString().Replace(",", ".") + "]");
            }
            else
            {
                if (HueChanged)
                {
                    // Maps degrees to 0..65535: 180 gives 32767.5, which Math.Round's default
                    // to-even rounding makes 32768; the cap applies only above 360 degrees.
                    double hue = Math.Round((Hue / 360) * 65535);

                    if (hue > 65535)
                    {
                        hue = 65535;
                    }

                    tmp.Add("\"hue\":" + hue);
                }
                if (SatChanged)
                {
                    // Same 0..1 to 0..255 scaling as brightness: 0.75 gives 192.
                    double sat = Math.Round(Saturation * 256);

                    if (sat > 255)
                    {
                        sat = 255;
                    }

                    tmp.Add("\"sat\":" + sat);
                }
            }

            // TransitionTime
            if (TransitionTime != null)
            {
                tmp.Add("\"transitiontime\": " + TransitionTime);
            }

            // /TransitionTime

            ColorTemperatureChanged = SatChanged = HueChanged = BriChanged = CIExyChanged = StateChanged = false;
            // All flags were cleared just before, after every field was read; entries are joined
            // with ", " inside braces, and with nothing flagged the result is "{}".
            return "{" + String.Join(", ", tmp.ToArray()) + "}";
        }
    }
}
