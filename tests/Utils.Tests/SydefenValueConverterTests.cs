using NUnit.Framework;
using Sydefen.Utils.Conversion;

namespace Utils.Tests
{
    /// <summary>
    /// The value conversions the components use on values coming in from data points and texts.
    /// </summary>
    [TestFixture]
    public class SydefenValueConverterTests
    {
        [Test]
        public void TextThatIsNoNumberGivesNullAsInt32()
        {
            Assert.That(SydefenValueConverter.ConvertToInt32("on"), Is.Null);
        }
    }
}
