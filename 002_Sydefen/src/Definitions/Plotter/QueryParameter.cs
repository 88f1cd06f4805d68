using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// What a plotter asks its archive for: the values between dtFrom and dtTo, to show or (Export) to
    /// write into a file.
    /// </summary>
    [Serializable]
    [DataContract]
    public class QueryParameter
    {
        [DataMember]
        public DateTime dtFrom { get; set; }

        [DataMember]
        public DateTime dtTo { get; set; }

        [DataMember]
        public bool Export { get; set; }
    }
}
