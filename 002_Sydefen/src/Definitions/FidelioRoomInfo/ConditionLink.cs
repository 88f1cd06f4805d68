using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The link of a condition to the next one: the operator and the rest of the chain.
    /// </summary>
    public class ConditionLink
    {
        public ConditionLink()
        {
        }

        public ConditionLink(ConditionLinkOperators linkOperator, ComplexCondition next)
        {
            Operator = linkOperator;
            Next = next;
        }

        [XmlAttribute]
        public ConditionLinkOperators Operator { get; set; }

        [XmlElement("ComplexCondition")]
        public ComplexCondition Next { get; set; }
    }
}
