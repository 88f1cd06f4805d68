using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The kinds of message the server sends, by their element name (Description); Unknown for others.
    /// </summary>
    public enum PacketTypes
    {
        Unknown,
        [Description("IND.ERROR")]
        ErrorIndication,
        [Description("IND.S-STATE")]
        SystemStateIndication,
        [Description("IND.P-STARTED")]
        ProcessStartedIndication,
        [Description("IND.P-ENDED")]
        ProcessEndedIndication,
        [Description("IND.P-STATUS")]
        ProcessStatusIndication,
        [Description("IND.P-SYNCED")]
        ProcessesSyncedIndication,
        [Description("IND.P-EVENT")]
        ProcessSubscriberEventIndication,
        [Description("REQ.HEARTBEAT")]
        HeartbeatRequest,
        [Description("CMD.SHUTDOWN")]
        ShutdownCommand,
    }
}
