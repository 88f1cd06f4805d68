/*
 * Contract for a gradient brush editor that is seeded with a brush, returns it, and raises
 * OnDataChanged.
 */
using System.Windows.Media;

namespace Sydefen.Editors.BrushEditor.GradientBrush
{
    public delegate void GradientBrushDelegate(Brush Data);

    interface IGradientBrush
    {
        event GradientBrushDelegate OnDataChanged;

        void Initialize(Brush brush);
        Brush GetBrush();
    }
}
