/*
 * Changes the DeviceId property of each WagoPfc component in a component file to type System.Byte,
 * with its value held in an unsignedByte element that keeps the old text. .scadacomp templates are
 * left untouched.
 */
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V5_V6
{
    /// <summary>
    /// Konvertierung von Componenten
    /// </summary>
    public class Component_V5_V6_Converter : IXmlNodeConverter
    {
        /// <summary>
        /// Konvertierung der Componenten 
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="node"></param>
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertWagoPfcComponent(xdoc, node);
            }
            catch (Exception)
            {
                // Any failure, such as a DeviceId without a Type attribute or without a child,
                // surfaces as this localized error naming the converter.
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V5_V6_Converter"));
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
            // Hier nichts konvertieren, da die wage ScadaComp-Vorlage nicht konvertiert werden soll
        }

        private void ConvertWagoPfcComponent(XmlDocument xdoc, XmlNode node)
        {
            XmlNodeList node_list = node.SelectNodes(@"//COMP[@Type='Sydefen.ComponentProvider.Components.WagoPfc.WagoPfcComponent']");

            foreach (XmlNode cnode in node_list)
            {
                XmlNode n = cnode.SelectSingleNode(@"EP[@Name='DeviceId']");
                if (n != null)
                {
                    // The existing first child is swapped for a new element with the same text, so
                    // a child holding 5 becomes <unsignedByte>5</unsignedByte>. The text is copied
                    // without checking that it fits in a byte.
                    n.Attributes["Type"].Value = "System.Byte";
                    XmlNode s = n.FirstChild;
                    XmlNode c = xdoc.CreateElement("unsignedByte");
                    c.InnerText = s.InnerText;
                    n.ReplaceChild(c, s);
                }
            }

        }
    }
}
