using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ComponentTemplate
{
    /// <summary>
    /// A channel of the component template: one value shared property under the channel's name.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry
    {
        /// <summary>
        /// Key of the channel in its list; stays when the channel is renamed.
        /// </summary>
        public int ID { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            ID = other.ID;
            Name = other.Name;
        }

        /// <summary>
        /// The channel sends and receives a data point value.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(DataPointValue) };
        }
    }
}
