using System.IO;
using System.Xml;
using NUnit.Framework;
using LorviTor;
using Definitions;
using RenlaNor;
using SELDATRO.Editor;

namespace SELDATRO.Tests
{
    [TestFixture]
    public class LayoutTests
    {
        [Test]
        public void SavedLayout_LoadsAgainWithElementsLinksParametersAndPositions()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 40, 40);
            IElement timer = builder.Add(TemplateDefinitions.TemplateIdTimer, 240, 80);
            builder.Link(input, "Out", timer, "In");
            builder.Set(timer, ParameterDefinitions.Timer.ParameterDelayOnName, "5");
            string xml = builder.SaveToXml();

            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            Assert.AreEqual("SELDATROLayout", document.DocumentElement.Name);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            LayoutGraphic loaded = new LayoutGraphic((string)null, new GraphicElementContent());
            loaded.LoadLayoutFromFile(file);
            File.Delete(file);

            Assert.AreEqual(2, loaded.GraphicElements.Count);
            Assert.AreEqual(1, loaded.GraphicLinks.Count);
            IElement loadedTimer = loaded.LogicLayout.GetElement(timer.GetId());
            Assert.AreEqual("5", loadedTimer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOnName).Value);
            Assert.IsTrue(loadedTimer.GetInPoint("In").IsLinked());
            Assert.AreEqual(builder.Graphic.GetGraphicalElementFromLogicElement(timer).Position,
                loaded.GetGraphicalElementFromLogicElement(loadedTimer).Position);
        }
    }
}
