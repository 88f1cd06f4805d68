/*
 * Contract for a combined gradient editor. It raises events for gradient and pointer-color
 * changes, gets and sets the whole brush, changes the brush type or flips it, colors the current
 * pointer, and releases its handlers on Dispose.
 */
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorGradient
{
    /// <summary>
    /// Interface for ColorGradient Control
    /// </summary>
    public interface IColorGradientControl
    {

        /// <summary>
        /// Raised with the rebuilt brush after any stop, color or type change.
        /// </summary>
        event GradientSliderDelegate OnGradientBrushDataChanged;
        event GradientSliderPointerSolidColorDelegate OnPointerSolidColorDataChanged;

        void SetGradientBrush(GradientBrush gradientBrush);
        GradientBrush GetGradientBrush();


        void FlipGradient();
        void SetVerticalGradient();
        void SetHorizontalGradient();
        void SetRadialGradient();

        void SetSolidColorForCurrentPointer(SolidColorBrush solidColorBrush);


        void Dispose();
      
      

    }
}
