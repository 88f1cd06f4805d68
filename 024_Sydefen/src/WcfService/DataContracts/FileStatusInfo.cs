/*
 * Describes one file's status for exchange: its identifier, directory, name and last write time,
 * each serialized under a short member name.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.WcfService.DataContracts
{
    [DataContract(Namespace="http://Sydefen/DataExchange")]
    public class FileStatusInfo
    {
        [DataMember(Name = "ID")]
        public PPCID ID;

        /// <summary>
        /// DirectoryName defaults to an empty string, while FileName stays null until set.
        /// </summary>
        [DataMember(Name = "DIR")]
        public string DirectoryName = string.Empty;

        [DataMember(Name = "FN")]
        public string FileName;

        [DataMember(Name = "FLST")]
        public DateTime FileLastWriteTime;
    }
}
