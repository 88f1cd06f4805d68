using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Plotter
{
    /// <summary>
    /// Holds one chunk of a query result together with the paging figures. TotalNumberOfRecords and
    /// NumberOfChunks are never set by this constructor and stay 0 until a caller assigns them.
    /// </summary>
    public class QueryResultListDelivery
    {
        // Nachster Chunk.
        public List<object> QueryResultList { get; set; }

        // So viele Eintrage hat die gesamte DB in diesem Zeitraum.
        public int TotalNumberOfRecords { get; set; }

        // So viele Teilstuecke haben wir aufgeteilt.
        public int NumberOfChunks { get; set; }

        // So gross sind die Stuecke.
        public int ChunkSize { get; set; }

        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public int BufferSize { get; set; }

        /// <summary>
        /// QueryResultList is not initialised here and stays null until a chunk is assigned.
        /// </summary>
        public QueryResultListDelivery(DateTime _from, DateTime _to, int _BufferSize, int _ChunkSize)
        {
            from = _from;
            to = _to;
            BufferSize = _BufferSize;
            ChunkSize = _ChunkSize;
        }
    }
}
