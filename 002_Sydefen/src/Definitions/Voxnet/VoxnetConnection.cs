using System;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// Where the Voxnet server listens for its command line and how long a send may take (Timeout,
    /// in milliseconds).
    /// </summary>
    [Serializable]
    public class VoxnetConnection
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; }

        public int Timeout { get; set; } = 5000;
    }
}
