using System;
using System.Collections;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The inputs or the outputs of a layout, keyed by element id; enumerating it yields the
    /// InOutInfo entries in id order.
    /// </summary>
    [Serializable]
    public class InOutInfoList : IEnumerable
    {
        private SortedList _infos = new SortedList();

        /// <summary>
        /// An id that is already in the list makes Add throw.
        /// </summary>
        public void Add(ulong id, InOutInfo info)
        {
            _infos.Add(id, info);
        }

        public int Count
        {
            get { return _infos.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _infos.Values.GetEnumerator();
        }
    }
}
