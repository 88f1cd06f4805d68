 using System.Runtime.Serialization; 

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Alarm states, including acknowledged and unacknowledged variants of OK and not OK.
    /// </summary>
    [DataContract]
    public enum AlarmState
    {
        [EnumMember]
        INIT,
        [EnumMember]
        OK,
        [EnumMember]
        NOTOK,
        [EnumMember]
        NOTOK_RECEIPTED,
        [EnumMember]
        OK_NOT_RECEIPTED
    }

    /// <summary>
    /// Lowercase names are part of the data contract, so renaming them changes the serialized text.
    /// </summary>
    [DataContract]
    public enum ControlState
    {
        [EnumMember]
        undefined,
        [EnumMember]
        on,
        [EnumMember]
        off,
        [EnumMember]
        background,
        [EnumMember]
        image
    }

#if REPEATED_DEFINITIONS // EnumSwitchPageType is built from SwitchPageCommandPacket.cs, the fuller copy
    /// <summary>
    /// Ways to switch pages, by target, by history or by page order.
    /// </summary>
    public enum EnumSwitchPageType
    {
        PageSwitch,
        HistoryForward,
        HistoryBackward,
        PagePrevious,
        PageNext,
        AlarmSwitchPage
    }
#endif
      
}
