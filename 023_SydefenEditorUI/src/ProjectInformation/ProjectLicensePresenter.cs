using DevExpress.XtraEditors;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editor.UI.ProjectInformation
{
    /// <summary>
    /// The licence of the project: the licence the program holds and the one the project needs.
    /// The program obtains no licence itself; without one the project stays unlicensed.
    /// </summary>
    public class ProjectLicensePresenter : IProjectLicensePresenter
    {
        public void ShowLicenseDialog(XtraForm main, string SolutionBasePath, IUIFacade uifac)
        {
            string sHeld = ComponentModelFacade.Singleton.GetLicenseType();
            string sText = IDEFrontendRes.OBTAIN_PROJECT_LICENSE + ": " + (string.IsNullOrEmpty(sHeld) ? "-" : sHeld)
                + "\n" + IDEFrontendRes.NEEDED_LICENSE_TYPE + ": " + ComponentModelFacade.Singleton.GetNeededLicenseType();
            if (uifac != null)
            {
                uifac.ShowInfoMessage(sText);
            }
        }
    }
}
