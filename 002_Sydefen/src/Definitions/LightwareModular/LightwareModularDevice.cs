using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.LightwareModular
{
    /// <summary>
    /// A Lightware modular device (input or output endpoint) by its serial number, with the name
    /// of its data points and its address. The values it last reported are kept by key (the
    /// device's property paths), not stored.
    /// </summary>
    [Serializable]
    public class LightwareModularDevice : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _Values;

        public string Serial { get; set; } = "";

        public string IpAddress { get; set; } = "";

        public Types ProductType { get; set; } = Types.Input;

        /// <summary>
        /// The value last kept under the key; null when none.
        /// </summary>
        public object GetValue(string key)
        {
            object value = null;
            if (_Values != null)
            {
                _Values.TryGetValue(key, out value);
            }
            return value;
        }

        /// <summary>
        /// True when the value differs from the one kept under the key (or none was kept); with
        /// save the value is kept.
        /// </summary>
        public bool ValueChanged(string key, object value, bool save)
        {
            if (_Values == null)
            {
                _Values = new Dictionary<string, object>();
            }
            object last;
            bool changed = !_Values.TryGetValue(key, out last) || !Equals(last, value);
            if (save)
            {
                _Values[key] = value;
            }
            return changed;
        }

        public override object GetIdentifier()
        {
            return Serial;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            LightwareModularDevice other = (LightwareModularDevice)isc;
            Name = other.Name;
            Serial = other.Serial;
            IpAddress = other.IpAddress;
            ProductType = other.ProductType;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(byte) };
        }

        public object Clone()
        {
            LightwareModularDevice clone = (LightwareModularDevice)MemberwiseClone();
            clone._Values = null;
            return clone;
        }
    }
}
