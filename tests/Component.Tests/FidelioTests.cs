using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Fidelio;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Fidelio;

namespace Component.Tests
{
    /// <summary>
    /// The Fidelio component as the runtime drives it, against a hotel system's FIAS interface that
    /// a TCP listener on this machine stands for: after the server's link start the component logs
    /// in and subscribes to the guest records; a guest checked in to a configured room reaches the
    /// points of the room's first guest.
    /// </summary>
    [TestFixture]
    public class FidelioTests
    {
        private static void SendRecord(NetworkStream stream, string record)
        {
            byte[] bytes = Encoding.ASCII.GetBytes("\u0002" + record + "\u0003");
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads records (STX ... ETX) until one starts with the given record id; all read land in seen.
        /// </summary>
        private static bool ReadUntil(NetworkStream stream, string recordId, List<string> seen)
        {
            StringBuilder record = new StringBuilder();
            while (true)
            {
                int b;
                try
                {
                    b = stream.ReadByte();
                }
                catch (System.IO.IOException)
                {
                    return false;
                }
                if (b < 0)
                {
                    return false;
                }
                if (b == 2)
                {
                    record.Clear();
                }
                else if (b == 3)
                {
                    seen.Add(record.ToString());
                    if (record.ToString().StartsWith(recordId + "|"))
                    {
                        return true;
                    }
                }
                else
                {
                    record.Append((char)b);
                }
            }
        }

        [Test]
        public void ACheckedInGuestReachesTheRoomsGuestPoints()
        {
            TcpListener pms = new TcpListener(IPAddress.Loopback, 0);
            pms.Start();
            int port = ((IPEndPoint)pms.LocalEndpoint).Port;
            RecordingFacade facade = new RecordingFacade();
            string guestName = null;
            ManualResetEvent nameSent = new ManualResetEvent(false);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Room101#Guest_1#SpSuffixGuestName" && value is DataPointStringExtendedValue)
                {
                    guestName = ((DataPointStringExtendedValue)value).GetString();
                    nameSent.Set();
                }
            };
            FidelioComponent fidelio = ComponentRun.Start(new FidelioComponent(), facade, configure: c =>
            {
                FidelioChannelList rooms = new FidelioChannelList();
                rooms.Add("1", new FidelioChannel { ID = 1, Name = "Room101", RoomNumber = 101, MaxGuestsInRoom = 2 });
                ComponentRun.Set(c, "Channels", rooms);
                ComponentRun.Set(c, "ServerIp", "127.0.0.1");
                ComponentRun.Set(c, "ServerPort", port);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                fidelio.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(pms.Server.Poll(30000000, SelectMode.SelectRead), Is.True, "the component connected");
                using (TcpClient client = pms.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 30000;
                    List<string> seen = new List<string>();
                    SendRecord(stream, "LS|DA240310|TI120000|");
                    Assert.That(ReadUntil(stream, "LA", seen), Is.True, "the link was set up");
                    Assert.That(seen, Has.Some.StartsWith("LD|").And.Some.StartsWith("LR|RIGI|"));

                    SendRecord(stream, "GI|RN101|G#4711|GNMiller|GFAnna|GLGE|GA240310|GD240312|GSN|");
                    Assert.That(nameSent.WaitOne(30000), Is.True, "the guest's name was sent");
                    Assert.That(guestName, Is.EqualTo("Miller"));
                }
            }
            finally
            {
                ComponentRun.Stop(fidelio);
                pms.Stop();
            }
        }
    }
}
