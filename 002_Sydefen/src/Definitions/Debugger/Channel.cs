using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Debugger
{
    /// <summary>
    /// A channel of the debugger: an input (shared property of the same name) whose debug texts the
    /// debugger keeps in a log file of the channel's name; the file can be left out of the store,
    /// the backup and the zip, or cleared when the day changes.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        /// <summary>
        /// The component the channel's texts came from last (set by the debugger).
        /// </summary>
        public string ComponentId { get; set; } = string.Empty;

        public bool ExcludeFromStore { get; set; }

        public bool ExcludeFromBackup { get; set; }

        public bool ExcludeFromZip { get; set; }

        public bool ClearOnDayChange { get; set; }

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel c = (Channel)isc;
            Name = c.Name;
            ID = c.ID;
            ExcludeFromStore = c.ExcludeFromStore;
            ExcludeFromBackup = c.ExcludeFromBackup;
            ExcludeFromZip = c.ExcludeFromZip;
            ClearOnDayChange = c.ClearOnDayChange;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(string) };
        }

        public object Clone()
        {
            Channel copy = new Channel();
            copy.CopyFrom(this);
            copy.ComponentId = ComponentId;
            copy.SPID = SPID;
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
