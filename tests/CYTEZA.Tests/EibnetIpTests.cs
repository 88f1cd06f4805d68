using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Eibnet;
using Sydefen.CYTEZA.IGS;

namespace CYTEZA.Tests
{
	[TestFixture]
	[IntegrationTest]
	public class EibnetIpTests
	{
		// L_Data.req of a group write "1" from 1.1.1 to 1/2/3, as EMI2 without its length octet:
		// message code, control, source, destination, NPCI (group, hop count 6, length 1), TPCI, APCI|data.
		internal static readonly byte[] GroupWriteEmi2 = { 0x11, 0xBC, 0x11, 0x01, 0x0A, 0x03, 0xE1, 0x00, 0x81 };

		[Test]
		public void TunnelingConnection_ConnectsAndWritesAGroupTelegramThroughTheGateway()
		{
			using (TunnelingPeer gateway = new TunnelingPeer(0))
			{
				CTunnelingConnection connection = new CTunnelingConnection(IPAddress.Loopback, new CIpv4Hpai(gateway.EndPoint.Address, gateway.EndPoint.Port));
				connection.TunnelingLayer = TunnelingCytezaLayer.TunnelLinkLayer;
				connection.Connect();
				try
				{
					Assert.AreEqual(CEibnetIpConnection.ConnectionState.Connected, connection.State);
					Assert.AreEqual(TunnelingPeer.ChannelId, connection.CommunicationChannelId);
					Assert.AreEqual(TunnelingPeer.GatewayIndividualAddress, connection.IndividualAddress);

					cEmiTelegram telegram = new cEmiTelegram();
					telegram.InitializeFromEmi2WithoutTelegramLengthFrame(GroupWriteEmi2);
					cEmiData data = new cEmiData();
					data.cEmiTel = telegram;
					connection.Write(data);
					connection.Write(data);

					Assert.IsTrue(gateway.TunnelingRequestReceived.WaitOne(60000), "first tunnelling request");
					Assert.IsTrue(gateway.TunnelingRequestReceived.WaitOne(60000), "second tunnelling request");
					lock (gateway.TunnelingRequests)
					{
						CTunnelingRequestBody first = gateway.TunnelingRequests[0];
						Assert.AreEqual(TunnelingPeer.ChannelId, first.ConnectionHeader.CommunicationChannelId);
						Assert.AreEqual(0, first.ConnectionHeader.SequenceCounter.Value);
						Assert.AreEqual(new byte[] { 0x11, 0x00, 0xBC, 0xE0, 0x11, 0x01, 0x0A, 0x03, 0x01, 0x00, 0x81 }, first.cEmiData.Data);
						// the acknowledged first request moves the sequence on
						Assert.AreEqual(1, gateway.TunnelingRequests[1].ConnectionHeader.SequenceCounter.Value);
					}
				}
				finally
				{
					connection.Disconnect();
				}
				Assert.AreEqual(CEibnetIpConnection.ConnectionState.Disconnected, connection.State);
			}
		}

		[Test]
		public void TunnelingConnection_ReportsTheStatusOfARefusedConnect()
		{
			using (TunnelingPeer gateway = new TunnelingPeer(0x24))	// E_NO_MORE_CONNECTIONS
			{
				CTunnelingConnection connection = new CTunnelingConnection(IPAddress.Loopback, new CIpv4Hpai(gateway.EndPoint.Address, gateway.EndPoint.Port));
				EibnetIpConnectException refused = Assert.Throws<EibnetIpConnectException>(() => connection.Connect());
				Assert.AreEqual(0x24, refused.ErrorCode);
				Assert.AreNotEqual(CEibnetIpConnection.ConnectionState.Connected, connection.State);
			}
		}

		// IGS multicasts on port 51000 plus the project id.
		private const int IgsProjectId = 83;

		[Test]
		public void IgsWrapper_ReportsAGroupWriteOfAnotherParticipantWithItsSenderAndGroup()
		{
			EIBIGSWrapper wrapper = new EIBIGSWrapper();
			wrapper.ProjectID = IgsProjectId;
			byte[] sender = null, group = null;
			ManualResetEvent received = new ManualResetEvent(false);
			// only the data event is subscribed, none of the L_Data events
			wrapper.eisDataEvent += (pa, data, destGroupAddr, bIntern, rawTelegram, eventType) =>
			{
				sender = pa;
				group = destGroupAddr;
				received.Set();
			};
			wrapper.Start();
			try
			{
				// a group write "1" from 1.1.5 to 1/2/3
				byte[] packet = new EIBIGSPacket(false, new byte[] { 0x11, 0x05 }, new byte[] { 0x0A, 0x03 }, new byte[] { 0x01 }).Buffer;
				using (UdpClient participant = new UdpClient())
				{
					participant.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse("239.192.39.238"), 51000 + IgsProjectId));
				}

				Assert.IsTrue(received.WaitOne(10000), "group write reported");
				Assert.AreEqual(new byte[] { 0x11, 0x05 }, sender);
				Assert.AreEqual(new byte[] { 0x0A, 0x03 }, group);
			}
			finally
			{
				wrapper.Stop();
			}
		}

		[Test]
		public void IgsWrapper_SendsAGroupReadWithoutABusMonitor()
		{
			EIBIGSWrapper wrapper = new EIBIGSWrapper();
			wrapper.ProjectID = IgsProjectId;
			ManualResetEvent readSeen = new ManualResetEvent(false);
			// the wrapper hears its own multicast read as an L_Data.req
			wrapper.L_Data_reqEvent += () => readSeen.Set();
			wrapper.Start();
			try
			{
				string rawTelegram = null;
				wrapper.requestValue(new byte[] { 0x0A, 0x03 }, ref rawTelegram);
				Assert.IsTrue(readSeen.WaitOne(10000), "group read sent");
			}
			finally
			{
				wrapper.Stop();
			}
		}

		[Test]
		public void IgsWrapper_DisposedAfterStop()
		{
			EIBIGSWrapper wrapper = new EIBIGSWrapper();
			wrapper.ProjectID = IgsProjectId;
			wrapper.Start();
			wrapper.Stop();
			Assert.DoesNotThrow(() => wrapper.Dispose());
		}
	}
}
