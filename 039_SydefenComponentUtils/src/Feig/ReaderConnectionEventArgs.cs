/*
 * Event payload carrying the ReaderData record of one reader.
 */
using System;

namespace Sydefen.ComponentUtils.Feig
{
    public class ReaderConnectionEventArgs : EventArgs
    {
        public ReaderData readerData;
    }
}
