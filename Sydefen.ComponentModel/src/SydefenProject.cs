using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.UserManagement;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// A loaded project: its info, its loaded pages, its nets, its users and the store of its
    /// components' runtime values.
    /// </summary>
    public class SydefenProject
    {
        #region Constructors
        public SydefenProject(ProjectInfo info, string projectPath)
        {
            Info = info;
            ProjectPath = projectPath;
            Pages = new Dictionary<PPCID, SydefenPage>();
            Nets = new List<SydefenNet>();
            UserManager = new EiSUserManager();
        }
        #endregion Constructors

        #region Properties
        public PPCID ID
        {
            get { return Info.ID; }
        }

        public string Name
        {
            get { return Info.Name; }
        }

        public ProjectInfo Info { get; private set; }

        /// <summary>
        /// Folder of the project's files (PRJnnnn below the solution folder).
        /// </summary>
        public string ProjectPath { get; private set; }

        public Dictionary<PPCID, SydefenPage> Pages { get; private set; }

        public List<SydefenNet> Nets { get; private set; }

        /// <summary>
        /// The users, groups and rights of the project and the user logged in.
        /// </summary>
        public EiSUserManager UserManager { get; set; }

        /// <summary>
        /// The images and other media of the project.
        /// </summary>
        public IProjectMediaManager ProjectMediaManager { get; set; }

        /// <summary>
        /// Where the components keep their runtime values; null where no components run.
        /// </summary>
        public IRTValueStore RTValueStore { get; set; }

        /// <summary>
        /// The runtime configuration store handed to the components that keep configuration values
        /// (IDataConfigAccess); null where no components run.
        /// </summary>
        public Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager ConfigDbAccess { get; set; }
        #endregion Properties

        /// <summary>
        /// The licence state of the project in its solution. No licence is installed with the
        /// program (the editor reports none), so the project is not licensed.
        /// </summary>
        public Sydefen.ComponentModel.License.LicenseType IsLicenseOk(Sydefen.Definitions.IDs.SolutionID solutionID, Sydefen.Definitions.IDs.PPCID projectID, string solutionName)
        {
            return Sydefen.ComponentModel.License.LicenseType.LicenseNOTOK;
        }
    }
}
