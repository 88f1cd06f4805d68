using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// A system variable of the central unit, by its ID: its value is sent in the type of its
    /// value type, on the given trigger condition. The value last sent is kept (not stored).
    /// </summary>
    [Serializable]
    public class HomematicSystemVariable : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private bool _HasValue;
        [NonSerialized]
        private object _LastValue;

        public int ID { get; set; }

        public string IseId { get; set; } = "";

        public string DataType { get; set; } = "";

        public string Unit { get; set; } = "";

        public TriggerCondition TriggerCondition { get; set; } = TriggerCondition.Change;

        /// <summary>
        /// True when the value is to be sent: it differs from the one last kept (or none was kept)
        /// and, for a numeric or bool value under Rising or Falling, it went up or down. The value
        /// is kept.
        /// </summary>
        public bool ValueChanged(object value)
        {
            bool changed = !_HasValue || !Equals(_LastValue, value);
            if (changed && _HasValue && TriggerCondition != TriggerCondition.Change && _LastValue != null && value != null)
            {
                try
                {
                    double last = Convert.ToDouble(_LastValue);
                    double now = Convert.ToDouble(value);
                    changed = TriggerCondition == TriggerCondition.Rising ? now > last : now < last;
                }
                catch (Exception)
                {
                }
            }
            _HasValue = true;
            _LastValue = value;
            return changed;
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HomematicSystemVariable other = (HomematicSystemVariable)isc;
            ID = other.ID;
            Name = other.Name;
            IseId = other.IseId;
            DataType = other.DataType;
            Unit = other.Unit;
            TriggerCondition = other.TriggerCondition;
        }

        public override Type GetTypeSending()
        {
            return HomematicValueTypes.GetType(DataType) ?? typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            HomematicSystemVariable clone = (HomematicSystemVariable)MemberwiseClone();
            clone._HasValue = false;
            clone._LastValue = null;
            return clone;
        }
    }
}
