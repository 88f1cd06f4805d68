using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// A candidate list whose entries are found by their identifier as text (mostly the entry's
    /// name) and are kept in the order they were added (the order the editor shows and the
    /// components walk them). Base of the per-technology channel and output lists.
    /// </summary>
    [Serializable]
    public class SharedPropertyCandidateDictionary<T> : ISharedPropertyCandidateList, IEnumerable<T>
        where T : class, ISharedPropertyCandidate
    {
        #region Attributes
        private readonly List<string> _Keys = new List<string>();
        private readonly Dictionary<string, T> _Entries = new Dictionary<string, T>();
        #endregion Attributes

        #region Properties
        public T this[string key]
        {
            get { return _Entries[key]; }
            set
            {
                if (!_Entries.ContainsKey(key))
                {
                    _Keys.Add(key);
                }
                _Entries[key] = value;
            }
        }

        public int Count
        {
            get { return _Keys.Count; }
        }

        public List<string> Keys
        {
            get { return new List<string>(_Keys); }
        }

        public List<T> Values
        {
            get { return _Keys.ConvertAll(k => _Entries[k]); }
        }
        #endregion Properties

        #region Methods
        public void Add(string key, T value)
        {
            _Entries.Add(key, value);
            _Keys.Add(key);
        }

        public bool Contains(string key)
        {
            return key != null && _Entries.ContainsKey(key);
        }

        public bool ContainsKey(string key)
        {
            return Contains(key);
        }

        public bool TryGetValue(string key, out T value)
        {
            value = null;
            return key != null && _Entries.TryGetValue(key, out value);
        }

        public void Remove(string key)
        {
            if (_Entries.Remove(key))
            {
                _Keys.Remove(key);
            }
        }

        public void Clear()
        {
            _Entries.Clear();
            _Keys.Clear();
        }

        /// <summary>
        /// Adds an entry under its identifier (the XmlSerializer fills a saved list this way).
        /// </summary>
        public void Add(T value)
        {
            AddCandidate(value);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Makes this list the new one: entries the new list lacks are removed (removed is called
        /// with each first), and for each entry of the new list updated is called with it and the
        /// entry of the same identifier this list had (null for a new one) before the new entry
        /// takes its place. The order becomes the new list's.
        /// </summary>
        public void UpdatePropertyList(SharedPropertyCandidateDictionary<T> newList, Action<T> removed, Action<T, T> updated)
        {
            foreach (string key in Keys)
            {
                if (!newList.Contains(key))
                {
                    if (removed != null)
                    {
                        removed(_Entries[key]);
                    }
                    Remove(key);
                }
            }
            Dictionary<string, T> old = new Dictionary<string, T>(_Entries);
            Clear();
            foreach (string key in newList.Keys)
            {
                T entry = newList[key];
                T oldEntry;
                old.TryGetValue(key, out oldEntry);
                if (updated != null)
                {
                    updated(entry, oldEntry);
                }
                Add(key, entry);
            }
        }
        #endregion Methods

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
            T entry;
            TryGetValue(Convert.ToString(candidate.GetIdentifier()), out entry);
            return entry;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion ISharedPropertyCandidateList
    }
}
