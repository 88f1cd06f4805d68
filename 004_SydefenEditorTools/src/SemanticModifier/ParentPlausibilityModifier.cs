/*
 * Checks each page of each project in a solution info file: every component's parent recorded in
 * the solution info must match the Parent entry in the page's view model file and must name a page
 * or a panel component. Validate walks the projects and pages and builds each page's file paths.
 * CheckForPlausbileParentComponent compares the two sources, reports each problem and, with
 * auto-correction, patches and saves the XML files. ErrorIndicator and AutoCorrection are set by
 * Validate and read during that run's page checks.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.SemanticModifier.Interfaces;
using Sydefen.Utils;
using Sydefen.Utils.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Sydefen.Editor.Tools.SemanticModifier
{
	public class ParentPlausibilityModifier : ISemanticModifier
	{
		private SemanticModifierGeneralHelper helper = new SemanticModifierGeneralHelper ();
		private bool ErrorIndicator = false;
		private bool AutoCorrection = false;

		public bool Validate(StringBuilder result, string solutionInfoFile, bool autoCorrection)
		{
			result.Info($"Running ParentPlausibilityModifier. This checks if a parent is valid (== page or container component). If not, the next valid page will be used");

			AutoCorrection = autoCorrection;
			// Reset on every call so a flag from an earlier run does not leak into this result.
			ErrorIndicator = false;

			if (!File.Exists(solutionInfoFile))
			{
				result.Error($"Solution file {solutionInfoFile} does not exist.");
				return false;
			}

			// get all projects
			var projects = helper.GetAllProjects(solutionInfoFile);

			try
			{
				foreach (var project in projects)
				{
					// The project folder sits beside the solution info file and is named from the
					// project's parsed ID.
					var projectPath = Path.Combine(Path.GetDirectoryName(solutionInfoFile), PathNameGenerator.GetProjectDirName(PPCID.Parse(project.Element("ID").Value)));

					// get all pages
					var pagesList = project.Descendants("PAG");
					result.Info($"Checking project {projectPath} ");
					foreach (var page in pagesList)
					{
						result.Info($"Checking page {page.Element("Name").Value} ");
						var pageFolder = Path.Combine(projectPath, PathNameGenerator.GetPageDirName(PPCID.Parse(page.Element("ID").Value)));
						string pathToViewModels = Path.Combine(pageFolder, "Page.SydefenViewModels");

						string pathToComponents = Path.Combine(pageFolder, "Page.SydefenComponents");

						// The page's ID text is passed unchanged and becomes the fallback parent
						// whenever neither recorded parent is valid.
						CheckForPlausbileParentComponent(solutionInfoFile, pathToViewModels, pathToComponents, page.Element("ID").Value, result);
					}
				}

				if (ErrorIndicator)
				{
					result.Error($"Parent mismatch found.");
				}
				else
				{
					result.Info($"No parent mismatch found.");

				}
			}
			catch (Exception ex)
			{
				result.Error($"Error in ParentPlausibilityModifier. " + ex.ToString());
				// The return value is true when a mismatch was found or the check could not finish.
				return true;
			}

			return ErrorIndicator;
		}

		/// <summary>
		/// Loads the three files again for each page, so a solution info patch saved for one page
		/// is already on disk when the next page is checked. Messages and ErrorIndicator are set
		/// whether or not AutoCorrection is on, and a file is written only when a change was made
		/// to it.
		/// </summary>
		private void CheckForPlausbileParentComponent(string pathToSolutionInfo, string pathToViewModels, string pathToComponents, string pageNodeID, StringBuilder result)
		{
			var viewModels = XDocument.Load(pathToViewModels);
			// Path.Combine with a single argument returns that argument, so this is the solution
			// info file itself.
			var solutionInfo = XDocument.Load(Path.Combine(pathToSolutionInfo));
			var componentsFile = XDocument.Load(pathToComponents);
			// Takes the first PAG with this ID. Its COMP descendants drive the loop, so components
			// that appear only in the view model or components file are not checked.
			var allComponentsPerSolutionInfoOnPage = solutionInfo.Descendants("PAG").Where(p => p.Element("ID").Value == pageNodeID).FirstOrDefault().Descendants("COMP");

			var viewModelComponentsPerPage = viewModels.Descendants("PRES");
			var componentsFromComponentFile = componentsFile.Descendants("COMP");

			bool hasChangedViewModelFile = false;
			bool hasChangedSolutionInfo = false;

			// check for parent relations
			foreach (var comp in allComponentsPerSolutionInfoOnPage)
			{
				var parentID = PPCID.Parse(comp.Element("PID").Value);
				var childID = PPCID.Parse(comp.Element("ID").Value);

				var compViewModel = GetComponentViewModelByID(childID, viewModelComponentsPerPage);
				var pppcidFromViewModel = GetParentPPCIDFromViewModel(compViewModel);

				if (parentID != pppcidFromViewModel)
				{
					// The view model's parent wins: if it is a page or a panel, the solution info
					// is made to follow it.
					if (IsParentComponentContainerComponentOrPage(pppcidFromViewModel, componentsFromComponentFile))
					{
						result.Error($"ParentIDs from component {childID} not matching in SolutionInfo and ViewModel. ParentID in SolutionInfo: {parentID}, ParentID in ViewModel: {pppcidFromViewModel}. Patching SolutionInfo.");

						if (AutoCorrection)
						{
							hasChangedSolutionInfo = true;
							comp.SetElementValue("PID", pppcidFromViewModel);
						}
						}
					else if (IsParentComponentContainerComponentOrPage(parentID, componentsFromComponentFile))
					{
						// Otherwise the solution info parent is kept when valid and copied into
						// the view model's Parent entry.
						result.Error($"ParentIDs from component {childID} not matching in SolutionInfo and ViewModel. ParentID in SolutionInfo: {parentID}, ParentID in ViewModel: {pppcidFromViewModel}. Patching ViewModel. ");

						if (AutoCorrection)
						{
							hasChangedViewModelFile = true;
							compViewModel.Elements("EP").Where(p => p.Attribute("Name").Value == "Parent").FirstOrDefault().SetElementValue("PPCID", parentID);
						}
					}
					else
					{
						// When neither parent is valid, both files point the component at the page
						// itself. Example: parent X in the solution info and Y in the view model,
						// both plain components, become the page ID in each.
						result.Error($"ParentIDs from component {childID} not matching in SolutionInfo and ViewModel. ParentID in SolutionInfo: {parentID}, ParentID in ViewModel: {pppcidFromViewModel}. No parent is a page nor a container. New parent ID for both: {pageNodeID}");

						if (AutoCorrection)
						{
							hasChangedViewModelFile = true;
							hasChangedSolutionInfo = true;
							comp.SetElementValue("PID", pageNodeID);
							compViewModel.Elements("EP").Where(p => p.Attribute("Name").Value == "Parent").FirstOrDefault().SetElementValue("PPCID", pageNodeID);
						}
					}
					ErrorIndicator = true;
				}
				// when the parentIDs are equal, but they are no pages / container, we have to repair them
				else 
				{
					// Matching parents still fail when they name a non-panel component, and are
					// then reset to the page as above.
					if(!IsParentComponentContainerComponentOrPage(pppcidFromViewModel, componentsFromComponentFile))
					{
						result.Error($"ParentIDs from component {childID} are equal in SolutionInfo and ViewModel, but not valid. ParentID: {parentID}. New parent ID for both: {pageNodeID}");

						if (AutoCorrection)
						{
							hasChangedViewModelFile = true;
							hasChangedSolutionInfo = true;
							comp.SetElementValue("PID", pageNodeID);
							compViewModel.Elements("EP").Where(p => p.Attribute("Name").Value == "Parent").FirstOrDefault().SetElementValue("PPCID", pageNodeID);
						}
						ErrorIndicator = true;
					}
				}

			}

			if (hasChangedViewModelFile)
			{
				viewModels.Save(pathToViewModels);
			}

			if (hasChangedSolutionInfo)
			{
				solutionInfo.Save(pathToSolutionInfo);
			}

			return;
		}

		private PPCID GetParentPPCIDFromViewModel(XElement viewModel)
		{
			// With no view model, the parent ID is parsed from "0" and compared like any other
			// value.
			if (viewModel == null)
				return PPCID.Parse("0");
			return PPCID.Parse(viewModel.Elements("EP").Where(p => p.Attribute("Name").Value == "Parent").FirstOrDefault().Element("PPCID").Value);
		}
		

		/// <summary>
		/// Returns the first PRES whose "EP" entry named "ID" holds this PPCID, or null if none
		/// does.
		/// </summary>
		private XElement GetComponentViewModelByID(PPCID ID, IEnumerable<XElement> AllComponentViewModelsPerPage)
		{
			foreach (var viewModel in AllComponentViewModelsPerPage)
			{
				var compViewModelID = PPCID.Parse(viewModel.Elements("EP").Where(p => p.Attribute("Name").Value == "ID").FirstOrDefault().Element("PPCID").Value);

				if (compViewModelID == ID)
					return viewModel;
			}
			return null;
		}

		/// <summary>
		/// The same lookup as GetComponentViewModelByID, run over the COMP elements of the
		/// components file.
		/// </summary>
		private XElement GetComponentByID(PPCID ID, IEnumerable<XElement> compsFromComponentsFile)
		{
			foreach (var comp in compsFromComponentsFile)
			{
				var compID = PPCID.Parse(comp.Elements("EP").Where(p => p.Attribute("Name").Value == "ID").FirstOrDefault().Element("PPCID").Value);
				if (compID == ID)
				{
					return comp;
				}
			}
			return null;
		}
		/// <summary>
		/// A parent is valid when its ID is a page ID, or when it names a component in this page's
		/// components file whose Type is exactly the panel component; IDs not found there are
		/// invalid.
		/// </summary>
		private bool IsParentComponentContainerComponentOrPage(PPCID parentID, IEnumerable<XElement> compsFromComponentsFile)
		{
			if(parentID.IsPage())
			{
				return true;
			}

			var comp = GetComponentByID(parentID, compsFromComponentsFile);
			if(comp != null)
			{
				var type = comp.Attribute("Type").Value;
				if(type == "Sydefen.ComponentProvider.Components.Panel.PanelComponent")
				{
					return true;
				}
			}
			return false;
		}
	}
}
