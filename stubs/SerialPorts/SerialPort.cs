// Stand-in for the port classes of the SerialPorts library: SerialComm sends, SerialPort opens the port its
// SerialCnfg names and hands every received chunk to the RxChar callback of the WithEvents given to it.
// "COMn:" is the port itself on Windows and /dev/ttyS(n-1) elsewhere.
using System;
using System.Diagnostics;

namespace SerialPorts
{
    public delegate void RxCharEvent(byte[] data);

    /// <summary>
    /// Callbacks of a port; RxChar gets the bytes of each read.
    /// </summary>
    public struct WithEvents
    {
        public RxCharEvent RxChar;
    }

    public abstract class SerialComm
    {
        protected System.IO.Ports.SerialPort port;

        public void Send(byte[] data)
        {
            if (port == null || !port.IsOpen)
            {
                throw new InvalidOperationException("Port is not open");
            }
            port.Write(data, 0, data.Length);
        }
    }

    public class SerialPort : SerialComm
    {
        private readonly WithEvents events;

        public SerialPort(WithEvents events)
        {
            this.events = events;
            Cnfg = new SerialCnfg();
        }

        public SerialCnfg Cnfg { get; }

        /// <summary>
        /// Opens the port named in Cnfg.PortName (portNumber is the same port as a number).
        /// </summary>
        public void Open(int portNumber)
        {
            string name = Cnfg.PortName.TrimEnd(':');
            if (Environment.OSVersion.Platform == PlatformID.Unix && name.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
            {
                name = "/dev/ttyS" + (int.Parse(name.Substring(3)) - 1);
            }
            port = new System.IO.Ports.SerialPort(name, (int)Cnfg.BaudRate, ToParity(Cnfg.Parity), (int)Cnfg.DataBits, ToStopBits(Cnfg.StopBits));
            port.DtrEnable = Cnfg.DtrControl == PinState.Enable;
            port.RtsEnable = Cnfg.RtsControl == PinState.Enable;
            port.DataReceived += OnDataReceived;
            port.Open();
        }

        public void Close()
        {
            if (port != null)
            {
                port.DataReceived -= OnDataReceived;
                port.Close();
                port = null;
            }
        }

        private void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort p = port;
            if (p == null)
            {
                return;
            }
            int count = p.BytesToRead;
            if (count <= 0)
            {
                return;
            }
            byte[] data = new byte[count];
            int read = p.Read(data, 0, count);
            if (read < count)
            {
                Array.Resize(ref data, read);
            }
            events.RxChar?.Invoke(data);
        }

        private static System.IO.Ports.Parity ToParity(Parity parity)
        {
            return (System.IO.Ports.Parity)(int)parity;
        }

        private static System.IO.Ports.StopBits ToStopBits(StopBits stopBits)
        {
            switch (stopBits)
            {
                case StopBits.OnePointFive:
                    return System.IO.Ports.StopBits.OnePointFive;
                case StopBits.Two:
                    return System.IO.Ports.StopBits.Two;
                default:
                    return System.IO.Ports.StopBits.One;
            }
        }
    }

    /// <summary>
    /// The high-resolution tick counter (Stopwatch ticks).
    /// </summary>
    public static class Win32Com
    {
        public static bool QueryPerformanceCounter(ref long count)
        {
            count = Stopwatch.GetTimestamp();
            return true;
        }
    }
}
