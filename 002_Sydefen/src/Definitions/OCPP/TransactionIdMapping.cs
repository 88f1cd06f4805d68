using System;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The transaction id a connector's transaction has here (local) and at the external backend
    /// (backend), for transactions authorized locally while a backend is connected.
    /// </summary>
    [Serializable]
    public class TransactionIdMapping
    {
        public long local;

        public long backend;
    }
}
