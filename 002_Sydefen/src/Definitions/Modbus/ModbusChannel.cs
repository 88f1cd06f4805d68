using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// A channel of a Modbus master component: Count values of one value kind from the register
    /// Address on, of the device DeviceID, read or written by Function. It keeps the last value of
    /// each element (one value when Count is 1): a value written by the component is locked until
    /// the wrapper has sent it, so a read in between does not replace it.
    /// </summary>
    [Serializable]
    public class ModbusChannel : SharedPropertyCandidateEntry
    {
        #region Attributes
        [NonSerialized]
        private object _LastValue;
        [NonSerialized]
        private bool _ValueLocked;
        [NonSerialized]
        private bool[] _ValueKnown;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Number of the channel; its key in the channel list is the number as text.
        /// </summary>
        public long ID { get; set; }
        public byte DeviceID { get; set; } = 1;
        public ushort Address { get; set; }
        public ushort Count { get; set; } = 1;
        public ModbusFunction Function { get; set; } = ModbusFunction.ReadHoldingRegisters;
        public ModbusValueTypes ValueType { get; set; } = ModbusValueTypes.MODBUS_UINT16_BA;
        public double Factor { get; set; } = 1;
        public double Offset { get; set; }
        /// <summary>
        /// The unit text sent on the channel's unit points.
        /// </summary>
        public string Unit { get; set; } = string.Empty;
        public double MinValidValue { get; set; }
        public double MaxValidValue { get; set; }
        /// <summary>
        /// The channel is read once, not with the cyclic update.
        /// </summary>
        public bool StaticRegister { get; set; }
        /// <summary>
        /// On a read error the outputs get null.
        /// </summary>
        public bool NullOnReadError { get; set; }
        /// <summary>
        /// A change of one element writes all elements of the channel.
        /// </summary>
        public bool TriggerWriteAll { get; set; }

        /// <summary>
        /// Whether the last read value was within MinValidValue..MaxValidValue.
        /// </summary>
        [field: NonSerialized]
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Per element: whether a shared property of it is linked (set when the component starts).
        /// </summary>
        [field: NonSerialized]
        public bool[] RegisterUsedFlags { get; set; }

        [field: NonSerialized]
        public ushort[] bitAccessWriteMasks;
        [field: NonSerialized]
        public ushort[] bitAccessWriteValues;

        /// <summary>
        /// The last value: one value, or an object[] of Count elements.
        /// </summary>
        public object LastValue
        {
            get { return _LastValue; }
            set
            {
                _LastValue = value;
                _ValueLocked = false;
                _ValueKnown = null;
            }
        }
        #endregion Properties

        #region Methods
        public object GetLastValue(int index = -1)
        {
            object value = _LastValue;
            if (index < 0)
            {
                return value;
            }
            object[] values = value as object[];
            if (values != null)
            {
                return index < values.Length ? values[index] : null;
            }
            return index == 0 ? value : null;
        }

        /// <summary>
        /// Sets the value of the element index as a read does (the Modbus TCP/UDP components' form).
        /// </summary>
        public void SetLastValue(object value, int index)
        {
            SetLastValue(value, index, false);
        }

        /// <summary>
        /// Sets the value of the element index (the whole value for -1). lockValue keeps it from
        /// being replaced by a read until UnlockValue; a read while locked is not taken.
        /// </summary>
        public void SetLastValue(object value, int index, bool lockValue)
        {
            lock (this)
            {
                if (_ValueLocked && !lockValue)
                {
                    return;
                }
                if (index < 0 || Count <= 1)
                {
                    _LastValue = value;
                }
                else
                {
                    object[] values = _LastValue as object[];
                    if (values == null || values.Length != Count)
                    {
                        object[] grown = new object[Count];
                        if (values != null)
                        {
                            Array.Copy(values, grown, Math.Min(values.Length, grown.Length));
                        }
                        values = grown;
                    }
                    if (index < values.Length)
                    {
                        values[index] = value;
                    }
                    _LastValue = values;
                }
                if (lockValue)
                {
                    _ValueLocked = true;
                }
            }
        }

        public void UnlockValue()
        {
            _ValueLocked = false;
        }

        public bool IsValueLocked()
        {
            return _ValueLocked;
        }

        public bool IsValueKnown(int index)
        {
            bool[] known = _ValueKnown;
            return known != null && index >= 0 && index < known.Length && known[index];
        }

        public void SetValueKnown(int index)
        {
            if (_ValueKnown == null || _ValueKnown.Length != Math.Max((int)Count, 1))
            {
                _ValueKnown = new bool[Math.Max((int)Count, 1)];
            }
            if (index >= 0 && index < _ValueKnown.Length)
            {
                _ValueKnown[index] = true;
            }
        }

        /// <summary>
        /// Whether element index has a linked shared property (all are, before the flags are set).
        /// </summary>
        public bool IsRegisterUsed(int index)
        {
            bool[] flags = RegisterUsedFlags;
            return flags == null || index >= flags.Length || flags[index];
        }

        /// <summary>
        /// The channel reads or writes single bits of registers.
        /// </summary>
        public virtual bool IsBitAccess()
        {
            return Function == ModbusFunction.BIT_ACCESS_INPUT_READ
                || Function == ModbusFunction.BIT_ACCESS_IO_WRITE
                || Function == ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE
                || Function == ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess;
        }

        public Type GetTypeSendingFactor()
        {
            return typeof(double);
        }

        public Type[] GetTypeReceivingFactor()
        {
            return new Type[] { typeof(double) };
        }
        #endregion Methods

        #region SharedPropertyCandidateEntry
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override Type GetTypeSending()
        {
            if (IsBitAccess())
            {
                return typeof(bool);
            }
            switch (ValueType)
            {
                case ModbusValueTypes.BOOLEAN:
                    return typeof(bool);
                case ModbusValueTypes.MODBUS_STRING:
                case ModbusValueTypes.MODBUS_PACKED_STRING:
                case ModbusValueTypes.String:
                case ModbusValueTypes.StringASCII:
                case ModbusValueTypes.StringSw:
                case ModbusValueTypes.StringUTF16:
                case ModbusValueTypes.Json:
                case ModbusValueTypes.ePlcDintArray:
                case ModbusValueTypes.ePlcRealArray:
                    return typeof(string);
                case ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME:
                case ModbusValueTypes.MODBUS_UINT64_DCBA_DATE_TIME:
                case ModbusValueTypes.DateTime:
                case ModbusValueTypes.GMTTimeUnixStamp:
                case ModbusValueTypes.LocalTimeUnixStamp:
                    return typeof(DateTime);
                default:
                    return typeof(double);
            }
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { GetTypeSending() };
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ModbusChannel other = (ModbusChannel)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceID = other.DeviceID;
            Address = other.Address;
            Count = other.Count;
            Function = other.Function;
            ValueType = other.ValueType;
            Factor = other.Factor;
            Offset = other.Offset;
            Unit = other.Unit;
            MinValidValue = other.MinValidValue;
            MaxValidValue = other.MaxValidValue;
            StaticRegister = other.StaticRegister;
            NullOnReadError = other.NullOnReadError;
            TriggerWriteAll = other.TriggerWriteAll;
        }
        #endregion SharedPropertyCandidateEntry

        /// <summary>
        /// A copy of the channel's settings with its shared property's ID (not its values).
        /// </summary>
        public virtual object Clone()
        {
            ModbusChannel c = (ModbusChannel)Activator.CreateInstance(GetType());
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }
    }
}
