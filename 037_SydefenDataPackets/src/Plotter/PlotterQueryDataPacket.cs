/*
 * Defines a serializable plotter data packet that wraps a single query parameter, with the ID set
 * from the constructor.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterQueryDataPacket : SydefenDataPacket
    {


		[DataMemberAttribute()]
		public QueryParameter Parameter { get; set; }

		public PlotterQueryDataPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
