using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// A channel of the WAGO PFC component (first version): a variable of the controller in one of
    /// its areas (ObjectType), at its Modbus Address, with its index among the variables
    /// of that area, its data type and the Modbus value kind it is coded in; a bit or byte of a
    /// register by BitIndex and ByteIndex. Bit-string types (BYTE, WORD, DWORD, QWORD) also give
    /// one data point a bit.
    /// </summary>
    [Serializable]
    public class WagoPfcChannel : SharedPropertyCandidateEntry
    {
        #region Attributes
        [NonSerialized]
        private object _LastValue;
        /// <summary>
        /// Bits of the register to write and their values (the Modbus channels' fields of the same
        /// names; the component clears them at its start).
        /// </summary>
        [NonSerialized, XmlIgnore]
        public ushort[] bitAccessWriteMasks;
        [NonSerialized, XmlIgnore]
        public ushort[] bitAccessWriteValues;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Number of the channel; its key in the channel list is the number as text.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// The Modbus address of the variable's register (of its bit in the bit areas).
        /// </summary>
        public uint Address { get; set; }
        public ObjectType ObjectType { get; set; }
        public DataType DataType { get; set; } = DataType.Word;
        public ModbusValueTypes ModbusDataType { get; set; } = ModbusValueTypes.UInt16;
        /// <summary>
        /// Index of the variable among those of its area (its register, or its bit for bit areas).
        /// </summary>
        public int TypeSpecificVariableIndex { get; set; }
        public int BitIndex { get; set; }
        public int ByteIndex { get; set; }
        /// <summary>
        /// The variable's name in the controller's program, and its comment there.
        /// </summary>
        public string VariableName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// The value last read or written (not saved).
        /// </summary>
        [XmlIgnore]
        public object LastValue { get { return _LastValue; } set { _LastValue = value; } }

        /// <summary>
        /// A written value not yet sent; with the times of the last write and the last read
        /// (Environment.TickCount) it keeps a read started before the write from replacing it.
        /// </summary>
        [NonSerialized]
        private bool _WriteRequestPending;
        [XmlIgnore]
        public bool WriteRequestPending { get { return _WriteRequestPending; } set { _WriteRequestPending = value; } }
        [NonSerialized]
        private int _LastWriteTimeStamp;
        [XmlIgnore]
        public int LastWriteTimeStamp { get { return _LastWriteTimeStamp; } set { _LastWriteTimeStamp = value; } }
        [NonSerialized]
        private int _LastReadStartTimeStamp;
        [XmlIgnore]
        public int LastReadStartTimeStamp { get { return _LastReadStartTimeStamp; } set { _LastReadStartTimeStamp = value; } }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Number of bit data points of the channel: the bits of a bit-string type, none otherwise.
        /// </summary>
        public int GetBitAccessCount()
        {
            switch (DataType)
            {
                case DataType.Byte:
                    return 8;
                case DataType.Word:
                    return 16;
                case DataType.DWord:
                    return 32;
                case DataType.QWord:
                    return 64;
                default:
                    return 0;
            }
        }

        public override Type GetTypeSending()
        {
            switch (DataType)
            {
                case DataType.Bit:
                case DataType.Bool:
                    return typeof(bool);
                case DataType.String:
                case DataType.String63:
                case DataType.Char:
                    return typeof(string);
                default:
                    return typeof(double);
            }
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { GetTypeSending() };
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            WagoPfcChannel other = (WagoPfcChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Address = other.Address;
            ObjectType = other.ObjectType;
            DataType = other.DataType;
            ModbusDataType = other.ModbusDataType;
            TypeSpecificVariableIndex = other.TypeSpecificVariableIndex;
            BitIndex = other.BitIndex;
            ByteIndex = other.ByteIndex;
            VariableName = other.VariableName;
            Description = other.Description;
        }

        /// <summary>
        /// A copy of the channel's settings with its shared property's ID (not its value).
        /// </summary>
        public object Clone()
        {
            WagoPfcChannel c = new WagoPfcChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }
        #endregion Methods
    }
}
