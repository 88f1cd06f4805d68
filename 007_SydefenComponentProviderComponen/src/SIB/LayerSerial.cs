using System;
using System.IO.Ports;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.SIB
{
    /// <summary>
    /// The serial line to the SIB: port "COM" + PortNumber, 9600 baud, 8 data bits, even parity,
    /// one stop bit (the character format FT 1.2 prescribes). A reader thread hands every received
    /// byte to OnDataReceived; Counter counts the bytes received.
    /// </summary>
    public class LayerSerial : LayerSerialInterface
    {
        private SerialPort _Port;
        private Thread _Reader;
        private volatile bool _Running;
        private readonly object _WriteLock = new object();

        public event DataReceivedHandler OnDataReceived;

        public int PortNumber { get; set; }

        public int Counter { get; set; }

        public void Start()
        {
            Stop();

            _Port = new SerialPort("COM" + PortNumber, 9600, Parity.Even, 8, StopBits.One);
            _Port.ReadTimeout = 200;
            _Port.Open();

            _Running = true;
            _Reader = new Thread(ReadLoop);
            _Reader.IsBackground = true;
            _Reader.Name = "SIB serial reader";
            _Reader.Start();
        }

        public void Stop()
        {
            _Running = false;

            if (_Reader != null && _Reader != Thread.CurrentThread)
            {
                _Reader.Join(1000);
            }
            _Reader = null;

            if (_Port != null)
            {
                try
                {
                    _Port.Close();
                }
                catch (Exception)
                {
                }
                _Port = null;
            }
        }

        public void Write(byte[] bytes)
        {
            lock (_WriteLock)
            {
                SerialPort port = _Port;
                if (port == null || !port.IsOpen)
                {
                    throw new InvalidOperationException("SIB serial port is not open");
                }
                port.Write(bytes, 0, bytes.Length);
            }
        }

        public void Purge()
        {
            SerialPort port = _Port;
            if (port != null && port.IsOpen)
            {
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            }
        }

        private void ReadLoop()
        {
            byte[] buffer = new byte[256];

            while (_Running)
            {
                int count;
                try
                {
                    count = _Port.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    if (_Running)
                    {
                        Thread.Sleep(100);
                    }
                    continue;
                }

                for (int i = 0; i < count; i++)
                {
                    Counter++;
                    DataReceivedHandler handler = OnDataReceived;
                    if (handler != null)
                    {
                        handler(buffer[i]);
                    }
                }
            }
        }
    }
}
