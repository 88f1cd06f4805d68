using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Plotter.Common
{
    /// <summary>
    /// A queue of at most Capacity elements: an element enqueued into a full buffer drops the oldest.
    /// Enqueueing and enumerating are thread safe (the enumeration runs over a copy).
    /// </summary>
    public class CircularBuffer<T> : IEnumerable<T>
    {
        private readonly Queue<T> _Queue;
        private readonly object _Lock = new object();

        public CircularBuffer(int capacity)
        {
            Capacity = capacity;
            _Queue = new Queue<T>(capacity);
        }

        public int Capacity { get; }

        public int Count
        {
            get { lock (_Lock) { return _Queue.Count; } }
        }

        public void SafeEnqueue(T item)
        {
            lock (_Lock)
            {
                while (_Queue.Count >= Capacity)
                {
                    _Queue.Dequeue();
                }
                _Queue.Enqueue(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            T[] items;
            lock (_Lock)
            {
                items = _Queue.ToArray();
            }
            return ((IEnumerable<T>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
