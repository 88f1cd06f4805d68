using System;
using NUnit.Framework;
using Sydefen.Definitions.DataPoint;

namespace DataPoint.Tests
{
	[TestFixture]
	public class DataPointValueTests
	{
		[Test]
		public void TwoOctetFloat_UsesKnxFloatEncoding()
		{
			Assert.AreEqual(new byte[] { 0, 0x0C, 0x1A }, new DataPoint2OctetFloatValue(21.0f).Data);
			Assert.AreEqual(new byte[] { 0, 0x8A, 0x24 }, new DataPoint2OctetFloatValue(-30.0f).Data);
			Assert.AreEqual(21.5f, new DataPoint2OctetFloatValue(new byte[] { 0x0C, 0x33 }).GetOctet2FloatValue());
			Assert.AreEqual(670760.96f, new DataPoint2OctetFloatValue(new byte[] { 0, 0x7F, 0xFF }).GetOctet2FloatValue());
		}

		[Test]
		public void TwoOctetFloat_RejectsOutOfRangeAndUnparsableValues()
		{
			Assert.Throws<ArgumentOutOfRangeException>(() => new DataPoint2OctetFloatValue(700000f));
			DataPoint2OctetFloatValue value = new DataPoint2OctetFloatValue();
			Assert.Throws<FormatException>(() => value.Parse("warm"));
			value.Parse("18,5");
			Assert.AreEqual("18.5", value.ToStringNonLocalized());
		}

		[Test]
		public void ControlledValues_PackTheirBitsBehindTheLeadingByte()
		{
			Assert.AreEqual(new byte[] { 0, 0x02 }, new DataPoint1BitControlledValue(true, false).Data);
			DataPoint1BitControlledValue fromBus = new DataPoint1BitControlledValue(new byte[] { 0x03 });
			Assert.IsTrue(fromBus.GetBit1ControlledIsControlled() && fromBus.GetBit1ControlledIsBool());
			DataPoint1BitControlledValue parsed = new DataPoint1BitControlledValue();
			parsed.Parse("True;False");
			Assert.AreEqual("True;False", parsed.ToStringNonLocalized());

			DataPoint3BitControlledValue brighter = new DataPoint3BitControlledValue(true, 3, false);
			Assert.AreEqual(0x0B, brighter.GetBit3ControlledValue());
			Assert.AreEqual(3, brighter.Get3BitValue());
			Assert.IsTrue(new DataPoint3BitControlledValue(true, 3, true).IsStop);
			Assert.Throws<ArgumentOutOfRangeException>(() => new DataPoint3BitControlledValue(true, 8, false));
		}

		[Test]
		public void TimeAndDate_UseKnxLayout()
		{
			DataPointTimeValue time = new DataPointTimeValue(new DateTime(2001, 1, 1, 14, 5, 30), 3);
			Assert.AreEqual(new byte[] { 0, 0x6E, 5, 30 }, time.Data);
			Assert.AreEqual(DayOfWeek.Wednesday, time.GetTime().DayOfWeek);
			DataPointTimeValue parsed = new DataPointTimeValue();
			parsed.Parse(time.ToStringNonLocalized());
			Assert.AreEqual(time.Data, parsed.Data);

			Assert.AreEqual(new byte[] { 0, 15, 6, 24 }, new DataPointDateValue(new DateTime(2024, 6, 15)).Data);
			Assert.AreEqual(new DateTime(1995, 3, 1), new DataPointDateValue(new byte[] { 1, 3, 95 }).ToDateTime());
			Assert.Throws<ArgumentOutOfRangeException>(() => new DataPointDateValue(new DateTime(2100, 1, 1)));
		}

		[Test]
		public void String_IsFourteenLatin1Bytes()
		{
			DataPointStringValue value = new DataPointStringValue("Küche");
			Assert.AreEqual(15, value.Data.Length);
			Assert.AreEqual(0xFC, value.Data[2]);
			Assert.AreEqual("Küche", value.GetString());
			Assert.AreEqual("Wohnzimmer obe", new DataPointStringValue("Wohnzimmer oben links").GetString());
		}

		[Test]
		public void PackedOctets_AccessAndSceneControl()
		{
			DataPointAccessValue access = new DataPointAccessValue("123456", false, true, false, false);
			Assert.AreEqual(new byte[] { 0, 0x12, 0x34, 0x56, 0x40 }, access.Data);
			Assert.AreEqual("123456", access.GetAccessString());
			Assert.IsTrue(access.GetAccessPermission());

			DataPointPSCValue scene = new DataPointPSCValue(true, 2, 5);
			Assert.AreEqual(0x55, scene.GetPSCValue());
			Assert.AreEqual(2, scene.GetPSCPriorityValue());
			Assert.AreEqual(5, scene.GetPSCSceneValue());
		}

		[Test]
		public void Convertible_ReadsTheTypedValue()
		{
			Assert.AreEqual(0x010203u, new DataPoint3OctetGenericValue(new byte[] { 1, 2, 3 }).ToUInt32(null));
			Assert.AreEqual(-5, new DataPoint8BitSignedValue((sbyte)-5).ToInt32(null));
			Assert.AreEqual(-70000, new DataPoint4OctetSignedValue(new byte[] { 0xFF, 0xFE, 0xEE, 0x90 }).GetOctet4SignedValue());
			Assert.IsTrue(new DataPoint2OctetUnsignedValue(7).ToBoolean());
			Assert.Throws<OverflowException>(() => new DataPoint2OctetUnsignedValue(300).ToByte());
		}

		[Test]
		public void DtpDotNet_CarriesTheValueBack()
		{
			DataPoint4OctetFloatValue value = new DataPoint4OctetFloatValue(1.0f);
			Assert.AreEqual(new byte[] { 0, 0x3F, 0x80, 0, 0 }, value.Data);
			DtpDotNet dotNet = value.ToDtpDotNet();
			Assert.AreEqual(value.Data, dotNet.ToDataPointValue().Data);
			Assert.AreEqual("4-Octet Float: 1", dotNet.ToString());
			dotNet.Undefined = true;
			Assert.IsNull(dotNet.ToDataPointValue());
		}

		[Test]
		public void DataEdit_AllowsTheTypeOfItsValueUntilAllTypesAreAllowed()
		{
			DataPointDataEdit edit = new DataPointDataEdit(new DataPointBooleanValue(true));
			Assert.IsTrue(edit.IsTypeAllowed(DataPointDataEdit.DataPointType.BOOLEAN));
			Assert.IsFalse(edit.IsTypeAllowed(DataPointDataEdit.DataPointType.Time));
			DataPointDataEdit copy = (DataPointDataEdit)edit.Clone();
			copy.AllowAllTypes();
			((DataPointBooleanValue)copy.DataPointValue).SetBoolean(false);
			Assert.IsTrue(copy.IsTypeAllowed(DataPointDataEdit.DataPointType.TIME));
			Assert.IsFalse(edit.IsTypeAllowed(DataPointDataEdit.DataPointType.TIME));
			Assert.IsTrue(((DataPointBooleanValue)edit.DataPointValue).GetBoolean());
		}
	}
}
