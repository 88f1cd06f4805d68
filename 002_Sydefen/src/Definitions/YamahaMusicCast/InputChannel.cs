using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.YamahaMusicCast
{
    /// <summary>
    /// An input of the MusicCast device (its input ID, e.g. "hdmi1", "net_radio") that each zone
    /// gets a command to switch to.
    /// </summary>
    [Serializable]
    public class InputChannel : SharedPropertyCandidateEntry
    {
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Name = ((InputChannel)isc).Name;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
