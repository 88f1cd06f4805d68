/*
 * WPF control for a component view model. The constructor hands the view model to the base control
 * and also makes it the DataContext. Dispose tears down the base first, then the control template,
 * then clears the DataContext.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.DaliDisplay;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliDisplay
{
    /// <summary>
    /// Interaction logic for DaliDisplayControl.xaml
    /// </summary>
    public partial class DaliDisplayControl : SydefenControl
    {
        #region Constructors

        public DaliDisplayControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            // The DataContext is set before InitializeComponent, so bindings in the XAML resolve
            // against the view model as soon as they are created.
            this.DataContext = ecvm;

            InitializeComponent();
        }

        #endregion Constructors

        #region Public Methods
        public override void Dispose()
        {
            base.Dispose();

            // The template is disposed, and the field is set to null so this control no longer
            // holds it.
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;

            this.DataContext = null;
        }

        #endregion Public Methods
    }
}
