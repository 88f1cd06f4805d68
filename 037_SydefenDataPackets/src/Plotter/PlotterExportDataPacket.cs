/*
 * Defines a serializable plotter export data packet that carries the query parameter, one numbered
 * batch of data, and the flags for finished, no data and error, with a message and file name.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterExportDataPacket : SydefenDataPacket
    {
        /// <summary>
        /// Numbers this batch, so a receiver can tell one batch of an export from the next.
        /// </summary>
        [DataMemberAttribute()]
        public int BatchNo { get; set; }

        [DataMemberAttribute()]
        public string BatchData { get; set; }

        [DataMemberAttribute()]
        public bool Finished { get; set; }

        [DataMemberAttribute()]
        public bool NoData { get; set; }

        [DataMemberAttribute()]
        public bool ErrorOccured { get; set; }

        /// <summary>
        /// ErrorMessage and ExportFileName start as empty strings, never null, on objects built
        /// here.
        /// </summary>
        [DataMemberAttribute()]
        public string ErrorMessage { get; set; } = string.Empty;

        [DataMemberAttribute()]
        public string ExportFileName { get; set; } = string.Empty;

        [DataMemberAttribute()]
        public QueryParameter Parameter { get; set; }

        public PlotterExportDataPacket(PPCID id) : base(id) { }
    }
}
