using Sydefen.ComponentUtils.OCPP.V16.Core;

namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// One id tag of a station's local authorization list (ChargePoint.GetLocalAuthorizationList).
    /// </summary>
    public class AuthorizationListEntry
    {
        public string idTag;

        public IdTagInfoEntry idTagInfo;

        /// <summary>
        /// The id tag's state in the list.
        /// </summary>
        public class IdTagInfoEntry
        {
            public AuthorizationStatus status;
        }
    }
}
