using System;
using System.Collections;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// The inputs of a multiconverter, by the entry's number as text.
    /// </summary>
    [Serializable]
    public class MulticonverterInputEntryList : DictionaryBase, ISharedPropertyCandidateList
    {
        /// <summary>
        /// Names the editor must not give to an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public MulticonverterInputEntry this[string key]
        {
            get { return (MulticonverterInputEntry)Dictionary[key]; }
            set { Dictionary[key] = value; }
        }

        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        public void Add(string key, MulticonverterInputEntry value)
        {
            Dictionary.Add(key, value);
        }

        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }

        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        #region ISharedPropertyCandidateList

        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((string)candidate.GetIdentifier(), (MulticonverterInputEntry)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((string)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return Dictionary.Contains(candidate.GetIdentifier());
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            return this[(string)candidate.GetIdentifier()];
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
