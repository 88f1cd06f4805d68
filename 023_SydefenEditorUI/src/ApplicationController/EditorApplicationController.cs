/*
 * Coordinates the editor's page designer, the shared ComponentModelFacade and the presenters and
 * dialogs of the UI. Initialize hands the page container's dispatcher to the facade, starts a
 * background thread running ExecuteAction and subscribes handlers to the designer's events.
 * Uninitialize signals that thread to stop and removes most of those handlers. The handlers turn
 * designer gestures such as moves, resizes, rotations, deletions and file drops into editor
 * commands and pass them to TriggerCommand, and repeated imports are grouped into one
 * MacroCommand. Import, export and drop paths show a wait cursor and force garbage collections,
 * while settings changes and recent-file clicks are forwarded to the facade or to the controller's
 * own events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList;
using DevExpress.XtraNavBar;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Serialization;
using Sydefen.Definitions.Enums;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.SolutionConversion;
using Sydefen.Utils.WpfUtils;

using Sydefen.Component.Definitions;

using Sydefen.ComponentModel; 
using Sydefen.ComponentModel.Facade; 

using Sydefen.Editor.WpfControls;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.Pages;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.Commands.CommandTypes;
using Sydefen.Editor.Tools.MostRecentFiles;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.Tools.NetFinder;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.Resources;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.ComponentWindow;
using Sydefen.Editor.UI.FilesWindow;
using Sydefen.Editor.UI.ColorsWindow;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Editor.UI.TranslatorDictionaryControl;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.Editor.UI.DatapointListWindow; 
using Sydefen.Editor.UI.CommunicationWindow; 

namespace Sydefen.Editor.UI.ApplicationController
{
    /// <summary>
    /// EditorApplicationController handles communication between ComponentModelFacade, PageDesigner and UI forms.
    /// </summary>
    public partial class EditorApplicationController : IEditorApplicationController
    {
        #region "Private members"

        /// <summary>
        /// Dispatcher of the page container's element host, copied from the container in
        /// Initialize; the same dispatcher is also handed to ComponentModelFacade.Singleton there.
        /// </summary>
        System.Windows.Threading.Dispatcher dispatcher = null;

        private Sydefen.Editor.WpfControls.IEditorPageContainerControl _PageContainer = null;
        
        /// <summary>
        /// Barlistitem used instead of a tool window for showing recently used files
        /// </summary>
        private BarListItem _RecentFilesBarListItem = null;

        /// <summary>
        /// Both this and _parentItem are set together by InitMRFManager(BarSubItem, BarManager),
        /// which passes the same pair to the recent-file manager when it loads the list.
        /// </summary>
        private BarManager _barManager = null;               // Used for attaching files from shortcuts
        private BarSubItem _parentItem = null;               // Used for attaching files from shortcuts

        /// <summary>
        /// Manager for handling recently used files
        /// </summary>
        private MostRecentFileManagerUsingBarManager _MRFManager = null;

        /// <summary>
        /// Manager for saving and loading project files
        /// </summary>
        private IEditorFileManager _EditorFileManager = null;

        /// <summary>
        /// Presenter for solution view
        /// </summary>
        private ISolutionViewPresenter _SolutionPresenter; 

        /// <summary>
        /// Presenter for component properties view
        /// </summary>
        private IComponentPropertiesPresenter _CompPropsPresenter;

        /// <summary>
        /// Presenter for component list window
        /// </summary>
        private IComponentsPresenter _CompsPresenter;

        /// <summary>
        /// Presenter for list of conected files and placeholders
        /// </summary>
        private IFilesPresenter _filesPresenter;

        /// <summary>
        /// Presenter for list of colors
        /// </summary>
        private IColorsPresenter _colorsPresenter;

        /// <summary>
        /// Presenter for list of CYTEZA nets in project
        /// </summary>
        private INetPresenter _NetPresenter;

        /// <summary> 
        /// Presenter for datapoints 
        /// </summary> 
        private IConnectionComponentDatapointListPresenter _CYTEZADatapointListPresenter;

        /// <summary>
        /// Presenter for communication preview
        /// </summary>
        private ICommunicationPresenter _CommunicationPresenter;

        /// <summary>
        /// Presenter for layers on pages
        /// </summary>
        private ILayerControlPresenter _LayerControlPresenter;

        /// <summary>
        /// Presenter for list of translations
        /// </summary>
        private ITranslatorDictionaryControlPresenter _TranslatorDictionaryControlPresenter;
        
        /// <summary>
        /// Main form of editor
        /// </summary>
        private System.Windows.Forms.Form _MainForm = null;

        /// <summary>
        /// Dockmanager of editor
        /// </summary>
        private DockManager _DockManager = null;

        /// <summary>
        /// Open/Save dialog and messageboxes
        /// </summary>
        private IUIFacade _UIFacade = null;


        /// <summary>
        /// Handler for settings of editor
        /// </summary>
        private IEditorSettingsManager _GSM = null;

        /// <summary>
        /// Managment of undo/redo command handler
        /// </summary>
        private IUndoRedoPresenter _UndoRedoPresenter = null;

        /// <summary>
        /// Handler for companion service discovery
        /// </summary>
        private IServerDiscovery _Discovery = null;

        /// <summary>
        /// Thread executing the cpde inside ExecuteAction
        /// </summary>
        private System.Threading.Thread _ExecuteActionThread = null;

        private string _ProjectID;

        private bool bRemovePwdProtectionOnSupergeheim;
        #endregion

        #region "Ctor"
        #endregion

        #region "Properties"
        #endregion

        #region "Events"
        #endregion

        #region "Public methods"

        /// <summary>
        /// Initializes the Editors ability to communicate to process library
        /// </summary>
        /// <param name="PageContainer">The container for the play area</param>
        public void Initialize(IEditorPageContainerControl PageContainer)
        {
            // Done before the worker thread starts, so ExecuteAction running on that thread finds
            // the facade already holding the dispatcher and the page container.
            ComponentModelFacade.Singleton.dispatcher = PageContainer.ElemHostDispatcher;

            ComponentModelFacade.Singleton.PageContainer = PageContainer;
            dispatcher = PageContainer.ElemHostDispatcher;

            //0011090: Application crashed - some fields appear to be empty
            _ExecuteActionThread = new System.Threading.Thread(ExecuteAction);
            // A background thread does not keep the process alive on exit; Uninitialize still
            // signals it through _StopActionThread and then waits a limited time for it.
            _ExecuteActionThread.IsBackground = true;
            _ExecuteActionThread.Start();

            // The designer is initialized with the same container before any of its events are
            // subscribed below, so no handler can fire against a designer that is not yet set up.
            _PageDesigner.Initialize(PageContainer);

            //register for properties defined on page designer level
            _PageDesigner.OnNotifyPropertyValueChange += new Sydefen.Editor.Definitions.Commands.NotifyPropertyValueChangeDelegate(OnNotifyPropertyValueChange);

            // rubber band selection
            _PageDesigner.OnRubberbandSelectionFinished += new NotifyRubberbandSelectionFinishedDelegate(OnNotifyComponentsSelected);

            // page selected
            _PageDesigner.OnNotifyPageClicked += new Sydefen.Editor.Definitions.NotifyPageClickedDelegate(OnNotifyPageClicked);

            // Components
            _PageDesigner.OnSelectSingleComponentToSolutionSelection += new NotifyComponentSelectedDelegate(NotifyByPageDesignerSelectSingleComponent);
            // Selection changes made in the designer are passed on through the three
            // NotifyByPageDesigner handlers, one each for single select, add and remove.
            _PageDesigner.OnAddComponentToSolutionSelection += new NotifyComponentSelectedDelegate(NotifyByPageDesignerAddComponentToSelection);
            _PageDesigner.OnRemoveComponentFromSolutionSelection += new NotifyComponentSelectedDelegate(NotifyByPageDesignerRemoveComponentFromSelection);

            //Events that must be triggered due to interaction with pagedesigner
            _PageDesigner.OnNotifyMoveComponent += new NotifyMoveComponentDelegate(NotifiedByPageDesignerMoveComponent);
            // Mouse moves are only re-raised through OnNotifyPageMouseMove, while move, resize and
            // rotate notifications become commands built against the active page.
            _PageDesigner.OnNotifyPageMouseMove += new System.Windows.Input.MouseEventHandler(NotifiedByPageDesignerMouseMove);
            _PageDesigner.OnNotifyComponentResize += new NotifyComponentResizeDelegate(NotifiedByPageDesignerComponentResize);
            _PageDesigner.OnNotifyComponentRotate += new NotifyComponentRotateDelegate(NotifiedByPageDesignerComponentRotate);
            _PageDesigner.OnNotifyCreateNetDragAndDrop += new NotifyCreateNetDragAndDropDelegate(ep_OnCreateNetDragAndDrop);
            // The drop handler returns a bool to the designer, which is true once the user has
            // confirmed the paste dialog and the import macro was triggered.
            _PageDesigner.OnNotifyFileDragDrop += new FileDragAndDropDelegate(_PageDesigner_OnNotifyFileDragDrop);

            // This subscription is a query rather than a notification: the designer calls it to
            // obtain a component's communication info from the facade.
            _PageDesigner.OnNotifyGetSharedPropertyInfo += new Sydefen.Editor.Definitions.GetComponentSharedPropertyInfoDelegate(ep_OnGetSharedPropertyInfo);

            // Commands created inside the designer re-enter the same TriggerCommand path as the
            // commands this controller builds itself.
            _PageDesigner.OnTriggerCommand += new Sydefen.Editor.Definitions.Commands.TriggerCommandDelegate(_PageDesigner_OnTriggerCommand);

            // FR#0011462
            _PageDesigner.OnCopyComponentFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerCopyComponent);
            // Copy and paste of external components are wired to handlers separate from the
            // ordinary copy and paste handlers above and below.
            _PageDesigner.OnCopyExternalComponentFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerCopyExternalComponent);

            _PageDesigner.OnCutComponentFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerCutComponent);
            _PageDesigner.OnPasteComponentFromDesigner += new Sydefen.Definitions.ContextMenuPasteActionDelegate(NotifiedByPageDesignerPasteComponent);
            _PageDesigner.OnPasteExternalComponentFromDesigner += new ContextMenuActionDelegate(NotifiedByPageDesignerPasteExternalComponent);
            _PageDesigner.OnSelectAllFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerSelectAll);
            _PageDesigner.OnDeSelectAllFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerDeSelectAll);
            _PageDesigner.OnDeleteComponentFromDesigner += new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerDeleteComponent);

            _PageDesigner.OnComponentDoubleClickFromDesigner += new Sydefen.Definitions.ComponentDoubleClickDelegate(NotifiedByPageDesignerComponentDoubleClick);
            // Edit mode changes reported by the designer go straight to the solution presenter,
            // which must already exist when the designer raises them.
            _PageDesigner.OnNotifyComponentEditModeChanged += new ComponentEditModeChangedDelegate(_PageDesigner_OnNotifyComponentEditModeChanged);

            // 3600000 ms gives one hour between Elapsed events of the demo mode timer; the timer
            // is only configured here and is not started by this method.
            _DemoModusTimer.Interval = 3600000;
            _DemoModusTimer.Elapsed += new System.Timers.ElapsedEventHandler(_DemoModusTimer_Elapsed);

            // Clears the shared application state at the end of initialization, after all designer
            // subscriptions are in place.
            ApplicationState.Singleton.Clear();
        }

        private void _PageDesigner_OnNotifyComponentEditModeChanged(bool EditMode, PPCID ID)
        {
            // Passes the edit mode flag and the component ID unchanged; _SolutionPresenter must be
            // set before the designer raises this event.
            _SolutionPresenter.ComponentEditModeChanged(EditMode, ID); 
        }

        /// <summary>
        /// Export components when a file is provided
        /// </summary>
        /// <param name="sFile"></param>
        public void ExportComponents(string sFile)
        {
            // There is no catch here, so an export failure propagates to the caller after the
            // finally block has ended the wait cursor.
            try
            {
                UpdateUI(UIUpdateCommand.BeginWaitCursor, null);

                // IDs of the selected items and their children in the active view are passed
                // unchanged to the facade, which writes them to sFile.
                PPCIDList SelectedComps = _PageDesigner.GetSelectedItemAndChildIDs(_PageViews.GetActiveView(),false);

                ComponentModelFacade.Singleton.ExportComponents(sFile, SelectedComps);

                // A full collection, a wait for pending finalizers, then a second full collection,
                // so objects released by finalizers during the first pass are reclaimed too; on
                // success the sequence runs here and again in finally.
                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect(System.GC.MaxGeneration);
            }
            finally
            {
                // Ends the wait cursor on both success and failure, before the second round of
                // collections.
                UpdateUI(UIUpdateCommand.EndWaitCursor, null);

                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect(System.GC.MaxGeneration);
            }
        }

        /// <summary>
        /// Export the selected components externally
        /// </summary>
        public void ExportExternalComponents()
        {
            // Unlike ExportComponents, the outer catch logs any failure, including one thrown from
            // the inner finally block, and does not rethrow it to the caller.
            try
            {
                try
                {
                    UpdateUI(UIUpdateCommand.BeginWaitCursor, null);

                    // list of components to be exported
                    PPCIDList SelectedComps = _PageDesigner.GetSelectedItemAndChildIDs(_PageViews.GetActiveView(), false);
                    // Unlike ExportComponents, no file path is given to the facade here; only the
                    // list of selected IDs and their children is passed.
                    ComponentModelFacade.Singleton.ExportExternalComponents(SelectedComps);

                    System.GC.Collect(System.GC.MaxGeneration);
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect(System.GC.MaxGeneration);
                }
                finally
                {
                    UpdateUI(UIUpdateCommand.EndWaitCursor, null);

                    System.GC.Collect(System.GC.MaxGeneration);
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect(System.GC.MaxGeneration);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Imports a component file into the active page or the single selected container, after
        /// checking the active layer, checking the file's serialization version and asking the user
        /// for paste options; there is no catch, so errors propagate after cleanup.
        /// </summary>
        public void ImportComponents(string sFile)
        {
            try
            {
                // This returns before the wait cursor starts, yet the finally block still sends
                // EndWaitCursor and runs the collections.
                if (!_PageDesigner.IsActiveLayerFree())
                {
                    _UIFacade.ShowInfoMessage("Import failed! Active Layer is locked or invisible!", false);
                    return;
                }

                //Check ScadaCompVersion
                if (!CheckScadaCompVersionCheck(sFile))
                {
                    // A false result from the version check, coming from cancel, a failed
                    // conversion or a read error, ends the import here with no further message.
                    return;
                }
                

                PasteInfo pi = new PasteInfo();
                // The dialog fills pi, including PasteNTimes; any result other than OK imports
                // nothing, though the finally block still runs.
                if (_UIFacade.AskForPasteComponents(ref pi,true) == System.Windows.Forms.DialogResult.OK)
                {
                    UpdateUI(UIUpdateCommand.BeginWaitCursor, null);
                    // All copies go into one MacroCommand named "File Import", which is sent a
                    // single time through TriggerCommand after the loop ends.
                    MacroCommand cmd = new MacroCommand("File Import");
                    // One ImportFileCommand per requested copy: PasteNTimes 3 with an allowed
                    // parent yields three commands for the same file, while 0 leaves the macro
                    // empty and it is still triggered.
                    for (int i = 0; i < pi.PasteNTimes; i++)
                    {
                        PPCID ParentID = _PageViews.GetActivePageID();

                        // retrieve selected root objects and use parent
                        PPCID parentComponent = ParentID;

                        // The parent is chosen again on each pass: with exactly one selected root
                        // item, a container view model becomes the parent itself and any other
                        // component hands over its own Parent; with none or several selected, the
                        // active page stays the parent.
                        PPCIDList SelectedComps = _PageDesigner.GetSelectedRootItems();
                        if (SelectedComps.Count == 1)
                        {
                            SydefenComponentViewModel vm = ComponentModelFacade.Singleton.GetViewModel(SelectedComps[0]);

                            if (vm is IViewModelContainer)
                            {
                                parentComponent = SelectedComps[0];
                            }
                            else
                            {
                                parentComponent = vm.Parent;
                            }

                            ParentID = parentComponent;
                        }

                        // Copies whose parent the facade does not allow are skipped without
                        // notice, so the macro may end up holding fewer commands than PasteNTimes,
                        // or none.
                        if (ComponentModelFacade.Singleton.IsAllowed(ParentID))
                        {
                            ImportFileCommand ifc = new ImportFileCommand(ParentID, sFile, pi, false);
                            cmd.Add(ifc);
                        }
                    }

                    TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
                }
            }
            finally
            {
                UpdateUI(UIUpdateCommand.EndWaitCursor, null);

                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect(System.GC.MaxGeneration);
            }
        }

        /// <summary>
        /// Follows the same flow as ImportComponents, except that no version check runs and no file
        /// path is given to ImportFileCommand.
        /// </summary>
        public void ImportExternalComponents()
        {
            try
            {
                if (!_PageDesigner.IsActiveLayerFree())
                {
                    _UIFacade.ShowInfoMessage("Import failed! Active Layer is locked or invisible!", false);
                    return;
                }

                PasteInfo pi = new PasteInfo();
                if (_UIFacade.AskForPasteComponents(ref pi, true) == System.Windows.Forms.DialogResult.OK)
                {
                    UpdateUI(UIUpdateCommand.BeginWaitCursor, null);
                    MacroCommand cmd = new MacroCommand("File Import");
                    for (int i = 0; i < pi.PasteNTimes; i++)
                    {
                        PPCID ParentID = _PageViews.GetActivePageID();

                        // retrieve selected root objects and use parent
                        PPCID parentComponent = ParentID;

                        PPCIDList SelectedComps = _PageDesigner.GetSelectedRootItems();
                        if (SelectedComps.Count == 1)
                        {
                            SydefenComponentViewModel vm = ComponentModelFacade.Singleton.GetViewModel(SelectedComps[0]);

                            if (vm is IViewModelContainer)
                            {
                                parentComponent = SelectedComps[0];
                            }
                            else
                            {
                                parentComponent = vm.Parent;
                            }
                            
                            
                            ParentID = parentComponent;
                        }

                        if (ComponentModelFacade.Singleton.IsAllowed(ParentID))
                        {
                            // Passes a null file path and false as the last argument, as the menu
                            // import does; the drop handler passes true there instead.
                            ImportFileCommand ifc = new ImportFileCommand(ParentID, null, pi, false);
                            cmd.Add(ifc);
                        }
                    }

                    TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
                }
            }
            finally
            {
                UpdateUI(UIUpdateCommand.EndWaitCursor, null);

                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect(System.GC.MaxGeneration);
            }
        }

        /// <summary>
        /// Reads the SERIALVER attribute of the document root's last child, which must be named
        /// CPACKS, compares it with SerializationVersion.Singleton.ActualVersion and returns
        /// whether the import may go on.
        /// </summary>
        private bool CheckScadaCompVersionCheck(string sFile)
        {
            #region "Check Version of ScadaComp"
            bool bIsActualVersion=false;
            int iScadaCompVersion=0;
            int iActualEisVersion = SerializationVersion.Singleton.ActualVersion;
            Version eisApp = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // Any exception, such as an unreadable file, a document without a last child or a
            // SERIALVER that is not an integer, is logged and makes the method return false.
            try
            {
                //Get SerialVer in ScadaComtFile
                XmlDocument doc = new XmlDocument();
                // With XmlResolver set to null the loader resolves no external DTDs or entities
                // while reading the file.
                doc.XmlResolver = null;
                doc.Load(sFile);
                XmlNode rootnode = doc.SelectSingleNode("/");
                
                // When the last child is not CPACKS the loop never runs and the initial false is
                // returned, which stops the import; a CPACKS element without attributes ends the
                // same way.
                if (rootnode.LastChild.Name.Equals("CPACKS"))
                {
                    XmlAttribute attrVersion= rootnode.LastChild?.Attributes["VERSION"];

                    // The loop visits the attributes up to SERIALVER, and each one overwrites the
                    // result. SERIALVER decides what is returned and ends the loop.
                    foreach (XmlAttribute attrib in rootnode.LastChild.Attributes)
                    {

                        if (attrib.Name.Equals("SERIALVER"))
                        {
                            // Example: SERIALVER="5" against an actual version of 7 differs, so
                            // the user is asked what to do; equal values set true at once and end
                            // the loop.
                            iScadaCompVersion = Convert.ToInt32(rootnode.LastChild.Attributes["SERIALVER"].Value);
                            if (iScadaCompVersion != iActualEisVersion)
                            {
                                SydefenSolutionConverter solConv = null;
                                // Yes converts the file in place, No lets the import go on
                                // unconverted, and Cancel stops it; any other result keeps the
                                // value set while visiting earlier attributes.
                                System.Windows.Forms.DialogResult dr = _UIFacade.AskScadaCompVersionConflict();
                                if (dr == System.Windows.Forms.DialogResult.Yes)
                                {
                                    // The original is first copied to the same path plus ".bak",
                                    // overwriting an older backup, because the converted document
                                    // is later saved over the source file.
                                    System.IO.File.Copy(sFile, string.Format("{0}.bak", sFile), true);
                                    solConv = new SydefenSolutionConverter();
                                    solConv.InitializeScadaComp(iActualEisVersion);
                                    if (solConv.ConvertScadaComp(iScadaCompVersion, doc))
                                    {
                                        // attrib belongs to doc, so setting its value writes the
                                        // new version into the document that is then saved to
                                        // sFile.
                                        attrib.Value = iActualEisVersion.ToString();
                                        doc.Save(sFile);
                                        bIsActualVersion = true;
                                    }
                                    else
                                        bIsActualVersion = false;
                                }
                                else if (dr == System.Windows.Forms.DialogResult.No)
                                    bIsActualVersion = true;
                                else if (dr == System.Windows.Forms.DialogResult.Cancel)
                                    bIsActualVersion = false;

                                solConv = null;
                            }
                            else
                                bIsActualVersion = true;
                            // Ends the loop after SERIALVER, so later attributes cannot overwrite
                            // the result.
                            break;
                        }
                        else
                            bIsActualVersion = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bIsActualVersion = false;
            }
            return bIsActualVersion;
            #endregion
        }

        /// <summary>
        /// Called when a file is dragged and dropped on main page
        /// </summary>
        /// <param name="Files"></param>
        private bool _PageDesigner_OnNotifyFileDragDrop(string[] Files, PPCID idParent)
        {
            // Rejects the drop at once and returns false when the facade does not allow the target
            // parent; in that case no dialog, wait cursor or collection runs.
            bool bRet = false;
            if (!ComponentModelFacade.Singleton.IsAllowed(idParent))
              return bRet; 
            
            try
            {
                PasteInfo pi = new PasteInfo();
                // The paste dialog is shown once for all dropped files; true is returned whenever
                // it is confirmed, even if none of the dropped files matched.
                if (_UIFacade.AskForPasteComponents(ref pi, true) == System.Windows.Forms.DialogResult.OK)
                {
                    UpdateUI(UIUpdateCommand.BeginWaitCursor, null);
                    MacroCommand cmd = new MacroCommand("File Import");
                    // Example: two dropped .ScadaComp files with PasteNTimes 2 yield four
                    // ImportFileCommands in one macro, ordered file by file within each pass.
                    for (int i = 0; i < pi.PasteNTimes; i++)
                    {
                        foreach (string s in Files)
                        {
                            // The extension comparison is exact and case-sensitive, so
                            // "x.scadacomp" is logged as an unknown file type; matching names
                            // missing on disk are skipped without any log entry.
                            if (System.IO.Path.GetExtension(s) == ".ScadaComp")
                            {
                                if (System.IO.File.Exists(s))
                                {
                                    bool result = true;

                                    // A parent that is neither a page nor a component container is
                                    // replaced by the active page, and idParent keeps that value
                                    // for all later files and passes.
                                    if (!idParent.IsPage())
                                    {
                                        result = ComponentModelFacade.Singleton.IsComponentContainer(idParent);
                                        if (!result)
                                        {
                                            idParent = _PageViews.GetActivePageID();
                                        }

                                    }

                                    // Create Import Command instead of calling Import File Command
                                    ImportFileCommand ifc = new ImportFileCommand(idParent, s, pi, true);
                                    // Drops pass true as the last ImportFileCommand argument,
                                    // where ImportComponents and ImportExternalComponents pass
                                    // false.
                                    cmd.Add(ifc);
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("Unknown file type: " + s);
                            }
                        }
                    }
                    TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and false is returned, because bRet is set only after the
                // macro was triggered successfully.
                SimpleTrace.Error("_PageDesigner_OnNotifyFileDragDrop: " + ex.ToString());
            }
            finally
            {
                UpdateUI(UIUpdateCommand.EndWaitCursor, null);

                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect(System.GC.MaxGeneration);
            }

            return bRet;
        }

        /// <summary>
        /// Holds the barlistitem that was created manually to show recently used files
        /// </summary>
        /// <param name="bli">The barlistitem that was created by the surrounding application</param>
        public void InitMRFManager(BarListItem bli)
        {
            // Only stores the item; this overload neither subscribes to clicks nor loads any
            // recent files into it.
            _RecentFilesBarListItem = bli;
        }

        /// <summary>
        /// Used for attaching files from toolbar buttons
        /// Atached the droped files through ShortCut Tool to the Main Page
        /// </summary>
        /// <param name="bsi"></param>
        public void InitMRFManager(BarSubItem bsi,BarManager bm)
        {
            // Needs MRFManager and the file manager to be set beforehand, since both are used
            // below; each call adds one more click subscription.
            _parentItem = bsi;
            _barManager = bm;
            //Set the Event Handler for Bar Item Click
            _MRFManager.OnBarLinkItemClicked += new RecentBarLinkItemClickedDelegate(_MRFManager_OnBarLinkItemClicked);
            // Loading starts from the file manager's last recently used file and fills bsi through
            // bm.
            _MRFManager.LoadMostRecentFiles(_EditorFileManager.GetLastRecentlyUsedFile(), bsi, bm);
        }

        private void _MRFManager_OnBarLinkItemClicked(string FullPathToSolutionFile)
        {
            // Re-raises the clicked solution path to the controller's OnBarLinkItemClicked
            // subscribers; when there are none, the click is only logged as a warning.
            if (OnBarLinkItemClicked != null)
            {
                OnBarLinkItemClicked(FullPathToSolutionFile);
                return;
            }
            SimpleTrace.Warning("EditorApplicationController: Event OnBarLinkItemClicked not connected");
        }
       

        /// <summary>
        /// Set an instance allocated to our MostRecentFileManager
        /// </summary>
        public MostRecentFileManagerUsingBarManager MRFManager
        {
            // Write-only; the value must be assigned before InitMRFManager(BarSubItem, BarManager)
            // subscribes to it and loads the list.
            set { _MRFManager = value; }
        }

        /// <summary>
        /// Updates the variable with the LCIDs of the available types.
        /// </summary>
        /// <param name="LCIDs">The LCIDs provided</param>
        public void UpdateLCIDList(IntegerList LCIDs)
        {
            // The list is passed straight to the facade, which stores it as the project's LCID
            // list.
            ComponentModelFacade.Singleton.SetLCIDListForProject(LCIDs);
        }

        /// <summary>
        /// Clean up actions
        /// </summary>
        public void Uninitialize()
        {
            // Signals the worker thread to leave ExecuteAction before waiting for it to finish.
            _StopActionThread.Set();

            //0011090: Application crashed - some fields appear to be empty
            if (_ExecuteActionThread != null)
            {

                // Waits at most 3000 ms; the reference is dropped even if the thread has not ended
                // by then, and as a background thread it cannot hold the process open.
                _ExecuteActionThread.Join(3000);
                _ExecuteActionThread = null;
            }

            //remove eventhandler
            _PageDesigner.OnNotifyPropertyValueChange -= new Sydefen.Editor.Definitions.Commands.NotifyPropertyValueChangeDelegate(OnNotifyPropertyValueChange);

            // Each removal builds a new delegate, which still removes the handler added in
            // Initialize because delegates compare equal by target and method.
            _PageDesigner.OnRubberbandSelectionFinished -= new NotifyRubberbandSelectionFinishedDelegate(OnNotifyComponentsSelected);
            _PageDesigner.OnNotifyPageClicked -= new Sydefen.Editor.Definitions.NotifyPageClickedDelegate(OnNotifyPageClicked);

            _PageDesigner.OnSelectSingleComponentToSolutionSelection -= new NotifyComponentSelectedDelegate(NotifyByPageDesignerSelectSingleComponent);
            _PageDesigner.OnAddComponentToSolutionSelection -= new NotifyComponentSelectedDelegate(NotifyByPageDesignerAddComponentToSelection);
            _PageDesigner.OnRemoveComponentFromSolutionSelection -= new NotifyComponentSelectedDelegate(NotifyByPageDesignerRemoveComponentFromSelection);

            _PageDesigner.OnNotifyMoveComponent -= new NotifyMoveComponentDelegate(NotifiedByPageDesignerMoveComponent);
            _PageDesigner.OnNotifyPageMouseMove -= new System.Windows.Input.MouseEventHandler(NotifiedByPageDesignerMouseMove);
            _PageDesigner.OnNotifyComponentResize -= new NotifyComponentResizeDelegate(NotifiedByPageDesignerComponentResize);
            _PageDesigner.OnNotifyComponentRotate -= new NotifyComponentRotateDelegate(NotifiedByPageDesignerComponentRotate);
            _PageDesigner.OnNotifyCreateNetDragAndDrop -= new NotifyCreateNetDragAndDropDelegate(ep_OnCreateNetDragAndDrop);

            _PageDesigner.OnNotifyFileDragDrop -= new FileDragAndDropDelegate(_PageDesigner_OnNotifyFileDragDrop);
            _PageDesigner.OnNotifyGetSharedPropertyInfo -= new Sydefen.Editor.Definitions.GetComponentSharedPropertyInfoDelegate(ep_OnGetSharedPropertyInfo);

            _PageDesigner.OnTriggerCommand -= new Sydefen.Editor.Definitions.Commands.TriggerCommandDelegate(_PageDesigner_OnTriggerCommand);

            // FR#0011462
            _PageDesigner.OnCopyComponentFromDesigner -= new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerCopyComponent);
            _PageDesigner.OnCutComponentFromDesigner -= new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerCutComponent);
            _PageDesigner.OnPasteComponentFromDesigner -= new Sydefen.Definitions.ContextMenuPasteActionDelegate(NotifiedByPageDesignerPasteComponent);
            _PageDesigner.OnSelectAllFromDesigner -= new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerSelectAll);
            _PageDesigner.OnDeSelectAllFromDesigner -= new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerDeSelectAll);
            _PageDesigner.OnDeleteComponentFromDesigner -= new Sydefen.Definitions.ContextMenuActionDelegate(NotifiedByPageDesignerDeleteComponent);

            _PageDesigner.OnComponentDoubleClickFromDesigner -= new Sydefen.Definitions.ComponentDoubleClickDelegate(NotifiedByPageDesignerComponentDoubleClick);
        }

        #endregion

        #region "Private methods"

        /// <summary>
        /// Raised when the mouse moves on the page
        /// </summary>
        public event System.Windows.Input.MouseEventHandler OnNotifyPageMouseMove;

       
        /// <summary>
        /// Deletes the selected components in PageDesigner
        /// </summary>
        private void DeleteSelectedComponents()
        {
            // Takes the selected items and their children from the active view and deletes them as
            // one DeleteComponentCommand; a null or empty selection creates no command.
            PPCIDList SelectedComps = _PageDesigner.GetSelectedItemAndChildIDs(_PageViews.GetActiveView(),false);

            if ((SelectedComps != null) && (SelectedComps.Count > 0))
            {
                DeleteComponentCommand cmd = new DeleteComponentCommand(SelectedComps);
                TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
            }
        }

        /// <summary>
        /// Shows the editor for the selected channel
        /// </summary>
        private void ShowChannelEditor()
        {
            // The channel editor is not opened while simulation is running.
            if (_PageDesigner.IsSimulationOn())
                return;

            try
            {
                object ParentForm = null;
                // The presenter returns the descriptor and sets ParentForm by reference, which is
                // then passed to the editor form as its owner; a null descriptor opens nothing.
                EditorDescriptor ed = _CompPropsPresenter.GetPropertyDescriptior(ref ParentForm);

                if (ed != null)
                {
                    ed.InvokeEditorForm(ParentForm);
                }
            }
            catch (Exception e)
            {
                // Errors from fetching the descriptor or from the editor form are logged and not
                // rethrown.
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Called by notification from page designer if a single component was selected
        /// </summary>
        /// <param name="ComponentID"></param>
        private void NotifyByPageDesignerSelectSingleComponent(PPCID ComponentID)
        {
            // Passes the clicked ID to OnNotifySingleComponentClicked with no filtering of its
            // own.
            OnNotifySingleComponentClicked(ComponentID);
        }

        /// <summary>
        /// Called by notification from page designer if an additional component was selected
        /// </summary>
        /// <param name="ComponentID"></param>
        private void NotifyByPageDesignerAddComponentToSelection(PPCID ComponentID)
        {
            OnNotifyAdditionalComponentClicked(ComponentID);
        }

        /// <summary>
        /// Called by notification from page designer if multiple component was removed from selection
        /// </summary>
        /// <param name="ComponentID"></param>
        private void NotifyByPageDesignerRemoveComponentFromSelection(PPCID ComponentID)
        {
            OnNotifyAdditionalComponentDeselected(ComponentID);
        }

        /// <summary>
        /// Triggered when page designer notifies component move
        /// </summary>
        /// <param name="compids">List of movesd components</param>
        /// <param name="pt">The distance the component was changed</param>
        private void NotifiedByPageDesignerMoveComponent(PPCIDList compids, System.Drawing.Point pt)
        {
            // Moves are recorded against the active page with pt as the offset; a null or empty
            // list creates no command.
            if ((compids != null) && (compids.Count > 0))
            {
                MoveComponentInsidePageCommand cmd = new MoveComponentInsidePageCommand(_PageViews.GetActivePageID(), compids, pt);
                TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
            }
        }

        /// <summary>
        /// Called when mouse moves on main page
        /// </summary>
        /// <param name="sender">Object that triggered event</param>
        /// <param name="e">Eventparameter</param>
        private void NotifiedByPageDesignerMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Re-raised with the original sender and arguments; without subscribers a warning is
            // logged on every single mouse move.
            if (OnNotifyPageMouseMove != null)
            {
                OnNotifyPageMouseMove(sender, e);
            }
            else
            {
                SimpleTrace.Warning("Event OnNotifyPageMouseMove is not connected");
            }
        }

        /// <summary>
        /// These context-menu handlers take no arguments apart from paste's destination point, and
        /// each one only forwards to the matching edit or selection action.
        /// </summary>
        private void NotifiedByPageDesignerCopyComponent()
        {
            OnEditCopyFromDesigner();
        }
        private void NotifiedByPageDesignerCopyExternalComponent()
        {
            OnEditCopyExternalFromDesigner();
        }

        private void NotifiedByPageDesignerCutComponent()
        {
            OnEditCutFromDesigner();
        }

        private void NotifiedByPageDesignerDeleteComponent()
        {
            DeleteSelectedComponents();
        }

        private void NotifiedByPageDesignerComponentDoubleClick()
        {
            ShowChannelEditor();
        }


        /// <summary>
        /// The destination point from the context menu is passed on unchanged to
        /// OnEditPasteFromDesigner.
        /// </summary>
        private void NotifiedByPageDesignerPasteComponent(System.Drawing.Point pasteDestination)
        {
            OnEditPasteFromDesigner(pasteDestination);
        }
        private void NotifiedByPageDesignerPasteExternalComponent()
        {
            OnEditPasteExternalFromDesigner();
        }
        

        private void NotifiedByPageDesignerSelectAll()
        {
            OnSelectAll(false);
        }
        private void NotifiedByPageDesignerDeSelectAll()
        {
            OnDeselectAll();
        }

        /// <summary>
        /// Called when PageDesigner notify components where resized
        /// </summary>
        /// <param name="compids">List of components resized</param>
        /// <param name="ptPositionChanged">The changes in component position (Left and Top)</param>
        /// <param name="ptHeightWidthChanged">The changes in component size (Height and Width)</param>
        private void NotifiedByPageDesignerComponentResize(PPCIDList compids, System.Drawing.Point ptPositionChanged, System.Drawing.Point ptHeightWidthChanged)
        {
            // Both deltas go into the command, ptPositionChanged for Left and Top and
            // ptHeightWidthChanged for Height and Width; a null or empty list creates no command.
            if ((compids != null) && (compids.Count > 0))
            {
                ResizeComponentCommand cmd = new ResizeComponentCommand(_PageViews.GetActivePageID(), compids, ptPositionChanged, ptHeightWidthChanged);
                TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
            }
        }

        /// <summary>
        /// Called when PageDesigner notify components where roatetd
        /// </summary>
        /// <param name="compids">List of components rotated</param>
        /// <param name="OldAngle">The angle before roation</param>
        /// <param name="NewAngle">The new angle</param>
        private void NotifiedByPageDesignerComponentRotate(PPCIDList compids, double OldAngle, double NewAngle)
        {
            // The command receives the angle before and the angle after rotation, together with
            // the active page; a null or empty list creates no command.
            if ((compids != null) && (compids.Count > 0))
            {
                RotateComponentCommand cmd = new RotateComponentCommand(_PageViews.GetActivePageID(), compids, OldAngle, NewAngle);
                TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
            }
        }

        /// <summary> 
        /// Called when net drag and drop on page is performed 
        /// </summary> 
        public void ep_OnCreateNetDragAndDrop(NetSPPacket np)
        {
            // TriggerCommand is handed over as a delegate, so commands the mediator builds go
            // through the same path; the old-style connection setting is read from the settings
            // manager on each drop.
            NetConnectionMediator.MediateNetConnection(_UIFacade, ComponentModelFacade.Singleton, TriggerCommand, np, Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser,_GSM.GetOldStyleConnections() );
        }

        /// <summary>
        /// Called from page designer to get communication info for a component
        /// </summary>
        /// <param name="ComponentID">The component to retrieve comm info from</param>
        public Sydefen.Definitions.Info.CommunicationInfo ep_OnGetSharedPropertyInfo(Sydefen.Definitions.IDs.PPCID ComponentID)
        {
            // A direct pass-through to the facade; no command is created and nothing is triggered.
            return ComponentModelFacade.Singleton.GetCommunicationInfo(ComponentID);
        }

        private bool _PageDesigner_OnTriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender ecs, Sydefen.Editor.Definitions.Commands.IEditorCommand cmd)
        {
            // The result of TriggerCommand is returned unchanged to the designer.
            bool bRet = TriggerCommand( ecs, cmd);            
            return bRet;
        }

        public void TriggerProgramSettingsValue(string sKey, object Value)
        {

            // Unknown keys are ignored; a value that Convert cannot turn into the required type
            // throws, and that exception reaches the caller.
            switch (sKey)
            {
                case "Common/PageManager/MaxPagesLoaded":
                    {
                        // Only updates _VisiblePageCount; no pages are loaded or unloaded here.
                        _VisiblePageCount = Convert.ToInt32(Value);
                        break;
                    }

                case "Common/AutoSave/Interval":
                    {
                        ComponentModelFacade.Singleton.SetAutosaveInterval(Convert.ToInt32(Value));
                        break;
                    }

                case "Common/AutoSave/Active":
                    {
                        // Active and SilentSaving are read as booleans, so true or "True"
                        // converts, while a string like "yes" throws a FormatException.
                        ComponentModelFacade.Singleton.ActivateAutosave(Convert.ToBoolean(Value));
                        break;
                    }

                case "Common/AutoSave/SilentSaving":
                    {
                        ComponentModelFacade.Singleton.SetSilentAutosave(Convert.ToBoolean(Value));
                        break;
                    }
            }
        }

        #endregion
    }
}
