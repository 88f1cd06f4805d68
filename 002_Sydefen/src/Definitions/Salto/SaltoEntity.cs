using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// An object of the Salto system (EntityId, its kind) the component follows, with the zones,
    /// locations, functions and doors it belongs to. Its key in the list is its ID as text; the
    /// shared properties of an enterable one (its access events, the access data exports) are made
    /// by the component, named "entity name#suffix".
    /// </summary>
    [Serializable]
    public class SaltoEntity : SharedPropertyCandidateEntry
    {
        [NonSerialized]
        private Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        public int ID { get; set; }

        public string EntityId { get; set; } = string.Empty;

        public Entities Type { get; set; }

        public List<string> Zones { get; set; } = new List<string>();

        public List<string> Locations { get; set; } = new List<string>();

        public List<string> Functions { get; set; } = new List<string>();

        public List<string> Doors { get; set; } = new List<string>();

        /// <summary>
        /// True for the kinds a person passes (doors, cabinets, turnstiles, garages, exit devices).
        /// </summary>
        public bool IsEnterableObjectType()
        {
            switch (Type)
            {
                case Entities.Door:
                case Entities.Cabinet:
                case Entities.Turnstile:
                case Entities.Garage:
                case Entities.ExitDevice:
                    return true;
                default:
                    return false;
            }
        }

        public string GetEntitySpNameFromChannelName(string resKeySuffix)
        {
            return HelperFunctions.GetEntitySpNameFromChannelName(this, resKeySuffix);
        }

        /// <summary>
        /// True when the value differs from the last one given under this key (or is the first);
        /// the value is kept as the last one.
        /// </summary>
        public bool ValueChanged(string key, object value)
        {
            if (_LastValues == null)
            {
                _LastValues = new Dictionary<string, object>();
            }
            object last;
            bool changed = !_LastValues.TryGetValue(key, out last) || !Equals(last, value);
            _LastValues[key] = value;
            return changed;
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SaltoEntity other = (SaltoEntity)isc;
            Name = other.Name;
            ID = other.ID;
            EntityId = other.EntityId;
            Type = other.Type;
            Zones = new List<string>(other.Zones);
            Locations = new List<string>(other.Locations);
            Functions = new List<string>(other.Functions);
            Doors = new List<string>(other.Doors);
        }

        public SaltoEntity Clone()
        {
            SaltoEntity clone = new SaltoEntity();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
