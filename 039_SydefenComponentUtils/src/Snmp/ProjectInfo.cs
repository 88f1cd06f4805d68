using System;

namespace Sydefen.ComponentUtils.Snmp
{
	/// <summary>
	/// Name and version data handed to the trap sender implementations.
	/// </summary>
	public class ProjectInfo
	{
		public string Description;
		public string Version;

		/// <summary>
		/// The name of the solution file (without ending)
		/// </summary>
		public string Solution;

		/// <summary>
		/// The name of the project file (without ending)
		/// </summary>
		public string Project;

		public ProjectInfo(string description, string version, string solution, string project)
		{
			this.Description = description;
			this.Version = version;
			this.Solution = solution;
			this.Project = project;
		}
	}
}
