using System;
using NUnit.Framework;
using Sydefen.Definitions.Paths;

namespace Client.Tests
{
    /// <summary>
    /// The client's command line as its start hands it to ClientConfigSettingsManager, which reads
    /// gadget and tray mode, the window size and the server addresses from it. (The settings
    /// manager itself needs WPF, which Mono lacks.)
    /// </summary>
    [TestFixture]
    public class StartArgumentsTests
    {
        [Test]
        public void GadgetModeAndWindowSizeAreReadInAnyCaseWithOrWithoutPrefix()
        {
            ClientStartupArguments csa = ClientStartupArgumentsParser.Parse(new[] { @"C:\Client\Sydefen.Client.WindowsApplication.exe", "-Gadget", "/Width=800", "HEIGHT=600", "ip=127.0.0.1" });

            Assert.That(csa.GadgetMode, Is.True);
            Assert.That(csa.TrayMode, Is.False);
            Assert.That(csa.GadgetWidth, Is.EqualTo(800));
            Assert.That(csa.GadgetHeight, Is.EqualTo(600));
            Assert.That(csa.IP, Is.EqualTo("127.0.0.1"));
        }

        [Test]
        public void SizeThatIsNoWholeNumberIsRefused()
        {
            Assert.Throws<FormatException>(() => ClientStartupArgumentsParser.Parse(new[] { "gadget", "width=wide" }));
        }
    }
}
