/*
 * A RepeatButton with three extra dependency properties: a corner radius as a double, a highlight
 * brush and a pressed-background brush. The class adds no behavior of its own; it only stores
 * these values on the element, so a style or template can bind to them. None of the three
 * properties is given default metadata, so they start at their type defaults: 0.0 for the radius
 * and null for the brushes.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.Control
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly.
    /// </summary>
    class RepeatButtonExtended : RepeatButton
    {
        /// <summary>
        /// A plain double, so a template that needs a CornerRadius has to convert it.
        /// </summary>
        public double CornerRadiusExtended
        {
            get { return (double)GetValue(CornerRadiusExtendedProperty); }
            set { SetValue(CornerRadiusExtendedProperty, value); }
        }
        public Brush ButtonHighlightExtended
        {
            get { return (Brush)GetValue(ButtonHighlightExtendedProperty); }
            set { SetValue(ButtonHighlightExtendedProperty, value); }
        }
        public Brush PressedBackgroundExtended
        {
            get { return (Brush)GetValue(PressedBackgroundExtendedProperty); }
            set { SetValue(PressedBackgroundExtendedProperty, value); }
        }

        // DependencyProperty CornerRadiusExtended
        public static readonly DependencyProperty CornerRadiusExtendedProperty = DependencyProperty.Register(
                                                    "CornerRadiusExtended", typeof(double), typeof(RepeatButtonExtended));

        // DependencyProperty ButtonHighlightExtended
        public static readonly DependencyProperty ButtonHighlightExtendedProperty = DependencyProperty.Register(
                                                    "ButtonHighlightExtended", typeof(Brush), typeof(RepeatButtonExtended));

        // DependencyProperty PressedBackgroundExtended
        public static readonly DependencyProperty PressedBackgroundExtendedProperty = DependencyProperty.Register(
                                                    "PressedBackgroundExtended", typeof(Brush), typeof(RepeatButtonExtended));
    }
}
