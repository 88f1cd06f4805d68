/*
 * Contract for a single-color picker that gets and sets a SolidColorBrush, reports each change
 * through OnSolidColorBrushDataChanged, and releases resources on Dispose.
 */
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ColorPicker
{
    /// <summary>
    /// Callback carrying the picker's new solid color.
    /// </summary>
    public delegate void BrushDelegate(SolidColorBrush Data);

    /// <summary>
    /// Interface for ColorPicker Control
    /// </summary>
    public interface IColorPickerControl
    {
        event BrushDelegate OnSolidColorBrushDataChanged;

        void SetSolidColorBrush(SolidColorBrush brush);
        SolidColorBrush GetSolidColorBrush();


    
        void Dispose();

    }
}
