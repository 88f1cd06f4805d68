using System.IO;
using System.Net;
using NUnit.Framework;
using Sydefen.Definitions.MultiIO;
using Sydefen.Editors;

namespace Editors.Tests
{
    /// <summary>
    /// The MultiIO csv file as the entry list dialog exports and imports it: prefix/postfixes and
    /// settings come back with their values, the transport type with them.
    /// </summary>
    [TestFixture]
    public class MultiIOCsvTests
    {
        [Test]
        public void ExportedFileIsImportedBack()
        {
            MultiIODataContainer data = new MultiIODataContainer();
            data.PrePostfixList.AddCandidate(new MultiIOPrePostfix { ID = 3, Name = "Frame", Prefix = "<a;b>", Postfix = "\"end\"" });
            data.Settings.TcpUdpDestination = new IPEndPoint(IPAddress.Loopback, 5020);
            StringWriter sw = new StringWriter();
            new MultiIOExportImport().ExportCsvFile(data, MultiIOTransportTypes.Udp, sw);

            MultiIODataContainer read = new MultiIODataContainer();
            MultiIOTransportTypes transport;
            new MultiIOExportImport().ImportCsvFile(read, out transport, new StringReader(sw.ToString()));

            Assert.AreEqual(MultiIOTransportTypes.Udp, transport);
            MultiIOPrePostfix p = read.PrePostfixList["3"];
            Assert.AreEqual("Frame", p.Name);
            Assert.AreEqual("<a;b>", p.Prefix);
            Assert.AreEqual("\"end\"", p.Postfix);
            Assert.AreEqual(new IPEndPoint(IPAddress.Loopback, 5020), read.Settings.TcpUdpDestination);
        }

        [Test]
        public void ABackslashBeforeNOrRComesBackAsTextBesideRealLineBreaks()
        {
            MultiIODataContainer data = new MultiIODataContainer();
            data.PrePostfixList.AddCandidate(new MultiIOPrePostfix { ID = 4, Name = "Path", Prefix = @"C:\new\rows", Postfix = "\r\n" });
            StringWriter sw = new StringWriter();
            new MultiIOExportImport().ExportCsvFile(data, MultiIOTransportTypes.Udp, sw);

            MultiIODataContainer read = new MultiIODataContainer();
            MultiIOTransportTypes transport;
            new MultiIOExportImport().ImportCsvFile(read, out transport, new StringReader(sw.ToString()));

            Assert.AreEqual(@"C:\new\rows", read.PrePostfixList["4"].Prefix);
            Assert.AreEqual("\r\n", read.PrePostfixList["4"].Postfix);
        }
    }
}
