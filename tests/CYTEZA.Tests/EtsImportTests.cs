using System.IO;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.ETSImport;

namespace CYTEZA.Tests
{
	[TestFixture]
	[UnitTest]
	public class EtsImportTests
	{
		[Test]
		public void EtsTextImport_MakesADataPointPerSendingAddressAndOneForAListeningAddress()
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, new[]
			{
				"Projektname:;Test",
				"Physikalische Adresse:;1.1.5;-;Aktor",
				"42;Lampe;Ein/Aus;Normal;1;0;1;1;0;DPT_Switch;1/0/6 0/0/6",
				"43;Status;Ein/Aus;Normal;0;0;1;1;0;DPT_Switch;",
			});
			try
			{
				EIBDeviceList devices = new EIBDeviceList();
				string[] errors = new ETSImporter().Import(devices, file, null);

				Assert.IsEmpty(errors);
				Assert.AreEqual(2, devices.Count);
				EIBDevice lamp = devices["01.01.005.042"];
				Assert.IsNotNull(lamp);
				Assert.IsTrue(lamp.Readable);
				Assert.IsTrue(lamp.GroupAddr[0] == new EIBGroupAddr(1, 0, 6));
				bool listening = false;
				foreach (EIBDevice device in devices.Values)
					listening |= device != lamp && device.GroupAddr[0] == new EIBGroupAddr(0, 0, 6);
				Assert.IsTrue(listening);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
