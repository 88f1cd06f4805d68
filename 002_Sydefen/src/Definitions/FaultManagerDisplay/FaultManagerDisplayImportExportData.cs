using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A file of message definitions or history the fault manager display imports or exports.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayImportExportData
    {
        /// <summary>
        /// The file to write or read.
        /// </summary>
        [DataMember]
        public string Path { get; set; }
    }
}
