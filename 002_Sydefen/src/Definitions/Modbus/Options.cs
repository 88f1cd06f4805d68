namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The settings of a Modbus master component handed to its wrapper: cyclic reading and
    /// writing, block reads and writes, timeouts and error handling.
    /// </summary>
    public class Options : System.ICloneable
    {
        public bool AutoDisconnect { get; set; }
        public bool CyclicUpdate { get; set; }
        public int CyclicUpdatePause { get; set; }
        public bool CyclicWrite { get; set; }
        public int CyclicWritePause { get; set; }
        public bool ImmediateSendOnChange { get; set; }
        public int MaxBlockSize { get; set; }
        public int NumberOfErrorsBeforeFailure { get; set; }
        public bool OnlyConnected { get; set; }
        public bool RetryRead { get; set; }
        public int Timeout { get; set; }
        public bool UseBlockRead { get; set; }
        public bool UseBlockWrite { get; set; }
        public bool UseLegacy { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
