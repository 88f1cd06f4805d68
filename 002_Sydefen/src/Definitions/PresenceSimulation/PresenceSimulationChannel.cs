using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PresenceSimulation
{
    /// <summary>
    /// A value the presence simulation records and plays back (a light, a blind ...): found in
    /// its list by its ID; Playback tells whether its recorded values are played back.
    /// </summary>
    [Serializable]
    public class PresenceSimulationChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public bool Playback { get; set; } = true;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PresenceSimulationChannel other = (PresenceSimulationChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Playback = other.Playback;
        }

        /// <summary>
        /// The channel's input is also the output the recorded values are played back on.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
