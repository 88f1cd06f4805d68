/*
 * Models a single bridge light as its reported attributes plus a set of pending changes. Setters
 * store values and raise private change flags; SetR, SetG and SetB recompute CIE x, y and Y from
 * the full RGB triple through ColorSpaceCIE using ModelId, and SetxyY refreshes the RGB bytes from
 * a colour. GetJson turns the flagged fields into a bridge JSON body, stamps the send time and
 * clears every flag, so each change is sent once. A Type of "On/Off plug-in unit" limits that body
 * to "on".
 */
using System;
using System.Collections;
using Sydefen.Utils.ColorTools;


namespace Sydefen.Utils.PhillipsHue
{

    /// <summary>
    /// Class represents a lamp with its data
    /// </summary>
    public class Lamp
    {
        
        /// <summary>
        /// Exposed only through GetLampNumber; the parameterless constructor leaves it 0.
        /// </summary>
        private int LampNumber;
        public string Type { get; set; }
        public string ModelId { get; set; }
        public string ManufacturerName { get; set; }
        public string UniqueId { get; set; }
        public string SwVersion { get; set; }
        

        //Current State
        public string Alert { get; set; }
        public string Effect { get; set; }
        public string ColorMode { get; set; }
        public bool Reachable { get; set; }

        public string Name { get; set; }
        /// <summary>
        /// True after the xy constructor, taken from the caller by constructors with a supportColor
        /// argument, and false otherwise.
        /// </summary>
        public bool SupportColor;

        //Ergebnis aus DataPacket
        public bool? LastStateSentToSp { get; set; }
        public double? LastColorTemperatureSentToSp { get; set; }
        public double? LastBrightnessSentToSp { get; set; }
        public double? LastSaturationSentToSp { get; set; }
        public double? LastHueSentToSp { get; set; }

        public bool State { get; set; }

        // zur Übertragung genutzt
        public double CIEx { get; set; }
        public double CIEy { get; set; }
        public double CIEY { get; set; }

        public double Hue { get; set; }
        public double Saturation { get; set; }
        public double Brightness { get; set; }
        public int ColorTemperature { get; set; }

        // beschreibt den Wert, der von der Lampe auf einen Set-Befehl reported wird --> unterliegt ggf. Rundungsfehlern.
        public double LastReportedX { get; set; }
        public double LastReportedY { get; set; }
        public double LastReportedBri { get; set; }
        
        // RGB from lamp == the color that lamp has.
        public byte Red;
        public byte Green;
        public byte Blue;

        private bool CIExyChanged = false;

        /// <summary>
        /// Starts true so the first GetJson carries "on", and "bri" too when the lamp is on and not
        /// a plug.
        /// </summary>
        private bool StateChanged = true;

        private bool HueChanged;
        private bool SatChanged;
        private bool BriChanged;
        private bool ColorTemperatureChanged;

        /// <summary>
        /// Null means no transitiontime entry; once set it is kept and sent on every later GetJson
        /// except for plugs.
        /// </summary>
        private int? TransitionTime;

        /// <summary>
        /// Used for lamps read from the bridge that report xy; nothing except StateChanged is
        /// flagged.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, double hue, double sat, double bri, double CIEx, double CIEy, double CIEY, int ct) : this()
        {
            this.SupportColor = true;
            this.LampNumber = lampNumber;
            this.Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.CIEx = CIEx;
            this.CIEy = CIEy;
            this.CIEY = CIEY;
            this.ColorTemperature = ct;
            // Red, Green and Blue come from x and y only; CIEY is not passed to the conversion.
            xyYPoint lampColor = new xyYPoint(CIEx, CIEy);
            ColorSpaceCIE.xyY2rgb(lampColor, out Red, out Green, out Blue);
        }

        public Lamp(int lampNumber, string name, bool state, double bri) : this()
        {
            this.LampNumber = lampNumber;
            this.Name = name;
            this.State = state;
            this.Brightness = bri;
        }

        /// <summary>
        /// Leaves the CIE and RGB fields at 0; the empty default Type makes GetJson treat the lamp
        /// as a non-plug.
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, double hue, double sat, double bri, bool supportColor, int ct, string type = "") : this()
        {
            this.LampNumber = lampNumber;
            this.Name = name;
            this.State = state;
            this.Hue = hue;
            this.Saturation = sat;
            this.Brightness = bri;
            this.SupportColor = supportColor;
            this.ColorTemperature = ct;
            this.Type = type;
        }

        /// <summary>
        /// Builds a lamp from an RGB colour with xy already flagged, so the first GetJson sends
        /// "on", "bri" and "xy".
        /// </summary>
        public Lamp(int lampNumber, string name, bool state, byte r, byte g, byte b, double bri) : this()
        {
            CIExyChanged = true;
            LampNumber = lampNumber;
            Name = name;
            State = state;
            Brightness = bri;
            Red = r;
            Green = g;
            Blue = b;

            xyYPoint lampColor = ColorSpaceCIE.rgb2xyY(r, g, b);
            lampColor = ColorSpaceCIE.xyBriForModel(lampColor, this.ModelId);
            CIEx = lampColor.X;
            CIEy = lampColor.Y;
            CIEY = lampColor.Bri;
            // Replaces the bri argument with the Bri of the converted colour and raises
            // BriChanged.
            SetBrightness(lampColor.Bri);  // Für den Lampenlook muss hier die Brightness umgerechnet werden
        }

        /// <summary>
        /// A lamp as the component first knows it from its channel (the colour it shows as RGB);
        /// nothing is marked as changed.
        /// </summary>
        public Lamp(int number, string name, bool state, byte r, byte g, byte b, bool supportColor, int colorTemp, string type = "") : this()
        {
            LampNumber = number;
            Name = name;
            State = state;
            Red = r;
            Green = g;
            Blue = b;
            SupportColor = supportColor;
            ColorTemperature = colorTemp;
            Type = type;
        }

        public Lamp() 
        {
        }

        public int GetLampNumber()
        {
            return LampNumber;
        }

        //-------------------------- Werte ändern -------------------------------------------------------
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

        public void SetBrightness(double bri)
        {
            BriChanged = true;
            this.Brightness = bri;
        }

        public void SetColorTemperature (int ct)
        {
            ColorTemperatureChanged = true;
            this.ColorTemperature = ct;
        }

        /// <summary>
        /// Each channel setter converts all three current bytes, so setting R, G and B in turn
        /// converts three times and only the last result holds the full colour; CIEY changes,
        /// Brightness does not.
        /// </summary>
        public void SetR(byte value)
        {
            Red = value;
            CIExyChanged = true;
            xyYPoint lampColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            lampColor = ColorSpaceCIE.xyBriForModel(lampColor, this.ModelId);

            this.CIEx = lampColor.X;
            this.CIEy = lampColor.Y;
            this.CIEY = lampColor.Bri;
        }

        public void SetG(byte value)
        {
            Green = value;

            CIExyChanged = true;
            xyYPoint lampColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            lampColor = ColorSpaceCIE.xyBriForModel(lampColor, this.ModelId);

            this.CIEx = lampColor.X;
            this.CIEy = lampColor.Y;
            this.CIEY = lampColor.Bri;
        }

        public void SetB(byte value)
        {
            Blue = value;
            CIExyChanged = true;
            xyYPoint lampColor = ColorSpaceCIE.rgb2xyY(Red, Green, Blue);
            lampColor = ColorSpaceCIE.xyBriForModel(lampColor, this.ModelId);

            this.CIEx = lampColor.X;
            this.CIEy = lampColor.Y;
            this.CIEY = lampColor.Bri;
        }

        /// <summary>
        /// Unlike the group version this has no default for setAsInternalUpdated; passing false
        /// stores a reported colour without sending it back on the next GetJson.
        /// </summary>
        public void SetxyY(double x, double y, double Y, bool setAsInternalUpdated)
        {
            // SetxyY setzt den Wert nicht für den Lampenlook um!
            if (setAsInternalUpdated)
            {
                CIExyChanged = true;
            }
            CIEx = x;
            CIEy = y;
            CIEY = Y;
            var xyyPoint = new xyYPoint(x, y, Y);
            // The model adjustment only affects the point used for the RGB bytes; CIEx, CIEy and
            // CIEY keep the values passed in.
            xyyPoint = ColorSpaceCIE.xyBriForModel(xyyPoint, this.ModelId);
            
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

            // Converts the stored CIE fields directly rather than returning the cached Red, Green
            // and Blue.
            xyYPoint lampColor = new xyYPoint(this.CIEx, this.CIEy, this.CIEY);
            ColorSpaceCIE.xyY2rgb(lampColor, out r, out g, out b);
        }

        public void SetTransitionTime(int timeMilli)
        {
            this.TransitionTime = timeMilli;
        }

        public int? GetTransitionTime()
        {
            return this.TransitionTime;
        }

        /// <summary>
        /// Environment.TickCount of the latest GetJson call; 0 until the first one.
        /// </summary>
        public int _LastSendCommandTimeStamp = 0;

        /// <summary>
        /// After SetOn(true), SetBrightness(0.5) and SetColorTemperature(4000) the body is {"on":
        /// true, "bri": 128, "ct": 250}; a second call with no new Set calls returns "{}" unless a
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

            // Lamps with exactly this Type get only "on"; their pending bri, ct, colour and
            // transition changes are still discarded by the flag reset below.
            if (Type != "On/Off plug-in unit")
            {
                // Turning the lamp on always resends its current brightness, even without
                // SetBrightness.
                if (BriChanged || (StateChanged && State))
                {
                    // A 0..1 fraction times 256, capped at 255: 0.5 gives 128, 1.0 gives 255.
                    double bri = Math.Round(Brightness * 256);
                    if (bri > 255)
                    {
                        bri = 255;
                    }
                    tmp.Add("\"bri\": " + bri);
                }

                if (ColorTemperatureChanged)
                {
                    // ColorTemperature is an int, so this is integer division into mired: 4000
                    // gives 250, 3000 gives 333, and 0 throws DivideByZeroException.
                    double ct = 1000000 / ColorTemperature;
                    tmp.Add("\"ct\": " + (uint)ct);
                }

                if (CIExyChanged)
                {
                    // Rounded to three decimals with commas replaced by dots so the numbers stay
                    // valid JSON under cultures with a decimal comma; xy takes precedence over hue
                    // and sat.
                    tmp.Add("\"xy\":[" + Math.Round(CIEx, 3).ToString().Replace(",", ".") + "," + Math.Round(CIEy, 3).ToString().Replace(",", ".") + "]");
                }
                else
                {
                    if (HueChanged)
                    {
                        // Degrees to 0..65535: 90 gives 16383.75, rounded to 16384.
                        double hue = Math.Round((Hue / 360) * 65535);

                        if (hue > 65535)
                        {
                            hue = 65535;
                        }

                        tmp.Add("\"hue\":" + hue);
                    }
                    if (SatChanged)
                    {
                        // Same scaling as bri: 0.25 gives 64.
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

                // / TransitionTime
            }

            // Clears every change flag after the body is built, so each change goes out once;
            // TransitionTime is not cleared.
            ColorTemperatureChanged = SatChanged = HueChanged = BriChanged = CIExyChanged = StateChanged = false;
            return "{" + String.Join(", ", tmp.ToArray()) + "}";
        }
    }
}
