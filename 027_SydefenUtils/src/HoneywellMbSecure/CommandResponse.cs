/*
 * Holds the status code and status text from a command reply, both kept as strings under their
 * DataContract names.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.HoneywellMbSecure
{
  [DataContract]
  public class CommandResponse
  {
    [DataMember(Name = "statusCode")]
    public string statusCode { get; set; }

    [DataMember(Name = "statusString")]
    public string statusString { get; set; }
  }
}
