using System;

namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// An infrared code sent through a GlobalCache IR port: carrier frequency (kHz), the code, its
    /// preamble and how often it is repeated.
    /// </summary>
    [Serializable]
    public class GlobalCacheIRCode
    {
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public int Frequency { get; set; }

        public string Code { get; set; } = string.Empty;

        public string Preamble { get; set; } = string.Empty;

        public int Repeat { get; set; }
    }
}
