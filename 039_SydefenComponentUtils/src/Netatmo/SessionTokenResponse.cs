/*
 * NetatmoWrapper reads access_token, refresh_token and expires_in; scope and expire_in are parsed
 * but not read there.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Netatmo
{
  [DataContract]
  public class SessionTokenResponse
  {
    [DataMember]
    public string access_token { get; set; }

    [DataMember]
    public string refresh_token { get; set; }

    [DataMember]
    public List<string> scope { get; set; }

    [DataMember]
    public int expires_in { get; set; }

    [DataMember]
    public int expire_in { get; set; }
  }
}
