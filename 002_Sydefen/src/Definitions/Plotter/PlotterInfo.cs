using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// A plotter of the project that channels can be cloned from: its component (the lasting AutoId
    /// and the PPCID) and the name the editor's list shows.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterInfo
    {
        [DataMember]
        public uint AutoId { get; set; }

        [DataMember]
        public PPCID ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
