/*
 * Opens a TCP connection to a telnet-style host and exchanges ASCII text over it, handling option
 * negotiation while reading. Read drains bytes through ParseTelnet, which strips IAC command
 * sequences and answers option requests. It then sleeps TimeOut milliseconds and repeats while
 * more data has arrived. Write and WriteLine send text only while the socket reports connected.
 * Login chains Read and WriteLine, expecting a colon-terminated prompt before the user name and
 * again before the password, and uses its own timeout for the whole exchange.
 */
using Sydefen.Utils.Basics;
using Sydefen.Utils.FileHandling;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    public class TelnetConnection
    {
        private TcpClient TcpSocket;
        /// <summary>
        /// Milliseconds Read sleeps after each drain pass, which also decides how long Read keeps
        /// waiting for more data; Login replaces it temporarily.
        /// </summary>
        private int TimeOut = 100;

        public TelnetConnection(string Hostname, int Port)
        {
            // The TcpClient constructor connects at once, so an unreachable host or port surfaces
            // as an exception from this constructor.
            TcpSocket = new TcpClient(Hostname, Port);
        }
        public void Close()
        {
            // The null check lets Close be called more than once without error.
            if (TcpSocket != null)
            {
                TcpSocket.Close();
                TcpSocket = null;
            }
        }
        public bool Login(string user, string password, int timeout, out string response, out string error)
        {
            bool ret = false;
            error = "";
            // The caller's timeout applies only to the Read calls below; every branch falls
            // through to the restore at the end, so the saved value is always put back.
            int saveTimeOut = TimeOut;
            TimeOut = timeout;
            response = Read();
            // Trailing whitespace is trimmed, so a prompt such as "login: " passes; each later
            // Read is appended, so response holds the whole dialogue.
            if (response.TrimEnd().EndsWith(":") == true)
            {
                if (WriteLine(user, true, out error) == true)
                {
                    response += Read();
                    if (response.TrimEnd().EndsWith(":") == true)
                    {
                        if (WriteLine(password, true, out error) == true)
                        {
                            response += Read();
                            // Success only means both lines were sent; the server's reply to the
                            // password ends up in response but is not checked.
                            ret = true;
                        }
                        else
                        {
                            error = "No sending password: " + error;
                        }
                    }
                    else
                    {
                        error = "No password promt";
                    }
                }
                else
                {
                    error = "No sending user: " + error;
                }
            }
            else
            {
                error = "No login promt";
            }
            TimeOut = saveTimeOut;
            return ret;
        }
        public bool WriteLine(string cmd, bool addLineFeed, out string error)
        {
            // A carriage return is always sent; the line feed is added only on request.
            string addOn = "\r";
            if (addLineFeed == true)
            {
                addOn += "\n";
            }

            return Write(cmd + addOn, out error);
        }
        public bool Write(string cmd, out string error)
        {
            bool ret = false;
            error = "";
            // When the socket is not connected nothing is sent, and the method returns false with
            // an empty error.
            if (TcpSocket.Connected)
            {
                try
                {
                    // ASCII encoding turns every character above 127 into '?', so only 7-bit text
                    // reaches the host unchanged.
                    byte[] buf = System.Text.Encoding.ASCII.GetBytes(cmd.Replace("\0xFF", "\0xFF\0xFF"));
                    TcpSocket.GetStream().Write(buf, 0, buf.Length);
                    ret = true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }
            return ret;
        }
        public string Read()
        {
            // Stays null and is returned as null when the socket is not connected.
            string ret = null;
            if (TcpSocket.Connected)
            {
                StringBuilder sb = new StringBuilder();
                // At least one pass runs even with nothing buffered, so each Read takes at least
                // TimeOut ms. With TimeOut 100, a second burst that arrives 50 ms after the first
                // is collected in the same call, while a gap longer than the sleep ends the read.
                do
                {
                    ParseTelnet(sb);
                    Thread.Sleep(TimeOut);
                } while (TcpSocket.Available > 0);
                ret = sb.ToString();
            }
            return ret;
        }

        public bool IsConnected
        {
            get
            {
                return TcpSocket.Connected;
            }
        }


        private void ParseTelnet(StringBuilder sb)
        {
            while (TcpSocket.Available > 0)
            {
                // Available is above zero, so a byte is already buffered; -1 would mean the stream
                // has ended.
                int input = TcpSocket.GetStream().ReadByte();
                switch (input)
                {

                    case -1:
                        break;
                    // Command sequences are consumed here and never appended to the text.
                    case (int)Verbs.IAC:

                        // interpret as command
                        int inputverb = TcpSocket.GetStream().ReadByte();
                        if (inputverb == -1) break;
                        switch (inputverb)
                        {
                            case (int)Verbs.IAC:
                                //literal IAC = 255 escaped, so append char 255 to string
                                sb.Append((char)inputverb);
                                break;
                            case (int)Verbs.DO:
                            case (int)Verbs.DONT:
                            case (int)Verbs.WILL:
                            case (int)Verbs.WONT:
                                // reply to all options with "WONT", unless it is SGA (suppres go ahead)
                                int inputoption = TcpSocket.GetStream().ReadByte();
                                if (inputoption == -1) break;
                                TcpSocket.GetStream().WriteByte((byte)Verbs.IAC);
                                // Option 3 is accepted: DO 3 gets WILL 3, and the other verbs get
                                // DO 3. Any other option is refused, so IAC DO 24 gets IAC WONT
                                // 24, and WILL, WONT or DONT 24 get IAC DONT 24.
                                if (inputoption == 3)
                                {
                                    TcpSocket.GetStream().WriteByte((inputverb == (int)Verbs.DO ? (byte)Verbs.WILL : (byte)Verbs.DO));
                                }
                                else
                                {
                                    TcpSocket.GetStream().WriteByte((inputverb == (int)Verbs.DO ? (byte)Verbs.WONT : (byte)Verbs.DONT));
                                }
                                TcpSocket.GetStream().WriteByte((byte)inputoption);
                                break;
                            // Any other command byte after IAC is read and dropped.
                            default:
                                break;
                        }
                        break;
                    default:
                        //its regular input
                        sb.Append((char)input);
                        break;
                }
            }
        }
    }
}
