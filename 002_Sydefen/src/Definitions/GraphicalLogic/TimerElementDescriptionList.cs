using System;
using System.Collections;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The timer elements of a layout in the order they were added; the timer id identifies an
    /// entry.
    /// </summary>
    [Serializable]
    public class TimerElementDescriptionList : IEnumerable, ISharedPropertyCandidateList
    {
        private ArrayList _timers = new ArrayList();

        public void Add(TimerElementDescription timer)
        {
            _timers.Add(timer);
        }

        public int Count
        {
            get { return _timers.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _timers.GetEnumerator();
        }

        #region ISharedPropertyCandidateList

        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((TimerElementDescription)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            ISharedPropertyCandidate entry = GetCandidate(candidate);
            if (entry != null)
                _timers.Remove(entry);
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return GetCandidate(candidate) != null;
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            foreach (TimerElementDescription timer in _timers)
            {
                if (timer.GetIdentifier().Equals(candidate.GetIdentifier()))
                    return timer;
            }
            return null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
