/*
 * Wraps a non-generic Hashtable with typed keys and class-typed elements, stamping the current
 * time on Keys, Add and Get, while Remove resets the stamp to DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.Editor.UI.Pages
{
    public class AccessTimeHashtable<TKey, TElement> where TKey : struct where TElement : class
    {
        private System.Collections.Hashtable _Elements = new System.Collections.Hashtable();

        DateTime _LastAccess = DateTime.MinValue;

        public bool ContainsKey(TKey key)
        {
            return _Elements.ContainsKey(key);
        }

        public int Count
        {
            get { return _Elements.Count; }
        }

        public System.Collections.IEnumerator Keys
        {
            get
            {
                _LastAccess = DateTime.Now;
                return _Elements.Keys.GetEnumerator();
            }
        }

        public void Add(TKey key, TElement elem)
        {
            _LastAccess = DateTime.Now;
            // Indexer assignment replaces an existing key's element instead of throwing, so a
            // repeated Add leaves one entry.
            _Elements[key] = elem;
        }

        public TElement Get(TKey key)
        {
            _LastAccess = DateTime.Now;
            if (_Elements.ContainsKey(key))
            {
                return _Elements[key] as TElement;
            }
            // A missing key and a key stored with a null element both return null.
            return null;
        }

        public TElement Remove(TKey key)
        {
            // The stamp is reset even when the key is absent.
            _LastAccess = DateTime.MinValue;
            if (_Elements.ContainsKey(key))
            {
                TElement t = _Elements[key] as TElement;
                _Elements.Remove(key);
                return t;
            }
            return null;
        }

    }
}
