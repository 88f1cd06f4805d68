/*
 * Gives button view models that lack an OutputValue property one copied from the button component
 * with the same ID. For component files, the page folder is taken from the document's BaseURI, and
 * the components file in that folder is read into an ID-to-value map. Then the view models of the
 * loaded document are patched from that map, and the SCADA branch builds the same map from the
 * packet document itself. Exceptions are not caught in this class and reach the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Utils.SolutionConversion.V13_V14
{
  /// <summary>
  /// Converter for viewModel data, getting the outputvalue eprop from the button
  /// </summary>
  public class ViewModel_V13_V14_Converter : IXmlNodeConverter, IXmlNodeManipulator
  {
    #region IXmlNodeConverter Members

    /// <summary>
    /// Adds the OutputValue property to button view models that lack it,
    /// taking the value from the matching button component of the page.
    /// </summary>
    public void Convert(XmlDocument xdoc, XmlNode node)
    {
      ConvertButtonViewModel(xdoc, node, false);
    }

    private void ConvertButtonViewModel(XmlDocument xdoc, XmlNode node, bool ScadaComp = false)
    {
      Dictionary<string, string> outPutValues = new Dictionary<string, string>();
      if (!ScadaComp)
      {
        // The document must have been loaded from a file, because the page folder comes from its
        // BaseURI.
        Uri uri = new Uri(xdoc.BaseURI, UriKind.Absolute);
        // AbsolutePath keeps percent escapes, so sequences such as %20 are decoded back to
        // characters before the path is used on the file system.
        string path = HttpUtility.UrlDecode(Path.GetDirectoryName(uri.AbsolutePath));
        outPutValues = GetButtonsFromComponent(path);
      }
      else
      {
        outPutValues = GetButtonsFromComponentScadaComp(xdoc);
      }

      XmlNodeList viewModelNodeList = null;
      if (ScadaComp)
        viewModelNodeList = xdoc.DocumentElement.SelectNodes("//ComponentPacket[@ViewModelType='Sydefen.ComponentProvider.ViewModelVisible.Button.ButtonViewModel']");
      else
        viewModelNodeList = xdoc.DocumentElement.SelectNodes("//PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.Button.ButtonViewModel']");

      // View models are matched by the PPCID text of their ID property, which a view model shares
      // with its button component.
      foreach (XmlNode viewModelNode in viewModelNodeList)
      {
        string viewModelID = string.Empty;
        string outPutValue = string.Empty;

        XmlNode outputNode = null;
        if (ScadaComp)
          outputNode = viewModelNode.SelectSingleNode("EPROPLIST/EP[@Name='OutputValue']");
        else
          outputNode = viewModelNode.SelectSingleNode("EP[@Name='OutputValue']");

        // View models that already have OutputValue are left alone, so a second run adds nothing.
        if (outputNode == null)
        {
          XmlNode idNode = null;
          if (ScadaComp)
            idNode = viewModelNode.SelectSingleNode("EPROPLIST/EP[@Name='ID']/PPCID");
          else
            idNode = viewModelNode.SelectSingleNode("EP[@Name='ID']/PPCID");

          if (idNode != null)
          {
            viewModelID = idNode.InnerText;

            // An unknown ID leaves outPutValue null, and the check below skips both that case and
            // an empty stored value, so no empty property is written.
            outPutValues.TryGetValue(viewModelID, out outPutValue);

            if (!string.IsNullOrEmpty(outPutValue))
            {
              // OutputValue Property in RTC nicht existent 
              // Neue Node mit OutputValue erstellen
              XmlNode newOutputNode = xdoc.CreateNode(XmlNodeType.Element, "EP", null);

              XmlAttribute newAttribute = xdoc.CreateAttribute("Name");
              newAttribute.Value = "OutputValue";
              newOutputNode.Attributes.Append(newAttribute);

              newAttribute = xdoc.CreateAttribute("Type");
              newAttribute.Value = "Sydefen.Definitions.ButtonBaseOutput";
              newOutputNode.Attributes.Append(newAttribute);

              newAttribute = xdoc.CreateAttribute("IXMLS");
              newAttribute.Value = "false";
              newOutputNode.Attributes.Append(newAttribute);

              // Inserted as text content, so the copied value is escaped when written.
              XmlNode buttonBaseOutputNode = xdoc.CreateElement("ButtonBaseOutput");
              buttonBaseOutputNode.InnerText = outPutValue;
              newOutputNode.AppendChild(buttonBaseOutputNode);

              // The new property is appended as the last child of the view model element.
              viewModelNode.AppendChild(newOutputNode);
            }
          }
        }
      }
    }

    private Dictionary<string, string> GetButtonsFromComponentScadaComp(XmlDocument xdoc)
    {
      // Add throws on a repeated ID, so two button packets sharing an ID stop the conversion with
      // an ArgumentException.
      Dictionary<string, string> outputValues = new Dictionary<string, string>();

      XmlNodeList componentNodeList = xdoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Button.ButtonComponent']");
      foreach (XmlNode component in componentNodeList)
      {
        XmlNode idNode = component.SelectSingleNode("EPROPLIST/EP[@Name='ID']/PPCID");
        XmlNode outputvalueNode = component.SelectSingleNode("EPROPLIST/EP[@Name='OutputValue']");

        if ((idNode != null) && (outputvalueNode != null))
        {
          // InnerText joins all text under the EP, which gives the stored output value without its
          // element tags.
          outputValues.Add(idNode.InnerText, outputvalueNode.InnerText);
        }
      }

      return outputValues;
    }

    private Dictionary<string, string> GetButtonsFromComponent(string path)
    {
      Dictionary<string, string> outputValues = new Dictionary<string, string>();
      // The components file is expected in the same folder as the converted document; if it is
      // absent, the map stays empty and no view model is changed.
      string componentFile = Path.Combine(path, "Page.SydefenComponents");

      if (File.Exists(componentFile))
      {
        XmlDocument xdoc = new XmlDocument();
        xdoc.Load(componentFile);

        XmlNodeList componentNodeList = xdoc.DocumentElement.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Button.ButtonComponent']");
        foreach (XmlNode component in componentNodeList)
        {
          XmlNode idNode = component.SelectSingleNode("EP[@Name='ID']/PPCID");
          XmlNode outputvalueNode = component.SelectSingleNode("EP[@Name='OutputValue']");

          if ((idNode != null) && (outputvalueNode != null))
          {
            // A repeated ID among the button components throws here, just as in the SCADA map.
            outputValues.Add(idNode.InnerText, outputvalueNode.InnerText);
          }
        }
      }

      return outputValues;
    }
    #endregion

    /// <summary>
    /// SCADA packet documents are not changed by this converter.
    /// </summary>
    public void ConvertScadaComp(XmlDocument xdoc)
    {
      //nothing todo
    }
  }
}
