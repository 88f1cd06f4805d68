using System;
using System.IO;
using NUnit.Framework;
using Sydefen.Utils.JsonXmlNodes;

namespace Utils.Tests
{
    /// <summary>
    /// 027's page XML to JSON conversion: the JSON file is written to the temp directory under the
    /// given name and starts at the root element's content.
    /// </summary>
    [TestFixture]
    public class XmlJsonConverterTests
    {
        [Test]
        public void XmlFileWithoutDeclarationKeepsItsContent()
        {
            string name = "XmlJsonConverterTests_" + Guid.NewGuid().ToString("N");
            string xmlFile = Path.Combine(Path.GetTempPath(), name + ".xml");
            string jsonName = name + ".json";
            string pageId = string.Empty;
            File.WriteAllText(xmlFile, "<Page><Title>Hall</Title></Page>");
            try
            {
                XmlJsonConverter.ConvertXmlFileToJsonFile(xmlFile, ref jsonName, ref pageId);

                Assert.That(File.ReadAllText(Path.Combine(Path.GetTempPath(), jsonName)), Is.EqualTo("{\"Title\":\"Hall\"}"));
            }
            finally
            {
                File.Delete(xmlFile);
                File.Delete(Path.Combine(Path.GetTempPath(), jsonName));
            }
        }
    }
}
