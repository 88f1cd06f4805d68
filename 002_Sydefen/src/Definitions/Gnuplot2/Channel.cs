using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Gnuplot2
{
    /// <summary>
    /// A channel of the second plotter: one shared property (its name and the value suffix,
    /// HelperFunctions) that takes the values to plot. Found by its ID, so a renamed channel keeps
    /// its shared property.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            ID = other.ID;
            Name = other.Name;
            SPID = other.SPID;
        }

        /// <summary>
        /// The channel only receives.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(double) };
        }
    }
}
