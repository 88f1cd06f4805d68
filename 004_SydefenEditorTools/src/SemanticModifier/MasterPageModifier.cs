/*
 * Makes the IsMasterPage flag in each page's view model files agree with the flag stored for that
 * page in the solution index. Validate gets the projects from the helper and reads every PAG's ID
 * and flag. It then calls ChangeFilesForSpecifiedViewModelType twice per page, once for the
 * components file and once for the page view model file. Each call loads one file and reports
 * every matching EP whose boolean differs. With auto-correction on, it rewrites those values and
 * saves the file. ErrorIndicator collects mismatches across all pages and becomes the return
 * value.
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
using System.Xml;
using System.Xml.Linq;

namespace Sydefen.Editor.Tools.SemanticModifier
{
  public class MasterPageModifier : ISemanticModifier
  {
    /// <summary>
    /// Sticky across pages and files; reset only at the start of Validate.
    /// </summary>
    private bool ErrorIndicator;
    private bool AutoCorrection;
    private SemanticModifierGeneralHelper helper = new SemanticModifierGeneralHelper();
    /// <summary>
    /// If ViewModels are incorrect for IsMasterPage information, checks this for PageViewModels and SydefenViewModels
    /// </summary>
    /// <returns>true, if calculations should be ended and wrong configuration returned. false is everything is ok</returns>
    public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
    {
      result.Info($"Running MasterPageModifier. This checks if the bool value IsMasterPage is valid for ViewModels, PageViewModels ans SolutionInfo.");
      AutoCorrection = autoCorrection;
      ErrorIndicator = false;
      if (!File.Exists(solutionInfoFile))
      {
        result.Error($"Solution file {solutionInfoFile} does not exist.");
        // A missing index is reported but returns false, like a run with no findings.
        return false;
      }      
      
      IEnumerable<XElement> projects = helper.GetAllProjects(solutionInfoFile);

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

            // The index flag is taken as correct. Components in Page.SydefenViewModels carry it
            // as IsMasterPageComponent, and the page view model carries it as IsMasterPage.
            ChangeFilesForSpecifiedViewModelType(pi, result, projectRoot, CheckViewModelType.SydefenViewModels);
            ChangeFilesForSpecifiedViewModelType(pi, result, projectRoot, CheckViewModelType.SydefenPageViewModel);
          }
        }
        if (ErrorIndicator)
        {
          result.Error("MasterPage error in view model file found.");
        }
        else
        {
          result.Info("No MasterPage error in view model file found.");
        }
      }
      catch (Exception ex)
      {
        // An exception, such as a missing view model file, stops the remaining pages and makes
        // Validate return true.
        result.Error("Error in MasterPageModifier. " + ex.ToString());
        return true;
      }
      return ErrorIndicator;
    }

    private void ChangeFilesForSpecifiedViewModelType(PageInfo pi, StringBuilder result, string projectRoot, CheckViewModelType checkViewModelType)
    {
      // The defaults select the components file and its property name; only SydefenPageViewModel
      // switches both together.
      string file = "Page.SydefenViewModels";
      string propToCheck = "IsMasterPageComponent";
      if (checkViewModelType == CheckViewModelType.SydefenPageViewModel)
      {
        file = "Page.SydefenPageViewModel";
        propToCheck = "IsMasterPage";
      }
      string pagePath = Path.Combine(projectRoot, PathNameGenerator.GetPageDirName(pi.ID));
      bool changes = false;
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      // Read xml view model file
      //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
      XDocument xmlViewModel = XDocument.Load(Path.Combine(pagePath, file));
      var children = xmlViewModel.Descendants("EP");
      // The count only chooses the log message; a file with no EP nodes is not an error and is
      // never saved.
      if (children.Count() > 0)
      {
        result.Info($"Parsing {Path.Combine(pagePath, file)} ");
      }
      else
      {
        result.Info($"File {Path.Combine(pagePath, file)} contains no nodes to be validated");
      }

      foreach (var childSydefenViewModel in children)
      {
        // Only EPs whose Name equals propToCheck are compared; Convert.ToBoolean throws on text
        // other than true or false, which ends the run through Validate's catch.
        if (childSydefenViewModel.Attribute("Name").Value == propToCheck &&
            Convert.ToBoolean(childSydefenViewModel.Element("boolean").Value) != pi.IsMasterPage)
        {
          if (checkViewModelType == CheckViewModelType.SydefenViewModels)
          {
            // The parent element's Type attribute identifies which component carries the wrong
            // flag.
            result.Error($"IsMasterPage mismatch. Expected {pi.IsMasterPage} but was {childSydefenViewModel.Element("boolean").Value}. Type: {childSydefenViewModel.Parent.Attribute("Type").Value}");
          }
          else
          {
            result.Error($"IsMasterPage mismatch. Expected {pi.IsMasterPage} but was {childSydefenViewModel.Element("boolean").Value}.");
          }
          ErrorIndicator = true;
          if (AutoCorrection)
          {
            // XmlConvert writes lowercase "true" or "false", the XML boolean form, rather than the
            // "True" or "False" that bool.ToString gives.
            childSydefenViewModel.SetElementValue("boolean", XmlConvert.ToString(pi.IsMasterPage));
            changes = true;
          }
        }
      }
      if (changes)
      {
        // Saving after the loop means a single write covers every EP corrected in this file.
        xmlViewModel.Save(Path.Combine(pagePath, file));
      }
    }
  }
}
