using Lextm.SharpSnmpLib;
using System;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// The identity of the local SNMP engine: its engine id and the time it has been running.
    /// </summary>
    public sealed class EngineGroup
    {
        private readonly DateTime _start = DateTime.UtcNow;

        public EngineGroup(byte[] engineId)
        {
            EngineId = new OctetString(engineId);
        }

        public OctetString EngineId { get; }

        /// <summary>
        /// Seconds since the engine group was created.
        /// </summary>
        public int EngineTime => (int)(DateTime.UtcNow - _start).TotalSeconds;
    }
}
