using System.IO;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// What the editor asks of the active project: where it starts, its languages and the folder
    /// of its translations.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Constants
        private const string TRANSLATION_FOLDER = "Translation";
        #endregion Constants

        #region Start
        /// <summary>
        /// The active project, its start page and its first language (LCID, empty if it has none).
        /// </summary>
        public void GetStartProjectAndPageID(ref PPCID ProjectID, ref PPCID PageID, ref string LCID)
        {
            SydefenProject project = GetActiveProjectObject(_ActiveProject);
            if (project == null)
            {
                return;
            }
            ProjectID = project.ID;
            PageID = project.Info.MainPage;
            LCID = project.Info.LCIDs.Count > 0 ? project.Info.LCIDs[0].ToString() : string.Empty;
        }
        #endregion Start

        #region Languages
        /// <summary>
        /// The languages of the active project; empty without one.
        /// </summary>
        public IntegerList GetLCIDListForActiveProject()
        {
            SydefenProject project = GetActiveProjectObject(_ActiveProject);
            IntegerList result = new IntegerList();
            if (project != null)
            {
                lock (_Lock)
                {
                    result.AddRange(project.Info.LCIDs);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the languages of the active project (saved with the solution info, so its start
        /// page is marked modified).
        /// </summary>
        public void SetLCIDListForProject(IntegerList LCIDs)
        {
            SydefenProject project = GetActiveProjectObject(_ActiveProject);
            if (project == null || LCIDs == null)
            {
                return;
            }
            lock (_Lock)
            {
                project.Info.LCIDs = new IntegerList();
                project.Info.LCIDs.AddRange(LCIDs);
            }
            SetPageModified(project.Info.MainPage, true);
        }

        /// <summary>
        /// The folder of the active project's language files (Translation in its folder), made if
        /// missing; empty without a project.
        /// </summary>
        public string GetTranslationFolderForActiveProject()
        {
            SydefenProject project = GetActiveProjectObject(_ActiveProject);
            if (project == null)
            {
                return string.Empty;
            }
            string sFolder = Path.Combine(project.ProjectPath, TRANSLATION_FOLDER);
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }
        #endregion Languages
    }
}
