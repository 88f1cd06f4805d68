using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.ConsumptionValueStorage
{
    /// <summary>
    /// Interaction logic for ConsumptionValueStorageControl.xaml
    /// </summary>
    public partial class ConsumptionValueStorageControl : SydefenControl
    {
        #region --- Construction, Destruction ---------------------
        /// <summary>
        /// The view model goes to the SydefenControl base constructor, which runs before
        /// InitializeComponent, unlike the UserControl panels that set DataContext themselves.
        /// </summary>
        public ConsumptionValueStorageControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }
        #endregion

        #region --- Methods ---------------------------------------
        /// <summary>
        /// This override only forwards to the base Dispose; anything this panel later acquires must
        /// be released here before that call.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
