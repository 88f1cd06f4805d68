using Lextm.SharpSnmpLib;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// MatchGet needs an exact identifier. MatchGetNext returns the object following id, as an SNMP
    /// GETNEXT walk requires.
    /// </summary>
    public interface ISnmpObject
    {
        /// <summary>Gets the Object that matches the next identity.</summary>
        /// <param name="id">Object identity.</param>
        ScalarObject MatchGetNext(ObjectIdentifier id);

        /// <summary>Gets the Object that matches the identity.</summary>
        /// <param name="id">Object identity.</param>
        ScalarObject MatchGet(ObjectIdentifier id);
    }
}
