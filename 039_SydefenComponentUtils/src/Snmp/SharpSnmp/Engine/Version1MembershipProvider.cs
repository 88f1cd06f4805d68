using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Lets in v1 messages whose community is the write community (set requests) or the read
    /// community (all others).
    /// </summary>
    public sealed class Version1MembershipProvider : IMembershipProvider
    {
        private readonly OctetString _get;
        private readonly OctetString _set;

        public Version1MembershipProvider(OctetString getCommunity, OctetString setCommunity)
        {
            _get = getCommunity;
            _set = setCommunity;
        }

        public bool AuthenticateRequest(ISnmpContext context)
        {
            ISnmpMessage request = context.Request;
            if (request.Version != VersionCode.V1)
                return false;
            OctetString community = request.Parameters.UserName;
            return request.Pdu().TypeCode == SnmpType.SetRequestPdu ? _set.Equals(community) : _get.Equals(community);
        }
    }
}
