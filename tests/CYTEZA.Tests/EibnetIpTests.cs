using System.Net;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Eibnet;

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
	}
}
