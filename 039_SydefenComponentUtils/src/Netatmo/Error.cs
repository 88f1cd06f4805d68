/*
 * Shape of the error object inside an ErrorResponse; NetatmoWrapper tests code for 2.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class Error
  {
    [DataMember]
    public int code { get; set; }

    [DataMember]
    public string message { get; set; }
  }
}
