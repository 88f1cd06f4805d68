/*
 * Adds a UseGlobalTransactionId property, set to false, to each OCPP component. Convert works on
 * component documents and ConvertScadaComp on SCADA packet documents. Convert3To4 loads a backup
 * file, converts it and saves it in place.
 */
using System;
using System.Xml;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V13_V14
{

  /// <summary>
  /// V13 to V14 converter for component data.
  /// </summary>
  public class Component_V13_V14_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members
    public void Convert3To4(string slFile, SydefenFileType eft)
    {
      try
      {
        XmlDocument xdoc = new XmlDocument();
        xdoc.Load(slFile);
        XmlNode node = null;

        // Files of any other type are neither changed nor saved.
        if (eft == SydefenFileType.Backup)
        {
          // The leading slash makes this an absolute path, so it matches only when COMPS is the
          // root element; otherwise node is null and the generic conversion error is thrown.
          node = xdoc.DocumentElement.SelectSingleNode("/COMPS");
          ConvertOcppComponent(xdoc, node);
          xdoc.Save(slFile);
        }

      }
      catch (Exception)
      {
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V13_V14_Converter"));
      }
    }

    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      try
      {
        ConvertOcppComponent(xdoc, node);
      }
      catch (Exception)
      {
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V13_V14_Converter"));
      }
    }

    private void ConvertOcppComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chargingStationList = null;
      // In SCADA documents the list goes down to EPROPLIST, so the new EP sits beside the other
      // properties there; in component files it is appended directly under COMP.
      if (ScadaComp)
        chargingStationList = node.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']/EPROPLIST");
      else
        chargingStationList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']");
      
      foreach (XmlNode chargingStation in chargingStationList)
      {
        XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);

        XmlAttribute newAttribute = xDoc.CreateAttribute("Name");
        newAttribute.Value = "UseGlobalTransactionId";
        newNode.Attributes.Append(newAttribute);

        newAttribute = xDoc.CreateAttribute("Type");
        newAttribute.Value = "System.Boolean";
        newNode.Attributes.Append(newAttribute);

        newAttribute = xDoc.CreateAttribute("IXMLS");
        newAttribute.Value = "false";
        newNode.Attributes.Append(newAttribute);

        newNode.InnerXml = @"<boolean>false</boolean>";
        // It is added without checking for an existing property of that name, so each call adds
        // another EP.
        chargingStation.AppendChild(newNode);
      }
    }
    #endregion

    public void ConvertScadaComp(XmlDocument xdoc)
    {
      ConvertOcppComponent(xdoc, xdoc.DocumentElement, true);
    }
  }
}
