using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Linq;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// Maps messages of some versions ("v1", "v2", "v3", comma separated, or "*") and one command
    /// ("GET", "SET", "GETNEXT", "GETBULK", "TRAPV1", "TRAPV2", "INFORM" or "*") to a handler.
    /// </summary>
    public sealed class HandlerMapping
    {
        private readonly string[] _versions;
        private readonly string _command;

        public HandlerMapping(string version, string command, IMessageHandler handler)
        {
            _versions = version.Split(',').Select(v => v.Trim().ToUpperInvariant()).ToArray();
            _command = command.ToUpperInvariant();
            Handler = handler;
        }

        public IMessageHandler Handler { get; }

        public bool CanHandle(ISnmpMessage message)
        {
            return VersionMatched(message.Version) && CommandMatched(message.Pdu().TypeCode);
        }

        private bool VersionMatched(VersionCode version)
        {
            string name = version == VersionCode.V1 ? "V1" : version == VersionCode.V2 ? "V2" : "V3";
            return _versions.Contains("*") || _versions.Contains(name);
        }

        private bool CommandMatched(SnmpType type)
        {
            switch (_command)
            {
                case "*": return true;
                case "GET": return type == SnmpType.GetRequestPdu;
                case "SET": return type == SnmpType.SetRequestPdu;
                case "GETNEXT": return type == SnmpType.GetNextRequestPdu;
                case "GETBULK": return type == SnmpType.GetBulkRequestPdu;
                case "TRAPV1": return type == SnmpType.TrapV1Pdu;
                case "TRAPV2": return type == SnmpType.TrapV2Pdu;
                case "INFORM": return type == SnmpType.InformRequestPdu;
                default: throw new ArgumentException("Unknown command " + _command + ".");
            }
        }
    }
}
