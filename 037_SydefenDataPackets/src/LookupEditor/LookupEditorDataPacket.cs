/*
 * Defines a serializable lookup editor data packet: an action, a table of data, a new record given
 * as an object array, and the current selection given as value, index and item.
 */
using Sydefen.Definitions.IDs;
using System.Data;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.LookupEditor
{
    [DataContractAttribute()]
    public class LookupEditorDataPacket : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public LookupDataPacketAction ActionFromServer { get; set; }

        /// <summary>
        /// A DataTable is serialized together with its schema and rows. A table that has no name
        /// cannot be serialized, so callers should name it.
        /// </summary>
        [DataMemberAttribute()]
        public DataTable DataSource { get; set; }
        [DataMemberAttribute()]
        public object[] NewRecord { get; set; }
        [DataMemberAttribute()]
        public string SelectedValue { get; set; }

        [DataMemberAttribute()]
        public int SelectedIndex { get; set; }

        [DataMemberAttribute()]
        public string SelectedItem { get; set; }

        public LookupEditorDataPacket() { }
        public LookupEditorDataPacket(PPCID ID) : base(ID) { }

    }
}
