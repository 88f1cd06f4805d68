using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.BoseVolumeCheck;
using Sydefen.ComponentUtils.BOSE;
using Sydefen.Definitions.BoseVolumeCheck;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The volume check as the runtime drives it: on each trigger it asks the audio processor
    /// (a peer on this machine, at the protocol's port) for the volume of each channel and sends
    /// it in dB on the channel's shared property.
    /// </summary>
    [TestFixture]
    public class BoseVolumeCheckTests
    {
        /// <summary>
        /// Answers each "GV slot,channel" request with the volume step 0x50 (-20 dB).
        /// </summary>
        private static void ServeVolumes(TcpListener listener)
        {
            try
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StringBuilder received = new StringBuilder();
                    byte[] buffer = new byte[256];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received.Append(Encoding.ASCII.GetString(buffer, 0, read));
                        string text = received.ToString();
                        int start = text.IndexOf("GV", StringComparison.Ordinal);
                        int end = start < 0 ? -1 : text.IndexOf('\r', start);
                        if (end > start)
                        {
                            string request = text.Substring(start, end - start);
                            received.Remove(0, end + 1);
                            byte[] answer = Encoding.ASCII.GetBytes(request + ",50\r");
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The test has ended and closed the listener.
            }
        }

        [Test]
        public void ATriggerReadsTheVolumeOfEachChannel()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, BoseControlSpaceProtocol.ESP_PORT);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                Assert.Ignore("The protocol's port is in use on this machine.");
            }
            Thread peer = new Thread(() => ServeVolumes(listener)) { IsBackground = true };
            peer.Start();

            RecordingFacade facade = new RecordingFacade();
            BoseVolumeCheckComponent check = new BoseVolumeCheckComponent();
            check.ID = new PPCID(1, 2, 11);
            check.CommunicationFacade = facade;
            check.RTValueStore = new MemoryRTValueStore();
            check.InitStaticProperties();
            BoseVolumeCheckChannelList channels = new BoseVolumeCheckChannelList();
            BoseVolumeCheckChannel hall = new BoseVolumeCheckChannel { Name = "Hall", SlotNumber = 1, ChannelNumber = 2 };
            channels.Add(hall.ID, hall);
            check.SetValue("Channels", channels);
            check.SetValue("IP Address", "127.0.0.1");
            check.InitDynamicProperties();
            check.AfterLoad();
            check.TurnOn();
            try
            {
                check.SendValuesAfterAllComponentsAreTurnedOn();
                check.SharedProperties.GetSharedPropertyByInternalName("BoseVolumeCheck_SP_Trigger").ReceiveValue(true, DateTime.Now);

                Assert.That(facade.SentOn("Hall"), Is.EqualTo(new object[] { -20.0 }));
            }
            finally
            {
                check.TurnOff();
                check.Dispose();
                listener.Stop();
            }
        }
    }
}
