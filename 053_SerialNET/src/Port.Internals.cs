/*
 * Runs the port's background receive loop, along with the parsing and thread marshalling it needs.
 * m_serial_func polls every TICKS ms: it compares the modem lines with the m_old_* values, reads
 * the handle in 50-byte chunks into m_buf_string under m_lock, and passes blocks from m_parse_data
 * to OnRead. Handlers run on the serial thread when m_multi_threading is set. Otherwise they are
 * wrapped in a CallbackWrapper and posted to the control's thread, where DoEvent dispatches them.
 * The blocking Read methods also call m_parse_data, so buffer access goes through m_lock.
 */
using System;
using System.Windows.Forms;

namespace SerialNET
{
    partial class Port
    {
        /// <summary>
        /// Returns false when no handle is open, or throws instead when throw_error is true.
        /// </summary>
        private bool m_check_port_enabled(bool throw_error)
        {
            if (!Enabled)
            {
                if (throw_error)
                {
                    throw new Exception("Com port not enabled!");
                }
                return false;
            }
            return true;
        }

        private void m_serial_func()
        {
            int bytes_read = 0;
            byte[] receive_buffer = new byte[50];
            string receive_data;
            string received_string;
            int events = 0;

            // Releases the Enabled setter, which waits on this event before returning.
            m_started_event.Set();
            while (true)
            {
                // wait to check received data and modem status for containing data
                System.Threading.Thread.Sleep(System.TimeSpan.FromMilliseconds(TICKS));

                if (m_stop_serial)
                {
                    m_close_port();
                    return;
                }

                CallbackWrapper cw;

                // Bit set of lines that changed since the last cycle: 0x8 CTS, 0x10 DSR, 0x20 DCD,
                // 0x100 RI. Each m_old_* value is updated at once, so each change is reported a
                // single time.
                events = 0;
                bool newdata = CTS;
                if (newdata != m_old_cts)
                {
                    events |= 0x8;
                    m_old_cts = newdata;
                }
                newdata = DSR;
                if (newdata != m_old_dsr)
                {
                    events |= 0x10;
                    m_old_dsr = newdata;
                }
                newdata = DCD;
                if (newdata != m_old_dcd)
                {
                    events |= 0x20;
                    m_old_dcd = newdata;
                }

                newdata = RI;
                if (newdata != m_old_ri)
                {
                    events |= 0x100;
                    m_old_ri = newdata;
                }

                if ((events & 0x8) != 0 && OnCTS != null)
                {
                    if (m_multi_threading)
                    {
                        OnCTS.Invoke(CTS);
                    }
                    else
                    {
                        cw = new CallbackWrapper(this);
                        cw.DoOnCTS = true;
                        cw.State = CTS;
                        m_marshal_event(cw);
                    }
                }

                if ((events & 0x10) != 0 && OnDSR != null)
                {
                    if (m_multi_threading)
                    {
                        OnDSR(DSR);
                    }
                    else
                    {
                        cw = new CallbackWrapper(this);
                        cw.DoOnDSR = true;
                        cw.State = DSR;
                        m_marshal_event(cw);
                    }
                }

                if ((events & 0x100) != 0 && OnRI != null)
                {
                    if (m_multi_threading)
                    {
                        OnRI(RI);
                    }
                    else
                    {
                        cw = new CallbackWrapper(this);
                        cw.DoOnRI = true;
                        cw.State = RI;
                        m_marshal_event(cw);
                    }
                }

                if ((events & 0x20) != 0 && OnDCD != null)
                {
                    if (m_multi_threading)
                    {
                        OnDCD(DCD);
                    }
                    else
                    {
                        cw = new CallbackWrapper(this);
                        cw.DoOnDCD = true;
                        cw.State = DCD;
                        m_marshal_event(cw);
                    }
                }

                // Keeps reading while ReadFile returns bytes, so a burst larger than 50 bytes is
                // drained before the next sleep. The stop flag is checked before each read.
                do {
                    if (m_stop_serial)
                    {
                        m_close_port();
                        return;
                    }
                    bool ok = Win32.ReadFile(m_handle, receive_buffer, 50, ref bytes_read, 0);
                    if (!ok)
                    {
                        // On a failed read the handle is closed and zeroed, which makes Enabled
                        // false. The thread then ends after passing the error code to
                        // OnForceClose.
                        int error_code = Win32.GetLastError();
                        Win32.CloseHandle(m_handle);
                        m_handle = IntPtr.Zero;
                        if (OnForceClose != null)
                        {
                            if (m_multi_threading)
                            {
                                OnForceClose.Invoke(error_code);
                            }
                            else
                            {
                                cw = new CallbackWrapper(this);
                                cw.DoOnForceClose = true;
                                cw.ErrorCode = error_code;
                                m_marshal_event(cw);
                            }
                        }
                        return;
                    }

                    if (bytes_read != 0)
                    {
                        System.Threading.Monitor.Enter(m_lock);
                        // Any received data reloads the countdown that m_check_timeout decrements.
                        m_countdown = m_timeout;

                        received_string = m_byte_array_to_string(receive_buffer, bytes_read);
                        if (m_buf_string == null)
                        {
                            m_buf_string = received_string;
                        }
                        else
                        {
                            m_buf_string = m_buf_string + received_string;
                            // Once the appended buffer exceeds 20480 characters, all buffered text
                            // is dropped and accumulation starts again.
                            if (m_buf_string.Length > 20 * 1024)
                            {
                                m_buf_string = null;
                            }
                        }
                        System.Threading.Monitor.Exit(m_lock);

                        // this is the magic event reading for serial port data on an OnRead event!!
                        if (OnRead != null)
                        {
                            // One read can hold several blocks, so m_parse_data is called until it
                            // returns null, delivering each block separately.
                            do
                            {
                                if (m_stop_serial)
                                {
                                    m_close_port();
                                    return;
                                }
                                receive_data = m_parse_data();
                                if (receive_data != null)
                                {
                                    if (m_multi_threading)
                                    {
                                        OnRead(receive_data);
                                    }
                                    else
                                    {
                                        cw = new CallbackWrapper(this);
                                        cw.DoOnRead = true;
                                        cw.Data = receive_data;
                                        m_marshal_event(cw);
                                    }

                                }
                            } while (receive_data != null);
                        }
                    }
                } while (bytes_read != 0);
                // Called once per poll cycle, after reads have drained, so each call stands for
                // one TICKS interval.
                m_check_timeout();
            }

        }

        /// <summary>
        /// Called only from the serial thread after m_stop_serial is seen. Setting m_ended_event
        /// lets the Enabled setter's wait return.
        /// </summary>
        private void m_close_port()
        {
            Win32.CloseHandle(m_handle);
            m_handle = IntPtr.Zero;
            m_ended_event.Set();
        }

        private void m_marshal_event(CallbackWrapper wrapper)
        {
            // BeginInvoke posts without waiting, so polling continues while the handler runs. It
            // needs the control's window handle to exist.
            BeginInvoke((EventHandler)(wrapper.ChangeToMainThread));
        }

        internal void DoEvent(CallbackWrapper callback)
        {
            // Events still queued when the port is stopped are dropped.
            if (m_stop_serial)
            {
                return;
            }
            // Only the first set flag is dispatched, and each wrapper built in this file sets
            // exactly one.
            if (callback.DoOnRead==true)
            {
                OnRead(callback.Data);
            }
            else if (callback.DoOnCTS)
            {
                OnCTS(callback.State);
            }
            else if (callback.DoOnDCD)
            {
                OnDCD(callback.State);
            }
            else if (callback.DoOnDSR)
            {
                OnDSR(callback.State);
            }
            else if (callback.DoOnRI)
            {
                OnRI(callback.State);
            }
            else if (callback.DoOnForceClose)
            {
                OnForceClose(callback.ErrorCode);
            }
        }

        /// <summary>
        /// Removes and returns the next block from m_buf_string, or returns null when none is
        /// ready. With a start trigger, text before it is discarded. With an end trigger, a block
        /// runs through the end trigger. Without an end trigger, BufferSize decides how much is
        /// returned.
        /// </summary>
        private string m_parse_data()
        {
            int startFind = 0;
            int endFind = 0;
            int bufSize = 0;

            string retString = null;


            System.Threading.Monitor.Enter(m_lock);
            // if no data then return null, data could be null if buffer was full but then cleared
            if (m_buf_string == null)
            {
                System.Threading.Monitor.Exit(m_lock);
                return null;
            }

            bufSize = m_buf_string.Length; // this may not be the same as byte_read if lots of data is thrown in

            // if startTrigger specified and not found then look for it
            if (m_start_trigger != null && m_start_found == false)
            {
                startFind = m_buf_string.IndexOf(m_start_trigger);
                // if not found then browse out unwanted characters
                if (startFind == -1)
                {
                    // Keeps only the last triggerLen characters, which may hold the first part of
                    // a trigger split across reads. Example: trigger "$GP" and buffer "xyz$G"
                    // leave "z$G".
                    int triggerLen = (int)m_start_trigger.Length;
                    if (bufSize > triggerLen)
                    {
                        m_buf_string = m_buf_string.Substring(bufSize - triggerLen, triggerLen);
                    }
                }
                else
                {
                    // Cuts the buffer to begin at the trigger. m_start_found stays set until an
                    // end trigger completes the block, so later calls skip this search.
                    m_start_found = true;
                    m_buf_string = m_buf_string.Substring(startFind);
                }
            }

            // if startTrigger is null or it's found then check for end trigger
            if ((m_start_trigger == null || m_start_found == true))
            {
                if (m_end_trigger != null)
                {
                    endFind = m_buf_string.IndexOf(m_end_trigger);
                    if (endFind != -1)
                    { // end trigger found
                        int triggerLen = (int)m_end_trigger.Length;
                        // The block includes both triggers; for example, start "<", end ">" and
                        // buffer "<ab>c" return "<ab>" and leave "c".
                        retString = m_buf_string.Substring(0, endFind + triggerLen);
                        m_buf_string = m_buf_string.Substring(endFind + triggerLen);
                        // The next call searches the remainder for a new start trigger.
                        m_start_found = false;
                    }
                }
            }

            // this is for reading a fixed number of incoming bytes
            bufSize = (int)m_buf_string.Length;
            // if no triggers defined then just return any available data
            if (m_end_trigger == null && bufSize >= 1 && (m_start_trigger == null || m_start_found == true))
            {
                // BufferSize 0 returns everything buffered and sets the buffer to null. Otherwise
                // nothing is returned until m_buffer_size characters are present; for example,
                // size 4 with "abcdef" returns "abcd" and leaves "ef".
                if (m_buffer_size == 0)
                {
                    retString = m_buf_string;
                    m_buf_string = null;
                }
                else if (bufSize >= m_buffer_size)
                {
                    retString = m_buf_string.Substring(0, m_buffer_size);
                    m_buf_string = m_buf_string.Substring(m_buffer_size);
                }
            }

            System.Threading.Monitor.Exit(m_lock);
            return retString;
        }

        /// <summary>
        /// While OnRead is set, lowers m_countdown by TICKS per call. When it reaches zero or
        /// below, OnRead gets null once and stays silent until data arrives or the Timeout setter
        /// reloads it. Example: Timeout 500 goes to 300, 100, then -100, so null fires on the third
        /// idle cycle. A Timeout of 0 never fires.
        /// </summary>
        private void m_check_timeout()
        {
            if (OnRead == null)
            {
                return;
            }

            System.Threading.Monitor.Enter(m_lock);
            if (m_countdown <= 0)
            {
                System.Threading.Monitor.Exit(m_lock);
                return;
            }
            m_countdown -= TICKS;
            int countdown = m_countdown;
            System.Threading.Monitor.Exit(m_lock);

            if (countdown <= 0)
            {
                if (m_multi_threading)
                {
                    OnRead(null);
                }
                else
                {
                    CallbackWrapper cw = new CallbackWrapper(this);
                    cw = new CallbackWrapper(this);
                    cw.DoOnRead = true;
                    cw.Data = null;
                    // Invoke blocks the serial thread until the handler finishes on the control's
                    // thread, unlike the BeginInvoke in m_marshal_event.
                    this.Invoke((EventHandler)(cw.ChangeToMainThread));
                }
            }
        }

        /// <summary>
        /// Each byte becomes the char with the same code from 0 to 255, so no text encoding is
        /// applied and every byte value round-trips.
        /// </summary>
        static private string m_byte_array_to_string(byte[] byte_arr, int bytes_len)
        {
            char[] char_arr = new char[bytes_len];
            for (int i = 0; i < bytes_len; i++)
            {
                char_arr[i] = (char)byte_arr[i];
            }
            return new string(char_arr);
        }

        /// <summary>
        /// Keeps only the low 8 bits of each char, so characters above 255 lose their high byte;
        /// for example, U+0141 becomes 0x41.
        /// </summary>
        static private byte[] m_string_to_byte_array(string str)
        {
            int byte_size = str.Length;
            char[] str_arr = str.ToCharArray();
            byte[] byte_arr = new byte[byte_size];
            int i;
            for (i = 0; i < byte_size; i++)
            {
                byte_arr[i] = (byte)str_arr[i];
            }
            return byte_arr;
        }
    }
}
