/*
 * Internal contract for the slider strip that edits gradient stops. It matches the combined
 * editor's members, so the outer control can pass each call straight through and re-raise both
 * events.
 */
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorGradient
{
    /// <summary>
    /// Interface for GradientSlider Control
    /// </summary>
    internal interface IGradientSlider
    {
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
