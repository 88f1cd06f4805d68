using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.BasicControls.WPF.Common.Controls
{
    /// <summary>
    /// An on/off switch: a click flips On and raises SwitchChanged. On set from code (or a
    /// binding) raises no SwitchChanged, so a handler may set it back (e.g. when the user lacks
    /// the right) without being called again. The template is in Themes/Generic.xaml.
    /// </summary>
    public class SwitcherControl : Control
    {
        public static readonly DependencyProperty OnProperty = DependencyProperty.Register("On", typeof(bool), typeof(SwitcherControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly RoutedEvent SwitchChangedEvent = EventManager.RegisterRoutedEvent("SwitchChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SwitcherControl));

        static SwitcherControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SwitcherControl), new FrameworkPropertyMetadata(typeof(SwitcherControl)));
        }

        public bool On
        {
            get { return (bool)GetValue(OnProperty); }
            set { SetValue(OnProperty, value); }
        }

        public event RoutedEventHandler SwitchChanged
        {
            add { AddHandler(SwitchChangedEvent, value); }
            remove { RemoveHandler(SwitchChangedEvent, value); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!IsEnabled) { return; }
            e.Handled = true;
            On = !On;
            RaiseEvent(new RoutedEventArgs(SwitchChangedEvent, this));
        }
    }
}
