using System;

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// The GSM modem of the SMS component: its COM port number and baud rate, the answer timeout
    /// (ms), the SIM's PIN, and how often (SendRetries) and at what interval (RetryInterval, min)
    /// an SMS that could not be sent is tried again.
    /// </summary>
    [Serializable]
    public class Configuration : ICloneable
    {
        public byte ComPort { get; set; } = 1;
        public int BAUDRate { get; set; } = 9600;
        public int Timeout { get; set; } = 2000;
        public string Pin { get; set; } = string.Empty;
        public int SendRetries { get; set; } = 3;
        public int RetryInterval { get; set; } = 5;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
