// Stand-in for FluentFTP: FtpClient, a working FTP client (RFC 959) with FTPS (RFC 4217: implicit TLS or AUTH TLS,
// protected data connections), passive data connections (EPSV, then PASV), listings (MLSD, else LIST in Unix or
// DOS form), directory and file checks, recursive directory creation, uploads and downloads with resume and progress.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace FluentFTP
{
    public class FtpClient : IDisposable
    {
        private TcpClient _control;
        private Stream _stream;
        private StreamReader _reader;
        private bool _protectedData;
        private readonly object _lock = new object();

        public FtpClient(string host, int port, string user, string pass)
        {
            Host = host;
            Port = port;
            Credentials = new NetworkCredential(user, pass);
        }

        public string Host { get; set; }
        /// <summary>0 or 21 with implicit TLS means 990.</summary>
        public int Port { get; set; }
        public NetworkCredential Credentials { get; set; }
        public FtpEncryptionMode EncryptionMode { get; set; }
        /// <summary>Accept every server certificate; otherwise only valid chains pass.</summary>
        public bool ValidateAnyCertificate { get; set; }

        // data connections are protected (PROT P) when the control connection is
        private const bool DataConnectionEncryption = true;
        private const SslProtocols SslProtocols = System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls;
        private const int ConnectTimeout = 15000, ReadTimeout = 15000, DataConnectionConnectTimeout = 15000, DataConnectionReadTimeout = 15000;
        private static readonly Encoding Encoding = new UTF8Encoding(false);

        public bool IsConnected { get { return _control != null && _control.Connected && _stream != null; } }

        private bool IsEncrypted { get { return _stream is SslStream; } }

        // ---- connection ----

        public void Connect()
        {
            lock (_lock)
            {
                Disconnect();
                if (string.IsNullOrEmpty(Host)) throw new FtpException("No host is set.");
                int port = Port;
                if (port == 0) port = EncryptionMode == FtpEncryptionMode.Implicit ? 990 : 21;
                _control = new TcpClient();
                IAsyncResult connecting = _control.BeginConnect(Host, port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(ConnectTimeout))
                {
                    CloseSockets();
                    throw new TimeoutException("Timed out trying to connect to " + Host + ":" + port + ".");
                }
                _control.EndConnect(connecting);
                _control.ReceiveTimeout = ReadTimeout;
                _control.SendTimeout = ReadTimeout;
                _stream = _control.GetStream();
                try
                {
                    if (EncryptionMode == FtpEncryptionMode.Implicit) StartTls();
                    SetReader();
                    Expect(Read(), 2, "connect");
                    if (EncryptionMode == FtpEncryptionMode.Explicit)
                    {
                        Expect(Execute("AUTH TLS"), 2, "AUTH TLS");
                        StartTls();
                        SetReader();
                    }
                    Login();
                    if (IsEncrypted && DataConnectionEncryption)
                    {
                        Execute("PBSZ 0");
                        _protectedData = Execute("PROT P").Success;
                    }
                    Execute("OPTS UTF8 ON");
                    Expect(Execute("TYPE I"), 2, "TYPE I");
                }
                catch
                {
                    CloseSockets();
                    throw;
                }
            }
        }

        private void Login()
        {
            FtpReply reply = Execute("USER " + Credentials.UserName);
            if (reply.Code.StartsWith("3")) reply = Execute("PASS " + Credentials.Password);
            if (!reply.Success) throw new FtpCommandException(reply.Code, "Login: " + reply.Code + " " + reply.Message);
        }

        public void Disconnect()
        {
            lock (_lock)
            {
                if (_stream != null)
                {
                    try { Write("QUIT"); Read(); } catch { }
                }
                CloseSockets();
            }
        }

        public void Dispose() { Disconnect(); }

        private void CloseSockets()
        {
            try { if (_stream != null) _stream.Dispose(); } catch { }
            try { if (_control != null) _control.Close(); } catch { }
            _stream = null;
            _reader = null;
            _control = null;
            _protectedData = false;
        }

        private void StartTls()
        {
            var ssl = new SslStream(_stream, false, CheckCertificate);
            ssl.AuthenticateAsClient(Host, new X509CertificateCollection(), SslProtocols, false);
            _stream = ssl;
        }

        private bool CheckCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return ValidateAnyCertificate || errors == SslPolicyErrors.None;
        }

        private void SetReader() { _reader = new StreamReader(_stream, Encoding, false, 1024); }

        private void AutoConnect()
        {
            if (!IsConnected) Connect();
        }

        // ---- commands ----

        private sealed class FtpReply
        {
            public string Code = "";
            public string Message = "";
            public bool Success { get { return Code.StartsWith("1") || Code.StartsWith("2") || Code.StartsWith("3"); } }
        }

        private void Write(string command)
        {
            byte[] bytes = Encoding.GetBytes(command + "\r\n");
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        private FtpReply Read()
        {
            var reply = new FtpReply();
            var message = new StringBuilder();
            string line = _reader.ReadLine();
            if (line == null) { CloseSockets(); throw new IOException("The server closed the connection."); }
            if (line.Length < 3) throw new FtpException("Bad reply: " + line);
            reply.Code = line.Substring(0, 3);
            message.Append(line.Length > 4 ? line.Substring(4) : "");
            if (line.Length > 3 && line[3] == '-')
            {
                while (true)
                {
                    line = _reader.ReadLine();
                    if (line == null) { CloseSockets(); throw new IOException("The server closed the connection."); }
                    if (line.Length >= 4 && line.StartsWith(reply.Code) && line[3] == ' ') { message.Append("\n").Append(line.Substring(4)); break; }
                    message.Append("\n").Append(line);
                }
            }
            reply.Message = message.ToString();
            return reply;
        }

        private FtpReply Execute(string command)
        {
            Write(command);
            return Read();
        }

        private static void Expect(FtpReply reply, int firstDigit, string what)
        {
            if (!reply.Code.StartsWith(firstDigit.ToString(CultureInfo.InvariantCulture)))
                throw new FtpCommandException(reply.Code, what + ": " + reply.Code + " " + reply.Message);
        }

        // ---- data connections ----

        private Stream OpenData(string command, out FtpReply preliminary)
        {
            TcpClient data = OpenPassive();
            try
            {
                preliminary = Execute(command);
                if (!preliminary.Code.StartsWith("1"))
                {
                    data.Close();
                    if (preliminary.Success) return null;
                    throw new FtpCommandException(preliminary.Code, command.Split(' ')[0] + ": " + preliminary.Code + " " + preliminary.Message);
                }
                data.ReceiveTimeout = DataConnectionReadTimeout;
                data.SendTimeout = DataConnectionReadTimeout;
                Stream stream = data.GetStream();
                if (_protectedData)
                {
                    var ssl = new SslStream(stream, false, CheckCertificate);
                    ssl.AuthenticateAsClient(Host, new X509CertificateCollection(), SslProtocols, false);
                    stream = ssl;
                }
                return new DataStream(stream, data);
            }
            catch
            {
                data.Close();
                throw;
            }
        }

        private TcpClient OpenPassive()
        {
            var remote = ((IPEndPoint)_control.Client.RemoteEndPoint).Address;
            int port;
            FtpReply reply = Execute("EPSV");
            Match m = Regex.Match(reply.Message, @"\(\|\|\|(\d+)\|\)");
            if (reply.Code == "229" && m.Success)
            {
                port = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                reply = Execute("PASV");
                m = Regex.Match(reply.Message, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
                if (reply.Code != "227" || !m.Success) throw new FtpCommandException(reply.Code, "PASV: " + reply.Code + " " + reply.Message);
                port = int.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture) * 256 + int.Parse(m.Groups[6].Value, CultureInfo.InvariantCulture);
                // the address in the reply is often a private one behind NAT: the control connection's peer is used
            }
            var data = new TcpClient(remote.AddressFamily);
            IAsyncResult connecting = data.BeginConnect(remote, port, null, null);
            if (!connecting.AsyncWaitHandle.WaitOne(DataConnectionConnectTimeout))
            {
                data.Close();
                throw new TimeoutException("Timed out opening the data connection.");
            }
            data.EndConnect(connecting);
            return data;
        }

        /// <summary>The data stream; closing it closes the data connection.</summary>
        private sealed class DataStream : Stream
        {
            private readonly Stream _inner;
            private readonly TcpClient _client;
            public DataStream(Stream inner, TcpClient client) { _inner = inner; _client = client; }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { _inner.Flush(); }
            public override int Read(byte[] buffer, int offset, int count) { return _inner.Read(buffer, offset, count); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { _inner.Write(buffer, offset, count); }
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        var ssl = _inner as SslStream;
                        if (ssl != null) ssl.ShutdownAsync().Wait(2000);
                    }
                    catch { }
                    try { _inner.Dispose(); } catch { }
                    try { _client.Close(); } catch { }
                }
                base.Dispose(disposing);
            }
        }

        private void EndTransfer(string what)
        {
            FtpReply reply = Read();
            Expect(reply, 2, what);
        }

        // ---- listings ----


        /// <summary>The items of a remote directory, "." and ".." left out.</summary>
        public FtpListItem[] GetListing(string path)
        {
            lock (_lock)
            {
                AutoConnect();
                string dir = string.IsNullOrEmpty(path) ? GetWorkingDirectoryLocked() : path;
                List<string> lines;
                bool machine = true;
                try { lines = ReadLines("MLSD " + dir); }
                catch (FtpCommandException e)
                {
                    if (!e.CompletionCode.StartsWith("5") || e.CompletionCode == "550" && !IsUnknownCommand(e)) throw;
                    machine = false;
                    lines = ReadLines("LIST " + dir);
                }
                var items = new List<FtpListItem>();
                foreach (string line in lines)
                {
                    FtpListItem item = machine ? ParseMlsd(line) : ParseList(line);
                    if (item == null || item.Name == "." || item.Name == "..") continue;
                    item.FullName = dir.TrimEnd('/') + "/" + item.Name;
                    item.Input = line;
                    items.Add(item);
                }
                return items.ToArray();
            }
        }

        private static bool IsUnknownCommand(FtpCommandException e)
        {
            return e.Message.IndexOf("not understood", StringComparison.OrdinalIgnoreCase) >= 0 || e.Message.IndexOf("unknown", StringComparison.OrdinalIgnoreCase) >= 0
                || e.Message.IndexOf("not implemented", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private List<string> ReadLines(string command)
        {
            FtpReply preliminary;
            var lines = new List<string>();
            using (Stream data = OpenData(command, out preliminary))
            {
                if (data == null) return lines;
                using (var reader = new StreamReader(data, Encoding))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        if (line.Length > 0) lines.Add(line);
                }
            }
            EndTransfer(command.Split(' ')[0]);
            return lines;
        }

        private static FtpListItem ParseMlsd(string line)
        {
            int space = line.IndexOf(' ');
            if (space < 0) return null;
            var item = new FtpListItem { Name = line.Substring(space + 1) };
            foreach (string fact in line.Substring(0, space).Split(';'))
            {
                int eq = fact.IndexOf('=');
                if (eq < 0) continue;
                string key = fact.Substring(0, eq).ToLowerInvariant(), value = fact.Substring(eq + 1);
                switch (key)
                {
                    case "type":
                        string type = value.ToLowerInvariant();
                        if (type == "cdir" || type == "pdir") return null;
                        item.Type = type == "dir" ? FtpFileSystemObjectType.Directory : type.StartsWith("os.unix=slink") ? FtpFileSystemObjectType.Link : FtpFileSystemObjectType.File;
                        break;
                    case "size":
                        long size;
                        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out size)) item.Size = size;
                        break;
                    case "modify":
                        DateTime modified;
                        if (DateTime.TryParseExact(value.Split('.')[0], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out modified))
                            item.Modified = modified;
                        break;
                }
            }
            return item;
        }

        private static readonly Regex UnixLine = new Regex(@"^([\-dlbcps])[rwxsStT\-]{9}[+@.]?\s+\d+\s+\S+\s+\S+\s+(\d+)\s+(\w{3}\s+\d{1,2}\s+(?:\d{1,2}:\d{2}|\d{4}))\s(.+)$");
        private static readonly Regex DosLine = new Regex(@"^(\d{2}-\d{2}-\d{2,4})\s+(\d{1,2}:\d{2}\s*[AaPp][Mm]?)\s+(<DIR>|\d+)\s+(.+)$");

        private static FtpListItem ParseList(string line)
        {
            Match m = UnixLine.Match(line);
            if (m.Success)
            {
                var item = new FtpListItem { Name = m.Groups[4].Value };
                char kind = m.Groups[1].Value[0];
                item.Type = kind == 'd' ? FtpFileSystemObjectType.Directory : kind == 'l' ? FtpFileSystemObjectType.Link : FtpFileSystemObjectType.File;
                if (item.Type == FtpFileSystemObjectType.Link)
                {
                    int arrow = item.Name.IndexOf(" -> ", StringComparison.Ordinal);
                    if (arrow > 0) item.Name = item.Name.Substring(0, arrow);
                }
                item.Size = long.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                string date = Regex.Replace(m.Groups[3].Value, @"\s+", " ");
                DateTime modified;
                if (DateTime.TryParseExact(date, new[] { "MMM d HH:mm", "MMM d H:mm", "MMM d yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out modified))
                {
                    if (!date.Contains(":") || modified <= DateTime.Now.AddDays(1)) item.Modified = modified;
                    else item.Modified = modified.AddYears(-1);
                }
                return item;
            }
            m = DosLine.Match(line);
            if (m.Success)
            {
                var item = new FtpListItem { Name = m.Groups[4].Value };
                if (m.Groups[3].Value == "<DIR>") item.Type = FtpFileSystemObjectType.Directory;
                else item.Size = long.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
                DateTime modified;
                if (DateTime.TryParse(m.Groups[1].Value + " " + m.Groups[2].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out modified)) item.Modified = modified;
                return item;
            }
            return null;
        }

        // ---- directories and files ----

        private string GetWorkingDirectoryLocked()
        {
            FtpReply reply = Execute("PWD");
            Expect(reply, 2, "PWD");
            Match m = Regex.Match(reply.Message, "\"(.*)\"");
            return m.Success ? m.Groups[1].Value.Replace("\"\"", "\"") : "/";
        }

        public bool DirectoryExists(string path)
        {
            lock (_lock)
            {
                AutoConnect();
                return DirectoryExistsLocked(path);
            }
        }

        private bool DirectoryExistsLocked(string path)
        {
            if (path == "/" || path == "" || path == ".") return true;
            string current = GetWorkingDirectoryLocked();
            if (!Execute("CWD " + path).Code.StartsWith("2")) return false;
            Execute("CWD " + current);
            return true;
        }

        public bool FileExists(string path)
        {
            lock (_lock)
            {
                AutoConnect();
                FtpReply reply = Execute("SIZE " + path);
                if (reply.Code == "213") return true;
                if (reply.Code == "550") return false;
                // no SIZE: look in the listing of the parent directory
                int slash = path.TrimEnd('/').LastIndexOf('/');
                string parent = slash > 0 ? path.Substring(0, slash) : slash == 0 ? "/" : GetWorkingDirectoryLocked();
                string name = path.Substring(slash + 1);
                try
                {
                    foreach (string line in ReadLines("LIST " + parent))
                    {
                        FtpListItem item = ParseList(line);
                        if (item != null && item.Name == name && item.Type != FtpFileSystemObjectType.Directory) return true;
                    }
                }
                catch (FtpCommandException) { }
                return false;
            }
        }

        /// <summary>Creates the directory and its missing parents; false if it already existed.</summary>
        public bool CreateDirectory(string path)
        {
            lock (_lock)
            {
                AutoConnect();
                path = path.Replace('\\', '/');
                if (DirectoryExistsLocked(path)) return false;
                CreateDirectoryLocked(path);
                return true;
            }
        }

        private void CreateDirectoryLocked(string path)
        {
            int slash = path.TrimEnd('/').LastIndexOf('/');
            if (slash > 0)
            {
                string parent = path.Substring(0, slash);
                if (!DirectoryExistsLocked(parent)) CreateDirectoryLocked(parent);
            }
            FtpReply reply = Execute("MKD " + path);
            if (!reply.Code.StartsWith("2") && !DirectoryExistsLocked(path)) throw new FtpCommandException(reply.Code, "MKD: " + reply.Code + " " + reply.Message);
        }

        // ---- transfers ----

        public FtpStatus UploadFile(string localPath, string remotePath, FtpRemoteExists existsMode = FtpRemoteExists.Overwrite, bool createRemoteDir = false,
            FtpVerify verifyOptions = FtpVerify.None, Action<FtpProgress> progress = null)
        {
            lock (_lock)
            {
                AutoConnect();
                remotePath = remotePath.Replace('\\', '/');
                long length = new FileInfo(localPath).Length;
                long offset = 0;
                string command = "STOR ";
                if (existsMode != FtpRemoteExists.NoCheck && existsMode != FtpRemoteExists.AppendNoCheck)
                {
                    FtpReply size = Execute("SIZE " + remotePath);
                    long remoteLength = -1;
                    if (size.Code == "213") long.TryParse(size.Message.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteLength);
                    if (remoteLength >= 0 && existsMode == FtpRemoteExists.Skip) return FtpStatus.Skipped;
                    if (remoteLength >= 0 && existsMode == FtpRemoteExists.Append)
                    {
                        if (remoteLength >= length) return FtpStatus.Success;
                        offset = remoteLength;
                        command = "APPE ";
                    }
                }
                else if (existsMode == FtpRemoteExists.AppendNoCheck)
                {
                    command = "APPE ";
                }
                if (createRemoteDir)
                {
                    int slash = remotePath.LastIndexOf('/');
                    if (slash > 0 && !DirectoryExistsLocked(remotePath.Substring(0, slash))) CreateDirectoryLocked(remotePath.Substring(0, slash));
                }
                using (var file = new FileStream(localPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    file.Position = offset;
                    FtpReply preliminary;
                    using (Stream data = OpenData(command + remotePath, out preliminary))
                    {
                        if (data == null) return FtpStatus.Failed;
                        Copy(file, data, offset, length, localPath, remotePath, progress);
                    }
                }
                EndTransfer("STOR");
                if (verifyOptions != FtpVerify.None && GetSizeLocked(remotePath) != length)
                {
                    if ((verifyOptions & FtpVerify.Throw) != 0) throw new FtpException("Uploaded file " + remotePath + " has another size.");
                    return FtpStatus.Failed;
                }
                return FtpStatus.Success;
            }
        }

        public FtpStatus DownloadFile(string localPath, string remotePath, FtpLocalExists existsMode = FtpLocalExists.Overwrite,
            FtpVerify verifyOptions = FtpVerify.None, Action<FtpProgress> progress = null)
        {
            lock (_lock)
            {
                AutoConnect();
                remotePath = remotePath.Replace('\\', '/');
                bool exists = File.Exists(localPath);
                if (exists && existsMode == FtpLocalExists.Skip) return FtpStatus.Skipped;
                long length = GetSizeLocked(remotePath);
                long offset = 0;
                if (exists && existsMode == FtpLocalExists.Resume)
                {
                    offset = new FileInfo(localPath).Length;
                    if (length >= 0 && offset >= length) { Report(progress, 100, length, 0, localPath, remotePath); return FtpStatus.Success; }
                    if (offset > 0 && !Execute("REST " + offset.ToString(CultureInfo.InvariantCulture)).Code.StartsWith("3")) offset = 0;
                }
                string folder = Path.GetDirectoryName(Path.GetFullPath(localPath));
                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                using (var file = new FileStream(localPath, offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    FtpReply preliminary;
                    using (Stream data = OpenData("RETR " + remotePath, out preliminary))
                    {
                        if (data == null) return FtpStatus.Failed;
                        Copy(data, file, offset, length, localPath, remotePath, progress);
                    }
                }
                EndTransfer("RETR");
                if (verifyOptions != FtpVerify.None && length >= 0 && new FileInfo(localPath).Length != length)
                {
                    if ((verifyOptions & FtpVerify.Delete) != 0) File.Delete(localPath);
                    if ((verifyOptions & FtpVerify.Throw) != 0) throw new FtpException("Downloaded file " + localPath + " has another size.");
                    return FtpStatus.Failed;
                }
                return FtpStatus.Success;
            }
        }

        private long GetSizeLocked(string path)
        {
            FtpReply reply = Execute("SIZE " + path);
            long size;
            return reply.Code == "213" && long.TryParse(reply.Message.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) ? size : -1;
        }

        private static void Copy(Stream from, Stream to, long offset, long length, string localPath, string remotePath, Action<FtpProgress> progress)
        {
            var buffer = new byte[65536];
            long done = offset;
            var clock = Stopwatch.StartNew();
            long lastReport = -1000;
            int n;
            while ((n = from.Read(buffer, 0, buffer.Length)) > 0)
            {
                to.Write(buffer, 0, n);
                done += n;
                if (progress != null && clock.ElapsedMilliseconds - lastReport >= 200)
                {
                    lastReport = clock.ElapsedMilliseconds;
                    Report(progress, length > 0 ? Math.Min(100.0, done * 100.0 / length) : -1, done, (done - offset) / Math.Max(0.001, clock.Elapsed.TotalSeconds), localPath, remotePath, length);
                }
            }
            to.Flush();
            Report(progress, 100, done, (done - offset) / Math.Max(0.001, clock.Elapsed.TotalSeconds), localPath, remotePath);
        }

        private static void Report(Action<FtpProgress> progress, double percent, long done, double speed, string localPath, string remotePath, long length = -1)
        {
            if (progress == null) return;
            TimeSpan eta = length > 0 && speed > 0 ? TimeSpan.FromSeconds((length - done) / speed) : TimeSpan.Zero;
            progress(new FtpProgress(percent, done, speed, eta, localPath, remotePath));
        }

        public override string ToString() { return "FtpClient " + Host + ":" + Port; }
    }
}
