using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Receives the whole request context, so each implementation chooses what to record.
    /// </summary>
    public interface ILogger
    {
        /// <summary>Logging event handler.</summary>
        /// <param name="context">SNMP context.</param>
        void Log(ISnmpContext context);
    }
}
