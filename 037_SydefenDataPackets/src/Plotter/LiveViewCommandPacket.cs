/*
 * Defines a serializable plotter command that carries one flag, bLiveView, and can be built with
 * or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class LiveViewCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public bool bLiveView { get; set; }

        public LiveViewCommandPacket() { }

        public LiveViewCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
