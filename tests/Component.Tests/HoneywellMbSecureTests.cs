using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HoneywellMbSecure;
using Sydefen.Definitions.HoneywellMbSecure;

namespace Component.Tests
{
    /// <summary>
    /// The MB-Secure component as the runtime drives it, against a panel on loopback that speaks
    /// ISOM (HTTP requests and answers in WebSocket frames over TLS): it logs in with the user and
    /// the MD5 of the password, reports the panel's identity and reads the states of its smoke
    /// detector; a wrong password is reported as a failed login.
    /// </summary>
    [TestFixture]
    public class HoneywellMbSecureTests
    {
        /// <summary>
        /// A self-signed certificate for 127.0.0.1 (valid 2000-2125, PKCS#12 with password "test"),
        /// made for this test only.
        /// </summary>
        private const string PanelCertificate = "MIIJIQIBAzCCCOcGCSqGSIb3DQEHAaCCCNgEggjUMIII0DCCA48GCSqGSIb3DQEHBqCCA4AwggN8AgEAMIIDdQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQI9mfVD8VKhWUCAggAgIIDSCuxQmnE6JM/mfWA8i3r4EOOglHoDUKsISQnkJ4jrGE3P/v1ftV3faFYxxDky5uHLL+J5Ts0elpPRxTqQcA2hsapRpqrS8abE57vb0LqyutfvBDWljNENDPdXBEw7GEXNl443kEQHgkUyXWENqV3CfdOti9e6dLe5f40I3TUViPK177uygcDKX5zFN01fWChN/RCrLfNdqovfHeL9BopmgMHhkAZpyYJvtfD/ewHQNdZwsP8SxJSfg3Jwss/QqN9IgYUNQb+woIIkBTT+ZlR0h3mGpEP7TuscMSnEkFIEPJCqEmjZvf+ycvfp2emGFTnZxe7WOWnU7i5VENq0WzsAZUyDA77XpHJtdFIcrDKv7DXXCCmkq+YocTX2oSIT+D5XqM6mcTSsiZS2yXINvPC2LGq30y75YPywKgmXNZ+UJAsED/FFe4B14P4zEsK7yAqJfCPepRNwENPzuGGYjwiVpSEJcx+YW9htFs9shqTIR8mU1M0Xtnr9EAKkMa4JB/iL/o3KFPXrXUf80DZ23FGvECw5POoYschaxO+PgXHn+1yAbbpQgElmBbsIeMqGewF11cyfLUUkjsEWQziKaPk4Osr3Sj1GXRUwNvkMEmfkL+ulIcYT8EPHCFlhDsL59vJCK4g1n61nIDB98xFhwwoUQndnJvmj1UbkAXgSLcwrlUh1pjdfo7iIyaybhC6Xx/GSLjoJKog9ZvvT0meUbuXcJZG/gUl5d3yq7z+xBzFjPyXRFuzOuA9yYZGuJby6jv/yZEqJJh/sCRFWSmGJtzjegtMgnu5ojYShVZzHLp5E9qXAskS4D/JKYa7soO935QYG4NXLsDDWb4zrcLT9do0Kgj5rgQaLq1ThAQmHu4GNab6qVwZ5UZgpHNotEz4PBH/EdBR1NNXgxX7jBvMi1znkTjTS3Rg8XdEEI+mo8L47qQovUNNobYV2JAcJ5jaozBDwjZe0QusqBxTweM3br4J/VIXOuWtXddtivqvd98c0UDAeP2KNO/gVctSmnSHH5juA3i7wRohD4i9+d1HExRKiQdMnG8UmqPe+rdYpfqWSGKB9soReUhfsKVo5CUE1yHWHNp+aLHlQz1skpPUtktX/j1wOH5qiPllljCCBTkGCSqGSIb3DQEHAaCCBSoEggUmMIIFIjCCBR4GCyqGSIb3DQEMCgECoIIE5jCCBOIwHAYKKoZIhvcNAQwBAzAOBAjq/sjZ3B31RQICCAAEggTAdjnh84D4fp3hdOV6K0u85H3BT+g2sbQy4on3unEvtpEtgoBng9BeK+3So4lZIGBxcH+AaBCTwR83yAg/vNn0kW+ROCC/sC+HK7lkF64GqGypWOZREXOa5isvo7Owf33jMNegPXn9wWSssUdlHQ/9DQBXrvGJjqTopKoXPbFZO4fKYAELnSN+SmbPU4h+75BiL66yRFwKZCem0RXcfwCDIlYvSQ83GRBGbMBUB2OkvZJcmD4oMuaRflwrEos+86ArhJ+WMzkAcKEZ/ZqFqeA3kg4LEwWJXDR+agAxidsVsItsu3lsIi7+L+ub39gwFm48vwhhGu22gcNk+cf6kPH+SHmvNIXldxxMF0itJ190JZ6uGodxtJdzyH/jsOHu3lF4VxoebBGVxvNR7PwEG/DNkf/LNCjm1RFsfYyu845rOGbn4g4K0oXG1Cq4mpUFbUnxLu0z2cT8rVnmhlivJJaUshdVJsQFTEaB4/FcnlgZ7ZPtcYPWNs2nPM98KvnTJMbwE8VYsCLo6Mvj65xhW0CT5SFwdUSbBXCug236tP9K3pHZyDvzGVFtjzqkBq55dppeQCUZv2wgx4gYU2cGIJKUVt48vcmEFjk4yLb1flNZE+uxB3kdVva70pgUib0H2i106KfNTJnyae5UOm6oG8v49+Afpjp7vPSyIphBpjttgcodof4nTzLR4Kgwn9oCLoinJOYbMxu/Axb1UYrcszXFKEpzBslFwsXrMIxFFMvm+UWF5QvHPMXoopYUsQOINBQNCPNwNIstNTEgVYgnl55A0EQWkb+MXFfBQw12hGqLfg4o9EBwYde/lC5lARuHusWxN1Q+V2Jp/faSqp5DgtlsIdJuB7pno1Mmd3a+antPkOWgtDyZnX47hWn/0lEv9GEhW5tLkifNNm7h3YQqrTTvbO6Iqun/a7YjaAmYvI9Df+lNxMbXOCO/qTHG399SvsYv7uL5vyGsQWkbUUW92xv4JQF/MG5/0LqS0Ik88m0f3zbzEuyqWPv6+ydwwHlNS+U/ZHqKBokEK4rTJEdE7iI4J1s00ahOt3dcXHNglbW/b7YVzizaxju6di1M49EF3aO4pvAD0GCI0C9UJlGsYPEu606fe9TQvzmGo/rYYPdyPsmEeEU5dV06Zzx/F2/0pbxwSszSgbhOf2aRzXG3HoG4aUNTY0nkARtWhfYm+EI8uwJoKrXNLnzPsKjTNdwKncdBIlWRnJcKmtNaGWABo4ENvG3gBJ864D46bRbmfnlW3wF3/rhb719qiKpVlXeB/jYoISNVYCoYMRVj51Y83aHgkUhjCPH08d8H8B3JaU5KPgr81bIm2bLllCDGcTWxmtqAhNzesk6hA/XPLzUMw3BsJsX/amyMWvAPzNf26d+fGjUuUFgpSe0RbWRgcv+JmwnUvoT1o+eMhJ5tevgEaVBbCsPdBs+WX4jkfzSc7iCYc/tmzYIX6ECoIgGK+5O22rPfMJS8RLFxVh9L5Le1WFhwLivkulDG8YpA1ScHtEfWCIkB3IcXjB+EbWVjhoJY5xBY33i6pREiXe8ZEqWkcbOQORGEcb6ARQ3qFEJQrbPNQyXRFLEzRQXs7L4nJ0oybViR4eSrO1otyegThDS+GKK1PjElMCMGCSqGSIb3DQEJFTEWBBRVI9rQSUbYDpAFdzKqJKX2Yo1Z+zAxMCEwCQYFKw4DAhoFAAQUiObBX5ROfmHkhcI2+qoGJOht3AAECPCeBJxh4RTgAgIIAA==";

        private X509Certificate2 _Certificate;
        private Type _TlsSettingsType;
        private object _PreviousTrustAnchors;

        /// <summary>
        /// The component checks the panel's certificate; the test's own certificate is made a trust
        /// anchor of Mono's TLS for the test's time.
        /// </summary>
        [OneTimeSetUp]
        public void TrustThePanel()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                Assert.Ignore("The panel's certificate is trusted through Mono's TLS settings.");
            }
            _TlsSettingsType = Type.GetType("Mono.Security.Interface.MonoTlsSettings, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
            _Certificate = new X509Certificate2(Convert.FromBase64String(PanelCertificate), "test");
            object settings = DefaultTlsSettings();
            PropertyInfo anchors = _TlsSettingsType.GetProperty("TrustAnchors");
            _PreviousTrustAnchors = anchors.GetValue(settings);
            anchors.SetValue(settings, new X509CertificateCollection(new X509Certificate[] { new X509Certificate2(_Certificate.RawData) }));
        }

        [OneTimeTearDown]
        public void ForgetThePanel()
        {
            if (_TlsSettingsType != null)
            {
                _TlsSettingsType.GetProperty("TrustAnchors").SetValue(DefaultTlsSettings(), _PreviousTrustAnchors);
            }
        }

        private object DefaultTlsSettings()
        {
            return _TlsSettingsType.GetProperty("DefaultSettings", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// An ISOM panel for one connection: the WebSocket upgrade, then a request a frame. The first
        /// request must carry the user and the MD5 of the password (Basic authorization), later
        /// ones the session cookie it then sets.
        /// </summary>
        private sealed class IsomPanel : IDisposable
        {
            private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly X509Certificate2 _Certificate;
            private readonly string _Authorization;
            public readonly List<string> Requests = new List<string>();

            /// <summary>
            /// An event list the panel pushes once on the event stream, after its answer to the
            /// first request for the partitions' states.
            /// </summary>
            public string Event;

            public IsomPanel(X509Certificate2 certificate, string user, string password)
            {
                _Certificate = certificate;
                string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "").ToLower();
                _Authorization = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + hash));
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
            }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _Listener.AcceptTcpClient())
                    using (SslStream tls = new SslStream(client.GetStream()))
                    {
                        tls.AuthenticateAsServer(_Certificate);
                        ReadHeader(tls);
                        Write(tls, Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Protocol: honeywell.isom.http\r\n\r\n"));
                        bool loggedIn = false;
                        byte[] payload;
                        while ((payload = ReadFrame(tls)) != null)
                        {
                            string request = Encoding.ASCII.GetString(payload);
                            string firstLine = request.Substring(0, request.IndexOf("\r\n", StringComparison.Ordinal));
                            if (firstLine.StartsWith("HTTP/", StringComparison.Ordinal))
                            {
                                // the client's acknowledgement of a pushed event
                                continue;
                            }
                            lock (Requests)
                            {
                                Requests.Add(firstLine);
                            }
                            bool authorized = loggedIn ? request.Contains("Cookie: session=4711") : request.Contains("Authorization:" + _Authorization + "\r\n");
                            string answer = authorized ? Answer(firstLine.Split(' ')[1]) : null;
                            string head = answer == null ? "HTTP/1.1 401 Unauthorized\r\n" : "HTTP/1.1 200 OK\r\n" + (loggedIn ? string.Empty : "Set-Cookie: session=4711; Path=/\r\n");
                            answer = answer ?? "{}";
                            loggedIn |= authorized;
                            Write(tls, Frame(Encoding.ASCII.GetBytes(head + "Content-Type:application/json\r\nContent-Length:" + answer.Length + "\r\n\r\n" + answer)));
                            if (Event != null && firstLine.Contains(" /ISOM/AC/Partitions/state"))
                            {
                                Write(tls, Frame(Encoding.ASCII.GetBytes("POST /ISOM/EventMgmt/EventStreams/1/ HTTP/1.1\r\nContent-Type:application/json\r\nContent-Length:" + Event.Length + "\r\n\r\n" + Event)));
                                Event = null;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // The test has ended and closed the panel.
                }
            }

            private static string Answer(string uri)
            {
                if (uri == "/ISOM/System/time")
                {
                    return "{\"localTime\":\"2024-06-15T10:00:00\"}";
                }
                if (uri == "/ISOM/System/identifiers")
                {
                    return "{\"description\":\"MB-Secure test panel\",\"deviceSerialNumber\":\"SN4711\"}";
                }
                if (uri == "/ISOM/System/versions")
                {
                    return "{\"bootloaderVer\":\"1.2\",\"executableVer\":{\"majorVersion\":\"4\"}}";
                }
                if (uri.StartsWith("/ISOM/AC/Partitions/state", StringComparison.Ordinal))
                {
                    return "{\"state\":[{\"id\":\"1\"}]}";
                }
                if (uri == "/ISOM/DeviceMgmt/SmokeDetectors/state?q=(id=LIST(12))")
                {
                    return "{\"state\":[{\"id\":\"12\",\"releaseState\":{\"state\":\"release\"},\"omitState\":{\"state\":\"unOmit\"},\"bypassState\":{\"state\":\"normal\"},\"troubleState\":{\"state\":\"normal\"},\"testState\":{\"state\":\"off\"}}]}";
                }
                return "{\"statusCode\":\"ResponseOk\"}";
            }

            private static void ReadHeader(Stream stream)
            {
                StringBuilder header = new StringBuilder();
                while (!header.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
                {
                    int b = stream.ReadByte();
                    if (b < 0)
                    {
                        throw new EndOfStreamException();
                    }
                    header.Append((char)b);
                }
            }

            /// <summary>
            /// The payload of the client's next binary frame (masked, as clients send them); null
            /// for a close frame.
            /// </summary>
            private static byte[] ReadFrame(Stream stream)
            {
                byte[] head = ReadExactly(stream, 2);
                long length = head[1] & 0x7F;
                if (length == 126)
                {
                    byte[] extended = ReadExactly(stream, 2);
                    length = (extended[0] << 8) | extended[1];
                }
                else if (length == 127)
                {
                    byte[] extended = ReadExactly(stream, 8);
                    length = 0;
                    foreach (byte b in extended)
                    {
                        length = (length << 8) | b;
                    }
                }
                byte[] mask = (head[1] & 0x80) != 0 ? ReadExactly(stream, 4) : null;
                byte[] payload = ReadExactly(stream, (int)length);
                for (int i = 0; mask != null && i < payload.Length; i++)
                {
                    payload[i] ^= mask[i % 4];
                }
                return (head[0] & 0x0F) == 0x8 ? null : payload;
            }

            private static byte[] ReadExactly(Stream stream, int count)
            {
                byte[] data = new byte[count];
                int done = 0;
                while (done < count)
                {
                    int read = stream.Read(data, done, count - done);
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    done += read;
                }
                return data;
            }

            private static byte[] Frame(byte[] payload)
            {
                List<byte> frame = new List<byte> { 0x82 };
                if (payload.Length < 126)
                {
                    frame.Add((byte)payload.Length);
                }
                else
                {
                    frame.Add(126);
                    frame.Add((byte)(payload.Length >> 8));
                    frame.Add((byte)payload.Length);
                }
                frame.AddRange(payload);
                return frame.ToArray();
            }

            private static void Write(Stream stream, byte[] data)
            {
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }

            public void Dispose()
            {
                _Listener.Stop();
            }
        }

        private static HoneywellMbSecureComponent StartComponent(IsomPanel panel, RecordingFacade facade, string password)
        {
            return ComponentRun.Start(new HoneywellMbSecureComponent(), facade, configure: c =>
            {
                HoneywellMbSecureChannelList channels = new HoneywellMbSecureChannelList();
                channels.Add(new HoneywellMbSecureChannel { Name = "Area 1", ObjectID = "1", ClassType = ClassTypes.Partition, ClassName = ClassNames.Partition });
                channels.Add(new HoneywellMbSecureChannel { Name = "Smoke 12", ObjectID = "12", Owner = "1", ClassType = ClassTypes.Device, ClassName = ClassNames.SmokeDetector });
                c._Property_Channels = channels;
                c._Property_Ip = "127.0.0.1";
                c._Property_Port = panel.Port;
                c._Property_User = "operator";
                c._Property_Password = password;
                c._Property_DriverOnOff = true;
                c._Property_StateRequestInterval = 0;
            });
        }

        private static Semaphore Signal(RecordingFacade facade, string name, Func<object, bool> accept)
        {
            Semaphore seen = new Semaphore(0, 1000);
            facade.ValueSent += (spName, value) => { if (spName == name && accept(value)) seen.Release(); };
            return seen;
        }

        [Test]
        public void IdentityAndSmokeDetectorStatesAreRead()
        {
            using (IsomPanel panel = new IsomPanel(_Certificate, "operator", "secret"))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore statesRead = Signal(facade, "RequestAllStatesLastDuration", v => true);
                HoneywellMbSecureComponent component = StartComponent(panel, facade, "secret");
                try
                {
                    component.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(statesRead.WaitOne(60000), Is.True, "the states were not read");
                    Assert.That(facade.SentOn("System_Description"), Has.Member("MB-Secure test panel"));
                    Assert.That(facade.SentOn("System_Serial"), Has.Member("SN4711"));
                    Assert.That(facade.SentOn("System_VersionExecutable"), Has.Member("4"));
                    // The smoke detector's names: its partition, itself and the state's suffix.
                    Assert.That(facade.SentOn("Owner 1#SmokeDetector 12#SpNameSuffix_ReleasesStateSingle"), Is.EqualTo(new object[] { true }));
                    Assert.That(facade.SentOn("Owner 1#SmokeDetector 12#SpNameSuffix_OmitState"), Is.EqualTo(new object[] { false }));
                    Assert.That(facade.SentOn("Owner 1#SmokeDetector 12#SpNameSuffix_TestState"), Is.EqualTo(new object[] { false }));
                    lock (panel.Requests)
                    {
                        Assert.That(panel.Requests, Has.Member("GET /ISOM/DeviceMgmt/SmokeDetectors/state?q=(id=LIST(12)) HTTP/1.1"));
                        Assert.That(panel.Requests.FindAll(r => r.StartsWith("POST /ISOM/EventMgmt/EventStreams/filters", StringComparison.Ordinal)), Is.Not.Empty, "no events were registered");
                    }
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void WrongPasswordIsReportedAsFailedLogin()
        {
            using (IsomPanel panel = new IsomPanel(_Certificate, "operator", "secret"))
            {
                RecordingFacade facade = new RecordingFacade();
                Semaphore failed = Signal(facade, "DriverState", v => false.Equals(v));
                HoneywellMbSecureComponent component = StartComponent(panel, facade, "wrong");
                try
                {
                    component.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(failed.WaitOne(30000), Is.True, "the refused login was not reported");
                    Assert.That(facade.SentOn("Debug"), Has.Member("Init failed: (-778) Login-Error."));
                    Assert.That(facade.SentOn("System_Description"), Is.Empty);
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        [Test]
        public void ALocalSounderEventIsSentOnTheSounderPoint()
        {
            using (IsomPanel panel = new IsomPanel(_Certificate, "operator", "secret"))
            {
                panel.Event = "{\"eventList\":[{\"id\":1,\"eventType\":\"/isom/custom/1/ccEVAPPPartitionSignalling.estLocalSounderOn\"}]}";
                RecordingFacade facade = new RecordingFacade();
                Semaphore sounder = Signal(facade, "Partition 1#SpNameSuffix_SounderLocal", v => true);
                Semaphore silentFire = Signal(facade, "Partition 1#SpNameSuffix_SilentAlarmStateFire", v => true);
                HoneywellMbSecureComponent component = StartComponent(panel, facade, "secret");
                try
                {
                    component.SendValuesAfterAllComponentsAreTurnedOn();

                    Assert.That(WaitHandle.WaitAny(new WaitHandle[] { sounder, silentFire }, 60000), Is.Not.EqualTo(WaitHandle.WaitTimeout), "the event was not handled");
                    Assert.That(facade.SentOn("Partition 1#SpNameSuffix_SounderLocal"), Is.EqualTo(new object[] { true }));
                    Assert.That(facade.SentOn("Partition 1#SpNameSuffix_SilentAlarmStateFire"), Is.Empty);
                }
                finally
                {
                    ComponentRun.Stop(component);
                }
            }
        }

        private static HoneywellMbSecureComponent StartWithoutPanel(RecordingFacade facade, params HoneywellMbSecureChannel[] channels)
        {
            return ComponentRun.Start(new HoneywellMbSecureComponent(), facade, configure: c =>
            {
                HoneywellMbSecureChannelList list = new HoneywellMbSecureChannelList();
                foreach (HoneywellMbSecureChannel channel in channels)
                {
                    list.Add(channel);
                }
                c._Property_Channels = list;
                c._Property_DriverOnOff = false;
            });
        }

        [Test]
        public void AnInputRemovedTogetherWithItsOwnerLosesItsPoints()
        {
            RecordingFacade facade = new RecordingFacade();
            // The trimmer takes removed properties off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = facade;
            HoneywellMbSecureComponent component = StartWithoutPanel(facade,
                new HoneywellMbSecureChannel { Name = "Area 1", ObjectID = "1", ClassType = ClassTypes.Partition, ClassName = ClassNames.Partition },
                new HoneywellMbSecureChannel { Name = "Input 7", ObjectID = "7", Owner = "1", ClassType = ClassTypes.Device, ClassName = ClassNames.Input });
            try
            {
                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName("Owner 1#Input 7#SpNameSuffix_OmitState"), Is.Not.Null);

                ComponentRun.Set(component, "Channels", new HoneywellMbSecureChannelList());

                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName("Owner 1#Input 7#SpNameSuffix_OmitState"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(component);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }

        [Test]
        public void APirWithANewObjectIdKeepsItsPointsUnderTheNewId()
        {
            RecordingFacade facade = new RecordingFacade();
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = facade;
            HoneywellMbSecureComponent component = StartWithoutPanel(facade,
                new HoneywellMbSecureChannel { Name = "Area 1", ObjectID = "1", ClassType = ClassTypes.Partition, ClassName = ClassNames.Partition },
                new HoneywellMbSecureChannel { Name = "Pir", ObjectID = "20", Owner = "1", ClassType = ClassTypes.Device, ClassName = ClassNames.Pir });
            try
            {
                HoneywellMbSecureChannelList channels = new HoneywellMbSecureChannelList();
                channels.Add(new HoneywellMbSecureChannel { Name = "Area 1", ObjectID = "1", ClassType = ClassTypes.Partition, ClassName = ClassNames.Partition });
                channels.Add(new HoneywellMbSecureChannel { Name = "Pir", ObjectID = "21", Owner = "1", ClassType = ClassTypes.Device, ClassName = ClassNames.Pir });
                ComponentRun.Set(component, "Channels", channels);

                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName("Owner 1#PIR 21#SpNameSuffix_OmitState"), Is.Not.Null);
                Assert.That(component.SharedProperties.GetSharedPropertyByInternalName("Owner 1#PIR 20#SpNameSuffix_OmitState"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(component);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }
    }
}
