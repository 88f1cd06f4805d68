/*
 * Event payload for a reader's status: its text, a numeric status and the last error. It also
 * carries four input states, each with a changed flag.
 */
using System;

namespace Sydefen.ComponentUtils.Feig
{
    public class ReaderStatusEventArgs : EventArgs
    {
        public ReaderData readerData;
        public string StatusText;
        public int Status;
        public int LastError;
        public bool InputsValid;
        public bool Input1, Input2, Input3, Input4;
        public bool Input1Changed, Input2Changed, Input3Changed, Input4Changed;
    }
}
