using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.RemoteTerminal
{
    /// <summary>
    /// A command of the remote terminal component: its trigger point sends Command to the
    /// terminal, its response point gets the answer (at once, or later when Assync is set).
    /// </summary>
    [Serializable]
    public class RemoteTerminalChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public string Command { get; set; } = string.Empty;
        public bool Assync { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            RemoteTerminalChannel c = (RemoteTerminalChannel)isc;
            Name = c.Name;
            ID = c.ID;
            Command = c.Command;
            Assync = c.Assync;
        }

        /// <summary>The channel's trigger and response points are made by the component.</summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            RemoteTerminalChannel c = new RemoteTerminalChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
