/*
 * Adds a ProjectImageFolder property to a project document for the V1 to V2 conversion. This is an
 * EP element of type System.String whose string child holds the custom images directory, placed
 * just before the XpfTheme EP under the PRJ root. The node argument of Convert is not used, and
 * .scadacomp documents are left unchanged.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.MediaManager;
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V1_V2
{
    public class ProjectV1_V2Converter : IXmlNodeConverter
    {
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                AddProjectImageFolderNode(xdoc);
            }
            catch
            {
                // Any failure is replaced by this exception with a fixed message, so callers do
                // not see the original error.
                throw new Exception("Project V1 to V2 Converter");
            }
        }

        /// .scadacomp implementierung
        public void ConvertScadaComp(XmlDocument xdoc)
        {

        }
        /// <summary>
        /// Fügt einen Node für den Bilder Verzeichnis hinzu
        /// </summary>
        /// <param name="xDoc"></param>
        private void AddProjectImageFolderNode(XmlDocument xDoc)
        {
            XmlNode projectImageFolder = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
            projectImageFolder.Attributes.Append(projectImageFolder.OwnerDocument.CreateAttribute("Name"));
            projectImageFolder.Attributes["Name"].Value = "ProjectImageFolder";
            projectImageFolder.Attributes.Append(projectImageFolder.OwnerDocument.CreateAttribute("Type"));
            projectImageFolder.Attributes["Type"].Value = "System.String";
            projectImageFolder.AppendChild(xDoc.CreateElement("string")).InnerText = GlobalMediaDirectories.GetImagesCustomDirectory();


            XmlNode xpfTheme = xDoc.SelectSingleNode("PRJ/EP[@Name='XpfTheme']");
            XmlNode project = xDoc.SelectSingleNode("PRJ");

            // When PRJ has no XpfTheme entry, the new element is never inserted and the document
            // stays as it was.
            if (xpfTheme != null)
                project.InsertBefore(projectImageFolder, xpfTheme);
        }

    }
}
