using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.RemoteTerminal;
using Sydefen.Definitions.RemoteTerminal;

namespace Component.Tests
{
    /// <summary>
    /// The remote terminal component as the runtime drives it, against a Telnet server on this
    /// machine (a small peer of the test): it logs in with the configured user and password, a
    /// channel's trigger sends its command line, the server's answer reaches the channel's response
    /// point.
    /// </summary>
    [TestFixture]
    public class RemoteTerminalTests
    {
        /// <summary>
        /// A Telnet server: login and password prompts, then "$ " and for each line "you said: line".
        /// </summary>
        private sealed class TelnetPeer : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            public string User;
            public string Password;

            public TelnetPeer()
            {
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        writer.Write("login: ");
                        User = reader.ReadLine();
                        writer.Write("Password: ");
                        Password = reader.ReadLine();
                        writer.Write("$ ");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            writer.WriteLine("you said: " + line);
                            writer.Write("$ ");
                        }
                    }
                }
                catch (Exception)
                {
                    // component closed the connection
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        [Test]
        public void LogsInAndAnswersATriggeredCommand()
        {
            using (TelnetPeer server = new TelnetPeer())
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore connected = new Semaphore(0, 1000);
                Semaphore answered = new Semaphore(0, 1000);
                string answer = null;
                facade.ValueSent += (name, value) =>
                {
                    if (name == "ConnectionState" && true.Equals(value))
                    {
                        connected.Release();
                    }
                    if (name == "Uptime_SpNameSuffixCommandResponse")
                    {
                        answer = Convert.ToString(value);
                        answered.Release();
                    }
                };
                RemoteTerminalComponent terminal = ComponentRun.Start(new RemoteTerminalComponent(), facade, configure: c =>
                {
                    RemoteTerminalChannelList channels = new RemoteTerminalChannelList();
                    channels.Add("1", new RemoteTerminalChannel { ID = 1, Name = "Uptime", Command = "uptime" });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { Host = "127.0.0.1", Port = (ushort)server.Port, UserName = "admin", Password = "secret" });
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    terminal.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(connected.WaitOne(20000), Is.True, "the terminal connected and logged in");
                    Assert.That(server.User, Is.EqualTo("admin"));
                    Assert.That(server.Password, Is.EqualTo("secret"));

                    ComponentRun.Receive(terminal, "Uptime_SpNameSuffixCommandTrigger", true);
                    Assert.That(answered.WaitOne(20000), Is.True, "the answer reached the response point");
                    Assert.That(answer, Does.Contain("you said: uptime"));
                }
                finally
                {
                    ComponentRun.Stop(terminal);
                }
            }
        }
    }
}
