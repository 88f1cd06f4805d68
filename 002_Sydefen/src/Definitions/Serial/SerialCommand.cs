using System;
using System.Xml.Serialization;
using Sydefen.Definitions.DataFilter;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// A command of the serial component: the text or hex bytes it sends and, when HasAnswer is
    /// set, how the reply is filtered (FilterType, FilterExpression), matched (Condition, then
    /// Substitution is the value) and converted (DataType) for its response point. Its key in the
    /// list is its ID as text.
    /// </summary>
    [Serializable]
    public class SerialCommand : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Command { get; set; } = string.Empty;

        public SerialCommandType CommandType { get; set; } = SerialCommandType.ascii;

        public bool HasAnswer { get; set; }

        public FilterTypes FilterType { get; set; } = FilterTypes.Like;

        public string FilterExpression { get; set; } = string.Empty;

        public string Condition { get; set; } = string.Empty;

        public string Substitution { get; set; } = string.Empty;

        public bool CyclicTrigger { get; set; }

        [XmlIgnore]
        public Type DataType { get; set; } = typeof(string);

        /// <summary>
        /// DataType as the saved solution keeps it (the assembly-qualified type name).
        /// </summary>
        public string DataTypeName
        {
            get { return DataType?.AssemblyQualifiedName; }
            set { DataType = string.IsNullOrEmpty(value) ? null : Type.GetType(value); }
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SerialCommand other = (SerialCommand)isc;
            Name = other.Name;
            ID = other.ID;
            Command = other.Command;
            CommandType = other.CommandType;
            HasAnswer = other.HasAnswer;
            FilterType = other.FilterType;
            FilterExpression = other.FilterExpression;
            Condition = other.Condition;
            Substitution = other.Substitution;
            CyclicTrigger = other.CyclicTrigger;
            DataType = other.DataType;
        }

        /// <summary>
        /// The response point sends the reply converted to DataType.
        /// </summary>
        public override Type GetTypeSending()
        {
            return DataType;
        }

        /// <summary>
        /// The command point takes any value as its trigger.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            SerialCommand clone = new SerialCommand();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }

        /// <summary>
        /// The editor sorts commands by their name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
