using System;
using System.Collections;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The timer elements of a layout in the order they were added.
    /// </summary>
    [Serializable]
    public class TimerElementDescriptionList : IEnumerable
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
    }
}
