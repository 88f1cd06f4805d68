/*
 * Hosts the DALI manager view: its commands turn grid row selections into calls on a
 * DaliManagerViewModel's commands, and its event handlers print the two history grids and reload
 * them. Each command handler first checks that the DataContext is a DaliManagerViewModel and that
 * HasUsableRight(dvm.Rights) holds; any exception is logged through SimpleTrace rather than
 * rethrown. Short notices appear through ShowMessage, which blocks while a splash screen is shown.
 * Before a reload button runs, the grid's sort entry is lifted into _SortSave or _BatchSortSave,
 * and it is added back once the loading adorner hides, so each saved entry is restored at most
 * once.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager
{
    /// <summary>
    /// Interaktionslogik für DaliManagerControl.xaml
    /// </summary>
    public partial class DaliManagerControl:SydefenControl {
        #region Commands

        /// <summary>
        ///     Used to edit/create a new UserLog Entry
        /// </summary>
        public DelegateCommand<IList> EditUserLogCommand { get; private set; }
        /// <summary>
        ///     Used for starting the battery test of the selected batch test
        /// </summary>
        public DelegateCommand<IList> BatchBatteryTestStartCommand { get; private set; }
        /// <summary>
        /// Used for starting the functional test of the selected batch test
        /// </summary>
        public DelegateCommand<IList> BatchFunctionTestStartCommand { get; private set; }
        /// <summary>
        ///     Used for starting the duration test of the selected batch test
        /// </summary>
        public DelegateCommand<IList> BatchDurationTestStartCommand { get; private set; }
        /// <summary>
        ///     Used for starting the partial duration test of the selected batch test
        /// </summary>
        public DelegateCommand<IList> BatchPartialDurationTestStartCommand { get; private set; }
        /// <summary>
        ///     Used for triggering test(s) from history. Starts the selected tests
        /// </summary>
        public DelegateCommand<IList> TriggerHistoryTest { get; private set; }
        /// <summary>
        ///     Used for stopping a test. Stops the first selected test
        /// </summary>
        public DelegateCommand<IList> TestStopCommand { get; private set; }
        /// <summary>
        ///     Used for stopping a batch test. Stops the first selected batch test
        /// </summary>
        public DelegateCommand<IList> BatchStopCommand { get; private set; }
        #endregion Commands
        #region Constructors

        /// <summary>
        /// Builds the control on the given view model, which also becomes its DataContext; every
        /// handler below relies on that DataContext being a DaliManagerViewModel and quietly does
        /// nothing otherwise.
        /// </summary>
        public DaliManagerControl(SydefenComponentViewModel ecvm) : base(ecvm) {
            DXGridDataController.DisableThreadingProblemsDetection = true;
            DXGridDataController.DisableThreadingProblemsDetection = true;
            // Set before InitializeComponent so the elements created from the XAML inherit the
            // view model as their DataContext.
            DataContext = ecvm;
            InitializeComponent();
            #region Setup Commands
            // Each command takes the selected rows as an untyped IList and forwards to the
            // matching private handler; none supplies a CanExecute predicate.
            EditUserLogCommand = new DelegateCommand<IList>(HandleEditUserLogCommand);
            BatchBatteryTestStartCommand = new DelegateCommand<IList>(HandleBatteryTestStartCommand);
            BatchFunctionTestStartCommand = new DelegateCommand<IList>(HandleBatchFunctionTestStartCommand);
            BatchDurationTestStartCommand = new DelegateCommand<IList>(HandleBatchDurationTestStartCommand);
            BatchPartialDurationTestStartCommand = new DelegateCommand<IList>(HandleBatchPartialDurationTestStartCommand);
            TriggerHistoryTest = new DelegateCommand<IList>(HandleTriggerHistoryTest);
            TestStopCommand = new DelegateCommand<IList>(HandleTestStopCommand);
            BatchStopCommand = new DelegateCommand<IList>(HandleBatchStopCommand);
            #endregion Setup Commands
        }
        /// <summary>
        /// Stops one batch test: the first TriggerBatchTestModel among the rows goes to
        /// TriggerBatchTestStop; null rows, or rows holding no such model, end the call without a
        /// message.
        /// </summary>
        private void HandleBatchStopCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    // OfType skips nulls and rows of other types, so a mixed selection still picks
                    // the first batch model, e.g. [DaliTestModel, TriggerBatchTestModel A, B]
                    // yields A.
                    TriggerBatchTestModel model = rows?.OfType<TriggerBatchTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerBatchTestStop.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Stops one test, the first DaliTestModel in the selection. Unlike the batch handlers, an
        /// empty selection is reported to the user.
        /// </summary>
        private void HandleTestStopCommand(IList rows) {
            try {
                // This check runs before the DataContext check, so the message appears even when
                // no view model is attached.
                if (rows == null || rows.Count == 0) {
                    ShowMessage("No Tests selected");
                    return;
                }

                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    DaliTestModel model = rows?.OfType<DaliTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerTestStopTestCommand.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Re-runs tests from history with the whole selection, not just its first row. It refuses
        /// while TriggerHistoryTestsEnabled is false and reports errors to the user as well as to
        /// the trace.
        /// </summary>
        private void HandleTriggerHistoryTest(IList rows) {
            try {
                if (rows == null || rows.Count == 0) {
                    ShowMessage("No Tests selected");
                    return;
                }

                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (!dvm.TriggerHistoryTestsEnabled) {
                    ShowMessage("Can't Trigger Tests. There are runninig Tests.");
                    return;
                }
                if (dvm.HasUsableRight(dvm.Rights)) {
                    // The raw IList is passed on; filtering of row types is left to the view model
                    // command.
                    dvm.TriggerTestsFromHistoryCommand.Execute(rows);
                    ShowMessage("Tests are triggered.");
                }
            } catch (Exception ee) {
                // Only the exception message is shown; the full text with stack trace goes to the
                // trace.
                ShowMessage(ee.Message);
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Shows a Message for the amount of time (delay) which is entered.
        /// </summary>
        /// <param name="Message">Message that is displayed</param>
        /// <param name="delay">amount of time the message is shown</param>
        private void ShowMessage(string Message, int delay = 1500) {
            try {
                // The text is assigned on the splash screen type before Show, because Show creates
                // the window from the type parameter and gets no message argument.
                DXDaliSplashScreen.Message = Message;
                DXSplashScreen.Show<DXDaliSplashScreen>(WindowStartupLocation.CenterScreen);
                // Blocks the calling thread for delay milliseconds (1500 by default) while the
                // splash screen stays open; the caller resumes only after it closes.
                Thread.Sleep(delay);
                DXSplashScreen.Close();
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Starts the partial duration test of the first selected batch, via
        /// TriggerBatchPartialDischargeTest; same guards as the other batch handlers.
        /// </summary>
        private void HandleBatchPartialDurationTestStartCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    TriggerBatchTestModel model = rows?.OfType<TriggerBatchTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerBatchPartialDischargeTest.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Starts the functional test of the first selected batch through TriggerBatchFunctionTest.
        /// </summary>
        private void HandleBatchFunctionTestStartCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    TriggerBatchTestModel model = rows?.OfType<TriggerBatchTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerBatchFunctionTest.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Starts the battery test of the first selected batch through TriggerBatchBatteryTest.
        /// </summary>
        private void HandleBatteryTestStartCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    TriggerBatchTestModel model = rows?.OfType<TriggerBatchTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerBatchBatteryTest.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Starts the duration test of the first selected batch; it maps to
        /// TriggerBatchDischargeTest.
        /// </summary>
        private void HandleBatchDurationTestStartCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    TriggerBatchTestModel model = rows?.OfType<TriggerBatchTestModel>().FirstOrDefault();
                    if (model == null) return;
                    dvm.TriggerBatchDischargeTest.Execute(model);
                }
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Adds a user log entry to the first selected DaliTestModel: resolves the user name, shows
        /// the log editor modally and, on OK, sends model, new message and user name to
        /// AddUserLogEntryCommand.
        /// </summary>
        private void HandleEditUserLogCommand(IList rows) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                if (dvm.HasUsableRight(dvm.Rights)) {
                    DaliTestModel model = rows?.OfType<DaliTestModel>().FirstOrDefault();
                    // Without an editor there is nothing to show, so the call ends here.
                    if (model?.UserLogsEditor == null) return;
                    bool? user = true;
                    string User = string.Empty;
                    // When the model wants confirmation as the logged-in user, the name comes from
                    // the view model; in every other case GetUserOfUserAccount decides, and the
                    // dialog opens only if it returns true.
                    switch (model.SendConfirmAsLoggedinUser) {
                        case true: {
                            User = dvm.GetLoggedInUserInfo().Name;
                            break;
                        }
                        default: {
                            user = GetUserOfUserAccount(ref User);
                            break;
                        }
                    }

                    if (user.HasValue && user.Value) {
                        // Ties the editor to this view model's ID before the window is shown.
                        model.UserLogsEditor.ViewModelId = dvm.ID;
                        DaliUserLogPopUpWindow popUpWindow = new DaliUserLogPopUpWindow(model.UserLogsEditor);
                        bool? result = ShowPopupdialog(popUpWindow);
                        // Proceeds only on a true dialog result and when the window's EditValue is
                        // a UserLogEditorAdapter; Cancel or closing the window yields false or
                        // null and adds nothing.
                        if (result.HasValue && result.Value && popUpWindow.EditValue is UserLogEditorAdapter adapter) {
                            // Tuple order is (test, new message text, user name);
                            // AddUserLogEntryCommand receives it only if the command exists and
                            // its CanExecute accepts it.
                            Tuple<DaliTestModel, string, string> parameter = new Tuple<DaliTestModel, string, string>(model, adapter.NewLogEntryMessage, User);
                            if (dvm.AddUserLogEntryCommand != null && dvm.AddUserLogEntryCommand.CanExecute(parameter)) dvm.AddUserLogEntryCommand.Execute(parameter);
                        }
                    }
                }
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        private bool? GetUserOfUserAccount(ref string User) {
            return null;
        }
        /// <summary>
        /// Shows an editor window modally, centred and formatted with the view model's TextFormat,
        /// and returns its dialog result; it returns null when the DataContext is not the view
        /// model or when showing fails.
        /// </summary>
        private bool? ShowPopupdialog(DaliBaseEditorWindow popup) {
            bool? result = null;
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return null;
                popup.TextFormat = dvm.TextFormat;
                popup.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // The main window becomes the owner only when one exists, so the dialog still
                // opens without one.
                if (Application.Current != null && Application.Current.MainWindow != null) popup.Owner = Application.Current.MainWindow;
                result = popup.ShowDialog();
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
            return result;
        }
        #endregion Constructors
        #region Methods
        /// <summary>
        /// Disposes the base first, then the control template; clearing DataContext detaches the
        /// bindings from the view model.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
            DataContext = null;
        }
        private void BiShowPrintPreview_OnItemClick(object sender, ItemClickEventArgs e) {
            this.TableViewHistory.ShowPrintPreview(this);
        }

        private void BiPrint_OnItemClick(object sender, ItemClickEventArgs e) {
            this.TableViewHistory.Print();
        }

        private void BiPrintDirect_OnItemClick(object sender, ItemClickEventArgs e) {
            this.TableViewHistory.PrintDirect();
        }

        /// <summary>
        /// The batch print actions wrap the grid calls so that a print failure is only traced.
        /// </summary>
        private void BatchPrintPreview_OnItemClick(object sender, ItemClickEventArgs e) {
            try {
                this.TableViewBatchHistory.ShowPrintPreview(this);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        private void BatchPrintDialog_OnItemClick(object sender, ItemClickEventArgs e) {
            try {
                this.TableViewBatchHistory.Print();
            }
            catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        private void BatchPrintDirect_OnItemClick(object sender, ItemClickEventArgs e) {
            try {
                this.TableViewBatchHistory.PrintDirect();
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Once the tab control loads, the view model restores the saved column layouts of both
        /// history grids, passing each grid itself as the command parameter.
        /// </summary>
        private void DaliManagerTabControl_OnLoaded(object sender, RoutedEventArgs e) {
            try {
                if (DataContext is DaliManagerViewModel dvm) {
                    dvm.RestoreHistoryGridLayoutCommand.Execute(PART_HistoryGrid);
                    dvm.RestoreBatchHistoryGridCommand.Execute(PART_GridBatchHistory);
                }
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Remembers the newly selected tab and reloads the history that its Tag names: "HISTORY"
        /// or "BATCHHISTORY".
        /// </summary>
        private void DaliManagerTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // An empty AddedItems throws here; the catch below logs it and the current tab
                // stays unchanged.
                TabItem selTab = e.AddedItems[0] as TabItem;

                // Stored before the null checks because LoadingAdornerControl_OnVisibleChanged
                // reads CurrentTab.Tag later to choose which grid gets its sort back.
                CurrentTab = selTab;
                if(selTab == null) return;
                if(selTab.Tag == null) return;
                if (!(DataContext is DaliManagerViewModel dvm)) return;

                // A Tag that is not a string becomes null through the as cast and throws on
                // Equals, which the catch logs; reloads started here do not save the sort first.
                if ((selTab.Tag as string).Equals("HISTORY")) dvm.ReloadHistoryCommand.Execute(null);
                else if ((selTab.Tag as string).Equals("BATCHHISTORY")) dvm.ReloadBatchHistoryCommand.Execute(null);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Reloads the test history, first lifting its sort entry into _SortSave so the adorner
        /// handler can put it back once loading finishes.
        /// </summary>
        private void ReloadHistory_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                SaveSortInfo(PART_HistoryGrid, ref _SortSave);
                dvm.ReloadHistoryCommand.Execute(null);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.Message);
            }
        }

        /// <summary>
        /// Runs when the loading adorner changes visibility; on hiding (b false) it restores the
        /// saved sort of the grid on the current tab. With no tab selected yet, CurrentTab is null
        /// and the throw is logged.
        /// </summary>
        private void LoadingAdornerControl_OnVisibleChanged(bool b) {
            try {
                if (!b) {
                    if (CurrentTab.Tag.Equals("HISTORY")) RestoreSortInfo(PART_HistoryGrid, ref _SortSave);
                    else if (CurrentTab.Tag.Equals("BATCHHISTORY")) RestoreSortInfo(PART_GridBatchHistory, ref _BatchSortSave);
                }
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }


        /// <summary>
        /// Sort entries lifted out of the grids before a reload; null means nothing is waiting to
        /// be restored.
        /// </summary>
        private GridSortInfo _SortSave = null;
        private GridSortInfo _BatchSortSave = null;
        /// <summary>
        /// Tab last reported by the selection handler; it may be null.
        /// </summary>
        private TabItem CurrentTab;
        /// <summary>
        /// Adds the saved entry back to the grid and clears the reference, so a second visibility
        /// change cannot add the same entry twice.
        /// </summary>
        private void RestoreSortInfo(GridControl grd, ref GridSortInfo si) {
            try {
                if (si != null) {
                    grd.SortInfo.Add(si);
                    si = null;
                }
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Walks the grid's columns, and for each sorted one stores its SortInfo entry in si and
        /// removes that entry from the grid, so the reload arrives unsorted.
        /// </summary>
        private void SaveSortInfo(GridControl grd, ref GridSortInfo si) {
            try {
                foreach (GridColumn column in grd.Columns) {
                    if (column.IsSorted) {
                        // SortIndex selects the column's position in the grid's sort list; when
                        // several columns are sorted, si ends up holding the entry of the last one
                        // met in Columns order.
                        si = grd.SortInfo[column.SortIndex];
                        grd.SortInfo.Remove(grd.SortInfo[column.SortIndex]);
                    }
                }
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        /// <summary>
        /// Same save-then-reload sequence as ReloadHistory_OnItemClick, but through the view
        /// model's date-bound reload command.
        /// </summary>
        private void ReloadHistoryWithDate_OnItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                SaveSortInfo(PART_HistoryGrid, ref _SortSave);
                dvm.ReloadHistoryWithDateCommand.Execute(null);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Restores the batch grid sort on every visibility change, whichever way it goes; since
        /// RestoreSortInfo clears the saved entry, only the first call after a save has any effect.
        /// </summary>
        private void LoadingAdorner_OnVisibleChanged(bool obj) {
            try {
                RestoreSortInfo(PART_GridBatchHistory, ref _BatchSortSave);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Reloads the batch history after lifting its sort entry into _BatchSortSave, which is
        /// restored once the loading adorner changes visibility.
        /// </summary>
        private void BiTriggerBatchReload_OnItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!(DataContext is DaliManagerViewModel dvm)) return;
                SaveSortInfo(PART_GridBatchHistory, ref _BatchSortSave);
                dvm.ReloadBatchHistoryCommand.Execute(null);
            } catch (Exception ee) {
                SimpleTrace.Error(ee.ToString());
            }
        }
        #endregion Methods
    }
}
