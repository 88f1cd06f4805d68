using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// A reply or event with nothing beyond its heos object: {"heos": {...}}.
    /// </summary>
    [DataContract]
    public class DefaultResponse : IResponse
    {
        [DataMember(Name = "heos")]
        public HeosTag heosTag { get; set; }
    }
}
