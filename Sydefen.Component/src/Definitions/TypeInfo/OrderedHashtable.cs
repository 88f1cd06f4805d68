using System.Collections.Generic;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// Lists of values under keys that keep the order in which the keys were first used (the groups of
    /// a sort order, each with its properties in order).
    /// </summary>
    public class OrderedHashtable<T>
    {
        private readonly List<string> _KeyOrder = new List<string>();
        private readonly Dictionary<string, List<T>> _Lists = new Dictionary<string, List<T>>();

        /// <summary>
        /// Appends the value to the list of the key; a new key goes after the known ones.
        /// </summary>
        public void Add(string sKey, T value)
        {
            List<T> list;
            if (!_Lists.TryGetValue(sKey, out list))
            {
                list = new List<T>();
                _Lists.Add(sKey, list);
                _KeyOrder.Add(sKey);
            }
            list.Add(value);
        }

        public List<string> GetKeyOrder()
        {
            return _KeyOrder;
        }

        /// <summary>
        /// The values of the key in the order they were added; an empty list for an unknown key.
        /// </summary>
        public List<T> GetList(string sKey)
        {
            List<T> list;
            return _Lists.TryGetValue(sKey, out list) ? list : new List<T>();
        }

        public void Clear()
        {
            _KeyOrder.Clear();
            _Lists.Clear();
        }
    }
}
