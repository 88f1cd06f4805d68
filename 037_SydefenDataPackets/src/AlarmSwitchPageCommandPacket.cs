/*
 * Command packet for a page switch whose type starts as AlarmSwitchPage and whose WithLoginDialog
 * starts true. RespectVisibleRight has no initializer, so it is false unless a sender sets it.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{

    [DataContract]
    public class AlarmSwitchPageCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public PPCID PageID { get; set; }

        [DataMember]
        public string PageName { get; set; } = string.Empty;

        [DataMember]
        public EnumSwitchPageType SwitchPageType { get; set; } = EnumSwitchPageType.AlarmSwitchPage;

        bool _WithLoginDialog = true;

        [DataMember]
        public bool WithLoginDialog
        {
            get { return _WithLoginDialog; }
            set { _WithLoginDialog = value; }
        }

        [DataMember]
        public bool RespectVisibleRight { get; set; }
    }
}
