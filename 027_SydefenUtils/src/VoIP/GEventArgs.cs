/*
 * EventArgs that carries one value of type T, set once by the constructor.
 */
using System;

namespace Sydefen.Utils.VoIP
{
    public sealed class GEventArgs<T> : EventArgs
    {
        public T Item { get; private set; }
        public GEventArgs(T item)
        {
            Item = item;
        }
    }
}
