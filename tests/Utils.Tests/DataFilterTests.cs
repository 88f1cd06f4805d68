using System.Text;
using NUnit.Framework;
using Sydefen.Definitions.DataFilter;
using Sydefen.Utils.DataFilter;

namespace Utils.Tests
{
    /// <summary>
    /// The filters that cut a value out of data a device sent (serial component), with the
    /// patterns the filter editor writes.
    /// </summary>
    [TestFixture]
    public class DataFilterTests
    {
        [Test]
        public void SearchPatternFilterCutsTheTextBetweenTheMarkers()
        {
            IFilter filter = new FilterFactory().GetFilter(FilterTypes.SearchPattern);
            filter.FilterPattern = new FilterSearchPatternXmlBuilder("T=", ";").ToString();
            filter.Document = "H=40;T=21.5;P=1013";

            Assert.That(filter.GetValue(), Is.EqualTo("21.5"));

            filter.Document = "H=40";
            Assert.That(filter.GetValue(), Is.Null, "start marker missing");
        }

        [Test]
        public void BinaryFilterCutsTheBytesBetweenTheMarkers()
        {
            IFilterBinary filter = new FilterFactory().GetFilterBinary(FilterTypes.BinSearchPattern);
            filter.FilterPattern = new FilterBinarySearchPatternXmlBuilder("02", "0D 0A").ToString();
            filter.Buffer = new byte[] { 0x7F, 0x02, 0x31, 0x32, 0x0D, 0x0A, 0x02 };

            Assert.That(filter.GetValue(), Is.EqualTo(new byte[] { 0x31, 0x32 }));
        }

        [Test]
        public void FixedLengthFilterClipsAtTheEndOfTheData()
        {
            FilterFixedLengthPatternBuilder pattern = new FilterFixedLengthPatternBuilder { Offset = 2, NumberOfBytes = 10 };
            IFilterBinary filter = new FilterFactory().GetFilterBinary(FilterTypes.FixedLength);
            filter.Buffer = Encoding.ASCII.GetBytes("abcdef");
            filter.FilterPattern = pattern.ToString();

            Assert.That(filter.GetValue(), Is.EqualTo(Encoding.ASCII.GetBytes("cdef")));
        }

        [Test]
        public void TextFiltersAreNotServedAsBinaryFilters()
        {
            Assert.Throws<System.NotSupportedException>(() => new FilterFactory().GetFilterBinary(FilterTypes.SearchPattern));
        }
    }
}
