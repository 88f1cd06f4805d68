/*
 * Declares a presenter that shows the license dialog for a solution base path, given the main form
 * and the UI facade.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;


namespace Sydefen.Editor.UI.ProjectInformation
{
   public interface IProjectLicensePresenter
   {
       void ShowLicenseDialog(XtraForm main, string SolutionBasePath, IUIFacade uifac);
    }
}
