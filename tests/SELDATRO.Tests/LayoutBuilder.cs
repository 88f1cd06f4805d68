using System;
using System.Drawing;
using System.IO;
using LorviTor;
using Definitions;
using RenlaNor;
using SELDATRO.Editor;

namespace SELDATRO.Tests
{
    /// <summary>
    /// Builds layouts the way the editor does: elements from the toolbox templates, links between
    /// their points, each step inside an undo marker.
    /// </summary>
    internal class LayoutBuilder
    {
        public static string TemplatesFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(UIFramework).Assembly.Location), "Templates.xml"); }
        }

        public readonly LayoutGraphic Graphic;

        public LayoutBuilder()
        {
            UIFramework.Startup(TemplatesFile, false);
            Graphic = new LayoutGraphic((string)null, new GraphicElementContent());
        }

        public IElement Add(Guid templateId, int x, int y)
        {
            Graphic.OpenUndoMarker("add");
            IElement element = Graphic.AddElementFromTemplate(LogicRegistry.BuildingBlocks.GetTemplate(templateId), new Point(x, y)).LogicElement;
            Graphic.CommitUndoMarker();
            return element;
        }

        public void Link(IElement from, string outPoint, IElement to, string inPoint)
        {
            Graphic.OpenUndoMarker("link");
            Graphic.AddGraphicalLink(to.GetInPoint(inPoint), from.GetOutPoint(outPoint));
            Graphic.CommitUndoMarker();
        }

        public void Set(IElement element, string parameter, string value)
        {
            IComand command = LogicRegistry.LogicComandFactory.CreateSetParameterComand(element.GetParameter(parameter), value);
            ComandResult result = command.Validate();
            if (result.Result != ComandResult.ResultEnum.ok)
                throw new ComandResultException(result);
            command.Do();
        }

        /// <summary>
        /// The layout as the editor hands it to its host: the XML text of the saved file.
        /// </summary>
        public string SaveToXml()
        {
            string file = Path.GetTempFileName();
            try
            {
                Graphic.SaveLayoutToFile(file);
                return File.ReadAllText(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
