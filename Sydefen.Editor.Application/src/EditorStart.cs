using System.IO;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.Tools.MostRecentFiles;
using Sydefen.Editor.UI;
using Sydefen.Editor.UI.ApplicationController;
using Sydefen.Editor.UI.ColorsWindow;
using Sydefen.Editor.UI.CommunicationWindow;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.ComponentWindow;
using Sydefen.Editor.UI.DatapointListWindow;
using Sydefen.Editor.UI.FilesWindow;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Editor.UI.Mainform;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Editor.UI.ProgramSettings;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Editor.UI.TranslatorDictionaryControl;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.UI;
using Sydefen.Utils;
using Sydefen.Utils.Settings;

namespace Sydefen.Editor.Application
{
    /// <summary>
    /// Joins the editor's parts as the program starts them: the settings, the application controller
    /// with the presenters of the docking windows, the command facade that carries every command to
    /// the controller and to the windows that follow the commands, and the main form's presenter.
    /// </summary>
    public sealed class EditorStart
    {
        #region Settings

        /// <summary>
        /// The editor's settings file: %ProgramData%/VellaFen GmbH/Sydefen SCADA 3.0/SydefenEditorSettingsV3.config.
        /// </summary>
        public static string SettingsFile
        {
            get { return Path.Combine(PathDef.ProgramDataPath, "SydefenEditorSettingsV3.config"); }
        }

        /// <summary>
        /// Reads the editor's settings (written with the defaults when the file is missing) and, when
        /// the settings or the command line (/LOG) ask for it, starts the log file the settings name.
        /// </summary>
        public static void ReadSettings(string sSettingsFile, EditorProgramArguments arguments)
        {
            EditorConfigSettingsManager settings = (EditorConfigSettingsManager)EditorConfigSettingsManager.Singleton;
            settings.ConfigFile = sSettingsFile;
            settings.Initialize();

            if (arguments.EnableLogging || settings.GetLoggingEnabled())
            {
                InternalLogging.Instance.Filename = settings.GetLogFile();
                InternalLogging.Instance.TraceLogLevel = settings.GetLoggingTraceLevel();
                InternalLogging.Instance.Enable = true;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The command facade and the windows that follow its commands: undo and redo on or off (the
        /// settings' Common/UndoRedo/Activate), the undo/redo lists, the property grid (a command's
        /// error shown at its row).
        /// </summary>
        public static void JoinCommands(IEditorCommandFacade commands, bool bActivateUndo, IUndoRedoPresenter undoRedo, IComponentPropertiesPresenter properties)
        {
            commands.ActivateUndo = bActivateUndo;
            commands.NotifyUndoRedoPresenter += undoRedo.AddCommand;
            commands.NotifyUndoRedoPresenterClearRedo += undoRedo.ClearRedo;
            commands.NotifyComponentPropertiesPresenter += properties.TriggerCommandWithError;
        }

        /// <summary>
        /// The command facade and the application controller: before a command changes the model
        /// (and on undo) the controller takes the page's views away, after it the controller shows
        /// the new state in the page and the windows.
        /// </summary>
        public static void JoinCommands(IEditorCommandFacade commands, IEditorApplicationController controller)
        {
            commands.NotifyApplicationController += controller.ExecuteCommand;
            commands.NotifyApplicationControllerAfterCommand += controller.ExecuteAfterCommand;
            commands.OnNotifyPropertyValueChange += controller.OnNotifyPropertyValueChange;
        }

        #endregion

        #region Controller

        /// <summary>
        /// The application controller with the docking windows' presenters, each window's requests
        /// (commands, selections, page and project operations) joined to the controller, and the
        /// component model's autosave questions.
        /// </summary>
        public static EditorApplicationController CreateController(MainFormRibbon form, IUIFacade uiFacade, IEditorFileManager fileManager, IUndoRedoPresenter undoRedo, out IComponentPropertiesPresenter properties)
        {
            EditorApplicationController controller = new EditorApplicationController();
            controller.MainForm = form;
            controller.DockManager = form.GetDockManager();
            controller.UIFacade = uiFacade;
            controller.GlobalSettingsManager = EditorConfigSettingsManager.Singleton;
            controller.EditorFileManager = fileManager;
            controller.MRFManager = new MostRecentFileManagerUsingBarManager();
            controller.Discovery = new ServerDiscoveryImpl();
            controller.UndoRedoPresenter = undoRedo;

            ISolutionViewPresenter solution = SolutionViewPresenter.Create();
            solution.OnSelectPage += controller.TriggerAction;
            solution.OnSelectComponent += controller.TriggerAction;
            solution.OnSelectComponents += controller.TriggerSelectComponents;
            solution.OnDeselectComponent += controller.TiggerDeselectPageOrComponent;
            solution.OnSelectProject += controller.NotifiedBySolutionWindowSelectProject;
            solution.OnSelectSolution += controller.NotifiedBySolutionWindowSelectSolution;
            solution.OnShowProperties += controller.NotifiedBySolutionWindowShowProperties;
            solution.OnSetActiveProject += controller.NotifiedBySolutionWindowSetActiveProject;
            solution.OnTriggerCommand += controller.TriggerCommand;
            solution.OnTriggerNonUndoableCommand += controller.TriggerNonUndoableCommand;
            solution.OnDeletePage += controller.OnDeletePage;
            solution.OnAddNewPage += controller.OnNewPage;
            solution.OnCopyPage += controller.OnCopyPage;
            solution.OnAddNewMasterPage += controller.OnNewMasterPage;
            solution.OnNodeNameChanged += controller.OnNodeNameChanged;
            solution.OnAddPasswordProtection += controller.OnAddPasswordProtection;
            solution.OnRemovePasswordProtection += controller.OnRemovePasswordProtection;
            controller.SolutionPresenter = solution;

            properties = ComponentPropertiesPresenter.Create();
            properties.OnTriggerCommand += controller.TriggerCommand;
            controller.CompPropsPresenter = properties;

            IComponentsPresenter components = ComponentsPresenter.Create();
            components.Configure(EditorItemsProvider.Singleton);
            controller.CompsPresenter = components;

            IFilesPresenter files = FilesPresenter.Create();
            files.UIFacade = uiFacade;
            controller.FilesPresenter = files;

            controller.ColorsPresenter = ColorsPresenter.Create();

            controller.NetPresenter = NetPresenter.Create();

            IConnectionComponentDatapointListPresenter datapoints = ConnectionComponentDatapointListPresenter.Create();
            datapoints.OnTriggerCommand += controller.TriggerCommand;
            controller.CYTEZADatapointListPresenter = datapoints;

            ICommunicationPresenter communication = CommunicationPresenter.Create();
            communication.UIFacade = uiFacade;
            communication.GlobalSettingsManager = EditorConfigSettingsManager.Singleton;
            communication.OnTriggerCommand += controller.TriggerCommand;
            communication.OnSelectComponent += controller.TriggerAction;
            controller.CommunicationPresenter = communication;

            ILayerControlPresenter layers = LayerControlPresenter.Create();
            layers.OnTriggerCommand += controller.TriggerCommand;
            controller.LayerControlPresenter = layers;

            ITranslatorDictionaryControlPresenter translations = TranslatorDictionaryControlPresenter.Create();
            translations.OnUpdateLCIDList += controller.UpdateLCIDList;
            controller.TranslatorDictionaryControlPresenter = translations;

            ComponentModelFacade.Singleton.OnAutosaveAsk += controller.AskForAutosave;
            ComponentModelFacade.Singleton.OnAutosaveRunning += controller.AutosaveStarted;

            return controller;
        }

        #endregion

        #region Main form

        /// <summary>
        /// The whole editor on the main form: controller and presenters, commands, the page canvas
        /// of the form, and the main form's presenter that the form reports to. The form's Load then
        /// builds the docking windows and opens the solution named on the command line.
        /// </summary>
        public static MainformPresenter Join(MainFormRibbon form)
        {
            UIFacadeImpl uiFacade = new UIFacadeImpl();
            uiFacade.ParentForm = form;
            IEditorFileManager fileManager = new EditorFileManager();

            IUndoRedoPresenter undoRedo = new UndoRedoPresenter();
            undoRedo.Initialize(form.GetUndoControl(), form.GetRedoControl());

            IComponentPropertiesPresenter properties;
            EditorApplicationController controller = CreateController(form, uiFacade, fileManager, undoRedo, out properties);
            JoinCommands(EditorCommandFacade.Singleton, EditorConfigSettingsManager.Singleton.GetUndoRedoActive(), undoRedo, properties);
            JoinCommands(EditorCommandFacade.Singleton, controller);
            controller.Initialize(form.GetPageContainer());

            MainformPresenter presenter = new MainformPresenter(form);
            presenter.UIFacade = uiFacade;
            presenter.EditorFileManager = fileManager;
            presenter.AppController = controller;
            presenter.ProgramSettingsEditor = new ProgramSettingsEditor();
            presenter.OnUpdateUI += form.UpdateUI;
            controller.OnUpdateUI += presenter.UpdateUI;
            EditorCommandFacade.Singleton.OnUpdateUI += presenter.UpdateUI;
            presenter.Initialize();

            form.Initialize(presenter);
            return presenter;
        }

        #endregion
    }
}
