/*
 * Upgrades component definitions in a solution XML document by editing COMP elements in place.
 * Convert runs six separate passes in a fixed order: Lua, Philips Hue, weather, EspaX host, CMS
 * and M2M. Any exception from any pass becomes one localized conversion error, so a failure part
 * way through leaves the earlier passes applied to the in-memory document. Each pass selects its
 * COMP nodes by exact Type with an XPath that starts with "//". Such an XPath searches the whole
 * document that owns node, not only the subtree below node. ConvertScadaComp does nothing in this
 * step.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Sydefen.Definitions.SolutionConversion;
using System.Xml;
using Sydefen.Definitions;
using System.Xml.Serialization;

namespace Sydefen.Utils.SolutionConversion.V4_V5
{
    public class Component_V4_V5_Converter : IXmlNodeConverter, IXmlNodeManipulator
    {
        /// <summary>
        /// xdoc must be the document that owns node, because the new nodes and attributes are
        /// created from it. The original exception is dropped, and the message only names this
        /// converter.
        /// </summary>
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertLuaComponent(xdoc, node);
                ConvertPhilipsHue(xdoc, node);
                ConvertWeatherComponent(xdoc, node);
                ConvertEspaXHostComponent(xdoc, node);
                ConvertCMSComponent(xdoc, node);
                ConvertM2MComponent(xdoc, node);
            }
            catch
            {
                throw new Exception(String.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V4_V5_Converter"));
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
        }

        /// <summary>
        /// Merges seven separate serial and IP properties of each M2M component into one Connection
        /// EP. Each old EP is read through the text of its first child and then removed. If any of
        /// the seven is missing, SelectSingleNode returns null and the resulting exception aborts
        /// the whole conversion.
        /// </summary>
        private void ConvertM2MComponent(XmlDocument xdoc, XmlNode node)
        {
            XmlNodeList M2MCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.M2M.M2MComponent']");
            foreach (XmlNode M2MCompNode in M2MCompNodeList)
            {

                XmlNode CommPortNode = M2MCompNode.SelectSingleNode("EP[@Name='ComPort']");
                string sCommPort = CommPortNode.FirstChild.InnerText;
                // Removing each old EP straight after reading it means a component converted
                // before has no ComPort EP left, so running the pass again throws instead of
                // adding a second Connection.
                M2MCompNode.RemoveChild(CommPortNode);

                XmlNode ParityNode = M2MCompNode.SelectSingleNode("EP[@Name='Parity']");
                string sParity = ParityNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(ParityNode);

                XmlNode BaudRateNode = M2MCompNode.SelectSingleNode("EP[@Name='BaudRate']");
                string sBaudRate = BaudRateNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(BaudRateNode);

                XmlNode StopBitsNode = M2MCompNode.SelectSingleNode("EP[@Name='StopBits']");
                string sStopBits = StopBitsNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(StopBitsNode);

                XmlNode IpPortNode = M2MCompNode.SelectSingleNode("EP[@Name='IPPort']");
                string sIPPort = IpPortNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(IpPortNode);

                XmlNode IpAddressNode = M2MCompNode.SelectSingleNode("EP[@Name='IpAddress']");
                string sIpAddress = IpAddressNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(IpAddressNode);

                XmlNode ConnectionTypeNode = M2MCompNode.SelectSingleNode("EP[@Name='ConnectionType']");
                string sConnectionType = ConnectionTypeNode.FirstChild.InnerText;
                M2MCompNode.RemoveChild(ConnectionTypeNode);

                //creat new element
                XmlNode conNode = xdoc.CreateNode(XmlNodeType.Element, "EP", null);
                XmlAttribute attrName = xdoc.CreateAttribute("Name");
                attrName.Value = "Connection";
                XmlAttribute attrtype = xdoc.CreateAttribute("Type");
                attrtype.Value = "Sydefen.Definitions.Modbus.Connection";
                XmlAttribute attrIXMLS = xdoc.CreateAttribute("IXMLS");
                attrIXMLS.Value = "true";
                conNode.Attributes.Append(attrName);
                conNode.Attributes.Append(attrtype);
                conNode.Attributes.Append(attrIXMLS);

                XmlNode connectNode = xdoc.CreateNode(XmlNodeType.Element, "Connection", null);
                XmlAttribute conAttrType = xdoc.CreateAttribute("ConnectionType");
                // ConnectionType starts as the old raw value and is overwritten by the switch for
                // the four known values. Any other value is written through unchanged, with
                // SerialMode and IpMode left as empty attributes.
                conAttrType.Value = sConnectionType;
                XmlAttribute conSerialMode = xdoc.CreateAttribute("SerialMode");
                XmlAttribute conIpMode = xdoc.CreateAttribute("IpMode");
                string sIpMode = conIpMode.Value;
                XmlAttribute serialComPort = xdoc.CreateAttribute("Serial_ComPort");
                serialComPort.Value = sCommPort;
                XmlAttribute serialParity = xdoc.CreateAttribute("Serial_Parity");
                serialParity.Value = sParity;
                XmlAttribute serialStopBits = xdoc.CreateAttribute("Serial_StopBits");
                serialStopBits.Value = sStopBits;
                XmlAttribute serialBaudRate = xdoc.CreateAttribute("Serial_BaudRate");
                serialBaudRate.Value = sBaudRate;
                // The ping check settings do not exist on the old component, so they always get
                // the defaults False and 30.
                XmlAttribute tcpUdpPingCheck = xdoc.CreateAttribute("TcpUdp_PingCheck");
                tcpUdpPingCheck.Value = "False";
                XmlAttribute tcpUdpPingCheckInterval = xdoc.CreateAttribute("TcpUdp_PingCheckInterval");
                tcpUdpPingCheckInterval.Value = "30";
                XmlAttribute tcpUdpIpAddress = xdoc.CreateAttribute("TcpUdp_IpAddress");
                tcpUdpIpAddress.Value = sIpAddress;
                XmlAttribute tcpUdpPort = xdoc.CreateAttribute("TcpUdp_Port");
                tcpUdpPort.Value = sIPPort;

                // Each known value sets both modes, so the mode that is not in use still has a
                // default. "RTU" gives ConnectionType="Serial", SerialMode="RTU", IpMode="TCP".
                // "RTU_OVER_TCP" gives ConnectionType="IP" with IpMode="RTU_OVER_TCP", and "UDP"
                // gives IP with IpMode="UDP_IP".
                switch (sConnectionType)
                {
                    case "RTU":
                        conAttrType.Value = "Serial";
                        conSerialMode.Value = "RTU";
                        conIpMode.Value = "TCP";
                        break;
                    case "TCP":
                        conAttrType.Value = "IP";
                        conSerialMode.Value = "RTU";
                        conIpMode.Value = "TCP";
                        break;
                    case "RTU_OVER_TCP":
                        conAttrType.Value = "IP";
                        conSerialMode.Value = "RTU";
                        conIpMode.Value = "RTU_OVER_TCP";
                        break;
                    case "UDP":
                        conAttrType.Value = "IP";
                        conSerialMode.Value = "RTU";
                        conIpMode.Value = "UDP_IP";
                        break;
                }

                // The order of these Append calls decides the order of the attributes in the saved
                // XML.
                connectNode.Attributes.Append(conAttrType);
                connectNode.Attributes.Append(conSerialMode);
                connectNode.Attributes.Append(conIpMode);
                connectNode.Attributes.Append(serialComPort);
                connectNode.Attributes.Append(serialParity);
                connectNode.Attributes.Append(serialStopBits);
                connectNode.Attributes.Append(serialBaudRate);
                connectNode.Attributes.Append(tcpUdpPingCheck);
                connectNode.Attributes.Append(tcpUdpPingCheckInterval);
                connectNode.Attributes.Append(tcpUdpIpAddress);
                connectNode.Attributes.Append(tcpUdpPort);
                conNode.AppendChild(connectNode);
                // The new EP is added as the last child of the component, after its remaining EPs.
                M2MCompNode.AppendChild(conNode);
            }
        }

        /// <summary>
        /// Replaces the four serial property EPs of each CMS component with one Connection EP. The
        /// old values are read from the first child of each EP and the EP is then removed. A
        /// missing EP throws and aborts the conversion.
        /// </summary>
        private void ConvertCMSComponent(XmlDocument xdoc, XmlNode node)
        {
            XmlNodeList cmsCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.CMS.CMSComponent']");
            foreach (XmlNode cmsCompNode in cmsCompNodeList)
            {
                XmlNode CommPortNode = cmsCompNode.SelectSingleNode("EP[@Name='ComPort']");
                string sCommPort = CommPortNode.FirstChild.InnerText;
                cmsCompNode.RemoveChild(CommPortNode);

                XmlNode ParityNode = cmsCompNode.SelectSingleNode("EP[@Name='Parity']");
                string sParity = ParityNode.FirstChild.InnerText;
                cmsCompNode.RemoveChild(ParityNode);

                XmlNode BaudRateNode = cmsCompNode.SelectSingleNode("EP[@Name='BaudRate']");
                string sBaudRate = BaudRateNode.FirstChild.InnerText;
                cmsCompNode.RemoveChild(BaudRateNode);

                XmlNode StopBitsNode = cmsCompNode.SelectSingleNode("EP[@Name='StopBits']");
                string sStopBits = StopBitsNode.FirstChild.InnerText;
                cmsCompNode.RemoveChild(StopBitsNode);

                //creat new element
                XmlNode connectionNode = xdoc.CreateNode(XmlNodeType.Element, "EP", null);
                XmlAttribute conNameAttr = xdoc.CreateAttribute("Name");
                conNameAttr.Value = "Connection";
                XmlAttribute conTypeAttr = xdoc.CreateAttribute("Type");
                conTypeAttr.Value = "Sydefen.Definitions.Modbus.Connection";
                XmlAttribute conIXMLSAttr = xdoc.CreateAttribute("IXMLS");
                conIXMLSAttr.Value = "true";
                connectionNode.Attributes.Append(conNameAttr);
                connectionNode.Attributes.Append(conTypeAttr);
                connectionNode.Attributes.Append(conIXMLSAttr);

                XmlNode connectNode = xdoc.CreateNode(XmlNodeType.Element, "Connection", null);
                XmlAttribute conAttrType = xdoc.CreateAttribute("ConnectionType");
                // The connection is always serial RTU. IpMode="TCP" only gives the unused IP side
                // a value.
                conAttrType.Value = "Serial";
                XmlAttribute conSerialMode = xdoc.CreateAttribute("SerialMode");
                conSerialMode.Value = "RTU";
                XmlAttribute conIpMode = xdoc.CreateAttribute("IpMode");
                conIpMode.Value = "TCP";
                XmlAttribute serialComPort = xdoc.CreateAttribute("Serial_ComPort");
                serialComPort.Value = sCommPort;
                XmlAttribute serialParity = xdoc.CreateAttribute("Serial_Parity");
                serialParity.Value = sParity;
                XmlAttribute serialStopBits = xdoc.CreateAttribute("Serial_StopBits");
                serialStopBits.Value = sStopBits;
                XmlAttribute serialBaudRate = xdoc.CreateAttribute("Serial_BaudRate");
                serialBaudRate.Value = sBaudRate;
                XmlAttribute tcpUdpPingCheck = xdoc.CreateAttribute("TcpUdp_PingCheck");
                tcpUdpPingCheck.Value = "False";
                XmlAttribute tcpUdpPingCheckInterval = xdoc.CreateAttribute("TcpUdp_PingCheckInterval");
                tcpUdpPingCheckInterval.Value = "30";
                XmlAttribute tcpUdpIpAddress = xdoc.CreateAttribute("TcpUdp_IpAddress");
                // The CMS component has no IP settings to carry over, so the IP fields get an
                // empty address and port 502.
                tcpUdpIpAddress.Value = "";
                XmlAttribute tcpUdpPort = xdoc.CreateAttribute("TcpUdp_Port");
                tcpUdpPort.Value = "502";

                connectNode.Attributes.Append(conAttrType);
                connectNode.Attributes.Append(conSerialMode);
                connectNode.Attributes.Append(conIpMode);
                connectNode.Attributes.Append(serialComPort);
                connectNode.Attributes.Append(serialParity);
                connectNode.Attributes.Append(serialStopBits);
                connectNode.Attributes.Append(serialBaudRate);
                connectNode.Attributes.Append(tcpUdpPingCheck);
                connectNode.Attributes.Append(tcpUdpPingCheckInterval);
                connectNode.Attributes.Append(tcpUdpIpAddress);
                connectNode.Attributes.Append(tcpUdpPort);
                connectionNode.AppendChild(connectNode);
                // As with M2M, the EP goes after all the component's other children.
                cmsCompNode.AppendChild(connectionNode);
            }
        }

        /// <summary>
        /// Adds SendTrigger="Any" to every channel in the channel list of each EspaX host
        /// component. Append replaces an attribute of the same name that is already there, so a
        /// channel that already has SendTrigger is reset to Any.
        /// </summary>
        private void ConvertEspaXHostComponent(XmlDocument xdoc, XmlNode node)
        {
            XmlNodeList espaxCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.EspaXHost.EspaXHostComponent']");
            foreach (XmlNode espaXCompNode in espaxCompNodeList)
            {
                //EP type
                XmlNodeList channelNodeList = espaXCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.EspaXHost.EspaXHostChannelList']/EspaXHostChannelList/EspaXHostChannel");
                foreach (XmlNode channelNode in channelNodeList)
                {
                    XmlAttribute attr = xdoc.CreateAttribute("SendTrigger");
                    attr.Value = "Any";
                    channelNode.Attributes.Append(attr);
                }
            }
        }

        /// <summary>
        /// Shortens the spelled-out day counts at the start of shared property names of weather
        /// components. "Two Day Forecast" becomes "2 Day Forecast", and "Three Day" and "Four Day"
        /// become "3 Day" and "4 Day".
        /// </summary>
        private void ConvertWeatherComponent(XmlDocument xdoc, XmlNode node)
        {
            XmlNodeList weatherCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Weather.WeatherComponent']");
            foreach (XmlNode weatherCompNode in weatherCompNodeList)
            {
                //EP type
                string xPathExpr = "EP[@Type='Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate']/SPBXSS/SharedPropertySurrogateList/SPSGATE";
                XmlNodeList surrogateNodeList = weatherCompNode.SelectNodes(xPathExpr);
                foreach (XmlNode surrogateNode in surrogateNodeList)
                {
                    // Each SPSGATE must have a Name child, or this line throws and the conversion
                    // fails.
                    string name = surrogateNode.SelectSingleNode("Name").InnerText;
                    if (name.StartsWith("Two Day"))
                    {
                        // Replace changes every "Two Day" in the name, not only the prefix that
                        // was tested; the else-if chain applies at most one of the three renames
                        // to a name.
                        surrogateNode["Name"].InnerText = name.Replace("Two Day", "2 Day");
                    }
                    else if (name.StartsWith("Three Day"))
                    {
                        surrogateNode["Name"].InnerText = name.Replace("Three Day", "3 Day");
                    }
                    else if (name.StartsWith("Four Day"))
                    {
                        surrogateNode["Name"].InnerText = name.Replace("Four Day", "4 Day");
                    }
                }
            }
        }

        /// <summary>
        /// Insert after lights emission:  
        /// <EP Name="ReflectFeedbackOnBidirectionalDatapoints" Type="System.Boolean" IXMLS="false">
        /// <boolean>true</boolean>
        /// </EP>
        /// </summary>
        private void ConvertPhilipsHue(XmlDocument xDoc, XmlNode node)
        {
            // Adds the ReflectFeedbackOnBidirectionalDatapoints EP with the value true to each
            // Philips Hue component. The EP is appended as the component's last child. Nothing
            // checks for an existing EP of that name, so converting the same document twice adds a
            // second one.
            XmlNodeList weatherCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.PhillipsHue.PhillipsHueComponent']");
            foreach (XmlNode weatherCompNode in weatherCompNodeList)
            {
                XmlNode epNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
                XmlAttribute attr = xDoc.CreateAttribute("Name");
                attr.Value = "ReflectFeedbackOnBidirectionalDatapoints";
                epNode.Attributes.Append(attr);
                attr = xDoc.CreateAttribute("Type");
                attr.Value = "System.Boolean";
                epNode.Attributes.Append(attr);
                attr = xDoc.CreateAttribute("IXMLS");
                attr.Value = "false";
                epNode.Attributes.Append(attr);
                // Setting InnerXml parses the markup, so the EP gets a real boolean child element
                // and not escaped text.
                epNode.InnerXml = "<boolean>true</boolean>";
                weatherCompNode.AppendChild(epNode);
            }
        }

        /// <summary>
        /// For every Lua channel, adds NumberOfElements="1" and puts a prefix on the shared
        /// property with the same name as the channel. A channel named "Temp" with Direction
        /// "Input" turns the SPSGATE name "Temp" into "Inputs#Temp". Any other Direction value, not
        /// only "Output", gives the prefix "Outputs#".
        /// </summary>
        private void ConvertLuaComponent(XmlDocument XDoc, XmlNode node)
        {
            XmlNodeList luaCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Lua.LuaComponent']");
            foreach (XmlNode luaCompNode in luaCompNodeList)
            {
                XmlNodeList luaChannelNodeList = luaCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.Lua.LuaChannelList']/LuaChannelList/LuaChannel");
                foreach (XmlNode luaChannelNode in luaChannelNodeList)
                {
                    XmlAttribute attr = XDoc.CreateAttribute("NumberOfElements");
                    attr.Value = "1";
                    luaChannelNode.Attributes.Append(attr);
                    string sPathFormat = "EP[@Type='Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate']" +
                        "/SPBXSS/SharedPropertySurrogateList/SPSGATE[Name='{0}']";

                    // The SPSGATE lookup is relative to this Lua component and matches its Name
                    // child exactly. If no surrogate has the channel's name, spsgateNode is null
                    // and the next access throws.
                    XmlNode spsgateNode = luaCompNode.SelectSingleNode(string.Format(sPathFormat, luaChannelNode.Attributes["Name"].Value));
                    // A channel without a Name or Direction attribute throws, because the
                    // attribute indexer returns null.
                    string sDirection = luaChannelNode.Attributes["Direction"].Value;
                    if (sDirection.Equals("Input"))
                    {
                        XmlNode n = spsgateNode.SelectSingleNode("Name");
                        n.InnerText = string.Format("Inputs#{0}", n.InnerText);
                    }
                    else
                    {
                        XmlNode n = spsgateNode.SelectSingleNode("Name");
                        n.InnerText = string.Format("Outputs#{0}", n.InnerText);
                    }
                }
            }
        }
    }
}
