/*
 * Lets XAML use the converter as a markup extension. Every use returns the one shared
 * BoolToAxisModeConverter instance instead of a new converter.
 */
using System;
using System.Windows.Markup;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    /// BoolToAxisModeConverter MarkupExtension
    /// </summary>
    public class BoolToAxisModeConverterExtension : MarkupExtension
    {
        /// <summary>
        /// ProvideValue
        /// </summary>
        public override object ProvideValue(
            IServiceProvider serviceProvider)
        {
            return BoolToAxisModeConverter.Instance;
        }
    }
}
