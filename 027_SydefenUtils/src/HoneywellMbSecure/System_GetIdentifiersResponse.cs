/*
 * Holds a device's description and serial number; Connect copies both into its connection event
 * when the identifier query succeeds.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.HoneywellMbSecure
{
  [DataContract]
  public class System_GetIdentifiersResponse
  {
    [DataMember(Name = "description")]
    public string description { get; set; }

    [DataMember(Name = "deviceSerialNumber")]
    public string deviceSerialNumber { get; set; }
  }
}
