using System.IO;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.ETSImport;
using Sydefen.CYTEZA.ETS4;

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

		[Test]
		public void GroupAddressList_CommaAndSpaceBetweenAddresses_GivesOneEntryPerAddress()
		{
			EIBGroupAddrList list = new EIBGroupAddrList();
			list.SetGroupAdress("1/0/6, 0/0/6");

			Assert.AreEqual(2, list.Count);
			Assert.IsTrue(list[0] == new EIBGroupAddr(1, 0, 6));
			Assert.IsTrue(list[1] == new EIBGroupAddr(0, 0, 6));
		}

		[Test]
		public void Ets4Type_DptWordApartFromItsNumber_GivesTheMainType()
		{
			string type = null;
			string subType = null;
			ETS4TypeParser.GetETS4TypeSubtype("DPT 1.xxx", ref type, ref subType);

			Assert.AreEqual("1", type);
			Assert.IsNull(subType);
		}

		[Test]
		public void Ets3CsvImport_ListeningAddressPointIsFoundByItsOwnPhysicalAddress()
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, new[]
			{
				"Parent;Number;Name;Object Function;Description;Group Addresses;Length;C;R;W;T;U;Data Type;Priority;Product",
				"1.1.5 Aktor;42;Lampe;Ein/Aus;;1/0/6, 0/0/6;1 bit;C;R;W;;;;Low;Aktor",
			});
			try
			{
				EIBDeviceList devices = new EIBDeviceList();
				new ETS3CSVImporter().Import(devices, file, null, false, true);

				Assert.AreEqual(2, devices.Count);
				EIBDevice lamp = devices["01.01.005.042"];
				EIBDevice listening = null;
				foreach (EIBDevice device in devices.Values)
					if (device != lamp)
						listening = device;
				Assert.IsTrue(listening.GroupAddr[0] == new EIBGroupAddr(0, 0, 6));
				Assert.AreSame(listening, devices.GetDeviceByPhysicalAddress(listening.PhysAddr));
			}
			finally
			{
				File.Delete(file);
				File.Delete(file + ".importlog");
			}
		}
	}
}
