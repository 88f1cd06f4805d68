using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using NUnit.Framework;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using Definitions;
using GarroNix.SELDATROLoader;
using RenlaNor;
using SELDATRO.Editor;

namespace SELDATRO.Tests
{
    [TestFixture]
    public class RulesTests
    {
        private static ComandResult.ResultEnum ValidateLink(IElement from, string outPoint, IElement to, string inPoint)
        {
            return LogicRegistry.LogicComandFactory.CreateAddLinkComand(from.GetOutPoint(outPoint), to.GetInPoint(inPoint)).Validate().Result;
        }

        [Test]
        public void Validators_RefuseLinksOfDifferentTypesSecondLinksToAnInputAndTakenNames()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement boolInput = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            IElement otherInput = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 120);
            IElement intOutput = builder.Add(TemplateDefinitions.TemplateIdOutput, 300, 20);
            IElement boolOutput = builder.Add(TemplateDefinitions.TemplateIdOutput, 300, 120);
            builder.Set(intOutput, ParameterDefinitions.Output.ParameterDataTypeName, "Int32");

            Assert.AreNotEqual(ComandResult.ResultEnum.ok, ValidateLink(boolInput, "Out", intOutput, "In"));
            Assert.AreEqual(ComandResult.ResultEnum.ok, ValidateLink(boolInput, "Out", boolOutput, "In"));
            builder.Link(boolInput, "Out", boolOutput, "In");
            Assert.AreNotEqual(ComandResult.ResultEnum.ok, ValidateLink(otherInput, "Out", boolOutput, "In"));

            IComand rename = LogicRegistry.LogicComandFactory.CreateRenameElementComand(otherInput, boolInput.GetName());
            Assert.AreNotEqual(ComandResult.ResultEnum.ok, rename.Validate().Result);
        }

        [Test]
        public void UndoAndRedo_TakeBackAndRepeatTheLastStep()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            IElement output = builder.Add(TemplateDefinitions.TemplateIdOutput, 300, 20);
            builder.Link(input, "Out", output, "In");
            ILayout layout = builder.Graphic.LogicLayout;

            builder.Graphic.UndoLastAction();
            Assert.AreEqual(0, layout.GetLinks().Count);
            builder.Graphic.UndoLastAction();
            Assert.AreEqual(1, layout.GetElements().Count);
            Assert.AreEqual(1, builder.Graphic.GraphicElements.Count);

            builder.Graphic.RedoLastAction();
            builder.Graphic.RedoLastAction();
            Assert.AreEqual(2, layout.GetElements().Count);
            Assert.IsTrue(output.GetInPoint("In").IsLinked());
        }

        [Test]
        public void AddingAnElementWhoseDefaultNameIsTaken_LeavesNoLogicElementWithoutItsGraphic()
        {
            LayoutBuilder builder = new LayoutBuilder();
            builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            // A layout made afterwards (as the import dialog or a second editor makes one) is the one
            // the default names are made unique against, so the next input gets the taken name.
            new LayoutGraphic((string)null, new GraphicElementContent());

            Assert.Throws<ComandResultException>(() => builder.Add(TemplateDefinitions.TemplateIdInput, 20, 120));
            Assert.AreEqual(1, builder.Graphic.GraphicElements.Count);
            Assert.AreEqual(1, builder.Graphic.LogicLayout.GetElements().Count);
        }

        [Test]
        public void TemplateLoader_SkipsTemplatesWithoutIdAndFailsOnBadIdsAndMissingFiles()
        {
            new LayoutBuilder();
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<SELDATROLayout><ElementTemplates>" +
                    "<ElementTemplate><Name>A</Name><ID>96dc18b5-6d30-447f-a865-4b8a73dab714</ID><InPoints/><OutPoints/><Parameters/></ElementTemplate>" +
                    "<ElementTemplate><Name>NoId</Name><InPoints/><OutPoints/><Parameters/></ElementTemplate>" +
                    "</ElementTemplates></SELDATROLayout>");
                Assert.AreEqual(1, new XmlTemplateLoader(file).Load().GetElementTemplates().Count);

                File.WriteAllText(file, "<SELDATROLayout><ElementTemplates><ElementTemplate><Name>A</Name><ID>not-a-guid</ID></ElementTemplate></ElementTemplates></SELDATROLayout>");
                Assert.Throws<FormatException>(() => new XmlTemplateLoader(file).Load());
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Throws<FileNotFoundException>(() => new XmlTemplateLoader(file).Load());
        }

        [Test]
        public void PointInversionSetToTheStateThePointHas_IsKeptByUndo()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement and = builder.Add(TemplateDefinitions.TemplateIdAnd2Input, 200, 60);
            IInPoint inPoint = and.GetInPoint("In01");
            bool inverted = inPoint.Inverted;

            IComand invert = LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(inPoint, inverted);
            Assert.AreEqual(ComandResult.ResultEnum.ok, invert.Validate().Result);
            invert.Do();
            ((IUndoable)invert).Undo();

            Assert.AreEqual(inverted, inPoint.Inverted);
        }

        [Test]
        public void LogicElementDialog_InputRemovedBelowALinkedNegatedOneAndOneAdded_KeepsTheNegationOnTheLinkedInput()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 20, 20);
            IElement and = builder.Add(TemplateDefinitions.TemplateIdAnd2Input, 200, 60);
            builder.Link(input, "Out", and, "In02");
            IComand invert = LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(and.GetInPoint("In02"), true);
            invert.Validate();
            invert.Do();

            // As the dialog does: the unlinked In01 is removed and a new input added, so type and
            // count stay the same.
            NorneRel.LogicElementParameterController controller = new NorneRel.LogicElementParameterController(and, builder.Graphic);
            controller.RemoveInput(0);
            controller.AddInput();
            controller.CommitChanges();

            IElement element = controller.LogicElement;
            Assert.IsTrue(element.GetInPoint("In01").IsLinked());
            Assert.IsTrue(element.GetInPoint("In01").Inverted);
            Assert.IsFalse(element.GetInPoint("In02").IsLinked());
            Assert.IsFalse(element.GetInPoint("In02").Inverted);
        }

        [Test]
        public void ConverterDialog_UnderACommaCulture_ReadsTheStoredFractionalOutValue()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement converter = builder.Add(TemplateDefinitions.TemplateIdConverter, 200, 60);
            builder.Set(converter, ParameterDefinitions.Converter.ParameterDataTypeOutName, "Double");
            builder.Set(converter, ParameterDefinitions.Converter.ParameterOutValueTrue, XmlConvert.ToString(1.5));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.AreEqual(1.5, new NorneRel.ConverterParameterController(converter).OutValueTrue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Test]
        public void TemplateLoader_SavedTemplatesLoadAgainWithTheirParameters()
        {
            new LayoutBuilder();
            IElementTemplate timer = LogicRegistry.BuildingBlocks.GetTemplate(TemplateDefinitions.TemplateIdTimer);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                new XmlTemplateLoader(file).Save(LogicRegistry.BuildingBlocks);
                IElementTemplate loaded = new XmlTemplateLoader(file).Load().GetTemplate(TemplateDefinitions.TemplateIdTimer);

                Assert.That(timer.GetParameterTemplates().Count, Is.GreaterThan(0));
                Assert.AreEqual(timer.GetParameterTemplates().Count, loaded.GetParameterTemplates().Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
