/*
 * Defines a serializable logger data packet that carries an action, a single log line, the full
 * current log as a list, a filter string and a pause flag. It can be built with or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.SpNetLogger
{
    [DataContractAttribute()]
    public class SpNetLoggerDataPacket : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public SpNetLoggerAction Action { get; set; }
        [DataMemberAttribute()]
        public string LogTextLine { get; set; }
        [DataMemberAttribute()]
        public List<string> CurrentLogText { get; set; }
        [DataMemberAttribute()]
        public string FilterText { get; set; }
        [DataMemberAttribute()]
        public bool Pause { get; set; }

        public SpNetLoggerDataPacket() { }
        /// <summary>
        /// Assigns ID directly, so the base ID constructor is not used.
        /// </summary>
        public SpNetLoggerDataPacket(PPCID eisid) { ID = eisid; }
    }
}
