using NUnit.Framework;
using Sydefen.Utils.Formatting;

namespace Utils.Tests
{
    /// <summary>
    /// The format transformer: each single '#' placeholder becomes the wide number pattern, while
    /// quoted text and the text around the placeholders stay as written.
    /// </summary>
    [TestFixture]
    public class FormatTransfomingTests
    {
        [Test]
        public void PlaceholdersAreWidenedAndTheQuotedTextAndTailAreKept()
        {
            string expected = "\"a#b\" ##########.########## 'c'";

            Assert.That(FormatTransfoming.BuildNewFormatString("\"a#b\" # 'c'"), Is.EqualTo(expected));
            // A second call starts from an empty result.
            Assert.That(FormatTransfoming.BuildNewFormatString("\"a#b\" # 'c'"), Is.EqualTo(expected));
        }
    }
}
