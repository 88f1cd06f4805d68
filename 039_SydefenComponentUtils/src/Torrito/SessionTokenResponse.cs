/*
 * Defines the DataContract shape of the token endpoint's JSON reply. Its four members map
 * access_token, refresh_token, token_type and expires_in, and TorritoWrapper.Init adds expires_in
 * as seconds to the current time.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.Torrito
{
    [DataContract()]
    public class SessionTokenResponse
    {
        [DataMember(Name = "access_token")]
        public string access_token { get; set; }

        [DataMember(Name = "refresh_token")]
        public string refresh_token { get; set; }

        [DataMember(Name = "token_type")]
        public string token_type { get; set; }

        [DataMember(Name = "expires_in")]
        public int expires_in { get; set; }
    }
}
