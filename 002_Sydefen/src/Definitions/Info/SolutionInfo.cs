using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// A solution with its projects.
    /// </summary>
    [Serializable]
    public class SolutionInfo
    {
        public SolutionID ID { get; set; } = new SolutionID();

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Program version the solution was saved with.
        /// </summary>
        public string CurrentVersion { get; set; } = string.Empty;

        public List<ProjectInfo> Projects { get; set; } = new List<ProjectInfo>();

        /// <summary>
        /// The hash of the password that protects the solution in the editor; empty when it has
        /// none.
        /// </summary>
        public string PasswordHash { get; set; } = string.Empty;

        public void AddProject(ProjectInfo Project)
        {
            Projects.Add(Project);
        }

        /// <summary>
        /// The project of the given project id (or of the page or component id's project), null
        /// when the solution has none.
        /// </summary>
        public ProjectInfo GetProject(PPCID ProjID)
        {
            PPCID id = ProjID.ToProjID();
            return Projects.Find(p => p.ID == id);
        }
    }
}
