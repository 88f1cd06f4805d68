using System;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// An input or output element of a graphical logic layout as its host sees it: element id,
    /// data type and name. The host turns it into a shared property of the same name, which
    /// receives the values of an input and sends those of an output.
    /// </summary>
    [Serializable]
    public class InOutInfo : ISharedPropertyCandidate
    {
        private ulong _id;
        private TypeCode _dataType;
        private string _name;
        private bool _isActivator;
        private bool _isInput;
        private bool _inUse;
        private SharedPropertyID _spid;

        /// <summary>
        /// isActivator marks an activator element, which is an input that always carries a
        /// Boolean.
        /// </summary>
        public InOutInfo(ulong id, TypeCode dataType, string name, bool isActivator)
        {
            _id = id;
            _dataType = dataType;
            _name = name;
            _isActivator = isActivator;
        }

        public ulong ID
        {
            get { return _id; }
        }

        public TypeCode DataType
        {
            get { return _dataType; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsActivator
        {
            get { return _isActivator; }
        }

        /// <summary>
        /// True for the inputs of the layout, false for its outputs; set by the host when it files
        /// the entry.
        /// </summary>
        public bool IsInput
        {
            get { return _isInput; }
            set { _isInput = value; }
        }

        /// <summary>
        /// The shared property the host made for the entry.
        /// </summary>
        public SharedPropertyID SPID
        {
            get { return _spid; }
            set { _spid = value; }
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// The element id: the entry of an element keeps it when the element is renamed.
        /// </summary>
        public object GetIdentifier()
        {
            return _id;
        }

        public SharedPropertyID GetSPID()
        {
            return _spid;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            _spid = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _inUse = bInUse;
        }

        public bool GetInUse()
        {
            return _inUse;
        }

        /// <summary>
        /// Takes over name, data type and direction; the entry keeps its own shared property.
        /// </summary>
        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            InOutInfo other = (InOutInfo)isc;
            _name = other._name;
            _dataType = other._dataType;
            _isActivator = other._isActivator;
            _isInput = other._isInput;
        }

        /// <summary>
        /// An output sends the data point value of its data type; an input sends nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            return _isInput ? null : DataPointTypeOf(_dataType);
        }

        /// <summary>
        /// An input receives the data point value of its data type; an output receives nothing.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return _isInput ? new Type[] { DataPointTypeOf(_dataType) } : null;
        }

        #endregion

        /// <summary>
        /// The data point value the host converts a logic value of this type to and from.
        /// </summary>
        private static Type DataPointTypeOf(TypeCode type)
        {
            switch (type)
            {
                case TypeCode.Boolean: return typeof(DataPointBooleanValue);
                case TypeCode.Byte: return typeof(DataPoint8BitUnsignedValue);
                case TypeCode.SByte: return typeof(DataPoint8BitSignedValue);
                case TypeCode.Int16: return typeof(DataPoint2OctetSignedValue);
                case TypeCode.UInt16: return typeof(DataPoint2OctetUnsignedValue);
                case TypeCode.Int32: return typeof(DataPoint4OctetSignedValue);
                case TypeCode.UInt32: return typeof(DataPoint4OctetUnsignedValue);
                case TypeCode.Single: return typeof(DataPoint2OctetFloatValue);
                case TypeCode.Double: return typeof(DataPoint4OctetFloatValue);
                case TypeCode.Int64: return typeof(DataPoint8OctetSignedValue);
                default: return typeof(DataPointValue);
            }
        }
    }
}
