using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// One entry of the energy price table: the price from this time of day on, until the next
    /// entry's time.
    /// </summary>
    [Serializable]
    public class EnergyPriceChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public DateTime Time { get; set; }

        public double Price { get; set; }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EnergyPriceChannel other = (EnergyPriceChannel)isc;
            Name = other.Name;
            ID = other.ID;
            Time = other.Time;
            Price = other.Price;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
