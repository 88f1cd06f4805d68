using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// The event lines of the maximum monitor as its editor shows them.
    /// </summary>
    [Serializable]
    public class EventOutputList : List<string>, ICloneable
    {
        public void clear()
        {
            Clear();
        }

        public object Clone()
        {
            EventOutputList copy = new EventOutputList();
            copy.AddRange(this);
            return copy;
        }
    }
}
