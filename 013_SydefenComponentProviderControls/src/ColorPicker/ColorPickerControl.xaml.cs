/*
 * Hosts the colour picker control cp1 for a component view model. Every colour chosen in cp1 is
 * forwarded to the view model's RGBColorChanged handler. The view model must be a
 * ColorPickerViewModel, or the cast in the constructor throws.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker
{ 
    public partial class ColorPickerControl : SydefenControl
    {
        public ColorPickerControl( SydefenComponentViewModel ecvm )
            : base( ecvm )
        {
            this.InitializeComponent();
            // The chosen colour goes to the view model, which sends it to the component.
            this.cp1.RGBColorChanged += ((Sydefen.ComponentProvider.ViewModelVisible.ColorPicker.ColorPickerViewModel)ecvm).RGBColorChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Disposing cp1 detaches the click handlers that cp1 attached to its tabs.
            if (this.cp1 != null)
            {
                this.cp1.Dispose();
            }
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
