/*
 * Keeps a DevExpress scheduler and a component model in step over one shared appointment set. An
 * incoming CalendarEditorTCDP packet first rebuilds Outputs and the label collection, then the
 * complete appointment list; the list bound to the view is filtered from it by the logged-in
 * user's rights and each output's visibility. Scheduler gestures arrive as relay commands and form
 * edits through Update, which also merges the visible list back into the complete list through
 * SynchronizeAppointmentLists. SendDataToComponent packs the complete list for the model unless
 * one of two suppression flags is set. Label Ids double as indexes into _LblCol, with index 0
 * reserved for the empty label, and stored settings are copied into bindable fields in Initialize,
 * AfterLoad and the trigger handlers.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.iCalendar;
using DevExpress.Xpf.Scheduling.OutlookExchange;
using DevExpress.XtraScheduler;
using Sydefen.Component.Communication.Facade;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Components.Resources;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Calendar;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;
using Sydefen.Editors.Components;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using AppointmentType = DevExpress.XtraScheduler.AppointmentType;

namespace Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor
{
	public class CalendarEditorViewModel : SydefenVisibleComponentViewModel
	{

		#region Definitions
		/// <summary>
		/// Calendar outputs from the last data packet, sorted by CalendarOutputComparer; label i
		/// (for i of 1 or more) is built from Outputs[i-1], and the rights and visibility checks
		/// look outputs up here by ID.
		/// </summary>
		List<CalendarOutput> Outputs = new List<CalendarOutput>();
		/// <summary>
		/// Bound by the view; Initialize creates each command and Dispose sets most of them back to
		/// null, so they are usable only between those two calls.
		/// </summary>
		public ICommand AppointmentInsertedCommand, AppointmentDeletedCommand, AppointmentDropCommand, AppointmentResizeCommand,
			AppointmentChangedCommand, AppointmentDeleteAllCommand, AppointmentOutlookImportCommand, AppointmentICalImportCommand,
			AppointmentICalExportCommand, AppointmentUpdatedCommand;
		SchedulerControl _Scheduler;
		/// <summary>
		/// Default working hours 07:00 to 17:00, the same range as the default WorkTimeList
		/// registered in InitStaticProperties.
		/// </summary>
		TimeSpanRange _WorkTime = new TimeSpanRange(new TimeSpan(7, 0, 0), new TimeSpan(17, 0, 0));
		bool _TriggerOutlookImport;
		bool _TriggerDeleteAll;

		/// <summary>
		/// Bindable copies of the stored RibbGrp* properties; TriggerValue and AfterLoad refresh
		/// them from the stored values, while show/hide command packets set only these copies.
		/// </summary>
		bool _RibbonGrpExtraVisible = true;
		bool _RibbonGrpImportExportVisible = true;

		/// <summary>
		/// Created only on a client in TurnOn; it stays null elsewhere, which is why Dispose checks
		/// it before saving the work time.
		/// </summary>
		CalendarEditorConfigSettings SettingsManager;

		/// <summary>
		/// Filled by the importer callbacks while an import runs and cleared by the import method
		/// once the import has gone through.
		/// </summary>
		List<AppointmentItem> ImportedAppointmentItems = new List<AppointmentItem>();
		List<AppointmentItem> AppItemsToDelete = new List<AppointmentItem>();

		#endregion


		#region Constructor

		public CalendarEditorViewModel()
		{

		}

		#endregion

		#region Public Events
		public event Action OnTriggerOutlookImport;
		public event TriggerTodayDel TriggerTodayViewEvent;
		#endregion


		#region Public Properties

		/// <summary>
		/// Write-only; the view hands in its SchedulerControl here, and AppointmentDrop,
		/// AppointmentSynchronize and IsDifferent read its AppointmentItems, so it must be set
		/// before those run.
		/// </summary>
		public SchedulerControl Scheduler
		{
			set { _Scheduler = value; }
		}

		public bool TriggerOutlookImport
		{
			get { return _TriggerOutlookImport; }
		}

		public bool TriggerDeleteAll
		{
			get { return _TriggerDeleteAll; }
		}

		/// <summary>
		/// In the editor, setting WorkTime also writes its six parts into WorkTimeList in place; on
		/// a client the value reaches the config only when Dispose saves it.
		/// </summary>
		public TimeSpanRange WorkTime
		{
			get { return _WorkTime; }
			set
			{
				_WorkTime = value;
				if (AppFunctions.IsEditor())
				{
					SetListFromWorkTime();
				}
				OnPropertyChanged("WorkTime");
			}

		}

		public TimeZoneInfo LocalTimeZone
		{
			get
			{
				return TimeZoneInfo.Local;
			}
		}

		public bool RibbonGrpExtraVisible
		{
			get
			{
				return _RibbonGrpExtraVisible;
			}
			set
			{
				_RibbonGrpExtraVisible = value;
				OnPropertyChanged("RibbonGrpExtraVisible");
			}
		}

		public bool RibbonGrpImportExportVisible
		{
			get
			{
				return _RibbonGrpImportExportVisible;
			}
			set
			{
				_RibbonGrpImportExportVisible = value;
				OnPropertyChanged("RibbonGrpImportExportVisible");
			}
		}

		/// <summary>
		/// Six integers in the order start hours, minutes, seconds, end hours, minutes, seconds;
		/// the default 7,0,0,17,0,0 means 07:00 to 17:00. The name passed to GetValue and SetValue
		/// must match the one registered in InitStaticProperties.
		/// </summary>
		public List<int> WorkTimeList
		{
			get { return (List<int>)GetValue("WorkTimeList"); }
			set
			{
				SetValue("WorkTimeList", value);
			}
		}

		/// <summary>
		/// When true, Initialize, AfterLoad and TriggerLockUsage set IsLockedBySp to Visible,
		/// otherwise Collapsed.
		/// </summary>
		public bool LockOperation
		{
			get { return (bool)GetValue("LockOperation"); }
			set
			{
				SetValue("LockOperation", value);
			}
		}

		bool _IsEnabled = true;

		public bool IsEnabled
		{
			get { return _IsEnabled; }
			private set
			{
				_IsEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}

		/// <summary>
		/// Everything the model last sent plus local additions merged in by
		/// SynchronizeAppointmentLists; PrepareDataPacket sends this list, not the visible one.
		/// </summary>
		List<SydefenAppointment> _SydefenAppointmentsComplete = new List<SydefenAppointment>();

		/// <summary>
		/// The appointments bound to the view, normally the result of FilterByUserAndVisible over
		/// the complete list; most commands edit this list directly.
		/// </summary>
		SydefenAppointmentList _SydefenAppointments = new SydefenAppointmentList();

		public SydefenAppointmentList SydefenAppointments
		{
			get { return _SydefenAppointments; }
			set
			{
				_SydefenAppointments = value;
				OnPropertyChanged("SydefenAppointments");
			}
		}

		ObservableCollection<AppointmentLabel> _LblCol = new ObservableCollection<AppointmentLabel>();

		/// <summary>
		/// On a client with labels loaded, each read returns a new collection from
		/// RefreshLabelCollection holding the empty label and the labels of outputs that select the
		/// logged-in user; elsewhere, or while the collection is empty, the field itself is
		/// returned.
		/// </summary>
		public ObservableCollection<AppointmentLabel> LblCol
		{
			get
			{
				if (AppFunctions.IsClient())
				{
					if (_LblCol.Count > 0)
					{
						return RefreshLabelCollection(_LblCol);
					}
					else
						return _LblCol;
				}
				else
					return _LblCol;
			}
			private set
			{
				_LblCol = value;
				OnPropertyChanged("LblCol");
			}
		}

		/// <summary>
		/// While true, SendDataToComponent does not send to the model; Update clears it for its own
		/// send and restores the caller's value afterwards.
		/// </summary>
		bool _SuppressUpdate;

		public bool SuppressUpdate
		{
			get { return _SuppressUpdate; }
			set { _SuppressUpdate = value; }
		}

		XmlLanguage _Language;

		public XmlLanguage Language
		{
			get { return _Language; }
			set
			{
				_Language = value;
				OnPropertyChanged("Language");
			}
		}

		public GlyphSize ToolbarGlyphSize
		{
			get { return (GlyphSize)GetValue("ToolbarGlyphSize"); }
			set
			{
				SetValue("ToolbarGlyphSize", value);
				OnPropertyChanged("ToolbarGlyphSize");
			}
		}

		public string OutlookCalPath
		{
			get { return (string)GetValue("OutlookCalPath"); }
			set
			{
				SetValue("OutlookCalPath", value);
				OnPropertyChanged("OutlookCalPath");
			}
		}

		public bool EnableOutlookImport
		{
			get { return (bool)GetValue("EnableOutlookImport"); }
			set
			{
				SetValue("EnableOutlookImport", value);
				OnPropertyChanged("EnableOutlookImport");
			}
		}

		/// <summary>
		/// Stored conflict setting; AllowConflicts is the bindable copy, refreshed from this in
		/// Initialize, AfterLoad and TriggerAllowConflicts, while a
		/// CalendarAllowConflictsModeCommand packet sets only the copy.
		/// </summary>
		public bool AllowConflictsProperty
		{
			get { return (bool)GetValue("AllowConflictsProperty"); }

			set
			{
				SetValue("AllowConflictsProperty", value);
				OnPropertyChanged("AllowConflictsProperty");
			}
		}

		/// <summary>
		/// Stored ribbon flags; the RibbonGrp* properties are the copies the view binds to, and
		/// these setters raise no change notification.
		/// </summary>
		public bool RibbGrpImportExportVisible
		{
			get { return (bool)GetValue("RibbGrpImportExportVisible"); }
			set
			{
				SetValue("RibbGrpImportExportVisible", value);
			}
		}
		public bool RibbGrpExtraVisible
		{
			get { return (bool)GetValue("RibbGrpExtraVisible"); }
			set
			{
				SetValue("RibbGrpExtraVisible", value);
			}
		}

		public bool _AllowConflicts = true;

		public bool AllowConflicts
		{
			get { return _AllowConflicts; }
			set
			{
				_AllowConflicts = value;
				OnPropertyChanged("AllowConflicts");
			}
		}
		#endregion

		#region Init

		/// <summary>
		/// Registers each stored property with its name, type, a flags value and a default, then
		/// sets the rights flags and runs Initialize, which reads these properties, so registration
		/// has to come first.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			AddProperty("ToolbarGlyphSize", typeof(GlyphSize), (ushort)0, GlyphSize.Small);
			AddProperty("LockOperation", typeof(bool), (ushort)0, false);
			AddProperty("EnableOutlookImport", typeof(bool), (ushort)0, false);
			AddProperty("OutlookCalPath", typeof(string), (ushort)0, string.Empty);
			AddProperty("WorkTimeList", typeof(List<int>), (ushort)0, new List<int>() { 7, 0, 0, 17, 0, 0 });
			AddProperty("AllowConflictsProperty", typeof(bool), (ushort)512, true);
			AddProperty("RibbGrpImportExportVisible", typeof(bool), (ushort)0, true);
			AddProperty("RibbGrpExtraVisible", typeof(bool), (ushort)0, true);
			SetRightsActivationFlags();
			Initialize();
		}

		/// <summary>
		/// Copies stored settings into bindable fields, creates every relay command and hooks
		/// language and user-change events. The design-mode return leaves the whole method, so in
		/// the designer the lock indicator, user subscriptions and ribbon flags keep their
		/// defaults.
		/// </summary>
		private void Initialize()
		{
			AllowConflicts = AllowConflictsProperty;
			AppointmentInsertedCommand = new RelayCommand(new Action<object>(AppointmentInserted));
			AppointmentDeletedCommand = new RelayCommand(new Action<object>(AppointmentDeleted));
			AppointmentDropCommand = new RelayCommand(new Action<object>(AppointmentDrop));
			AppointmentResizeCommand = new RelayCommand(new Action<object>(AppointmentResize));
			AppointmentChangedCommand = new RelayCommand(new Action<object>(AppointmentChanged));
			AppointmentDeleteAllCommand = new RelayCommand(new Action<object>(AppointmentDeleteAll));
			AppointmentOutlookImportCommand = new RelayCommand(new Action<object>(AppointmentOutlookImport));
			AppointmentICalImportCommand = new RelayCommand(new Action<object>(AppointmentICalImport));
			AppointmentICalExportCommand = new RelayCommand(new Action<object>(AppointmentICalExport));
			AppointmentUpdatedCommand = new RelayCommand(AppointmentSynchronize);

			try
			{
				#region Language support	

				if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
				{
					return;
				}

				Language = XmlLanguage.GetLanguage(TranslatorDictionary.CurrentCultureCode);
				
				// Removing before adding keeps a second call from subscribing the handler twice.
				TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
				TranslatorDictionary.OnLanguageChanged += TranslatorDictionary_OnLanguageChanged;

				#endregion
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}


			// IsLockedBySp shows the lock overlay when LockOperation is set.
			IsLockedBySp = LockOperation ? Visibility.Visible : Visibility.Collapsed;


			if (AppFunctions.IsClient())
			{
				// The same remove-then-add pattern for both user-change sources, both routed to
				// cmf_onUserChanged; Dispose removes them again.
				ComponentModelFacade.Singleton.OnUserChanged -= cmf_onUserChanged;
				ComponentModelFacade.Singleton.OnUserChanged += cmf_onUserChanged;

				this.OnUserChanged -= cmf_onUserChanged;
				this.OnUserChanged += cmf_onUserChanged;
			}
			RibbonGrpExtraVisible = RibbGrpExtraVisible;
			RibbonGrpImportExportVisible = RibbGrpImportExportVisible;

			// An empty property name tells WPF bindings that every property changed, so the view
			// re-reads all of them.
			OnPropertyChanged(string.Empty);
		}

		/// <summary>
		/// Rebuilds the visible list from the complete list for the new user's rights and output
		/// visibility, then raises LblCol so its getter filters the labels anew.
		/// </summary>
		private void cmf_onUserChanged()
		{
			// Reaching here means that the Loggedin user changed
			if (!AppFunctions.IsClient())
				return;


			// SendDataToComponent stays silent while the list is rebuilt; the finally clears the
			// flag even when filtering throws.
			SuppressUpdate = true;
			try
			{
				SydefenAppointments.Clear();
				OnPropertyChanged("SydefenAppointments");
				SydefenAppointments = new SydefenAppointmentList(FilterByUserAndVisible(_SydefenAppointmentsComplete));
				OnPropertyChanged("SydefenAppointments");
				OnPropertyChanged("LblCol");
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}
			finally
			{
				SuppressUpdate = false;
			}
		}

		/// <summary>
		/// Follows the translator's current culture and then lets the UI process the resulting
		/// rebinding before returning.
		/// </summary>
		private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
		{
			Language = XmlLanguage.GetLanguage(TranslatorDictionary.CurrentCultureCode);
			AllowUiToUpdate();
		}

		/// <summary>
		/// Pushes a nested dispatcher frame that ends when a Render-priority callback runs, so
		/// queued work of higher priority, such as data binding after the Language change, is
		/// processed first.
		/// </summary>
		private void AllowUiToUpdate()
		{
			var frame = new DispatcherFrame();
			var dispatcherOperationCallback = new DispatcherOperationCallback(delegate (object parameter)
			{
				frame.Continue = false;
				return null;
			});
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render,
			  dispatcherOperationCallback, null);
			Dispatcher.PushFrame(frame);
		}

		/// <summary>
		/// Re-applies the stored settings to the bindable fields and WorkTime after the base load,
		/// in the same way Initialize does, and sets the rights flags again.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();
			AllowConflicts = AllowConflictsProperty;
			SetWorkTimeFromList(WorkTimeList);
			RibbonGrpExtraVisible = RibbGrpExtraVisible;
			RibbonGrpImportExportVisible = RibbGrpImportExportVisible;
			IsLockedBySp = LockOperation ? Visibility.Visible : Visibility.Collapsed;
			SetRightsActivationFlags();
		}

		/// <summary>
		/// On a client, TurnOn creates the settings store and lets a stored work-time list replace
		/// WorkTime.
		/// </summary>
		public override void TurnOn()
		{
			base.TurnOn();
			InitSettingsManager();
		}

		/// <summary>
		/// Maps a label index to the output Guid in its ChannelId; an index outside _LblCol, a null
		/// ChannelId or one that does not parse all yield null.
		/// </summary>
		public object GetOutputIdFromAppLabel(int LabelId)
		{
			object retVal = null;
			try
			{
				if (_LblCol[LabelId].ChannelId != null)
				{
					retVal = Guid.Parse(_LblCol[LabelId].ChannelId);
				}
			}
			catch (Exception)
			{

			}
			return retVal;
		}

		public override void TurnOff()
		{

			base.TurnOff();
		}

		private void InitSettingsManager()
		{

			if (!AppFunctions.IsClient())
				return;


			// The settings store is keyed by the solution ID and this component's ID.
			SettingsManager = new CalendarEditorConfigSettings(ComponentModelFacade.Singleton.GetSolutionID(), this.ID);
			SettingsManager.Initialize();
			GetSettingsFromConfig();
		}

		private void GetSettingsFromConfig()
		{
			try
			{
				// The null-conditional covers a missing SettingsManager; a null list leaves
				// WorkTime unchanged.
				List<int> workTimeList = SettingsManager?.GetWorkTimeList();
				if (workTimeList != null)
					SetWorkTimeFromList(workTimeList);
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}

		}

		/// <summary>
		/// Flattens the range into the six-part list the config stores, e.g. 08:30 to 16:00 gives
		/// 8,30,0,16,0,0; a null SettingsManager throws and is only logged.
		/// </summary>
		private void SetWorkTimeConfigValue(TimeSpanRange wt)
		{
			try
			{
				List<int> wtList = new List<int>();
				wtList.Add(wt.Start.Hours);
				wtList.Add(wt.Start.Minutes);
				wtList.Add(wt.Start.Seconds);
				wtList.Add(wt.End.Hours);
				wtList.Add(wt.End.Minutes);
				wtList.Add(wt.End.Seconds);
				SettingsManager.SetWorkTimeList(wtList);
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}

		}
		/// <summary>
		/// Reads a six-part list back into WorkTime; a list with fewer than six entries throws, is
		/// only logged and leaves WorkTime as it was.
		/// </summary>
		private void SetWorkTimeFromList(List<int> wl)
		{
			try
			{
				WorkTime = new TimeSpanRange(new TimeSpan(wl[0], wl[1], wl[2]), new TimeSpan(wl[3], wl[4], wl[5]));
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}
		}
		/// <summary>
		/// Overwrites WorkTimeList entries in place rather than assigning a new list, so the
		/// WorkTimeList setter and SetValue are not called; a list shorter than six entries throws
		/// and is logged.
		/// </summary>
		private void SetListFromWorkTime()
		{
			try
			{
				WorkTimeList[0] = WorkTime.Start.Hours;
				WorkTimeList[1] = WorkTime.Start.Minutes;
				WorkTimeList[2] = WorkTime.Start.Seconds;
				WorkTimeList[3] = WorkTime.End.Hours;
				WorkTimeList[4] = WorkTime.End.Minutes;
				WorkTimeList[5] = WorkTime.End.Seconds;
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}
		}

		/// <summary>
		/// Combines three RightsActivationStates flags into one byte with bitwise OR.
		/// </summary>
		private void SetRightsActivationFlags()
		{
			Rights.ActivationFlags = (byte)(
				(byte)RightsActivationStates.Operation |
				(byte)RightsActivationStates.ProjectSettings |
				(byte)RightsActivationStates.DesignerSettings);
		}
		#endregion


		#region Trigger

		/// <summary>
		/// The base handles its own names first; only when it returns false are this class's stored
		/// properties matched, and an unknown name keeps the base result.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
		{
			bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
			if (!bRet)
			{
				if (sInternalPropertyName == "LockOperation")
				{
					bRet = TriggerLockUsage(Value, ref ErrorMessage);
				}

				if (sInternalPropertyName == "OutlookCalPath")
				{
					bRet = TriggerOutlookCalPath(Value, ref ErrorMessage);
				}

				if (sInternalPropertyName.Equals("EnableOutlookImport"))
				{
					bRet = TriggerEnableOutlookImport(Value, ref ErrorMessage);
				}

				if (sInternalPropertyName.Equals("AllowConflictsProperty"))
				{
					bRet = TriggerAllowConflicts(Value, ref ErrorMessage);
				}

				if (sInternalPropertyName.Equals("RibbGrpImportExportVisible"))
				{
					bRet = TriggerRibbGrpImportExportVisible(Value, ref ErrorMessage);
				}

				if (sInternalPropertyName.Equals("RibbGrpExtraVisible"))
				{
					bRet = TriggerRibbGrpExtraVisible(Value, ref ErrorMessage);
				}


			}
			return bRet;
		}

		/// <summary>
		/// Stores the value, then mirrors it into the bindable property; a non-bool value fails the
		/// cast, returns false and puts the exception message into errMsg.
		/// </summary>
		private bool TriggerRibbGrpExtraVisible(object value, ref string errMsg)
		{
			bool bRet = true;
			try
			{
				RibbGrpExtraVisible = (bool)value;
				RibbonGrpExtraVisible = RibbGrpExtraVisible;
			}
			catch (Exception e)
			{

				bRet = false;
				errMsg = e.Message;
			}
			return bRet;
		}

		/// <summary>
		/// Same pattern as TriggerRibbGrpExtraVisible for the import/export group.
		/// </summary>
		private bool TriggerRibbGrpImportExportVisible(object value, ref string errMsg)
		{
			bool bRet = true;
			try
			{
				RibbGrpImportExportVisible = (bool)value;
				RibbonGrpImportExportVisible = RibbGrpImportExportVisible;
			}
			catch (Exception e)
			{

				bRet = false;
				errMsg = e.Message;
			}
			return bRet;
		}

		/// <summary>
		/// Same pattern for the conflict setting: the stored value first, then the bindable
		/// AllowConflicts.
		/// </summary>
		private bool TriggerAllowConflicts(object value, ref string errMsg)
		{
			bool bRet = true;
			try
			{
				AllowConflictsProperty = (bool)value;
				AllowConflicts = AllowConflictsProperty;
			}
			catch (Exception e)
			{

				bRet = false;
				errMsg = e.Message;
			}
			return bRet;
		}

		/// <summary>
		/// A non-bool value fails the cast and returns false with the exception message.
		/// </summary>
		private bool TriggerEnableOutlookImport(object value, ref string errMsg)
		{
			bool bRet = true;
			try
			{
				EnableOutlookImport = (bool)value;
			}
			catch (Exception e)
			{

				bRet = false;
				errMsg = e.Message;
			}
			return bRet;
		}

		/// <summary>
		/// A non-string value is ignored and still reports success.
		/// </summary>
		private bool TriggerOutlookCalPath(object Value, ref string errMsg)
		{
			bool bRet = true;
			try
			{
				if (Value is string valStr)
				{
					OutlookCalPath = valStr;
				}
			}
			catch (Exception e)
			{

				errMsg = e.Message;
				SimpleTrace.Error(e.ToString());
			}

			return bRet;
		}

		/// <summary>
		/// Accepts only bool values; anything else is skipped and still returns true. The lock
		/// indicator follows the new value.
		/// </summary>
		private bool TriggerLockUsage(object Value, ref string ErrorMessage)
		{
			bool bRet = false;
			try
			{
				if (Value is bool)
				{
					LockOperation = (bool)Value;
					IsLockedBySp = (bool)Value ? Visibility.Visible : Visibility.Collapsed;
				}

				bRet = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}

			return bRet;
		}
		#endregion


		#region RelayCommand

		/// <summary>
		/// Sends the complete list to the model, logging any failure.
		/// </summary>
		private void AppointmentUpdated(object param)
		{
			try
			{
				SendDataToComponent();
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}

		}

		/// <summary>
		/// Replaces earlier iCalendar imports with the contents of a chosen .ics file; cancelling
		/// the dialog gives a null stream and nothing changes.
		/// </summary>
		private void AppointmentICalImport(object param)
		{
			if (!(param is SchedulerControl scheduler)) return;

			try
			{
				ICalendarImporter importer = new ICalendarImporter(scheduler);
				importer.AppointmentItemImporting -= Importer_AppointmentItemImporting;
				importer.AppointmentItemImporting += Importer_AppointmentItemImporting;
				importer.AppointmentItemImported -= Importer_AppointmentItemImported;
				importer.AppointmentItemImported += Importer_AppointmentItemImported;

				using (Stream s = OpenRead("Calendar", "iCalendar files (*.ics)|*.ics"))
				{
					if (s != null)
					{

						// Earlier imports are the appointments tagged ICAL_IMPORT; on a client
						// only those the user has rights to are dropped, so imports on other
						// users' outputs survive.
						List<SydefenAppointment> ImportEisbAppToClear = new List<SydefenAppointment>();

						foreach (SydefenAppointment sydefenApp in _SydefenAppointmentsComplete)
						{
							string syncOutlook = sydefenApp.iCalImport == null ? string.Empty : sydefenApp.iCalImport;

							if (AppFunctions.IsClient())
							{
								if (CheckAppointmentUserRight(sydefenApp) && syncOutlook.Equals("ICAL_IMPORT"))
								{
									ImportEisbAppToClear.Add(sydefenApp);
								}
							}
							else
							{
								if (syncOutlook.Equals("ICAL_IMPORT"))
								{
									ImportEisbAppToClear.Add(sydefenApp);
								}
							}
						}
						// Removal happens in a second loop because removing from
						// _SydefenAppointmentsComplete while enumerating it would throw.
						foreach (SydefenAppointment sydefenApp in ImportEisbAppToClear)
						{
							_SydefenAppointmentsComplete.Remove(sydefenApp);
							_SydefenAppointments.Remove(sydefenApp);
						}
						

						// The model receives the list without the old imports before the importer
						// runs; the import callbacks then fill ImportedAppointmentItems.
						SendDataToComponent();
						importer.Import(s);


						foreach (AppointmentItem appItem in AppItemsToDelete)
						{
							scheduler.AppointmentItems.Remove(appItem);
						}

						// Imported items whose label the user has no rights to are taken out of
						// the scheduler again; label 0 and the editor always pass
						// CheckAppointmentUserRight(int).
						foreach (AppointmentItem appItem in ImportedAppointmentItems)
						{
							if (!CheckAppointmentUserRight((int)appItem.LabelId))
							{
								scheduler.AppointmentItems.Remove(appItem);
							}
						}


						AppItemsToDelete.Clear();
						ImportedAppointmentItems.Clear();

						// Synchronize is not Clear, so the merge keeps appointments on hidden
						// outputs in the complete list before the packet is sent.
						Update(UpdateAction.Synchronize);
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}


		private void Importer_AppointmentItemImporting(object sender, AppointmentItemImportingEventArgs e)
		{

		}

		/// <summary>
		/// Tags each imported item so a later iCal import or a DeleteAll with the iCalc filter can
		/// find it, and picks its label from the Location text.
		/// </summary>
		private void Importer_AppointmentItemImported(object sender, AppointmentItemImportedEventArgs e)
		{
			try
			{
				// Items without an Id get a new Guid string so they can later be matched by
				// uniqueName.
				if (string.IsNullOrEmpty(e.Appointment.Id?.ToString()))
				{
					e.Appointment.Id = Guid.NewGuid().ToString();
				}
				e.Appointment.CustomFields["StartValue"] = true;
				e.Appointment.CustomFields["EndValue"] = true;
				e.Appointment.CustomFields["SyncOutlook"] = string.Empty;
				e.Appointment.CustomFields["iCalImport"] = "ICAL_IMPORT";

				SetLabelIdII(e.Appointment);
				ImportedAppointmentItems.Add(e.Appointment);
			}
			catch (Exception ex)
			{

				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Rights check by label index: label 0 and the editor always pass; otherwise the label's
		/// ChannelId names the output, and the user passes only if that output exists and selects
		/// the logged-in name. An index outside _LblCol or a ChannelId that does not parse throws
		/// and yields false.
		/// </summary>
		private bool CheckAppointmentUserRight(int LabelId)
		{
			bool bRet = false;
			try
			{
				if (LabelId == 0)
					return true;

				if (AppFunctions.IsEditor())
				{
					return true;

				}
				object ResourceId = null;

				ResourceId = Guid.Parse(_LblCol[LabelId].ChannelId);



				if (ResourceId == null)
				{
					//Appointments without resourceID are visible for everyone
					return true;
				}

				CalendarOutput testOutput;

				if (ResourceId is string str)
				{
					testOutput = Outputs.FirstOrDefault(x => x.ID == Guid.Parse(ResourceId.ToString()));
				}
				else
				{
					testOutput = Outputs.FirstOrDefault(x => x.ID == (Guid)ResourceId);
				}

				if (testOutput != null)
				{
					string LoggedInUserName = GetLoggedInUserInfo().Name;

					if (testOutput.SelectedUsers.IsUserSelected(LoggedInUserName))
					{
						bRet = true;
					}
				}




			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}


			return bRet;
		}

		/// <summary>
		/// Writes the scheduler's appointments to a chosen .ics file; cancelling the dialog gives a
		/// null stream and nothing is written.
		/// </summary>
		private void AppointmentICalExport(object param)
		{
			try
			{
				if (!(param is SchedulerControl scheduler)) return;
				ICalendarExporter exporter = new ICalendarExporter(scheduler);
				exporter.AppointmentExported += Exporter_AppointmentExported;
				exporter.AppointmentExporting += Exporter_AppointmentExporting;

				using (Stream s = OpenWrite("Calendar", "iCalendar files (*.ics)|*.ics"))
				{
					if (s != null)
					{
						exporter.Export(s);
						s.Flush();
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

		}

		/// <summary>
		/// Appointments tagged SimpleCalendarAppointment in SyncOutlook are left out of the export.
		/// </summary>
		private void Exporter_AppointmentExporting(object sender, AppointmentItemExportingEventArgs e)
		{
			try
			{
				if (e.Appointment.CustomFields["SyncOutlook"].Equals("SimpleCalendarAppointment"))
				{
					e.Cancel = true;
				}

			}
			catch (Exception ex)
			{

				SimpleTrace.Error(ex.ToString());
			}

		}



		/// <summary>
		/// Each exported appointment gets the ICAL_IMPORT tag and takes its Location from the
		/// LocationField custom field, which the Outlook import fills with the original location.
		/// </summary>
		private void Exporter_AppointmentExported(object sender, AppointmentItemExportedEventArgs e)
		{


			try
			{
				e.Appointment.CustomFields["iCalImport"] = "ICAL_IMPORT";
				e.Appointment.Location = e.Appointment.CustomFields["LocationField"] as string;

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Does nothing unless the parameter is an OutlookImportCommandArgs carrying the scheduler
		/// and the Outlook calendar folder name.
		/// </summary>
		void AppointmentOutlookImport(object param)
		{
			if (param == null)
				return;

			OutlookImportCommandArgs dummy = param as OutlookImportCommandArgs;
			if (dummy != null)
				OutLookImport(dummy.scheduler, dummy.OutlookCalendarPath);

		}

		/// <summary>
		/// Replaces earlier Outlook imports: appointments tagged OUTLOOK_SYNC (on a client only
		/// those the user may access) leave the visible list, Update(Delete) merges that removal
		/// into the complete list and sends it, then the importer reads the folder named CalPath.
		/// </summary>
		private void OutLookImport(SchedulerControl scheduler, string CalPath)
		{
			OutlookImporter importer = null;
			try
			{

				List<SydefenAppointment> OutlookEisbAppToClear = new List<SydefenAppointment>();

				if (AppFunctions.IsClient())
				{

					foreach (SydefenAppointment sydefenApp in _SydefenAppointmentsComplete)
					{
						string syncOutlook = sydefenApp.SyncOutlook == null ? string.Empty : sydefenApp.SyncOutlook;

						if (CheckAppointmentUserRight(sydefenApp) && syncOutlook.Equals("OUTLOOK_SYNC"))
						{
							OutlookEisbAppToClear.Add(sydefenApp);
						}
					}
					foreach (SydefenAppointment sydefenApp in OutlookEisbAppToClear)
					{
						_SydefenAppointments.Remove(sydefenApp);
					}
				}
				else
				{
					foreach (SydefenAppointment sydefenApp in _SydefenAppointmentsComplete)
					{
						string syncOutlook = sydefenApp.SyncOutlook == null ? string.Empty : sydefenApp.SyncOutlook;
						if (syncOutlook.Equals("OUTLOOK_SYNC"))
						{
							OutlookEisbAppToClear.Add(sydefenApp);
						}
					}
					foreach (SydefenAppointment sydefenApp in OutlookEisbAppToClear)
					{
						_SydefenAppointments.Remove(sydefenApp);
					}
				}




				// Delete is not Clear, so the merge removes only dropped appointments on visible
				// outputs; old imports on hidden outputs stay in the complete list.
				Update(UpdateAction.Delete);

				importer = new OutlookImporter(scheduler);
				importer.CalendarFolderName = CalPath;
				importer.AppointmentItemSynchronized += OutlookImporter_AppointmentItemSynchronized;
				importer.Import();

				// Items that the synchronized callback marked as inaccessible to the logged-in
				// user are removed from the scheduler after the import.
				foreach (AppointmentItem appItem in AppItemsToDelete)
				{
					scheduler.AppointmentItems.Remove(appItem);
				}

				AppItemsToDelete.Clear();


			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}
			finally
			{
				//required to trigger conflicts and update Outlook Export
				Update(UpdateAction.Create);
			}
		}


		/// <summary>
		/// Tags each synchronized Outlook item with OUTLOOK_SYNC, clears the iCal tag, keeps the
		/// Outlook location in LocationField and derives the label from it; on a client, items the
		/// user may not access are queued in AppItemsToDelete.
		/// </summary>
		private void OutlookImporter_AppointmentItemSynchronized(object sender, AppointmentItemSynchronizedEventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(e.Appointment.Id?.ToString()))
				{
					e.Appointment.Id = Guid.NewGuid().ToString();
				}
				e.Appointment.CustomFields["SyncOutlook"] = "OUTLOOK_SYNC";
				e.Appointment.CustomFields["iCalImport"] = string.Empty;
				e.Appointment.CustomFields["StartValue"] = true;
				e.Appointment.CustomFields["EndValue"] = true;

				e.Appointment.CustomFields["LocationField"] = e.Appointment.Location;

				SetLabelId(e.Appointment);

				if (AppFunctions.IsClient())
				{
					var sydefenApp = GetSydefenAppFromAppItem(e.Appointment);
					if (!CheckAppointmentUserRight(sydefenApp))
					{
						AppItemsToDelete.Add(e.Appointment);
					}
				}

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		/// <summary>
		/// Sets Label according to the location of the imported appointment
		/// </summary>
		/// <param name="appointment"></param>
		private void SetLabelIdII(AppointmentItem appointment)
		{
			bool searchLabelInID = false;

			// With exactly one output the collection holds the empty label plus that output, so an
			// item with no location, or with the empty label's own text, goes to label 1.
			if (_LblCol.Count == 2)
			{
				if (string.IsNullOrEmpty(appointment.Location) || appointment.Location.Equals("(. . .)"))
				{
					appointment.LabelId = 1;
					return;
				}
			}


			var location = appointment.Location;
			if (location != null)
			{
				// Takes the first label whose trimmed, lower-cased name occurs in the location,
				// starting with the empty label at index 0; e.g. location "Hall B" with labels [(.
				// . .), "Hall"] gives label 1, and no match falls back to label 0.
				for (int i = 0; i < _LblCol.Count; i++)
				{
					if (location.Trim().ToLower().Contains(_LblCol[i].Name.Trim().ToLower()))
					{
						appointment.LabelId = i;
						searchLabelInID = true;
						break;
					}
				}
			}


			if (!searchLabelInID)
			{
				appointment.LabelId = 0;
			}
		}

		/// <summary>
		/// Sets Label according to the location in the Outlook Calendar
		/// </summary>
		/// <param name="appointment"></param>
		private void SetLabelId(AppointmentItem appointment)
		{
			bool searchLabelInID = false;

			// Same choice as SetLabelIdII but driven by the LocationField custom field; with one
			// output, a missing or empty LocationField selects label 1.
			if (_LblCol.Count == 2)
			{
				if (string.IsNullOrEmpty(appointment.CustomFields["LocationField"] as string))
				{
					appointment.LabelId = 1;
					return;
				}
			}


			var location = appointment.CustomFields["LocationField"] as string;
			if (location != null)
			{
				for (int i = 0; i < _LblCol.Count; i++)
				{
					if (location.Trim().ToLower().Contains(_LblCol[i].Name.Trim().ToLower()))
					{
						appointment.LabelId = i;
						searchLabelInID = true;
						break;
					}
				}
			}


			if (!searchLabelInID)
			{
				appointment.LabelId = 0;
			}
		}

		/// <summary>
		/// Deletes one class of appointments chosen by an ImportExportFilter: All removes
		/// everything not tagged SimpleCalendarAppointment and sends Clear, SyncOutlook removes
		/// OUTLOOK_SYNC items, iCalc removes ICAL_IMPORT items. A parameter of another type fails
		/// the cast and is only logged.
		/// </summary>
		private void AppointmentDeleteAll(object param)
		{
			try
			{
				UpdateAction action = UpdateAction.None;
				switch ((ImportExportFilter)param)
				{
					case ImportExportFilter.All:
						if (AppFunctions.IsClient())
						{
							// Removal targets _SydefenAppointments while the loop walks the
							// separate list returned by the filter, so removing inside the loop
							// does not disturb the enumeration.
							var list = FilterAppointmentsByUser(_SydefenAppointments);
							foreach (var appoint in list)
							{
								if (appoint.SyncOutlook != "SimpleCalendarAppointment")
								{
									_SydefenAppointments.Remove(appoint);
								}
							}
							OnPropertyChanged("SydefenAppointments");

						}
						else
						{
							// Outside a client every matching appointment goes, without a rights
							// check.
							_SydefenAppointments.RemoveAll((SydefenAppointment appointment) =>
							{

								return appointment.SyncOutlook != "SimpleCalendarAppointment";
							});
						}



						action = UpdateAction.Clear;

						break;
					case ImportExportFilter.SyncOutlook:

						if (AppFunctions.IsClient())
						{
							var list = FilterAppointmentsByUser(_SydefenAppointments);
							foreach (var appoint in list)
							{
								if (appoint.SyncOutlook == "OUTLOOK_SYNC")
								{
									_SydefenAppointments.Remove(appoint);
								}
							}

						}
						else
						{
							_SydefenAppointments.RemoveAll((SydefenAppointment appointment) =>
							{

								return appointment.SyncOutlook == "OUTLOOK_SYNC";
							});
						}
						action = UpdateAction.DeleteOutlookSync;
						break;
					case ImportExportFilter.iCalc:
						if (AppFunctions.IsClient())
						{
							var list = FilterAppointmentsByUser(_SydefenAppointments);
							foreach (var appoint in list)
							{
								if (appoint.iCalImport == "ICAL_IMPORT")
								{
									_SydefenAppointments.Remove(appoint);
								}
							}

						}
						else
						{
							_SydefenAppointments.RemoveAll((SydefenAppointment appointment) =>
							{

								return appointment.iCalImport == "ICAL_IMPORT";
							});
						}
						action = UpdateAction.DeleteICalImport;
						break;
				}

				// Clear makes the merge drop accessible appointments even on hidden outputs; a
				// filter value that no case matches leaves the action at None.
				Update(action);
			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}
		}


		/// <summary>
		/// Copies the resized times from the ResizeArgument onto the visible appointment whose
		/// uniqueName equals the item's Id, then sends.
		/// </summary>
		private void AppointmentResize(object param)
		{

			try
			{

				ResizeArgument resizeArg = param as ResizeArgument;
				if (resizeArg == null) return;
				var viewModel = resizeArg.AppResizeEventArgs.ViewModel;

				// Only a string Id can match a uniqueName.
				if (viewModel.Appointment.Id is string id)
				{
					var sydefenApp = _SydefenAppointments.FirstOrDefault(app => app.uniqueName.Equals(id));
					if (sydefenApp != null)
					{
						sydefenApp.StartTime = resizeArg.Start;
						sydefenApp.EndTime = resizeArg.End;
					}
				}

				SendDataToComponent();
			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}

		}

		/// <summary>
		/// Moves dropped appointments to their new times and sends; on a client, dropped items
		/// without an Id are added as new appointments.
		/// </summary>
		private void AppointmentDrop(object param)
		{
			try
			{
				AppointmentItemDragDropEventArgs appItemDragDropArg = param as AppointmentItemDragDropEventArgs;
				if (appItemDragDropArg == null) return;
				var appItems = _Scheduler.AppointmentItems;

				if (AppFunctions.IsClient())
				{
					//Drag and Drop may generate new appointments when these are not visible for the currently logged in user
					foreach (var vModel in appItemDragDropArg.ViewModels)
					{
						if (string.IsNullOrEmpty(vModel.Appointment.Id?.ToString()))
						{
							// GetSydefenAppFromAppItem gives such an item a new Guid name.
							SydefenAppointment app = GetSydefenAppFromAppItem(vModel.Appointment);
							_SydefenAppointments.Add(app);
						}
						else
						{
							if (vModel.Appointment.Id is string id)
							{
								var sydefenApp = _SydefenAppointments.FirstOrDefault(app => app.uniqueName.Equals(id));
								if (sydefenApp != null)
								{
									sydefenApp.StartTime = vModel.Start;
									sydefenApp.EndTime = vModel.End;
								}
							}
						}

					}
				}
				else
				{
					foreach (var vModel in appItemDragDropArg.ViewModels)
					{
						if (vModel.Appointment.Id is string id)
						{
							var sydefenApp = _SydefenAppointments.FirstOrDefault(app => app.uniqueName.Equals(id));
							if (sydefenApp != null)
							{
								sydefenApp.StartTime = vModel.Start;
								sydefenApp.EndTime = vModel.End;
							}
						}
					}
				}

				SendDataToComponent();
			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}


		}

		/// <summary>
		/// On a client, adds the changed item when the visible list lacks it, or otherwise
		/// refreshes its ResourceId from the item's label; then sends.
		/// </summary>
		private void AppointmentChanged(object param)
		{
			try
			{

				if (AppFunctions.IsClient())
				{
					var appItem = param as AppointmentItem;
					var sydefenApp = _SydefenAppointments.FirstOrDefault(x => x.uniqueName == appItem.Id as string);

					if (appItem != null)
					{
						if (sydefenApp == null)
						{
							_SydefenAppointments.Add(GetSydefenAppFromAppItem(appItem));
						}
						else
						{
							try
							{
								// A label index outside _LblCol or a ChannelId that does not parse
								// leaves ResourceId unchanged.
								sydefenApp.ResourceId = Guid.Parse(_LblCol[(int)appItem.LabelId].ChannelId);
							}
							catch
							{
								//ignore, the appitem may be a schedule item
							}

						}
					}
					OnPropertyChanged("SydefenAppointments");
				}
				SendDataToComponent();

			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}


		}

		/// <summary>
		/// Converts a scheduler item into a SydefenAppointment, with a new Guid name when its Id is
		/// not a non-empty string. Label 0 leaves ResourceId null; other labels take their output
		/// Guid from _LblCol. The method returns the object even when a step throws, never null.
		/// </summary>
		private SydefenAppointment GetSydefenAppFromAppItem(AppointmentItem appItem)
		{
			SydefenAppointment sydefenApp = new SydefenAppointment();
			try
			{
				if (string.IsNullOrEmpty(appItem.Id as string))
				{
					sydefenApp.uniqueName = Guid.NewGuid().ToString();
				}
				else
				{
					sydefenApp.uniqueName = appItem.Id as string;
				}

				sydefenApp.StartTime = appItem.Start;
				sydefenApp.EndTime = appItem.End;
				sydefenApp.Subject = appItem.Subject;
				sydefenApp.Description = appItem.Description;
				sydefenApp.EventType = (int)appItem.Type;
				sydefenApp.Label = (int)appItem.LabelId;
				sydefenApp.LabelCollection = this._LblCol;
				sydefenApp.RecurrenceInfoXml = appItem.RecurrenceInfo != null ? appItem.RecurrenceInfo.ToXml() : string.Empty;

				if (sydefenApp.Label != 0)
				{
					sydefenApp.ResourceId = Guid.Parse(_LblCol[sydefenApp.Label].ChannelId);
				}
				else
				{
					sydefenApp.ResourceId = null;
				}
				// Custom fields are read last in their own try, so a missing StartValue stops the
				// remaining fields from being read while everything set above is kept.
				try
				{
					sydefenApp.StartValue = (bool)appItem.CustomFields["StartValue"];
					sydefenApp.EndValue = (bool)appItem.CustomFields["EndValue"];
					sydefenApp.SyncOutlook = appItem.CustomFields["SyncOutlook"] as string;
					sydefenApp.iCalImport = appItem.CustomFields["iCalImport"] as string;
					sydefenApp.LocationField = appItem.CustomFields["LocationField"] as string;
				}
				catch
				{
					//ignore
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

			return sydefenApp;
		}


		/// <summary>
		/// On a client, removes the matching visible appointment; Equals compares the name with the
		/// item's Id object, so only a string Id can match.
		/// </summary>
		private void AppointmentDeleted(object param)
		{
			try
			{
				if (AppFunctions.IsClient())
				{
					var appItem = param as AppointmentItem;
					var sydefenApp = _SydefenAppointments.FirstOrDefault(x => x.uniqueName.Equals(appItem.Id));
					if (sydefenApp != null)
						_SydefenAppointments.Remove(sydefenApp);
				}
				SendDataToComponent();
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}

		}

		/// <summary>
		/// An ordinary insert names every unnamed visible appointment and sends; a changed
		/// occurrence only gets its matching appointment named and is not sent here.
		/// </summary>
		private void AppointmentInserted(object param)
		{
			try
			{
				var newAppItem = (AppointmentItem)param;

				if (((AppointmentItem)param).Type != AppointmentType.ChangedOccurrence)
				{
					SetSydefenAppointmentsUniqueName();
					SendDataToComponent();
				}
				else if (((AppointmentItem)param).Type == AppointmentType.ChangedOccurrence)
				{
					SetSydefenAppointmenOccurenceUniqueName(((AppointmentItem)param));
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Finds the visible changed-occurrence appointment whose recurrence XML Id matches the
		/// occurrence's pattern Id and names it with a new Guid if it has none; the pattern Id's
		/// type and the parsed Id are written to the trace at error level.
		/// </summary>
		private void SetSydefenAppointmenOccurenceUniqueName(AppointmentItem occurence)
		{

			Type htp = occurence.RecurrenceInfo.Id.GetType();
			SimpleTrace.Error(htp.FullName);

			Guid resourceId = GetResourceIdFromXml(occurence.RecurrenceInfo.ToXml());

			SimpleTrace.Error(resourceId.ToString());

			SydefenAppointment eisApp = _SydefenAppointments.FirstOrDefault(x =>
			GetResourceIdFromXml(x.RecurrenceInfoXml).ToString().Equals(occurence.RecurrenceInfo.Id.ToString())
			&& x.EventType == (int)AppointmentType.ChangedOccurrence);
			if (eisApp != null)
			{
				if (eisApp.uniqueName == null)
				{
					eisApp.uniqueName = Guid.NewGuid().ToString();
				}

			}


		}

		private void SetSydefenAppointmentsUniqueName()
		{
			foreach (var item in _SydefenAppointments)
			{
				if (string.IsNullOrEmpty(item.uniqueName))
				{
					item.uniqueName = Guid.NewGuid().ToString();
				}
			}
		}

		/// <summary>
		/// Returns the Id attribute of the first RecurrenceInfo element as a Guid; empty or
		/// malformed XML, a missing element or a value that is not a Guid all give new Guid().
		/// </summary>
		private Guid GetResourceIdFromXml(string RecurrenceInfoXml)
		{
			Guid ResId = new Guid();
			try
			{
				if (!string.IsNullOrEmpty(RecurrenceInfoXml))
				{
					XmlDocument xDoc = new XmlDocument();
					xDoc.LoadXml(RecurrenceInfoXml);

					var ids = xDoc.SelectSingleNode("//RecurrenceInfo");
					foreach (XmlAttribute xAttr in ids.Attributes)
					{
						if (xAttr.Name == "Id")
						{
							ResId = Guid.Parse(xAttr.Value);
						}
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}

			return ResId;
		}


		#endregion


		#region COmponentModel Event Handler
		/// <summary>
		/// Dispatches on the packet's runtime type; each packet reaches at most one branch, and
		/// unknown types are ignored.
		/// </summary>
		public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
		{
			base.CommandReceivedFromComponentModel(value);
			try
			{
				if (value is CalendarTriggerOutlookImportCmdPacket)
				{
					OnTriggerOutlookImport?.Invoke();
				}
				else if (value is CalendarDeleteAllCmdPacket)
				{
					AppointmentDeleteAll(ImportExportFilter.All);
					// The extra notification on a client makes the view re-read the list after the
					// removals.
					if (AppFunctions.IsClient())
						OnPropertyChanged("SydefenAppointments");
				}
				else if (value is CalendarTriggerTodayViewCmdPacket)
				{
					TriggerTodayViewEvent?.Invoke();
				}
				else if (value is CalendarAllowConflictsModeCommand)
				{
					AllowConflicts = (value as CalendarAllowConflictsModeCommand).AllowConflictsMode;
				}
				else if (value is CalendarShowHideImportExportGroup)
				{
					RibbonGrpImportExportVisible = (value as CalendarShowHideImportExportGroup).Show;
				}
				else if (value is CalendarShowHideExtraGroup)
				{
					RibbonGrpExtraVisible = (value as CalendarShowHideExtraGroup).Show;
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Set while a model packet is being applied, so that SendDataToComponent does not send
		/// during that time.
		/// </summary>
		bool SuppressUpdateFromComponent = false;

		/// <summary>
		/// Serialises packet handling so two packets never rebuild the lists at the same time.
		/// </summary>
		object _lockDataRecieved = new object();
		/// <summary>
		/// Copied from each packet; when true, FilterByUserAndVisible returns the whole list and
		/// RefreshLabelCollection keeps every label.
		/// </summary>
		bool _IgnoreUserManagement;
		[Obsolete]
		public override void DataReceivedFromComponentModel(SydefenDataPacket value)
		{
			base.DataReceivedFromComponentModel(value);

			lock (_lockDataRecieved)
			{
				// Set before the type check; the early return passes through no finally, so it
				// resets the flag itself for a packet of another type.
				SuppressUpdateFromComponent = true;
				CalendarEditorTCDP eval = value as CalendarEditorTCDP;
				if (eval == null)
				{
					SuppressUpdateFromComponent = false;
					return;
				}
				try
				{
					_IgnoreUserManagement = eval.IgnoreUserManagement;
					if (eval.IsGetLVRequest)
					{
						_TriggerOutlookImport = false;
					}
					SetVisibility(eval.Visible);

					// Outputs and labels are rebuilt before the appointments because the
					// appointment copy maps output Guids to label indexes in _LblCol and filters
					// through Outputs.
					if (eval.Data != null)
					{
						CopyCalendarOutputs(eval);
						CopyAppointmentListFromComponent(eval);
					}
				}
				catch (Exception e)
				{

					SimpleTrace.Error(e.ToString());
				}
				finally
				{
					SuppressUpdateFromComponent = false;
				}
			}


		}




		#endregion
		/// <summary>
		/// Applies one change and pushes the result: an AppointmentResizeData moves an appointment,
		/// an AppointmentInfo from the edit form deletes, updates or creates one, and an
		/// UpdateAction only decides how the merge treats hidden appointments. Afterwards the
		/// visible list is merged into the complete list and sent.
		/// </summary>
		public void Update(object param = null)
		{
			try
			{
				UpdateAction updateAction = UpdateAction.None;
				if (param != null)
				{

					if (param is AppointmentResizeData resizeData)
					{
						AppointmentResizeData resArgs = resizeData;

						// Resize data matches the appointment by the item's Id string.
						var app = SydefenAppointments.FirstOrDefault(x => x.uniqueName == resArgs.ResizeEventArgs.ViewModel.Appointment.Id.ToString());
						if (app != null)
						{
							app.StartTime = resizeData.Start;
							app.EndTime = resizeData.End;
						}
					}


					var appInfoFromForm = param as AppointmentInfo;
					if (appInfoFromForm != null)
					{
						// Form edits match by the edited item's Id; an unknown Id means the form
						// created a new appointment.
						var app = SydefenAppointments.FirstOrDefault(x => x.uniqueName == appInfoFromForm.AppItem.Id.ToString());
						if (app != null)
						{
							if (appInfoFromForm.Action == UpdateAction.Delete)
							{
								SydefenAppointments.Remove(app);
							}
							else
							{
								UpdateFromForm(app, appInfoFromForm);
							}

						}
						else
						{
							SydefenAppointment newApp = new SydefenAppointment();
							UpdateFromForm(newApp, appInfoFromForm, true);

							SydefenAppointments.Add(newApp);
						}
					}
					if (param is UpdateAction)
					{
						updateAction = (UpdateAction)param;
					}

				}

				// The send runs even if the caller set SuppressUpdate, and the flag is restored
				// afterwards; SuppressUpdateFromComponent still blocks it while a packet is
				// applied.
				bool revertSuppress = SuppressUpdate;
				SuppressUpdate = false;

				SynchronizeAppointmentLists(updateAction);


				SendDataToComponent();
				SuppressUpdate = revertSuppress;

			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}


		}

		/// <summary>
		/// Copies the form's item onto app. A newly created changed occurrence gets a fresh Guid
		/// name; other appointments keep whatever name they have until
		/// SetSydefenAppointmentsUniqueName or the packet builder assigns one.
		/// </summary>
		private void UpdateFromForm(SydefenAppointment app, AppointmentInfo appInfoFromForm, bool NewlyCreated = false)
		{

			AppointmentItem info = appInfoFromForm.AppItem;
			if (NewlyCreated && info.Type == AppointmentType.ChangedOccurrence)
			{
				app.uniqueName = Guid.NewGuid().ToString();

			}


			app.StartTime = info.Start;
			app.EndTime = info.End;
			app.Subject = info.Subject;
			app.Description = info.Description;
			app.EventType = Convert.ToInt32(info.Type);
			app.Label = Convert.ToInt32(info.LabelId);
			app.LabelName = info.Location;

			// The bool casts throw when StartValue or EndValue is missing; Update's catch then
			// logs and nothing is merged or sent.
			app.StartValue = (bool)info.CustomFields["StartValue"];
			app.EndValue = (bool)info.CustomFields["EndValue"];
			app.SyncOutlook = info.CustomFields["SyncOutlook"]?.ToString();
			app.iCalImport = info.CustomFields["iCalImport"]?.ToString();
			app.LocationField = info.CustomFields["LocationField"]?.ToString();

			if (appInfoFromForm.AppType == AppointmentType.ChangedOccurrence)
			{
				// A changed occurrence stores only its pattern Id and index, e.g. pattern P at
				// index 3 gives <RecurrenceInfo Id="P" Index="3" />, the form GetResourceIdFromXml
				// reads back.
				app.RecurrenceInfoXml = $"<RecurrenceInfo Id=\"{appInfoFromForm.PatternId}\" Index=\"{appInfoFromForm.RecurrenceIndex}\" />";
			}
			else
			{
				app.RecurrenceInfoXml = info.RecurrenceInfo == null ? string.Empty : info.RecurrenceInfo.ToXml();
			}
		}

		/// <summary>
		/// Synchronize the changes of the SydefenAppointments with the complete appointment list
		/// </summary>
		private void SynchronizeAppointmentLists(UpdateAction updateAction)
		{
			// First, every visible appointment missing from the complete list, matched by
			// uniqueName, is added to it.
			foreach (var item in SydefenAppointments)
			{

				var itemInCompleteList = _SydefenAppointmentsComplete.FirstOrDefault(x => x.uniqueName.Equals(item.uniqueName));
				if (itemInCompleteList == null)
				{
					_SydefenAppointmentsComplete.Add(item);
				}

			}

			List<SydefenAppointment> itemsToRemove = new List<SydefenAppointment>();

			// Then accessible appointments absent from the visible list are dropped. Example:
			// complete [A on a shown output, B on a hidden one] and visible [] after A is deleted:
			// A goes and B stays, because hidden appointments never reach the visible list; with
			// Clear, B goes too.
			List<SydefenAppointment> completeListToRemove = FilterToRemove(_SydefenAppointmentsComplete);

			foreach (SydefenAppointment item in completeListToRemove)
			{

				//keep items that are visible or marked as deleted, everything that should be removed (marked as delete
				//and is visible)
				if (updateAction == UpdateAction.Clear || IsAppointmentVisible(item) == true)
				{
					var itemInCompleteList = SydefenAppointments.FirstOrDefault(x => x.uniqueName.Equals(item.uniqueName));
					if (itemInCompleteList == null)
					{
						itemsToRemove.Add(item);
					}
				}
			}

			foreach (SydefenAppointment item in itemsToRemove)
			{
				_SydefenAppointmentsComplete.Remove(item);
			}
		}



		/// <summary>
		/// Keeps the appointments the logged-in user may access; only these can be removed by the
		/// merge.
		/// </summary>
		private List<SydefenAppointment> FilterToRemove(List<SydefenAppointment> completeList)
		{
			List<SydefenAppointment> filteredCompleteList = new List<SydefenAppointment>();
			try
			{
				foreach (SydefenAppointment eisApp in completeList)
				{

					if (CheckAppointmentUserRight(eisApp))
					{

						filteredCompleteList.Add(eisApp);
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}


			return filteredCompleteList;
		}

		/// <summary>
		/// The packet carries the complete list only. LogUserAction runs even when the send is
		/// suppressed.
		/// </summary>
		private void SendDataToComponent(UpdateAction action = UpdateAction.None)
		{
			try
			{
				if (!SuppressUpdate && !SuppressUpdateFromComponent)
				{
					CalendarEditorTCDP dataPacket = PrepareDataPacket(action);
					((ILayerCommunication)LayerCommunicationFacade.Singleton).SendDataToModel(dataPacket);


				}
				LogUserAction("CalendarChanged", "");
			}
			catch (Exception e)
			{

				SimpleTrace.Error(e.ToString());
			}

		}

		/// <summary>
		/// Rebuilds the visible list from the scheduler's items when the two differ; the early
		/// return also skips the send, while a failure during the rebuild still sends.
		/// </summary>
		private void AppointmentSynchronize(object param)
		{
			try
			{
				if (!IsDifferent())
				{
					return;
				}
				_SydefenAppointments.Clear();
				foreach (AppointmentItem appItem in _Scheduler.AppointmentItems)
				{
					SydefenAppointment sydefenApp = GetSydefenAppFromAppItem(appItem);
					_SydefenAppointments.Add(sydefenApp);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}

			SendDataToComponent();
		}

		/// <summary>
		/// Reports a difference when the counts differ, or when any visible appointment's IsEqual
		/// fails against the scheduler item whose Id string equals its name.
		/// </summary>
		private bool IsDifferent()
		{
			bool retVal = false;
			if (_SydefenAppointments.Count != _Scheduler.AppointmentItems.Count)
			{
				retVal = true;
			}
			else
			{
				foreach (var sydefenApp in _SydefenAppointments)
				{
					AppointmentItem appItem = _Scheduler.AppointmentItems.FirstOrDefault((AppointmentItem x) => (x.Id).ToString().Equals(sydefenApp.uniqueName));
					if (!sydefenApp.IsEqual(appItem))
					{
						retVal = true;

						break;
					}
				}
			}

			return retVal;
		}
		/// <summary>
		/// Converts one packet the same way CopyAppointmentListFromComponent converts each packet;
		/// returns null when the conversion throws.
		/// </summary>
		[Obsolete]
		SydefenAppointment GetAppointmentFromAppPacket(CalendarAppointmentPacket appPacket)
		{
			SydefenAppointment retVal = null;
			try
			{
				CalendarAppointment newApp = CalendarAppointmentConverter.GetCalendarAppointment(appPacket);
				SydefenAppointment eisApp = new SydefenAppointment();
				eisApp.uniqueName = newApp.Name;
				eisApp.StartTime = newApp.Appointment.DevXpressAppointment.Start;
				eisApp.EndTime = newApp.Appointment.DevXpressAppointment.End;
				eisApp.Description = newApp.Appointment.DevXpressAppointment.Description;
				eisApp.EventType = (int)newApp.Appointment.DevXpressAppointment.Type;
				eisApp.Label = newApp.Appointment.DevXpressAppointment.LabelId;
				eisApp.LabelCollection = this._LblCol;
				eisApp.StartValue = newApp.Appointment.SendStartValue;
				eisApp.EndValue = newApp.Appointment.SendEndValue;
				eisApp.RecurrenceInfoXml = newApp.Appointment.ReccurrenceInfoXml;
				eisApp.SyncOutlook = newApp.SyncOutlook;
				eisApp.iCalImport = newApp.iCalImport;
				eisApp.LocationField = newApp.LocationField;

				if (newApp.Appointment.OutputId != Guid.Empty)
				{
					eisApp.ResourceId = newApp.Appointment.OutputId;
				}

				// Recomputes the label from the output Guid: the last label from index 1 on whose
				// ChannelId equals it wins, and without a match the packet's own LabelId stays.
				for (int i = 1; i < _LblCol.Count; i++)
				{
					if (eisApp.ResourceId != null && _LblCol[i].ChannelId == eisApp.ResourceId.ToString())
					{
						eisApp.Label = i;
					}
				}

				eisApp.Subject = newApp.Appointment.DevXpressAppointment.Subject;

				retVal = eisApp;
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Replaces both lists with the packet's appointments: duplicate recurrence patterns are
		/// dropped first, each remaining packet becomes a SydefenAppointment in the complete list,
		/// and the visible list is refiltered when it differs.
		/// </summary>
		[Obsolete]
		void CopyAppointmentListFromComponent(CalendarEditorTCDP val)
		{
			_SydefenAppointmentsComplete?.Clear();
			_SydefenAppointments?.Clear();

			_SydefenAppointmentsComplete = new List<SydefenAppointment>();

			RemoveDuplicates(val.Data.Appointments);

			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Start;Ende;Output;EventType;RecInfoXml");

			foreach (var app in val.Data.Appointments)
			{
				// Conversion sits outside the per-item try, so a packet the converter rejects ends
				// the copy in the caller's catch; failures while filling fields skip only that
				// appointment.
				CalendarAppointment newApp = CalendarAppointmentConverter.GetCalendarAppointment(app);
				try
				{
					SydefenAppointment eisApp = new SydefenAppointment();
					eisApp.uniqueName = newApp.Name;
					eisApp.StartTime = newApp.Appointment.DevXpressAppointment.Start;
					eisApp.EndTime = newApp.Appointment.DevXpressAppointment.End;
					eisApp.Description = newApp.Appointment.DevXpressAppointment.Description;
					eisApp.EventType = (int)newApp.Appointment.DevXpressAppointment.Type;
					eisApp.Label = newApp.Appointment.DevXpressAppointment.LabelId;
					eisApp.LabelCollection = this._LblCol;
					eisApp.StartValue = newApp.Appointment.SendStartValue;
					eisApp.EndValue = newApp.Appointment.SendEndValue;
					eisApp.RecurrenceInfoXml = newApp.Appointment.ReccurrenceInfoXml;
					eisApp.SyncOutlook = newApp.SyncOutlook;
					eisApp.iCalImport = newApp.iCalImport;
					eisApp.LocationField = newApp.LocationField;

					if (newApp.Appointment.OutputId != Guid.Empty)
					{
						eisApp.ResourceId = newApp.Appointment.OutputId;
					}


					// Same label recomputation as in GetAppointmentFromAppPacket.
					for (int i = 1; i < _LblCol.Count; i++)
					{
						if (eisApp.ResourceId != null && _LblCol[i].ChannelId == eisApp.ResourceId.ToString())
						{
							eisApp.Label = i;
						}
					}

					eisApp.Subject = newApp.Appointment.DevXpressAppointment.Subject;


					_SydefenAppointmentsComplete.Add(eisApp);
				}
				catch (Exception e)
				{

					SimpleTrace.DebugError(e.ToString());
				}

			}

			// Refilters only when SydefenAppointments.IsDifferent reports a difference from the
			// new complete list.
			if (SydefenAppointments.IsDifferent(_SydefenAppointmentsComplete))
			{
				try
				{
					SydefenAppointments = new SydefenAppointmentList(FilterByUserAndVisible(_SydefenAppointmentsComplete));
				}
				catch (Exception e)
				{

					SimpleTrace.Error(e.ToString());
				}


			}
		}

		private List<SydefenAppointment> FilterAppointmentsByVisible(List<SydefenAppointment> appList)
		{
			List<SydefenAppointment> filteredList = new List<SydefenAppointment>();
			try
			{
				foreach (var app in appList)
				{
					if (IsAppointmentVisible(app))
					{
						filteredList.Add(app);
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}
			return filteredList;
		}

		/// <summary>
		/// An appointment without a resource id is visible; otherwise it is visible only when an
		/// output with that Guid exists and has AppointmentVisible set. A resource id that is
		/// neither a Guid nor a parsable string throws and leaves the initial true.
		/// </summary>
		private bool IsAppointmentVisible(SydefenAppointment eisApp)
		{
			bool isVisible = true;
			try
			{
				if (eisApp.ResourceId == null)
				{
					//Appointments without resourceID are visible for everyone
					return true;
				}

				Guid resourceId;

				resourceId = new Guid();
				if (eisApp.ResourceId is string str)
				{
					resourceId = Guid.Parse(eisApp.ResourceId.ToString());
				}
				else
				{
					resourceId = (Guid)eisApp.ResourceId;
				}

				isVisible = Outputs.Any(x => x.ID == resourceId && x.AppointmentVisible);


			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

			return isVisible;
		}


		/// <summary>
		/// Among Pattern packets, keeps the first of each group with equal RecurrenceInfoXml and
		/// removes the rest; e.g. patterns P1, P2, P3 sharing one XML leave only P1.
		/// </summary>
		private void RemoveDuplicates(List<CalendarAppointmentPacket> packetList)
		{
			List<CalendarAppointmentPacket> toRemoveFromList = new List<CalendarAppointmentPacket>();

			try
			{
				if (packetList == null)
					return;

				var patterns = packetList.Where((x) => x.EventType == AppointmentType.Pattern);

				if (patterns == null)
					return;

				// patterns is a lazy query over packetList, so removals are collected and applied
				// after the loop; a Pattern packet with null RecurrenceInfoXml throws in FindAll
				// and the catch skips the removal, leaving the list unchanged.
				foreach (var packet in patterns)
				{
					List<CalendarAppointmentPacket> similarOccurenceIds = packetList.FindAll((x) =>
					{
						return ((x.EventType == AppointmentType.Pattern) && (x.RecurrenceInfoXml.Equals(packet.RecurrenceInfoXml)));
					});

					if (similarOccurenceIds != null)
					{

						if (similarOccurenceIds.Count > 1)
						{
							for (int i = 1; i < similarOccurenceIds.Count; i++)
							{
								toRemoveFromList.Add(similarOccurenceIds[i]);
							}
						}
					}
				}

				foreach (CalendarAppointmentPacket item in toRemoveFromList)
				{
					packetList.Remove(item);
				}

			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}


		}

		/// <summary>
		/// Replaces every scheduler item with one built from each visible appointment; does nothing
		/// before Scheduler is set.
		/// </summary>
		private void SetSchedulerAppointments()
		{
			if (_Scheduler == null) return;

			_Scheduler.AppointmentItems.Clear();
			foreach (SydefenAppointment sydefenAppointment in _SydefenAppointments)
			{
				AppointmentItem appItem = GetAppointmentItemFromSydefenAppointment(sydefenAppointment);
				_Scheduler.AppointmentItems.Add(appItem);
			}
		}

		/// <summary>
		/// Builds a scheduler item from a SydefenAppointment, taking Location from LabelName and
		/// loading recurrence only when XML is present.
		/// </summary>
		private AppointmentItem GetAppointmentItemFromSydefenAppointment(SydefenAppointment sydefenAppointment)
		{
			AppointmentItem appItem = new AppointmentItem();

			appItem.AllDay = false;

			appItem.Id = sydefenAppointment.uniqueName;

			appItem.Start = sydefenAppointment.StartTime;
			appItem.End = sydefenAppointment.EndTime;
			appItem.Subject = sydefenAppointment.Subject;
			appItem.Description = sydefenAppointment.Description;
			appItem.Type = (AppointmentType)sydefenAppointment.EventType;
			appItem.LabelId = sydefenAppointment.Label;
			appItem.Location = sydefenAppointment.LabelName;

			// A RecurrenceInfo is created and filled from the XML when the new item has none yet.
			if (!string.IsNullOrEmpty(sydefenAppointment.RecurrenceInfoXml))
			{
				if (appItem.RecurrenceInfo == null)
				{
					RecurrenceInfo ri = new RecurrenceInfo();
					ri.FromXml(sydefenAppointment.RecurrenceInfoXml);
					appItem.SetRecurrenceInfo(ri);
				}
				else
				{
					appItem.RecurrenceInfo.FromXml(sydefenAppointment.RecurrenceInfoXml);
				}
			}

			RecurrenceInfo resultExceptions = new DevExpress.XtraScheduler.RecurrenceInfo();

			appItem.CustomFields["StartValue"] = sydefenAppointment.StartValue;
			appItem.CustomFields["EndValue"] = sydefenAppointment.EndValue;
			appItem.CustomFields["SyncOutlook"] = sydefenAppointment.SyncOutlook;
			appItem.CustomFields["iCalImport"] = sydefenAppointment.iCalImport;
			appItem.CustomFields["LocationField"] = sydefenAppointment.LocationField;

			return appItem;
		}

		/// <summary>
		/// Keeps the appointments from appList that the logged-in user may access.
		/// </summary>
		private List<SydefenAppointment> FilterAppointmentsByUser(List<SydefenAppointment> appList)
		{
			List<SydefenAppointment> filteredList = new List<SydefenAppointment>();
			try
			{
				foreach (var app in appList)
				{
					if (CheckAppointmentUserRight(app))
					{
						filteredList.Add(app);
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

			return filteredList;
		}

		private SydefenAppointmentList FilterAppointmentsByUser(SydefenAppointmentList appList)
		{
			SydefenAppointmentList filteredList = new SydefenAppointmentList();
			try
			{
				foreach (var app in _SydefenAppointmentsComplete)
				{
					if (CheckAppointmentUserRight(app))
					{
						filteredList.Add(app);
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

			return filteredList;
		}

		/// <summary>
		/// With _IgnoreUserManagement the input list itself is returned; otherwise a new list of
		/// the appointments that are both visible and accessible to the logged-in user.
		/// </summary>
		private List<SydefenAppointment> FilterByUserAndVisible(List<SydefenAppointment> appList)
		{
			List<SydefenAppointment> filteredList = new List<SydefenAppointment>();
			try
			{
				if (_IgnoreUserManagement)
				{
					return appList;
				}
				foreach (var app in appList)
				{
					bool isVisilble = IsAppointmentVisible(app);
					bool canAccess = CheckAppointmentUserRight(app);
					if (isVisilble && canAccess)
					{
						filteredList.Add(app);
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}

			return filteredList;
		}
		/// <summary>
		/// The editor and appointments without a resource id always pass; otherwise the user passes
		/// only when an output with that Guid exists and selects the logged-in name. An unknown
		/// output, or a resource id that cannot be read as a Guid, gives false.
		/// </summary>
		private bool CheckAppointmentUserRight(SydefenAppointment EisApp)
		{
			bool result = false;
			try
			{

				if (AppFunctions.IsEditor())
				{
					return true;

				}

				if (EisApp.ResourceId == null)
				{
					//Appointments without resourceID are visible for everyone
					return true;
				}

				CalendarOutput testOutput;

				if (EisApp.ResourceId is string str)
				{
					testOutput = Outputs.FirstOrDefault(x => x.ID == Guid.Parse(EisApp.ResourceId.ToString()));
				}
				else
				{
					testOutput = Outputs.FirstOrDefault(x => x.ID == (Guid)EisApp.ResourceId);
				}

				if (testOutput != null)
				{
					string LoggedInUserName = GetLoggedInUserInfo().Name;

					if (testOutput.SelectedUsers.IsUserSelected(LoggedInUserName))
					{
						result = true;
					}
					else
					{

						return false;
					}
				}




			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}


			return result;
		}
		/// <summary>
		/// Rebuilds Outputs and _LblCol from a packet. Example: with two outputs that the comparer
		/// orders A then B, the labels are [(. . .) Id 0, A Id 1, B Id 2], so each label's Id
		/// equals its index.
		/// </summary>
		void CopyCalendarOutputs(CalendarEditorTCDP val)
		{
			Outputs.Clear();
			_LblCol.Clear();
			// _LblCol was just cleared, so the LblCol getter inside SetEmptyLabel returns the
			// field itself and the empty label lands at index 0.
			SetEmptyLabel();
			int LabelId = 1;
			foreach (CalendarOutputPacket outPacket in val.Data.CalendarOutputs)
			{
				CalendarOutput output = CalendarOutputConverter.GetCalendarOutput(outPacket);
				SetSelectedUsers(output);
				Outputs.Add(output);
			}


			Outputs.Sort(new CalendarOutputComparer());
			//creates a label for every Output
			foreach (CalendarOutput output in Outputs)
			{

				AppointmentLabel appLabelItem = GetAppointmentLabelItem(output, LabelId++);
				_LblCol.Add(appLabelItem);
			}

			OnPropertyChanged("LblCol");
		}

		/// <summary>
		/// An output with no SelectedUsers entries gets every known user selected; otherwise users
		/// missing from its list are added unselected. E.g. known users U1 and U2 with only U1
		/// listed adds U2 with Selected false.
		/// </summary>
		private void SetSelectedUsers(CalendarOutput output)
		{
			try
			{
				bool noUsersSelected = output.SelectedUsers.Count == 0;
				UserManagerInfo userInfos = ComponentModelFacade.Singleton.GetUserInfos(ID.ToProjID());
				foreach (EiSUser user in userInfos.Users)
				{
					if (noUsersSelected)
					{
						output.SelectedUsers.Add(new SelectedUser() { UserName = user.Name, Selected = true });
					}
					else if (!output.SelectedUsers.IsUserInList(user.Name))
					{
						output.SelectedUsers.Add(new SelectedUser() { UserName = user.Name, Selected = false });
					}
				}
			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}
		}

		/// <summary>
		/// Builds a new collection of label clones: the Id 0 label always, every label when user
		/// management is ignored, otherwise only the labels whose output selects the logged-in
		/// name.
		/// </summary>
		ObservableCollection<AppointmentLabel> RefreshLabelCollection(ObservableCollection<AppointmentLabel> appLblCol)
		{
			ObservableCollection<AppointmentLabel> FilteredAppLabels = new ObservableCollection<AppointmentLabel>();
			try
			{

				int lblCounter = 1;
				foreach (AppointmentLabel appLbl in appLblCol)
				{
					if (appLbl.Id == 0)
					{
						FilteredAppLabels.Add(appLbl.Clone());
						continue;
					}

					if (_IgnoreUserManagement)
					{
						FilteredAppLabels.Add(appLbl.Clone());
						continue;

					}
					CalendarOutput associatedOutput = Outputs.FirstOrDefault(x => x.ID.ToString().Equals(appLbl.ChannelId));
					if (associatedOutput != null && associatedOutput.SelectedUsers.IsUserSelected(GetLoggedInUserInfo().Name))
					{
						FilteredAppLabels.Add(appLbl.Clone());
					}
				}


			}
			catch (Exception e)
			{

				SimpleTrace.DebugError(e.ToString());
			}



			return FilteredAppLabels;
		}


		/// <summary>
		///  Creates the labels for the appointments out of the Calendar output Items
		/// </summary>
		/// <param name="output">Calendar output object </param>
		/// <returns></returns>
		private AppointmentLabel GetAppointmentLabelItem(CalendarOutput output, int LabelId)
		{
			AppointmentLabel appLabelItem = new AppointmentLabel();
			appLabelItem.Color = output.OutputColor;
			appLabelItem.ChannelId = output.ID.ToString();
			appLabelItem.Name = output.Name;
			appLabelItem.Id = LabelId;
			appLabelItem.OutputVisible = output.AppointmentVisible;
			return appLabelItem;
		}

		private void SetEmptyLabel()
		{
			AppointmentLabel emptyItem = new AppointmentLabel();
			emptyItem.Color = Color.FromArgb(255, 255, 255, 255);
			emptyItem.Name = "(. . .)"; // show this when no output is selected
			emptyItem.Id = 0;
			LblCol.Add(emptyItem);
		}
		#region File I/O
		/// <summary>
		/// Shows an open dialog with the given default name and filter; returns null when the user
		/// cancels, which the callers' using blocks accept.
		/// </summary>
		private Stream OpenRead(string fileName, string filter)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.FileName = fileName;
			dlg.Filter = filter;
			dlg.FilterIndex = 1;
			if (dlg.ShowDialog() != true)
			{
				return null;
			}
			return dlg.OpenFile();
		}
		private Stream OpenWrite(string fileName, string filter)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = fileName;
			dlg.Filter = filter;
			dlg.FilterIndex = 1;
			if (dlg.ShowDialog() != true)
			{
				return null;
			}
			return dlg.OpenFile();
		}


		#endregion

		#region DataPacket

		/// <summary>
		/// Only the complete appointment list goes into the packet, addressed with this component's
		/// ID.
		/// </summary>
		private CalendarEditorTCDP PrepareDataPacket(UpdateAction action)
		{
			CalendarEditorTCDP dataPacket = new CalendarEditorTCDP(this.ID);

			dataPacket.Data.Appointments = CopySydefenAppointmentToCalendarAppointmentPacket(_SydefenAppointmentsComplete);
			return dataPacket;
		}

		/// <summary>
		/// Reads the Id attribute of a root RecurrenceInfo element; malformed XML or a missing Id
		/// attribute gives string.Empty after logging.
		/// </summary>
		string GetRecurrenceId(string recInfoXml)
		{
			string recId = string.Empty;
			try
			{

				XmlDocument xdoc = new XmlDocument();
				xdoc.LoadXml(recInfoXml);
				recId = xdoc.SelectSingleNode("RecurrenceInfo")?.Attributes["Id"].InnerText;

			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}

			return recId;

		}

		/// <summary>
		/// Builds one packet per appointment. Names come from uniqueName; an unnamed pattern uses
		/// its recurrence Id, and any other unnamed appointment gets a new Guid that is written
		/// back, so later sends reuse it.
		/// </summary>
		private List<CalendarAppointmentPacket> CopySydefenAppointmentToCalendarAppointmentPacket(List<SydefenAppointment> EisAppList)
		{
			List<CalendarAppointmentPacket> retVal = new List<CalendarAppointmentPacket>();
			foreach (var eisApp in EisAppList)
			{
				CalendarAppointment calApp = new CalendarAppointment();
				if (!string.IsNullOrEmpty(eisApp.uniqueName))
				{
					calApp.Name = eisApp.uniqueName;
				}
				else
				{
					//that should not happen and is just for safety
					if (eisApp.EventType == (int)AppointmentType.Pattern)
					{
						string recurId = GetRecurrenceId(eisApp.RecurrenceInfoXml);
						calApp.Name = recurId;
					}
					else
					{
						//that seems to happen when further packages are sent from the component
						calApp.Name = Guid.NewGuid().ToString();
						eisApp.uniqueName = calApp.Name;
					}
				}

				AppointmentType appType = (AppointmentType)eisApp.EventType;
				// The DevExpress appointment is created for the stored type, so patterns and
				// occurrences keep their kind in the packet.
				Appointment appBase = DevExpress.XtraScheduler.Compatibility.StaticAppointmentFactory.CreateAppointment((AppointmentType)eisApp.EventType);
				calApp.Appointment = new ExtendedAppointment(calApp.Name, appBase);

				// Only a label whose ChannelId parses as a Guid sets OutputId; a Label outside
				// _LblCol throws and ends the whole send in SendDataToComponent's catch.
				if (Guid.TryParse(_LblCol[eisApp.Label].ChannelId, out Guid outputId))
				{
					calApp.Appointment.OutputId = outputId;
				}

				calApp.Appointment.DevXpressAppointment.Subject = eisApp.Subject;
				calApp.Appointment.DevXpressAppointment.Start = eisApp.StartTime;
				calApp.Appointment.DevXpressAppointment.End = eisApp.EndTime;
				calApp.Appointment.DevXpressAppointment.Description = eisApp.Description;
				calApp.Appointment.DevXpressAppointment.LabelId = eisApp.Label;
				calApp.Appointment.SendStartValue = eisApp.StartValue;
				calApp.Appointment.SendEndValue = eisApp.EndValue;
				calApp.Appointment.ReccurrenceInfoXml = eisApp.RecurrenceInfoXml;

				calApp.Appointment.SyncOutlook = eisApp.SyncOutlook;
				calApp.Appointment.iCalImport = eisApp.iCalImport;
				calApp.Appointment.LocationField = eisApp.LocationField;

				retVal.Add(CalendarAppointmentConverter.GetCalendarAppointmentPacket(calApp));

			}
			return retVal;

		}

		#endregion

		/// <summary>
		/// Unhooks the handlers Initialize attached, releases the commands and, on a client with
		/// settings loaded, saves WorkTime to the config file.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if (AppFunctions.IsClient())
			{
				ComponentModelFacade.Singleton.OnUserChanged -= cmf_onUserChanged;
				this.OnUserChanged -= cmf_onUserChanged;
			}


			TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
			AppointmentInsertedCommand = null;
			AppointmentDeletedCommand = null;
			AppointmentDropCommand = null;
			AppointmentChangedCommand = null;
			AppointmentDeleteAllCommand = null;
			AppointmentICalImportCommand = null;
			AppointmentResizeCommand = null;
			AppointmentOutlookImportCommand = null;

			if (AppFunctions.IsClient())
			{
				if (SettingsManager != null)
				{
					SetWorkTimeConfigValue(WorkTime);
					SettingsManager.SaveConfigValuesToFile();
				}

			}
		}
	}


}
