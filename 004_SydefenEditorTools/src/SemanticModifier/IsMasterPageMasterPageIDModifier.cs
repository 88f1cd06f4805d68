using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.SemanticModifier.Interfaces;
using Sydefen.Utils.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Sydefen.Editor.Tools.SemanticModifier
{
  /// <summary>
  /// Checks that a master page has no master page of its own: its MasterPageID in the solution info
  /// and in its page view model must be 0. With auto correction both are set to 0.
  /// </summary>
  public class IsMasterPageMasterPageIDModifier : ISemanticModifier
  {
    private bool ErrorIndicator;
    private bool AutoCorrection;
    private SemanticModifierGeneralHelper helper = new SemanticModifierGeneralHelper();

    /// <returns>true, if a master page with a master page of its own was found</returns>
    public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
    {
      result.Info($"Running IsMasterPageMasterPageIDModifier. This checks that master pages have no MasterPageID in solutioninfo and pageviewmodel. If they have, it will be set to 0");
      AutoCorrection = autoCorrection;
      ErrorIndicator = false;
      if (!File.Exists(solutionInfoFile))
      {
        result.Error($"Solution file {solutionInfoFile} does not exist.");
        return false;
      }

      XDocument solutionFile = XDocument.Load(solutionInfoFile);
      bool changesSolutionInfo = false;
      try
      {
        foreach (XElement project in solutionFile.Descendants("PRJ"))
        {
          string projectRoot = Path.Combine(
              Path.GetDirectoryName(solutionInfoFile),
              PathNameGenerator.GetProjectDirName(PPCID.Parse(project.Element("ID").Value)));
          result.Info($"Checking project {projectRoot} ");
          foreach (XElement pageElement in project.Descendants("PAG"))
          {
            if (!Convert.ToBoolean(pageElement.Element("IsMasterPage").Value))
            {
              continue;
            }
            string pageName = pageElement.Element("Name").Value;
            result.Info($"Checking master page {pageName} ");

            if (pageElement.Element("MasterPageID").Value != "0")
            {
              result.Error($"Master page {pageName} has the MasterPageID {pageElement.Element("MasterPageID").Value} in SolutionInfo. It will be set to 0.");
              ErrorIndicator = true;
              if (AutoCorrection)
              {
                pageElement.SetElementValue("MasterPageID", "0");
                changesSolutionInfo = true;
              }
            }

            string pageViewModelFile = Path.Combine(projectRoot,
                PathNameGenerator.GetPageDirName(PPCID.Parse(pageElement.Element("ID").Value)), "Page.SydefenPageViewModel");
            XDocument xmlViewModel = XDocument.Load(pageViewModelFile);
            XElement masterPageId = xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault();
            if ((masterPageId != null) && (masterPageId.Element("MasterPageSolutionInfo").Element("PPCID").Value != "0"))
            {
              result.Error($"Master page {pageName} has the MasterPageID {masterPageId.Element("MasterPageSolutionInfo").Element("PPCID").Value} in its PageViewModel. It will be set to 0.");
              ErrorIndicator = true;
              if (AutoCorrection)
              {
                masterPageId.Element("MasterPageSolutionInfo").SetElementValue("PPCID", "0");
                xmlViewModel.Save(pageViewModelFile, SaveOptions.None);
              }
            }
          }
        }
        if (changesSolutionInfo)
        {
          solutionFile.Save(solutionInfoFile, SaveOptions.None);
        }

        if (ErrorIndicator)
        {
          result.Error("Master page with a MasterPageID found.");
        }
        else
        {
          result.Info("No master page with a MasterPageID found.");
        }
      }
      catch (Exception ex)
      {
        result.Error("Error in IsMasterPageMasterPageIDModifier. " + ex.ToString());
        return true;
      }
      return ErrorIndicator;
    }
  }
}
