using System;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions;
using Sydefen.Components.Resources;

namespace Sydefen.Utils.Files
{
    public class XmlDocumentHelper
    {
        /// <summary>
        /// Loads an XML document based on a given path
        /// </summary>
        /// <param name="pathToXml">Contains the path which should be used to load an xml file</param>
        /// <returns>Loaded XML Document, or null if loading failed</returns>
        public static XmlDocument LoadAndValidateXmlDocument(string pathToXml)
        {
            // Returns null on any load or parse failure, without tracing.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                xmlDoc.Load(pathToXml);
                return xmlDoc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Can be used to load xml resources written in a locator file.
        /// </summary>
        /// <param name="filename">Contains the filename</param>
        /// <returns>Xml Document</returns>
        public static XmlDocument LoadXmlDocumentFromResource(string filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // The file name is looked up in the default language resources. Any failure is
                // traced and returns null.
                string xml = DefaultLanguageResources.GetResourceTextFile(filename);
                xmlDoc.LoadXml(xml);
                return xmlDoc;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                return null;
            }
        }
    }
}
