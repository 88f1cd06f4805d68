using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// A program of the central unit, by its ise id: it can be (de)activated and triggered, its
    /// active state is shown. Whether it is visible is known after the first read of the programs
    /// (not stored), as is the active state last sent.
    /// </summary>
    [Serializable]
    public class HomematicProgram : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private bool _HasActive;
        [NonSerialized]
        private object _LastActive;
        [NonSerialized]
        private bool? _Visible;

        public int ID { get; set; }

        public string IseId { get; set; } = "";

        public string Description { get; set; } = "";

        public bool? Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public bool ActiveChanged(object active)
        {
            bool changed = !_HasActive || !Equals(_LastActive, active);
            _HasActive = true;
            _LastActive = active;
            return changed;
        }

        public override object GetIdentifier()
        {
            return IseId;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            HomematicProgram other = (HomematicProgram)isc;
            ID = other.ID;
            Name = other.Name;
            IseId = other.IseId;
            Description = other.Description;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool), typeof(object) };
        }

        public object Clone()
        {
            HomematicProgram clone = (HomematicProgram)MemberwiseClone();
            clone._HasActive = false;
            clone._LastActive = null;
            return clone;
        }
    }
}
