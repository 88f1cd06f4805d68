using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor.Controls
{
    /// <summary>
    /// Interaction logic for GreenLedControl.xaml
    /// </summary>
    public partial class GreenLedControl : UserControl
    {
        // On/Off
        public bool On
        {
            get { return (bool)GetValue(OnProperty); }
            set { SetValue(OnProperty, value); }
        }

        // Using a DependencyProperty as the backing store for On . 
        public static readonly DependencyProperty OnProperty =
              DependencyProperty.Register("On", typeof(bool),
              typeof(GreenLedControl), new UIPropertyMetadata(false));

        public GreenLedControl()
        {
            InitializeComponent();
        }
    }
}
