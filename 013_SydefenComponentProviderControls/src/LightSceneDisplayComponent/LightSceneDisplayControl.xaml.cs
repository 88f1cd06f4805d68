/*
 * Hosts the light scene list of a component and turns user commands into calls on the
 * LightSceneDisplayViewModel held in DataContext. Each of the seven commands can run only while
 * the view model is connected, and most also need a selected scene; the control re-evaluates them
 * whenever the view model reports a change to SelectedLightScene or IsConnected. Each handler
 * checks the user's rights again and then delegates to the view model. Create opens a
 * LightSceneScenarioControl editor on a new scene, and import and export open file dialogs and
 * pass on the chosen file name. While a dialog is showing it is held in a field, so
 * PrepareSwitchPage can close it before the page changes.
 */
using System;
using System.ComponentModel;  
using System.Windows.Input;  
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.LightSceneDisplayViewModel;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.OSTools;
using Sydefen.Utils.WpfUtils;
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Core;
using Sydefen.Component.Definitions;
using Microsoft.Win32;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LightSceneDisplayComponent
{
    /// <summary>
    /// Interaction logic for LightSceneDisplayControl.xaml
    /// </summary>
    public partial class LightSceneDisplayControl : SydefenControl
    {
        /// <summary>
        /// Created once in the constructor and exposed only as ICommand, so RaiseCanExecuteChanged
        /// can be called only from this control.
        /// </summary>
        private readonly DelegateCommand<object> _createSceneCommand;
        private readonly DelegateCommand<object> _saveSceneCommand;
        private readonly DelegateCommand<object> _recallSceneCommand;
        private readonly DelegateCommand<object> _deleteSceneCommand;
        private readonly DelegateCommand<object> _configureSceneCommand;
        private readonly DelegateCommand<object> _importScenesCommand;
        private readonly DelegateCommand<object> _exportScenesCommand;

        /// <summary>
        /// Non-null only while the matching modal dialog is showing: each field is set just before
        /// ShowDialog and reset to null after it returns. ConfigureScene uses a local variable for
        /// its editor, so it does not set this field.
        /// </summary>
        private LightSceneScenarioControl dialog;
        private OpenFileDialog dlg;
        private SaveFileDialog dlgSave;
        public ICommand CreateSceneCommand { get { return _createSceneCommand; } }
        public ICommand SaveSceneCommand { get { return _saveSceneCommand; } }
        public ICommand RecallSceneCommand { get { return _recallSceneCommand; } }
        public ICommand DeleteSceneCommand { get { return _deleteSceneCommand; } }
        public ICommand ConfigureSceneCommand { get { return _configureSceneCommand; } }
        public ICommand ImportScenesCommand { get { return _importScenesCommand; } }
        public ICommand ExportScenesCommand { get { return _exportScenesCommand; } }
        /// <summary>
        /// Hard cast: it gives null when DataContext is null and throws InvalidCastException when
        /// DataContext holds any other type.
        /// </summary>
        protected LightSceneDisplayViewModel ViewModel
        {
            get
            {
                return (LightSceneDisplayViewModel)this.DataContext;
            }
        }
        public LightSceneDisplayControl() : this(null) { }

        public LightSceneDisplayControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            // Subscribing needs the view model already set by the base constructor; with the
            // parameterless constructor, ViewModel is null and no subscription is made.
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
            // Create, import and export need only a connection, while save, recall, delete and
            // configure also need a selected scene. Each predicate reads ViewModel when it is
            // evaluated, not when it is created.
            _createSceneCommand = new DelegateCommand<object>(
                (s) => CreateScene(s),
                (p) => ViewModel.IsConnected);

            _saveSceneCommand = new DelegateCommand<object>(
                (s) => SaveScene(s),
                (p) => ViewModel.IsConnected && IsLightSceneSelected());
            
            _recallSceneCommand = new DelegateCommand<object>(
                (s) => RecallScene(s),
                (p) => ViewModel.IsConnected && IsLightSceneSelected());

            _deleteSceneCommand = new DelegateCommand<object>(
                (s) => DeleteScene(s),
                (p) => ViewModel.IsConnected && IsLightSceneSelected());

            _configureSceneCommand = new DelegateCommand<object>(
                (s) => ConfigureScene(s),
                (p) => ViewModel.IsConnected && IsLightSceneSelected());

            _importScenesCommand = new DelegateCommand<object>(
                (s) => ImportScenes(s),
                (p) => ViewModel.IsConnected);

            _exportScenesCommand = new DelegateCommand<object>(
                (s) => ExportScenes(s),
                (p) => ViewModel.IsConnected);
           
            // Runs after all commands are assigned, so the command properties already return them
            // when the loaded XAML reads them.
            InitializeComponent();
        }
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // These are the only two properties the CanExecute predicates read. All seven commands
            // are refreshed, even though create, import and export depend only on IsConnected.
            if (e.PropertyName == nameof(LightSceneDisplayViewModel.SelectedLightScene) || e.PropertyName == nameof(LightSceneDisplayViewModel.IsConnected))
            {
                _createSceneCommand.RaiseCanExecuteChanged();
                _saveSceneCommand.RaiseCanExecuteChanged();
                _recallSceneCommand.RaiseCanExecuteChanged();
                _deleteSceneCommand.RaiseCanExecuteChanged();
                _configureSceneCommand.RaiseCanExecuteChanged();
                _importScenesCommand.RaiseCanExecuteChanged();
                _exportScenesCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Closes any dialog still open before the page is left. Exceptions are traced rather than
        /// thrown, so the switch itself is not interrupted.
        /// </summary>
        public override void PrepareSwitchPage(PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
            try
            {
                if (dialog != null)
                {
                    // CreateScene is blocked in ShowDialog at this point. Once the dialog closes
                    // without a true result, it skips UpdateNewCreatedLightScene, so the unsaved
                    // new scene is dropped.
                    dialog.CloseWithCancel();
                }
                if (dlg != null)
                {
                    // The same call handles both file dialogs; dlg and dlgSave only show whether
                    // one of them is open.
                    DialogCloser.Execute();
                }
                if (dlgSave != null)
                {
                    DialogCloser.Execute();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The base control is disposed first, and then the template is disposed and its reference
        /// cleared.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }

        /// <summary>
        /// Shared by the save, recall, delete and configure predicates; an empty selection disables
        /// all four.
        /// </summary>
        private bool IsLightSceneSelected()
        {
            return ViewModel.SelectedLightScene != null;
        }

        private void CreateScene(object parameter)
        {
            try
            {
                // CanExecute checks only the connection and the selection, so the right is checked
                // here. Create, save, delete, configure, import and export require
                // HasModifyableRight.
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    // Reads the same DataContext object that ViewModel returns.
                    LightSceneDisplayViewModel lightSceneDisplayViewModel =
                        (LightSceneDisplayViewModel)this.DataContext;
                    // The view model builds the scene, and the dialog edits that object through
                    // its DataContext. Only a true dialog result passes the scene back through
                    // UpdateNewCreatedLightScene.
                    var newLightScene = lightSceneDisplayViewModel.CreateNewLightScene();
                    dialog = new LightSceneScenarioControl()
                    {
                        DataContext = newLightScene
                    };
                    if (dialog.ShowDialog(this) == true)
                    {
                        ViewModel.UpdateNewCreatedLightScene(newLightScene);
                    }
                    // Cleared once the dialog has returned, so a later PrepareSwitchPage does not
                    // try to close it again.
                    dialog = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void SaveScene(object parameter)
        {
            try
            {
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    // No null check is made here; an empty selection is blocked earlier by the
                    // command's CanExecute.
                    ViewModel.SaveLightScene(ViewModel.SelectedLightScene);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void RecallScene(object parameter)
        {
            try
            {
                // Recall needs only HasUsableRight, so a user who may not modify scenes can still
                // recall them.
                if (ViewModel.HasUsableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    ViewModel.RecallLightScene(ViewModel.SelectedLightScene);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void DeleteScene(object parameter)
        {
            try
            {
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    ViewModel.DeleteLightScene(ViewModel.SelectedLightScene);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        private void ConfigureScene(object parameter)
        {
            try
            {
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    // Unlike the ViewModel property, this pattern match returns quietly when
                    // DataContext is not a LightSceneDisplayViewModel instead of throwing.
                    if (!(this.DataContext is LightSceneDisplayViewModel LightSceneDisplayViewModelRef))
                    {
                        return;
                    }
                    // Runs before the editor is created, so the channel collection is already
                    // refreshed when the dialog binds to the scene.
                    LightSceneDisplayViewModelRef.RefreshChannelsCollectionBeforeConfigure();
                    LightSceneScenarioViewModel currentScene = LightSceneDisplayViewModelRef.SelectedLightScene;
                    // Edits the selected scene object itself rather than a copy made here, and
                    // UpdateLightScene is called only when the dialog returns true.
                    var dialog = new LightSceneScenarioControl()
                    {
                        DataContext = currentScene
                    };
                    if (dialog.ShowDialog(this) == true)
                    {
                        ViewModel.UpdateLightScene((currentScene));
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void ImportScenes(object parameter)
        {
            try
            {
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    // Import accepts both XML and CSV files, while export offers only XML.
                    dlg = new OpenFileDialog
                    {
                        InitialDirectory = PathDef.CompanyPersonalExportPath,
                        Filter = "Light Scene Files (*.xml; *.csv)|*.xml;*.csv"
                    };
                    // Display OpenFileDialog 
                    if (dlg.ShowDialog() == true)
                    {
                        string filename = dlg.FileName;
                        // The flag picks the direction: true here for import, and false in
                        // ExportScenes for export.
                        ViewModel.ImportExportScenes(filename, true);
                    }
                    // Cleared after the dialog closes, so PrepareSwitchPage no longer treats it as
                    // open.
                    dlg = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void ExportScenes(object parameter)
        {
            try
            {
                if (ViewModel.HasModifyableRight(ViewModel.Rights) && ViewModel.IsConnected)
                {
                    // Kept in a field while shown, so PrepareSwitchPage can close it.
                    dlgSave = new SaveFileDialog
                    {
                        InitialDirectory = PathDef.CompanyPersonalExportPath,
                        Filter = "Light Scene Files (*.xml)|*.xml"
                    };
                    // Display SaveFileDialog 
                    if (dlgSave.ShowDialog() == true)
                    {
                        string filename = dlgSave.FileName;
                        ViewModel.ImportExportScenes(filename, false);
                    }
                    dlgSave = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
