/*
 * Extends the device profiles of MQTT client, MQTT broker and Chirp components with Factor 1,
 * OutputDefaultValues false and a DataPointValue child where none exists. Convert applies the
 * three passes to component files, and ConvertScadaComp applies them to SCADA packet documents,
 * where the properties sit under EPROPLIST. The passes run the same per-profile steps and differ
 * in component type and error handling: the client pass ignores failures for each profile, while a
 * failure in the broker or Chirp pass ends the run.
 */
using System;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V14_V15
{
  public class Component_V14_V15_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members
    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      try
      {
        // An exception in the broker pass skips the Chirp pass, and the caller sees only one
        // generic message naming this converter.
        ConvertMqttClientComponent(xdoc, node, false);
        ConvertMqttBrokerComponent(xdoc, node, false);
        ConvertChirpComponent(xdoc, node, false);
      }
      catch (Exception)
      {
        // The original exception is dropped here.
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V14_V15_Converter"));
      }
    }

    private void ConvertChirpComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chrioList = null;
      // The XPath starts with "//", so it searches the whole document, whichever node is passed.
      if (ScadaComp)
        chrioList = node.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Chirp.ChirpComponent']");
      else
        chrioList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Chirp.ChirpComponent']");

      foreach (XmlNode mqttClientNode in chrioList)
      {
        XmlNodeList deviceProfiles = null;
        if (ScadaComp)
          deviceProfiles = mqttClientNode.SelectNodes("EPROPLIST/EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");
        else
          deviceProfiles = mqttClientNode.SelectNodes("EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");

        // Only profiles inside the DeviceProfileList property of a matching component are
        // processed.
        foreach (XmlNode deviceProfile in deviceProfiles)
        {
          XmlAttribute newAttribute = xDoc.CreateAttribute("Factor");
          newAttribute.Value = "1";
          // Appending an attribute whose name is already present replaces it, so an existing
          // Factor becomes 1.
          deviceProfile.Attributes.Append(newAttribute);

          newAttribute = xDoc.CreateAttribute("OutputDefaultValues");
          newAttribute.Value = "false";
          deviceProfile.Attributes.Append(newAttribute);

          XmlNodeList dataPointValues = deviceProfile.SelectNodes("DataPointValue");
          // The child is added only when the profile has no DataPointValue, so existing values are
          // kept.
          if (dataPointValues == null || dataPointValues.Count == 0)
          {
            XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
            newNode.InnerXml = "xsi:nil=\"true\"";
            deviceProfile.AppendChild(newNode);
          }
        }
      }
    }

    private void ConvertMqttClientComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList mqttClientList = null;
      // Uses the document root instead of node, and with a "//" expression both select the same
      // nodes.
      if (ScadaComp)
        mqttClientList = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.MqttClient.MqttClientComponent']");
      else
        mqttClientList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.MqttClient.MqttClientComponent']");

      foreach (XmlNode mqttClientNode in mqttClientList)
      {
        XmlNodeList deviceProfiles = null;
        if (ScadaComp)
          deviceProfiles = mqttClientNode.SelectNodes("EPROPLIST/EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");
        else
          deviceProfiles = mqttClientNode.SelectNodes("EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");

        foreach (XmlNode deviceProfile in deviceProfiles)
        {
          // Failures are swallowed for each profile, so one failing profile does not stop the
          // others and is not reported.
          try
          {
            XmlAttribute newAttribute = xDoc.CreateAttribute("Factor");
            newAttribute.Value = "1";
            deviceProfile.Attributes.Append(newAttribute);

            newAttribute = xDoc.CreateAttribute("OutputDefaultValues");
            newAttribute.Value = "false";
            deviceProfile.Attributes.Append(newAttribute);

            XmlNodeList dataPointValues = deviceProfile.SelectNodes("DataPointValue");
            if (dataPointValues == null || dataPointValues.Count == 0)
            {
              XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
              newNode.InnerXml = "xsi:nil=\"true\"";
              deviceProfile.AppendChild(newNode);
            }
          }
          catch (Exception)
          {
          }
        }
      }
    }

    private void ConvertMqttBrokerComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList mqttBrokerList = null;
      if (ScadaComp)
        mqttBrokerList = node.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.MqttBroker.MqttBrokerComponent']");
      else
        mqttBrokerList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.MqttBroker.MqttBrokerComponent']");

      foreach (XmlNode mqttBrokerNode in mqttBrokerList)
      {
        XmlNodeList deviceProfiles = null;
        if (ScadaComp)
          deviceProfiles = mqttBrokerNode.SelectNodes("EPROPLIST/EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");
        else
          deviceProfiles = mqttBrokerNode.SelectNodes("EP[@Type='Sydefen.Definitions.Common.DeviceProfileList']/DeviceProfileList/DeviceProfile");

        // Unlike the client pass, an exception here ends the whole conversion.
        foreach (XmlNode deviceProfile in deviceProfiles)
        {
          XmlAttribute newAttribute = xDoc.CreateAttribute("Factor");
          newAttribute.Value = "1";
          deviceProfile.Attributes.Append(newAttribute);

          newAttribute = xDoc.CreateAttribute("OutputDefaultValues");
          newAttribute.Value = "false";
          deviceProfile.Attributes.Append(newAttribute);

          XmlNodeList dataPointValues = deviceProfile.SelectNodes("DataPointValue");
          if (dataPointValues == null || dataPointValues.Count == 0)
          {
            XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
            newNode.InnerXml = "xsi:nil=\"true\"";
            deviceProfile.AppendChild(newNode);
          }
        }
      }
    }
    #endregion

    public void ConvertScadaComp(XmlDocument xdoc)
    {
      // These calls have no try block, so exceptions reach the caller unwrapped.
      ConvertMqttClientComponent(xdoc, xdoc.DocumentElement, true);
      ConvertMqttBrokerComponent(xdoc, xdoc.DocumentElement,true);
      ConvertChirpComponent(xdoc,xdoc.DocumentElement,true);
    }
  }
}
