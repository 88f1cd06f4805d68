/*
 * Adds new default settings to several component types in a solution XML document. Convert runs
 * four passes in a fixed order: MQTT client, MQTT broker, Philips Hue and serial. Each pass
 * selects COMP nodes by exact Type anywhere in the owning document and either adds attributes to
 * their channel or command elements or appends a new EP. Any exception becomes one localized
 * conversion error, and passes that ran before the failure stay applied. ConvertScadaComp does
 * nothing in this step.
 */
using System;
using System.Linq;
using System.Text;
using System.Dynamic;
using Sydefen.Definitions.SolutionConversion;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V8_V9
{
    public class Component_V8_V9_Converter : IXmlNodeConverter, IXmlNodeManipulator
    {
        /// <summary>
        /// xdoc is used to create the new nodes and attributes, so it must be the document that
        /// owns node.
        /// </summary>
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertMqttClientComponent(xdoc, node);
                ConvertMqttBrokerComponent(xdoc, node);
                PhillipsHueComponent(xdoc, node);
                ConvertSerialComponent(xdoc, node);
            }
            catch (Exception)
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V8_V9_Converter"));
            }
        }

        /// <summary>
        /// Insert after lights emission:  
        /// <EP Name="IgnoreBrightnessIfOff" Type="System.Boolean" IXMLS="false">
        /// 		<boolean>false</boolean>
        /// </EP>
        /// </summary>
        private void PhillipsHueComponent(XmlDocument xDoc, XmlNode node)
        {
            // Adds an IgnoreBrightnessIfOff EP with the value false to each Philips Hue component,
            // as its last child. There is no check for an existing EP of that name, so a second
            // run adds a duplicate.
            XmlNodeList weatherCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.PhillipsHue.PhillipsHueComponent']");
            foreach (XmlNode weatherCompNode in weatherCompNodeList)
            {
                XmlNode epNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
                XmlAttribute attr = xDoc.CreateAttribute("Name");
                attr.Value = "IgnoreBrightnessIfOff";
                epNode.Attributes.Append(attr);
                attr = xDoc.CreateAttribute("Type");
                attr.Value = "System.Boolean";
                epNode.Attributes.Append(attr);
                attr = xDoc.CreateAttribute("IXMLS");
                attr.Value = "false";
                epNode.Attributes.Append(attr);
                // The markup is parsed into a boolean child element.
                epNode.InnerXml = "<boolean>false</boolean>";
                weatherCompNode.AppendChild(epNode);
            }
        }


        /// <summary>
        /// Gives every command of every serial component seven new attributes with fixed defaults.
        /// No answer is expected, the filter is a search pattern with an empty expression, the data
        /// type is string, condition and substitution are empty and there is no cyclic trigger.
        /// </summary>
        private void ConvertSerialComponent(XmlDocument XDoc, XmlNode node)
        {
            XmlNodeList serialCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Serial.SerialComponent']");
            foreach (XmlNode serialCompNode in serialCompNodeList)
            {
                // Only commands inside this component's SerialCommandList EP are matched, because
                // the path is relative to the component.
                XmlNodeList serialChannelNodeList = serialCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.Serial.SerialCommandList']/SerialCommandList/SerialCommand");
                foreach (XmlNode serialChannelNode in serialChannelNodeList)
                {
                    // attr is reused, but each CreateAttribute makes a new node, so the attributes
                    // already appended are not changed. Append replaces an attribute of the same
                    // name, so repeated runs reset these values and do not duplicate them.
                    XmlAttribute attr = XDoc.CreateAttribute("HasAnswer");
                    attr.Value = "false";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("FilterType");
                    attr.Value = "SEARCH_PATTERN";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("FilterExpression");
                    attr.Value = "";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("DataType");
                    attr.Value = "System.String";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("Condition");
                    attr.Value = "";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("Substitution");
                    attr.Value = "";
                    serialChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("CyclicTrigger");
                    attr.Value = "false";
                    serialChannelNode.Attributes.Append(attr);
                }
            }
        }

        /// <summary>
        /// Sets Publish and Subscribe to true on every channel of every MQTT client component, so
        /// each channel starts with both directions turned on.
        /// </summary>
        private void ConvertMqttClientComponent(XmlDocument XDoc, XmlNode node)
        {
            XmlNodeList mqttClientCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.MqttClient.MqttClientComponent']");
            foreach (XmlNode mqttClientCompNode in mqttClientCompNodeList)
            {
                XmlNodeList mqttClientChannelNodeList = mqttClientCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.MqttClient.MqttClientChannelList']/MqttClientChannelList/MqttClientChannel");
                foreach (XmlNode mqttClientChannelNode in mqttClientChannelNodeList)
                {
                    XmlAttribute attr = XDoc.CreateAttribute("Publish");
                    attr.Value = "true";
                    mqttClientChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("Subscribe");
                    attr.Value = "true";
                    mqttClientChannelNode.Attributes.Append(attr);
                }
            }
        }

        /// <summary>
        /// Does the same for MQTT broker components, using the MqttBrokerChannelList EP and its
        /// MqttBrokerChannel elements.
        /// </summary>
        private void ConvertMqttBrokerComponent(XmlDocument XDoc, XmlNode node)
        {
            XmlNodeList mqttClientCompNodeList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.MqttBroker.MqttBrokerComponent']");
            foreach (XmlNode mqttClientCompNode in mqttClientCompNodeList)
            {
                XmlNodeList mqttClientChannelNodeList = mqttClientCompNode.SelectNodes("EP[@Type='Sydefen.Definitions.MqttBroker.MqttBrokerChannelList']/MqttBrokerChannelList/MqttBrokerChannel");
                foreach (XmlNode mqttClientChannelNode in mqttClientChannelNodeList)
                {
                    XmlAttribute attr = XDoc.CreateAttribute("Publish");
                    attr.Value = "true";
                    mqttClientChannelNode.Attributes.Append(attr);
                    attr = XDoc.CreateAttribute("Subscribe");
                    attr.Value = "true";
                    mqttClientChannelNode.Attributes.Append(attr);
                }
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
        }
    }
}
