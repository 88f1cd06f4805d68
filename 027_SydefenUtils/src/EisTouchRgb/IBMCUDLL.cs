/*
 * Talks to a device on a serial port using short framed commands. Each request is a length byte, a
 * command group, a subcommand and optional data, closed by a checksum from WE_BCC_Encode. Init
 * opens the port. Each public wrapper retries its CMD_ counterpart, and each CMD_ method fills the
 * shared sendcmdbuf, writes it, and hands a fresh receive buffer to a GetReply variant. That
 * variant waits, drains the input and checks length and, where used, the checksum. Results are
 * integer codes, 0 on success and negative on failure, and text or byte values come back through
 * out parameters.
 */
using System;
using System.IO.Ports;
using System.Windows;
using WpfMessageBox = System.Windows.MessageBox;

namespace Sydefen.Utils.EisTouchRgb
{
    public class IBMCUDLL
    {
        /// <summary>
        /// Shared transmit buffer. Every CMD_ method overwrites its first four or five bytes and
        /// writes only those, so commands on one instance must not overlap.
        /// </summary>
        private byte[] sendcmdbuf = new byte[100];

        /// <summary>
        /// Total number of attempts, not extra retries: the wrapper loops run at most 4 times in
        /// all.
        /// </summary>
        private int iRetryCount = 4;

        /// <summary>
        /// Pause in milliseconds before each repeated attempt; the first attempt starts at once.
        /// </summary>
        private int iRetryDelay = 20;

        /// <summary>
        /// Initial wait in milliseconds that CMD_Set_IBMCU_LED_COLOR passes to GetReply before
        /// draining the reply.
        /// </summary>
        private int iWriteDelay = 20;

        /// <summary>
        /// Initial wait in milliseconds that CMD_Get_IBMCU_LED_COLOR passes to GetReply_None_Check.
        /// </summary>
        private int iReadDelay = 20;

        /// <summary>
        /// Null until Init runs; IsOpened and the CMD_ methods dereference it, so Init must come
        /// first.
        /// </summary>
        private SerialPort m_SerialPort;

        /// <summary>
        /// Replaces any earlier port, sets 8 data bits, no parity, one stop bit and no handshake,
        /// then opens it. When Open throws, the new SerialPort object is still kept, so later
        /// commands see IsOpened false and return -5.
        /// </summary>
        public bool Init(string comport, int baudrate)
        {
            if (this.m_SerialPort != null)
            {
                this.DisposeSerialPort();
            }
            this.m_SerialPort = new SerialPort(comport, baudrate);
            // Bounds a blocking Read; the reply loops only request the count that BytesToRead
            // reports.
            this.m_SerialPort.ReadTimeout = 100;
            this.m_SerialPort.Parity = Parity.None;
            this.m_SerialPort.StopBits = StopBits.One;
            this.m_SerialPort.Handshake = Handshake.None;
            this.m_SerialPort.DataBits = 8;
            this.m_SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(this.m_SerialPort_ErrorReceived);
            try
            {
                this.m_SerialPort.Open();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private bool IsOpened
        {
            get
            {
                return this.m_SerialPort.IsOpen;
            }
        }

        /// <summary>
        /// Returns false both when the port was not open and when Close throws; only closing an
        /// open port yields true.
        /// </summary>
        public bool Close()
        {
            try
            {
                if (!this.m_SerialPort.IsOpen)
                {
                    return false;
                }
                this.m_SerialPort.Close();
            }
            catch (Exception e)
            {
                WpfMessageBox.Show(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the port, unhooks the error handler and disposes it; exceptions are shown in a
        /// message box rather than rethrown.
        /// </summary>
        public void DisposeSerialPort()
        {
            try
            {
                if (this.m_SerialPort != null)
                {
                    this.m_SerialPort.Close();
                    this.m_SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(this.m_SerialPort_ErrorReceived);
                    this.m_SerialPort.Dispose();                    
                }
            }
            catch (Exception e)
            {
                WpfMessageBox.Show(e.ToString());
            }
        }

        private void m_SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            WpfMessageBox.Show(e.ToString());
        }

        /// <summary>
        /// Waits 150 ms, then reads until the input buffer stays empty across a 50 ms pause. The
        /// checks use the total ibytes, so a reply split over several reads is checked as a whole.
        /// </summary>
        private int GetReply(byte[] recbuf)
        {
            int ibytes = 0;
            int readCount = 0;
            System.Threading.Thread.Sleep(150);
            do
            {
                readCount = this.m_SerialPort.BytesToRead;
                if (readCount > 0)
                {
                    // recbuf must hold the whole reply: if ibytes plus readCount passes its
                    // length, SerialPort.Read throws ArgumentException.
                    this.m_SerialPort.Read(recbuf, ibytes, readCount);
                    ibytes += readCount;
                }
                System.Threading.Thread.Sleep(50);
            }
            while (this.m_SerialPort.BytesToRead > 0);
            // Codes: -1 means nothing arrived, -3 fewer than three bytes, -2 a checksum mismatch;
            // otherwise the byte count including the trailing checksum.
            if (ibytes == 0)
            {
                return -1;
            }
            if (ibytes < 3)
            {
                return -3;
            }
            // A valid reply's last byte equals the checksum of all bytes before it, so all its
            // bytes sum to 0 modulo 256.
            byte bcc = this.WE_BCC_Encode(recbuf, ibytes - 1);
            if (bcc != recbuf[ibytes - 1])
            {
                return -2;
            }
            return ibytes;
        }

        /// <summary>
        /// Same read and validation steps as GetReply(byte[]), but with a caller-chosen initial
        /// wait; CMD_Set_LoadDefault passes 1000 ms.
        /// </summary>
        private int GetReply(byte[] recbuf, int time)
        {
            int ibytes = 0;
            int readCount = 0;
            System.Threading.Thread.Sleep(time);
            do
            {
                readCount = this.m_SerialPort.BytesToRead;
                if (readCount > 0)
                {
                    this.m_SerialPort.Read(recbuf, ibytes, readCount);
                    ibytes += readCount;
                }
                System.Threading.Thread.Sleep(50);
            }
            while (this.m_SerialPort.BytesToRead > 0);
            if (ibytes == 0)
            {
                return -1;
            }
            if (ibytes < 3)
            {
                return -3;
            }
            byte bcc = this.WE_BCC_Encode(recbuf, ibytes - 1);
            if (bcc != recbuf[ibytes - 1])
            {
                return -2;
            }
            return ibytes;
        }

        /// <summary>
        /// Same wait, draining and -1 / -3 rules as GetReply(byte[], int), but the last byte is not
        /// compared with a checksum, so any reply of three or more bytes is returned with its
        /// length.
        /// </summary>
        private int GetReply_None_Check(byte[] recbuf, int time)
        {
            int ibytes = 0;
            int readCount = 0;
            System.Threading.Thread.Sleep(time);
            do
            {
                readCount = this.m_SerialPort.BytesToRead;
                if (readCount > 0)
                {
                    this.m_SerialPort.Read(recbuf, ibytes, readCount);
                    ibytes += readCount;
                }
                System.Threading.Thread.Sleep(50);
            }
            while (this.m_SerialPort.BytesToRead > 0);
            if (ibytes == 0)
            {
                return -1;
            }
            if (ibytes < 3)
            {
                return -3;
            }
            byte bcc = this.WE_BCC_Encode(recbuf, ibytes - 1);
            return ibytes;
        }

        /// <summary>
        /// Used for the text replies. It waits a fixed 500 ms, then accepts only replies longer
        /// than 11 bytes whose first byte lies between 49 and 126 inclusive; anything else that
        /// arrived gives -3. No checksum is taken, so every received byte counts as payload.
        /// </summary>
        private int GetReply_None_Check(byte[] recbuf)
        {
            int ibytes = 0;
            int readCount = 0;
            System.Threading.Thread.Sleep(500);
            do
            {
                readCount = this.m_SerialPort.BytesToRead;
                if (readCount > 0)
                {
                    this.m_SerialPort.Read(recbuf, ibytes, readCount);
                    ibytes += readCount;
                }
                System.Threading.Thread.Sleep(50);
            }
            while (this.m_SerialPort.BytesToRead > 0);
            if (ibytes == 0)
            {
                return -1;
            }
            if (ibytes > 11 && recbuf[0] > 48 && recbuf[0] < 127)
            {
                return ibytes;
            }
            return -3;
        }

        /// <summary>
        /// Two's-complement checksum over the first usDataLen bytes: the byte sum wraps modulo 256
        /// and is negated. Example for 4, 160, 0: the sum is 164, ~164 = 91, plus 1 = 92, so the
        /// frame 4, 160, 0, 92 sums to 256, which is 0 modulo 256.
        /// </summary>
        private byte WE_BCC_Encode(byte[] puchMsg, int usDataLen)
        {
            byte checkSum = 0;
            for (int i = 0; i < usDataLen; i++)
            {
                checkSum += puchMsg[i];
            }
            checkSum = (byte)((byte)((byte)(~checkSum) + 1) & 0xFF);
            return checkSum;
        }

        /// <summary>
        /// Calls CMD_Get_BIOS_BOM until it returns 0 or iRetryCount attempts are used, sleeping
        /// iRetryDelay between attempts. It returns the last code, and version holds the last
        /// attempt's text.
        /// </summary>
        public int Get_BIOS_BOM(out string version)
        {
            int ret = -7;
            int retry_count = 0;
            do
            {
                if (retry_count != 0)
                {
                    System.Threading.Thread.Sleep(this.iRetryDelay);
                }
                ret = this.CMD_Get_BIOS_BOM(out version);
                retry_count++;
            }
            while (ret != 0 && retry_count < this.iRetryCount);
            return ret;
        }

        /// <summary>
        /// Sends 4, 160, 0 plus checksum. Each reply byte becomes one character through
        /// Convert.ToChar, so the string is the reply exactly as received.
        /// </summary>
        public int CMD_Get_BIOS_BOM(out string version)
        {
            version = "";
            if (!this.IsOpened)
            {
                return -5;
            }
            byte[] recbuf = new byte[128];
            this.sendcmdbuf[0] = 4;
            this.sendcmdbuf[1] = 160;
            this.sendcmdbuf[2] = 0;
            byte bcc = this.WE_BCC_Encode(this.sendcmdbuf, 3);
            this.sendcmdbuf[3] = bcc;
            this.m_SerialPort.Write(this.sendcmdbuf, 0, 4);
            int ret = this.GetReply_None_Check(recbuf);
            if (ret < 0)
            {
                return ret;
            }
            for (int i = 0; i < ret; i++)
            {
                version += Convert.ToChar(recbuf[i]).ToString();
            }
            return 0;
        }

        /// <summary>
        /// Same retry pattern as Get_BIOS_BOM, around CMD_Get_BIOS_Name.
        /// </summary>
        public int Get_BIOS_Name(out string version)
        {
            int ret = -7;
            int retry_count = 0;
            do
            {
                if (retry_count != 0)
                {
                    System.Threading.Thread.Sleep(this.iRetryDelay);
                }
                ret = this.CMD_Get_BIOS_Name(out version);
                retry_count++;
            }
            while (ret != 0 && retry_count < this.iRetryCount);
            return ret;
        }



        /// <summary>
        /// Same exchange as CMD_Get_BIOS_BOM; only the subcommand byte differs, 1 instead of 0.
        /// </summary>
        public int CMD_Get_BIOS_Name(out string version)
        {
            version = "";
            if (!this.IsOpened)
            {
                return -5;
            }
            byte[] recbuf = new byte[128];
            this.sendcmdbuf[0] = 4;
            this.sendcmdbuf[1] = 160;
            this.sendcmdbuf[2] = 1;
            byte bcc = this.WE_BCC_Encode(this.sendcmdbuf, 3);
            this.sendcmdbuf[3] = bcc;
            this.m_SerialPort.Write(this.sendcmdbuf, 0, 4);
            int ret = this.GetReply_None_Check(recbuf);
            if (ret < 0)
            {
                return ret;
            }
            for (int i = 0; i < ret; i++)
            {
                version = version + Convert.ToChar(recbuf[i]).ToString();
            }
            return 0;
        }

        /// <summary>
        /// Same retry pattern as Get_BIOS_BOM, around CMD_Set_LoadDefault.
        /// </summary>
        public int Set_LoadDefault()
        {
            int ret = -7;
            int retry_count = 0;
            do
            {
                if (retry_count != 0)
                {
                    System.Threading.Thread.Sleep(this.iRetryDelay);
                }
                ret = this.CMD_Set_LoadDefault();
                retry_count++;
            }
            while (ret != 0 && retry_count < this.iRetryCount);
            return ret;
        }

        /// <summary>
        /// Five-byte request 5, 64, 33, 0 plus checksum, with the reply read after a 1000 ms wait.
        /// Status byte recbuf[1] maps 12 to 0, 11 to -7 and anything else to -6.
        /// </summary>
        public int CMD_Set_LoadDefault()
        {
            if (!this.IsOpened)
            {
                return -5;
            }
            byte[] recbuf = new byte[32];
            this.sendcmdbuf[0] = 5;
            this.sendcmdbuf[1] = 64;
            this.sendcmdbuf[2] = 33;
            this.sendcmdbuf[3] = 0;
            byte bcc = this.WE_BCC_Encode(this.sendcmdbuf, 4);
            this.sendcmdbuf[4] = bcc;
            this.m_SerialPort.Write(this.sendcmdbuf, 0, 5);
            int ret = this.GetReply(recbuf, 1000);
            if (ret < 0)
            {
                return ret;
            }
            if (recbuf[1] == 12)
            {
                return 0;
            }
            if (recbuf[1] == 11)
            {
                return -7;
            }
            return -6;
        }

        /// <summary>
        /// Same retry pattern as Get_BIOS_BOM, plus a 50 ms pause after every attempt, including a
        /// successful last one.
        /// </summary>
        public int Set_IBMCU_LED_COLOR(byte color, byte data)
        {
            int ret = -7;
            int retry_count = 0;
            do
            {
                if (retry_count != 0)
                {
                    System.Threading.Thread.Sleep(this.iRetryDelay);
                }
                ret = this.CMD_Set_IBMCU_LED_COLOR(color, data);
                retry_count++;
                System.Threading.Thread.Sleep(50);
            }
            while (ret != 0 && retry_count < this.iRetryCount);
            return ret;
        }

        /// <summary>
        /// Maps color 0 to 3 onto subcommands 16 to 19 and sends 5, 97, subcommand, data, checksum;
        /// an unmapped color returns -4 before the port is checked. Example: color 0 with data 255
        /// sums 5+97+16+255 = 373, which is 117 modulo 256, so the checksum byte is 139.
        /// </summary>
        public int CMD_Set_IBMCU_LED_COLOR(byte color, byte data)
        {
            byte cmd = 0;
            switch (color)
            {
                case 0:
                    cmd = 16;
                    break;
                case 1:
                    cmd = 17;
                    break;
                case 2:
                    cmd = 18;
                    break;
                case 3:
                    cmd = 19;
                    break;
                default:
                    return -4;
            }
            if (!this.IsOpened)
            {
                return -5;
            }
            byte[] recbuf = new byte[32];
            this.sendcmdbuf[0] = 5;
            this.sendcmdbuf[1] = 97;
            this.sendcmdbuf[2] = cmd;
            this.sendcmdbuf[3] = data;
            byte bcc = this.WE_BCC_Encode(this.sendcmdbuf, 4);
            this.sendcmdbuf[4] = bcc;
            this.m_SerialPort.Write(this.sendcmdbuf, 0, 5);
            int ret = this.GetReply(recbuf, this.iWriteDelay);
            if (ret < 0)
            {
                return ret;
            }
            // Same status decoding as CMD_Set_LoadDefault: 12 is accepted, 11 gives -7, other
            // values -6.
            if (recbuf[1] == 12)
            {
                return 0;
            }
            if (recbuf[1] == 11)
            {
                return -7;
            }
            return -6;
        }

        /// <summary>
        /// Same retry pattern as Get_BIOS_BOM; value holds the last attempt's result, 0 when it
        /// failed.
        /// </summary>
        public int Get_IBMCU_LED_COLOR(byte color, out byte value)
        {
            int ret = -7;
            int retry_count = 0;
            do
            {
                if (retry_count != 0)
                {
                    System.Threading.Thread.Sleep(this.iRetryDelay);
                }

                ret = this.CMD_Get_IBMCU_LED_COLOR(color, out value);
                retry_count++;
            }
            while (ret != 0 && retry_count < this.iRetryCount);
            return ret;
        }

        /// <summary>
        /// Maps color 0 to 2 onto subcommands 16 to 18 and sends the four-byte read request 4, 96,
        /// subcommand, checksum; any other color returns -4 with value left at 0.
        /// </summary>
        public int CMD_Get_IBMCU_LED_COLOR(byte color, out byte value)
        {
            byte cmd = 0;
            value = 0;
            switch (color)
            {
                case 0:
                    cmd = 16;
                    break;
                case 1:
                    cmd = 17;
                    break;
                case 2:
                    cmd = 18;
                    break;
                default:
                    return -4;
            }
            if (!this.IsOpened)
            {
                return -5;
            }
            byte[] recbuf = new byte[32];
            this.sendcmdbuf[0] = 4;
            this.sendcmdbuf[1] = 96;
            this.sendcmdbuf[2] = cmd;
            byte bcc = this.WE_BCC_Encode(this.sendcmdbuf, 3);
            this.sendcmdbuf[3] = bcc;
            this.m_SerialPort.Write(this.sendcmdbuf, 0, 4);
            // With no checksum check, the reply is accepted only if recbuf[1] echoes the
            // subcommand (else -4); the level is taken from recbuf[2].
            int ret = this.GetReply_None_Check(recbuf, this.iReadDelay);
            if (ret < 0)
            {
                return ret;
            }
            if (recbuf[1] != cmd)
            {
                return -4;
            }
            value = recbuf[2];
            return 0;
        }
    }
}
