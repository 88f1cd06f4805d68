// Stand-in for the settings types of the SerialPorts library: the line settings (enums whose values are the
// numbers the caller casts from) and SerialCnfg, the settings a port is opened with.
namespace SerialPorts
{
    public enum LineSpeed { Baud_9600 = 9600, Baud_19200 = 19200, Baud_38400 = 38400 }

    public enum ByteSize { Seven = 7, Eight = 8 }

    public enum PinState { Disable = 0, Enable = 1, Handshake = 2, Toggle = 3 }

    public enum Handshake { None = 0, XonXoff = 1, CtsRts = 2, DsrDtr = 3 }

    public enum StopBits { One = 0, OnePointFive = 1, Two = 2 }

    public enum Parity { None = 0, Odd = 1, Even = 2, Mark = 3, Space = 4 }

    /// <summary>
    /// Settings of a port. PortName is the Windows form ("COM2:"); queue lengths and transmit
    /// timeouts of 0 leave the driver's defaults.
    /// </summary>
    public class SerialCnfg
    {
        public LineSpeed BaudRate = LineSpeed.Baud_9600;
        public ByteSize DataBits = ByteSize.Eight;
        public PinState DtrControl = PinState.Disable;
        public PinState RtsControl = PinState.Disable;
        public Handshake FlowCtrl = Handshake.None;
        public StopBits StopBits = StopBits.One;
        public Parity Parity = Parity.None;
        public int RxQueLen;
        public int TxQueLen;
        public string PortName = "COM1:";
        public bool ReceiveMode;
        public int TxTmoMulti;
        public int TxTmoConst;
    }
}
