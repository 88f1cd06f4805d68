using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// A loaded solution: its info, its folder and its loaded projects.
    /// </summary>
    public class SydefenSolution
    {
        #region Constructors
        public SydefenSolution(SolutionInfo info, string solutionFile)
        {
            Info = info;
            SolutionFile = solutionFile;
            Projects = new List<SydefenProject>();
        }
        #endregion Constructors

        #region Properties
        public SolutionInfo Info { get; private set; }

        /// <summary>
        /// The &lt;Name&gt;.SydefenV3Solution file the solution was loaded from.
        /// </summary>
        public string SolutionFile { get; private set; }

        public List<SydefenProject> Projects { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// The project of a project, page or component ID; null if the solution has none.
        /// </summary>
        public SydefenProject GetProject(PPCID ID)
        {
            PPCID projID = ID.ToProjID();
            return Projects.Find(p => p.ID == projID);
        }
        #endregion Methods
    }
}
