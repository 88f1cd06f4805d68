/*
 * Carries the single state value of a partition reply as a raw string.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.HoneywellMbSecure
{
  [DataContract]
  public class Partition_GetSetStateResponse
  {
    [DataMember(Name = "state")]
    public string state { get; set; }
  }
}
