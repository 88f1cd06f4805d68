using System;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A line of a MultiIO csv file that cannot be read; the message names the line.
    /// </summary>
    public class MultiIOImportException : Exception
    {
        public MultiIOImportException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
