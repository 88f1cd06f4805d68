using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Sydefen.Definitions.Serialization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A hashtable with string keys that can be stored as XML (a runtime value of a component): each
    /// value is kept as its XML text together with its type name.
    /// </summary>
    [Serializable]
    public class SerializableHashTable
    {
        #region Properties
        public List<SerializableHashTableEntry> Entries { get; set; } = new List<SerializableHashTableEntry>();
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Takes the entries of the table; null values and values that cannot be written as XML
        /// are left out.
        /// </summary>
        public void SetData(Hashtable table)
        {
            Entries.Clear();
            foreach (DictionaryEntry entry in table)
            {
                if (entry.Value == null)
                {
                    continue;
                }
                try
                {
                    Type type = entry.Value.GetType();
                    StringWriter writer = new StringWriter();
                    XmlSerializerProvider.Singleton.GetSerializer(type).Serialize(writer, entry.Value);
                    Entries.Add(new SerializableHashTableEntry { Key = entry.Key.ToString(), TypeName = type.AssemblyQualifiedName, Value = writer.ToString() });
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("SerializableHashTable: " + entry.Key + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Puts the kept entries into the table (replacing values under the same key).
        /// </summary>
        public void GetData(Hashtable table)
        {
            foreach (SerializableHashTableEntry entry in Entries)
            {
                try
                {
                    Type type = Type.GetType(entry.TypeName, true);
                    XmlSerializer serializer = XmlSerializerProvider.Singleton.GetSerializer(type);
                    table[entry.Key] = serializer.Deserialize(new StringReader(entry.Value));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("SerializableHashTable: " + entry.Key + ": " + ex.Message);
                }
            }
        }
        #endregion Public methods
    }
}
