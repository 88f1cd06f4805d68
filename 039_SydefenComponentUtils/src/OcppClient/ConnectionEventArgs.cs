/*
 * Carries a single connected-or-not flag for a connection change event.
 */
using System;

namespace Sydefen.ComponentUtils.OcppClient
{
    public class ConnectionEventArgs : EventArgs
    {
        public bool Connected;
    }
}
