using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace SerialNET
{
    public partial class Port: Control
    {
        internal bool m_disposed = false;
        /// <summary>
        /// Poll period in ms for the serial thread and for blocking reads. Timeouts count down in
        /// steps of this value, so a Timeout of 1000 lasts five polls.
        /// </summary>
        const int TICKS = 200;

        public event OnRead OnRead;
        public event OnDSR OnDSR;
        public event OnCTS OnCTS;
        public event OnRI OnRI;
        public event OnDCD OnDCD;
        public event OnForceClose OnForceClose;

        Thread m_serial_thread = null;
        private string m_buf_string = null;
        private bool m_start_found = false;
        private int m_countdown = 0;

        private int m_baud_rate = 9600;
        private int m_com_port = 1;
        private Parity m_parity = Parity.No;
        private StopBits m_stop_bits = StopBits.One;
        private int m_byte_size = 8;
        private int m_buffer_size = 0;
        private int m_timeout = 0;
        private Handshake m_handshake = Handshake.None;

        private IntPtr m_handle = IntPtr.Zero;
        private string m_start_trigger = null;
        private string m_end_trigger = null;
        private bool m_multi_threading = false;

        private bool m_dtr = false;
        private bool m_rts = false;

        private bool m_old_cts = false;
        private bool m_old_dsr = false;
        private bool m_old_ri = false;
        private bool m_old_dcd = false;

        /// <summary>
        /// The started event lets the opener return only once the serial thread is running. The
        /// ended event lets the closer wait until the thread has closed the handle.
        /// </summary>
        AutoResetEvent m_started_event = new AutoResetEvent(false);
        AutoResetEvent m_ended_event = new AutoResetEvent(false);
        /// <summary>
        /// Starts true so that no serial thread counts as running until the port is opened.
        /// </summary>
        bool m_stop_serial = true;
        /// <summary>
        /// Guards m_buf_string and m_countdown, which the serial thread and the Read callers share.
        /// </summary>
        Object m_lock = new Object();

        /// <summary>
        /// Get DSR status. This always return the last status if port is not enabled.
        /// </summary>
        public bool DSR
        {
            get
            {
                m_check_disposed();
                if (!m_check_port_enabled(false))
                {
                    return m_old_dsr;
                }

                int modem_status = 0;
                // The result of GetCommModemStatus is not checked. If the call fails, modem_status
                // stays 0 and the line reads as off.
                Win32.GetCommModemStatus(m_handle, ref modem_status);
                return ((modem_status & Win32.MS_DSR_ON) != 0);
            }
        }

        /// <summary>
        /// Get CTS status. This always return the last status if port is not enabled.
        /// </summary>
        public bool CTS
        {
            get
            {
                m_check_disposed();
                if (!m_check_port_enabled(false))
                {
                    return m_old_cts;
                }
                int modem_status = 0;
                Win32.GetCommModemStatus(m_handle, ref modem_status);
                return ((modem_status & Win32.MS_CTS_ON) != 0);
            }
        }

        /// <summary>
        /// Get RI status. This always return the last status if port is not enabled.
        /// </summary>
        public bool RI
        {
            get
            {
                m_check_disposed();
                if (!m_check_port_enabled(false))
                {
                    return m_old_ri;
                }
                int modem_status = 0;
                Win32.GetCommModemStatus(m_handle, ref modem_status);
                return ((modem_status & Win32.MS_RING_ON) != 0);
            }
        }

        /// <summary>
        /// Get DCD status. This always return the last status if port is not enabled.
        /// </summary>
        public bool DCD
        {
            get
            {
                m_check_disposed();
                if (!m_check_port_enabled(false))
                {
                    return m_old_dcd;
                }
                int modem_status = 0;
                Win32.GetCommModemStatus(m_handle, ref modem_status);
                return ((modem_status & Win32.MS_RLSD_ON) != 0);
            }
        }


        /// <summary>
        /// Set RTS line. This will throw an error if RTS is handshake out or flow control.
        /// If port is not enabled then RTS settings will be applied once port is enabled.
        /// </summary>
        public bool RTS
        {
            set
            {
                m_check_disposed();
                // Setting RTS while RTS handshaking is selected always throws, open or closed.
                if ((m_handshake & Handshake.RTS) == Handshake.RTS)
                {
                    throw new Exception("Cannot set RTS when RTS handshake enabled");
                }
                // The value is stored before the open check, so it is kept while the port is
                // closed.
                m_rts = value;
                if (Enabled)
                {
                   if (value)
                    {
                        Win32.EscapeCommFunction(m_handle, Win32.SETRTS);
                    }
                    else
                    {
                        Win32.EscapeCommFunction(m_handle, Win32.CLRRTS);
                    }
                }
            }
        }

        /// <summary>
        /// Set DTR line. This will throw an error if DTR is handshake out or flow control.
        /// If port is not enabled then RTS settings will be applied once port is enabled.
        /// </summary>
        public bool DTR
        {
            set
            {
                m_check_disposed();
                if ((m_handshake & Handshake.DTR) == Handshake.DTR)
                {
                    throw new Exception("Cannot set DTR when DTR handshake enabled");
                }
                m_dtr = value;
                if (Enabled)
                {
                    if (value)
                    {
                        Win32.EscapeCommFunction(m_handle, Win32.SETDTR);
                    }
                    else
                    {
                        Win32.EscapeCommFunction(m_handle, Win32.CLRDTR);
                    }
                }
            }
        }

        /// <summary>
        /// Defines handshaking between Port and external device.
        /// </summary>
        public Handshake Handshake
        {
            set
            {
                m_check_disposed();
                m_handshake = value;
                if (Enabled)
                {
                    m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Sets the speed (bits per seconds) at which the port operates. Common values are 9600, 14400, 19200, 28800, 38400, 56000, 57600, 115200, 128000, and 256000. 
        /// </summary>
        public int BaudRate
        {
            get { 
                m_check_disposed();
                return m_baud_rate; }
            set { 
                m_check_disposed();
                m_baud_rate = value;
                if (Enabled)
                {
                    m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Gets the port for communications, including but not limited to all available COM ports.
        /// </summary>
        public int ComPort
        {
            get { 
                m_check_disposed();
                return m_com_port; }
            set { 
                m_check_disposed();
                // The number is only used when the port is opened, so it cannot change under an
                // open handle.
                if (Enabled)
                {
                    throw new Exception("Com port is enabled!");
                }
                m_com_port = value; }
        }

        /// <summary>
        /// Gets the parity-checking protocol. Possible values are Parity.Even, Parity.Mark, Parity.None, Parity.Odd, and Parity.Space. 
        /// </summary>
        public Parity Parity
        {
            get { 
                m_check_disposed();
                return m_parity; }
            set { 
                m_check_disposed();
                m_parity = value;
                if (Enabled)
                {
                    m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Gets the standard number of stopbits per byte. Possible values are StopBits.None, StopBits.One, StopBits.OnePointFive, and StopBits.Two.
        /// </summary>
        public StopBits StopBits
        {
            get { 
                m_check_disposed();
                return m_stop_bits; }
            set { 
                m_check_disposed();
                m_stop_bits = value;
                if (Enabled)
                {
                    m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Gets the standard length of data bits per byte.
        /// </summary>
        public int ByteSize
        {
            get { 
                m_check_disposed();
                return m_byte_size; }
            set { 
                m_check_disposed();
                m_byte_size = value;
                if (Enabled)
                {
                    m_write_dcb();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the port is open.
        /// </summary>
        public bool Enabled
        {
            get {
                m_check_disposed();
                return m_handle != IntPtr.Zero; 
            }
            set {
                m_check_disposed();
                // This check runs on every set, true or false, before the port state is touched.
                // If it throws, the port stays as it was.
                License lic = new License();
                lic.LicenseKey = "";
                if (value && m_handle == IntPtr.Zero)
                {
                    string open_port;
                    // COM10 and above must be opened through the device namespace. For example,
                    // port 12 becomes \\.\COM12, while port 3 becomes "COM3:".
                    if (m_com_port >= 10)
                    {
                        open_port = "\\\\.\\COM" + m_com_port.ToString();
                    }
                    else
                    {
                        open_port = "COM" + m_com_port.ToString() + ":";
                    }
                    // A share mode of 0 asks for exclusive access. A port that is already open
                    // elsewhere fails with access denied and is reported as "Port in use".
                    m_handle = Win32.CreateFile(open_port, Win32.GENERIC_READ | Win32.GENERIC_WRITE,
                        0, IntPtr.Zero, Win32.OPEN_EXISTING, 0x80,
                        IntPtr.Zero);
                    if (m_handle == Win32.INVALID_HANDLE_VALUE)
                    {
                        // Reset to zero so that Enabled keeps reporting closed after a failed
                        // open.
                        m_handle = IntPtr.Zero;
                        int Error = Win32.GetLastError();
                        switch (Error)
                        {
                            case Win32.ERROR_FILE_NOT_FOUND:
                            case Win32.ERROR_DEV_NOT_EXIST:
                                {
                                    throw new Exception("Port does not exist");
                                }
                            case Win32.ERROR_ACCESS_DENIED:
                                {
                                    throw new Exception("Port in use");
                                }
                            default:
                                {
                                    throw new Exception("Could not open port");
                                }
                        }
                    }

                    m_write_dcb();
                    m_write_commtimeouts();

                    // Only on this platform are the stored line states seeded from the live lines.
                    // Elsewhere they keep their earlier values, so the first poll may report
                    // changes.
                    if (Win32.Platform == Platform.WinXP)
                    {
                        m_old_cts = CTS;
                        m_old_dsr = DSR;
                        m_old_ri = RI;
                        m_old_dcd = DCD;
                    }

                    // Parse state from a previous session is cleared so that no leftover data or
                    // half-found trigger carries over.
                    m_start_found = false;
                    m_countdown = m_timeout;
                    m_buf_string = null;
                    m_stop_serial = false;
                    m_serial_thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.m_serial_func));
                    m_serial_thread.Start();
                    // Blocks until the serial thread has signalled that it started.
                    m_started_event.WaitOne();
                }
                else if (!value && m_handle != IntPtr.Zero)
                {
                    // The serial thread sees the flag within one TICKS period, closes the handle
                    // and signals. The caller blocks until then.
                    m_stop_serial = true;
                    m_ended_event.WaitOne();
                    m_ended_event.Reset();
                }
            }
        }

        /// <summary>
        /// Gets or sets the trigger to look for when reading data to determine the beginning of a block. If trigger is null (default) then data will be returned as it arrives.
        /// </summary>
        public string StartTrigger
        {
            get {
                m_check_disposed();
                return m_start_trigger; 
            }
            set {
                m_check_disposed();
                // An empty string is stored as null, which means no trigger.
                if (value == "")
                {
                    m_start_trigger = null;
                }
                else
                {
                    m_start_trigger = value;
                }
                // Changing the start trigger restarts the search for it.
                m_start_found = false;
            }
        }

        /// <summary>
        /// Gets or sets the trigger to look for when reading data to determine the end of a block. If trigger is null (default) then data will be returned as it arrives.
        /// </summary>
        public string EndTrigger
        {
            get {
                m_check_disposed();
                return m_end_trigger; 
            }
            set {
                m_check_disposed();
                if (value == "")
                {
                    m_end_trigger = null;
                }
                else
                {
                    m_end_trigger = value;
                }
            }
        }

        /// <summary>
        /// This returns the current filled size of the buffer used to read received data. 
        /// </summary>
        public int BufferSize
        {
            get {
                m_check_disposed();
                Monitor.Enter(m_lock);
                int res = 0;
                if (m_buf_string != null)
                {
                    res = m_buf_string.Length;
                }
                Monitor.Exit(m_lock);
                return res;
            }
            set
            {
                m_check_disposed();
                // 0 means return whatever data has arrived. Any other value is an exact block
                // size.
                if (value < 0 || value > 1024)
                {
                    throw new Exception("BufferSize must be between 0 and 1024");
                }
                m_buffer_size = value;
            }
        }

        /// <summary>
        /// Gets or sets the time in ms to wait for a trigger.
        /// </summary>
        public int Timeout
        {
            get
            {
                m_check_disposed();
                return m_timeout;
            }
            set
            {
                m_check_disposed();
                m_timeout = value;
                // Setting the timeout also restarts the countdown used for the OnRead timeout.
                m_countdown = m_timeout;
            }
        }

        /// <summary>
        /// Defines if user callback will be done in serial thread or marshall to main thread. Note that marshalling requires main thread to be available.
        /// </summary>
        public bool MultiThreading
        {
           get {
                m_check_disposed();
                return m_multi_threading; 
            }
            set {
                m_check_disposed();
                m_multi_threading = value;
            }
        }

        protected override void Dispose(bool disposing)
        {   
            // The port is closed, and the serial thread stopped, before the flag is set. After
            // that, every member that checks the flag throws.
            if(!m_disposed)
            {
                Enabled = false;
            }
            m_disposed = true;
            base.Dispose(disposing);
        }

        private void m_check_disposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException("Port");
            }
        }


        /// <summary>
        /// Writes data to the port.
        /// This throws on error.
        /// </summary>
        public void Write(string Data)
        {
            m_check_disposed();
            m_check_port_enabled(true);
            
            if (Data == null)
            {
                return;
            }
            // The character count equals the byte count because each character becomes one byte.
            int byte_size = Data.Length;
            if (byte_size == 0)
            {
                return;
            }

            byte[] byte_arr = m_string_to_byte_array(Data);

            int byte_written = 0;
            bool ok = Win32.WriteFile(m_handle, byte_arr, byte_size, ref byte_written, 0);
            if (!ok)
            {
                // A failed write closes the handle, so Enabled reports false afterwards.
                Win32.CloseHandle(m_handle);
                m_handle = IntPtr.Zero;
                throw new Exception("Error writing data to comm port");
            }

        }

        /// <summary>
        /// Purge port I/O drivers for Rx/Tx data.
        /// </summary>
        public void Purge()
        {
            m_check_disposed();
            m_check_port_enabled(true);
            // Data the control has already buffered is dropped as well as the driver's queues.
            m_buf_string = null;
            Win32.PurgeComm(m_handle, Win32.PURGE_TXCLEAR | Win32.PURGE_RXCLEAR);
        }

        /// <summary>
        /// Read data from the port. This method is slower the Read(int).
        /// This function will block and wait until StartTrigger and EndTrigger are found,
        /// StartTrigger and Timeout are expired or Timeout expires. Also note that data 
        /// before StartTrigger will be discarded. This does not work with event OnRead.
        /// </summary>
        /// <param name="StartTrigger">Trigger to look for when reading data before data should be returned.</param>
        /// <param name="EndTrigger">Trigger to look for when reading data before data should be returned.</param>
        /// <param name="Timeout">Time in ms that we wait for StartTrigger and EndTrigger to arrive.</param>
        public string Read(string StartTrigger, string EndTrigger, int Timeout)
        {
            m_check_disposed();
            m_check_port_enabled(true);
            // Read and OnRead consume the same buffer, so allowing both would split incoming data
            // between them.
            if (OnRead != null)
            {
                throw new Exception("OnRead and Read cannot be used at the same time!");
            }

            // These go through the properties, so the triggers and timeout stay in effect after
            // this call returns.
            this.StartTrigger = StartTrigger;
            this.EndTrigger = EndTrigger;
            this.Timeout = Timeout;

            return m_read();
        }


        /// <summary>
        /// Read data from the port. This method is faster then the Read(string, string, int).
        /// This function will block and wait until BufferSize is received or Timeout expires. 
        /// This does not work with event OnRead.
        /// </summary>
        /// <param name="BufferSize">Size in characters that we try to read before we return.</param>
        /// <param name="Timeout">Time in ms that we wait for BufferSize to arrive.</param>
        public string Read(int BufferSize, int Timeout)
        {
            m_check_disposed();
            m_check_port_enabled(true);
            if (BufferSize < 0 || BufferSize > 1024)
            {
                throw new Exception("BufferSize must be a value between 0 and 1024");
            }
            if (OnRead != null)
            {
                throw new Exception("OnRead and Read cannot be used at the same time!");
            }
            this.BufferSize = BufferSize;
            this.Timeout = Timeout;
            // Clearing both triggers puts m_parse_data into size mode.
            StartTrigger = null;
            EndTrigger = null;

            return m_read();
        }


        private string m_read()
        {
            // A Timeout of 0 waits forever. With 1000, the buffer is parsed at 1000, 800, 600,
            // 400, 200 and 0, which is six tries over about 1000 ms, and then null is returned.
            int internalTimeout = Timeout;
            while (true)
            {
                string retString = m_parse_data();
                if (retString != null)
                {
                    return retString;
                }
                else
                {
                    if (Timeout != 0)
                    {
                        if (internalTimeout <= 0)
                        {
                            break;
                        }
                        else
                        {
                            internalTimeout -= TICKS;
                        }
                    }
                    System.Threading.Thread.Sleep(TICKS);
                }
            }
            return null;
        }


        /// <summary>
        /// Converts a byte array into a string.
        /// </summary>
        public static string ByteArrayToString(byte [] Data)
        {
            // Throws if Data is null.
            return m_byte_array_to_string(Data, Data.Length);
        }

        /// <summary>
        /// Converts a string into a byte array.
        /// </summary>
        public static byte[] StringToByteArray(string Data)
        {
            return m_string_to_byte_array(Data);
        }
    }
}
