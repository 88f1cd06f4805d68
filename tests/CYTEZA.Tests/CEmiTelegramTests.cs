using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.Eibnet;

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
		public void EisData_ReadsSignedValuesAboveTheirPositiveRangeAsNegative()
		{
			Assert.AreEqual((sbyte)-1, new EISData(new byte[] { 0x00, 0xFF }).AsSByte());
			Assert.AreEqual((short)-32768, new EISData(new byte[] { 0x00, 0x00, 0x80 }).AsInt16());
			Assert.AreEqual((short)528, new EISData(new byte[] { 0x00, 0x10, 0x02 }).AsInt16());
		}
	}
}
