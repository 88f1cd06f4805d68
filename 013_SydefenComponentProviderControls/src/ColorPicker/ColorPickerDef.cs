/*
 * Declares the handler delegate type used by ColorPickerUC's bubbling RGBColorChanged routed
 * event.
 */
namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker
{
    public partial class ColorPickerDef
    {
        public delegate void CustomColorPickerColorChangedEventHandler(object sender, CustomColorPickerColorChangedEventArgs args);
    }
}
