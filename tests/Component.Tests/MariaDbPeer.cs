using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Component.Tests
{
    /// <summary>
    /// Test helper: a MariaDB server of its own (a fresh data folder under the temp folder, on a
    /// free loopback port, without grant checks), stopped and removed again on Dispose. Needs the
    /// server package (mariadb-server), which CI installs.
    /// </summary>
    public sealed class MariaDbPeer : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "MariaDbPeer_" + Guid.NewGuid().ToString("N"));
        private readonly Process _Server;

        public MariaDbPeer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string data = Path.Combine(_Folder, "data");
            Directory.CreateDirectory(_Folder);
            string user = Environment.UserName;
            Run("mariadb-install-db", "--no-defaults --datadir=" + data + " --skip-test-db --user=" + user);
            // NO_NULL_COLLATION_IDS: Connector/NET 8.0 reads every collation's id, which newer
            // MariaDB servers leave empty for some.
            _Server = Process.Start(new ProcessStartInfo("mariadbd",
                "--no-defaults --datadir=" + data + " --socket=" + Path.Combine(_Folder, "sock") + " --port=" + Port
                + " --bind-address=127.0.0.1 --skip-grant-tables --old-mode=NO_NULL_COLLATION_IDS --user=" + user)
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            _Server.ErrorDataReceived += (s, e) => { };
            _Server.BeginErrorReadLine();
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", Port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new InvalidOperationException("MariaDB did not start on port " + Port);
        }

        public int Port { get; private set; }

        private static void Run(string program, string arguments)
        {
            using (Process p = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " failed: " + p.ExitCode);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                _Server.Kill();
                _Server.WaitForExit(10000);
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
