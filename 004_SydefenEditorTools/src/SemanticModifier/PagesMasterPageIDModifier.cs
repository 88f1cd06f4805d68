/*
 * Clears MasterPageID values that point to no known master page, in both the solution index and
 * each page's Page.SydefenPageViewModel file. Validate loads the index once, collects the master
 * page IDs through the helper, and for every PAG checks the view model first and then the index
 * entry. Each side is judged on its own against the master list, so the two values are never
 * compared with each other. "0" counts as no master page and is skipped. A bad value sets
 * ErrorIndicator, which is returned; with auto-correction on, that value becomes "0" and the file
 * is saved.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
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
  /// Checks if Pages have a valid MasterPage in their MasterPageID property. Else they will be changed to 0
  /// </summary>
  public class PagesMasterPageIDModifier : ISemanticModifier
  {
    /// <summary>
    /// Sticky across pages and both checks; reset only at the start of Validate.
    /// </summary>
    private bool ErrorIndicator;
    private bool AutoCorrection;
    private PPCIDList AllMasterPagesPPCIDs = new PPCIDList();
    private SemanticModifierGeneralHelper helper = new SemanticModifierGeneralHelper();

    /// <summary>
    /// If MasterPageIDs in solutioninfo and pageviewmodel point to valid MasterPages. If not they will be set to 0. 
    /// </summary>
    /// <returns>true, if calculations should be ended and wrong configuration returned. false is everything is ok</returns>
    public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
    {
      result.Info($"Running PagesMasterPageIDModifier. This checks if the Value MasterPageID in solutioninfo and viewmodel points to a valid MasterPage. If not, it will be set to 0");
      AutoCorrection = autoCorrection;
      ErrorIndicator = false;
      // A missing index is reported but returns false, like a run with no findings.
      if (!File.Exists(solutionInfoFile))
      {
        result.Error($"Solution file {solutionInfoFile} does not exist.");
        return false;
      }

			// The load and the master page lookup sit outside the try, so a failure here reaches
			// the caller instead of being written to result.
			XDocument solutionFile = XDocument.Load(solutionInfoFile);
			IEnumerable<XElement> projects = solutionFile.Descendants("PRJ");
			AllMasterPagesPPCIDs = helper.GetAllMasterPagesFromSolutionInfo(solutionInfoFile);

      try
      {
        foreach (XElement project in projects)
        {          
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
            pi.IsMasterPage = Convert.ToBoolean(pageElement.Element("IsMasterPage").Value);
            // The view model check needs only the page's ID and name, while the index check takes
            // pageElement because it edits that node inside solutionFile.
            ChangePageViewModelForValidMasterPageIds(pi, AllMasterPagesPPCIDs, result, projectRoot);
						ChangePagesInSolutionInfoForValidMasterPageIds(pageElement, AllMasterPagesPPCIDs, result, solutionFile, solutionInfoFile);
					}
        }          
        if (ErrorIndicator)
        {
          result.Error("MasterPage error in viewmodel and/or solution file found.");
        }
        else
        {
          result.Info("No MasterPage error in viewmodel or solution file found.");
        }
      }
      catch (Exception ex)
      {
        // Any exception stops the remaining pages and makes Validate return true.
        result.Error("Error in PagesMasterPageIDModifier. " + ex.ToString());
        return true;
      }
      return ErrorIndicator;
    }

    /// <summary>
    /// The parameter shadows the field of the same name; Validate passes the field, so both refer
    /// to the same list.
    /// </summary>
    private void ChangePagesInSolutionInfoForValidMasterPageIds(XElement pageElement, PPCIDList AllMasterPagesPPCIDs, StringBuilder result, XDocument solutionFile, string pathToSolutionInfo)
    {
      bool changesSolutionInfo = false;
			result.Info($"Parsing {pathToSolutionInfo} for Page {pageElement.Element("Name").Value}");
      // A plain string compare against "0" skips pages with no master page. Example: MasterPageID
      // 12 that is not in the list is reported and, with auto-correction on, becomes "0".
      if (pageElement.Element("MasterPageID").Value != "0")
      {
        if (!AllMasterPagesPPCIDs.Contains(PPCID.Parse(pageElement.Element("MasterPageID").Value)))
        {
          result.Error($"Page {pageElement.Element("Name").Value} has invalid MasterPageID ({pageElement.Element("MasterPageID").Value}) which is not a true MasterPage. Will be set to 0.  ");
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            pageElement.Element("MasterPageID").SetValue("0");
            changesSolutionInfo = true;
          }
        }
      }
      if (changesSolutionInfo)
      {
        // The whole index document is written, including edits made for earlier pages, once for
        // each page that changed it.
        solutionFile.Save(pathToSolutionInfo, SaveOptions.None);
      }
    }

    private void ChangePageViewModelForValidMasterPageIds(PageInfo pi, PPCIDList AllMasterPagesPPCIDs, StringBuilder result, string projectRootPath)
    {
      string pagePath = Path.Combine(projectRootPath, PathNameGenerator.GetPageDirName(pi.ID));
      string file = "Page.SydefenPageViewModel";
      bool changes = false;
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      // Read xml view model file
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      string pageViewModelPath = Path.Combine(pagePath, file);
      result.Info($"Parsing {pageViewModelPath} for Page {pi.Name}");
      XDocument xmlViewModel = XDocument.Load(pageViewModelPath);
      // The value is the PPCID inside MasterPageSolutionInfo of the first EP named MasterPageID;
      // the correction below writes to the same node.
      string valFromViewModel = xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").Element("PPCID").Value;
      if (valFromViewModel != "0")
      {        
        if (!AllMasterPagesPPCIDs.Contains(PPCID.Parse(valFromViewModel)))
        {
          result.Error($"Page {Path.Combine(pagePath, file)} has invalid MasterPageID ({valFromViewModel}) which is not a true MasterPage. Will be set to 0.  ");
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            // Only that PPCID is reset; the rest of the document stays as it was loaded.
            xmlViewModel.Descendants("EP").Where(p => p.Attribute("Name").Value == "MasterPageID").FirstOrDefault().Element("MasterPageSolutionInfo").SetElementValue("PPCID", "0");
            changes = true;
          }       
        }
      }
      if (changes)
      {
        // The page file is rewritten only when its value was actually reset.
        xmlViewModel.Save(Path.Combine(pagePath, file), SaveOptions.None);
      }
    }    
    }
  }
