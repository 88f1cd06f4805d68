using System;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V10_V11
{
  public class Component_10_V11_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members
    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      try
      {
        ConvertCYTEZAInterfaceConfigData(xdoc, node);
      }
      catch (Exception)
      {
        throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V10_V11_Converter"));
      }
    }

    /// <summary>
    /// convert CYTEZA-InterfaceConfigData
    /// <CYTEZAInterfaceConfigurationData></CYTEZAInterfaceConfigurationData>
    /// </summary>
    /// <param name="xdoc"></param>
    /// <param name="node"></param>
    private void ConvertCYTEZAInterfaceConfigData(XmlDocument xdoc, XmlNode node)
    {
      // Neue Eigenschaft erst ab V11 vorhanden
      XmlNodeList cytezaComponents = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.CYTEZA.CYTEZAComponent']");
      foreach (XmlNode cytezaComponent in cytezaComponents)
      {
        // ".//" searches below this component only, so every component gets its own
        // configuration element; a missing one leaves nodeInterface null and fails.
        XmlNode nodeInterface = cytezaComponent.SelectSingleNode(".//CYTEZAInterfaceConfigurationData");

        XmlAttribute moduleAttribute = xdoc.CreateAttribute("TunnelingUseNAT");
        // Added without checking for an existing attribute; rerunning creates a duplicate.
        moduleAttribute.Value = "False";
        nodeInterface.Attributes.Append(moduleAttribute);
      }
    }
    #endregion

    public void ConvertScadaComp(XmlDocument xdoc)
    {
      //nothing todo
    }
  }
}
