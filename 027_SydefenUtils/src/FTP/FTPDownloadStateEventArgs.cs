using System;

namespace Sydefen.Utils.FTP
{
    /// <summary>
    /// Event-Argumente fuer Verarbeitung von Downloadstates bei AutoUpdate-Vorgaengen
    /// </summary>
    public class FTPDownloadStateEventArgs : EventArgs
    {
        /// <summary>
        /// Prozent downloaded
        /// </summary>
        public int percentDone;
    }
}
