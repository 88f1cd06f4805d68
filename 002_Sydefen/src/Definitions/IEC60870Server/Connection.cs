using System;
using System.IO.Ports;
using Sydefen.Definitions.Serial;

namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// The settings of an IEC 60870-5 outstation: the common ASDU settings, the serial line and
    /// link layer of a 101 outstation (st101_) and the TCP side of a 104 outstation (st104_).
    /// </summary>
    [Serializable]
    public class Connection : ICloneable
    {
        public IEC60870SubType Subtype { get; set; } = IEC60870SubType.Slave104;

        #region Common
        /// <summary>Common address of the ASDUs (the station address).</summary>
        public int CommonAddress { get; set; } = 1;
        /// <summary>Bytes of common address: 1 or 2.</summary>
        public int SizeOfCA { get; set; } = 2;
        /// <summary>Bytes of information object address: 1, 2 or 3.</summary>
        public int SizeOfIOA { get; set; } = 3;
        public int MaxAsduLength { get; set; } = 249;
        /// <summary>The cause of transmission carries the originator address (2 bytes).</summary>
        public bool CotHasOa { get; set; } = true;
        /// <summary>Seconds without a request from the master before the communication warning.</summary>
        public int CommunicationCheckTimeout { get; set; } = 60;
        #endregion Common

        #region IEC 60870-5-101
        public string st101_ComPort { get; set; } = string.Empty;
        public BaudRates st101_BaudRate { get; set; } = BaudRates.BaudRate9600;
        public Parity st101_Parity { get; set; } = Parity.Even;
        public StopBits st101_StopBits { get; set; } = StopBits.One;
        public bool st101_BalancedMode { get; set; }
        public int st101_Class1QueueSize { get; set; } = 100;
        public int st101_Class2QueueSize { get; set; } = 100;
        public int st101_LinkLayerAddressLength { get; set; } = 1;
        public int st101_LinkLayerAddress { get; set; } = 1;
        public int st101_LinkLayerAddressOtherStation { get; set; } = 1;
        /// <summary>Milliseconds to wait for the acknowledge of the master.</summary>
        public int st101_LinkLayerTimeoutForAck { get; set; } = 1000;
        public bool st101_LinkLayerUseSingleCharACK { get; set; } = true;
        #endregion IEC 60870-5-101

        #region IEC 60870-5-104
        /// <summary>Local address the server listens on; empty for every interface.</summary>
        public string st104_LocalIp { get; set; } = string.Empty;
        public int st104_Port { get; set; } = 2404;
        public int st104_QueueSize { get; set; } = 100;
        /// <summary>Milliseconds between two runs of the 101 link layer.</summary>
        public int st104_ProcessingDelay { get; set; } = 10;
        #endregion IEC 60870-5-104

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
