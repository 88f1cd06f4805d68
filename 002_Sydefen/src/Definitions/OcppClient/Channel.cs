using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// A register of the charger the OCPP client reads or writes over Modbus, or a group of them:
    /// a group (a root: "System", "Connector 1", ...) has ParentId -1, a register names its group's
    /// ID. Address 65535 marks a channel without register (it gets data points only). Factor
    /// scales the raw value; ExternalDecoder adds a "Name*" data point for a value decoded outside;
    /// UserRegister marks a register the user added (only those may be renamed).
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }
        public int ParentId { get; set; } = -1;
        public ushort Address { get; set; } = 65535;
        public int Count { get; set; } = 1;
        public ModbusFunction Function { get; set; } = ModbusFunction.ReadHoldingRegisters;
        public ModbusValueTypes ValueType { get; set; } = ModbusValueTypes.MODBUS_UINT16_BA;
        public double Factor { get; set; } = 1;
        public double Offset { get; set; }
        public bool ExternalDecoder { get; set; }
        public bool UserRegister { get; set; }
        public bool StaticRegister { get; set; }
        public DataPointValue DefaultValue { get; set; }

        /// <summary>
        /// The register as the Modbus side sees it; its value type decides the data point's type.
        /// </summary>
        private ModbusChannel ToModbusChannel()
        {
            return new ModbusChannel() { Count = (ushort)Math.Max(1, Count), Function = Function, ValueType = ValueType, Factor = Factor };
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        /// <summary>A scaled register gives a number; the others the type of their value.</summary>
        public override Type GetTypeSending()
        {
            return Factor != 1 ? typeof(double) : ToModbusChannel().GetTypeSending();
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { GetTypeSending() };
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel c = (Channel)isc;
            Name = c.Name;
            ID = c.ID;
            ParentId = c.ParentId;
            Address = c.Address;
            Count = c.Count;
            Function = c.Function;
            ValueType = c.ValueType;
            Factor = c.Factor;
            Offset = c.Offset;
            ExternalDecoder = c.ExternalDecoder;
            UserRegister = c.UserRegister;
            StaticRegister = c.StaticRegister;
            DefaultValue = c.DefaultValue == null ? null : (DataPointValue)c.DefaultValue.Clone();
        }

        public object Clone()
        {
            Channel c = new Channel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
