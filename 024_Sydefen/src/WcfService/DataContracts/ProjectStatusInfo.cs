/*
 * Gathers the file status of one project: its identifier, four single files, and lists for
 * databases, custom variable files, page view models and pages.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Sydefen.WcfService.DataContracts
{
    /// <summary>
    /// Unlike the other contracts here, no namespace is given, so the serializer's default
    /// namespace applies.
    /// </summary>
    [DataContract]
    public class ProjectStatusInfo
    {
        [DataMember]
        public PPCID ID;

        /// <summary>
        /// Each single entry starts as an empty FileStatusInfo and each list starts empty, so a new
        /// instance holds objects rather than null for these members.
        /// </summary>
        [DataMember]
        public FileStatusInfo ProjectFile = new FileStatusInfo();

        [DataMember]
        public FileStatusInfo ProjectUserFile = new FileStatusInfo();

        [DataMember]
        public FileStatusInfo ProjectNetFile = new FileStatusInfo();

        [DataMember]
        public FileStatusInfo StatisticsFile = new FileStatusInfo();

        [DataMember]
        public List<FileStatusInfo> Databases = new List<FileStatusInfo>();

        [DataMember]
        public List<FileStatusInfo> CustomVariableFiles = new List<FileStatusInfo>();

        [DataMember]
        public List<FileStatusInfo> PageViewModels = new List<FileStatusInfo>();

        [DataMember]
        public List<FileStatusInfo> Pages = new List<FileStatusInfo>();

    }

}
