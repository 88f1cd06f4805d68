using System;
using System.IO;
using System.Linq;
using System.Xml;
using NUnit.Framework;
using LorviTor;
using Definitions;
using GarroNix.SELDATROLoader;
using GarroNixInternalInterfaces;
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

        [Test]
        public void LayoutLoadedOverAnother_DrawsItsCrossingLinkAsConnector()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 40, 40);
            IElement output = builder.Add(TemplateDefinitions.TemplateIdOutput, 440, 40);
            builder.Add(TemplateDefinitions.TemplateIdTimer, 220, 20);
            builder.Link(input, "Out", output, "In");
            string crossing = Path.GetTempFileName();
            File.WriteAllText(crossing, builder.SaveToXml());
            string empty = Path.GetTempFileName();
            File.WriteAllText(empty, new LayoutBuilder().SaveToXml());

            // The layout as the overwriting import loads it: over the one already loaded.
            LayoutGraphic graphic = new LayoutGraphic((string)null, new GraphicElementContent());
            graphic.LoadLayoutFromFile(empty);
            graphic.LoadLayoutFromFile(crossing);
            LayoutGraphic fresh = new LayoutGraphic((string)null, new GraphicElementContent());
            fresh.LoadLayoutFromFile(crossing);
            File.Delete(crossing);
            File.Delete(empty);

            Assert.IsTrue(fresh.GraphicLinks.Cast<GraphicalLink>().Single().IsShownAsConnector, "loaded alone");
            Assert.IsTrue(graphic.GraphicLinks.Cast<GraphicalLink>().Single().IsShownAsConnector);
        }

        [Test]
        public void LinksOfOneOutPoint_AreAllDrawnAsConnectors_WhenOneOfThemCrossesAnElement()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 40, 40);
            IElement crossed = builder.Add(TemplateDefinitions.TemplateIdOutput, 440, 40);
            IElement free = builder.Add(TemplateDefinitions.TemplateIdOutput, 200, 400);
            // The timer stands on the way to the first output only.
            builder.Add(TemplateDefinitions.TemplateIdTimer, 250, 20);
            builder.Link(input, "Out", crossed, "In");
            builder.Link(input, "Out", free, "In");

            GraphicalLink[] links = builder.Graphic.GraphicLinks.Cast<GraphicalLink>().ToArray();
            Assert.IsTrue(links[0].IsShownAsConnector);
            Assert.IsTrue(links[1].IsShownAsConnector);
            Assert.AreEqual(links[0].Connector.Number, links[1].Connector.Number);
        }

        [Test]
        public void SavedElementWithAnIdAbove32Bits_LoadsAgain()
        {
            LayoutBuilder builder = new LayoutBuilder();
            ILayout layout = builder.Graphic.LogicLayout;
            ((ILayoutInternal)layout).Populate(LogicRegistry.LogicFactory.CreateElement(
                LogicRegistry.BuildingBlocks.GetTemplate(TemplateDefinitions.TemplateIdInput), 5000000000UL));

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                new XmlLayoutLoader(file).Save(layout);
                Assert.IsTrue(new XmlLayoutLoader(file).Load().HasElement(5000000000UL));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Test]
        public void SavedLinkBetweenElementsWithIdsAbove32Bits_LoadsAgain()
        {
            LayoutBuilder builder = new LayoutBuilder();
            ILayoutInternal layout = (ILayoutInternal)builder.Graphic.LogicLayout;
            IElement input = LogicRegistry.LogicFactory.CreateElement(
                LogicRegistry.BuildingBlocks.GetTemplate(TemplateDefinitions.TemplateIdInput), 5000000000UL);
            IElement output = LogicRegistry.LogicFactory.CreateElement(
                LogicRegistry.BuildingBlocks.GetTemplate(TemplateDefinitions.TemplateIdOutput), 5000000001UL);
            layout.Populate(input);
            layout.Populate(output);
            layout.AddNewLink(input.GetOutPoint("Out"), output.GetInPoint("In"));

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                new XmlLayoutLoader(file).Save((ILayout)layout);
                Assert.AreEqual(1, new XmlLayoutLoader(file).Load().GetLinks().Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
