/*
 * Backs a WPF test-management view for DALI devices. User actions arrive through DelegateCommands
 * whose handlers each build a DaliManagerCommandPacket with this view model's ID and a requested
 * action, then pass it to the component model. Replies come back through
 * DataReceivedFromComponentModel, which reads DaliManagerTcdp packets and, by packet type, refills
 * the history, batch-history, pending and trigger collections the view binds to. Reload commands
 * set IsBusy and start a one-shot 30-second timer, and the history handlers clear that state when
 * data arrives. InitStaticProperties sets up the timer and the log-entry command, AfterLoad
 * supplies the grid layout file paths, and Dispose detaches the static culture-change handler.
 */
#region using System
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
#endregion using System

#region using Devexpress
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Grid;
#endregion using Devexpress

#region using Sydefen

using Sydefen.Components.Resources;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.GreenYellow;
using Sydefen.Definitions.Server;
using Sydefen.Facades;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils;
using Sydefen.Layer.Communication.Definitions;


#endregion using Sydefen

#region using WEB
using Sydefen.ComponentModel.Facade;
#endregion using WEB


namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
    public class DaliManagerViewModel
        : SydefenVisibleComponentViewModel
    {
        #region Properties

        /// <summary>
        /// Each of the four batch-start commands takes a trigger row and sends that row's Group as
        /// the packet parameter. They differ only in the requested action.
        /// </summary>
        private readonly DelegateCommand<TriggerBatchTestModel> _TriggerBatchBatteryTest;
        public ICommand TriggerBatchBatteryTest
        {
            get
            {
                return _TriggerBatchBatteryTest;
            }
        }

        private readonly DelegateCommand<TriggerBatchTestModel> _TriggerBatchFunctionTest;
        public ICommand TriggerBatchFunctionTest
        {
            get
            {
                return _TriggerBatchFunctionTest;
            }
        }

        private readonly DelegateCommand<TriggerBatchTestModel> _TriggerBatchDischargeTest;
        public ICommand TriggerBatchDischargeTest
        {
            get
            {
                return _TriggerBatchDischargeTest;
            }
        }

        private readonly DelegateCommand<TriggerBatchTestModel> _TriggerBatchPartialDischargeTest;
        public ICommand TriggerBatchPartialDischargeTest
        {
            get
            {
                return _TriggerBatchPartialDischargeTest;
            }
        }

        /// <summary>
        /// Reloads the whole test history. The handler sends MinValue for both bounds, the same
        /// pair the dated variant falls back to when a date is missing.
        /// </summary>
        private readonly DelegateCommand<object> _ReloadHistoryCommand;
        public ICommand ReloadHistoryCommand
        {
            get
            {
                return _ReloadHistoryCommand;
            }
        }

        /// <summary>
        /// Reloads history limited to FromDate and ToDate, which HandleHistoryTestList also moves
        /// to fit the received records.
        /// </summary>
        private readonly DelegateCommand<object> _ReloadHistoryWithDateCommand;
        public ICommand ReloadHistoryWithDateCommand
        {
            get
            {
                return _ReloadHistoryWithDateCommand;
            }
        }

        /// <summary>
        /// Takes the grid's selected rows. Its CanExecute returns TriggerHistoryTestsEnabled, so it
        /// is refused while the model reports a running batch.
        /// </summary>
        private readonly DelegateCommand<IList> _TriggerTestsFromHistoryCommand;
        public ICommand TriggerTestsFromHistoryCommand
        {
            get
            {
                return _TriggerTestsFromHistoryCommand;
            }
        }

        /// <summary>
        /// Reloads all batch history with MinValue for both bounds. The dated variant uses
        /// BatchFromDate and BatchToDate instead.
        /// </summary>
        private readonly DelegateCommand<object> _ReloadBatchHistoryCommand;
        public ICommand ReloadBatchHistoryCommand
        {
            get
            {
                return _ReloadBatchHistoryCommand;
            }
        }

        private readonly DelegateCommand<object> _ReloadBatchHistoryCommandWithDate;
        public ICommand ReloadBatchHistoryCommandWithDate
        {
            get
            {
                return _ReloadBatchHistoryCommandWithDate;
            }
        }

        /// <summary>
        /// Created in InitStaticProperties rather than the constructor and set to null in Dispose,
        /// so it is null outside that span. The tuple carries the test row, the user name and the
        /// comment text.
        /// </summary>
        public DelegateCommand<Tuple<DaliTestModel, string, string>> AddUserLogEntryCommand { get; private set; }

        /// <summary>
        /// The all-device commands ignore their parameter. Each sends a packet holding only a
        /// requested action, through SendAllTestCommandToModel.
        /// </summary>
        private readonly DelegateCommand<object> _TriggerBattTestAllCommand;
        public ICommand TriggerBattTestAllCommand
        {
            get
            {
                return _TriggerBattTestAllCommand;
            }
        }

        private readonly DelegateCommand<object> _TriggerFunctionTestAllCommand;
        public ICommand TriggerFunctionTestAllCommand
        {
            get
            {
                return _TriggerFunctionTestAllCommand;
            }
        }

        private readonly DelegateCommand<object> _TriggerDischargeTestAllCommand;
        public ICommand TriggerDischargeTestAllCommand
        {
            get
            {
                return _TriggerDischargeTestAllCommand;
            }
        }

        private readonly DelegateCommand<object> _TriggerPartialDischargeTestAllCommand;
        public ICommand TriggerPartialDischargeTestAllCommand
        {
            get
            {
                return _TriggerPartialDischargeTestAllCommand;
            }
        }

        /// <summary>
        /// Starts as the US pattern and is replaced by SetDateSettingsDisplayFormat for the en-au
        /// and de-de cultures. Any other culture keeps whatever value was last set.
        /// </summary>
        string _DateEditDisplayFormat = "MM/dd/yyyy";
        public string DateEditDisplayFormat
        {
            get
            {
                return _DateEditDisplayFormat;
            }
            set
            {
                _DateEditDisplayFormat = value;
                OnPropertyChanged("DateEditDisplayFormat");
            }
        }

        /// <summary>
        /// The save/restore pairs store the DevExpress layout of the history, batch-history and
        /// pending grids as XML. The file paths are built in AfterLoad.
        /// </summary>
        private readonly DelegateCommand<GridControl> _SaveHistoryGridLayoutCommand;
        public ICommand SaveHistoryGridLayoutCommand
        {
            get
            {
                return _SaveHistoryGridLayoutCommand;
            }
        }

        private readonly DelegateCommand<GridControl> _RestoreHistoryGridLayoutCommand;
        public ICommand RestoreHistoryGridLayoutCommand
        {
            get
            {
                return _RestoreHistoryGridLayoutCommand;
            }
        }

        private readonly DelegateCommand<GridControl> _RestoreBatchHistoryGridCommand;
        public ICommand RestoreBatchHistoryGridCommand
        {
            get
            {
                return _RestoreBatchHistoryGridCommand;
            }
        }

        private readonly DelegateCommand<GridControl> _SaveBatchHistoryGridCommand;
        public ICommand SaveBatchHistoryGridCommand
        {
            get
            {
                return _SaveBatchHistoryGridCommand;
            }
        }

        private readonly DelegateCommand<GridControl> _SavePendingGridLayoutCommand;
        public ICommand SavePendingGridLayoutCommand
        {
            get
            {
                return _SavePendingGridLayoutCommand;
            }
        }

        private readonly DelegateCommand<GridControl> _RestorePendingGridLayoutCommand;
        public ICommand RestorePendingGridLayoutCommand
        {
            get
            {
                return _RestorePendingGridLayoutCommand;
            }
        }

        /// <summary>
        /// Stops every running test with a packet that has no parameter. The two commands below
        /// stop a single test or a single batch group.
        /// </summary>
        private readonly DelegateCommand<object> _TriggerStopAllTestCommand;
        public ICommand TriggerStopAllTestCommand
        {
            get
            {
                return _TriggerStopAllTestCommand;
            }
        }

        private readonly DelegateCommand<DaliTestModel> _TriggerTestStopTestCommand;
        public ICommand TriggerTestStopTestCommand
        {
            get
            {
                return _TriggerTestStopTestCommand;
            }
        }

        private readonly DelegateCommand<TriggerBatchTestModel> _TriggerBatchTestStop;
        public ICommand TriggerBatchTestStop
        {
            get
            {
                return _TriggerBatchTestStop;
            }
        }



        int _SelectedTabIndex;
        public int SelectedTabIndex
        {
            get
            {
                return _SelectedTabIndex;
            }
            set
            {
                _SelectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }

        /// <summary>
        /// Both history bounds start at construction time. HandleHistoryTestList later overwrites
        /// them to span the received finished tests, so a following dated reload uses that span
        /// unless the user edits it.
        /// </summary>
        DateTime? _FromDate = DateTime.Now;
        public DateTime? FromDate
        {
            get
            {
                return _FromDate;
            }
            set
            {
                _FromDate = value;
                OnPropertyChanged("FromDate");
            }
        }

        DateTime? _ToDate = DateTime.Now;
        public DateTime? ToDate
        {
            get
            {
                return _ToDate;
            }
            set
            {
                _ToDate = value;
                OnPropertyChanged("ToDate");
            }
        }

        /// <summary>
        /// The batch bounds are never changed by incoming data. They go to the model exactly as the
        /// user left them, time of day included.
        /// </summary>
        DateTime? _BatchFromDate = DateTime.Now;
        public DateTime? BatchFromDate
        {
            get
            {
                return _BatchFromDate;
            }
            set
            {
                _BatchFromDate = value;
                OnPropertyChanged("BatchFromDate");
            }
        }

        DateTime? _BatchToDate = DateTime.Now;
        public DateTime? BatchToDate
        {
            get
            {
                return _BatchToDate;
            }
            set
            {
                _BatchToDate = value;
                OnPropertyChanged("BatchToDate");
            }
        }


        /// <summary>
        /// The layout paths stay empty until AfterLoad fills them. File.Exists returns false for an
        /// empty path, so a restore before then does nothing.
        /// </summary>
        string _HistoryGridLayoutFile = string.Empty;
        string _BatchHistoryGridLayoutFile = string.Empty;
        string _PendingGridLayoutFile = string.Empty;

        /// <summary>
        /// Each reload command sets this flag. It is cleared by the matching data handler or by
        /// busyResetTimer after 30 seconds, whichever comes first.
        /// </summary>
        bool _IsBusy;
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// A one-shot fallback that clears IsBusy when no reply arrives. Its interval, AutoReset
        /// setting and Elapsed handler are assigned only in InitBusyResetTimer.
        /// </summary>
        System.Timers.Timer busyResetTimer = new System.Timers.Timer();


        /// <summary>
        /// Holds the inverse of State.BatchRunning from the latest packet that carried a State. It
        /// stays false until such a packet arrives.
        /// </summary>
        bool _TriggerHistoryTestsEnabled = false;
        public bool TriggerHistoryTestsEnabled
        {
            get
            {
                return _TriggerHistoryTestsEnabled;
            }
            set
            {
                _TriggerHistoryTestsEnabled = value;
                OnPropertyChanged("TriggerHistoryTestsEnabled");
            }
        }

        public bool BitsVisible
        {
            get
            {
                return _BitsVisible;
            }
            set
            {
                _BitsVisible = value;
                OnPropertyChanged("BitsVisible");
            }
        }

        /// <summary>
        /// These collections are readonly, so the view binds to the same instances for the view
        /// model's lifetime. The handlers clear and refill them in place rather than replacing
        /// them.
        /// </summary>
        private readonly ObservableCollection<DaliTestModel> _PendingTestList = new ObservableCollection<DaliTestModel>();

        private readonly ObservableCollection<DaliTestModel> _FailedTestList = new ObservableCollection<DaliTestModel>();

        private readonly ObservableCollection<DaliTestModel> _PassedTestList = new ObservableCollection<DaliTestModel>();

        private readonly ObservableCollection<TriggerBatchTestModel> _TriggerTestList = new ObservableCollection<TriggerBatchTestModel>();

        private readonly RangeBatchHistoryModelCollection _BatchHistoryList = new RangeBatchHistoryModelCollection();

        private readonly RangeDaliTestModelColllection _HistoryTestList = new RangeDaliTestModelColllection();

        Sydefen.Definitions.Dali.DaliChannelList DaliDeviceList;

        public ObservableCollection<DaliTestModel> PendingTestList
        {
            get
            {
                return _PendingTestList;
            }
        }

        public ObservableCollection<DaliTestModel> FailedTestList
        {
            get
            {
                return _FailedTestList;
            }
        }

        public ObservableCollection<DaliTestModel> PassedTestList
        {
            get
            {
                return _PassedTestList;
            }
        }

        /// <summary>
        /// Holds one row per channel-group byte from the model. Each row supplies the Group that
        /// the batch start and stop commands send.
        /// </summary>
        public ObservableCollection<TriggerBatchTestModel> TriggerTestList
        {
            get
            {
                return _TriggerTestList;
            }
        }

        /// <summary>
        /// Refilled by HandleBatchHistory, which runs on a task started in
        /// DataReceivedFromComponentModel rather than on the thread that received the packet.
        /// </summary>
        public RangeBatchHistoryModelCollection BatchHistoryList
        {
            get
            {
                return _BatchHistoryList;
            }
        }

        #endregion Properties
        #region Constructor
        /// <summary>
        /// Applies the culture's date format first, then wires each command to its handler. Only
        /// TriggerTestsFromHistory gets a CanExecute check; AddUserLogEntryCommand and the busy
        /// timer are left to InitStaticProperties.
        /// </summary>
        public DaliManagerViewModel()
        {
            SetDateSettingsDisplayFormat();


            _ReloadHistoryCommand = new DelegateCommand<object>(HandleReloadHistoryCommand);
            _ReloadHistoryWithDateCommand = new DelegateCommand<object>(HandleReloadHistoryWithDateCommand);
            _TriggerBatchBatteryTest = new DelegateCommand<TriggerBatchTestModel>(HandleTriggerBatchBatteryTest);
            _TriggerBatchDischargeTest = new DelegateCommand<TriggerBatchTestModel>(HandleTriggerBatchDischargeTest);
            _TriggerBatchFunctionTest = new DelegateCommand<TriggerBatchTestModel>(HandleTriggerBatchFunctionTest);
            _TriggerBatchPartialDischargeTest = new DelegateCommand<TriggerBatchTestModel>(HandleTriggerBatchPartialDischargeTest);
            _TriggerTestStopTestCommand = new DelegateCommand<DaliTestModel>(HandleTriggerStopTest);
            _TriggerTestsFromHistoryCommand = new DelegateCommand<IList>(HandleTriggerTestsFromHistory, TriggerTestsFromHistoryCanExecute);

            _ReloadBatchHistoryCommand = new DelegateCommand<object>(HandleReloadBatchHistoryCommand);
            _ReloadBatchHistoryCommandWithDate = new DelegateCommand<object>(HandleReloadBatchHistoryCommandWithDate);

            _TriggerBattTestAllCommand = new DelegateCommand<object>(HandleTriggerBattTestAllCommand);
            _TriggerFunctionTestAllCommand = new DelegateCommand<object>(HandleTriggerFunctionTestAllCommand);
            _TriggerDischargeTestAllCommand = new DelegateCommand<object>(HandleTriggerDischargeTestAllCommand);
            _TriggerPartialDischargeTestAllCommand = new DelegateCommand<object>(HandleTriggerPartialDischargeTestAllCommand);
            _TriggerStopAllTestCommand = new DelegateCommand<object>(HandleTriggerStopAllTestCommand);

            _SaveHistoryGridLayoutCommand = new DelegateCommand<GridControl>(HandleSaveHistoryGridLayoutCommand);
            _RestoreHistoryGridLayoutCommand = new DelegateCommand<GridControl>(HandleRestoreHistoryGridLayoutCommand);

            _SaveBatchHistoryGridCommand = new DelegateCommand<GridControl>(HandleSaveBatchHistoryGridCommand);
            _RestoreBatchHistoryGridCommand = new DelegateCommand<GridControl>(HandleBatchRestoreHistoryGridCommand);

            _SavePendingGridLayoutCommand = new DelegateCommand<GridControl>(HandleSavePendingGridLayoutCommand);
            _RestorePendingGridLayoutCommand = new DelegateCommand<GridControl>(HandleRestorePendingGridLayoutCommand);
            _TriggerBatchTestStop = new DelegateCommand<TriggerBatchTestModel>(HandleBatchTestStop);
            // The handler is attached to a static event, so the event keeps this instance
            // reachable until Dispose detaches it.
            TranslatorDictionary.OnLanguageChanged += new TranslatorDictionary.LanguageChangedDelegate(TranslatorDictionary_OnLanguageChanged);
        }

        /// <summary>
        /// Raised by TranslatorDictionary on each culture change. Its only effect is to refresh the
        /// date format.
        /// </summary>
        private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
        {
            SetDateSettingsDisplayFormat();
        }

        /// <summary>
        /// Lower-cases the culture code before matching, so "DE-de" selects dd.MM.yyyy. Unlisted
        /// codes reach the default branch and leave DateEditDisplayFormat unchanged.
        /// </summary>
        private void SetDateSettingsDisplayFormat()
        {
            string sCurrentCultureCode = TranslatorDictionary.CurrentCultureCode;
            switch (sCurrentCultureCode.ToLower())
            {
                case "en-us":
                    {
                        DateEditDisplayFormat = "MM/dd/yyyy";
                        break;
                    }
                case "en-au":
                    {
                        DateEditDisplayFormat = "dd/MM/yyyy";
                        break;
                    }
                case "de-de":
                    {
                        DateEditDisplayFormat = "dd.MM.yyyy";
                        break;
                    }
                default:
                    break;
            }
            // Raises change notices for FromDate and ToDate so the history date editors redraw
            // under the new format. The batch date properties are not notified here.
            OnPropertyChanged("FromDate");
            OnPropertyChanged("ToDate");
        }

        /// <summary>
        /// Returns without sending when no row is passed. Otherwise it sends StopBatchOfTest with
        /// the row's Group, the same value the batch start commands send.
        /// </summary>
        private void HandleBatchTestStop(TriggerBatchTestModel batchTestModel)
        {
            try
            {
                if (batchTestModel == null)
                    return;
                var pkg = new DaliManagerCommandPacket(ID);
                pkg.RequestedAction = DaliManagerActionRequests.StopBatchOfTest;
                pkg.Parameter = batchTestModel.Group;
                SendCommandToModel(pkg);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the pending grid's layout to the path built in AfterLoad. Any error from the grid
        /// or the file system is logged and dropped.
        /// </summary>
        private void HandleSavePendingGridLayoutCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                grid.SaveLayoutToXml(_PendingGridLayoutFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        bool _BitsVisible = false;

        /// <summary>
        /// Restores only when the layout file exists, so a grid with no saved file keeps its
        /// default layout.
        /// </summary>
        private void HandleRestorePendingGridLayoutCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                if (File.Exists(_PendingGridLayoutFile))
                {
                    grid.RestoreLayoutFromXml(_PendingGridLayoutFile);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }



        /// <summary>
        /// Same pattern as the pending grid, using the batch-history layout file.
        /// </summary>
        private void HandleSaveBatchHistoryGridCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                grid.SaveLayoutToXml(_BatchHistoryGridLayoutFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Skips the restore when no batch-history layout file has been saved yet.
        /// </summary>
        private void HandleBatchRestoreHistoryGridCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                if (File.Exists(_BatchHistoryGridLayoutFile))
                {
                    grid.RestoreLayoutFromXml(_BatchHistoryGridLayoutFile);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Skips the restore when no history layout file has been saved yet.
        /// </summary>
        private void HandleRestoreHistoryGridLayoutCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                if (File.Exists(_HistoryGridLayoutFile))
                {
                    grid.RestoreLayoutFromXml(_HistoryGridLayoutFile);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Overwrites the history layout file with the grid's current column setup.
        /// </summary>
        private void HandleSaveHistoryGridLayoutCommand(GridControl grid)
        {
            try
            {
                if (grid == null)
                    return;
                grid.SaveLayoutToXml(_HistoryGridLayoutFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The start-all and stop-all handlers differ only in the action passed to
        /// SendAllTestCommandToModel.
        /// </summary>
        private void HandleTriggerStopAllTestCommand(object param)
        {
            SendAllTestCommandToModel(DaliManagerActionRequests.StopAllTests);
        }

        private void HandleTriggerPartialDischargeTestAllCommand(object param)
        {
            SendAllTestCommandToModel(DaliManagerActionRequests.StartAllTests_PartialDischarge);
        }

        private void HandleTriggerDischargeTestAllCommand(object param)
        {
            SendAllTestCommandToModel(DaliManagerActionRequests.StartAllTests_Discharge);
        }

        private void HandleTriggerFunctionTestAllCommand(object param)
        {
            SendAllTestCommandToModel(DaliManagerActionRequests.StartAllTests_Function);
        }

        private void HandleTriggerBattTestAllCommand(object param)
        {
            SendAllTestCommandToModel(DaliManagerActionRequests.StartAllTests_Batterie);
        }
        /// <summary>
        /// Builds a packet with just this view model's ID and the requested action, leaving
        /// Parameter unset, and sends it. Failures are logged.
        /// </summary>
        private void SendAllTestCommandToModel(DaliManagerActionRequests Request)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = Request;
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Ignores the selected rows. The answer rests only on TriggerHistoryTestsEnabled.
        /// </summary>
        private bool TriggerTestsFromHistoryCanExecute(IList r)
        {
            return this.TriggerHistoryTestsEnabled;
        }

        /// <summary>
        /// Starts the busy timer before raising IsBusy. Both bounds are sent as MinValue, the same
        /// pair the dated reload sends when a bound is missing.
        /// </summary>
        private void HandleReloadBatchHistoryCommand(object param)
        {
            try
            {
                this.busyResetTimer.Start();
                this.IsBusy = true;
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.ReloadBatchHistory;
                packet.Parameter = DateTime.MinValue;
                packet.Parameter2 = DateTime.MinValue;
                this.SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void HandleReloadBatchHistoryCommandWithDate(object param)
        {
            try
            {
                this.busyResetTimer.Start();
                this.IsBusy = true;
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.ReloadBatchHistory; ;
                // Both batch dates are required; if either is null, both bounds fall back to
                // MinValue. Otherwise the nullable values go into the packet as they are, not
                // passed through StartOfDay and EndOfDay as the history reload does.
                if (this.BatchFromDate == null || this.BatchToDate == null)
                {
                    packet.Parameter = DateTime.MinValue;
                    packet.Parameter2 = DateTime.MinValue;
                }
                else
                {
                    packet.Parameter = this.BatchFromDate;
                    packet.Parameter2 = this.BatchToDate;
                }
                this.SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Turns the selected rows into one DaliTestInfo per distinct device ID and test type, so
        /// repeated history entries for a test start it once. Example: two rows for device 5
        /// function test and one for device 5 duration test form two keys and send two entries.
        /// </summary>
        private void HandleTriggerTestsFromHistory(IList rows)
        {
            try
            {
                if (rows == null)
                    return;
                DaliTestInfoList DaliTestSelectedInfoList = new DaliTestInfoList();

                // OfType drops null items and any row that is not a DaliTestModel before grouping.
                var grouped =
                    from row in rows.OfType<DaliTestModel>()
                    group row by new { row.ID, row.TestType };

                DaliTestSelectedInfoList.AddRange(
                grouped.Select(groupedRow => groupedRow.FirstOrDefault())
                       .Where(daliTestModel => daliTestModel != null)
                       .Select(daliTestModel => new DaliTestInfo()
                       {
                           DeviceId = daliTestModel.ID,
                           TestType = daliTestModel.TestType,
                       }));

                // Nothing is sent when the selection yields no entries, such as an empty list or
                // one with no DaliTestModel rows.
                if (DaliTestSelectedInfoList.Count > 0)
                {
                    DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                    packet.RequestedAction = DaliManagerActionRequests.StartTestsFromHistory;
                    packet.Parameter = DaliTestSelectedInfoList;
                    SendCommandToModel(packet);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Full-history reload. It sets up the busy state the same way the batch reload does.
        /// </summary>
        private void HandleReloadHistoryCommand(object param)
        {
            try
            {
                this.busyResetTimer.Start();
                this.IsBusy = true;
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.ReloadHistory;
                packet.Parameter = DateTime.MinValue;
                packet.Parameter2 = DateTime.MinValue;
                this.SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Both history dates are required; if either is null, the request uses MinValue bounds,
        /// the full-history form. Otherwise FromDate goes through StartOfDay and ToDate through
        /// EndOfDay before sending.
        /// </summary>
        private void HandleReloadHistoryWithDateCommand(object param)
        {
            try
            {
                this.busyResetTimer.Start();
                this.IsBusy = true;
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.ReloadHistory;
                if (this.FromDate == null || this.ToDate == null)
                {
                    packet.Parameter = DateTime.MinValue;
                    packet.Parameter2 = DateTime.MinValue;
                }
                else
                {
                    packet.Parameter = FromDate.Value.StartOfDay();
                    packet.Parameter2 = ToDate.Value.EndOfDay();
                }
                this.SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Names the test to stop with a text key rather than an ID: gateway name, '#', device
        /// name, then the address in parentheses. Example: GatewayName "GW1", Name "Exit 3" and
        /// Address 12 give "GW1#Exit 3 (12)". A null row ends in the catch block and is only
        /// logged.
        /// </summary>
        private void HandleTriggerStopTest(DaliTestModel param)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.TriggerStopTest;
                packet.Parameter = string.Format("{0}#{1} ({2})", param.GatewayName, param.Name, param.Address);
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The four batch-start handlers send their action with the row's Group as parameter. None
        /// checks for a null row, so a null ends in the catch block and is logged.
        /// </summary>
        private void HandleTriggerBatchPartialDischargeTest(TriggerBatchTestModel param)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.StartBatchOfTest_PartialDischarge;
                packet.Parameter = param.Group;
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void HandleTriggerBatchFunctionTest(TriggerBatchTestModel param)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.StartBatchOfTest_Function;
                packet.Parameter = param.Group;
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void HandleTriggerBatchDischargeTest(TriggerBatchTestModel param)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.StartBatchOfTest_Discharge;
                packet.Parameter = param.Group;
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void HandleTriggerBatchBatteryTest(TriggerBatchTestModel param)
        {
            try
            {
                DaliManagerCommandPacket packet = new DaliManagerCommandPacket(this.ID);
                packet.RequestedAction = DaliManagerActionRequests.StartBatchOfTest_Battery;
                packet.Parameter = param.Group;
                SendCommandToModel(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Runs the base initialisation, then configures the busy timer and creates
        /// AddUserLogEntryCommand. The reload commands rely on the timer having its interval and
        /// Elapsed handler by the time they start it.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            InitBusyResetTimer();

            AddUserLogEntryCommand = new DelegateCommand<Tuple<DaliTestModel, string, string>>(HandleAddUserLogEntry);

        }



        /// <summary>
        /// With AutoReset off, each Start fires Elapsed at most once, 30000 ms (30 s) later, and
        /// that clears IsBusy. The data handlers stop the timer earlier when a reply arrives.
        /// </summary>
        private void InitBusyResetTimer()
        {
            this.busyResetTimer.AutoReset = false;
            this.busyResetTimer.Interval = 30000;
            this.busyResetTimer.Elapsed += (sender, e) => IsBusy = false;
        }

        /// <summary>
        /// Builds one layout file per grid under the solution path. Each name carries this view
        /// model's ID so every instance keeps its own layouts. Example: solution path P and ID 7
        /// give P\HistoryGridLayout-7.xml.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            _HistoryGridLayoutFile = string.Format(@"{0}\{1}-{2}.xml", this.GetSolutionPath(), "HistoryGridLayout", this.ID);
            _BatchHistoryGridLayoutFile = string.Format(@"{0}\{1}-{2}.xml", this.GetSolutionPath(), "BatchHistoryGridLayout", this.ID);
            _PendingGridLayoutFile = string.Format(@"{0}\{1}-{2}.xml", this.GetSolutionPath(), "PendingGridLayoutFile", this.ID);
        }

        public RangeDaliTestModelColllection HistoryTestList
        {
            get
            {
                return _HistoryTestList;
            }
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Acts only on DaliManagerTcdp packets; others go to the base and nothing else. PacketType
        /// chooses the refresh: History refills the history list, BatchHistory refills batch
        /// history on a task, and any other type refreshes pending tests, trigger groups and batch
        /// history together.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                DaliManagerTcdp val = value as DaliManagerTcdp;

                if (val != null)
                {
                    // A packet without State leaves TriggerHistoryTestsEnabled as it was.
                    if (val.State != null)
                    {
                        TriggerHistoryTestsEnabled = !val.State.BatchRunning;
                    }

                    // The declared type of History decides which HandleHistoryTestList overload
                    // runs. Only the DaliDBRecord overload clears IsBusy and stops the timer.
                    if (val.PacketType == DaliManagerDataPacketType.History)
                    {
                        //Populate History
                        HandleHistoryTestList(val.History);

                    }
                    else if (val.PacketType == DaliManagerDataPacketType.BatchHistory)
                    {
                        //Populate Batch History
                        Task taskBatchHistory = Task.Factory.StartNew(() =>
                        {
                            // Started with Task.Factory.StartNew and not awaited, so this method
                            // returns before the batch list is refilled.
                            HandleBatchHistory(val.BatchHistory);
                        });

                    }
                    else
                    {
                        //Populate Pending
                        HandlePendingTestList(val.DaliDeviceDataList);

                        //Populate Triggers
                        HandleTriggerList(val.ChannelGroups);

                        //Populate Batch History
                        Task taskBatchHistory2 = Task.Factory.StartNew(() =>
                        {
                            // The pending and trigger lists are refilled first, in order, on this
                            // thread. An exception from either jumps to the catch below and skips
                            // this task and the steps after it.
                            HandleBatchHistory(val.BatchHistory);
                        });
                        HandleDaliDeviceDataList(val.DaliDeviceDataList);

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void HandleDaliDeviceDataList(List<Sydefen.Definitions.Dali.DaliDeviceToDisplayData> DeviceDataList)
        {

        }

        /// <summary>
        /// A null list returns without touching the existing rows. The finally block still clears
        /// IsBusy and stops the timer, so any batch-history reply ends the busy state.
        /// </summary>
        private void HandleBatchHistory(List<DaliDbBatchRecord> BatchRecordList)
        {
            try
            {
                //Populate Batch History
                if (BatchRecordList == null)
                    return;
                BatchHistoryList.Clear();
                BatchHistoryList.AddRange(BatchRecordList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                IsBusy = false;
                busyResetTimer.Stop();
            }
        }
        /// <summary>
        /// Flattens each device's DeviceHistory values into test models paired with that device.
        /// This overload clears and refills HistoryTestList but leaves IsBusy and the timer alone.
        /// It has no try block, so errors reach the caller's catch.
        /// </summary>
        private void HandleHistoryTestList(List<DaliDeviceToDisplayData> DeviceDataList)
        {
            HistoryTestList.Clear();
            foreach (DaliDeviceToDisplayData ddtdd in DeviceDataList)
            {
                foreach (var record in ddtdd.DeviceHistory.Values)
                {
                    DaliTestModel model = DaliTestModel.Import(record, ddtdd.DaliDevice);
                    HistoryTestList.Add(model);
                }
            }
        }

        /// <summary>
        /// Keeps only finished tests, those whose FinishedTimeStamp is not MinValue, and moves the
        /// date pickers to span them. The filter reads FinishedTimeStamp, but the span is taken
        /// from StartedTimeStamp.
        /// </summary>
        private void HandleHistoryTestList(List<DaliDBRecord> HistoryList)
        {
            try
            {
                HistoryTestList.Clear();
                var finishedTests = HistoryList.Where(x => x.Result.FinishedTimeStamp != DateTime.MinValue).ToList();
                // With no finished tests, the list stays empty and FromDate and ToDate keep their
                // values.
                if (finishedTests.Any())
                {
                    HistoryTestList.AddRange(finishedTests);
                    // Example: tests started Monday 14:00 and Wednesday 09:30 set ToDate from the
                    // Wednesday start through EndOfDay and FromDate from the Monday start through
                    // StartOfDay. ToDate is assigned before FromDate.
                    ToDate = finishedTests.Max(x => x.StartedTimeStamp.EndOfDay());
                    FromDate = finishedTests.Min(x => x.StartedTimeStamp.StartOfDay());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                IsBusy = false;
                busyResetTimer.Stop();
            }
        }

        /// <summary>
        /// Adds one model per device whose IsRunningTest is set, rebuilt from scratch on each
        /// non-history packet. There is no try block, so a throw here lands in
        /// DataReceivedFromComponentModel's catch and skips the trigger and batch-history refresh.
        /// </summary>
        private void HandlePendingTestList(List<DaliDeviceToDisplayData> DeviceDataList)
        {

            _PendingTestList.Clear();
            foreach (DaliDeviceToDisplayData devicedata in DeviceDataList)
            {
                if (devicedata.DaliDevice.IsRunningTest)
                {
                    DaliTestModel dtm = DaliTestModel.Import(devicedata.DaliDevice);
                    _PendingTestList.Add(dtm);
                }
            }
        }

        /// <summary>
        /// Adds three models per device in battery, duration, function order, from the last failed
        /// records GetPassedAndFailedList chose. A slot it left unset is still passed to Import.
        /// </summary>
        private void HandleFailedTestList(DaliLastTestList daliLastTestList)
        {
            FailedTestList.Clear();

            foreach (DaliLastTest lt in daliLastTestList)
            {
                DaliTestModel dtm = DaliTestModel.Import(lt.LastBattTestFailed, lt.DaliDevice);
                FailedTestList.Add(dtm);

                dtm = DaliTestModel.Import(lt.LastDurTestFailed, lt.DaliDevice);
                FailedTestList.Add(dtm);

                dtm = DaliTestModel.Import(lt.LastFtTestFailed, lt.DaliDevice);
                FailedTestList.Add(dtm);
            }
        }

        /// <summary>
        /// Mirrors the failed list with the last passed records, in the same battery, duration,
        /// function order and with three models per device.
        /// </summary>
        private void HandlePassedTestList(DaliLastTestList daliLastTestList)
        {
            PassedTestList.Clear();

            foreach (DaliLastTest lt in daliLastTestList)
            {
                DaliTestModel dtm = DaliTestModel.Import(lt.LastBattTestPassed, lt.DaliDevice);
                PassedTestList.Add(dtm);

                dtm = DaliTestModel.Import(lt.LastDurTestPassed, lt.DaliDevice);
                PassedTestList.Add(dtm);

                dtm = DaliTestModel.Import(lt.LastFtTestPassed, lt.DaliDevice);
                PassedTestList.Add(dtm);

            }
        }

        /// <summary>
        /// Builds one DaliLastTest per device holding, for each of the three test types, the latest
        /// passed and the latest failed finished record. Function and duration records must also
        /// have TestStopped false.
        /// </summary>
        private DaliLastTestList GetPassedAndFailedList(List<DaliDeviceToDisplayData> DeviceDataList)
        {
            DaliLastTestList list = new DaliLastTestList();

            try
            {
                foreach (DaliDeviceToDisplayData ddtdd in DeviceDataList)
                {
                    DaliLastTest value = new DaliLastTest();
                    value.DaliDevice = ddtdd.DaliDevice;

                    //Last function test passed
                    var funcPassed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.FunctionTest &&
                                                                 y.Result.TestStopped == false &&
                                                                 y.Result.FinishedTimeStamp != DateTime.MinValue && y.Result.Pass);


                    if (funcPassed.Any())
                    {
                        // Picks the largest FinishedTimeStamp, then the first record with it, so
                        // ties go to the earliest in DeviceHistory.Values order. Example: passed
                        // function tests finished at 10:00 and 12:00 yield the 12:00 one. The
                        // deferred Where query is enumerated by Any, Max and FirstOrDefault in
                        // turn.
                        var dtm = funcPassed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastFtTestPassed = funcPassed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }

                    //Last function test failed
                    var funcFailed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.FunctionTest &&
                                                        y.Result.TestStopped == false &&
                                                        y.Result.FinishedTimeStamp != DateTime.MinValue && !y.Result.Pass);

                    if (funcFailed.Any())
                    {
                        var dtm = funcFailed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastFtTestFailed = funcFailed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }

                    //Last duration test passed
                    var durPassed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.DurationTest &&
                                                 y.Result.TestStopped == false &&
                                                 y.Result.FinishedTimeStamp != DateTime.MinValue && y.Result.Pass);
                    if (durPassed.Any())
                    {
                        var dtm = durPassed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastDurTestPassed = durPassed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }

                    //Last duration test Failed
                    var durFailed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.DurationTest &&
                                                        y.Result.TestStopped == false &&
                                                        y.Result.FinishedTimeStamp != DateTime.MinValue && !y.Result.Pass);
                    if (durFailed.Any())
                    {
                        var dtm = durFailed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastDurTestFailed = durFailed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }

                    //Last battery test passed
                    var battPassed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.BatterieTest &&
                                                                 y.Result.FinishedTimeStamp != DateTime.MinValue && y.Result.Pass);

                    // The battery queries have no TestStopped condition, so a stopped battery test
                    // with a finish time can be chosen.
                    if (battPassed.Any())
                    {
                        var dtm = battPassed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastBattTestPassed = battPassed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }

                    //Last battery test failed
                    var battFailed = ddtdd.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.BatterieTest &&
                                                         y.Result.FinishedTimeStamp != DateTime.MinValue && !y.Result.Pass);

                    if (battFailed.Any())
                    {
                        var dtm = battFailed.Max(x => x.Result.FinishedTimeStamp);
                        value.LastBattTestFailed = battFailed.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtm);
                    }
                    // Each device is added even when none of its six slots was filled.
                    list.Add(value);


                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop, and the devices added before it are still returned.
                SimpleTrace.Error(ex.ToString());
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the trigger rows with one TriggerBatchTestModel per group byte, in the order
        /// received, so a repeated byte yields a repeated row. Errors reach the caller's catch.
        /// </summary>
        private void HandleTriggerList(List<byte> Groups)
        {
            TriggerTestList.Clear();

            foreach (byte b in Groups)
            {
                TriggerBatchTestModel ttm = TriggerBatchTestModel.Import(b);
                TriggerTestList.Add(ttm);
            }
        }

        /// <summary>
        /// Appends a user comment to a stored test record. It runs only when HasUsableRight accepts
        /// this view model's Rights and both the row and user name are present; the comment may be
        /// null. The entry gets local DateTime.Now and the row's DBID, and is sent through
        /// LayerCommunicationFacade.Singleton instead of SendCommandToModel.
        /// </summary>
        private void HandleAddUserLogEntry(Tuple<DaliTestModel, string, string> param)
        {
            try
            {
                if (HasUsableRight(this.Rights))
                {
                    if (param.Item1 == null || param.Item2 == null)
                        return;
                    string User = param.Item2;
                    string Comment = param.Item3;

                    var Data = new DaliManagerAddUserLogEntryData();
                    Data.NewEntry = new DaliManagerUserLog(Comment, User, DateTime.Now);
                    Data.DaliTestDbId = param.Item1.DBID;

                    DaliManagerAddUserLogEntryCommandPacket Packet = new DaliManagerAddUserLogEntryCommandPacket() { data = Data };
                    // The packet carries the view model's ID, as the other commands do through the
                    // DaliManagerCommandPacket constructor.
                    Packet.ID = ID;
                    LayerCommunicationFacade.Singleton.SendCommandToModel(Packet);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion Methods

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method, so this detaches the constructor's handler. Only AddUserLogEntryCommand is
        /// cleared; the other commands stay assigned.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            TranslatorDictionary.OnLanguageChanged -= new TranslatorDictionary.LanguageChangedDelegate(TranslatorDictionary_OnLanguageChanged);
            AddUserLogEntryCommand = null;
        }

    }
}
