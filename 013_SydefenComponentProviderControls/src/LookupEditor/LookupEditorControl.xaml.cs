/*
 * Hosts a lookup-editor view model in a SydefenControl and releases its control template on
 * disposal.
 */
using System.Windows.Controls;

using Sydefen.ComponentProvider.BasicControls.WPF;
using EcvmNS = Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LookupEditor
{
    /// <summary>
    /// Interaction logic for LookupEditorControl.xaml
    /// </summary>
    public partial class LookupEditorControl : SydefenControl
    {
        Control control;

        public LookupEditorControl(EcvmNS.SydefenComponentViewModel ecvm)
            : base(ecvm)
        {

            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // ecvm when they are first created.
            this.DataContext = ecvm;

            InitializeComponent();
        }

        
        public override void Dispose()
        {
            base.Dispose();

            // Runs after the base cleanup and then drops the reference so this control no longer
            // keeps the template alive.
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
