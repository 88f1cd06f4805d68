using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using Sydefen.Definitions.Common;
using Sydefen.Utils.SolutionConversion;
using Sydefen.Utils.SolutionConversion.V18_V19;

namespace Utils.Tests
{
    /// <summary>
    /// A solution saved by an older version is upgraded file by file: every version step between
    /// the solution's and the current one runs the converters registered for it.
    /// </summary>
    [TestFixture]
    public class SolutionConversionTests
    {
        private const string CytezaComponent =
            "<COMP Type='Sydefen.ComponentProvider.Components.CYTEZA.CYTEZAComponent'><CYTEZAInterfaceConfigurationData /></COMP>";

        private string _Folder;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "SolutionConversionTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_Folder, "PRJ0001"));
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_Folder, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(_Folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private static void ConvertFrom10To11(params string[] files)
        {
            SydefenSolutionConverter converter = new SydefenSolutionConverter();
            converter.Initialize(11);
            StringList list = new StringList();
            list.AddRange(files);
            converter.Convert(10, list, new StringList[0]);
        }

        [Test]
        public void OlderSolutionIsUpgradedToTheCurrentVersion()
        {
            string solution = Write("Solution.SydefenSolutionInfo", "<SLN><SerV>10</SerV><CurV>2.0.0.0</CurV></SLN>");
            string page = Write(Path.Combine("PRJ0001", "Page.SydefenComponents"), "<COMPS>" + CytezaComponent + "</COMPS>");

            ConvertFrom10To11(solution, page);

            XmlDocument sln = new XmlDocument();
            sln.Load(solution);
            Assert.That(sln.SelectSingleNode("/SLN/SerV").InnerText, Is.EqualTo("11"));
            XmlDocument comps = new XmlDocument();
            comps.Load(page);
            Assert.That(comps.SelectSingleNode("//CYTEZAInterfaceConfigurationData/@TunnelingUseNAT").Value, Is.EqualTo("False"),
                "the V10 to V11 component step adds the interface's NAT flag");
        }

        [Test]
        public void FilesOfNoSolutionTypeAreLeftAsTheyAre()
        {
            string notes = Write("Notes.txt", "not xml");

            ConvertFrom10To11(notes);

            Assert.That(File.ReadAllText(notes), Is.EqualTo("not xml"));
        }

        [Test]
        public void AFailingStepNamesTheConverter()
        {
            string page = Write(Path.Combine("PRJ0001", "Page.SydefenComponents"),
                "<COMPS><COMP Type='Sydefen.ComponentProvider.Components.CYTEZA.CYTEZAComponent' /></COMPS>");

            Exception ex = Assert.Throws<Exception>(() => ConvertFrom10To11(page));

            Assert.That(ex.Message, Does.Contain("Component_V10_V11_Converter"));
        }

        [Test]
        public void EveryCytezaComponentGetsTheNatFlagOnItsOwnInterface()
        {
            string page = Write(Path.Combine("PRJ0001", "Page.SydefenComponents"), "<COMPS>" + CytezaComponent + CytezaComponent + "</COMPS>");

            ConvertFrom10To11(page);

            XmlDocument comps = new XmlDocument();
            comps.Load(page);
            XmlNodeList interfaces = comps.SelectNodes("//CYTEZAInterfaceConfigurationData");
            Assert.That(interfaces.Count, Is.EqualTo(2));
            Assert.That(interfaces[0].Attributes["TunnelingUseNAT"]?.Value, Is.EqualTo("False"));
            Assert.That(interfaces[1].Attributes["TunnelingUseNAT"]?.Value, Is.EqualTo("False"));
        }

        [Test]
        public void ScadaDlmMailPropertiesBecomeOneConfigurationInThePropertyList()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<ArrayOfComponentPacket><ComponentPacket CompType='Sydefen.ComponentProvider.Components.DLMv2.DLMv2Component'><EPROPLIST>" +
                "<EP Name='SendMailToUsers' Type='System.Boolean'><boolean>true</boolean></EP>" +
                "<EP Name='EMailSendTo' Type='System.String'><string>admin@example.com</string></EP>" +
                "</EPROPLIST></ComponentPacket></ArrayOfComponentPacket>");

            new Component_V18_V19_Converter().ConvertScadaComp(doc);

            XmlNode properties = doc.SelectSingleNode("//ComponentPacket/EPROPLIST");
            Assert.That(properties.SelectSingleNode("EP[@Name='SendMailToUsers']"), Is.Null);
            Assert.That(properties.SelectSingleNode("EP[@Name='EMailSendTo']"), Is.Null);
            XmlNode config = properties.SelectSingleNode("EP[@Name='SendMailsConfiguration']/SendMailsConfiguration");
            Assert.That(config, Is.Not.Null);
            Assert.That(config.Attributes["SendToUsersTxSummary"].Value, Is.EqualTo("True"));
            Assert.That(config.Attributes["MailAddresses_Admin"].Value, Is.EqualTo("admin@example.com"));
            Assert.That(properties.SelectSingleNode("EP[@Name='ExternalMeasurementValiation']"), Is.Not.Null);
        }

        [Test]
        public void ScadaGnuplotRangeMovesIntoAnXRangeInThePropertyList()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<ArrayOfComponentPacket><ComponentPacket CompType='Sydefen.ComponentProvider.Components.Gnuplot.GnuplotComponent'><EPROPLIST>" +
                "<EP Name='XRangeMinutes' Type='System.Int32'><int>120</int></EP>" +
                "</EPROPLIST></ComponentPacket></ArrayOfComponentPacket>");

            new Component_V18_V19_Converter().ConvertScadaComp(doc);

            XmlNode properties = doc.SelectSingleNode("//ComponentPacket/EPROPLIST");
            Assert.That(properties.SelectSingleNode("EP[@Name='XRangeMinutes']"), Is.Null);
            Assert.That(properties.SelectSingleNode("EP[@Name='XRange']/XRange/@XRange_Plot")?.Value, Is.EqualTo("120"));
        }
    }
}
