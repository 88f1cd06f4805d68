// Stand-in for SharpSnmpLib (Lextm.SharpSnmpLib): protocol data units (RFC 3416 and the v1 trap PDU of RFC 1157).
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Lextm.SharpSnmpLib
{
    public interface ISnmpPdu : ISnmpData
    {
        Integer32 RequestId { get; }
        Integer32 ErrorStatus { get; }
        Integer32 ErrorIndex { get; }
        IList<Variable> Variables { get; }
    }

    /// <summary>Any PDU but the v1 trap: request id, error status, error index (for GetBulk: non-repeaters and
    /// max-repetitions), variable bindings.</summary>
    public sealed class SnmpPdu : ISnmpPdu
    {
        public SnmpPdu(SnmpType typeCode, int requestId, int errorStatus, int errorIndex, IList<Variable> variables)
        {
            TypeCode = typeCode;
            RequestId = new Integer32(requestId);
            ErrorStatus = new Integer32(errorStatus);
            ErrorIndex = new Integer32(errorIndex);
            Variables = variables ?? new List<Variable>();
        }

        public SnmpType TypeCode { get; private set; }
        public Integer32 RequestId { get; private set; }
        public Integer32 ErrorStatus { get; private set; }
        public Integer32 ErrorIndex { get; private set; }
        public IList<Variable> Variables { get; private set; }

        public void AppendBytesTo(Stream stream)
        {
            var content = new MemoryStream();
            RequestId.AppendBytesTo(content);
            ErrorStatus.AppendBytesTo(content);
            ErrorIndex.AppendBytesTo(content);
            Variable.Transform(Variables).AppendBytesTo(content);
            Ber.WriteTlv(stream, (int)TypeCode, content.ToArray());
        }

        internal static ISnmpPdu Decode(SnmpType type, byte[] content)
        {
            var items = new Sequence(content);
            if (type == SnmpType.TrapV1Pdu)
                return new TrapV1Pdu((ObjectIdentifier)items[0], ((IP)items[1]).ToIPAddress(), (GenericCode)((Integer32)items[2]).ToInt32(),
                    ((Integer32)items[3]).ToInt32(), ((TimeTicks)items[4]).ToUInt32(), Variable.Transform((Sequence)items[5]));
            return new SnmpPdu(type, ((Integer32)items[0]).ToInt32(), ((Integer32)items[1]).ToInt32(), ((Integer32)items[2]).ToInt32(),
                Variable.Transform((Sequence)items[3]));
        }
    }

    /// <summary>The v1 trap PDU: enterprise, agent address, generic and specific code, time stamp, bindings.</summary>
    public sealed class TrapV1Pdu : ISnmpPdu
    {
        public TrapV1Pdu(ObjectIdentifier enterprise, IPAddress agentAddress, GenericCode generic, int specific, uint timeStamp, IList<Variable> variables)
        {
            Enterprise = enterprise;
            AgentAddress = agentAddress;
            Generic = generic;
            Specific = specific;
            TimeStamp = timeStamp;
            Variables = variables ?? new List<Variable>();
        }

        public SnmpType TypeCode { get { return SnmpType.TrapV1Pdu; } }
        public ObjectIdentifier Enterprise { get; private set; }
        public IPAddress AgentAddress { get; private set; }
        public GenericCode Generic { get; private set; }
        public int Specific { get; private set; }
        public uint TimeStamp { get; private set; }
        public IList<Variable> Variables { get; private set; }
        public Integer32 RequestId { get { return new Integer32(0); } }
        public Integer32 ErrorStatus { get { return new Integer32(0); } }
        public Integer32 ErrorIndex { get { return new Integer32(0); } }

        public void AppendBytesTo(Stream stream)
        {
            var content = new MemoryStream();
            Enterprise.AppendBytesTo(content);
            new IP(AgentAddress).AppendBytesTo(content);
            new Integer32((int)Generic).AppendBytesTo(content);
            new Integer32(Specific).AppendBytesTo(content);
            new TimeTicks(TimeStamp).AppendBytesTo(content);
            Variable.Transform(Variables).AppendBytesTo(content);
            Ber.WriteTlv(stream, (int)TypeCode, content.ToArray());
        }
    }
}
