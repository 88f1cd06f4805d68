using System;

namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// The Koubachi cloud server (host, requested over HTTPS) and the timeout of a request in ms.
    /// </summary>
    [Serializable]
    public class KoubachiConnection
    {
        public string Server { get; set; } = "";

        public int Timeout { get; set; } = 10000;
    }
}
