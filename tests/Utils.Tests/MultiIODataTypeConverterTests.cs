using System.Text;
using NUnit.Framework;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.MultiIO;

namespace Utils.Tests
{
    /// <summary>
    /// 027's MultiIO conversion of filtered answer bytes into typed data point values.
    /// </summary>
    [TestFixture]
    public class MultiIODataTypeConverterTests
    {
        [Test]
        public void OneRawByteGivesAnEightBitUnsignedValue()
        {
            object value = MultiIODataTypeConverter.Singleton.ByteArray2DataPointValue(new byte[] { 0x2A }, 1, typeof(DataPoint8BitUnsignedValue), Encoding.ASCII);

            Assert.That(value, Is.InstanceOf<DataPoint8BitUnsignedValue>());
            Assert.That(((DataPoint8BitUnsignedValue)value).GetBit8UnsignedValue(), Is.EqualTo(42));
        }
    }
}
