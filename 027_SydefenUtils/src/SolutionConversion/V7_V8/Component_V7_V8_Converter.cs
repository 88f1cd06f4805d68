/*
 * Adds UseAsTriggerInput to every channel of every Lua component in the document. The value is
 * "true" when Direction is exactly "Input" and "false" otherwise, so "input" written in lower case
 * counts as an output. Convert turns any exception into the localized conversion error.
 * ConvertScadaComp does nothing in this step.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V7_V8
{
    public class Component_V7_V8_Converter : IXmlNodeConverter, IXmlNodeManipulator
    {
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertLuaComponent(xdoc, node);
            }
            catch (Exception)
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V7_V8_Converter")); 
            }
        }

        private void ConvertLuaComponent(XmlDocument XDoc, XmlNode node)
        {
            // A "//" path from node searches the whole owning document, not only node's subtree.
            XmlNodeList luaCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Lua.LuaComponent']");
            foreach (XmlNode luaCompNode in luaCompNodeList)
            {
                XmlNodeList luaChannelNodeList = luaCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.Lua.LuaChannelList']/LuaChannelList/LuaChannel");
                foreach (XmlNode luaChannelNode in luaChannelNodeList)
                {
                    XmlAttribute attr = XDoc.CreateAttribute("UseAsTriggerInput");
                    // A channel without a Direction attribute throws here, and Convert reports
                    // that as a conversion failure.
                    string sDirection = luaChannelNode.Attributes["Direction"].Value;
                    if (sDirection.Equals("Input"))
                    {
                        attr.Value = "true";
                    }
                    else
                    {
                        attr.Value = "false";
                    }
                    // Append replaces an existing UseAsTriggerInput, so running the pass again
                    // gives the same result.
                    luaChannelNode.Attributes.Append(attr);
                }
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
        }
    }
}
