using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor.Controls
{
    /// <summary>
    /// Interaction logic for RedLedControl.xaml
    /// </summary>
    public partial class RedLedControl : UserControl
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
              typeof(RedLedControl), new UIPropertyMetadata(false));

        public RedLedControl()
        {
            InitializeComponent();
        }
    }
}
