/*
 * Hosts the colour show editor view for one component view model, which also serves as the data
 * context for every binding in the markup. Two click handlers flip view-model flags that open the
 * editor popup and check the sequence toggle. Each flag is flipped only when the view model
 * reports a sufficient right for its `Rights`, and is forced off otherwise. `Dispose` runs the
 * base teardown first, then empties the named panels and drops their data contexts.
 */
using System.Windows;
using System.Windows.Controls;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor;
using Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor;
using Sydefen.Definitions;
using Sydefen.Definitions.ColorShow;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor
{
    /// <summary>
    /// Interaction logic for ColorShowEditorControl.xaml
    /// </summary>
    public partial class ColorShowEditorControl : Sydefen.ComponentProvider.BasicControls.WPF.SydefenControl
    {
        public ColorShowEditorControl(Sydefen.Component.Definitions.SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            // The data context is assigned before `InitializeComponent` so bindings created while
            // the XAML loads resolve against the view model straight away.
            this.DataContext = ecvm;
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();

            // Children and data contexts are cleared so the visual tree stops pointing at the view
            // model once the control is disposed.
            LayoutRoot.Children.Clear();
            LayoutRoot.DataContext = null;

            SequenceWindow.Children.Clear();
            SequenceWindow.DataContext = null;

            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }

        private void EditorPopUpButton_Click(object sender, RoutedEventArgs e)
        {
            // The hard cast throws `InvalidCastException` if the data context is anything other
            // than a `ColorShowEditorViewModel`.
            ColorShowEditorViewModel csevm = (ColorShowEditorViewModel)DataContext;

            // A usable right toggles the popup, so clicking again closes it. Without the right the
            // popup is always closed, even if it was open.
            if (csevm.HasUsableRight(csevm.Rights) == true)
            {
                csevm.PopupIsOpen = !csevm.PopupIsOpen;
                return;
            }

            csevm.PopupIsOpen = false;
        }

        private void HandleClick(object sender, RoutedEventArgs e)
        {
        }

        private void SequenceToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ColorShowEditorViewModel csevm = (ColorShowEditorViewModel)DataContext;

            // This toggle needs a modifiable right, which is a different check from the popup's
            // usable right. Lacking it always leaves the toggle unchecked.
            if (csevm.HasModifyableRight(csevm.Rights) == true)
            {
                csevm.SequenceToggleButtonIsChecked = !csevm.SequenceToggleButtonIsChecked;
                return;
            }

            csevm.SequenceToggleButtonIsChecked = false;
        }
    }
}
