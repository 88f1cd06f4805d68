/*
 * Implements the application's user-interaction facade by turning each request into a modal
 * WinForms dialog, a WPF window or a message box, and converting the outcome into a DialogResult,
 * a UserAnswer, a return value or ref parameters. Most dialogs are shown with the form set through
 * ParentForm as owner, so it should be assigned before the first call; until then _ParentForm is
 * null. The open, save and folder dialogs are single instances kept in fields, so their settings
 * carry over between calls. Other dialogs are created per call and mostly disposed by using
 * blocks, and most ref results are written only when the dialog ends with OK.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Net;
using Sydefen.Resources;
using Sydefen.UI.InputDialogs;
using Sydefen.UI.UIElementTranslation;
using Sydefen.UI.UserManagementControl.Views;
using Sydefen.Utils;
using Sydefen.Utils.OSTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Forms = System.Windows.Forms;

namespace Sydefen.UI
{
    /// <summary>
    /// Besides IUIFacade it implements the load and save solution reply interfaces, so one instance
    /// can answer the questions raised while loading or saving a solution.
    /// </summary>
    public class UIFacadeImpl : IUIFacade, ILoadSolutionUserReply, ISaveSolutionUserReply
    {
        /// <summary>
        /// Owner for most dialogs and message boxes; SetPassword, RemovePassword,
        /// ConfigureUserManagement and the login window are shown without it.
        /// </summary>
        private System.Windows.Forms.Form _ParentForm;
        /// <summary>
        /// One instance serves both GetOpenFile overloads, so a title, filter or initial directory
        /// set by one call stays in place for the next unless that call sets it again.
        /// </summary>
        private Forms.OpenFileDialog _OpenFileDlg = new OpenFileDialog();
        /// <summary>
        /// Shared by GetSaveFile and GetSaveAsFile, which both set only title and filter before
        /// showing it.
        /// </summary>
        private Forms.SaveFileDialog _SaveFileDlg = new SaveFileDialog();
        /// <summary>
        /// Reused by GetDirectory; its SelectedPath keeps the last chosen folder when a later call
        /// passes a start folder that does not exist.
        /// </summary>
        private Forms.FolderBrowserDialog _FolderBrowser = new FolderBrowserDialog();
        /// <summary>
        /// Nothing is set up here beyond the field initializers; the owner form comes later through
        /// ParentForm.
        /// </summary>
        public UIFacadeImpl()
        {
        }


        /// <summary>
        /// Write-only, with no getter; assign the main form here before any dialog is shown so the
        /// dialogs get it as owner.
        /// </summary>
        public Form ParentForm
        {
            set
            {
                _ParentForm = value;
            }
        }

        /// <summary>
        /// Frage vor dem Speichern
        /// </summary>
        public Forms.DialogResult AskForSaveActivePage()
        {
            // string.Format is called with the resource text alone, and the Yes/No/Cancel result
            // is passed back unchanged.
            Forms.DialogResult dr = MsgBoxes.YesNoCancelQuestion(string.Format(SydefenUIRes.ASK_SAVE_ACTIVE_PAGE));
            return dr;
        }

        /// <summary>
        /// Frage vor dem Löschen
        /// </summary>
        public Forms.DialogResult AskForDeleteActivePage()
        {
            Forms.DialogResult dr = MsgBoxes.YesNoQuestion(string.Format(SydefenUIRes.ASK_DELETE_ACTIVE_PAGE));
            return dr;
        }

        /// <summary>
        /// Frage vor dem Löschen
        /// </summary>
        public Forms.DialogResult AskForDeleteLayer(string sLayerName)
        {
            // The layer name is inserted into the resource text, so the question names the layer
            // about to be deleted.
            Forms.DialogResult dr = MsgBoxes.YesNoQuestion(string.Format(SydefenUIRes.ASK_DELETE_LAYER, sLayerName));
            return dr;
        }

        /// <summary>
        /// Hinweis auf Component-Erstellung
        /// </summary>
        public Forms.DialogResult HINT_CREATE_COMP(string sLayerName)
        {
            Forms.DialogResult dr = MsgBoxes.YesNoQuestion(string.Format(SydefenUIRes.HINT_CREATE_COMP));
            return dr;
        }


        /// <summary>
        /// Aufforderung Projektname einzugeben
        /// </summary>
        public bool AskForProjectName(string sProjectPath, ref string sProjectName)
        {
            bool bResult = false;

            // The dialog is prefilled with the current name and path, but only projName is read
            // back, since sProjectPath is not a ref parameter.
            using (RequestProjectPath dlg = new RequestProjectPath())
            {
                dlg.projName = sProjectName;
                dlg.ProjectPath = sProjectPath;
                // On any result other than OK sProjectName keeps the caller's value and false is
                // returned.
                if (dlg.ShowDialog(_ParentForm) == Forms.DialogResult.OK)
                {
                    sProjectName = dlg.projName;
                    bResult = true;
                }
            }
            // Runs a full garbage collection after the dialog has been disposed and before the
            // result is returned.
            GC.Collect();
            return bResult;

        }

        /// <summary>
        /// Fragt nach einer Datei, aus der zu lesen ist
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sFilter"></param>
        /// <param name="sFile"></param>
        public System.Windows.Forms.DialogResult GetOpenFile(string sTitle, string sFilter, ref string sFile)
        {
            _OpenFileDlg.Title = sTitle;
            _OpenFileDlg.Filter = sFilter;
            _OpenFileDlg.Multiselect = false;
            Forms.DialogResult dr = _OpenFileDlg.ShowDialog(_ParentForm);
            // On Cancel sFile keeps whatever the caller passed in, so the returned DialogResult,
            // not the string, tells whether a file was chosen.
            if (dr == Forms.DialogResult.OK)
            {
                sFile = _OpenFileDlg.FileName;
            }
            return dr;
        }

        /// <summary>
        /// Fragt nach einer Datei, aus der zu lesen ist
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sFilter"></param>
        /// <param name="sFile"></param>
        public System.Windows.Forms.DialogResult GetOpenFile(string sTitle, string sFilter, string sDirectory, ref string sFile)
        {
            _OpenFileDlg.Title = sTitle;
            _OpenFileDlg.Filter = sFilter;
            _OpenFileDlg.Multiselect = false;
            // A null, empty or missing sDirectory makes Directory.Exists return false, so
            // InitialDirectory stays as left by the previous call on the shared dialog.
            if (Directory.Exists(sDirectory))
            {
                _OpenFileDlg.InitialDirectory = sDirectory;
            }
            var result = _OpenFileDlg.ShowDialog(_ParentForm);
            if (result == Forms.DialogResult.OK)
            {
                sFile = _OpenFileDlg.FileName;
            }
            return result;
        }


        /// <summary>
        /// Fragt nach einem Verzeichnis
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sDirectory"></param>
        public System.Windows.Forms.DialogResult GetDirectory(string sInitialDirectory, string sTitle, ref string sDirectory)
        {
            // Same check as for the open dialog: an unusable start folder leaves SelectedPath at
            // the folder chosen last time.
            if (Directory.Exists(sInitialDirectory))
            {
                _FolderBrowser.SelectedPath = sInitialDirectory;
            }
            _FolderBrowser.Description = sTitle;
            // sDirectory is replaced only on OK, so after Cancel it still holds the caller's
            // value.
            Forms.DialogResult dr = _FolderBrowser.ShowDialog(_ParentForm);
            if (dr == Forms.DialogResult.OK)
            {
                sDirectory = _FolderBrowser.SelectedPath;
            }
            return dr;
        }


        public System.Windows.Forms.DialogResult GetSaveFile(string sTitle, string sFilter, ref string sFile)
        {
            _SaveFileDlg.Title = sTitle;
            _SaveFileDlg.Filter = sFilter;
            // The chosen name is copied to sFile only on OK.
            Forms.DialogResult dr = _SaveFileDlg.ShowDialog(_ParentForm);
            if (dr == Forms.DialogResult.OK)
            {
                sFile = _SaveFileDlg.FileName;
            }
            return dr;
        }

        /// <summary>
        /// Zeigt Save As an anders zu speichern
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sFilter"></param>
        /// <param name="sFile"></param>
        public Forms.DialogResult GetSaveAsFile(string sTitle, string sFilter, ref string sFile)
        {
            // Does the same as GetSaveFile on the same shared dialog instance.
            _SaveFileDlg.Title = sTitle;
            _SaveFileDlg.Filter = sFilter;
            Forms.DialogResult dr = _SaveFileDlg.ShowDialog(_ParentForm);
            if (dr == Forms.DialogResult.OK)
            {
                sFile = _SaveFileDlg.FileName;
            }
            return dr;
        }

        /// <summary>
        /// Dialog zur Eingabe eines Strings
        /// </summary>
        public Forms.DialogResult GetName(string sTitle, string sMessage, ref string sName)
        {
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            // The current sName is shown as the initial text and is replaced by the edited text
            // only on OK.
            using (InputText inDlg = new InputText(sTitle, sMessage))
            {
                inDlg.InputString = sName;
                dr = inDlg.ShowDialog(_ParentForm);
                if (dr == Forms.DialogResult.OK)
                {
                    sName = inDlg.InputString;
                }
            }
            return dr;
        }

        /// <summary>
        /// Umsetzung der ISignatureAuth
        /// </summary>
        /// <param name="slnId"></param>
        /// <param name="signatur"></param>
        public string Authentication(string slnId, string signatur)
        {
            // An empty string, not null, stands for no password: it is returned on Cancel and also
            // when the dialog throws, because the exception is only traced.
            string sPwd = string.Empty;
            try
            {
                using (SolutionPwdQuery dlg = new SolutionPwdQuery())
                {
                    dlg.Signature = signatur;
                    dlg.SlnId = slnId;
                    // CenterParent positions the query relative to _ParentForm, which is passed as
                    // owner below.
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    Forms.DialogResult drResult = dlg.ShowDialog(_ParentForm);
                    if (drResult == Forms.DialogResult.OK)
                    {
                        sPwd = dlg.Pwd;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return sPwd;
        }

        public void SolutionAccessDenied()
        {
            // The CenterWinDialog object is created before the WPF MessageBox call and disposed
            // right after it returns.
            using (new CenterWinDialog(_ParentForm))
            {
                System.Windows.MessageBox.Show(UserMessages.SLN_PWD_ACCESS_DENIED,
                    UserMessages.SLN_PWD_MSG_CAPTION,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        public void NoPasswordSet()
        {
            // Same pattern as SolutionAccessDenied, with the message for a solution that has no
            // password.
            using (new CenterWinDialog(_ParentForm))
            {
                System.Windows.MessageBox.Show(UserMessages.SLN_NO_PWD_SET,
                    UserMessages.SLN_PWD_MSG_CAPTION,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }
        /// <summary>
        /// Änder oder Setzt ein Admin-Passwort
        /// Bei Erfolg wird das gesetzte PW zurück gegeben.
        /// Andernfalls, wird NULL zurücl gegeben
        /// </summary>
        /// <param name="CurrentPwd"></param>
        public string SetPassword(string CurrentPwd, bool bRemove = false)
        {
            // null marks a cancelled dialog or an exception inside it; on OK the dialog's Pwd,
            // seeded with CurrentPwd, is returned.
            string sPasswd = null;

            try
            {
                using (SolutionPwdChange dlg = new SolutionPwdChange())
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;

                    dlg.Pwd = CurrentPwd;

                    // Shown through the parameterless ShowDialog, so _ParentForm is not passed as
                    // owner here.
                    if (dlg.ShowDialog() == Forms.DialogResult.OK)
                        sPasswd = dlg.Pwd;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return sPasswd;
        }


        /// <summary>
        /// Dialog, um Admin-Pwd aus Solution zuentfernen
        /// </summary>
        /// <param name="CurrentPwd"></param>
        public bool RemovePassword(string CurrentPwd)
        {
            // True only when the removal dialog closes with OK; an exception is traced and gives
            // false.
            bool bResult = false;
            try
            {
                using (SolutionPwdRemove dlg = new SolutionPwdRemove())
                {
                    dlg.Pwd = CurrentPwd;

                    if (dlg.ShowDialog() == Forms.DialogResult.OK)
                        bResult = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Anfragen für Name
        /// </summary>
        /// <param name="bMasterPage"></param>
        /// <param name="MasterPages"></param>
        public Forms.DialogResult GetPageName(PPCID ProjID, bool bMasterPage, string sTitle, string sMessage,
                                                List<PageInfo> MasterPages, ref PageInfo paginf,
                                                Func<PPCID, string, bool> NameCheckerFunc)
        {
            // paginf is replaced by the dialog's PageInfo only on OK; ProjID and NameCheckerFunc
            // are handed to the dialog at construction.
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            using (InputNewPageInfoForm inDlg = new InputNewPageInfoForm(ProjID, bMasterPage, sTitle, MasterPages, NameCheckerFunc))
            {
                dr = inDlg.ShowDialog(_ParentForm);
                if (dr == Forms.DialogResult.OK)
                {
                    paginf = inDlg.GetPageInfo();
                }
            }
            return dr;
        }


        /// <summary>
        /// Holt die Projktinformation
        /// </summary>
        /// <param name="pinf"></param>
        public Forms.DialogResult GetProjectName(string sTitle, string sMessage, Func<string, bool> NameExistsFunc, ref ProjectInfo pinf)
        {
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            // NameExistsFunc goes to the dialog at construction; pinf is replaced only when the
            // dialog ends with OK.
            using (InputNewProjectInfoForm inDlg = new InputNewProjectInfoForm(sTitle, NameExistsFunc))
            {
                dr = inDlg.ShowDialog(_ParentForm);
                if (dr == Forms.DialogResult.OK)
                {
                    pinf = inDlg.GetProjectInfo();
                }
            }
            return dr;
        }

        /// <summary>
        /// Dialog für Projekt- und Pagename Pagename anpassen
        /// </summary>
        /// <param name="sProjectName"></param>
        /// <param name="sPageName"></param>
        public Forms.DialogResult GetProjectAndPageName(ref string sProjectName, ref string sPageName)
        {
            // The dialog starts without the incoming names; sProjectName and sPageName are
            // overwritten only on OK.
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            using (InputProjectAndPageName inDlg = new InputProjectAndPageName())
            {
                dr = inDlg.ShowDialog(_ParentForm);
                if (dr == Forms.DialogResult.OK)
                {
                    sProjectName = inDlg.ProjectName;
                    sPageName = inDlg.PageName;
                }
            }
            return dr;
        }

        /// <summary>
        /// Dialog für Projekt- und Pagename Pagename anpassen
        /// </summary>
        /// <param name="sProjectName"></param>
        /// <param name="sPageName"></param>
        public Forms.DialogResult GetProjectAndServerNameAndPageName(ref string sProjectName, ref string sServerName, ref string sPageName)
        {
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            // Like GetProjectAndPageName with a third value; all three ref strings are written
            // together on OK and none on any other result.
            using (InputProjectServerPageName inDlg = new InputProjectServerPageName())
            {
                dr = inDlg.ShowDialog(_ParentForm);
                if (dr == Forms.DialogResult.OK)
                {
                    sProjectName = inDlg.ProjectName;
                    sPageName = inDlg.PageName;
                    sServerName = inDlg.ServerName;
                }
            }
            return dr;
        }

        /// <summary>
        /// Neue Lösung anlegen mit Pwd,...
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="SolutionPath"></param>
        public Forms.DialogResult GetNewSolutionSettings(string SolutionPath, ref SolutionInfo fs)
        {
            Forms.DialogResult dr = Forms.DialogResult.Cancel;
            // A null fs is replaced by a new SolutionInfo first, so the wizard and the caller
            // always end up with a non-null instance.
            if (fs == null)
            {
                fs = new SolutionInfo();
            }
            // The wizard gets the fs instance itself and nothing is copied back afterwards, so
            // whatever the wizard changes on that object is what the caller sees.
            using (NewSolutionWizard Wizard = new NewSolutionWizard(fs, SolutionPath))
            {
                dr = Wizard.ShowDialog(_ParentForm);
            }
            return dr;
        }

        /// <summary>
        /// Fragt nach neuen Solution-Name inkl. des Pfades
        /// </summary>
        /// <param name="sSolutionPath"></param>
        /// <param name="sSolutionName"></param>
        public bool AskForSaveAsSolutionName(ref string sSolutionPath, ref string sSolutionName)
        {
            bool bResult = false;

            using (RequestProjectPath dlg = new RequestProjectPath())
            {
                // Uses the same dialog as AskForProjectName, switched into save-as mode, and reads
                // both the name and the path back on OK.
                dlg.EnableSaveAsElements();
                dlg.ProjectName = sSolutionName;
                dlg.ProjectPath = sSolutionPath;
                if (dlg.ShowDialog(_ParentForm) == Forms.DialogResult.OK)
                {
                    sSolutionName = dlg.ProjectName;
                    sSolutionPath = dlg.ProjectPath;
                    bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Anfrage, Verzeicnis zu überschreiben
        /// </summary>
        /// <param name="sProjectName"></param>
        public Forms.DialogResult AskOverwriteProjectDirectory(string sProjectName)
        {
            // The project name is inserted into the resource text, and the Yes/No/Cancel answer is
            // returned unchanged.
            Forms.DialogResult dr = MsgBoxes.YesNoCancelQuestion(
                                            string.Format(UserMessages.OVERWRITE_DIRECTORY_QUESTION, sProjectName));
            return dr;
        }

        /// <summary>
        /// Anfrage , Datei zu überschreiben
        /// </summary>
        public System.Windows.Forms.DialogResult AskOverwriteFile(string sFile, ref bool bOverwriteAll)
        {
            // This early false only matters if creating or showing the dialog throws; otherwise
            // the flag is overwritten below.
            bOverwriteAll = false;

            Forms.DialogResult drReturn = Forms.DialogResult.Cancel;

            using (AskOverwriteFileForm dlg = new AskOverwriteFileForm(sFile))
            {
                drReturn = dlg.ShowDialog(_ParentForm);
                // Taken from the dialog on every close, whatever button ended it.
                bOverwriteAll = dlg.OverwriteAll;
            }

            return drReturn;
        }

        /// <summary>
        /// Weisen auf deutsche Umlaute im Pfad hin
        /// </summary>
        /// <param name="sPath"></param>
        public Forms.DialogResult WarningPathContainGermanUmlaut(string sPath, ref bool bUseAnyway)
        {
            // Starts as No; bUseAnyway is copied from the dialog on every close, independent of
            // the returned result.
            Forms.DialogResult drReturn = Forms.DialogResult.No;
            using (WarningGermanUmlautPath dlg = new WarningGermanUmlautPath(sPath))
            {
                drReturn = dlg.ShowDialog(_ParentForm);
                bUseAnyway = dlg.UseAnyway;
            }
            return drReturn;
        }
        #region KONVERSION ZU NET-COMPONENTS
        /// <summary>
        /// Löst Konflikt auf, wenn beim Konvertieren
        /// in NetComponente NetParam nicht mehr im OPC vorhanden
        /// tritt dieser Fall ein
        /// </summary>
        /// <param name="ncc"></param>
        /// <param name="ncci"></param>
        public NetConnectAction AskForNetConflictResolution(NetConnectConflict ncc, NetConnectConflictInfo ncci)
        {
            // Stays None unless the conflict dialog closes with OK.
            NetConnectAction na = NetConnectAction.None;
            using (AskForNetConflictResolutionForm dlg = new AskForNetConflictResolutionForm())
            {
                // Initialize runs before ShowDialog so the form has the conflict data when it
                // opens.
                dlg.Initialize(ncc, ncci);
                if (dlg.ShowDialog(_ParentForm) == Forms.DialogResult.OK)
                {
                    na = dlg.GetNetConnectAction();
                }
            }
            return na;
        }

        /// <summary>
        /// Meldet einen Typkonflikt bei gemeinsam genutzten Eigenschaften
        /// </summary>
        /// <param name="sSourceType"></param>
        /// <param name="sDestinationType"></param>
        public NetConnectAction SharedPropertyTypeMismatchError(string sSourceType, string sDestinationType)
        {
            // Shows the fixed resource text and always returns None.
            MsgBoxes.Error(SydefenUIRes.SHARED_PROPERTY_TYPE_MISMATCH);
            return NetConnectAction.None;
        }
        #endregion

        /// <summary>
        /// Frage, wie in die Zwischenablage einfügen
        /// </summary>
        /// <param name="pi"></param>
        public Forms.DialogResult AskForPasteComponents(ref PasteInfo pi, bool bExportImportMode)
        {
            //Anfrage , welche Einstellungen
            AskForPasteComponentsForm dlg = new AskForPasteComponentsForm();
            // The caller's PasteInfo and the export/import flag are set before the dialog is
            // shown; pi is replaced by the dialog's PasteInformation only on OK.
            dlg.PasteInformation = pi;
            dlg.SetMode(bExportImportMode);
            var dr = dlg.ShowDialog(_ParentForm);
            if (dr == Forms.DialogResult.OK)
            {
                pi = dlg.PasteInformation;
            }
            return dr;
        }

        public Forms.DialogResult AskScadaCompVersionConflict()
        {
            return MsgBoxes.YesNoCancelQuestion(VisualRes.SCADACOMP_VERSIONCONFLICT_MSG);
        }

        public Forms.DialogResult YesNoQuestion(string sMsg)
        {
            return MsgBoxes.YesNoQuestion(sMsg);
        }


        public void ShowErrorMessage(string sMsg)
        {
            MsgBoxes.Error(sMsg);
        }


        public void ShowInfoMessage(string sMsg, bool UseParent)
        {
            // With UseParent false the info box gets null instead of the main form as owner.
            if (UseParent)
                MsgBoxes.Info(sMsg, _ParentForm);
            else
                MsgBoxes.Info(sMsg, null);
        }

        public void ShowErrorMessage(string sTitle, string sMsg)
        {
            // Owner is Form.ActiveForm, which is null when no form of the application is active,
            // rather than _ParentForm.
            DevExpress.XtraEditors.XtraMessageBox.Show(Form.ActiveForm, sMsg, sTitle,
                                                        Forms.MessageBoxButtons.OK,
                                                        Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Ja-Nein-Cancel - Frage
        /// </summary>
        /// <param name="sMsg"></param>
        public Forms.DialogResult YesNoCancelQuestion(string sTitle, string sMsg)
        {
            // Only the message is passed on; the three-way result is returned unchanged.
            return MsgBoxes.YesNoCancelQuestion(sMsg);
        }

        public UserAnswer OverwriteFileQuestion(string sFile, ref bool OverwriteAll)
        {
            // Maps Yes to Yes and No to No; every other result, such as Cancel or closing the
            // window, becomes Cancel. OverwriteAll comes back as set by AskOverwriteFile.
            Forms.DialogResult dr = this.AskOverwriteFile(sFile, ref OverwriteAll);
            if (dr == Forms.DialogResult.Yes)
                return UserAnswer.Yes;
            else if (dr == Forms.DialogResult.No)
                return UserAnswer.No;

            return UserAnswer.Cancel;
        }

        public UserAnswer DirectoryDoesntExistQuestion(string sDir, ref bool ContinueNoMatterWhat)
        {
            // Only shows an error and offers no choice: the answer is always No and
            // ContinueNoMatterWhat is cleared.
            MsgBoxes.Error(string.Format(SydefenUIRes.ERROR_DIRECTORY_DOESNT_EXIST, sDir));
            ContinueNoMatterWhat = false;
            return UserAnswer.No;
        }

        public UserAnswer FileDoesntExistQuestion(string sFile, ref bool ContinueNoMatterWhat)
        {
            // Same as DirectoryDoesntExistQuestion for a single file: always No, with
            // ContinueNoMatterWhat set to false.
            MsgBoxes.Error(string.Format(SydefenUIRes.ERROR_FILE_DOESNT_EXIST, sFile));
            ContinueNoMatterWhat = false;
            return UserAnswer.No;
        }

        /// <summary>
        /// Zeigt Übersetzungsdialog
        /// </summary>
        public void ShowTranslationDialog()
        {

            // A new presenter is created on each call; the language XML files are loaded before
            // ShowModal so the dialog opens with them in place.
            IUITranslationPresenter presenter = UITranslationPresenter.Create();
            presenter.InitialLoadLanguageXmlFiles();
            presenter.ShowModal();
        }

        #region USER RIGHTS RELATED STUFF
        /// <summary>
        /// Im Dialog User Konfigurieren
        /// </summary>
        /// <param name="umi"></param>
        public Forms.DialogResult ConfigureUserManagement(UserManagerInfo umi)
        {
            // The dialog is built from the lists and flag in umi; umi changes only if the dialog
            // returns true.
            UserManagementDialog dlg = new UserManagementDialog(umi.Users, umi.Rights, umi.Groups, umi.FullAccess);
            Forms.DialogResult drReturn = Forms.DialogResult.Cancel;
            // WPF ShowDialog returns bool?, so only true counts as OK; false and null both give
            // Cancel.
            if (dlg.ShowDialog() == true)
            {
                drReturn = Forms.DialogResult.OK;
                //Liste füllen
                umi.Clear();
                umi.Users.AddRange(dlg.UserList);
                umi.Rights.AddRange(dlg.RightList);
                umi.Groups.AddRange(dlg.GroupList);

                umi.FullAccess = dlg.FullAccess;
            }
            return drReturn;
        }

        /// <summary>
        /// The WPF login window is prefilled with sUserName; both ref values are written only when
        /// ShowDialog returns true, and the password is read through GetPassword.
        /// </summary>
        private Forms.DialogResult ShowLoginDialogWPF(ref string sUserName, ref string sPassword)
        {
            LoginWindow loginWindow = new LoginWindow();
            loginWindow.UserName = sUserName;
            Forms.DialogResult drReturn = Forms.DialogResult.Cancel;
            if (loginWindow.ShowDialog() == true)
            {
                sUserName = loginWindow.UserName;
                sPassword = loginWindow.GetPassword();
                drReturn = Forms.DialogResult.OK;
            }
            return drReturn;
        }
        /// <summary>
        /// Dialog fürs haben
        /// </summary>
        public UserAnswer Login(ref string sUserName, ref string sPassword)
        {
            // Reduces the login result to two answers: OK stays OK and every other result becomes
            // Cancel.
            Forms.DialogResult dr = this.ShowLoginDialogWPF(ref sUserName, ref sPassword);
            if (dr == Forms.DialogResult.OK)
            {
                return UserAnswer.OK;
            }
            else
            {
                return UserAnswer.Cancel;

            }
        }
        #endregion USER RIGHTS RELATED STUFF
    }

}
