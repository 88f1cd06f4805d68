/*
 * Date range picker built on a combo box whose dropdown template holds a start calendar and a
 * finish calendar. Opening the dropdown reloads both calendars from their bindings in the current
 * culture and shows the month of each selected date. The Apply button writes the calendar
 * selections back to their sources and closes the dropdown. The two dates, the second-calendar
 * flag and the apply command are exposed as dependency properties. Mouse capture held by a
 * calendar is released on button up.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Sydefen.Definitions;
using Calendar = System.Windows.Controls.Calendar;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ConsumptionValue
{
    /// <summary>
    /// Interaction logic for DatePickerControl.xaml
    /// </summary>
    public partial class DatePickerControl : System.Windows.Controls.UserControl 
    {
        #region DependencyProperties
        
        /// <summary>DependencyProperty: StartDate der Combobox </summary>
        public static readonly DependencyProperty StartDateProperty =
            DependencyProperty.Register("StartDate",
                                        typeof(DateTime),
                                        typeof(DatePickerControl),
                                        new PropertyMetadata(DateTime.Now, StartDateChanged ));

        /// <summary>
        /// The default DateTime.Now is read once, when the type's static fields are initialised. An
        /// unbound control therefore starts at that moment, not at its own creation time.
        /// </summary>
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        private static void StartDateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>DependencyProperty: FinishDate der Combobox </summary>
        public static readonly DependencyProperty FinishDateProperty =
            DependencyProperty.Register("FinishDate",
                                        typeof(DateTime),
                                        typeof(DatePickerControl),
                                        new PropertyMetadata(DateTime.Now, FinishDateChanged));

        /// <summary>
        /// The same default rule applies here, so unbound start and finish dates begin at nearly
        /// the same instant.
        /// </summary>
        public DateTime FinishDate
        {
            get { return (DateTime)GetValue(FinishDateProperty); }
            set { SetValue(FinishDateProperty, value); }
        }

        private static void FinishDateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>DependencyProperty: ShowSecondCalendar der Combobox </summary>
        public static readonly DependencyProperty ShowSecondCalendarProperty =
            DependencyProperty.Register("ShowSecondCalendar",
                                        typeof(Boolean),
                                        typeof(DatePickerControl),
                                        new PropertyMetadata(true, ShowSecondCalendarChanged));

        public bool ShowSecondCalendar
        {
            get { return (bool)GetValue(ShowSecondCalendarProperty); }
            set { SetValue(ShowSecondCalendarProperty, value); }
        }

        private static void ShowSecondCalendarChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        
        /// <summary> DependencyProperty: ApplyClickCommand des Buttons </summary>
        public static readonly DependencyProperty ApplyClickCommandProperty =
            DependencyProperty.Register("ApplyClickCommand",
                                        typeof(ICommand),
                                        typeof(DatePickerControl));

        
        /// <summary>
        /// Has no default value, so it stays null until it is set or bound.
        /// </summary>
        public ICommand ApplyClickCommand
        {
            get { return (ICommand)GetValue(ApplyClickCommandProperty); }
            set { SetValue(ApplyClickCommandProperty, value); }
        }



        #endregion

        public DatePickerControl()
        {          
            this.InitializeComponent();      
        }

        /// <summary> Will be called when the apply button is clicked. </summary>
        private void ApplyButtonClick(object sender, RoutedEventArgs args)
        {
            try
            {
                // The calendars live in the combo box template, so each click looks them up by
                // name; if the template lacks one, that calendar is skipped.
                Calendar startDateCalendar = MainComboBox.Template.FindName("StartDateCalendar", MainComboBox) as Calendar;
                if (startDateCalendar != null)
                {
                    var be = startDateCalendar.GetBindingExpression(Calendar.SelectedDateProperty);
                    // UpdateSource commits the calendar's current SelectedDate to its binding
                    // source at this point, so a date picked in the dropdown is applied on this
                    // click.
                    be.UpdateSource();
                }
                Calendar finishDateCalendar = MainComboBox.Template.FindName("FinishDateCalendar", MainComboBox) as Calendar;
                if (finishDateCalendar != null)
                {
                    var be = finishDateCalendar.GetBindingExpression(Calendar.SelectedDateProperty);
                    be.UpdateSource();
                }
                // Closing comes after both commits. Any exception, such as a calendar with no
                // SelectedDate binding, is logged and leaves the dropdown open.
                MainComboBox.IsDropDownOpen = false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

 

        private void PART_Popup_Opened(object sender, EventArgs e)
        {
            Calendar startDateCalendar = MainComboBox.Template.FindName("StartDateCalendar", MainComboBox) as Calendar;
            if (startDateCalendar != null)
            {
                // Setting the language makes month and day names follow the current culture
                // instead of the element's default language.
                startDateCalendar.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
                var be = startDateCalendar.GetBindingExpression(Calendar.SelectedDateProperty);
                // UpdateTarget reloads the selection from the source, discarding any pick that was
                // left unapplied when the dropdown last closed.
                be.UpdateTarget();
                if (startDateCalendar.SelectedDate != null)
                {
                    // Moves the visible month to the selected date, so the calendar opens on the
                    // month of that date.
                    startDateCalendar.DisplayDate = startDateCalendar.SelectedDate.Value;
                }
            }
            Calendar finishDateCalendar = MainComboBox.Template.FindName("FinishDateCalendar", MainComboBox) as Calendar;
            if (finishDateCalendar != null)
            {
                finishDateCalendar.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
                var be = finishDateCalendar.GetBindingExpression(Calendar.SelectedDateProperty);
                // The finish calendar is refreshed the same way, so both calendars show the bound
                // values each time the dropdown opens.
                be.UpdateTarget();
                if (finishDateCalendar.SelectedDate != null)
                {
                    finishDateCalendar.DisplayDate = finishDateCalendar.SelectedDate.Value;
                }
            }
        }
        
        private void Calendar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs the base preview-up handling, then releases capture if a calendar part still
            // holds it. The WPF Calendar keeps mouse capture after a click, so the next click
            // elsewhere, such as on Apply, would otherwise only end that capture.
            base.OnPreviewMouseUp(e);
            if (Mouse.Captured is Calendar || Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
    }
}
