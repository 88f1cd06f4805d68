using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A data filter: takes a value out of a reply (FilterType and FilterExpression) and converts
    /// it to TypeToConvert; with a Condition, the filtered text is matched against it instead and
    /// TextSubstitution is the value when it matches. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class MultiIOFilterEntry : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public MultiIOFilterTypes FilterType { get; set; }

        public string FilterExpression { get; set; } = string.Empty;

        [XmlIgnore]
        public Type TypeToConvert { get; set; } = typeof(string);

        /// <summary>
        /// TypeToConvert as the saved solution keeps it (the assembly-qualified type name).
        /// </summary>
        public string TypeToConvertName
        {
            get { return TypeToConvert?.AssemblyQualifiedName; }
            set { TypeToConvert = string.IsNullOrEmpty(value) ? null : Type.GetType(value); }
        }

        public string Condition { get; set; } = string.Empty;

        public string TextSubstitution { get; set; } = string.Empty;

        [XmlIgnore]
        public bool IsConditionActive
        {
            get { return !string.IsNullOrEmpty(Condition); }
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MultiIOFilterEntry other = (MultiIOFilterEntry)isc;
            Name = other.Name;
            ID = other.ID;
            FilterType = other.FilterType;
            FilterExpression = other.FilterExpression;
            TypeToConvert = other.TypeToConvert;
            Condition = other.Condition;
            TextSubstitution = other.TextSubstitution;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            MultiIOFilterEntry clone = new MultiIOFilterEntry();
            clone.CopyFrom(this);
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
