/*
 * Defines a serializable plotter command with no payload. The ID is the only data it carries.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class TriggerZoomToExtendsCommandPacket : SydefenCommandPacket
    {
        public TriggerZoomToExtendsCommandPacket() { }

        public TriggerZoomToExtendsCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
