/*
 * Reports the state of a solution for exchange: whether the server is up, its identifier, program
 * version, archive size, solution and info files, the active project and plotter settings files.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.WcfService.DataContracts
{
    [DataContract(Namespace="http://Sydefen/DataExchange")]
    public class SolutionStatusInfo
    {
        [DataMember]
        public bool ServerIsUp;

        [DataMember(Name = "SLNID")]
        public SolutionID ID;

        [DataMember(Name = "PRGV")]
        public string ProgramVersion = string.Empty;

        /// <summary>
        /// Stored as long, so sizes beyond the int range fit; it defaults to zero.
        /// </summary>
        [DataMember(Name = "ARICHVEZIPSIZE")]
        public long AppSolutionArchiveSize { get; set; }

        /// <summary>
        /// The nested members start as empty objects and an empty list, so a fresh instance
        /// serializes without null entries for them.
        /// </summary>
        [DataMember(Name = "SLN")]
        public FileStatusInfo SolutionFile = new FileStatusInfo();

        [DataMember(Name = "SLNINF")]
        public FileStatusInfo SolutionInfoFile = new FileStatusInfo();

        [DataMember(Name = "PRJ")]
        public ProjectStatusInfo ActiveProject = new ProjectStatusInfo();

        [DataMember(Name = "PLS")]
        public List<FileStatusInfo> PlotterSettings = new List<FileStatusInfo>();
    }
}
