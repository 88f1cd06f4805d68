/*
 * Carries one light's JSON description and its nested state, and turns them into a Lamp.
 * ConvertToHueLamp reads the raw hue, saturation and brightness through CurrentState's scaling
 * helpers, so the Lamp holds degrees and fractions instead of the JSON integer ranges.
 */
using Sydefen.Utils.ColorTools;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{

    public class JsonLamp
    {
        public string etag { get; set; }
        public bool hascolor { get; set; }
        public string manufacturer { get; set; }
        public string modelid { get; set; }
        public string name { get; set; }
        public CurrentState state { get; set; }
        public string swversion { get; set; }
        public string type { get; set; }
        public string uniqueid { get; set; }

        /// <summary>
        /// Uses the colour constructor only when xy is present. Any exception, such as a null state
        /// or an xy list with fewer than two entries, is swallowed and the Lamp built so far is
        /// returned; for a null state that is the empty default Lamp.
        /// </summary>
        public Lamp ConvertToHueLamp(int number)
        {
            Lamp hueLamp = new Lamp();
            try
            {
                if (state.xy != null) hueLamp = new Lamp(number, this.name, this.state.on, this.state.GetHueAsDegree(), this.state.GetSaturation(), this.state.GetBrightness(), this.state.xy[0], this.state.xy[1], 0, this.state.ct);
                else hueLamp = new Lamp(number, this.name, this.state.on, this.state.GetBrightness());
                hueLamp.SupportColor = hascolor;
                // Set here too because the brightness-only constructor leaves it empty.
                hueLamp.ColorTemperature = this.state.ct;
                hueLamp.Type = type;
                hueLamp.ManufacturerName = manufacturer;
                hueLamp.ModelId = modelid;
                hueLamp.SwVersion = swversion;
                hueLamp.UniqueId = uniqueid;
                hueLamp.Alert = state.alert;
                hueLamp.Effect = state.effect;
                hueLamp.ColorMode = state.colormode;
                hueLamp.Reachable = state.reachable;
            }
            catch
            {
            }
            return hueLamp;
        }
    }

    public class CurrentState
    {
        public int bri { get; set; }
        public int hue { get; set; }
        public bool on { get; set; }
        public bool reachable { get; set; }
        public string alert { get; set; }
        public string colormode { get; set; }
        public string effect { get; set; }
        public int sat { get; set; }
        public int ct { get; set; }
        public List<double> xy { get; set; }
        /// <summary>
        /// Example: hue 16384 gives 16384 * 360 / 65536 = 90.0 degrees.
        /// </summary>
        public double GetHueAsDegree() { return this.hue * 360.0 / 65536.0; }
        /// <summary>
        /// Example: sat 128 gives 0.5; GetJson multiplies by 256 to go back.
        /// </summary>
        public double GetSaturation() { return this.sat / 256.0; }
        public double GetBrightness() { return this.bri / 256.0; }
    }
}
