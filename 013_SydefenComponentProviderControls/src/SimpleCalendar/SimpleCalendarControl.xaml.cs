/*
 * Hosts one of two calendar views in mainGrid and swaps them according to a style string. The
 * constructor stores the view model as DataContext. Init then binds SimpleCalendarStyle one-way to
 * the view model's property and calls ChangeUserControl with the current value, and later changes
 * arrive through the property callback. DateRangeVMV shows SimpleCalendarUCNew and Appointment
 * shows SimpleCalendarUC, and the outgoing child is disposed when it is replaced. The child
 * inherits this control's DataContext, and Dispose releases the child before the base class and
 * the template.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar
{
    /// <summary>
    /// Interaction logic for SimpleCalendarControl.xaml
    /// </summary>
    public partial class SimpleCalendarControl : SydefenControl
    {
        /// <summary>
        /// The default is the Appointment name, so without a view model binding the appointment
        /// view is shown. WPF calls the change callback only when the value actually changes, so
        /// the default alone never builds a child; Init does that.
        /// </summary>
        public static readonly DependencyProperty SimpleCalendarStyleProperty =
            DependencyProperty.Register(
                "SimpleCalendarStyle",
                typeof(string),
                typeof(SimpleCalendarControl),
                new FrameworkPropertyMetadata(
                    SimpleCalendarType.Appointment.ToString(),
                    OnSimpleCalendarStyleProperty
                    ));

        public string SimpleCalendarStyle
        {
            get => GetValue(SimpleCalendarStyleProperty) as string;
            set => SetValue(SimpleCalendarStyleProperty, value);
        }

        private static void OnSimpleCalendarStyleProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is SimpleCalendarControl ucc)
                {
                    // NewValue is the string that was set or bound. Any failure, including a null
                    // value whose ToString throws, is logged and leaves the current child in
                    // place.
                    ucc.ChangeUserControl(e.NewValue.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// sType is compared to the enum names exactly and case-sensitively, and any other text
        /// leaves mainGrid unchanged. Only the child at index 0 is checked, removed and disposed,
        /// so the grid holds one view at a time as long as children are added only here.
        /// </summary>
        private void ChangeUserControl(string sType)
        {
            try
            {
                if (sType.Equals(SimpleCalendarType.DateRangeVMV.ToString()))
                {
                    if (this.mainGrid.Children.Count > 0)
                    {
                        // Returning early keeps the existing view and its state when the same
                        // style is applied twice, as happens when Init runs after the binding has
                        // already built the view.
                        if (this.mainGrid.Children[0] is SimpleCalendarUCNew)
                        {
                            //NOP Same Type
                            return;
                        }

                        UIElement ui = this.mainGrid.Children[0];
                        this.mainGrid.Children.Remove(this.mainGrid.Children[0]);
                        // Disposing the removed view lets it release its subscriptions, such as
                        // the static language event that SimpleCalendarUC registers.
                        if (ui is IDisposable d)
                        {
                            d.Dispose();
                        }
                        ui = null;
                    }
                    this.mainGrid.Children.Add(new SimpleCalendarUCNew());
                }
                else if (sType.Equals(SimpleCalendarType.Appointment.ToString()))
                {
                    if (this.mainGrid.Children.Count > 0)
                    {
                        if (this.mainGrid.Children[0] is SimpleCalendarUC)
                        {
                            //NOP Same Type
                            return;
                        }

                        UIElement ui = this.mainGrid.Children[0];
                        this.mainGrid.Children.Remove(this.mainGrid.Children[0]);
                        if (ui is IDisposable d)
                        {
                            d.Dispose();
                        }
                        ui = null;
                    }
                    this.mainGrid.Children.Add(new SimpleCalendarUC());
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

        }

        public SimpleCalendarControl(SydefenComponentViewModel ecvm)
        {
            // DataContext is set before InitializeComponent and Init, so the binding in
            // SetSimpleCalendarStyle finds the view model and the child views created in Init
            // inherit it.
            this.DataContext = ecvm;
            InitializeComponent();
            this.Loaded += SimpleCalendarControl_Loaded;
            Init();
        }

        private void Init()
        {
            try
            {
                SetSimpleCalendarStyle();
                ChangeUserControl(this.SimpleCalendarStyle);

            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

        }

        private void SetSimpleCalendarStyle()
        {
            try
            {
                // Without a SimpleCalendarViewModel no binding is made, and the style stays at its
                // Appointment default.
                if (this.DataContext is SimpleCalendarViewModel scvm)
                {
                    Binding b = new Binding();
                    b.Source = scvm;
                    b.Path = new PropertyPath("SimpleCalendarStyle");
                    // The binding is OneWay because the view model decides which view is shown and
                    // this control never writes the style back.
                    b.Mode = BindingMode.OneWay;
                    b.UpdateSourceTrigger = UpdateSourceTrigger.Default;

                    // If the bound value differs from the current one, the change callback swaps
                    // the child right away. The later ChangeUserControl call in Init then finds
                    // the same type and returns.
                    BindingOperations.SetBinding(this, SimpleCalendarStyleProperty, b);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SimpleCalendarControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public override void PrepareSwitchPage(PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
        }

        /// <summary>
        /// The child calendar is disposed first, so it leaves the static language event. The
        /// template is disposed after the base class, then references are cleared so the view
        /// model is no longer held by this control.
        /// </summary>
        public override void Dispose()
        {
            if (this.mainGrid.Children.Count > 0 && this.mainGrid.Children[0] is IDisposable d)
            {
                d.Dispose();
            }
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
            this.Content = null;
            this.DataContext = null;

        }
    }
}
