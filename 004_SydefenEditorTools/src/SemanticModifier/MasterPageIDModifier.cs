/*
 * Reconciles each page's MasterPageID between the solution index and that page's
 * Page.SydefenPageViewModel file. Validate loads the index once, collects the master page IDs
 * through the helper, and walks every PAG under every PRJ. For each page it builds a PageInfo and
 * passes it to CheckMasterPageIDs, which checks both values against the master list. With
 * auto-correction on, that method edits the shared index document or the page file and saves it.
 * Findings go to result, and the sticky ErrorIndicator becomes the return value.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.SemanticModifier.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Sydefen.Utils.Paths;
using Sydefen.Definitions.Info;
using Sydefen.Definitions;

namespace Sydefen.Editor.Tools.SemanticModifier
{
  /// <summary>
  /// Compares each page's MasterPageID in the solution index with the one in its
  /// Page.SydefenPageViewModel file, and keeps whichever side names a real master page.
  /// </summary>
  public class MasterPageIDModifier : ISemanticModifier
  {
    /// <summary>
    /// Set by any page with a problem and not cleared until the next Validate call, so one bad page
    /// makes the whole run return true.
    /// </summary>
    private bool ErrorIndicator;
    private bool AutoCorrection;
    /// <summary>
    /// Filled once per Validate from the index; IsMasterPage answers purely by membership in this
    /// list.
    /// </summary>
    private PPCIDList AllMasterPagesPPCIDs = new PPCIDList();
    private SemanticModifierGeneralHelper helper = new SemanticModifierGeneralHelper();

    /// <summary>
    /// If something is wrong with MasterPageIDs of PageViewModels and SolutionInfo, the valid id will be used in both files 
    /// </summary>
    /// <returns>true, if calculations should be ended and wrong configuration returned. false is everything is ok</returns>
    public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
    {
      result.Info($"Running MasterPageIDModifier. This checks if the Value MasterPageID is equal for PageViewModels and SolutionInfo. If not, the valid id will be used in both files. ");
      AutoCorrection = autoCorrection;
      ErrorIndicator = false;
      // A missing index is logged as an error but returns false, the same value a clean run
      // returns.
      if (!File.Exists(solutionInfoFile))
      {
        result.Error($"Solution file {solutionInfoFile} does not exist.");
        return false;
      }

      // The load and the master page lookup sit outside the try, so a failure here reaches the
      // caller instead of being written to result.
      XDocument solutionFile = XDocument.Load(solutionInfoFile);
      IEnumerable<XElement> projects = solutionFile.Descendants("PRJ");
      AllMasterPagesPPCIDs = helper.GetAllMasterPagesFromSolutionInfo(solutionInfoFile);

      try
      {
        foreach (XElement project in projects)
        {          
          // The project folder is the index's directory plus a folder name derived from the
          // project's ID.
          string projectRoot = Path.Combine(
              Path.GetDirectoryName(solutionInfoFile),
              PathNameGenerator.GetProjectDirName(PPCID.Parse(project.Element("ID").Value)));
          result.Info($"Checking project {projectRoot} ");
          IEnumerable<XElement> pages = project.Descendants("PAG");
          foreach (XElement pageElement in pages)
          {
            result.Info($"Checking page {pageElement.Element("Name").Value} ");
            PageInfo pi = new PageInfo();
            pi.Name = pageElement.Element("Name").Value;
            pi.ID = PPCID.Parse(pageElement.Element("ID").Value);
            pi.MasterPageID = PPCID.Parse(pageElement.Element("MasterPageID").Value);
            pi.IsMasterPage = Convert.ToBoolean(pageElement.Element("IsMasterPage").Value);
            // pageElement is a node of solutionFile, so an edit made to it in CheckMasterPageIDs
            // lands in the document that is later saved.
            CheckMasterPageIDs(pageElement, pi, result, projectRoot, solutionFile, solutionInfoFile);
          }
        }          
        if (ErrorIndicator)
        {
          result.Error("MasterPageID error in view model file found.");
        }
        else
        {
          result.Info("No MasterPageID error in view model file found.");
        }
      }
      catch (Exception ex)
      {
        // Any exception ends the whole walk, leaves the remaining pages unchecked and makes
        // Validate return true.
        result.Error("Error in MasterPageModifier. " + ex.ToString());
        return true;
      }
      return ErrorIndicator;
    }


    /// <summary>
    /// Decides which of the two IDs wins. Example: the index says A and the view model says B; if B
    /// is a master page and A is not, the index is set to B. If both are master pages, nothing
    /// changes and the user must choose. If neither is, both become "0".
    /// </summary>
    private void CheckMasterPageIDs(XElement pageElement, PageInfo pi, StringBuilder result, string projectRoot, XDocument solutionFile, string pathToSolution)
    {
      string file = "Page.SydefenPageViewModel";
      string pagePath = Path.Combine(projectRoot, PathNameGenerator.GetPageDirName(pi.ID));
      bool changes = false;
      bool changesSolutionInfo = false;
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      // Read xml view model file
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      string pageViewModelPath = Path.Combine(pagePath, file);
      result.Info($"Parsing {pageViewModelPath} for Page {pi.Name}");
      XDocument xmlViewModel = XDocument.Load(pageViewModelPath);
      // The view model's value is the PPCID inside MasterPageSolutionInfo of the first EP named
      // MasterPageID; the corrections below write to the same node.
      string valFromViewModel = xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").Element("PPCID").Value;
      if (PPCID.Parse(valFromViewModel) != pi.MasterPageID)
      {
        if (IsMasterPage(PPCID.Parse(valFromViewModel)) && IsMasterPage(pi.MasterPageID))
        {
          result.Error($"MasterPageID are both valid MasterPages but not equal in SolutionInfo ({pi.MasterPageID}) and PageViewModels ({valFromViewModel}). Correct this manually");
          ErrorIndicator = true;
        }
        else if (IsMasterPage(PPCID.Parse(valFromViewModel)))
        {
          result.Error($"MasterPageID differs from SolutionInfo ({pi.MasterPageID}) and PageViewModels ({valFromViewModel}). Value in ViewModel is valid and will be used in SolutionInfo also");
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            pageElement.SetElementValue("MasterPageID", valFromViewModel);
            changesSolutionInfo = true;
          }
        }
        else if (IsMasterPage(pi.MasterPageID))
        {
          result.Error($"MasterPageID differs from SolutionInfo ({pi.MasterPageID}) and PageViewModels ({valFromViewModel}). Value in SolutionInfo is valid and will be used in ViewModel also");
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").SetElementValue("PPCID", pi.MasterPageID);
            changes = true;
          }
        }
        else
        {
          result.Error($"MasterPageID differs from SolutionInfo ({pi.MasterPageID}) and PageViewModels ({valFromViewModel}), and neither is a valid MasterPage. Both will be set to 0.");
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            pageElement.SetElementValue("MasterPageID", "0");
            xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").SetElementValue("PPCID", "0");
            changes = true;
            changesSolutionInfo = true;
          }
        }
      }
      else if (valFromViewModel != "0" && !IsMasterPage(PPCID.Parse(valFromViewModel)))
      {
        //clear both to "0"
        result.Error($"MasterPageID are equal in SolutionInfo and PageViewModels ({valFromViewModel}), but both are invalid MasterPages. Both will be set to 0.");
        ErrorIndicator = true;
        if (AutoCorrection)
        {
          pageElement.SetElementValue("MasterPageID", "0");
          xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").SetElementValue("PPCID", "0");
          changes = true;
          changesSolutionInfo = true;
        }
      }
      
      if (changesSolutionInfo)
      {
        // The whole index document is written, including edits made for earlier pages, once for
        // each page that changed it.
        solutionFile.Save(pathToSolution, SaveOptions.None);
      }
      if (changes)
      {
        // Only this page's view model file is rewritten, and only when a correction was applied to
        // it.
        xmlViewModel.Save(Path.Combine(pagePath, file), SaveOptions.None);
      }
    }


    private bool IsMasterPage(PPCID id)
    {
      if (AllMasterPagesPPCIDs.Contains(id))
      {
        return true;
      }
      return false;
    }
  }
}
