using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// Base of the MultiIO lists (entries, prefix/postfixes, data filters): a dictionary of the
    /// entries by their ID as text. The saved solution keeps the entries alone, one element each;
    /// the transport type is set again by the component after loading.
    /// </summary>
    [Serializable]
    public abstract class MultiIOList<T> : DictionaryBase, ISharedPropertyCandidateList, IXmlSerializable, ICloneable
        where T : SharedPropertyCandidateEntry, ICloneable, new()
    {
        [XmlIgnore]
        public MultiIOTransportTypes TransportType { get; set; }

        public T this[string key]
        {
            get { return (T)Dictionary[key]; }
            set { Dictionary[key] = value; }
        }

        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public List<T> Values
        {
            get { return new List<T>(InnerHashtable.Values.Cast<T>()); }
        }

        public void Add(string key, T value)
        {
            Dictionary.Add(key, value);
        }

        public bool Contains(string key)
        {
            return key != null && Dictionary.Contains(key);
        }

        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// A copy of the list with copies of its entries.
        /// </summary>
        public virtual object Clone()
        {
            MultiIOList<T> clone = (MultiIOList<T>)Activator.CreateInstance(GetType());
            clone.TransportType = TransportType;
            foreach (DictionaryEntry de in InnerHashtable)
            {
                clone.Add((string)de.Key, (T)((T)de.Value).Clone());
            }
            return clone;
        }

        /// <summary>
        /// Takes over the entries of another list (the editor's data back into the property).
        /// </summary>
        public void CopyFrom(MultiIOList<T> other)
        {
            Clear();
            foreach (DictionaryEntry de in other.InnerHashtable)
            {
                Add((string)de.Key, (T)de.Value);
            }
        }

        /// <summary>
        /// The list as lines of a csv file (separator ';'): first the names of the entries'
        /// saved properties that read from text, then one line per entry with their values as invariant text;
        /// a value holding ';' or '"' is quoted.
        /// </summary>
        public string[] ToCsvFileLines()
        {
            List<System.Reflection.PropertyInfo> props = typeof(T).GetProperties()
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                            && !Attribute.IsDefined(p, typeof(XmlIgnoreAttribute))
                            && System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).CanConvertFrom(typeof(string)))
                .OrderBy(p => p.Name, StringComparer.Ordinal).ToList();
            List<string> lines = new List<string>();
            lines.Add(string.Join(";", props.Select(p => p.Name)));
            foreach (T entry in Values)
            {
                lines.Add(string.Join(";", props.Select(p => CsvValue(p.GetValue(entry, null)))));
            }
            return lines.ToArray();
        }

        [NonSerialized]
        private string[] _CsvHeader;

        /// <summary>
        /// Reads one line written by ToCsvFileLines: the first line of a section names the
        /// properties, each further one adds an entry. A value that cannot be read throws
        /// MultiIOImportException with the line number.
        /// </summary>
        public bool LoadCsvLine(string line, int lineNumber)
        {
            List<string> fields = SplitCsvLine(line);
            if (_CsvHeader == null)
            {
                _CsvHeader = fields.ToArray();
                return true;
            }
            try
            {
                T entry = new T();
                for (int i = 0; i < _CsvHeader.Length && i < fields.Count; i++)
                {
                    System.Reflection.PropertyInfo p = typeof(T).GetProperty(_CsvHeader[i]);
                    if (p != null && p.CanWrite)
                    {
                        p.SetValue(entry, System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(fields[i]), null);
                    }
                }
                AddCandidate(entry);
            }
            catch (Exception ex)
            {
                throw new MultiIOImportException("line " + lineNumber + ": " + ex.Message, ex);
            }
            return true;
        }

        internal static List<string> SplitCsvLine(string line)
        {
            List<string> fields = new List<string>();
            System.Text.StringBuilder field = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') { quoted = false; }
                    else { field.Append(c); }
                }
                else if (c == '"') { quoted = true; }
                else if (c == ';') { fields.Add(field.ToString()); field.Clear(); }
                else { field.Append(c); }
            }
            fields.Add(field.ToString());
            return fields;
        }

        internal static string CsvValue(object value)
        {
            string text = value == null ? string.Empty
                : System.ComponentModel.TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
            if (text.IndexOf(';') >= 0 || text.IndexOf('"') >= 0)
            {
                text = "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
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
            return Contains(Convert.ToString(candidate.GetIdentifier()));
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            string key = Convert.ToString(candidate.GetIdentifier());
            return Contains(key) ? this[key] : null;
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
