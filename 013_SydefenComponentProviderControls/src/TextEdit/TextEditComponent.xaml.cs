/*
 * Hosts a text box whose text-changed, key-down and mouse-down events go straight to the view
 * model's handlers, and on disposal releases the base, its bindings and the control template.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.TextEdit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.TextEdit
{
    /// <summary>
    /// Interaction logic for TextEditControl.xaml
    /// </summary>
    public partial class TextEditControl : SydefenControl
    {
        public TextEditControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            // The view model handles what is typed (sent on Enter or on each change).
            TextEditViewModel vm = (TextEditViewModel)ecvm;
            // The cast assumes the view model passed in is a TextEditViewModel; any other type
            // throws InvalidCastException here.
            TextEdit.TextChanged += vm.TextEdit_TextChanged;
            TextEdit.PreviewKeyDown += vm.TextEdit_PreviewKeyDown;
            TextEdit.PreviewMouseLeftButtonDown += vm.TextEdit_PreviewMouseLeftButtonDown;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clearing all bindings detaches this control from its binding sources so they no
            // longer update it.
            BindingOperations.ClearAllBindings(this);
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
