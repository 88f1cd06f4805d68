using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// The energy price table of the sun forecast (prices by time of day).
    /// </summary>
    [Serializable]
    public class EnergyPriceChannelList : SharedPropertyCandidateDictionary<EnergyPriceChannel>, ICloneable
    {
        public object Clone()
        {
            EnergyPriceChannelList clone = new EnergyPriceChannelList();
            foreach (string key in Keys)
            {
                EnergyPriceChannel copy = new EnergyPriceChannel();
                copy.CopyFrom(this[key]);
                clone.Add(key, copy);
            }
            return clone;
        }
    }
}
