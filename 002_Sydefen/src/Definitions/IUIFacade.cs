using System.Windows.Forms;
using Sydefen.Definitions.Info;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The questions and messages the editor and the client put to the user; the user interface
    /// implements them with its dialogs.
    /// </summary>
    public interface IUIFacade
    {
        /// <summary>
        /// Window the dialogs belong to.
        /// </summary>
        Form ParentForm { set; }

        DialogResult AskForSaveActivePage();

        DialogResult AskForDeleteLayer(string sLayerName);

        DialogResult AskForPasteComponents(ref PasteInfo pi, bool bExportImportMode = false);

        DialogResult AskScadaCompVersionConflict();

        DialogResult YesNoQuestion(string sMsg);

        DialogResult GetOpenFile(string sTitle, string sFilter, ref string sFile);

        DialogResult GetOpenFile(string sTitle, string sFilter, string sDirectory, ref string sFile);

        DialogResult GetSaveFile(string sTitle, string sFilter, ref string sFile);

        DialogResult GetDirectory(string sInitialDirectory, string sTitle, ref string sDirectory);

        void ShowErrorMessage(string sMsg);

        void ShowErrorMessage(string sTitle, string sMsg);

        void ShowInfoMessage(string sMsg, bool UseParent = true);

        void ShowTranslationDialog();
    }
}
