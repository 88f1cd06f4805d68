/*
 * Converts the dictionary of deserialized lights, keyed by light number, into a list of Lamp
 * objects, passing each key along as the lamp number.
 */
using Sydefen.Utils.ColorTools;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class JsonLampList
    {
        public Dictionary<int, JsonLamp> lights { get; set; }

        /// <summary>
        /// Entries with a null value are skipped. A null lights dictionary throws here.
        /// </summary>
        public List<Lamp> ConvertToHueLamps()
        {
            List<Lamp> result = new List<Lamp>();
            foreach (int key in lights.Keys)
            {
                JsonLamp lamp = null;
                lights.TryGetValue(key, out lamp);
                if (lamp != null)
                {
                    result.Add(lamp.ConvertToHueLamp(key));
                }
            }
            return result;
        }
    }
}
