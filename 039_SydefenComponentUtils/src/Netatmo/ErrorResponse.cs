/*
 * Wraps Error under the JSON key error for failed API replies.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class ErrorResponse
  {
    [DataMember]
    public Error error { get; set; }
  }
}
