/*
 * Maps a light entry from the bridge API onto a Lamp: JsonLamp carries the descriptive fields and
 * a CurrentState, whose getters turn the bridge's integer ranges into degrees and fractions before
 * ConvertToHueLamp passes them to a Lamp constructor.
 */
using System.Collections.Generic;

namespace Sydefen.Utils.PhillipsHue
{

    /// <summary>
    /// Class represents a json lamp from the bridge API
    /// </summary>
    public class JsonLamp
    {

        public string name { get; set; }
        public CurrentState state { get; set; }
        public string type { get; set; }
        public string modelid { get; set; }
        public string manufacturername { get; set; }
        public string uniqueid { get; set; }
        public string swversion { get; set; }

       

        /// <summary>
        /// Convert a json Lamp from the bridge API to a Lamp - object which is used by the API
        /// </summary>
        /// <returns>Converted Info as Lamp-object</returns>
        public Lamp ConvertToHueLamp(int number)
        {
            // Returned as is when an exception occurs before the first assignment, for example
            // when state is null, giving a lamp with number 0 and no name; a later exception
            // leaves a partly filled lamp.
            Lamp hueLamp = new Lamp();
            try
            {
                // Lamps that report xy get the colour constructor with CIEY 0, which sets
                // SupportColor; others get the brightness-only constructor.
                if (this.state.xy != null)
                {
                    hueLamp = new Lamp(number, this.name, this.state.on, this.state.GetHueAsDegree(), this.state.GetSaturation(), this.state.GetBrightness(), this.state.xy[0], this.state.xy[1], 0, this.state.ct);
                } else
                {
                    hueLamp = new Lamp(number, this.name, this.state.on, this.state.GetBrightness());
                }
                
                // Needed for the brightness-only path, whose constructor takes no ct.
                hueLamp.ColorTemperature = this.state.ct;

                hueLamp.Type = this.type;
                hueLamp.ManufacturerName = this.manufacturername;
                hueLamp.ModelId = this.modelid;
                hueLamp.SwVersion = this.swversion;
                hueLamp.UniqueId = this.uniqueid;

                //Current State
                hueLamp.Alert = this.state.alert;
                hueLamp.Effect = this.state.effect;
                hueLamp.ColorMode = this.state.colormode;
                hueLamp.Reachable = this.state.reachable;
            }
            catch { };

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

        public double GetHueAsDegree()
        {   
            // Scales the 0..65535 hue to degrees: 32768 gives 180.
            return this.hue * 360d / 65536d;
        }

        public double GetSaturation()
        {
            // 128 gives 0.5, 255 gives about 0.996.
            return this.sat / 256d;
        }

        public double GetBrightness()
        {
            // Same scaling as saturation: 254 gives about 0.992.
            return this.bri / 256d;
        }
    }
}
