/*
 * Builds a SolutionInfo skeleton holding nProjectCount projects with nPagePerProjectCount pages
 * each. Every name is a localized default prefix followed by a three-digit number.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;

namespace Sydefen.UI
{
    public class SydefenSolutionInfoCreator
    {

		#region static Methods

		public static SolutionInfo CreateSolutionInfo(Int32 nProjectCount, Int32 nPagePerProjectCount)
		{
			SolutionInfo aSolutionInfo = new SolutionInfo();
			aSolutionInfo.Name = SydefenUIRes.SOLUTION_DEFAULT_NAME + 1.ToString("000");
			for (Int32 i = 0; i < nProjectCount; i++)
			{
				ProjectInfo aProjectInfo = new ProjectInfo();
				// Example: counts 2 and 3 give projects prefix+"001" and prefix+"002", each with
				// pages "001" to "003". A count of zero or less adds nothing.
				aProjectInfo.Name = SydefenUIRes.PROJECT_DEFAULT_NAME + (i + 1).ToString("000");
				for (Int32 j = 0; j < nPagePerProjectCount; j++)
				{
					PageInfo aPageInfo = new PageInfo();
					aPageInfo.Name = SydefenUIRes.PAGE_DEFAULT_NAME + (j + 1).ToString("000");
					aProjectInfo.AddPage(aPageInfo);
				}
				aSolutionInfo.AddProject(aProjectInfo);
			}

			return aSolutionInfo;
		}

		#endregion

	}
}
