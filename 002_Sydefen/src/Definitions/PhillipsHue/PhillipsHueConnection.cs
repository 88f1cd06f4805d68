using System;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// Where the Hue bridge is: its host (address, with ":port" where it is not 80) and the
    /// timeout of a request in milliseconds.
    /// </summary>
    [Serializable]
    public class PhillipsHueConnection
    {
        public string Server { get; set; } = "";

        public int Timeout { get; set; } = 5000;
    }
}
