using System;

namespace SerialNET
{
    partial class Port
    {
        /// <summary>
        /// Applies baud rate, byte size, parity, stop bits, handshake and the DTR/RTS lines to the
        /// open handle. The DCB is read first, so the fields this control does not manage (XON/XOFF
        /// limits and characters) keep the driver's values. Like a failed write, a failure closes
        /// the handle and throws.
        /// </summary>
        private unsafe void m_write_dcb()
        {
            Win32.DCB dcb = new Win32.DCB();
            dcb.DCBlength = (uint)sizeof(Win32.DCB);
            if (!Win32.GetCommState(m_handle, &dcb))
            {
                m_close_on_settings_error("Could not read comm port settings");
            }

            dcb.BaudRate = (uint)m_baud_rate;
            dcb.ByteSize = (byte)m_byte_size;
            // Parity and StopBits share the DCB's numbering (0-4 and 0-2).
            dcb.Parity = (byte)m_parity;
            dcb.StopBits = (byte)m_stop_bits;

            Win32.DTCflags flags = (Win32.DTCflags)dcb.Flags;
            flags &= ~(Win32.DTCflags.fParity | Win32.DTCflags.fOutxCtsFlow | Win32.DTCflags.fOutxDsrFlow |
                Win32.DTCflags.fDtrControlEnable | Win32.DTCflags.fDtrControlHandshake |
                Win32.DTCflags.fRtsControlToggle);
            // Windows only supports binary mode.
            flags |= Win32.DTCflags.fBinary;
            if (m_parity != Parity.No)
            {
                flags |= Win32.DTCflags.fParity;
            }
            // A handshake line is driven by the driver and gates sending on its partner line;
            // otherwise the line holds the level last set through DTR or RTS.
            if ((m_handshake & Handshake.RTS) == Handshake.RTS)
            {
                flags |= Win32.DTCflags.fRtsControlHandshake | Win32.DTCflags.fOutxCtsFlow;
            }
            else if (m_rts)
            {
                flags |= Win32.DTCflags.fRtsControlEnable;
            }
            if ((m_handshake & Handshake.DTR) == Handshake.DTR)
            {
                flags |= Win32.DTCflags.fDtrControlHandshake | Win32.DTCflags.fOutxDsrFlow;
            }
            else if (m_dtr)
            {
                flags |= Win32.DTCflags.fDtrControlEnable;
            }
            dcb.Flags = (uint)flags;

            if (!Win32.SetCommState(m_handle, &dcb))
            {
                m_close_on_settings_error("Could not apply comm port settings");
            }
        }

        /// <summary>
        /// The serial thread polls every TICKS ms and reads until nothing is left, so ReadFile must
        /// return at once with what is buffered. Writes have no timeout; the Timeout property is
        /// counted by the control itself.
        /// </summary>
        private unsafe void m_write_commtimeouts()
        {
            Win32.COMMTIMEOUTS cto = new Win32.COMMTIMEOUTS();
            cto.ReadIntervalTimeout = Win32.MAXDWORD;
            cto.ReadTotalTimeoutMultiplier = 0;
            cto.ReadTotalTimeoutConstant = 0;
            cto.WriteTotalTimeoutMultiplier = 0;
            cto.WriteTotalTimeoutConstant = 0;
            if (!Win32.SetCommTimeouts(m_handle, &cto))
            {
                m_close_on_settings_error("Could not apply comm port timeouts");
            }
        }

        private void m_close_on_settings_error(string message)
        {
            Win32.CloseHandle(m_handle);
            m_handle = IntPtr.Zero;
            throw new Exception(message);
        }
    }
}
