using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.CameraArchive
{
    /// <summary>
    /// Interaction logic for CameraArchiveControl.xaml
    /// </summary>
    public partial class CameraArchiveControl : SydefenControl
    {
        #region --- Construction, Destruction ---------------------
        /// <summary>
        /// The base SydefenControl receives the view model first, so it is in place before
        /// InitializeComponent loads this layout.
        /// </summary>
        public CameraArchiveControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }
        #endregion

        #region --- Methods ---------------------------------------
        /// <summary>
        /// This override adds nothing beyond base Dispose; release any resources this panel
        /// acquires here before calling the base.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
