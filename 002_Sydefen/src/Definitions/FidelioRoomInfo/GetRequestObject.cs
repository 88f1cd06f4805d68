using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// A query posted to the room info interface: its number (the reply carries it back), the
    /// login, what is asked for, the condition chain and the fields wanted in each row.
    /// </summary>
    [XmlRoot("GetRequest")]
    public class GetRequestObject
    {
        public GetRequestObject()
        {
        }

        public GetRequestObject(int id, string user, string password, QueryTypes queryType, ComplexCondition condition, List<string> fields)
        {
            Id = id;
            User = user;
            Password = password;
            QueryType = queryType;
            Condition = condition;
            Fields = fields;
        }

        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string User { get; set; }

        [XmlAttribute]
        public string Password { get; set; }

        public QueryTypes QueryType { get; set; }

        public ComplexCondition Condition { get; set; }

        [XmlArray("Fields")]
        [XmlArrayItem("Field")]
        public List<string> Fields { get; set; } = new List<string>();
    }
}
