/*
 * Wraps a user-change component view model in a WPF view that binds directly to it. Dispose runs
 * the base teardown, releases SydefenComponentControlTemplate, and finally detaches content and
 * data context.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ChangeUser
{ 
    public partial class ChangeUserControl : SydefenControl
    {
        /// <summary>
        /// Builds the control without a view model, so the base gets none and DataContext stays
        /// unset.
        /// </summary>
        public ChangeUserControl()
        {
            InitializeComponent();
        }

        public ChangeUserControl(SydefenComponentViewModel ecvm )
            : base(ecvm)
        {
            // DataContext is set before InitializeComponent, so the XAML content is created with
            // the view model already in place.
            this.DataContext = ecvm;

            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;

            // Clearing Content and DataContext drops this control's references to its visual tree
            // and to the view model.
            this.Content = null;
            this.DataContext = null;
        }
    }
}
