/*
 * Data contract for a JSON reply whose lowercase keys (type, ver, source, id, replyid, cat, cmd,
 * data) map onto properties of the same names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Rapix
{
    /// <summary>
    /// Only members marked DataMember are serialized. ver is a float, replyid a long, and data a
    /// list of strings that stays null when the key is missing.
    /// </summary>
    [DataContract]
    public class RapixResponse
    {
        [DataMember(Name ="type")]
        public string type { get; set; }
        [DataMember(Name ="ver")]
        public float ver { get; set; }
        [DataMember(Name ="source")]
        public int source { get; set; }
        [DataMember(Name ="id")]
        public int id { get; set; }
        [DataMember(Name ="replyid")]
        public long replyid { get; set; }
        [DataMember(Name ="cat")]
        public string cat { get; set; }
        [DataMember(Name ="cmd")]
        public string cmd { get; set; }
        [DataMember(Name ="data")]
        public List<string> data { get; set; }
    }
}
