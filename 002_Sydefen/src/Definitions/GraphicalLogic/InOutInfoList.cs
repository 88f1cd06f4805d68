using System;
using System.Collections;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The inputs or the outputs of a layout, keyed by element id; enumerating it yields the
    /// InOutInfo entries in id order.
    /// </summary>
    [Serializable]
    public class InOutInfoList : IEnumerable, ISharedPropertyCandidateList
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

        #region ISharedPropertyCandidateList

        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((ulong)candidate.GetIdentifier(), (InOutInfo)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            _infos.Remove(candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return _infos.ContainsKey(candidate.GetIdentifier());
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            return (ISharedPropertyCandidate)_infos[candidate.GetIdentifier()];
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
