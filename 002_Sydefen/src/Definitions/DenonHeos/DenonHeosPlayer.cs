using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// A HEOS player the component controls: the name its data points carry (Name), the name the
    /// device gives it (HeosName) and its player id on the device (pid), by which it is found.
    /// </summary>
    [Serializable]
    public class DenonHeosPlayer : SharedPropertyCandidateEntry
    {
        public string HeosName { get; set; } = string.Empty;

        public int HeosPlayerId { get; set; }

        public override object GetIdentifier()
        {
            return HeosPlayerId;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            DenonHeosPlayer player = (DenonHeosPlayer)isc;
            Name = player.Name;
            HeosName = player.HeosName;
            HeosPlayerId = player.HeosPlayerId;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool) };
        }
    }
}
