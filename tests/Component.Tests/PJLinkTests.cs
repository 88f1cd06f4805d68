using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.PJLink;

namespace Component.Tests
{
    /// <summary>
    /// The PJLink projector control as the runtime drives it: the driver switched on against a
    /// projector on this machine (a small PJLink peer on a loopback address of its own, since
    /// the protocol's port 4352 is fixed), its states read, a power command sent.
    /// </summary>
    [TestFixture]
    public class PJLinkTests
    {
        /// <summary>
        /// A PJLink class 1 projector without password: greets with "PJLINK 0", answers queries
        /// from its table and acknowledges settings with OK.
        /// </summary>
        private sealed class ProjectorPeer : IDisposable
        {
            private readonly TcpListener _Listener;
            private readonly Thread _Thread;
            public readonly List<string> Commands = new List<string>();
            public readonly Semaphore CommandReceived = new Semaphore(0, 1000);

            public ProjectorPeer(IPAddress address)
            {
                _Listener = new TcpListener(address, 4352);
                _Listener.Start();
                _Thread = new Thread(Serve) { IsBackground = true };
                _Thread.Start();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = _Listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            Write(stream, "PJLINK 0");
                            string line;
                            while ((line = ReadLine(stream)) != null)
                            {
                                int start = line.IndexOf('%');
                                if (start < 0 || line.Length < start + 8)
                                {
                                    continue;
                                }
                                line = line.Substring(start);
                                lock (Commands)
                                {
                                    Commands.Add(line);
                                }
                                CommandReceived.Release();
                                string code = line.Substring(0, 6);
                                string parameter = line.Substring(7);
                                Write(stream, code + "=" + (parameter == "?" ? Answer(code) : "OK"));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // listener stopped
                }
            }

            private static string Answer(string code)
            {
                switch (code)
                {
                    case "%1POWR": return "1";
                    case "%1INPT": return "31";
                    case "%1AVMT": return "30";
                    case "%1ERST": return "000000";
                    case "%1LAMP": return "1200 1";
                    case "%1CLSS": return "1";
                    case "%1NAME": return "Beamer";
                    default: return "ERR1";
                }
            }

            private static string ReadLine(NetworkStream stream)
            {
                StringBuilder line = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b == '\r')
                    {
                        return line.ToString();
                    }
                    line.Append((char)b);
                }
                return null;
            }

            private static void Write(NetworkStream stream, string text)
            {
                byte[] data = Encoding.ASCII.GetBytes(text + "\r");
                stream.Write(data, 0, data.Length);
            }

            public bool WaitFor(string command, int timeout)
            {
                DateTime end = DateTime.Now.AddMilliseconds(timeout);
                while (true)
                {
                    lock (Commands)
                    {
                        if (Commands.Contains(command))
                        {
                            return true;
                        }
                    }
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0 || !CommandReceived.WaitOne(left))
                    {
                        return false;
                    }
                }
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        [Test]
        public void DriverReadsTheProjectorsStateAndSendsThePowerCommand()
        {
            IPAddress address = IPAddress.Parse("127.0.0.77");
            using (ProjectorPeer projector = new ProjectorPeer(address))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore powerState = new Semaphore(0, 100);
                facade.ValueSent += (name, value) => { if (name == "StatePower") powerState.Release(); };
                PJLinkComponent pjlink = ComponentRun.Start(new PJLinkComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "DeviceIp", address.ToString());
                    ComponentRun.Set(c, "LocalIp", "127.0.0.1");
                    ComponentRun.Set(c, "EnableUdpReceiver", false);
                    ComponentRun.Set(c, "CyclicRequest", false);
                    ComponentRun.Set(c, "CloseConnection", false);
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    pjlink.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(powerState.WaitOne(15000), Is.True, "power state read: " + string.Join(" | ", facade.SentOn("Debug")) + " // " + string.Join(",", projector.Commands));
                    Assert.That(facade.SentOn("StatePower")[0], Is.EqualTo(true));
                    Assert.That(facade.SentOn("Reachable"), Does.Contain(true));

                    ComponentRun.Receive(pjlink, "CommandPower", false);

                    Assert.That(projector.WaitFor("%1POWR 0", 15000), Is.True, "power off sent");
                }
                finally
                {
                    ComponentRun.Stop(pjlink);
                }
            }
        }

        [Test]
        public void DriverSwitchedOnAfterTheSettingWasChangedReadsTheProjector()
        {
            IPAddress address = IPAddress.Parse("127.0.0.78");
            using (ProjectorPeer projector = new ProjectorPeer(address))
            {
                RecordingFacade facade = new RecordingFacade();
                PJLinkComponent pjlink = ComponentRun.Start(new PJLinkComponent(), facade, configure: c =>
                {
                    ComponentRun.Set(c, "DeviceIp", address.ToString());
                    ComponentRun.Set(c, "LocalIp", "127.0.0.1");
                    ComponentRun.Set(c, "EnableUdpReceiver", false);
                    ComponentRun.Set(c, "CyclicRequest", false);
                    ComponentRun.Set(c, "CloseConnection", false);
                    ComponentRun.Set(c, "DriverOnOff", false);
                });
                try
                {
                    pjlink.SendValuesAfterAllComponentsAreTurnedOn();
                    ComponentRun.Set(pjlink, "DriverOnOff", true);

                    ComponentRun.Receive(pjlink, "Sp_DriverOnOff", true);

                    Assert.That(projector.WaitFor("%1POWR ?", 15000), Is.True, "projector read: " + string.Join(" | ", facade.SentOn("Debug")));
                }
                finally
                {
                    ComponentRun.Stop(pjlink);
                }
            }
        }
    }
}
