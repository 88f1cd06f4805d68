/*
 * Shows an appointment calendar view whose seven weekday labels reflect the recurrence XML of the
 * bound appointment. Once the control is loaded, ResourceInfo is bound two-way to
 * Appointment.RecurrenceInfoXml on the view model. Each change parses the WeekDays attribute and
 * shows days outside the pattern faded and struck through. A left click opens a modal
 * AppointmentForm on the same view model when the user's rights allow it, and PrepareSwitchPage
 * cancels that dialog while it is open. The thread culture follows TranslatorDictionary at
 * construction and on every language change, and Dispose removes the static language handler.
 */
using Sydefen.Components.Resources;
using Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using Sydefen.ComponentModel;
using DevExpress.XtraScheduler;
using System.Threading;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar
{
    /// <summary>
    /// Interaktionslogik für SimpleCalendarUC.xaml
    /// </summary>
    public partial class SimpleCalendarUC : UserControl, IDisposable
    {
        /// <summary>
        /// Set only while the modal AppointmentForm is open, so that PrepareSwitchPage can cancel
        /// it; it is null at all other times.
        /// </summary>
        private AppointmentForm wnd;

        public static readonly DependencyProperty ResourceInfoProperty =
            DependencyProperty.Register(
                "ResourceInfo",
                typeof(string),
                typeof(SimpleCalendarUC),
                new FrameworkPropertyMetadata(string.Empty, OnResourceInfoChanged)
                );

        private static void OnResourceInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is SimpleCalendarUC scUC)
                {
                    scUC.ResourceInfo = e.NewValue as string;
                    // Every new recurrence XML repaints the labels. An empty or null value returns
                    // early in SetDays and leaves the previous marking in place.
                    scUC.SetDays(scUC.ResourceInfo);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        public void SetDays(string recInfoXml )
        {
            try
            {
                int days = -1;

                if (string.IsNullOrEmpty(recInfoXml))
                {
                    return;
                }
                // A result of -1 means there is no readable WeekDays value, for example no
                // RecurrenceInfo element, no such attribute or a non-numeric value.
                days = GetDaysFromReccurrenceXml(recInfoXml);

                // Zero is a valid result and strikes out all seven days, while -1 falls back to
                // showing every day as active.
                if (days >= 0)
                {
                    SetWeekDay((WeekDays)days);
                }
                else
                {
                    SetWeekDay(WeekDays.EveryDay);
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Each WeekDays flag is tested on its own. A set flag shows its label at full opacity with
        /// no decoration, and a missing flag shows it at 0.3 opacity and struck through. With the
        /// DevExpress values Sunday=1 through Saturday=64, a WeekDays value of 62 leaves Monday to
        /// Friday normal and marks txtSo and txtSa.
        /// </summary>
        private void SetWeekDay(WeekDays days)
        {
            // EveryDay combines all seven flags, so this shortcut gives the same result as the
            // individual checks below.
            if (days == WeekDays.EveryDay)
            {
                this.txtSo.Opacity = 1.0;
                this.txtSo.TextDecorations = null;

                this.txtMo.Opacity = 1.0;
                this.txtMo.TextDecorations = null;

                this.txtTue.Opacity = 1.0;
                this.txtTue.TextDecorations = null;

                this.txtWed.Opacity = 1.0;
                this.txtWed.TextDecorations = null;

                this.txtThu.Opacity = 1.0;
                this.txtThu.TextDecorations = null;

                this.txtFr.Opacity = 1.0;
                this.txtFr.TextDecorations = null;

                this.txtSa.Opacity = 1.0;
                this.txtSa.TextDecorations = null;
                return;
            }


            if ((days & WeekDays.Sunday) == WeekDays.Sunday)
            {
                this.txtSo.Opacity = 1.0;
                this.txtSo.TextDecorations = null;
            }
            else
            {
                this.txtSo.Opacity = 0.3;
                this.txtSo.TextDecorations = TextDecorations.Strikethrough;
            }


            if ((days & WeekDays.Monday) == WeekDays.Monday)
            {
                this.txtMo.Opacity = 1.0;
                this.txtMo.TextDecorations = null;

            }
            else
            {
                this.txtMo.Opacity = 0.3;
                this.txtMo.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & WeekDays.Tuesday) == WeekDays.Tuesday)
            {
                this.txtTue.Opacity = 1.0;
                this.txtTue.TextDecorations = null;
            }
            else
            {
                this.txtTue.Opacity = 0.3;
                this.txtTue.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & WeekDays.Wednesday) == WeekDays.Wednesday)
            {
                this.txtWed.Opacity = 1.0;
                this.txtWed.TextDecorations = null;
            }
            else
            {
                this.txtWed.Opacity = 0.3;
                this.txtWed.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & WeekDays.Thursday) == WeekDays.Thursday)
            {
                this.txtThu.Opacity = 1.0;
                this.txtThu.TextDecorations = null;
            }
            else
            {
                this.txtThu.Opacity = 0.3;
                this.txtThu.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & WeekDays.Friday) == WeekDays.Friday)
            {
                this.txtFr.Opacity = 1.0;
                this.txtFr.TextDecorations = null;
            }
            else
            {
                this.txtFr.Opacity = 0.3;
                this.txtFr.TextDecorations = TextDecorations.Strikethrough;
            }

            if ((days & WeekDays.Saturday) == WeekDays.Saturday)
            {
                this.txtSa.Opacity = 1.0;
                this.txtSa.TextDecorations = null;
            }
            else
            {
                this.txtSa.Opacity = 0.3;
                this.txtSa.TextDecorations = TextDecorations.Strikethrough;
            }
        }

        private int GetDaysFromReccurrenceXml(string RecurrenceInfoXml)
        {
            int days = -1;

            try
            {
                if (!string.IsNullOrEmpty(RecurrenceInfoXml))
                {
                    const string AttrWeekDays = "WeekDays";

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(RecurrenceInfoXml);
                    // Takes the first RecurrenceInfo element anywhere in the document. If there is
                    // none, n is null, the loop throws, the error is logged and -1 is returned.
                    XmlNode n = doc.SelectSingleNode("//RecurrenceInfo");
                    foreach (XmlAttribute i in n.Attributes)
                    {
                        if (i.Name == AttrWeekDays)
                        {
                            // Convert.ToInt32 parses with the current culture. If parsing fails,
                            // the catch below leaves days at -1.
                            days = Convert.ToInt32(i.Value);
                        }
                    }



                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }


            return days;
        }

        public string ResourceInfo
        {
            get { return (string)this.GetValue(ResourceInfoProperty); }
            set { this.SetValue(ResourceInfoProperty, value); }
        }

        public SimpleCalendarUC()
        {
            // The culture is set before InitializeComponent, so it is already current on this
            // thread while the XAML content is created.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            // The handler is registered on a static event, so this instance stays referenced by
            // TranslatorDictionary until Dispose.
            TranslatorDictionary.OnLanguageChanged += new TranslatorDictionary.LanguageChangedDelegate(this.TranslatorDictionary_OnLanguageChanged);

            this.InitializeComponent();

            // The binding waits for Loaded because this control is constructed before the host
            // adds it to its grid, so the inherited DataContext is not yet available in the
            // constructor.
            this.Loaded += SimpleCalendarControl_Loaded;

        }

        private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);

            // The date editors are given the new culture explicitly for their input masks.
            this.dtDateFrom.MaskCulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
            this.dtDateTo.MaskCulture = CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode);
        }

        private void SimpleCalendarControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetResourceInfoBinding();
        }
        private void SetResourceInfoBinding()
        {
            try
            {
                if (this.DataContext is SimpleCalendarViewModel scvm)
                {
                    // Source is set explicitly to the view model that was found through the
                    // inherited DataContext.
                    Binding b = new Binding();
                    b.Source = scvm;
                    b.Path = new PropertyPath("Appointment.RecurrenceInfoXml");
                    // TwoWay connects ResourceInfo to the appointment's recurrence XML. The
                    // property callback then repaints the weekday labels from each value it
                    // receives.
                    b.Mode = BindingMode.TwoWay;
                    b.UpdateSourceTrigger = UpdateSourceTrigger.Default;

                    BindingOperations.SetBinding(this, ResourceInfoProperty, b);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }



        private void GrdMain_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Two checks must pass before the editor opens: CheckAppointmentUserRight, and then
            // HasUsableRight on the view model's Rights.
            if (!(this.DataContext is SimpleCalendarViewModel scvmv)) return;
            if (!scvmv.CheckAppointmentUserRight())
            {
                return;
            }
            if (scvmv.HasUsableRight(scvmv.Rights))
            {
                this.wnd = new AppointmentForm();
                this.wnd.Owner = Window.GetWindow(this);
                this.wnd.DataContext = DataContext;
                // ShowDialog blocks until the form closes, so wnd is cleared only afterwards. The
                // form shares this DataContext and edits the same view model.
                this.wnd.ShowDialog();
                this.wnd = null;
            }
        }

        private void GrdMain_OnMouseEnter(object sender, MouseEventArgs e)
        {

            try
            {
                if (this.DataContext is SydefenVisibleComponentViewModel evcvm)
                {
                    // Reports that the pointer has entered (true) to the view model; OnMouseLeave
                    // sends false through the same command.
                    evcvm.SendMouseOverCommand.Execute(true);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void GrdMain_OnMouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.DataContext is SydefenVisibleComponentViewModel evcvm)
                {
                    evcvm.SendMouseOverCommand.Execute(false);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void PrepareSwitchPage(PPCID PageID)
        {
            try
            {
                // wnd is non-null only while ShowDialog is running, so an open form is closed with
                // cancel before the page changes.
                if (this.wnd != null)
                    this.wnd.CloseWithCancel();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void Dispose()
        {
            // A new delegate on the same instance and method equals the registered one, so this
            // removes the handler and TranslatorDictionary no longer holds this instance.
            TranslatorDictionary.OnLanguageChanged -= new TranslatorDictionary.LanguageChangedDelegate(this.TranslatorDictionary_OnLanguageChanged);
        }
    }
}
