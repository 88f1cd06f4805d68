using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The shared ObjectStore is passed alongside the context, so handlers read and write objects
    /// through it.
    /// </summary>
    public interface IMessageHandler
    {
        /// <summary>Handles an <see cref="T:Lextm.SharpSnmpLib.Messaging.ISnmpMessage" />.</summary>
        /// <param name="context">Context.</param>
        /// <param name="store">Object store.</param>
        void Handle(ISnmpContext context, ObjectStore store);
    }
}
