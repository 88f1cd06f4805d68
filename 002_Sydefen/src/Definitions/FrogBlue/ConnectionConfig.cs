using System;

namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// How the FrogBlue component reaches its stick: the serial port and its settings, whether a
    /// command waits for its answer, and how long (ms) an answer is waited for.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string Serial_ComPort { get; set; } = "COM1";

        public BaudRates Serial_BaudRate { get; set; } = BaudRates.baud_19200;

        public StopBits Serial_StopBits { get; set; } = StopBits.One;

        public Parity Serial_Parity { get; set; } = Parity.None;

        public bool WaitForCommandResponse { get; set; } = true;

        public int AnswerTimeout { get; set; } = 2000;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
