// Stand-in for OpenPop.NET: Pop3Client, a working POP3 client (RFC 1939): connect over TCP or SSL, USER/PASS or
// APOP authentication, STAT, UIDL, TOP (headers only), RETR, DELE, NOOP, RSET, QUIT. Messages are numbered from 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using OpenPop.Mime;
using OpenPop.Mime.Header;

namespace OpenPop.Pop3
{
    public enum AuthenticationMethod { UsernameAndPassword, Apop, Auto }

    internal enum ConnectionState { Disconnected, Authorization, Transaction }
}

namespace OpenPop.Pop3.Exceptions
{
    public class PopClientException : Exception
    {
        public PopClientException(string message) : base(message) { }
        public PopClientException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerException : PopClientException
    {
        public PopServerException(string message) : base(message) { }
    }

    public class PopServerNotFoundException : PopClientException
    {
        public PopServerNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerNotAvailableException : PopClientException
    {
        public PopServerNotAvailableException(string message, Exception inner) : base(message, inner) { }
    }

    public class InvalidLoginException : PopClientException
    {
        public InvalidLoginException(Exception inner) : base("Server did not accept user credentials", inner) { }
    }

    public class InvalidUseException : PopClientException
    {
        public InvalidUseException(string message) : base(message) { }
    }
}

namespace OpenPop.Pop3
{
    using OpenPop.Pop3.Exceptions;

    public class Pop3Client : IDisposable
    {
        private TcpClient _tcp;
        private Stream _stream;
        private string _apopTimestamp;

        public bool Connected { get { return _stream != null && _tcp != null && _tcp.Connected; } }

        private ConnectionState State { get; set; }

        private bool ApopSupported { get { return _apopTimestamp != null; } }

        public void Connect(string hostname, int port, bool useSsl)
        {
            const int receiveTimeout = 60000, sendTimeout = 60000;
            if (State != ConnectionState.Disconnected) throw new InvalidUseException("You cannot ask to connect to a POP3 server, when we are already connected to one. Disconnect first.");
            try
            {
                _tcp = new TcpClient { ReceiveTimeout = receiveTimeout, SendTimeout = sendTimeout };
                _tcp.Connect(hostname, port);
            }
            catch (Exception e)
            {
                _tcp = null;
                throw new PopServerNotFoundException("Server not found", e);
            }
            Stream stream = _tcp.GetStream();
            if (useSsl)
            {
                var ssl = new SslStream(stream, false);
                ssl.AuthenticateAsClient(hostname);
                stream = ssl;
            }
            _stream = stream;
            string greeting = ReadLine();
            if (!greeting.StartsWith("+OK"))
            {
                Close();
                throw new PopServerNotAvailableException("Server is not available", new PopServerException(greeting));
            }
            Match m = Regex.Match(greeting, "<[^>]+>");
            _apopTimestamp = m.Success ? m.Value : null;
            State = ConnectionState.Authorization;
        }

        public void Authenticate(string username, string password, AuthenticationMethod authenticationMethod)
        {
            if (State != ConnectionState.Authorization) throw new InvalidUseException("You have to be connected and not authorized when trying to authenticate");
            try
            {
                if (authenticationMethod == AuthenticationMethod.Apop || authenticationMethod == AuthenticationMethod.Auto && ApopSupported)
                {
                    if (!ApopSupported) throw new NotSupportedException("APOP is not supported on this server");
                    using (var md5 = MD5.Create())
                    {
                        byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(_apopTimestamp + password));
                        var hex = new StringBuilder();
                        foreach (byte b in hash) hex.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                        Command("APOP " + username + " " + hex);
                    }
                }
                else
                {
                    Command("USER " + username);
                    Command("PASS " + password);
                }
            }
            catch (PopServerException e)
            {
                throw new InvalidLoginException(e);
            }
            State = ConnectionState.Transaction;
        }

        public void Disconnect()
        {
            if (State == ConnectionState.Disconnected) throw new InvalidUseException("You cannot disconnect a connection which is already disconnected");
            try { Command("QUIT"); }
            finally { Close(); }
        }

        public void Dispose()
        {
            if (State != ConnectionState.Disconnected)
            {
                try { Disconnect(); } catch { Close(); }
            }
        }

        private void Close()
        {
            try { if (_stream != null) _stream.Dispose(); } catch { }
            try { if (_tcp != null) _tcp.Close(); } catch { }
            _stream = null;
            _tcp = null;
            State = ConnectionState.Disconnected;
        }

        public int GetMessageCount()
        {
            Transaction();
            string reply = Command("STAT");
            string[] parts = reply.Split(' ');
            return int.Parse(parts[1], CultureInfo.InvariantCulture);
        }

        public string GetMessageUid(int messageNumber)
        {
            Transaction();
            string reply = Command("UIDL " + messageNumber.ToString(CultureInfo.InvariantCulture));
            return reply.Split(' ')[2];
        }

        /// <summary>The unique ids of all messages, in message-number order.</summary>
        public List<string> GetMessageUids()
        {
            Transaction();
            Command("UIDL");
            var uids = new List<string>();
            foreach (string line in ReadMultiLine())
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2) uids.Add(parts[1]);
            }
            return uids;
        }

        /// <summary>The headers of a message (TOP n 0), without downloading its body.</summary>
        public MessageHeader GetMessageHeaders(int messageNumber)
        {
            Transaction();
            Command("TOP " + messageNumber.ToString(CultureInfo.InvariantCulture) + " 0");
            byte[] raw = ReadMultiLineBytes();
            return new Message(raw, false).Headers;
        }

        public Message GetMessage(int messageNumber)
        {
            Transaction();
            Command("RETR " + messageNumber.ToString(CultureInfo.InvariantCulture));
            return new Message(ReadMultiLineBytes());
        }

        /// <summary>Marks the message for deletion; the server deletes it at QUIT.</summary>
        public void DeleteMessage(int messageNumber)
        {
            Transaction();
            Command("DELE " + messageNumber.ToString(CultureInfo.InvariantCulture));
        }

        private void Transaction()
        {
            if (State != ConnectionState.Transaction) throw new InvalidUseException("You cannot use this method when not connected and authenticated");
        }

        private string Command(string command)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(command + "\r\n");
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
            string reply = ReadLine();
            if (!reply.StartsWith("+OK")) throw new PopServerException("The server did not respond with a +OK response. The response was: \"" + reply + "\"");
            return reply;
        }

        private byte[] ReadLineBytes()
        {
            var line = new MemoryStream();
            while (true)
            {
                int b = _stream.ReadByte();
                if (b < 0)
                {
                    Close();
                    throw new PopServerException("The server closed the connection.");
                }
                if (b == '\n') break;
                line.WriteByte((byte)b);
            }
            byte[] result = line.ToArray();
            if (result.Length > 0 && result[result.Length - 1] == '\r') Array.Resize(ref result, result.Length - 1);
            return result;
        }

        private string ReadLine() { return Encoding.ASCII.GetString(ReadLineBytes()); }

        private IEnumerable<string> ReadMultiLine()
        {
            var lines = new List<string>();
            while (true)
            {
                string line = ReadLine();
                if (line == ".") break;
                lines.Add(line.StartsWith("..") ? line.Substring(1) : line);
            }
            return lines;
        }

        private byte[] ReadMultiLineBytes()
        {
            var all = new MemoryStream();
            while (true)
            {
                byte[] line = ReadLineBytes();
                if (line.Length == 1 && line[0] == '.') break;
                int start = line.Length >= 2 && line[0] == '.' && line[1] == '.' ? 1 : 0;
                all.Write(line, start, line.Length - start);
                all.WriteByte((byte)'\r');
                all.WriteByte((byte)'\n');
            }
            return all.ToArray();
        }
    }
}
