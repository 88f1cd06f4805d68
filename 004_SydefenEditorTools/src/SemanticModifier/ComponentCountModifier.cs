using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.SemanticModifier.Interfaces;
using Sydefen.Utils.Paths;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Sydefen.Editor.Tools.SemanticModifier
{
  /// <summary>
  /// Checks that every page holds the same number of components in the solution info (COMP), in
  /// its view models (PRES) and in its components file (COMP). A difference is only reported: the
  /// missing components cannot be made up, so there is nothing to correct.
  /// </summary>
  public class ComponentCountModifier : ISemanticModifier
  {
    /// <returns>true, if a page with differing component counts was found</returns>
    public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
    {
      result.Info($"Running ComponentCountModifier. This checks if the number of components of each page is equal in SolutionInfo, ViewModels and Components.");
      bool errorIndicator = false;
      if (!File.Exists(solutionInfoFile))
      {
        result.Error($"Solution file {solutionInfoFile} does not exist.");
        return false;
      }

      try
      {
        XDocument solutionFile = XDocument.Load(solutionInfoFile);
        foreach (XElement project in solutionFile.Descendants("PRJ"))
        {
          string projectRoot = Path.Combine(
              Path.GetDirectoryName(solutionInfoFile),
              PathNameGenerator.GetProjectDirName(PPCID.Parse(project.Element("ID").Value)));
          result.Info($"Checking project {projectRoot} ");
          foreach (XElement pageElement in project.Descendants("PAG"))
          {
            string pageName = pageElement.Element("Name").Value;
            string pageFolder = Path.Combine(projectRoot, PathNameGenerator.GetPageDirName(PPCID.Parse(pageElement.Element("ID").Value)));
            int inSolutionInfo = pageElement.Descendants("COMP").Count();
            int inViewModels = XDocument.Load(Path.Combine(pageFolder, "Page.SydefenViewModels")).Descendants("PRES").Count();
            int inComponents = XDocument.Load(Path.Combine(pageFolder, "Page.SydefenComponents")).Descendants("COMP").Count();
            if ((inSolutionInfo != inViewModels) || (inSolutionInfo != inComponents))
            {
              result.Error($"Page {pageName}: {inSolutionInfo} components in SolutionInfo, {inViewModels} in ViewModels, {inComponents} in Components.");
              errorIndicator = true;
            }
            else
            {
              result.Info($"Page {pageName}: {inSolutionInfo} components.");
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.Error("Error in ComponentCountModifier. " + ex.ToString());
        return true;
      }
      return errorIndicator;
    }
  }
}
