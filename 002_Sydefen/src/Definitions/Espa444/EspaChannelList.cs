using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Base of the ESPA channel lists: the channels by their ID as text (the components walk the
    /// pairs or the values and look channels up by key). The saved solution keeps the channels,
    /// one element each.
    /// </summary>
    [Serializable]
    public class EspaChannelList<T> : Dictionary<string, T>, ISharedPropertyCandidateList, IXmlSerializable
        where T : class, ISharedPropertyCandidate
    {
        public EspaChannelList()
        {
        }

        protected EspaChannelList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public bool Contains(string key)
        {
            return key != null && ContainsKey(key);
        }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add(Convert.ToString(candidate.GetIdentifier()), (T)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove(Convert.ToString(candidate.GetIdentifier()));
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey(Convert.ToString(candidate.GetIdentifier()));
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            T entry;
            return TryGetValue(Convert.ToString(candidate.GetIdentifier()), out entry) ? entry : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion ISharedPropertyCandidateList

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Clear();
            CandidateListXml.ReadEntries<T>(reader, AddCandidate);
        }

        public void WriteXml(XmlWriter writer)
        {
            CandidateListXml.WriteEntries(writer, Values);
        }
        #endregion IXmlSerializable
    }
}
