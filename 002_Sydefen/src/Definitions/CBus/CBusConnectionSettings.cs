using System;

namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// Where the C-Bus component connects: a C-Gate server (its command and event ports) or a
    /// serial interface.
    /// </summary>
    [Serializable]
    public class CBusConnectionSettings : ICloneable
    {
        public ComTypes Interface { get; set; } = ComTypes.Cgate;
        public string CGateServer { get; set; } = "127.0.0.1";
        public int CGateCommandPort { get; set; } = 20023;
        public int CGateEventPort { get; set; } = 20025;
        public string ComPort { get; set; } = string.Empty;
        public BaudRates BaudRate { get; set; } = BaudRates.Baud_9600;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
