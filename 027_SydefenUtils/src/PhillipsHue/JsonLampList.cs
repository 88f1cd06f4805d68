using System.Collections.Generic;

namespace Sydefen.Utils.PhillipsHue
{
    /// <summary>
    /// Class represents a list of json lamps from the bridge API
    /// </summary>
    public class JsonLampList
    {
        public Dictionary <int, JsonLamp> lights { get; set; }

        /// <summary>
        /// Convert the json lamps from the bridge API to Lamp - objects which are used by the API
        /// </summary>
        /// <returns>Converted Info as list of Lamp-objects</returns>
        public List<Lamp> ConvertToHueLamps()
        {
            List<Lamp> hueLamps = new List<Lamp>();

            // The dictionary key becomes the lamp number.
            foreach (var node in lights.Keys)
            {
                JsonLamp lamp = null;
                lights.TryGetValue(node, out lamp);
                if (lamp != null)
                {
                    hueLamps.Add(lamp.ConvertToHueLamp(node));
                }
            }
            return hueLamps;
        }
    }
}
