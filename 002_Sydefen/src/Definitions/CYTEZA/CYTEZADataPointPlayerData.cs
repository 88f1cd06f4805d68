using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The data point player's steps, found by their number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class CYTEZADataPointPlayerData : ICloneable
    {
        private readonly List<string> _Keys = new List<string>();
        private readonly Dictionary<string, CYTEZADataPointPlayerEntry> _Entries = new Dictionary<string, CYTEZADataPointPlayerEntry>();

        public int Count
        {
            get { return _Keys.Count; }
        }

        public List<CYTEZADataPointPlayerEntry> Values
        {
            get { return _Keys.ConvertAll(k => _Entries[k]); }
        }

        public void Add(string key, CYTEZADataPointPlayerEntry entry)
        {
            _Entries.Add(key, entry);
            _Keys.Add(key);
        }

        public void Clear()
        {
            _Entries.Clear();
            _Keys.Clear();
        }

        /// <summary>Adds the steps of the other data (the same step objects) under their keys.</summary>
        public void CopyFrom(CYTEZADataPointPlayerData other)
        {
            foreach (string key in other._Keys)
            {
                this[key] = other._Entries[key];
            }
        }

        public CYTEZADataPointPlayerEntry this[string key]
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

        public object Clone()
        {
            CYTEZADataPointPlayerData copy = new CYTEZADataPointPlayerData();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
