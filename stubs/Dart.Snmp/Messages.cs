// Stand-in for Dart PowerSNMP (Dart.Snmp): SNMP v1/v2c messages (get, get-next, get-bulk, set, response,
// v1 trap, v2 trap, inform) and their coding: the message is a SEQUENCE of version, community and PDU, BER
// coded by the SharpSnmpLib stand-in. A v2 trap or inform carries sysUpTime.0 and snmpTrapOID.0 first; its
// Variables are the bindings after them.
using System;
using System.Collections.Generic;
using System.Linq;
using Lextm.SharpSnmpLib;

namespace Dart.Snmp
{
    [Serializable]
    public abstract class MessageBase
    {
        private static int _NextRequestId = Environment.TickCount & 0xFFFF;

        protected MessageBase()
        {
            Version = SnmpVersion.V1;
            Community = "public";
            Variables = new VariableCollection();
            Security = new Security();
            RequestId = System.Threading.Interlocked.Increment(ref _NextRequestId) & 0x7FFFFFFF;
            TimeStamp = DateTime.Now;
        }

        public SnmpVersion Version { get; set; }
        public string Community { get; set; }
        public VariableCollection Variables { get; set; }
        public Security Security { get; set; }
        public int RequestId { get; set; }
        /// <summary>Where a received message came from.</summary>
        public IPEndPoint Origin { get; set; }
        /// <summary>When the message was made or received.</summary>
        public DateTime TimeStamp { get; set; }

        internal abstract SnmpType PduType { get; }

        internal virtual ISnmpPdu ToPdu()
        {
            return new SnmpPdu(PduType, RequestId, 0, 0, ToSnmpVariables(Variables));
        }

        internal static IList<Lextm.SharpSnmpLib.Variable> ToSnmpVariables(IEnumerable<Variable> variables)
        {
            return variables.Select(v => new Lextm.SharpSnmpLib.Variable(new ObjectIdentifier(v.Id),
                (v.Value ?? new SimpleType.Null()).ToSnmpData())).ToList();
        }

        internal static VariableCollection FromSnmpVariables(IEnumerable<Lextm.SharpSnmpLib.Variable> variables)
        {
            VariableCollection list = new VariableCollection();
            list.AddRange(variables.Select(v => new Variable(v.Id.ToString(), SimpleTaggedType.FromSnmpData(v.Data))));
            return list;
        }

        /// <summary>The datagram of the message.</summary>
        public byte[] ToArray()
        {
            if (Version == SnmpVersion.V3)
                throw new NotSupportedException("SNMPv3 messages are not supported by this SNMP stand-in.");
            return new Sequence(new ISnmpData[] { new Integer32((int)Version), new Lextm.SharpSnmpLib.OctetString(Community ?? string.Empty), ToPdu() }).ToBytes();
        }

        /// <summary>The message of a received datagram.</summary>
        internal static MessageBase Parse(byte[] buffer, IPEndPoint origin)
        {
            Sequence message = (Sequence)DataFactory.CreateSnmpData(buffer);
            int version = ((Integer32)message[0]).ToInt32();
            if (version == 3)
                throw new NotSupportedException("SNMPv3 messages are not supported by this SNMP stand-in.");
            ISnmpPdu pdu = (ISnmpPdu)message[2];
            MessageBase result;
            switch (pdu.TypeCode)
            {
                case SnmpType.GetRequestPdu: result = new GetMessage(); break;
                case SnmpType.GetNextRequestPdu: result = new GetNextMessage(); break;
                case SnmpType.GetBulkRequestPdu:
                    result = new GetBulkMessage { NonRepeaters = pdu.ErrorStatus.ToInt32(), MaxRepetitions = pdu.ErrorIndex.ToInt32() };
                    break;
                case SnmpType.SetRequestPdu: result = new SetMessage(); break;
                case SnmpType.ResponsePdu:
                    result = new ResponseMessage { ErrorStatus = (ErrorStatus)pdu.ErrorStatus.ToInt32(), ErrorIndex = pdu.ErrorIndex.ToInt32() };
                    break;
                case SnmpType.TrapV1Pdu:
                    TrapV1Pdu trap = (TrapV1Pdu)pdu;
                    result = new Trap1Message
                    {
                        Enterprise = trap.Enterprise.ToString(),
                        AgentAddress = trap.AgentAddress.ToString(),
                        GenericTrap = (int)trap.Generic,
                        SpecificTrap = trap.Specific,
                        UpTime = trap.TimeStamp
                    };
                    break;
                case SnmpType.TrapV2Pdu: result = new Trap2Message(); break;
                case SnmpType.InformRequestPdu: result = new InformMessage(); break;
                default: throw new NotSupportedException("Unknown PDU type " + pdu.TypeCode);
            }
            result.Version = (SnmpVersion)version;
            result.Community = ((Lextm.SharpSnmpLib.OctetString)message[1]).ToString();
            result.RequestId = pdu.RequestId.ToInt32();
            result.Origin = origin;
            result.TimeStamp = DateTime.Now;
            result.Variables = FromSnmpVariables(pdu.Variables);
            Notification notification = result as Notification;
            if (notification != null)
                notification.TakeHeader();
            return result;
        }
    }

    /// <summary>A message that asks for a response.</summary>
    [Serializable]
    public abstract class RequestMessage : MessageBase
    {
    }

    [Serializable]
    public class GetMessage : RequestMessage
    {
        internal override SnmpType PduType { get { return SnmpType.GetRequestPdu; } }
    }

    [Serializable]
    public class GetNextMessage : RequestMessage
    {
        internal override SnmpType PduType { get { return SnmpType.GetNextRequestPdu; } }
    }

    [Serializable]
    public class GetBulkMessage : RequestMessage
    {
        public int NonRepeaters { get; set; }
        public int MaxRepetitions { get; set; } = 10;
        internal override SnmpType PduType { get { return SnmpType.GetBulkRequestPdu; } }

        internal override ISnmpPdu ToPdu()
        {
            return new SnmpPdu(PduType, RequestId, NonRepeaters, MaxRepetitions, ToSnmpVariables(Variables));
        }
    }

    [Serializable]
    public class SetMessage : RequestMessage
    {
        internal override SnmpType PduType { get { return SnmpType.SetRequestPdu; } }
    }

    [Serializable]
    public class ResponseMessage : MessageBase
    {
        public ResponseMessage() { }

        /// <summary>The response to a request: its version, community, request id and bindings.</summary>
        public ResponseMessage(RequestMessage request, User user)
        {
            Version = request.Version;
            Community = request.Community;
            RequestId = request.RequestId;
            Security.User = user ?? request.Security.User;
            foreach (Variable v in request.Variables)
                Variables.Add(new Variable(v.Id, v.Value) { Definition = v.Definition });
        }

        public ErrorStatus ErrorStatus { get; set; }
        public int ErrorIndex { get; set; }
        internal override SnmpType PduType { get { return SnmpType.ResponsePdu; } }

        internal override ISnmpPdu ToPdu()
        {
            return new SnmpPdu(PduType, RequestId, (int)ErrorStatus, ErrorIndex, ToSnmpVariables(Variables));
        }
    }

    /// <summary>A v2 notification (trap or inform): the notification's OID and the sender's uptime travel as
    /// its first two bindings.</summary>
    [Serializable]
    public abstract class Notification : RequestMessage
    {
        internal const string SysUpTimeId = "1.3.6.1.2.1.1.3.0";
        internal const string TrapOidId = "1.3.6.1.6.3.1.1.4.1.0";

        /// <summary>The notification's OID (snmpTrapOID.0).</summary>
        public string Oid { get; set; }
        /// <summary>The sender's sysUpTime in hundredths of a second.</summary>
        public uint UpTime { get; set; }

        internal override ISnmpPdu ToPdu()
        {
            List<Variable> all = new List<Variable>();
            if (!string.IsNullOrEmpty(Oid))
            {
                all.Add(new Variable(SysUpTimeId, new SimpleType.TimeTicks(UpTime)));
                all.Add(new Variable(TrapOidId, new SimpleType.ObjectId(Oid)));
            }
            all.AddRange(Variables);
            return new SnmpPdu(PduType, RequestId, 0, 0, ToSnmpVariables(all));
        }

        internal void TakeHeader()
        {
            if (Variables.Count >= 2 && Variables[0].Id == SysUpTimeId && Variables[1].Id == TrapOidId)
            {
                uint upTime;
                if (uint.TryParse(Variables[0].Value.ToString(), out upTime))
                    UpTime = upTime;
                Oid = Variables[1].Value.ToString();
                Variables.RemoveRange(0, 2);
            }
        }
    }

    [Serializable]
    public class InformMessage : Notification
    {
        internal override SnmpType PduType { get { return SnmpType.InformRequestPdu; } }
    }

    [Serializable]
    public class Trap2Message : Notification
    {
        public Trap2Message() { Version = SnmpVersion.V2C; }

        /// <summary>A v2 trap of the given notification OID (its name is only a label) and sender uptime.</summary>
        public Trap2Message(string oid, string name, uint sysUpTime) : this()
        {
            Oid = oid;
            Name = name;
            UpTime = sysUpTime;
        }

        public string Name { get; set; }
        internal override SnmpType PduType { get { return SnmpType.TrapV2Pdu; } }
    }

    /// <summary>A v1 trap: enterprise, agent address, generic and specific trap number, uptime.</summary>
    [Serializable]
    public class Trap1Message : MessageBase
    {
        public Trap1Message() { }

        public Trap1Message(string enterprise, int genericTrap, int specificTrap, uint sysUpTime)
        {
            Enterprise = enterprise;
            GenericTrap = genericTrap;
            SpecificTrap = specificTrap;
            UpTime = sysUpTime;
        }

        public string Enterprise { get; set; }
        public string AgentAddress { get; set; } = "0.0.0.0";
        public int GenericTrap { get; set; }
        public int SpecificTrap { get; set; }
        public uint UpTime { get; set; }
        internal override SnmpType PduType { get { return SnmpType.TrapV1Pdu; } }

        internal override ISnmpPdu ToPdu()
        {
            return new TrapV1Pdu(new ObjectIdentifier(Enterprise), System.Net.IPAddress.Parse(AgentAddress), (GenericCode)GenericTrap, SpecificTrap,
                UpTime, ToSnmpVariables(Variables));
        }
    }

    /// <summary>The generic v1 traps and the enterprise-specific one.</summary>
    public static class Trap1
    {
        public class coldStart : Trap1Message { public coldStart(string enterprise, uint sysUpTime) : base(enterprise, 0, 0, sysUpTime) { } }
        public class warmStart : Trap1Message { public warmStart(string enterprise, uint sysUpTime) : base(enterprise, 1, 0, sysUpTime) { } }
        public class linkDown : Trap1Message { public linkDown(string enterprise, uint sysUpTime) : base(enterprise, 2, 0, sysUpTime) { } }
        public class linkUp : Trap1Message { public linkUp(string enterprise, uint sysUpTime) : base(enterprise, 3, 0, sysUpTime) { } }
        public class SpecificTrap : Trap1Message { public SpecificTrap(int specific, string enterprise, uint sysUpTime) : base(enterprise, 6, specific, sysUpTime) { } }
    }

    /// <summary>The standard v2 traps (SNMPv2-MIB snmpTraps).</summary>
    public static class Trap2
    {
        public class coldStart : Trap2Message { public coldStart(uint sysUpTime) : base("1.3.6.1.6.3.1.1.5.1", "coldStart", sysUpTime) { } }
        public class warmStart : Trap2Message { public warmStart(uint sysUpTime) : base("1.3.6.1.6.3.1.1.5.2", "warmStart", sysUpTime) { } }
    }
}
