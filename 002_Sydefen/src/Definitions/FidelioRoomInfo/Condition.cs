using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// One comparison of a query: the field, the operation and the value (dates as dd.MM.yyyy).
    /// </summary>
    public class Condition
    {
        public Condition()
        {
        }

        public Condition(string field, ConditionOperations operation, string value)
        {
            Field = field;
            Operation = operation;
            Value = value;
        }

        [XmlAttribute]
        public string Field { get; set; }

        [XmlAttribute]
        public ConditionOperations Operation { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
