/*
 * Event arguments that carry one received string, set once in the constructor and exposed
 * read-only through Data.
 */
using System;

namespace Sydefen.ComponentProvider.Components.Lua
{
    public class DataReceivedEventArgs: EventArgs
    {
        /// <summary>
        /// received data
        /// </summary>
        public string Data
        {
            get;
        }

        public DataReceivedEventArgs(string data)
        {
            Data = data;
        }
    }
}
