using Lextm.SharpSnmpLib;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Lets in v3 messages: their user, digest and encryption were already checked against the
    /// listener's user registry when they were decoded.
    /// </summary>
    public sealed class Version3MembershipProvider : IMembershipProvider
    {
        public bool AuthenticateRequest(ISnmpContext context)
        {
            return context.Request.Version == VersionCode.V3;
        }
    }
}
