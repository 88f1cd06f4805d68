/*
 * Edits an alarm time by splitting the view model's AlarmTime into hour, minute and AM/PM strings
 * that feed selection lists, and writes each user change back. The selection setters call
 * UpdateAlarmTime, which parses the three strings into a DateTime and assigns it to the view
 * model. The view model's change notification then runs UpdateSelectedAlarmTime, which refreshes
 * the strings through their backing fields so that no setter fires again. A double click toggles
 * an edit mode and, when that mode is left, commits the time through a command. A separate dialog
 * edits the view model's output list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.BasicControls.WPF.Common.Controls;
using Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.Controls;
using Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.AlarmClockOutputListEditor;
using Sydefen.ComponentProvider.ViewModelVisible.AlarmClockEditor;
using Sydefen.Component.Definitions;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor
{
    /// <summary>
    /// Interaktionslogik für AlarmClockEditorControl.xaml
    /// </summary>
    public partial class AlarmClockEditorControl : SydefenControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True while the control is in time-setting mode; a double click flips it in
        /// ContentControl1_OnMouseDoubleClick.
        /// </summary>
        private bool _IsSetTime;
        public bool IsSetTime
        {
            get { return _IsSetTime; }
            set
            {
                _IsSetTime = value;
                RaisePropertyChanged("IsSetTime");
            }
        }

        private List<string> _Hours;
        public List<string> Hours
        {
            get { return _Hours; }
            set
            {
                _Hours = value;
                RaisePropertyChanged("Hours");
            }
        }

        private string _SelectedHour;
        public string SelectedHour
        {
            get { return _SelectedHour; }
            set
            {
                // Equal values return early, so setting the same string again does not write
                // AlarmTime a second time.
                if (_SelectedHour == value)
                {
                    return;
                }

                _SelectedHour = value;
                // UpdateAlarmTime runs before the notification, so the view model already holds
                // the new time when listeners react to SelectedHour.
                UpdateAlarmTime();
                RaisePropertyChanged("SelectedHour");
            }
        }

        private List<string> _Minutes;
        public List<string> Minutes
        {
            get { return _Minutes; }
            set
            {
                _Minutes = value;
                RaisePropertyChanged("Minutes");
            }
        }

        private string _SelectedMinute;
        public string SelectedMinute
        {
            get { return _SelectedMinute; }
            set
            {
                if (_SelectedMinute == value)
                {
                    return;
                }

                _SelectedMinute = value;
                UpdateAlarmTime();
                RaisePropertyChanged("SelectedMinute");
            }
        }

        private List<string> _TimeFormats;
        public List<string> TimeFormats
        {
            get { return _TimeFormats; }
            set
            {
                _TimeFormats = value;
                RaisePropertyChanged("TimeFormats");
            }
        }

        private string _SelectedTimeFormat;
        public string SelectedTimeFormat
        {
            get { return _SelectedTimeFormat; }
            set
            {
                if (_SelectedTimeFormat == value)
                {
                    return;
                }

                _SelectedTimeFormat = value;
                UpdateAlarmTime();
                RaisePropertyChanged("SelectedTimeFormat");
            }
        }

        /// <summary>
        /// The constructor of the component.
        /// </summary>
        /// <param name="ecvm">The viewmodel for this component.</param>
        public AlarmClockEditorControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            // The cast throws InvalidCastException unless the given view model is an
            // AlarmClockEditorViewModel.
            _ViewModel = (AlarmClockEditorViewModel)ecvm;
            _ViewModel.PropertyChanged += _ViewModel_PropertyChanged;

            InitializeComponent();
            // _ViewModel must be set before this call, because InitializeProperties reads its
            // format flag and AlarmTime.
            InitializeProperties();
        }

        private AlarmClockEditorViewModel _ViewModel;
        private AlarmClockOutputListEditor.AlarmClockOutputListEditor dialog;

        private void _ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // An AlarmTime change only resynchronizes the strings, while a format change rebuilds
            // the lists, because the hour range differs between the two modes.
            if (args.PropertyName == "AlarmTime")
            {
                UpdateSelectedAlarmTime();
            }
            else if (args.PropertyName == "IsMilitaryTimeFormat")
            {
                InitializeProperties();
            }
        }

        private void UpdateAlarmTime()
        {
            _ViewModel.AlarmTime = GetSelectedDateTime();
        }

        private DateTime GetSelectedDateTime()
        {
            try
            {
                // When IsMilitaryTimeFormat is true, the strings are read as a 12-hour time with
                // AM/PM; for example "7", "5" and "PM" become "07:05 PM" and parse to 19:05.
                // Otherwise hour and minute are read as a 24-hour "HH:mm" time.
                if (_ViewModel.IsMilitaryTimeFormat)
                {
                    return DateTime.ParseExact(
                        SelectedHour.PadLeft(2, '0') + ":" + SelectedMinute.PadLeft(2, '0') + " " + SelectedTimeFormat,
                        "hh:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None);
                }

                // Neither pattern has a date part, so the parsed value carries the current date.
                return DateTime.ParseExact(
                    SelectedHour.PadLeft(2, '0') + ":" + SelectedMinute.PadLeft(2, '0'),
                    "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("Failed to parse time. {0}", ex.ToString()));
            }

            // Any parse failure, including a null selection, is logged and the current time is
            // returned, so AlarmTime becomes now.
            return DateTime.Now;
        }

        private void InitializeProperties()
        {
            List<string> hours = new List<string>();

            // In 12-hour mode the hours run from 01 to 12, otherwise from 00 to 23. All values are
            // zero padded to match the strings that UpdateSelectedAlarmTime produces.
            if (_ViewModel.IsMilitaryTimeFormat)
            {
                for (int i = 1; i < 13; i++)
                {
                    hours.Add(i.ToString().PadLeft(2, '0'));
                }

                Hours = hours;
            }
            else
            {
                for (int i = 0; i < 24; i++)
                {
                    hours.Add(i.ToString().PadLeft(2, '0'));
                }

                Hours = hours;
            }

            List<string> minutes = new List<string>();
            for (int i = 0; i < 60; i++)
            {
                minutes.Add(i.ToString().PadLeft(2, '0'));
            }

            Minutes = minutes;

            TimeFormats = new List<string> { "AM", "PM" };

            // The selections are refreshed after the lists are replaced, so the current AlarmTime
            // is shown against the new ranges.
            UpdateSelectedAlarmTime();
        }

        #region overrides

        public override void PrepareSwitchPage(Sydefen.Definitions.IDs.PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
            // An output dialog that is still open when the page switches is cancelled, so its
            // edits are not applied.
            try
            { if (dialog != null) { dialog.CloseWithCancel(); } }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void Dispose()
        {
            Resources.Clear();
            Resources = null;

            base.Dispose();
        }

        #endregion

        #region CodeBehind

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void EditOutputs_Click(object sender, RoutedEventArgs args)
        {
            // Output editing works only in a client process and for users with the modify right;
            // otherwise the click does nothing.
            if (!AppFunctions.IsClient())
            {
                return;
            }

            if (!_ViewModel.HasModifyableRight(_ViewModel.Rights))
            { return; }

            try
            {
                // The dialog edits a view model built from the current output list, and the result
                // is copied back only when ShowDialog returns true.
                AlarmClockOutputListEditorViewModel data = new AlarmClockOutputListEditorViewModel(_ViewModel.OutputList);
                dialog = new AlarmClockOutputListEditor.AlarmClockOutputListEditor();
                dialog.DataContext = data;

                // ShowDialog is owned by the process main window handle and blocks until the
                // dialog closes. Any exception here, including one from reading Value of a null
                // result, is logged and not rethrown.
                if (dialog.ShowDialog(Process.GetCurrentProcess().MainWindowHandle).Value)
                {
                    _ViewModel.OutputList = data.GetOutputList();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("AlarmClockEditor: Failed to configure outputs {0}", ex.Message));
            }
            finally
            {
                // Clearing the field in finally tells PrepareSwitchPage that no dialog is open to
                // cancel.
                dialog = null;
            }
        }

        private void UpdateSelectedAlarmTime()
        {
            if (_ViewModel.IsMilitaryTimeFormat)
            {
                // Example: 19:05 formats as "07:05 PM". The hour is the text before the colon
                // ("07"). The minute lies between colon and space: IndexOf gives 2 and 5, so the
                // length is 5-2-1 = 2, giving "05". The designator is the rest ("PM").
                var text = _ViewModel.AlarmTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);

                // The backing fields are assigned directly, so the setters do not call
                // UpdateAlarmTime and write AlarmTime back while it is being read.
                _SelectedHour = text.Substring(0, text.IndexOf(':'));
                _SelectedMinute = text.Substring(text.IndexOf(':') + 1, text.IndexOf(' ') - text.IndexOf(':') - 1);
                _SelectedTimeFormat = text.Substring(text.IndexOf(' ') + 1);
                RaisePropertyChanged("SelectedHour");
                RaisePropertyChanged("SelectedMinute");
                RaisePropertyChanged("SelectedTimeFormat");
            }
            else
            {
                // In 24-hour mode the text is, for example, "19:05", and SelectedTimeFormat is
                // left unchanged.
                var text = _ViewModel.AlarmTime.ToString("HH:mm", CultureInfo.InvariantCulture);
                _SelectedHour = text.Substring(0, text.IndexOf(':'));
                _SelectedMinute = text.Substring(text.IndexOf(':') + 1);

                RaisePropertyChanged("SelectedHour");
                RaisePropertyChanged("SelectedMinute");
            }
        }

        private void AlarmClockEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Raises the selection notifications again once the control has loaded.
            UpdateSelectedAlarmTime();
        }

        private void ContentControl1_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Edit mode toggles only with the usable right. Without that right IsSetTime keeps its
            // value, so while it is false each double click still commits the time.
            if (_ViewModel.HasUsableRight(_ViewModel.Rights))
            {
                IsSetTime = !IsSetTime;
            }

            if (!IsSetTime)
            {
                // Leaving edit mode marks the view model active and sends the parsed selection to
                // TimeChangedCommand; if parsing fails, the current time is sent instead.
                if (_ViewModel != null)
                {
                    _ViewModel.Active = true;
                    _ViewModel.TimeChangedCommand.Execute(GetSelectedDateTime());
                }
            }
        }
        #endregion
    }
}
