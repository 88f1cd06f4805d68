/*
 * Debug text plus a flag marking it as verbose-only output.
 */
using System;

namespace Sydefen.ComponentUtils.OcppClient
{
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool   verbose;
    }
}
