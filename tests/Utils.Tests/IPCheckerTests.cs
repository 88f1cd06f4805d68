using NUnit.Framework;
using Sydefen.Utils;

namespace Utils.Tests
{
    /// <summary>
    /// The IPv4 check of the address dialogs: four dot-separated octets of 0 to 255.
    /// </summary>
    [TestFixture]
    public class IPCheckerTests
    {
        [Test]
        public void OnlyFourOctetsOfZeroTo255AreAnIPv4Address()
        {
            Assert.That(IPChecker.CheckIP4Address("192.168.1.10"), Is.True);
            Assert.That(IPChecker.CheckIP4Address("192.168.1.256"), Is.False);
            Assert.That(IPChecker.CheckIP4Address("a.b.c.d"), Is.False);
        }
    }
}
