using System.Collections;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Eibnet;
using Sydefen.CYTEZA.FT12;

namespace CYTEZA.Tests
{
	[TestFixture]
	[UnitTest]
	public class CEmiTelegramTests
	{
		[Test]
		public void CEmiTelegram_ConvertsAGroupWriteBetweenEmi2AndCEmi()
		{
			Assert.AreEqual("1100BCE011010A03010081", EMITelegramConverter.EMI2ToCEMI(EibnetIpTests.GroupWriteEmi2));

			cEmiTelegram telegram = new cEmiTelegram();
			telegram.InitializeFromEmi2WithoutTelegramLengthFrame(EibnetIpTests.GroupWriteEmi2);
			Assert.AreEqual(cEmiTelegram.cEmiService.LDataReq, telegram.Service);
			Assert.AreEqual(0x0A03, telegram.DA);
			Assert.AreEqual(cEmiTelegram.CControlField2.eAddressType.Group, telegram.Ctrl2.AddressType);
			Assert.AreEqual(new byte[] { 0x09, 0x11, 0xBC, 0x11, 0x01, 0x0A, 0x03, 0xE1, 0x00, 0x81 }, telegram.GetEmi2Frame());
		}

		[Test]
		public void CEmiTelegram_BusmonitorFramesWithAdditionalInfo_CompareTheirWholePayload()
		{
			// L_Busmon.ind with a two-byte info field, group writes of 20.84 and 20.86 (DPT 9) to 1/2/3
			cEmiTelegram lower = new cEmiTelegram(new byte[] { 0x2B, 0x02, 0x03, 0x00, 0xBC, 0xE0, 0x11, 0x01, 0x0A, 0x03, 0x03, 0x00, 0x80, 0x0C, 0x12 });
			cEmiTelegram higher = new cEmiTelegram(new byte[] { 0x2B, 0x02, 0x03, 0x00, 0xBC, 0xE0, 0x11, 0x01, 0x0A, 0x03, 0x03, 0x00, 0x80, 0x0C, 0x13 });

			Assert.AreEqual(-1, lower.CompareDataTo(higher));
		}

		[Test]
		public void EisData_ReadsSignedValuesAboveTheirPositiveRangeAsNegative()
		{
			Assert.AreEqual((sbyte)-1, new EISData(new byte[] { 0x00, 0xFF }).AsSByte());
			Assert.AreEqual((short)-32768, new EISData(new byte[] { 0x00, 0x00, 0x80 }).AsInt16());
			Assert.AreEqual((short)528, new EISData(new byte[] { 0x00, 0x10, 0x02 }).AsInt16());
		}

		[Test]
		public void RoutingLostMessageBody_StartsWithAStructureLengthOfFour()
		{
			CRoutingLostMessageBody body = new CRoutingLostMessageBody();
			body.LostMessageInfo.LostMessageCount = 3;

			Assert.AreEqual(new byte[] { 0x04, 0x00, 0x00, 0x03 }, body.ToProtocolRep());
		}

		[Test]
		public void ProtocolRep_ReadsTwoLittleEndianBytesAsTheirValue()
		{
			ArrayList packet = new ArrayList { (byte)0x01, (byte)0x02 };

			Assert.AreEqual(0x0201u, CProtocolRep.GetUintLE(ref packet, 2));
			Assert.AreEqual(0, packet.Count);
		}

		[Test]
		public void Ft12Wrapper_DisposesWithoutHavingStarted()
		{
			// as the bus component's Dispose does for a component that was never switched on
			FT12Wrapper wrapper = new FT12Wrapper();
			Assert.DoesNotThrow(() => wrapper.Dispose());
		}

		[Test]
		public void Ft12StateMachine_QueuesANewFrameWhoseUserDataRepeatsThePreviousOne()
		{
			// L_Data.ind of a group write "1" to 1/2/3, sent twice as new FT1.2 frames (control byte
			// 0xF3, then 0xD3 with the frame count bit toggled), then the second frame repeated.
			byte[] indication = { 0x29, 0xBC, 0x11, 0x01, 0x0A, 0x03, 0xE1, 0x00, 0x81 };
			LayerFT12StateMachine machine = new LayerFT12StateMachine();
			foreach (byte control in new byte[] { 0xF3, 0xD3, 0xD3 })
			{
				byte sum = control;
				foreach (byte b in indication)
					sum += b;
				machine.processIncomingByte(0x68);
				machine.processIncomingByte((byte)(indication.Length + 1));
				machine.processIncomingByte((byte)(indication.Length + 1));
				machine.processIncomingByte(0x68);
				machine.processIncomingByte(control);
				foreach (byte b in indication)
					machine.processIncomingByte(b);
				machine.processIncomingByte(sum);
				machine.processIncomingByte(0x16);
			}

			Assert.AreEqual(indication, machine.getNextFrameOnQueue(), "first frame");
			Assert.AreEqual(indication, machine.getNextFrameOnQueue(), "second frame");
			Assert.IsFalse(machine.framesOnQueue(), "the repeated frame is dropped");
		}

		[Test]
		public void NetworkConnection_TakesAPeerAcknowledgementThatArrivesWhileTheFrameIsSent()
		{
			// the coupler reports the peer 1.1.5's answer before the send call returns
			LayerNetwork network = new LayerNetwork(new LayerBCU2(new AnsweringFt12()));
			LayerNetworkConnection connection = network.openConnection(new byte[] { 0x11, 0x05 });
			Assert.IsNotNull(connection);

			// memory read of one byte at 0x0100
			Assert.IsTrue(connection.writeAndWaitForRemoteACK(new byte[] { 0x11, 0x0C, 0x00, 0x00, 0x11, 0x05, 0x63, 0x42, 0x01, 0x01, 0x00 }));
		}

		private class AnsweringFt12 : ILayerFT12
		{
			public event Sydefen.CYTEZA.FT12.VariableLengthFrameHandler VariableLengthFrameEvent;
			public event genericEvent BCUConnectionLostEvent { add { } remove { } }
			public event genericEvent BCUConnectionGainedEvent { add { } remove { } }
			public event genericEvent FT12ByteRejectedEvent { add { } remove { } }
			public event genericEvent FT12FrameReceivedEvent { add { } remove { } }

			public bool syncedOutputFrame(byte[] bytes)
			{
				// a connect gets the coupler's local confirmation, a numbered data frame the peer's ACK
				byte[] answer = bytes[7] == 0x80
					? new byte[] { 0x2E, 0xB0, 0x00, 0x00, 0x11, 0x05, 0x60, 0x80 }
					: new byte[] { 0x29, 0xB0, 0x11, 0x05, 0x00, 0xFF, 0x60, (byte)(0xC2 | (bytes[7] & 0x3C)) };
				VariableLengthFrameEvent(new ArrayList(answer));
				return true;
			}

			public void processIncomingByte(byte b) { }
			public void processTimeout() { }
			public void Dispose() { }
			public void outputFrame(byte[] bytes) { }
			public void outputReset() { }
			public void outputKeepAlivePacket() { }
			public void Start() { }
			public void Stop() { }
			public void Deactivate() { }
		}

		[Test]
		public void ValueWaiter_ReusedForAnotherAddress_GivesNoValueOfTheFormerRequest()
		{
			valueWaiter waiter = new valueWaiter();
			waiter.ReInitializeWithGrpAddr(new byte[] { 0x0A, 0x03 });
			waiter.SetData(new EISData(new byte[] { 0x01 }));
			Assert.IsNotNull(waiter.WaitForData(0));

			// a request for 1/2/4 that gets no answer
			waiter.ReInitializeWithGrpAddr(new byte[] { 0x0A, 0x04 });
			Assert.IsNull(waiter.WaitForData(0));
		}
	}
}
