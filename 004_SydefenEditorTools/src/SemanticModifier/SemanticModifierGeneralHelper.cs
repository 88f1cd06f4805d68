/*
 * Reads the solution info XML to list its project elements or the IDs of its master pages. Each
 * call loads the file from disk again.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace Sydefen.Editor.Tools.SemanticModifier
{
	public class SemanticModifierGeneralHelper
	{
		public IEnumerable<XElement> GetAllProjects(string solutionInfoFile)
		{
			IEnumerable<XElement> allProjects = new BindingList<XElement>();

			var solutionInfo = XDocument.Load(solutionInfoFile);
			allProjects = solutionInfo.Descendants("PRJ");

			return allProjects;
		}
		public PPCIDList GetAllMasterPagesFromSolutionInfo(string solutionInfoFile)
		{
			PPCIDList masterPageList = new PPCIDList();
			var solutionInfo = XDocument.Load(solutionInfoFile);
			var allProjects = solutionInfo.Descendants("PRJ");

			try
			{
				foreach (var project in allProjects)
				{
					var pagesList = project.Descendants("PAG");
					foreach (var page in pagesList)
					{
						// Convert.ToBoolean accepts only "True" or "False", in any letter case.
						// Other text or a missing element throws; the error is logged and the IDs
						// gathered so far are returned.
						if (Convert.ToBoolean(page.Element("IsMasterPage").Value))
						{
							masterPageList.Add(PPCID.Parse(page.Element("ID").Value));
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error($"Error getting AllMasterPages from SolutionInfoFile. " + ex.ToString());
			}
			return masterPageList;
		}
	}
}
