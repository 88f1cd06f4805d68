using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.LightScene
{
    /// <summary>
    /// Interaction logic for LightSceneControl.xaml
    /// </summary>
    public partial class LightSceneControl : SydefenControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LightSceneControl"/> class.
        /// </summary>
        public LightSceneControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            // The layout loads only after the base constructor has received the component view
            // model.
            InitializeComponent();

        }

        /// <summary>
        /// Cleanup is passed unchanged to the base control.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
