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
		public void EtsTextTokenize_GroupLinesWithAllTheirFieldsAreRecognised()
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, new[]
			{
				"Hauptgruppe:; Allgemein ;0;/;/; unbenutzt ;0;0;Ein/Ausschalten;",
				"Mittelgruppe:;Alles;0;/;0;Schalten;0;0;",
				"Untergruppe:; Allgemein ;; unbenutzt ;; ;0;0;Ein/Ausschalten;;0/0/6",
			});
			try
			{
				ETSLine[] lines = new ETSImporter().Tokenize(file, null);

				Assert.AreEqual(3, lines.Length);
				Assert.AreEqual(ETSTokens.Maingroup, lines[0].TokenDesc.Token);
				Assert.AreEqual(" Allgemein ", lines[0].Values[1]);
				Assert.AreEqual("0", lines[0].Values[2]);
				Assert.AreEqual(ETSTokens.Middlegroup, lines[1].TokenDesc.Token);
				Assert.AreEqual("Alles", lines[1].Values[1]);
				Assert.AreEqual(ETSTokens.Subgroup, lines[2].TokenDesc.Token);
				Assert.AreEqual(" Allgemein ", lines[2].Values[1]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Test]
		public void GaXmlImport_AddressesDirectlyUnderTheRootWithANamespace_AreImported()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file,
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<GroupAddress-Export xmlns=\"http://knx.org/xml/ga-export/01\">" +
				"<GroupAddress Name=\"Lampe\" Address=\"1/0/6\" />" +
				"<GroupAddress Name=\"Zentral\" Address=\"0/0/6\" />" +
				"</GroupAddress-Export>");
			try
			{
				EIBDeviceList devices = new EIBDeviceList();
				new GAXmlImport().Import(file, devices, devices.AddressStructure);

				Assert.AreEqual(2, devices.Count);
				Assert.IsNotNull(devices["1/0/6"]);
				Assert.IsNotNull(devices["0/0/6"]);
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
		public void DptIdentifiers_29IsTheEightOctetSignedValueAnd212TheThreeFloats()
		{
			Assert.AreEqual(DatapointType.Octet8Signed, EISTypeConverter.DptStringToDatapointTypeII("DPST-29-10"));
			Assert.AreEqual(DatapointType.e3x16BitSignedFloat, EISTypeConverter.DptStringToDatapointTypeII("DPST-212-100"));
			Assert.AreEqual(DatapointType.Octet8Signed, EISTypeConverter.DptStringToDatapointType("DPT29.010="));
			Assert.AreEqual(DatapointType.e3x16BitSignedFloat, EISTypeConverter.DptStringToDatapointType("DPT212.100="));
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
