using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Nanoleaf
{
    /// <summary>
    /// An effect stored on the controller, by its name: it can be triggered, and whether it is the
    /// selected one is shown. The last values sent are kept for change checks.
    /// </summary>
    [Serializable]
    public class Effect : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues;

        /// <summary>
        /// True when the value of the given name differs from the last one kept (or none was
        /// kept); the value is kept.
        /// </summary>
        public bool ValueChanged(string valueName, object value)
        {
            if (_LastValues == null)
            {
                _LastValues = new Dictionary<string, object>();
            }
            object last;
            bool changed = !_LastValues.TryGetValue(valueName, out last) || !Equals(last, value);
            _LastValues[valueName] = value;
            return changed;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Name = ((Effect)isc).Name;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            Effect clone = (Effect)MemberwiseClone();
            clone._LastValues = null;
            return clone;
        }
    }
}
