/*
 * Appends a DataPointValue element to every Lua channel, both in solution XML made of COMP
 * elements and in SCADA XML made of ComponentPacket elements. Convert runs the COMP pass and turns
 * any error into the localized conversion error. ConvertScadaComp first handles ComponentPacket
 * elements under ArrayOfComponentPacket and only logs failures. It then runs the COMP pass over
 * the whole document outside its try block, so exceptions from that pass reach the caller.
 */
using System;
using System.Text;
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
namespace Sydefen.Utils.SolutionConversion.V9_V10
{
    public class Component_V9_V10_Converter : IXmlNodeConverter, IXmlNodeManipulator
    {
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertLuaComponent(xdoc, node);
            }
            catch (Exception)
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V9_V10_Converter"));
            }
        }

        private void ConvertLuaComponent(XmlDocument xDoc, XmlNode node)
        {
            XmlNodeList luaCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Lua.LuaComponent']");
            foreach (XmlNode luaCompNode in luaCompNodeList)
            {
                XmlNodeList luaChannelNodeList = luaCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.Lua.LuaChannelList']/LuaChannelList/LuaChannel");
                foreach (XmlNode luaChannelNode in luaChannelNodeList)
                {
                    XmlNode dataPointValueNode = xDoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
                    dataPointValueNode.InnerXml = "xsi:nil=\"true\"";
                    // The element is appended after the channel's existing children. Each run adds
                    // one more, because nothing checks for an existing DataPointValue.
                    luaChannelNode.AppendChild(dataPointValueNode);
                }
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
            try
            {
                // A document with no matching packets skips this loop without error.
                XmlNodeList luaCompNodeList = xdoc.DocumentElement.SelectNodes("//ArrayOfComponentPacket/ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Lua.LuaComponent']");
                foreach (XmlNode luaCompNode in luaCompNodeList)
                {
                    // In SCADA data the channel list sits under the packet's EPROPLIST element,
                    // not directly under the component as in the COMP layout.
                    XmlNodeList luaChannelNodeList = luaCompNode.SelectNodes("EPROPLIST/EP[@Type='Sydefen.Definitions.Lua.LuaChannelList']/LuaChannelList/LuaChannel");
                    foreach (XmlNode luaChannelNode in luaChannelNodeList)
                    {
                        XmlNode dataPointValueNode = xdoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
                        dataPointValueNode.InnerXml = "xsi:nil=\"true\"";
                        luaChannelNode.AppendChild(dataPointValueNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the packet pass is only traced. Channels handled before the failure
                // keep their new element.
                SimpleTrace.DebugError(ex.ToString());
            }

            // This call runs even if the packet pass failed and was only logged.
            ConvertLuaComponent(xdoc, xdoc.DocumentElement);
        }
    }
}
