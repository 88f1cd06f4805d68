using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MessageRecorder
{
    /// <summary>
    /// Interaction logic for MessageRecorderControl.xaml
    /// </summary>
    public partial class MessageRecorderControl : UserControl
    { 

        /// <summary>
        /// This is a plain UserControl rather than an SydefenControl, so the view model is set as
        /// DataContext directly.
        /// </summary>
        public MessageRecorderControl(Component.Definitions.SydefenComponentViewModel ecvm)
        {
            this.DataContext = ecvm;            

            this.InitializeComponent();
            this.AllowDrop = true;
        }
      
    }
}
