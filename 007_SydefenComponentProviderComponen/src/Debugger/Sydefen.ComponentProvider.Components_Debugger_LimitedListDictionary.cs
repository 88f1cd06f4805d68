/*
 * Keeps, per string key, a list of at most maxListLength strings, dropping the oldest entry when a
 * full list gets a new value. Lists are created on first Add; GetValues returns the stored list
 * itself for known keys, so caller changes show in it.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Debugger
{
    internal class LimitedListDictionary
    {
        private int maxListLength;
        private Dictionary<string, List<string>> dictionary;

        public LimitedListDictionary(int maxListLength)
        {
            this.maxListLength = maxListLength;
            this.dictionary = new Dictionary<string, List<string>>();
        }

        public bool ContainsKey(string key)
        {
            return this.dictionary.ContainsKey(key);
        }

        public void Add(string key, string value)
        {
            if (!this.dictionary.ContainsKey(key))
            {
                this.dictionary[key] = new List<string>();
            }

            List<string> list = this.dictionary[key];
            // With a limit of 3 and [a,b,c], adding d removes a, giving [b,c,d].
            if (list.Count >= this.maxListLength)
            {
                list.RemoveAt(0);
            }

            list.Add(value);
        }

        public List<string> GetValues(string key)
        {
            if (!this.dictionary.ContainsKey(key))
            {
                return new List<string>();
            }

            return this.dictionary[key];
        }

        public List<string> GetAllKeys()
        {
            return new List<string>(this.dictionary.Keys);
        }

        /// <summary>
        /// The key stays, so ContainsKey and GetAllKeys still report it.
        /// </summary>
        public void ClearValues(string key)
        {
            if (this.dictionary.ContainsKey(key))
            {
                this.dictionary[key].Clear();
            }
        }
    }
}
