using System;
using NUnit.Framework;
using Sydefen.Definitions.Paths;

namespace Client.Tests
{
    /// <summary>
    /// The client's command line as its start hands it to ClientConfigSettingsManager, which reads
    /// gadget and tray mode, the window size and the server addresses from it, and as the window
    /// with view box reads its size and style from it. (The settings manager and the window need
    /// WPF, which Mono lacks.)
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

        /// <summary>
        /// The web server starts the streamed client with the browser's height and width and no
        /// frame (026 ClientConnection, "/h:&lt;height&gt; /b:&lt;width&gt; /w:None /v"): the window with
        /// view box takes them as HandleCommandLineArgs reads them.
        /// </summary>
        [Test]
        public void TheWebServersStartParameterGivesTheWindowTheBrowsersSizeWithoutFrame()
        {
            ClientStartupArguments csa = ClientStartupArgumentsParser.Parse(new[] { @"C:\Client\Sydefen.Client.WindowsApplication.exe", "/h:585", "/b:785", "/w:None", "/v" });

            Assert.That(csa.HasStartupArguments(), Is.True);
            Assert.That(csa.Height, Is.EqualTo(585));
            Assert.That(csa.Width, Is.EqualTo(785));
            Assert.That(csa.WindowStyle, Is.EqualTo("none"));
            Assert.That(csa.GadgetMode || csa.TrayMode, Is.False);
        }

        [Test]
        public void SizeThatIsNoWholeNumberIsRefused()
        {
            Assert.Throws<FormatException>(() => ClientStartupArgumentsParser.Parse(new[] { "gadget", "width=wide" }));
        }
    }
}
