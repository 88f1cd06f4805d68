/*
 * Moves the flag for combining connector measurements from each OCPP component into its channels
 * and adds default channel attributes. Convert runs the worker on the component-file layout, and
 * any failure is replaced by one localized conversion error that names this converter.
 */
using System;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V12_V13
{
  public class Component_V12_V13_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members
    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      try
      {
        ConvertOcppComponent(xdoc, node);
      }
      catch (Exception)
      {
        // The original exception and its stack trace are dropped, and only the formatted message
        // reaches the caller.
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V12_V13_Converter"));
      }
    }

    private void ConvertOcppComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chargingStationList = null;
      if (ScadaComp)
        chargingStationList = node.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']");
      else
        chargingStationList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']");

      // The XPath starts with "//", so it searches the whole document that node belongs to, not
      // only the subtree below node.
      foreach (XmlNode chargingStation in chargingStationList)
      {
        bool combineMeterings = false;
        XmlNode combineMeteringsNode = null;
        if (ScadaComp)
          combineMeteringsNode = chargingStation.SelectSingleNode("EPROPLIST/EP[@Name='CombineConnectorMeassurements']");
        else
          combineMeteringsNode = chargingStation.SelectSingleNode("EP[@Name='CombineConnectorMeassurements']");

        // Read before the node is removed; a station without this property keeps the flag false.
        string combiMeasure = combineMeteringsNode != null ? combineMeteringsNode.FirstChild.InnerText : null;
        if (combineMeteringsNode != null)
          chargingStation.RemoveChild(combineMeteringsNode);

        if (combiMeasure != null)
        {
          // A value that does not parse as a boolean leaves combineMeterings false.
          Boolean.TryParse(combiMeasure, out combineMeterings);
        }

        // Only channels inside this station's OCPPChannelList property are updated, each with the
        // flag read from its own station.
        XmlNodeList ChargingStationList = chargingStation.SelectNodes("EP[@Type='Sydefen.Definitions.OCPP.OCPPChannelList']/OCPPChannelList/OCPPChannel");
        foreach (XmlNode chargingStationNode in ChargingStationList)
        {
          XmlAttribute ChargingStation1 = xDoc.CreateAttribute("StationOnOff");
          ChargingStation1.Value = "True";
          // Append replaces an attribute of the same name already on the element, so a second run
          // overwrites values instead of duplicating them.
          chargingStationNode.Attributes.Append(ChargingStation1);

          ChargingStation1 = xDoc.CreateAttribute("Version");
          ChargingStation1.Value = "v16J";
          chargingStationNode.Attributes.Append(ChargingStation1);

          ChargingStation1 = xDoc.CreateAttribute("DisableConfigurationId");
          ChargingStation1.Value = "-1";
          chargingStationNode.Attributes.Append(ChargingStation1);

          ChargingStation1 = xDoc.CreateAttribute("CombineConnectorValues");
          // bool.ToString gives "True" or "False", and the same value feeds both combine
          // attributes.
          ChargingStation1.Value = combineMeterings.ToString();
          chargingStationNode.Attributes.Append(ChargingStation1);

          ChargingStation1 = xDoc.CreateAttribute("CombinePhaseValues");
          ChargingStation1.Value = combineMeterings.ToString();
          chargingStationNode.Attributes.Append(ChargingStation1);
        }

      }
    }
    #endregion

    public void ConvertScadaComp(XmlDocument xdoc)
    {
      //nothing todo
    }
  }
}
