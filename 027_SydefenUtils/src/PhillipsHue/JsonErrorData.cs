/*
 * Shapes for error replies from the bridge: JsonErrorData is marked for DataContractJsonSerializer
 * with lowercase member names, while Error, Errors and ErrorResponse mirror a list of objects each
 * holding one "error" entry with type, address and description.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.PhillipsHue
{
    [DataContract]
    internal class JsonErrorData
    {
        [DataMember(Name = "type")]
        public int type { get; set; }

        [DataMember(Name = "address")]
        public string address { get; set; }

        [DataMember(Name = "description")]
        public string description { get; set; }
    }

    public class Error
    {
        public int type { get; set; }
        public string address { get; set; }
        public string description { get; set; }
    }

    public class Errors
    {
        public Error error { get; set; }
    }

    public class ErrorResponse
    {
        public System.Collections.Generic.List<Errors> root { get; set; }
    }
}
