/*
 * Adds new default properties to plot components of two type names and to Digitalstrom components.
 * GenerateProperty builds each EP element with Name, Type, IXMLS and a serialized value. The three
 * passes append these elements to every matching component. Convert handles component files, where
 * EPs sit directly under COMP, and ConvertScadaComp handles SCADA packet documents, where they sit
 * under EPROPLIST; properties are appended without checking for existing ones.
 */
using System;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V15_V16
{
  public class Component_V15_V16_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members
    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      try
      {
        ConvertGnuplotComponent(xdoc, node, false);
        ConvertGnuplot2Component(xdoc, node, false);
        // The first failing pass ends the run, but earlier passes have already changed the
        // document, and the caller gets only a generic message.
        ConvertDigitalstromComponent(xdoc, node, false);
      }
      catch (Exception)
      {
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V15_V16_Converter"));
      }
    }

    /// <summary>
    /// Builds an EP element owned by xDoc but not yet attached, so the caller picks its parent;
    /// innerXml must be a well-formed fragment, or InnerXml throws an XmlException.
    /// </summary>
    private XmlNode GenerateProperty(XmlDocument xDoc, string name, string type, string innerXml)
    {
      XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);

      XmlAttribute newAttribute = xDoc.CreateAttribute("Name");
      newAttribute.Value = name;
      newNode.Attributes.Append(newAttribute);

      newAttribute = xDoc.CreateAttribute("Type");
      newAttribute.Value = type;
      newNode.Attributes.Append(newAttribute);

      newAttribute = xDoc.CreateAttribute("IXMLS");
      // Every generated property has IXMLS set to false, like the EP elements the other converters
      // add.
      newAttribute.Value = "false";
      newNode.Attributes.Append(newAttribute);

      // The value is parsed as markup, so "<int>1024</int>" becomes an int child element with the
      // text 1024.
      newNode.InnerXml = innerXml;

      return newNode;
    }
    

    private void ConvertGnuplotComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chargingStationList = null;
      // The first plot type's SCADA path goes down to EPROPLIST, like the second
      // type and Digitalstrom, so the new properties go to the same parent there.
      if (ScadaComp)
        chargingStationList = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Gnuplot.GnuplotComponent']/EPROPLIST");
      else
        chargingStationList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Gnuplot.GnuplotComponent']");

      foreach (XmlNode chargingStation in chargingStationList)
      {
        // Defaults: resolution 1024 by 768, title font 20, text and axis fonts 15, label offsets 0
        // and left margin 10.
        chargingStation.AppendChild(GenerateProperty(xDoc, "ResolutionX", "System.Int32",     "<int>1024</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "ResolutionY", "System.Int32",     "<int>768</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeTitle", "System.Int32",   "<int>20</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeText", "System.Int32",    "<int>15</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeAxis", "System.Int32",    "<int>15</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "OffsetLableX", "System.Int32",    "<int>0</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "OffsetLableY", "System.Int32",    "<int>0</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "MarginLeft", "System.Int32",      "<int>10</int>"));
      }
    }

    private void ConvertGnuplot2Component(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chargingStationList = null;
      if (ScadaComp)
        chargingStationList = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Gnuplot2.GnuplotComponent']/EPROPLIST");
      else
        chargingStationList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Gnuplot2.GnuplotComponent']");

      foreach (XmlNode chargingStation in chargingStationList)
      {
        // Same eight defaults as the first plot type, applied to components of the second type
        // name.
        chargingStation.AppendChild(GenerateProperty(xDoc, "ResolutionX", "System.Int32",     "<int>1024</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "ResolutionY", "System.Int32",     "<int>768</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeTitle", "System.Int32",   "<int>20</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeText", "System.Int32",    "<int>15</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "FontsizeAxis", "System.Int32",    "<int>15</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "OffsetLableX", "System.Int32",    "<int>0</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "OffsetLableY", "System.Int32",    "<int>0</int>"));
        chargingStation.AppendChild(GenerateProperty(xDoc, "MarginLeft", "System.Int32",      "<int>10</int>"));
      }
    }

    private void ConvertDigitalstromComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
    {
      XmlNodeList chargingStationList = null;
      if (ScadaComp)
        chargingStationList = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.DigitalStrom.DigitalStromComponent']/EPROPLIST");
      else
        chargingStationList = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.DigitalStrom.DigitalStromComponent']");

      foreach (XmlNode chargingStation in chargingStationList)
      {
          // Both scene options are added with the value true.
          chargingStation.AppendChild(GenerateProperty(xDoc, "CreateSceneSps", "System.Boolean",              "<boolean>true</boolean>"));
          chargingStation.AppendChild(GenerateProperty(xDoc, "CreateDeviceSpecificSceneSps", "System.Boolean", "<boolean>true</boolean>"));
      }
    }
    #endregion

    public void ConvertScadaComp(XmlDocument xdoc)
    {
      // No try block here, so errors reach the caller unwrapped; the passes run in the same order
      // as in Convert.
      ConvertGnuplotComponent(xdoc, xdoc.DocumentElement, true);
      ConvertGnuplot2Component(xdoc, xdoc.DocumentElement, true);
      ConvertDigitalstromComponent(xdoc, xdoc.DocumentElement, true);
    }
  }
}
